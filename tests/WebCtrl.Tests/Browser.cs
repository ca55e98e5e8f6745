using System;
using System.Diagnostics;
using System.IO;

namespace WebCtrl.Tests
{
	public static partial class Site
	{
		/// <summary>
		/// Opens html, a page read through Get, in headless Chromium from the site's folder (where
		/// the page's scripts were written), runs script after the page's own, and returns the DOM.
		/// </summary>
		public static string Browse(string html, string script)
		{
			string name = Guid.NewGuid().ToString("N");
			string file = Path.Combine(Folder, name + ".html");
			File.WriteAllText(file, html.Replace("src=\"/PublicPage/js/", "src=\"PublicPage/JS/")
				.Replace("</body>", "<script>" + script + "</script></body>"));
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
				return dom;
			}
		}
	}
}
