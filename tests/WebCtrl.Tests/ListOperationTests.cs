/*
 * Checks ListOperation.aspx, whose HTML carries only the script setup and a hidden status field,
 * while the rows are written to an XML file that the script loads. FactXml follows the file name
 * in the page to read those rows. Rows builds the multipart form that a save sends: list_Status
 * first, then one Item, Qty and Unit triple per row.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace WebCtrl.Tests
{
	public class ListOperationTests
	{
		/// <summary>The file of rows that the page's script loads, named by its sXmlFactFile.</summary>
		static string FactXml(string html)
		{
			// Plain concatenation is needed because the captured path starts with '/', and
			// Path.Combine would then drop Site.Folder.
			return File.ReadAllText(Site.Folder + Regex.Match(html, "sXmlFactFile = '([^']*)'").Groups[1].Value);
		}

		static List<KeyValuePair<string, string>> Rows(string status, params string[] fields)
		{
			// This is a list rather than a dictionary because Item, Qty and Unit repeat once per
			// row.
			List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
			form.Add(new KeyValuePair<string, string>("list_Status", status));
			// Fields come in threes, one row each, so their count must be a multiple of three or
			// fields[i + 2] throws; fifteen fields give five rows.
			for (int i = 0; i < fields.Length; i += 3)
			{
				form.Add(new KeyValuePair<string, string>("Item", fields[i]));
				form.Add(new KeyValuePair<string, string>("Qty", fields[i + 1]));
				form.Add(new KeyValuePair<string, string>("Unit", fields[i + 2]));
			}
			form.Add(new KeyValuePair<string, string>("save", "Save"));
			return form;
		}

		[Fact]
		public void RendersTheTableTheScriptFillsAndTheRowsOfOriginalDataTable()
		{
			string html = Site.Get("ListOperation.aspx");
			Assert.Contains("<input id ='list_Status' type = hidden name ='list_Status' value ='0,0,0'>", html);
			Assert.Contains("<TABLE id='list_HtmlTableName' listOperationId = 'list'", html);
			Assert.Matches("sXmlFile = '/ListOperationTemplate.xml' sXmlFactFile = '/DDLXmlFile/ListOperation/list_ListOperation__[A-Za-z0-9]+.xml' sXslFile='/PublicPage/XmlFile/ListOperationStyle.xsl' sXslTitleFile = '/PublicPage/XmlFile/ListOperationTitle.xsl'", html);
			Assert.Contains("AddDetail(null,  'list_HtmlTableName',false, false );", html);
			Assert.True(File.Exists(Path.Combine(Site.Folder, "PublicPage", "XmlFile", "ListOperationStyle.xsl")));

			string xml = FactXml(html);
			Assert.Equal(3, Regex.Matches(xml, "<tr isEnd=\"false\"").Count);
			Assert.Contains("<input type=\"text\" name=\"Item\" value=\"Nails\" />", xml);
			Assert.Contains("<option value=\"kg\" selected=\"true\">kg</option>", xml);
		}

		[Fact]
		public void PostedRowsComeBackByStatus()
		{
			string html = Site.Get("ListOperation.aspx");
			// Apples deleted, Paper moved up, Nails changed, Glue added, and the empty adding row, which has no status.
			html = Site.PostMultipart("ListOperation.aspx", html, Rows("3,4,2,1",
				"Apples", "3", "kg", "Paper", "2", "box", "Nails", "2500", "pcs", "Glue", "", "pcs", "", "", "pcs"));
			Assert.Contains("All: Apples 3 kg; Paper 2 box; Nails 2500 pcs; Glue  pcs<br />initial: <br />new: Glue  pcs<br />modified: Nails 2500 pcs<br />deleted: Apples 3 kg<br />moved up: Paper 2 box<br />moved down: ", html);
			// The status field is written back with the value that was posted.
			Assert.Contains("value ='3,4,2,1'", html);

			// Another visitor's page writes its own file, so this one's script still loads these rows.
			Site.Get("ListOperation.aspx");
			// The file name comes from the posted page's HTML, so the Get just above does not
			// change which file is read.
			string xml = FactXml(html);
			Assert.Contains("<tr style=\"display:none;\" isEnd=\"false\"", xml);
			Assert.Equal(4, Regex.Matches(xml, "<tr ").Count);
		}
	}
}
