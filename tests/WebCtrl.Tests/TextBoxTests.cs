/*
 * Tests the text box controls of TextBoxes.aspx through Site. Get and Post render and post the
 * page on the server, and Browse runs a script on the rendered html, with its result compared
 * against the strings the script pushes into out. The numeric, date, pop-up and calendar boxes are
 * each checked twice: once for what the server writes and reads back, and once for what their page
 * script does as a user types, leaves a box or picks a value. Each test starts from a fresh Get.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace WebCtrl.Tests
{
	public class TextBoxTests
	{
		/// <summary>
		/// Picks the first input tag carrying id="id" and reads its value attribute. The id is
		/// spliced into the pattern as regex text, so it must hold no regex metacharacters.
		/// </summary>
		static string Value(string html, string id)
		{
			return Site.Attribute(Regex.Match(html, "<input[^>]*id=\"" + id + "\"[^>]*>").Value, "value");
		}

		[Fact]
		public void NumTextBoxShowsSeparatorsButPostsThePlainNumber()
		{
			string html = Site.Get("TextBoxes.aspx");
			Assert.Equal("1,234,567.5", Value(html, "numAmount"));

			// The posted text carries group separators. The server reads it as the plain number
			// (numAmount.Text=-9876543.21) but writes numAmount and numCount back with separators,
			// while numRate comes back as typed.
			html = Site.Post("TextBoxes.aspx", html, new Dictionary<string, string> {
				{ "numAmount", "-9,876,543.21" }, { "numCount", "12,345" }, { "numRate", "1234.5" }, { "btnPost", "Post" } });
			Assert.Contains("numAmount.Text=-9876543.21; numCount.Text=12345; numRate.Text=1234.5", html);
			Assert.Equal("-9,876,543.21", Value(html, "numAmount"));
			Assert.Equal("12,345", Value(html, "numCount"));
			Assert.Equal("1234.5", Value(html, "numRate"));
		}

		// Types into each box as a user would (keyup after the text, then blur) and notes the box's value.
		const string Typing = @"
function type(id, text) {
	var o = document.getElementById(id);
	o.value = text;
	o.dispatchEvent(new Event('keyup'));
	var typed = o.value;
	o.dispatchEvent(new Event('blur'));
	out.push(id + ':' + text + '|' + typed + '|' + o.value);
}
type('numAmount', '-1234.5678');
type('numAmount', '12ab3.4.5');
type('numAmount', '1,2,3,4');
type('numCount', '-98765.4x');
type('numRate', '1234.5678');
type('numRate', '3.');";

		[Fact]
		public void NumTextBoxRefusesWhatIsNoNumberAndCutsTheDigits()
		{
			// Each line is id:typed|value after keyup|value after blur. For example, '12ab3.4.5'
			// loses its letters on keyup (123.4.5) and is cut to 123.45 on blur. numAmount keeps
			// two decimals and cuts rather than rounds (-1,234.5678 gives -1,234.56), numRate
			// keeps three without separators, and numCount drops the point and the 'x' to leave a
			// whole number.
			Assert.Equal(new[] {
				"numAmount:-1234.5678|-1234.5678|-1,234.56",
				"numAmount:12ab3.4.5|123.4.5|123.45",
				"numAmount:1,2,3,4|1,2,3,4|1,234",
				"numCount:-98765.4x|-987654|-987,654",
				"numRate:1234.5678|1234.5678|1234.567",
				"numRate:3.|3.|3" },
				Site.Browse(Site.Get("TextBoxes.aspx"), Typing));
		}

		[Fact]
		public void TimeTextBoxCutsTheDateToItsTypeAndReadsThePostedDate()
		{
			string html = Site.Get("TextBoxes.aspx");
			Assert.Equal("2024-05", Value(html, "dateMonth"));
			// The calendar button calls fPopUpCalendarDlg for dateDay and returns false, so the
			// click does not submit the form.
			Assert.Contains("fPopUpCalendarDlg(dateDay, 0 );return false;", html);

			// A leap day, a month and a bare year each come back unchanged in their boxes' Text.
			html = Site.Post("TextBoxes.aspx", html, new Dictionary<string, string> {
				{ "dateDay", "2024-02-29" }, { "dateMonth", "2025-07" }, { "dateYear", "2099" }, { "btnPost", "Post" } });
			Assert.Contains("dateDay.Text=2024-02-29; dateMonth.Text=2025-07; dateYear.Text=2099", html);
		}

		// Leaves each date box with a value in it, as a user would, and notes what the check left there and said.
		const string Leaving = @"
var said = '';
window.alert = function (m) { said = m; };
function leave(id, text) {
	var o = document.getElementById(id);
	o.value = text;
	said = '';
	o.dispatchEvent(new Event('blur'));
	out.push(id + ':' + text + '|' + o.value + '|' + said);
}
leave('dateDay', '2024-02-29');
leave('dateDay', '2023-02-29');
leave('dateDay', '2024-05');
leave('dateMonth', '2024-5-17');
leave('dateMonth', '2024-13');
leave('dateYear', '2024-05-17');
leave('dateYear', '1929');";

		[Fact]
		public void TimeTextBoxRefusesAWrongDateOnLeavingTheBox()
		{
			// Each line is id:left|value after blur|alert. An impossible day (2023-02-29), or a
			// day box holding only a month, empties the box and alerts. A longer date in a month
			// or year box is cut to that box's type (2024-5-17 to 2024-5), while month 13 or year
			// 1929 empties the box with no alert.
			Assert.Equal(new[] {
				"dateDay:2024-02-29|2024-02-29|",
				"dateDay:2023-02-29||2023-02-29 is not a date of the form yyyy-mm-dd (years 1930 to 2099).",
				"dateDay:2024-05||2024-05 is not a date of the form yyyy-mm-dd (years 1930 to 2099).",
				"dateMonth:2024-5-17|2024-5|",
				"dateMonth:2024-13||",
				"dateYear:2024-05-17|2024|",
				"dateYear:1929||" },
				Site.Browse(Site.Get("TextBoxes.aspx"), Leaving));
		}

		// The calendar page as the button opens it (no query: today's month, day type); its opener takes the picked day.
		const string Picking = @"
window.onload = null;
window.opener = { fSetCalendarDate: function (s) { out.push(s); } };
window.close = function () { out.push('closed'); };
fShowCalendar();
document.getElementById('selYear').value = '2023';
document.getElementById('selMonth').value = '2';
fDrawDays();
out.push(document.querySelectorAll('td.day').length);
document.getElementById('selYear').value = '2024';
fDrawDays();
document.querySelectorAll('td.day')[28].click();";

		[Fact]
		public void TheCalendarPicksADayIntoTheBox()
		{
			// The rendered page is not used. The calendar page is read from the site's folder, and
			// its script src is rewritten to the path under the site root.
			Site.Get("TextBoxes.aspx");
			string page = System.IO.File.ReadAllText(System.IO.Path.Combine(Site.Folder, "PublicPage", "JS", "time.htm"));
			// February 2023 draws 28 day cells. After switching to 2024, cell index 28 is the
			// 29th, which reaches the opener's fSetCalendarDate as 2024-02-29 before the window
			// closes.
			Assert.Equal(new[] { "28", "2024-02-29", "closed" },
				Site.Browse(page.Replace("src=\"time.js\"", "src=\"PublicPage/JS/time.js\""), Picking));
		}

		[Fact]
		public void PopTextBoxReadsThePickedTextAndValue()
		{
			string html = Site.Get("TextBoxes.aspx");
			// The pop box posts as two fields, popPerson_Text and popPerson_Value, which the
			// server reads back as Text and Value.
			html = Site.Post("TextBoxes.aspx", html, new Dictionary<string, string> {
				{ "popPerson_Text", "Bob" }, { "popPerson_Value", "102" }, { "btnPost", "Post" } });
			Assert.Contains("popPerson.Text=Bob; popPerson.Value=102", html);
			Assert.Equal("102", Value(html, "popPerson_Value"));
		}

		// Clicks the button (the picking page's window noted, not opened), then picks as PopPick.htm does.
		const string Popping = @"
window.open = function (url, name, features) { out.push(url + ' ' + features); };
document.getElementById('popPerson_btnPopSelect').click();
PopSelectReturn('Bob', '102');
out.push(document.getElementById('popPerson_Text').value + ' ' + document.getElementById('popPerson_Value').value + ' ' + document.getElementById('popNote').innerHTML);";

		[Fact]
		public void PopTextBoxOpensItsPageWithPopParaAndTakesThePick()
		{
			// The button opens PopPick.htm with the box's query (dept=Sales) and the window
			// features. PopSelectReturn then fills both fields and sets popNote to "picked".
			Assert.Equal(new[] { "PopPick.htm?dept=Sales width=300,height=200,resizable=yes,scrollbars=yes", "Bob 102 picked" },
				Site.Browse(Site.Get("TextBoxes.aspx"), Popping));
		}
	}
}
