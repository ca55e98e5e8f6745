// Stand-in for the video client assembly WebClient.dll that Zalronix.WEB.WebCtrl loads by path:
// only the types and members the control reaches. Each shows in its window what it was given
// once it is started.
using System.Drawing;
using System.Windows.Forms;
using Zalronix.WEB;

namespace Zalronix.Client
{
	public class VideoControl : UserControl, IVideoControl
	{
		Label label = new Label();
		string user, url, ip;
		int groupId, cameraId;

		public VideoControl()
		{
			label.Dock = DockStyle.Fill;
			label.ForeColor = Color.White;
			label.Text = GetType().FullName + " not started";
			Controls.Add(label);
		}

		public string User { set { user = value; } }
		public string URL { set { url = value; } }
		public string IP { set { ip = value; } }
		public int GroupId { set { groupId = value; } }
		public int CameraId { set { cameraId = value; } }

		public void StartVideo()
		{
			label.Text = GetType().FullName + " started\ncamera " + cameraId + "\ngroup " + groupId + "\nuser " + user + "\nurl " + url + "\nip " + ip;
		}
	}

	public class WebClient : VideoControl
	{
	}
}
