/*
 * Tests logging in two ways: through TraceLog.aspx, whose log text appears in the page, and
 * directly through UCTraceDebug writing into a temporary folder. Both read a file named for today
 * as yyyyMMdd.log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace WebCtrl.Tests
{
	public class TraceLogTests
	{
		[Fact]
		public void TheTreeViewLogsItsFieldsToTheSitesFolder()
		{
			string html = Site.Get("TraceLog.aspx");
			// At level 1 the set fields show in the page. At level 3 the Title field does not
			// show, yet the page holds the "fields set" line twice, once for each click.
			html = Site.Post("TraceLog.aspx", html, new Dictionary<string, string> { { "ddlLevel", "1" }, { "txtField", "Dept" }, { "btnSet", "x" } });
			Assert.Contains("DataTextField=Dept", html);
			Assert.Contains("DataValueField=DeptID", html);
			html = Site.Post("TraceLog.aspx", html, new Dictionary<string, string> { { "ddlLevel", "3" }, { "txtField", "Title" }, { "btnSet", "x" } });
			Assert.DoesNotContain("DataTextField=Title", html);
			Assert.Equal(2, html.Split(new[] { "(TraceLog.aspx:btnSet_Click)fields set" }, StringSplitOptions.None).Length - 1);
			Assert.True(File.Exists(Path.Combine(Site.Folder, "PublicPage", "Log", DateTime.Now.ToString("yyyyMMdd") + ".log")));
		}

		/// <summary>
		/// Fields are declared b before a, yet the log writes them a then b (see the last line
		/// checked below).
		/// </summary>
		public class Entry
		{
			public string b = "2";
			public int a = 1;
		}

		[Fact]
		public void TheLogKeepsOneLineForEachEntryAtOrAboveItsLevel()
		{
			string folder = Path.Combine(Path.GetTempPath(), "webctrl-log-" + Guid.NewGuid().ToString("N"));
			// At level 2, an entry below the level returns -1 and is not written, while one at or
			// above returns 0. An array gives one line per item and an object one line of name=
			// value pairs. After vSetDebugLevel(-1) the call still returns 0 but writes nothing,
			// so five lines remain.
			UCTraceDebug log = new UCTraceDebug(2, folder);
			Assert.Equal(-1, log.nWriteLog(1, "M", "F", "below"));
			Assert.Equal(0, log.nWriteLog(2, "M", "F", "at"));
			Assert.Equal(0, log.nWriteLog(3, "above"));
			log.nWriteLog(2, "M", "", new[] { "one", "two" });
			log.nWriteLog(2, "", "F", new Entry(), typeof(Entry));
			log.vSetDebugLevel(-1);
			Assert.Equal(0, log.nWriteLog(5, "off"));

			string[] lines = File.ReadAllLines(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".log"));
			Assert.Equal(5, lines.Length);
			// A line is [hh:mm:ss], two spaces, then (module:function) when both are given, only
			// the non-empty one when one is empty, or nothing when the call has neither.
			Assert.Matches(@"^\[\d\d:\d\d:\d\d\]  \(M:F\)at$", lines[0]);
			Assert.EndsWith("]  above", lines[1]);
			Assert.EndsWith("]  (M)one", lines[2]);
			Assert.EndsWith("]  (M)two", lines[3]);
			Assert.EndsWith("]  (F)a= 1  b= 2  ", lines[4]);
			Directory.Delete(folder, true);
		}
	}
}
