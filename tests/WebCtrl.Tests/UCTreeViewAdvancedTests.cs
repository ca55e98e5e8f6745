using System.Collections.Generic;
using System.IO;
using System.Xml;
using Xunit;

namespace WebCtrl.Tests
{
	public class UCTreeViewAdvancedTests
	{
		static XmlDocument Xml(string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(Site.Folder, "DDLXmlFile", "uctreeviewadvanced_aspx", "treeuctreeviewadvanced_aspx" + file));
			return doc;
		}

		static string Values(XmlDocument layer, string column)
		{
			List<string> values = new List<string>();
			foreach (XmlElement node in layer.SelectNodes("/TreeTable/TreeNode/" + column))
				values.Add(node.GetAttribute("TextFieldValue"));
			return string.Join(",", values);
		}

		[Fact]
		public void WritesTheColumnsByLevelWithTitlesAndPostsBackTicksAndClicks()
		{
			string html = Site.Get("UCTreeViewAdvanced.aspx");

			Assert.Contains("tree = new UCTreeView('tree', 'tree', 'tree', '', null, false, 'UCTreeViewAdvanced', '/DDLXmlFile/uctreeviewadvanced_aspx/treeuctreeviewadvanced_aspx.xml?", html);
			Assert.Contains("tree.ColumnCollection = ['Name','Amount'];", html);
			Assert.Contains("<b>Stock by place</b>", html);
			Assert.Contains("value ='All places'", html);
			XmlElement storeB = (XmlElement)Xml("_Main.xml").SelectSingleNode("/TreeTable/TreeNode[@NodeID='4']");
			Assert.Equal("2", storeB.GetAttribute("UCLayer"));
			Assert.Equal("1", storeB.GetAttribute("ControlChecked"));
			Assert.Equal("North,South", Values(Xml("_Layer1.xml"), "Name"));
			Assert.Equal("1200000,300000,2500", Values(Xml("_Layer2.xml"), "Amount"));
			Assert.Equal("Store A,Store B", Values(Xml("_Layer3.xml"), "Name"));
			XmlDocument common = Xml("_Common.xml");
			Assert.Equal("true", ((XmlElement)common.SelectSingleNode("//ColumnNode/Name")).GetAttribute("ShowCheckBox"));
			Assert.Equal("None", ((XmlElement)common.SelectSingleNode("//ColumnNode/Amount")).GetAttribute("NodeOperation"));
			Assert.Equal("Default.aspx?level=2", ((XmlElement)common.SelectSingleNode("//LayerTotal[@UCLayer='2']")).GetAttribute("NavigateUrl"));

			html = Site.Post("UCTreeViewAdvanced.aspx", html, new Dictionary<string, string> {
				{ "tree", "1,2,3,5" }, { "tree_SelectedValue", "3" }, { "tree_SelectedNavigateUrl", "Default.aspx?level=2" } });

			Assert.Contains("checked: 1,2,3,5; selected: 3; url: Default.aspx?level=2", html);
		}
	}
}
