/*
 * Reads IncorporateDataGrid.aspx and checks how two grids merge repeated cells with rowspan.
 * gridKey merges only the first column. gridOthers also merges a later column over the same rows,
 * so the rows below carry fewer cells.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace WebCtrl.Tests
{
	public class IncorporateDataGridTests
	{
		static string Table(string html, string id)
		{
			return Regex.Match(html, "<table[^>]*id=\"" + id + "\".*?</table>", RegexOptions.Singleline).Value;
		}

		static string[] Rows(string table)
		{
			// Only bare "<tr>" tags match. Whitespace is removed from each row, which is why the
			// expected cells read "tdrowspan".
			MatchCollection rows = Regex.Matches(table, "<tr>(.*?)</tr>", RegexOptions.Singleline);
			string[] text = new string[rows.Count];
			for (int i = 0; i < rows.Count; i++)
				text[i] = Regex.Replace(rows[i].Groups[1].Value, @"\s+", "");
			return text;
		}

		[Fact]
		public void MergesTheKeyColumnOrTheOthers()
		{
			string html = Site.Get("IncorporateDataGrid.aspx");

			string[] key = Rows(Table(html, "gridKey"));
			Assert.Equal("<tdrowspan=\"3\">Sales</td><td>Ann</td><td>101</td>", key[1]);
			// Bob's row follows the merged Sales cell, so it starts at the name.
			Assert.Equal("<td>Bob</td><td>101</td>", key[2]);
			Assert.Equal("<tdrowspan=\"2\">Stock</td><td>Dan</td><td>201</td>", key[4]);
			Assert.Equal("<td>Admin</td><td>Fay</td><td>301</td>", key[6]);

			string[] others = Rows(Table(html, "gridOthers"));
			Assert.Equal("<tdrowspan=\"3\">Sales</td><td>Ann</td><tdrowspan=\"3\">101</td>", others[1]);
			Assert.Equal("<td>Bob</td>", others[2]);
			Assert.Equal("<td>Eve</td>", others[5]);
		}
	}
}
