/*
 * Tests UCTreeViewControl.aspx, a tree whose columns are of several kinds: text input, link,
 * command, button and two linked drop-downs. The server side is checked through the saved Common
 * and DDL XML files, and through a save postback whose typed values come back in the page text.
 * The browser side calls the title's tree_ExpandLayer and reads display and image state from the
 * DOM.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Xunit;

namespace WebCtrl.Tests
{
	public class UCTreeViewControlTests
	{
		static string Column(XmlDocument common, string column, string attribute)
		{
			// Finds the first ColumnNode child with that name; if there is no such column the cast
			// gives null and GetAttribute throws.
			return ((XmlElement)common.SelectSingleNode("//ColumnNode/" + column)).GetAttribute(attribute);
		}

		[Fact]
		public void HandsOverTheTypedColumnsAndReadsBackTheirInputs()
		{
			string html = Site.Get("UCTreeViewControl.aspx");

			Assert.Contains("tree.ColumnCollection = ['Name','Qty','Link','Act','Btn','Country','City'];", html);
			XmlDocument common = Site.DDLXml("uctreeviewcontrol_aspx", "treeuctreeviewcontrol_aspx_Common.xml");
			Assert.Equal("True", Column(common, "Qty", "IsEdit"));
			Assert.Equal("Navigate", Column(common, "Link", "NodeOperation"));
			Assert.Equal("NodeID,Name", Column(common, "Link", "ParaNavigate"));
			Assert.Equal("ClickCommand", Column(common, "Act", "NodeOperation"));
			Assert.Equal("EndNode", Column(common, "Act", "OpPosition"));
			Assert.Equal("ButtonColumnAttribute", Column(common, "Btn", "ColumnType"));
			Assert.Equal("Country", Column(common, "City", "ParentColumn"));
			// The drop-down data: saved for both drop-down columns, with the field the relation filters on.
			Assert.Equal(2, Site.DDLXml("uctreeviewcontrol_aspx", "treeuctreeviewcontrol_aspxDDL_Country.xml").SelectNodes("/DataTable/DataRow").Count);
			// City rows carry Country, the field the City column filters on through its
			// ParentColumn.
			XmlElement milan = (XmlElement)Site.DDLXml("uctreeviewcontrol_aspx", "treeuctreeviewcontrol_aspxDDL_City.xml").SelectSingleNode("/DataTable/DataRow[DataValueField='MIL']");
			Assert.Equal("Milan", milan["DataTextField"].InnerText);
			Assert.Equal("IT", milan["Country"].InnerText);

			html = Site.Post("UCTreeViewControl.aspx", html, new Dictionary<string, string> {
				{ "save", "Save" }, { "tree_Qty_2", "1,500" }, { "tree_Country_4", "NO" }, { "tree_City_4", "BGO" }, { "tree", "5" } });

			// The posted 1,500 is read back as 1500 for node 2, and node 4 takes the posted NO and
			// BGO.
			Assert.Contains("checked: 5 (changed) | 1: 30 NO OSL | 2: 1500 NO BGO | 3: 4 IT ROM | 4: 20 NO BGO | 5: 2 NO OSL", html);
			// The same tick again is no change.
			Assert.Contains("checked: 5 | 1:", Site.Post("UCTreeViewControl.aspx", html, new Dictionary<string, string> { { "save", "Save" } }));
		}

		[Fact]
		public void OffersTheLevelsInTheTitle()
		{
			string html = Site.Get("UCTreeViewControl.aspx");

			// ExpandLayer takes a zero-based level while the title shows it one-based: 0 is shown
			// as 1 and 2 as 3, and no fourth level is offered.
			Assert.Contains("<font onclick='javascript:tree_ExpandLayer(0)' style = 'width:20px;cursor:hand'>1</font>", html);
			Assert.Contains("tree_ExpandLayer(2)' style = 'width:20px;cursor:hand'>3</font>", html);
			Assert.DoesNotContain("tree_ExpandLayer(3)", html);
			Assert.True(File.Exists(Path.Combine(Site.Folder, "PublicPage", "JS", "UCTreeViewOtherLayer.js")));
		}

		[Fact]
		public void OpensToTheLevelChosenInTheTitleInTheBrowser()
		{
			string dom = Site.BrowseServed("UCTreeViewControl.aspx", "tree_ExpandLayer(2);"
				+ "document.body.setAttribute('level3', document.getElementById('tree_3').style.display + '|' + document.getElementById('tree_2').getAttribute('imagetype'));"
				+ "tree_ExpandLayer(0);"
				+ "document.body.setAttribute('level1', document.getElementById('tree_3').style.display + '|' + document.getElementById('tree_2').style.display + '|' + document.getElementById('tree_5').style.display);");

			// After expanding to level 3, tree_3's display is empty, so it shows, and tree_2 has
			// the TMinus image; after going back to level 1, tree_3 and tree_2 are hidden and
			// tree_5 is not.
			Assert.Contains("level3=\"|TMinus\"", dom);
			Assert.Contains("level1=\"none|none|\"", dom);
			// The row of each type of column, named as nReceiveData reads them.
			Assert.Matches("(?s)id=\"tree_3\"[^>]*>.*?<input type=\"text\" name=\"tree_Qty_3\" value=\"4\"", dom);
			Assert.Matches("<select name=\"tree_City_3\"[^>]*><option value=\"ROM\" selected=\"\">Rome</option>\\s*<option value=\"MIL\">Milan</option>\\s*</select>", dom);
			Assert.Matches("<input type=\"button\" value=\"note\" command=\"document.getElementById", dom);
		}
	}
}
