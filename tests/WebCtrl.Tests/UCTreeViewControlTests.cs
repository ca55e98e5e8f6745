using System.Collections.Generic;
using System.IO;
using System.Xml;
using Xunit;

namespace WebCtrl.Tests
{
	public class UCTreeViewControlTests
	{
		static XmlDocument Xml(string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(Site.Folder, "DDLXmlFile", "uctreeviewcontrol_aspx", "treeuctreeviewcontrol_aspx" + file));
			return doc;
		}

		static string Column(XmlDocument common, string column, string attribute)
		{
			return ((XmlElement)common.SelectSingleNode("//ColumnNode/" + column)).GetAttribute(attribute);
		}

		[Fact]
		public void HandsOverTheTypedColumnsAndReadsBackTheirInputs()
		{
			string html = Site.Get("UCTreeViewControl.aspx");

			Assert.Contains("tree.ColumnCollection = ['Name','Qty','Link','Act','Btn','Country','City'];", html);
			XmlDocument common = Xml("_Common.xml");
			Assert.Equal("True", Column(common, "Qty", "IsEdit"));
			Assert.Equal("Navigate", Column(common, "Link", "NodeOperation"));
			Assert.Equal("NodeID,Name", Column(common, "Link", "ParaNavigate"));
			Assert.Equal("ClickCommand", Column(common, "Act", "NodeOperation"));
			Assert.Equal("EndNode", Column(common, "Act", "OpPosition"));
			Assert.Equal("ButtonColumnAttribute", Column(common, "Btn", "ColumnType"));
			Assert.Equal("Country", Column(common, "City", "ParentColumn"));
			// The drop-down data: saved for both drop-down columns, with the field the relation filters on.
			Assert.Equal(2, Xml("DDL_Country.xml").SelectNodes("/DataTable/DataRow").Count);
			XmlElement milan = (XmlElement)Xml("DDL_City.xml").SelectSingleNode("/DataTable/DataRow[DataValueField='MIL']");
			Assert.Equal("Milan", milan["DataTextField"].InnerText);
			Assert.Equal("IT", milan["Country"].InnerText);

			html = Site.Post("UCTreeViewControl.aspx", html, new Dictionary<string, string> {
				{ "save", "Save" }, { "tree_Qty_2", "1,500" }, { "tree_Country_4", "NO" }, { "tree_City_4", "BGO" }, { "tree", "5" } });

			Assert.Contains("checked: 5 | 1: 30 NO OSL | 2: 1500 NO BGO | 3: 4 IT ROM | 4: 20 NO BGO | 5: 2 NO OSL", html);
		}

		[Fact]
		public void OffersTheLevelsInTheTitle()
		{
			string html = Site.Get("UCTreeViewControl.aspx");

			Assert.Contains("<font onclick='javascript:tree_ExpandLayer(0)' style = 'width:20px;cursor:hand'>1</font>", html);
			Assert.Contains("tree_ExpandLayer(2)' style = 'width:20px;cursor:hand'>3</font>", html);
			Assert.DoesNotContain("tree_ExpandLayer(3)", html);
			Assert.True(File.Exists(Path.Combine(Site.Folder, "PublicPage", "JS", "UCTreeViewOtherLayer.js")));
		}
	}
}
