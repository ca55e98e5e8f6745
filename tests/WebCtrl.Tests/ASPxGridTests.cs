/*
 * Drives the ASPxGrid.aspx test page by fetching it, replaying the postbacks its grids' script
 * would send, and checking the returned markup. Each test chains pages, so the HTML returned by
 * one post is the input of the next. Sort order, grouping, paging, editing and focus therefore
 * carry from one step to the next. Rows, Log and Selected pull row ids, the page's event log and
 * the client selection out of that HTML, and Site.Inputs reads its hidden fields. Post adds the
 * main grid's Shift and Ctrl fields to each postback.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace WebCtrl.Tests
{
	public class ASPxGridTests
	{
		const string Page = "ASPxGrid.aspx";

		/// <summary>The ids of the data and group rows of a grid, in their order on the page.</summary>
		static string[] Rows(string html, string grid = "grid")
		{
			// Matches data rows (~TR~) and, through the optional G, group rows (~GTR~), then drops
			// ids ending in ~preview so a preview row never counts as a row; with grid "auto",
			// auto~TR~0~2 is kept and auto~TR~0~2~preview is not.
			return Regex.Matches(html, "<tr id=\"(" + grid + "~G?TR~[^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).Where(id => !id.EndsWith("~preview")).ToArray();
		}

		/// <summary>
		/// Returns the text of the page's log span; Singleline lets the lazy group cross line
		/// breaks, it stops at the first &lt;/span&gt;, and a page without the span gives an empty
		/// string.
		/// </summary>
		static string Log(string html)
		{
			return Regex.Match(html, "<span id=\"log\">(.*?)</span>", RegexOptions.Singleline).Groups[1].Value;
		}

		/// <summary>Posts back to the main grid as its script does, which sets the Shift and Ctrl fields to "false" unless they are given.</summary>
		static string Post(string html, string argument, IDictionary<string, string> fields = null)
		{
			// The defaults go in first and the given fields overwrite them, so a caller's "true"
			// for gridShiftPressed wins over the default "false".
			Dictionary<string, string> all = new Dictionary<string, string> { { "gridShiftPressed", "false" }, { "gridCtrlPressed", "false" } };
			if (fields != null)
				foreach (KeyValuePair<string, string> field in fields) all[field.Key] = field.Value;
			return Site.PostBack(Page, html, "grid", argument, all);
		}

		[Fact]
		public void BindsEachSourceAndDeclaredColumns()
		{
			string html = Site.Get(Page);
			// The last part of each id is the row key: grid~TR~0~1 is row 1, and Take(2) checks
			// only the first two rows.
			Assert.Equal(new[] { "grid~TR~0~1", "grid~TR~0~2" }, Rows(html).Take(2));
			Assert.Contains("1,150.00", html);
			Assert.Contains("2020-02-10", html);
			Assert.Matches("<input[^>]*value=\"Pick\"", html);
			// Table, view and set sources must bind the same three rows to the auto grid, while
			// list and iterator sources bind keys 7 and 8.
			foreach (string source in new[] { "table", "view", "set" })
				Assert.Equal(new[] { "auto~TR~0~1", "auto~TR~0~2", "auto~TR~0~3" }, Rows(Site.Get(Page, "source=" + source), "auto"));
			foreach (string source in new[] { "list", "iterator" })
			{
				string list = Site.Get(Page, "source=" + source);
				Assert.Equal(new[] { "auto~TR~0~7", "auto~TR~0~8" }, Rows(list, "auto"));
				Assert.Contains("Ned", list);
			}
		}

		[Fact]
		public void HeaderClickSortsAndMarks()
		{
			string html = Post(Site.Get(Page), "SORT:CH:3:");
			Assert.Contains("HeaderClick Name; ColumnSorting Name Ascending", Log(html));
			// (?s) lets .*? cross lines, so the sort arrow only has to appear somewhere after the
			// header cell grid~CH~3.
			Assert.Matches("(?s)id=\"grid~CH~3\".*?sortup.gif", html);
			html = Post(html, "SORT:CH:3:");
			Assert.Contains("ColumnSorting Name Descending", Log(html));
			// A second click on the same header flips to descending, and past the first five rows
			// the keys then run 3, 2, 1.
			Assert.Equal(new[] { "grid~TR~0~3", "grid~TR~0~2", "grid~TR~0~1" }, Rows(html).Skip(5));
			// Shift adds a column to the sort: Dept ascending, then Name descending within it.
			Dictionary<string, string> shift = new Dictionary<string, string> { { "gridShiftPressed", "true" } };
			html = Post(Post(Post(html, "SORT:CH:4:"), "SORT:CH:3:", shift), "SORT:CH:3:", shift);
			// Substring(10) cuts the fixed prefix grid~TR~0~, so grid~TR~0~10 gives 10; only keys
			// 1, 4, 7 and 10 are compared, in page order.
			Assert.Equal(new[] { "10", "7", "4", "1" }, Rows(html).Select(id => id.Substring(10)).Where(key => new[] { "1", "4", "7", "10" }.Contains(key)));
			Assert.Matches("(?s)id=\"grid~CH~4\".*?sortup.gif", html);
			// An argument that is not four parts is ignored.
			Assert.DoesNotContain("HeaderClick", Log(Post(html, "SORT:CH:3")));
		}

		[Fact]
		public void GroupsExpandsAndUngroups()
		{
			string html = Post(Site.Get(Page), "GROUP:CH:4:-1");
			string[] rows = Rows(html);
			Assert.Equal("grid~GTR~0~3", rows[0]);
			Assert.Contains("avg 1,975", html);
			html = Post(html, "EXPAND:EB:grid~GTR~0~3:");
			// Expanding the group brings its rows in one level deeper: the row after the group row
			// has 1 where the group row has 0.
			Assert.Equal("grid~TR~1~3", Rows(html)[1]);
			html = Post(html, "UNGROUP:GB:4:-1");
			Assert.DoesNotContain(Rows(html), id => id.Contains("~GTR~"));
			// Client-side expanding posts the expanded rows back as level~key.
			html = Site.PostBack(Page, html, "groups", "REFRESH:BB:-1:0~10", new Dictionary<string, string> { { "groupsExpandedRows", "0~2" } });
			Assert.Equal("0~2", Site.Inputs(html)["groupsExpandedRows"]);
		}
	

		[Fact]
		public void NavigatorAndPagerTurnPages()
		{
			string html = Post(Site.Get(Page), "NEXTPAGE:BB:-1:1~5");
			Assert.Equal(new[] { "grid~TR~0~9", "grid~TR~0~10", "grid~TR~0~11", "grid~TR~0~12" }, Rows(html));
			Assert.Contains("BarButtonClick MoveNextPage", Log(html));
			html = Post(html, "PREV:BB:-1:1~2");
			Assert.Equal("grid~TR~0~8", Site.Inputs(html)["gridFocusedRow"]);
			html = Post(html, "CHANGEPAGESIZE:BB:3:1~3");
			Assert.Equal(3, Rows(html).Length);
			html = Post(html, "GOTOPAGE:PI:2:2~2");
			Assert.Equal(new[] { "grid~TR~0~4", "grid~TR~0~5", "grid~TR~0~6" }, Rows(html));
			// PagerMode Custom: the page binds the rows of the selected page itself.
			html = Site.PostBack(Page, html, "paged", "GOTOPAGE:PI:3:0~2");
			Assert.Equal(new[] { "paged~TR~0~9", "paged~TR~0~10", "paged~TR~0~11", "paged~TR~0~12" }, Rows(html, "paged"));
			// Its next and previous page buttons are turned by the page's BarButtonClick.
			html = Site.PostBack(Page, html, "paged", "PREVPAGE:BB:-1:0~0");
			Assert.Equal(new[] { "paged~TR~0~5", "paged~TR~0~6", "paged~TR~0~7", "paged~TR~0~8" }, Rows(html, "paged"));
			// Two NEXTPAGE postbacks starting from keys 5 to 8 end on keys 9 to 12.
			html = Site.PostBack(Page, Site.PostBack(Page, html, "paged", "NEXTPAGE:BB:-1:0~1"), "paged", "NEXTPAGE:BB:-1:0~1");
			Assert.Equal(new[] { "paged~TR~0~9", "paged~TR~0~10", "paged~TR~0~11", "paged~TR~0~12" }, Rows(html, "paged"));
		}
	

		[Fact]
		public void EditsInsertsAndDeletesRows()
		{
			string html = Post(Site.Get(Page), "STARTEDIT:RB:grid~TR~0~2:");
			Assert.Contains("RowButtonClick Edit", Log(html));
			Assert.Equal("Bob", Site.Inputs(html)["grid~E4"]);
			// ValidateColumnValue cancels the empty name; the other edit is written.
			html = Post(html, "POSTEDIT:RB:-1:", new Dictionary<string, string> { { "grid~E4", "" }, { "grid~E5", "Admin" } });
			Assert.Contains("BeforeUpdateCommand PostEditRow; UpdateCommand PostEditRow", Log(html));
			// The row keeps Bob because the empty name was cancelled, and shows Admin from
			// grid~E5.
			Assert.Matches("(?s)id=\"grid~TR~0~2\".*?Bob.*?Admin", html);
			html = Post(html, "INSERT:BB:-1:1~7");
			Assert.Contains("BeforeNewRowCommand", Log(html));
			html = Post(html, "POSTEDIT:BB:-1:1~11", new Dictionary<string, string> { { "grid~E4", "Zed" }, { "grid~E5", "Sales" }, { "grid~E6", "999" } });
			// The new row gets key 13 from GetNewKeyValue and takes the focus.
			Assert.Contains("InitializeNewDataSourceItem; UpdateCommand PostNewRow; GetNewKeyValue 13", Log(html));
			Assert.Equal("grid~TR~0~13", Site.Inputs(html)["gridFocusedRow"]);
			html = Post(html, "DELETE:RB:grid~TR~0~12:");
			Assert.Contains("DeleteCommand", Log(html));
			Assert.DoesNotContain("grid~TR~0~12", Rows(html));
			html = Post(Post(html, "APPEND:RB:-1:"), "CANCELEDIT:RB:-1:");
			Assert.Contains("CancelCommand", Log(html));
			// A list of plain values: the edit goes into the list, and the row shows it.
			Dictionary<string, string> ned = new Dictionary<string, string> { { "namesFocusedRow", "names~TR~0~Ned" }, { "namesShiftPressed", "false" }, { "namesCtrlPressed", "false" } };
			// The ned dictionary is reused for the second post, so it carries both the focused row
			// and the editor value; in this list of plain values the value itself is the key, as
			// in names~TR~0~Ned.
			html = Site.PostBack(Page, Site.Get(Page), "names", "STARTEDIT:BB:-1:0~8", ned);
			ned["names~E1"] = "Nia";
			html = Site.PostBack(Page, html, "names", "POSTEDIT:BB:-1:0~11", ned);
			Assert.Equal(new[] { "names~TR~0~Mia", "names~TR~0~Nia" }, Rows(html, "names"));
		}
	

		[Fact]
		public void SearchRowAndSearchButtonFocusTheFoundRow()
		{
			string html = Post(Site.Get(Page), "SEARCH:SB:3:Ki");
			Assert.Contains("AfterSearch 11", Log(html));
			Assert.Equal("grid~TR~0~11", Site.Inputs(html)["gridFocusedRow"]);
			html = Post(html, "SEARCH:BB:4:adm");
			Assert.Contains("AfterSearch 3", Log(html));
			// A search that finds nothing logs none and leaves the focus on key 3 from the search
			// before.
			html = Post(html, "SEARCH:BB:4:Zzz");
			Assert.Contains("AfterSearch none", Log(html));
			Assert.Equal("grid~TR~0~3", Site.Inputs(html)["gridFocusedRow"]);
		}

		[Fact]
		public void FooterTotalsOfEachType()
		{
			string html = Site.Get(Page);
			// The \s* on either side of the lazy group leaves each footer cell's text without its
			// surrounding whitespace.
			string[] footer = Regex.Matches(html, "<div class=\"gridFC\"[^>]*>\\s*(.*?)\\s*</div>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
			// Count of ID, Custom (longest name) of Name, Min of Dept, Sum of Salary, Max of Hired
			Assert.Equal(new[] { "12", "3", "Admin", "Sum&nbsp;21,900.00", "2021-03-16" }, footer);
		}

		/// <summary>
		/// Takes the contents of the script's selectedRows array and strips the quotes, so
		/// ["grid~TR~0~3","grid~TR~0~6"] becomes grid~TR~0~3,grid~TR~0~6.
		/// </summary>
		static string Selected(string html)
		{
			return Regex.Match(html, "__aspxGrid.selectedRows=\\[(.*?)\\]").Groups[1].Value.Replace("\"", "");
		}

		[Fact]
		public void FocusedAndSelectedRowsComeBackAndMoveTo()
		{
			string html = Site.Get(Page);
			// The focused and selected rows are posted with the refresh; the selection goes in
			// separated by semicolons and comes back as the script array that Selected joins with
			// commas.
			string refreshed = Post(html, "REFRESH:BB:-1:1~10", new Dictionary<string, string> { { "gridFocusedRow", "grid~TR~0~5" }, { "gridSelectedRows", "grid~TR~0~3;grid~TR~0~6" } });
			Assert.Equal("grid~TR~0~5", Site.Inputs(refreshed)["gridFocusedRow"]);
			Assert.Equal("grid~TR~0~3,grid~TR~0~6", Selected(refreshed));
			// Shift extends the selection from the focused row to the row moved to.
			html = Post(html, "MOVETO:RR:grid~TR~0~4:", new Dictionary<string, string> { { "gridFocusedRow", "grid~TR~0~2" }, { "gridShiftPressed", "true" } });
			Assert.Equal("grid~TR~0~3,grid~TR~0~4", Selected(html));
			html = Site.PostBack(Page, html, "auto", "MOVETO:RR:auto~TR~0~2:");
			Assert.Contains("RowClick 2", Log(html));
			Assert.Equal("auto~TR~0~2", Site.Inputs(html)["autoFocusedRow"]);
			html = Site.PostBack(Page, html, "auto", "MOVETO:RB:auto~TR~0~3:");
			Assert.Contains("RowButtonClick Indicator", Log(html));
		}
	

		[Fact]
		public void HeadersMoveAndResizeColumns()
		{
			string html = Post(Site.Get(Page), "MOVECOLUMN:CH:5:3");
			Assert.Equal(new[] { "2", "5", "3", "4", "6", "7" }, Regex.Matches(html, "<td id=\"grid~CH~(\\d+)\"").Cast<Match>().Select(m => m.Groups[1].Value));
			// The width is read from the .gridC5 style rule before the resize and compared after
			// it, expecting exactly 40 more pixels.
			string width = Regex.Match(html, "\\.gridC5\\{[^}]*width:(\\d+)px").Groups[1].Value;
			html = Post(html, "RESIZECOLUMN:CH:3:40");
			Assert.Equal(int.Parse(width) + 40, int.Parse(Regex.Match(html, "\\.gridC5\\{[^}]*width:(\\d+)px").Groups[1].Value));
		}
	

		[Fact]
		public void StatusSectionsCustomButtonsPreviewsAndItemCommand()
		{
			string html = Site.Get(Page);
			Assert.Contains("staff&nbsp;list", html);
			Assert.Contains("made by a template", html);
			Assert.Matches("(?s)id=\"auto~TR~0~2~preview\".*?Bob", html);
			html = Post(html, "CUSTOM:BB:-1:0~1");
			Assert.Contains("BarButtonClick Custom", Log(html));
			Assert.Contains("made by a template", html);
			// ElementAt(2) takes the third Pick button's form name; posting that name with the
			// value Pick stands for a click on that button.
			string pick = Regex.Matches(html, "name=\"(grid\\$[^\"]*)\" value=\"Pick\"").Cast<Match>().ElementAt(2).Groups[1].Value;
			Assert.Contains("ItemCommand Pick Cid", Log(Site.Post(Page, html, new Dictionary<string, string> { { pick, "Pick" } })));
		}
	}
}
