using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace WebCtrl.Tests
{
	/// <summary>
	/// The in-process site's folder served as start.sh serves it (fastcgi-mono-server4 behind
	/// nginx, stubs/ at /stubs/), for pages whose result is built in the browser.
	/// </summary>
	public class ServedSite : IDisposable
	{
		readonly Process fastcgi, nginx;
		readonly string run = Path.Combine(Path.GetTempPath(), "webctrl-run-" + Guid.NewGuid().ToString("N"));
		public readonly string Url;

		public ServedSite()
		{
			Site.Get("Default.aspx");
			string repo = Path.GetFullPath(Path.Combine(SourceFolder(), "../.."));
			int port = FreePort(), fcgi = FreePort();
			Directory.CreateDirectory(run);
			File.WriteAllText(Path.Combine(run, "nginx.conf"), File.ReadAllText(Path.Combine(repo, "example/nginx.conf"))
				.Replace("@SITE@/../stubs/", repo + "/stubs/").Replace("@SITE@", Site.Folder).Replace("@RUN@", run)
				.Replace("@PORT@", port.ToString()).Replace("@FCGI@", fcgi.ToString()));
			ProcessStartInfo info = new ProcessStartInfo("fastcgi-mono-server4", "/applications=/:" + Site.Folder + " /socket=tcp:127.0.0.1:" + fcgi);
			info.UseShellExecute = false;
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			fastcgi = Process.Start(info);
			nginx = Process.Start(new ProcessStartInfo("nginx", "-c " + run + "/nginx.conf -p " + run) { UseShellExecute = false });
			Url = "http://127.0.0.1:" + port + "/";
			for (int i = 0; i < 60; i++)
			{
				try { new WebClient().DownloadString(Url + "Default.aspx"); return; }
				catch (WebException) { Thread.Sleep(1000); }
			}
		}

		static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		static string SourceFolder([System.Runtime.CompilerServices.CallerFilePath] string file = "")
		{
			return Path.GetDirectoryName(file);
		}

		/// <summary>
		/// The page's DOM after headless Chromium has loaded it and run its scripts, then script
		/// (what a user's clicks would call), served from a copy of the page in the site's folder.
		/// </summary>
		public string Dom(string page, string script = "")
		{
			string copy = Guid.NewGuid().ToString("N") + ".html";
			File.WriteAllText(Path.Combine(Site.Folder, copy), new WebClient().DownloadString(Url + page).Replace("</body>", "<script>" + script + "</script></body>"));
			ProcessStartInfo info = new ProcessStartInfo("chromium", "--headless --no-sandbox --disable-gpu --no-first-run --disable-background-networking " +
				"--disable-component-update --disable-sync --user-data-dir=" + run + "/chromium --dump-dom " + Url + copy);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			using (Process chromium = Process.Start(info))
			{
				chromium.BeginErrorReadLine();
				string dom = chromium.StandardOutput.ReadToEnd();
				chromium.WaitForExit();
				return dom;
			}
		}

		public void Dispose()
		{
			foreach (Process process in new Process[] { nginx, fastcgi })
			{
				process.Kill();
				process.WaitForExit();
			}
			Directory.Delete(run, true);
		}
	}

	public class BrowserTests : IClassFixture<ServedSite>
	{
		readonly ServedSite site;

		public BrowserTests(ServedSite site)
		{
			this.site = site;
		}

		[Fact]
		public void CalendarShowsTheEntriesOfEachDay()
		{
			string today = DateTime.Today.ToLongDateString();
			string dom = site.Dom("UCCalendarView.aspx", "for (var i = 0; i < 5; i++) calWeek_ScrollDown('" + today + "');" +
				"document.body.setAttribute('scrolled', document.getElementById('calWeek_div" + today + "').scrollTop);");
			foreach (string calendar in new string[] { "calWeek", "calDay" })
			{
				string day = Regex.Match(dom, "id=\"" + calendar + "_div" + today + "\">.*?</div>", RegexOptions.Singleline).Value;
				Assert.Equal(8, Regex.Matches(day, "Task \\d of today").Count);
			}
			Assert.Contains("<body scrolled=\"5\">", dom);
			Assert.Contains("Meeting &lt;b&gt;&amp; lunch&lt;/b&gt;", dom);
		}

		[Fact]
		public void MenuIsBuiltWithTheDefaultEntrySelected()
		{
			string dom = site.Dom("MenuDictTree.aspx");
			MatchCollection rows = Regex.Matches(dom, "<tr menuvalue=\"([^\"]*)\"[^>]*>(.*?)</tr>", RegexOptions.Singleline);
			Assert.Equal(5, rows.Count);
			Assert.Equal("12", rows[2].Groups[1].Value);
			Assert.Matches("(?s)class=\"MenuItem MenuLevel3 MenuSelected\".*Merging grid", rows[3].Groups[2].Value);
			Assert.DoesNotContain("display: none", rows[3].Value);

			dom = site.Dom("MenuDictTree.aspx", "menu.RowClick(menu.GetRow('1'));");
			Assert.Equal(3, Regex.Matches(dom, "<tr menuvalue=\"[^\"]*\" menuparent=\"(1|12)\"[^>]*style=\"display: none;\"").Count);
		}

		[Fact]
		public void ReportRowsAreBuiltOpenToExpandLevel()
		{
			string dom = site.Dom("UCTreeReport.aspx");
			string fix = Regex.Match(dom, "id=\"report_ContainFix\".*?</table>", RegexOptions.Singleline).Value;
			string other = Regex.Match(dom, "id=\"report_Contain\".*?</table>", RegexOptions.Singleline).Value;
			Assert.Equal(7, Regex.Matches(fix, "<tr nodevalue=").Count);
			Assert.Matches("(?s)<tr nodevalue=\"11\" style=\"height:22px;[^\"]*\">.*?Plus.gif[^>]*>Harbour office</td>.*?N1</td>", fix);
			Assert.Contains("<tr nodevalue=\"111\" style=\"display:none\">", fix);
			Assert.Matches("(?s)<tr nodevalue=\"1\" [^>]*>.*?2,500,000</td>.*?1,300,000.5</td>", other);
			Assert.Contains("color:red;\">1,200,000</td>", other);

			fix = Regex.Match(site.Dom("UCTreeReport.aspx", "report.OpenNode(document.querySelector('tr[NodeValue=\"11\"] img'));" +
				"SortUCTreeViewReport('report', 'Budget');"), "id=\"report_ContainFix\".*?</table>", RegexOptions.Singleline).Value;
			MatchCollection rows = Regex.Matches(fix, "<tr nodevalue=\"([^\"]*)\" style=\"([^\"]*)\"");
			string order = "";
			foreach (Match row in rows)
				order += " " + row.Groups[1].Value + (row.Groups[2].Value == "display:none" ? "-" : "");
			Assert.Equal(" 2 21 1 12 11 111 1111-", order);
		}
	}
}
