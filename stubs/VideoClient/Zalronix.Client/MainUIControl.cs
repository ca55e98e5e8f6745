// Stand-in for the video client assembly Zalronix.Client.dll that Zalronix.WEB.WebCtrl loads by
// path in "client" mode: the properties the control sets by name and StartUp. It shows in its
// window what it was given once it is started.
using System.Drawing;
using System.Windows.Forms;

namespace Zalronix.Client
{
	public class MainUIControl : UserControl
	{
		Label label = new Label();

		public MainUIControl()
		{
			label.Dock = DockStyle.Fill;
			label.ForeColor = Color.White;
			label.Text = GetType().FullName + " not started";
			Controls.Add(label);
		}

		public int DomainID { get; set; }
		public string URL { get; set; }
		public int UserAccess { get; set; }
		public int UserCtrlGrade { get; set; }
		public int UserID { get; set; }
		public string UserName { get; set; }
		public string UserPass { get; set; }
		public int UIMode { get; set; }

		public void StartUp()
		{
			label.Text = GetType().FullName + " started\ndomain " + DomainID + "\nurl " + URL + "\naccess " + UserAccess + "\ngrade " + UserCtrlGrade
				+ "\nuser id " + UserID + "\nuser " + UserName + "\npass " + UserPass + "\nui mode " + UIMode;
		}
	}
}
