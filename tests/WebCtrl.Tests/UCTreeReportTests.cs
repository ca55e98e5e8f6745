/*
 * Tests UCTreeReport.aspx, which writes the report tree as XML files under
 * DDLXmlFile/uctreereport_aspx: a common file of column settings, a main file and one file per
 * layer. It also writes the script call that builds the report in the browser from those files.
 * The header rows are checked in the rendered title div.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace WebCtrl.Tests
{
	public class UCTreeReportTests
	{
		static string Xml(string file)
		{
			return File.ReadAllText(Path.Combine(Site.Folder, "DDLXmlFile", "uctreereport_aspx", "report_" + file + ".xml"));
		}

		[Fact]
		public void WritesTheTreeInLayersForTheScript()
		{
			string html = Site.Get("UCTreeReport.aspx");

			Assert.Contains("<Budget ShowTree=\"False\" ColumnWidth=\"160px\" ColumnAlign=\"right\" IsDivideOfThousand=\"True\" Fixed=\"false\" />", Xml("Common"));
			Assert.Contains("<TreeReportTable ExpandLevel=\"1\">", Xml("Main"));
			// The main file holds all seven nodes, while each layer file holds only the nodes at
			// that depth: layer 1 has ids 1 and 2, layer 2 has 11, 12 and 21, and layer 4 has only
			// 1111. Layer 3 gives a cell its own fore colour.
			Assert.Equal(7, Regex.Matches(Xml("Main"), "<TreeNode ").Count);
			Assert.Equal(new string[] { "1", "2" }, Values(Xml("Layer1")));
			Assert.Equal(new string[] { "11", "12", "21" }, Values(Xml("Layer2")));
			Assert.Equal(new string[] { "1111" }, Values(Xml("Layer4")));
			Assert.Contains("<Spent TextFieldValue=\"1200000\" ForeColor=\"red\" />", Xml("Layer3"));

			Assert.Contains("report = new UCTreeViewReport('report', 'report', 'report', '/DDLXmlFile/uctreereport_aspx/report.xml?time=", html);
			// The constructor gets the layer files' path prefix, the images folder, the id and
			// parent-id field names and the style files. The columns split into fixed ones (Name,
			// Code) and scrolling ones.
			Assert.Contains("'/DDLXmlFile/uctreereport_aspx/report', '/Images/WebCtrl', 'Id', 'ParentId', '/PublicPage/XmlFile/UCTreeReportStyle.xsl', '/PublicPage/XmlFile/UCTreeReportLayerStyle.xml', '0',1  );", html);
			Assert.Contains("report.FixColumnCollection = ['Name','Code'];", html);
			Assert.Contains("report.NoFixColumnCollection = ['Budget','Spent','Note'];", html);
			Assert.Contains("<td id = 'report_ContainFix'", html);
		}

		static string[] Values(string xml)
		{
			// Collects each TreeNode's Id in document order. The pattern needs Id to be the first
			// attribute.
			MatchCollection nodes = Regex.Matches(xml, "<TreeNode Id=\"([^\"]*)\"");
			string[] values = new string[nodes.Count];
			for (int i = 0; i < nodes.Count; i++)
				values[i] = nodes[i].Groups[1].Value;
			return values;
		}

		[Fact]
		public void WritesTheHeaderRows()
		{
			string html = Site.Get("UCTreeReport.aspx");
			// Non-greedy and Singleline, so the match spans lines but stops at the first </div>
			// after the title div.
			string title = Regex.Match(html, "id= 'report_divTitle'>(.*?)</div>", RegexOptions.Singleline).Groups[1].Value;

			// A sortable heading calls SortUCTreeViewReport with its field and holds a blank sort
			// image. The caption row spans five columns, and captions such as "Plan 2026" and "in
			// EUR" take the width and alignment from the column settings.
			Assert.Contains("onclick = \"SortUCTreeViewReport('report', 'Budget')\">\n<img src = '/Images/WebCtrl/blank.gif' name = 'reportImgSort' fieldName = 'Budget' align = left>Budget&nbsp;</td>", title);
			Assert.Contains("class = 'Report-End'  width = 320px", title);
			Assert.Contains("<td colspan = '5'>\n<b>Budget by unit</b>, 2026", title);
			Assert.Contains("width = 160px align = 'right' >\nPlan 2026</td>", title);
			Assert.Contains("width = 160px align = 'right' >\nin EUR</td>", title);
		}
	}
}
