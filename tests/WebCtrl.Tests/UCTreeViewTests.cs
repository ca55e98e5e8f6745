/*
 * Tests UCTreeView.aspx, which holds two trees, treeNav and treeCmd. The page saves each tree's
 * nodes and settings to Main and Common XML files, which the tests read, using Node to find a node
 * by id. After a post it reports the ticked boxes, the selected node and its URL in the page text.
 * The browser test runs the served page and reads the rows the script drew.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Xunit;

namespace WebCtrl.Tests
{
	public class UCTreeViewTests
	{
		static XmlElement Node(XmlDocument main, string value)
		{
			// NodeID is matched as text, and the cast gives null when no node has that id.
			return (XmlElement)main.SelectSingleNode("/TreeTable/TreeNode[@NodeID='" + value + "']");
		}

		[Fact]
		public void WritesTheNodesWithTheirLinesAndStartsTheTree()
		{
			string html = Site.Get("UCTreeView.aspx");

			Assert.Contains("treeNav = new UCTreeView('treeNav', 'treeNav', 'treeNav', '', null,  '/DDLXmlFile/uctreeview_aspx/treeNavuctreeview_aspx.xml?", html);
			Assert.Contains("treeNav.LoadChildNode('treeNav_htmltabrow', true );", html);
			Assert.True(File.Exists(Path.Combine(Site.Folder, "PublicPage", "JS", "UCTreeViewScript.js")));
			Assert.True(File.Exists(Path.Combine(Site.Folder, "Images", "WebCtrl", "TPlus.gif")));
			XmlDocument main = Site.DDLXml("uctreeview_aspx", "treeNavuctreeview_aspx_Main.xml");
			Assert.Equal("1", main.DocumentElement.GetAttribute("ExpandLevel"));
			// Gala: under Apple, which has a later sibling, under Fruit, which has one too.
			Assert.Equal("Gala", Node(main, "3").GetAttribute("TextFieldValue"));
			Assert.Equal("2", Node(main, "3").GetAttribute("ParentID"));
			Assert.Equal("11", Node(main, "3").GetAttribute("NextNodeFlag"));
			// Saw: under Tools, the last root.
			Assert.Equal("0", Node(main, "7").GetAttribute("NextNodeFlag"));
		}

		[Fact]
		public void PostsBackTheTickedBoxesAndKeepsThem()
		{
			string html = Site.Get("UCTreeView.aspx");
			Assert.Equal("true", ((XmlElement)Site.DDLXml("uctreeview_aspx", "treeNavuctreeview_aspx_Common.xml").DocumentElement.FirstChild).GetAttribute("ShowCheckBox"));

			html = Site.Post("UCTreeView.aspx", html, new Dictionary<string, string> { { "treeNav", "1,2,4" }, { "treeCmd", "" } });

			Assert.Contains("treeNav checked: 1,2,4;", html);
			// The ticked values are written back into the treeNav hidden field, so the next post
			// sends them again.
			Assert.Contains("<input id ='treeNav' type = hidden name ='treeNav' value ='1,2,4'>", html);
			Assert.Contains("treeCmd checked: ; selected:  (changed)", html);
			// A second post with no new fields then reports no change for either tree.
			Assert.DoesNotContain("(changed)", Site.Post("UCTreeView.aspx", html, new Dictionary<string, string>()));
		}

		[Fact]
		public void PostsBackTheClickedNodeAndItsUrl()
		{
			string html = Site.Get("UCTreeView.aspx");
			XmlElement common = (XmlElement)Site.DDLXml("uctreeview_aspx", "treeNavuctreeview_aspx_Common.xml").DocumentElement.FirstChild;
			Assert.Equal("Navigate", common.GetAttribute("NodeOperation"));
			Assert.Equal("AllNode", common.GetAttribute("OpPosition"));
			Assert.Equal("Kind=thing", Node(Site.DDLXml("uctreeview_aspx", "treeNavuctreeview_aspx_Main.xml"), "6").GetAttribute("ParaNavigate"));
			XmlElement command = (XmlElement)Site.DDLXml("uctreeview_aspx", "treeCmductreeview_aspx_Common.xml").DocumentElement.FirstChild;
			Assert.Equal("EndNode", command.GetAttribute("OpPosition"));
			Assert.Equal("__doPostBack('treeCmd','')", command.GetAttribute("CommandName"));

			// The postback targets treeCmd with an empty argument, the same call that the
			// CommandName attribute above holds.
			html = Site.PostBack("UCTreeView.aspx", html, "treeCmd", "", new Dictionary<string, string> {
				{ "treeNav_SelectedValue", "6" }, { "treeNav_SelectedNavigateUrl", "Default.aspx?Kind=thing" }, { "treeCmd_SelectedValue", "7" } });

			Assert.Contains("treeNav checked: ; selected: 6; url: Default.aspx?Kind=thing | treeCmd checked: ; selected: 7", html);
			// The selected value is also written back into the treeNav_SelectedValue field.
			Assert.Contains("name ='treeNav_SelectedValue' value ='6'", html);
		}

		[Fact]
		public void DrawsTheRowsWithLinesAndTicksInTheBrowser()
		{
			string dom = Site.BrowseServed("UCTreeView.aspx", "document.querySelector('#treeNav_2 .uctv_check').click();"
				+ "document.body.setAttribute('ticks', Array.from(document.querySelectorAll('#form1 .uctv_check')).map(b => b.checked ? 1 : 0).join(''));");

			// Open to level 1: Fruit, Apple, Pear, Tools, Saw; Apple's children not loaded yet.
			Assert.Contains("id=\"treeNav_2\" value=\"2\" inputvalue=\"2\" inputtext=\"Apple\" parentvalue=\"1\" layer=\"1\" isexpanded=\"false\" number=\"2\"", dom);
			Assert.DoesNotContain("id=\"treeNav_3\"", dom);
			// Apple's row draws I.gif for Fruit's line and then TPlus.gif; Saw, under the last
			// root, draws White.gif and then L.gif.
			Assert.Matches("id=\"treeNav_2\"[^>]*><td[^>]*>\\s*<img src=\"/Images/WebCtrl/I.gif\"[^>]*>\\s*<img class=\"uctv_expand\" src=\"/Images/WebCtrl/TPlus.gif\"", dom);
			Assert.Matches("id=\"treeNav_7\"[^>]*><td[^>]*>\\s*<img src=\"/Images/WebCtrl/White.gif\"[^>]*>\\s*<img class=\"uctv_expand\" src=\"/Images/WebCtrl/L.gif\"", dom);
			// Ticking Apple ticks its parent and its children, loaded or not.
			Assert.Contains("ticks=\"1100000\"", dom);
			// The hidden field lists 3 and 4, Apple's children, although their rows were never
			// drawn.
			Assert.Contains("id=\"treeNav\" type=\"hidden\" name=\"treeNav\" value=\"1,2,3,4\"", dom);
		}
	}
}
