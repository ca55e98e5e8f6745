using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WebCtrl.Tests
{
	/// <summary>
	/// Zalronix.WEB.WebCtrl in a window as example/VideoHost holds it, with messages written into its
	/// mailslot by mailslot-write and the stand-in video clients beside the tests.
	/// </summary>
	public class VideoHostTests
	{
		static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
		static Process xvfb;

		static VideoHostTests()
		{
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
			{
				// The server ends when this process, holding the shell's input, does.
				xvfb = Process.Start(new ProcessStartInfo("sh", "-c 'Xvfb -displayfd 1 -screen 0 800x600x24 & read x; kill $!'") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
				Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine());
			}
			string conf = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Zalronix.com.cn");
			Directory.CreateDirectory(conf);
			File.WriteAllText(Path.Combine(conf, "Zalronix.conf"), "<Zalronix.Client><Path>" + Bin.TrimEnd('/') + "/</Path></Zalronix.Client>");
		}

		/// <summary>
		/// Shows the control in a window, writes each message into its slot (once it has made it), waits until
		/// the client in the control shows text, then checks the client and closes the window.
		/// </summary>
		static void Shown(string text, Action<Zalronix.WEB.WebCtrl, Control> check, params string[] messages)
		{
			Form form = new Form();
			Zalronix.WEB.WebCtrl ctrl = new Zalronix.WEB.WebCtrl();
			ctrl.Dock = DockStyle.Fill;
			form.Controls.Add(ctrl);
			form.Show();
			DateTime end = DateTime.Now.AddSeconds(20);
			foreach (string message in messages)
				while (true)
				{
					Process write = Process.Start(new ProcessStartInfo(Path.Combine(Bin, "mailslot-write"), "'\\\\.\\mailslot\\video_param_slot' '" + message + "'") { UseShellExecute = false, RedirectStandardError = true });
					write.WaitForExit();
					if (write.ExitCode == 0) break;
					Assert.True(DateTime.Now < end, write.StandardError.ReadToEnd());
					Application.DoEvents();
					Thread.Sleep(100);
				}
			while (ctrl.Controls.Count == 0 || !ctrl.Controls[0].Controls[0].Text.Contains(text))
			{
				Assert.True(DateTime.Now < end, ctrl.Controls.Count == 0 ? "no client shown" : ctrl.Controls[0].Controls[0].Text);
				Application.DoEvents();
				Thread.Sleep(50);
			}
			check(ctrl, ctrl.Controls[0]);
			form.Dispose();
			Thread.Sleep(500); // the control's thread closes the slot within its 100 ms poll
		}

		[Fact]
		public void MessageStartsVideoClientWithItsValues()
		{
			Shown("started", (ctrl, client) =>
			{
				Assert.Equal("Zalronix.Client.VideoControl", client.GetType().FullName);
				Assert.True(client.Visible);
				Assert.Equal(ctrl.Size, client.Size);
				Assert.Equal("Zalronix.Client.VideoControl started\ncamera 7\ngroup 3\nuser alice\nurl rtsp://camera.local/7\nip ", client.Controls[0].Text);
			}, "<param><user>alice</user><url>rtsp://camera.local/7</url><groupid>3</groupid><cameraid>7</cameraid><uimode>video</uimode></param>");
		}

		[Fact]
		public void ClientModeStartsMainUIWithItsProperties()
		{
			Shown("started", (ctrl, client) => Assert.Equal("Zalronix.Client.MainUIControl started\ndomain 4\nurl http://video.local/\naccess 2\ngrade 5\nuser id 12\nuser carol\npass secret\nui mode 1", client.Controls[0].Text),
				"<param><user>carol</user><userid>12</userid><pass>secret</pass><domain>4</domain><access>2</access><grade>5</grade><url>http://video.local/</url><uimode>client</uimode></param>");
		}

		[Fact]
		public void MalformedMessageIsPassedOverForTheNextGoodOne()
		{
			Shown("camera 9", (ctrl, client) => Assert.Equal("Zalronix.Client.WebClient started\ncamera 9\ngroup 2\nuser bob\nurl http://video.local/2\nip ", client.Controls[0].Text),
				"<param><cameraid>5", "<param><user>bob</user><cameraid>9</cameraid><groupid>2</groupid><url>http://video.local/2</url></param>");
		}
	}
}
