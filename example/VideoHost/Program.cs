using System;
using System.IO;
using System.Windows.Forms;

namespace VideoHost
{
	/// <summary>
	/// Does the web page's part for Zalronix.WEB.WebCtrl: a window holding the control. The conf file
	/// in My Documents points the control at the stand-in video clients beside this program.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			string conf = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Zalronix.com.cn");
			Directory.CreateDirectory(conf);
			File.WriteAllText(Path.Combine(conf, "Zalronix.conf"),
				"<Zalronix.Client><Path>" + AppDomain.CurrentDomain.BaseDirectory + "</Path></Zalronix.Client>");
			Form form = new Form();
			form.Text = "VideoHost";
			form.ClientSize = new System.Drawing.Size(592, 417);
			Zalronix.WEB.WebCtrl ctrl = new Zalronix.WEB.WebCtrl();
			ctrl.Dock = DockStyle.Fill;
			form.Controls.Add(ctrl);
			Application.Run(form);
		}
	}
}
