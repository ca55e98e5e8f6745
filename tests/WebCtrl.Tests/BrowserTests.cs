/*
 * Each test reads an example page through Site.BrowseServed, sometimes with a script to run in the
 * page. It then matches the DOM that headless Chromium returns with regular expressions. The
 * expected counts and values follow the data of the example pages.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace WebCtrl.Tests
{
	/// <summary>Pages whose result is built in the browser, read in headless Chromium.</summary>
	public class BrowserTests
	{
		[Fact]
		public void CalendarShowsTheEntriesOfEachDay()
		{
			// Today's long date is part of each calendar's day div id, so the lookup follows the
			// date the test runs on.
			string today = DateTime.Today.ToLongDateString();
			// The script scrolls five times and copies the div's scrollTop onto the body as an
			// attribute, so the value appears in the dumped DOM.
			string dom = Site.BrowseServed("UCCalendarView.aspx", "for (var i = 0; i < 5; i++) calWeek_ScrollDown('" + today + "');" +
				"document.body.setAttribute('scrolled', document.getElementById('calWeek_div" + today + "').scrollTop);");
			foreach (string calendar in new string[] { "calWeek", "calDay" })
			{
				string day = Regex.Match(dom, "id=\"" + calendar + "_div" + today + "\">.*?</div>", RegexOptions.Singleline).Value;
				// Both the week calendar and the day calendar must show eight entries in today's
				// cell.
				Assert.Equal(8, Regex.Matches(day, "Task \\d of today").Count);
			}
			Assert.Contains("<body scrolled=\"5\">", dom);
			// The entry text appears escaped, so it is shown as text and not parsed as markup.
			Assert.Contains("Meeting &lt;b&gt;&amp; lunch&lt;/b&gt;", dom);
		}

		[Fact]
		public void MenuIsBuiltWithTheDefaultEntrySelected()
		{
			string dom = Site.BrowseServed("MenuDictTree.aspx", "");
			// Captures each menu row's menuvalue and inner HTML. Row 3 is the default entry and
			// must be selected and visible.
			MatchCollection rows = Regex.Matches(dom, "<tr menuvalue=\"([^\"]*)\"[^>]*>(.*?)</tr>", RegexOptions.Singleline);
			Assert.Equal(5, rows.Count);
			Assert.Equal("12", rows[2].Groups[1].Value);
			Assert.Matches("(?s)class=\"MenuItem MenuLevel3 MenuSelected\".*Merging grid", rows[3].Groups[2].Value);
			Assert.DoesNotContain("display: none", rows[3].Value);

			dom = Site.BrowseServed("MenuDictTree.aspx", "menu.RowClick(menu.GetRow('1'));");
			// After row '1' is clicked, three rows whose parent is 1 or 12 are hidden.
			Assert.Equal(3, Regex.Matches(dom, "<tr menuvalue=\"[^\"]*\" menuparent=\"(1|12)\"[^>]*style=\"display: none;\"").Count);
		}

		[Fact]
		public void ReportRowsAreBuiltOpenToExpandLevel()
		{
			string dom = Site.BrowseServed("UCTreeReport.aspx", "");
			// The report is built as two tables, the fixed part report_ContainFix and the other
			// columns report_Contain.
			string fix = Regex.Match(dom, "id=\"report_ContainFix\".*?</table>", RegexOptions.Singleline).Value;
			string other = Regex.Match(dom, "id=\"report_Contain\".*?</table>", RegexOptions.Singleline).Value;
			Assert.Equal(7, Regex.Matches(fix, "<tr nodevalue=").Count);
			Assert.Matches("(?s)<tr nodevalue=\"11\" style=\"height:22px;[^\"]*\">.*?Plus.gif[^>]*>Harbour office</td>.*?N1</td>", fix);
			// Row 11 shows Plus.gif, that is closed, so its child 111 is hidden.
			Assert.Contains("<tr nodevalue=\"111\" style=\"display:none\">", fix);
			Assert.Matches("(?s)<tr nodevalue=\"1\" [^>]*>.*?2,500,000</td>.*?1,300,000.5</td>", other);
			Assert.Contains("color:red;\">1,200,000</td>", other);

			fix = Regex.Match(Site.BrowseServed("UCTreeReport.aspx", "report.OpenNode(document.querySelector('tr[NodeValue=\"11\"] img'));" +
				"SortUCTreeViewReport('report', 'Budget');"), "id=\"report_ContainFix\".*?</table>", RegexOptions.Singleline).Value;
			// Builds the row order with a "-" after each hidden row. After node 11 is opened and
			// the rows are sorted by Budget, 111 is shown and 1111 stays hidden.
			MatchCollection rows = Regex.Matches(fix, "<tr nodevalue=\"([^\"]*)\" style=\"([^\"]*)\"");
			string order = "";
			foreach (Match row in rows)
				order += " " + row.Groups[1].Value + (row.Groups[2].Value == "display:none" ? "-" : "");
			Assert.Equal(" 2 21 1 12 11 111 1111-", order);
		}
	}
}
