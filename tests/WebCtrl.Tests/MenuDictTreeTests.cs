/*
 * GETs MenuDictTree.aspx and checks the menu table, the script that builds the menu with its data
 * and default entry, and the files that script uses.
 */
using System.IO;
using Xunit;

namespace WebCtrl.Tests
{
	public class MenuDictTreeTests
	{
		[Fact]
		public void WritesTheMenuScriptAndWhatItLoads()
		{
			string html = Site.Get("MenuDictTree.aspx");

			Assert.Contains("<Table cellpadding =0 cellspacing = 0 style = 'width:100%' class ='MenuTable' id = 'menu_Table'>", html);
			Assert.Contains("menu = new MenuDictTree('menu', 'menu', 'menu',  '/PublicPage/XmlFile/MenuDictTreeStyle.xsl','pageFrame', '/Images/WebCtrl', true  );", html);
			Assert.Contains("menu.DataSource = [['1','0','Examples','1','1',''],['11','1','Calendar','2','0','UCCalendarView.aspx'],", html);
			Assert.Contains("menu.SelectDefaultMenu('121', true);", html);
			// Site skips copying PublicPage and Images from example, so these files exist only
			// because the control wrote them when it served the page.
			foreach (string file in new string[] { "PublicPage/JS/MenuDictTree.js", "PublicPage/JS/MenuDictTreeRow.js",
				"PublicPage/Css/MenuDictTree.css", "PublicPage/XmlFile/MenuDictTreeStyle.xsl", "Images/WebCtrl/MenuClose.gif" })
				Assert.True(File.Exists(Path.Combine(Site.Folder, file)), file);
		}
	}
}
