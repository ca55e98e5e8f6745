/*
 * Tests UCCalendarView.aspx, where the week view calWeek and the month view calMonth render one
 * div per day, with the date in the id's suffix. The week's entries go into an XML file that the
 * page script loads. Clicking a day heading in the week posts back and narrows that view to the
 * day.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace WebCtrl.Tests
{
	public class UCCalendarViewTests
	{
		/// <summary>
		/// Group 1 of each match is the date text after id_div, as in id = 'calWeek_div...'.
		/// </summary>
		static MatchCollection Days(string html, string id)
		{
			return Regex.Matches(html, "id = '" + id + "_div([^']*)'");
		}

		[Fact]
		public void WritesTheWeekAndItsEntriesForTheBrowser()
		{
			string html = Site.Get("UCCalendarView.aspx");
			string today = DateTime.Today.ToLongDateString();

			MatchCollection week = Days(html, "calWeek");
			Assert.Equal(7, week.Count);
			// The week starts on a Monday, and the month view has one div for each day of the
			// current month.
			Assert.Equal(DayOfWeek.Monday, DateTime.Parse(week[0].Groups[1].Value).DayOfWeek);
			Assert.Contains("calWeek_LoadContentByXml('" + today + "')", html);
			Assert.Equal(DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month), Days(html, "calMonth").Count);
			Assert.Contains("calWeek_SelectXmlPath = \"/DDLXmlFile/calWeek.xml?time=", html);

			string xml = File.ReadAllText(Path.Combine(Site.Folder, "DDLXmlFile", "calWeek.xml"));
			// Eight entries fall on today, and entry text is XML-escaped in the file.
			Assert.Equal(8, Regex.Matches(xml, "<EntryDate>" + today + "</EntryDate>").Count);
			Assert.Contains("<Entry>Meeting &lt;b&gt;&amp; lunch&lt;/b&gt;</Entry>", xml);
		}

		[Fact]
		public void ClickingADayHeadingShowsThatDay()
		{
			string html = Site.Get("UCCalendarView.aspx");
			string day = Days(html, "calWeek")[2].Groups[1].Value;
			Assert.Contains("__doPostBack('calWeek','" + day + "')", html);
			Assert.DoesNotContain("__doPostBack('calMonth'", html);

			html = Site.PostBack("UCCalendarView.aspx", html, "calWeek", day);
			Assert.Contains("DateTimeClick: " + day, html);
			// After the postback the week shows only the clicked day, and its headings no longer
			// post back.
			Assert.Equal(day, ((Match)Assert.Single(Days(html, "calWeek"))).Groups[1].Value);
			Assert.DoesNotContain("__doPostBack('calWeek'", html);
		}
	}
}
