/*
 * Tests UCTreeViewAdvanced.aspx, a tree with Name and Amount columns, in two ways. On the server
 * side it reads the per-level and common XML files the page saves, then posts back tick and click
 * fields. In the browser it runs script in the served page and reads the resulting DOM. Values
 * gives, for one layer file, each node's TextFieldValue for a column, joined with commas in
 * document order.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Xunit;

namespace WebCtrl.Tests
{
	public class UCTreeViewAdvancedTests
	{
		static string Values(XmlDocument layer, string column)
		{
			List<string> values = new List<string>();
			// A layer with no matching nodes gives an empty string.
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
			// Store B must be saved on UCLayer 2 and already ticked.
			XmlElement storeB = (XmlElement)Site.DDLXml("uctreeviewadvanced_aspx", "treeuctreeviewadvanced_aspx_Main.xml").SelectSingleNode("/TreeTable/TreeNode[@NodeID='4']");
			Assert.Equal("2", storeB.GetAttribute("UCLayer"));
			Assert.Equal("1", storeB.GetAttribute("ControlChecked"));
			// Each Layer file holds the nodes of one level: Layer1 has North and South, and Layer3
			// has the two stores.
			Assert.Equal("North,South", Values(Site.DDLXml("uctreeviewadvanced_aspx", "treeuctreeviewadvanced_aspx_Layer1.xml"), "Name"));
			Assert.Equal("1200000,300000,2500", Values(Site.DDLXml("uctreeviewadvanced_aspx", "treeuctreeviewadvanced_aspx_Layer2.xml"), "Amount"));
			Assert.Equal("Store A,Store B", Values(Site.DDLXml("uctreeviewadvanced_aspx", "treeuctreeviewadvanced_aspx_Layer3.xml"), "Name"));
			XmlDocument common = Site.DDLXml("uctreeviewadvanced_aspx", "treeuctreeviewadvanced_aspx_Common.xml");
			Assert.Equal("true", ((XmlElement)common.SelectSingleNode("//ColumnNode/Name")).GetAttribute("ShowCheckBox"));
			Assert.Equal("None", ((XmlElement)common.SelectSingleNode("//ColumnNode/Amount")).GetAttribute("NodeOperation"));
			Assert.Equal("Default.aspx?level=2", ((XmlElement)common.SelectSingleNode("//LayerTotal[@UCLayer='2']")).GetAttribute("NavigateUrl"));

			html = Site.Post("UCTreeViewAdvanced.aspx", html, new Dictionary<string, string> {
				{ "tree", "1,2,3,5" }, { "tree_SelectedValue", "3" }, { "tree_SelectedNavigateUrl", "Default.aspx?level=2" } });

			Assert.Contains("checked: 1,2,3,5; selected: 3; url: Default.aspx?level=2 (changed)", html);
			// Posting again with no new fields must not report a change.
			Assert.DoesNotContain("(changed)", Site.Post("UCTreeViewAdvanced.aspx", html, new Dictionary<string, string>()));
		}

		[Fact]
		public void DrawsTheColumnsAndLocksTheFixedBoxInTheBrowser()
		{
			string dom = Site.BrowseServed("UCTreeViewAdvanced.aspx", "document.querySelector('#tree_2 .uctv_expand').click();"
				+ "document.querySelector('#tree_1 .uctv_check').click();"
				+ "document.body.setAttribute('ticks', Array.from(document.querySelectorAll('.uctv_check')).map(b => (b.checked ? 1 : 0) + (b.disabled ? 'L' : '')).join(''));");

			Assert.Matches("id=\"tree_1\"[^>]*bgcolor=\"#ffffe0\"", dom);
			Assert.Matches("(?s)id=\"tree_2\"[^>]*>.*?<span class=\"uctv_text\" column=\"Name\"[^>]*>Oslo</span>.*?<span class=\"uctv_text\" column=\"Amount\"[^>]*>1,200,000</span>", dom);
			// Store B's row draws two I.gif lines and then L.gif before its own content.
			Assert.Matches("(?s)id=\"tree_4\"[^>]*>.*?/Images/WebCtrl/I.gif.*?/Images/WebCtrl/I.gif.*?/Images/WebCtrl/L.gif", dom);
			// North, Oslo, Store A, Store B (locked), Bergen, South, Rome: ticking North ticks its children but Store B.
			Assert.Contains("ticks=\"1110L100\"", dom);
		}
	}
}
