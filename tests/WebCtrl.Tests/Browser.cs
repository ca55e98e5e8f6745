using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace WebCtrl.Tests
{
	public static partial class Site
	{
		/// <summary>
		/// Opens html, a page read through Get, in headless Chromium from the site's folder (where
		/// the page's scripts were written), runs script after the page's own, and returns the lines
		/// that script put into its array out.
		/// </summary>
		public static string[] Browse(string html, string script)
		{
			string name = Guid.NewGuid().ToString("N");
			string file = Path.Combine(Folder, name + ".html");
			File.WriteAllText(file, html.Replace("src=\"/PublicPage/js/", "src=\"PublicPage/JS/")
				.Replace("</body>", "<script>var out = [];" + script
				+ "document.body.insertAdjacentHTML('beforeend', '<pre id=out>' + out.join('\\n') + '</pre>');</script></body>"));
			ProcessStartInfo start = new ProcessStartInfo("chromium", "--headless --no-sandbox --disable-gpu --no-first-run"
				+ " --disable-background-networking --disable-component-update --disable-sync"
				+ " --user-data-dir=" + Path.Combine(Folder, name) + " --dump-dom file://" + file);
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			using (Process chromium = Process.Start(start))
			{
				chromium.ErrorDataReceived += delegate { };
				chromium.BeginErrorReadLine();
				string dom = chromium.StandardOutput.ReadToEnd();
				chromium.WaitForExit();
				return Regex.Match(dom, "<pre id=\"out\">(.*?)</pre>", RegexOptions.Singleline).Groups[1].Value.Split('\n');
			}
		}
	}
}
