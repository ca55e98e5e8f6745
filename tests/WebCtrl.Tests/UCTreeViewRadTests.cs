/*
 * Tests the RadTreeView rendering of UCTreeViewRad.aspx (trees treeNavigate, treeCommand and
 * treeNone) and of UCTreeViewRadLoadOnDemand.aspx. Nodes finds nodes in the rendered markup by
 * data-value, so each test can state which nodes are open, closed, leaves or selected, and what
 * click each carries in data-category. Postbacks then check that the tree is restored and that a
 * server-side node gets filled.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace WebCtrl.Tests
{
	public class UCTreeViewRadTests
	{
		/// <summary>Nodes of a tree as rendered, each as "toggle class, text class, text [category]", joined by " | ".</summary>
		static string Nodes(string html, string tree, params string[] values)
		{
			// Non-greedy: the tree's markup ends at the first </div> after its opening tag, which
			// keeps lookups out of the next tree.
			string div = Regex.Match(html, "<div class=\"RadTreeView\" id=\"" + tree + "\">.*?</div>", RegexOptions.Singleline).Value;
			List<string> nodes = new List<string>();
			foreach (string value in values)
			{
				// A node matches only when its li carries data-value, data-category and a
				// word-character data-mode, followed by a toggle span and a text span. A value not
				// found gives "none". For example, the selected Beijing gives "rtLeaf rtIn
				// rtSelected Beijing []".
				Match m = Regex.Match(div, "<li data-value=\"" + value + "\" data-category=\"([^\"]*)\" data-mode=\"\\w+\"><span class=\"(\\w+)\"></span><span class=\"([^\"]*)\">([^<]*)</span>");
				nodes.Add(m.Success ? m.Groups[2].Value + " " + m.Groups[3].Value + " " + m.Groups[4].Value + " [" + m.Groups[1].Value + "]" : "none");
			}
			return string.Join(" | ", nodes.ToArray());
		}

		[Fact]
		public void OpensToExpandLevelTheSelectedNodeAndTheExpandParents()
		{
			string html = Site.Get("UCTreeViewRad.aspx");
			Assert.Equal("rtMinus rtIn Asia [] | rtMinus rtIn China [] | rtLeaf rtIn rtSelected Beijing [] | rtPlus rtIn Japan []",
				Regex.Replace(Nodes(html, "treeNavigate", "1", "3", "5", "4"), @"\[[^\]]*\]", "[]"));
			Assert.Equal("rtPlus rtIn China [] | rtMinus rtIn France []", Nodes(html, "treeCommand", "3", "8"));
			Assert.Equal("rtMinus rtIn China []", Nodes(html, "treeNone", "3"));

			// The browser posts the node clicked last; the tree comes back from view state.
			html = Site.Post("UCTreeViewRad.aspx", html, new Dictionary<string, string> { { "treeNavigate", "7" } });
			// Posting node 7 selects Tokyo and opens Japan, Beijing loses its selection, and the
			// server reports 7 as selected.
			Assert.Equal("rtMinus rtIn Japan [] | rtLeaf rtIn rtSelected Tokyo [] | rtLeaf rtIn Beijing []",
				Regex.Replace(Nodes(html, "treeNavigate", "4", "7", "5"), @"\[[^\]]*\]", "[]"));
			Assert.Contains("Server's SelectItemValue: 7, 7, ", html);
		}

		[Fact]
		public void GivesEachNodeTheClickOfItsNodeOperation()
		{
			string html = Site.Get("UCTreeViewRad.aspx");
			// The category carries each node's click. For treeNavigate it ends in the node's page
			// url with ID and Name (the & escaped). For treeCommand only the leaf carries a
			// command, and treeNone's constructor gets no select handler.
			Assert.Equal("rtMinus rtIn China [view|||UCTreeViewRadNode.htm?ID=3&amp;Name=China]", Nodes(html, "treeNavigate", "3"));
			Assert.Equal("rtPlus rtIn China [] | rtLeaf rtIn Beijing [ShowCommand]", Nodes(html, "treeCommand", "3", "5"));
			Assert.Contains("new RadTreeView(\"treeCommand\", \"treeCommand\", \"RadTreeViewSelectNode\")", html);
			Assert.Contains("new RadTreeView(\"treeNone\", \"treeNone\", \"\")", html);
		}

		[Fact]
		public void FillsAServerSideNodeWhenItIsOpened()
		{
			string html = Site.Get("UCTreeViewRadLoadOnDemand.aspx");
			// Node 3 is rendered closed in ServerSide mode with no children. The postback with its
			// value fills and opens it, so child Wuhan appears, while node 7 is not in this tree
			// and gives "none".
			Assert.Contains("<li data-value=\"3\" data-category=\"\" data-mode=\"ServerSide\"><span class=\"rtPlus\"></span><span class=\"rtIn\">China</span></li>", html);
			Assert.Equal("rtLeaf rtIn Lyon []", Nodes(html, "tree", "10"));

			html = Site.PostBack("UCTreeViewRadLoadOnDemand.aspx", html, "tree", "3");
			Assert.Equal("rtMinus rtIn China [] | rtLeaf rtIn Wuhan [] | none", Nodes(html, "tree", "3", "11", "7"));
		}

		[Fact]
		public void SelectsTheDefaultInTheBrowserOnlyWithSelectValueFlag()
		{
			string html = Site.Get("UCTreeViewRad.aspx");
			// Only treeNavigate's startup selects its default node, 5, in the browser.
			Assert.Contains("RadTreeViewSelectDefault(treeNavigate,'5');", html);
			Assert.DoesNotContain("RadTreeViewSelectDefault(treeCommand", html);
		}
	}
}
