/*
 * Hosts a video or client user interface inside a WinForms user control, driven by parameter
 * messages that arrive over a local mailslot. When the control loads, a worker thread creates the
 * mailslot and polls it. Each message is parsed as XML into the control's fields, and then
 * LoadVideo is run on the UI thread through Invoke. LoadVideo chooses a loader by the ui mode. One
 * loader loads an assembly and attaches a control through IVideoControl; the other loads a
 * different assembly and sets its properties by reflection. The bProgramCanRun flag is cleared on
 * dispose, on WM_DESTROY and on handle destruction; this ends the polling loop, which then closes
 * the mailslot handle.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.Threading;
using System.Reflection;

using Microsoft.Win32;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;


namespace Zalronix.WEB
{
    /// <summary>
    /// Write-only contract for the loaded video control: CreateVideoControl casts the created
    /// instance to it, sets CameraId, GroupId, User and URL, and only then calls StartVideo.
    /// </summary>
    public interface IVideoControl
    {
        string User { set; }
        string URL { set; }
        string IP { set; }
        int GroupId { set; }
        int CameraId { set; }
        void StartVideo();
    }


    public class WebCtrl : UserControl
    {
        #region API

        const uint FILE_ATTRIBUTE_NORMAL = 128;
        const int INVALID_HANDLE_VALUE = -1;
        const uint GENERIC_READ = 0x80000000;
        const uint GENERIC_WRITE = 0x40000000;
        const uint CREATE_NEW = 1;
        const uint CREATE_ALWAYS = 2;
        const uint OPEN_EXISTING = 3;
        const uint FILE_SHARE_READ = 0x00000001;
        const uint FILE_SHARE_WRITE = 0x00000002;
        const uint FILE_BEGIN = 0;
        const uint FILE_CURRENT = 1;
        const uint FILE_END = 2;

        [DllImport("Kernel32", EntryPoint = "CreateMailslot")]
        public static extern IntPtr CreateMailslot(string lpName, uint nMaxMessageSize, uint lReadTimeout, IntPtr lpSecurityAttributes);

        [DllImport("Kernel32", EntryPoint = "CreateFile")]
        public static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        /// <summary>
        /// Returns nonzero on success, and lpNumberOfBytesRead receives the length of the message
        /// that was read.
        /// </summary>
        [DllImport("Kernel32", EntryPoint = "ReadFile")]
        public static extern int ReadFile(SafeFileHandle hFile, byte[] lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, IntPtr Overlay);

        [DllImport("Kernel32", EntryPoint = "GetMailslotInfo")]
        public static extern int GetMailslotInfo(SafeFileHandle hMailslot, out uint lpMaxMessageSize, out uint lpNextSize, out uint lpMessageCount, out uint lpReadTimeout);

        [DllImport("Kernel32", EntryPoint = "SetEndOfFile")]
        public static extern long SetEndOfFile(SafeFileHandle hFile);

        [DllImport("Kernel32", EntryPoint = "WriteFile")]
        public static extern int WriteFile(SafeFileHandle hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, ref uint lpNumberOfBytesWritten, IntPtr lpOverlapped);

        [DllImport("Kernel32", EntryPoint = "SetFilePointer")]
        public static extern uint SetFilePointer(SafeFileHandle hFile, int lDistanceToMove, int lpDistanceToMoveHigh, uint dwMoveMethod);

        [DllImport("Kernel32", EntryPoint = "CloseHandle")]
        public static extern int CloseHandle(IntPtr hHandle);
        #endregion


        private IContainer components = null;

        /// <summary>
        /// These start at 0 and are overwritten only by ParamStringPaser, from the matching /param
        /// child elements.
        /// </summary>
        int m_nGroupId = 0;
        int m_nCameraId = 0;

        int m_nDomainId=0;
        int m_nUserId = 0;
        int m_nAccess = 0;
        int m_nCtrlGrade = 0;

        /// <summary>
        /// The control created by reflection; while it is non-null, both loaders skip creating a
        /// new one.
        /// </summary>
        private UserControl ctrl;
        /// <summary>
        /// The same object as ctrl, seen through IVideoControl; it stays null in client mode
        /// because LoadVideoClient never sets it.
        /// </summary>
        private IVideoControl video;

        string m_sUser = "";
        string m_sPass = "";
        string m_sUrl = "";
        /// <summary>
        /// Selects the loader: "client" goes to LoadVideoClient, and "video" or any other non-empty
        /// value, including this default, goes to CreateVideoControl; an empty value makes
        /// LoadVideo do nothing.
        /// </summary>
        string m_sUiMode = "live";

        /// <summary>
        /// Loop condition of MailSlotThread, read on the worker thread and cleared from the UI
        /// thread by Dispose, WndProc and DestroyHandle.
        /// </summary>
        bool bProgramCanRun = true;
        public WebCtrl()
        {
            InitializeComponent();
			
			bProgramCanRun=true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                if (ctrl != null)
                {
                    ctrl.Dispose();
                }
                components.Dispose();
            }
			
			// Clearing the flag lets the mailslot thread leave its loop on its next check, after
			// which it closes the slot handle.
			bProgramCanRun=false;
			
            base.Dispose(disposing);
        }

		
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Name = "WebCtrl";
            this.Size = new System.Drawing.Size(592, 417);
            this.Load += new System.EventHandler(this.WebCtrl_Load);
            this.ResumeLayout(false);

        }
        #endregion
		
		
		/// <summary>
		/// On WM_DESTROY (message 2), the worker is told to stop and the hosted control is disposed
		/// before the base class handles the message.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			const int WM_DESTROY = 2;
			
			if (m.Msg==WM_DESTROY)
			{
				bProgramCanRun=false;
				if (ctrl!=null)
				{
				   ctrl.Dispose();
				}

			}
			
			base.WndProc(ref m);
		}

        /// <summary>
        /// Starts the mailslot listener once the control has loaded; if the thread cannot be
        /// started, the error is swallowed and no parameters will ever be received.
        /// </summary>
        private void WebCtrl_Load(object sender, EventArgs e)
        {
            try
            {
                Thread threadTaskWait = new Thread(MailSlotThread);               
                threadTaskWait.Start();
            }
            catch (Exception ex)
            {
            }

        }

        protected override void DestroyHandle()
        {
            this.bProgramCanRun = false;
            base.DestroyHandle();
        }



        /// <summary>
        /// Parameterless delegate so that LoadVideo can be passed to Control.Invoke.
        /// </summary>
        private delegate void FUNCA();

        
        
        /// <summary>
        /// Runs on the UI thread, called through Invoke once for every mailslot message that is
        /// parsed.
        /// </summary>
        private void LoadVideo()
        {
			if (m_sUiMode.Length<1){return;}
						
            if (m_sUiMode == "client")
            {
                LoadVideoClient();
            }
            else
            {                
                CreateVideoControl();
               
            }

        }

        /// <summary>
        /// Creates the plugin only when ctrl is null, but on every call it re-parents and resizes
        /// ctrl and pushes the current camera, group, user and URL before StartVideo. So a second
        /// message with cameraid 7 restarts the existing control on camera 7.
        /// </summary>
        private void CreateVideoControl()
        {
            try
            {

                if (ctrl == null)
                {
                    string dllpath = "";
                    string sFilePath;
                    // The config file lies in a fixed subfolder of the user's Personal folder; if
                    // it is missing, Load throws into the catch below and nothing is shown.
                    sFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Zalronix.com.cn\\Zalronix.conf";
                    XmlDocument myDoc = new XmlDocument();
                    myDoc.Load(sFilePath);
                    XmlNode node = myDoc.SelectSingleNode("/Zalronix.Client/Path");
                    if (node != null)
                    {
                        dllpath = node.InnerText;
                    }

                    // The Path text is joined to the file name as it stands, so it must end in a
                    // separator, for example "C:\\App\\" + "WebClient.dll"; if the element is
                    // absent, only the bare file name is used.
                    string sDllFileName = dllpath + "WebClient.dll";
                    Assembly assembly = System.Reflection.Assembly.LoadFrom(sDllFileName);

                    // "video" picks one type and every other mode picks the other; the type must
                    // derive from UserControl and implement IVideoControl, or the cast throws into
                    // the catch.
                    if (m_sUiMode == "video")
                    {
                        Type myDialogType = assembly.GetType("Zalronix.Client.VideoControl");
                        object dialog = Activator.CreateInstance(myDialogType);
                        ctrl = (UserControl)dialog;
                        video = (IVideoControl)dialog;

                    }
                    else
                    {
                        Type myDialogType = assembly.GetType("Zalronix.Client.WebClient");
                        object dialog = Activator.CreateInstance(myDialogType);
                        ctrl = (UserControl)dialog;
                        video = (IVideoControl)dialog;
                    }
 

                }

                if (ctrl != null)
                {
                    ctrl.Parent = this;
                    ctrl.Left = 0;
                    ctrl.Top = 0;
                    ctrl.Width = this.Width;
                    ctrl.Height = this.Height;
                    // Anchoring to all four sides keeps the hosted control filling this one when
                    // it is resized.
                    ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    // When the hosted control is disposed, the fields are cleared so that the next
                    // message builds a fresh instance.
                    ctrl.Disposed += new EventHandler(ctrl_Disposed);
                    ctrl.Show();
                }

                if (video != null)
                {
                    video.CameraId = m_nCameraId;
                    video.GroupId = m_nGroupId;
                    video.User = m_sUser;
                    video.URL = m_sUrl;
                    video.StartVideo();
                }
            }
            catch (Exception ex)
            {
            }


        }    
        
        /// <summary>
        /// Clears both references so that the null check in CreateVideoControl creates a new
        /// control on the next LoadVideo.
        /// </summary>
        private void ctrl_Disposed(object sender, EventArgs e)
        {
            ctrl = null;
            video = null;
        }

        /// <summary>
        /// Unlike CreateVideoControl, this does all its work only when ctrl is null, so later
        /// messages do not update a client that is already running. Properties are set by name
        /// after Show; if a property name is not found, GetProperty returns null, and the exception
        /// that follows ends setup quietly. StartUp is called last, after all the properties have
        /// been set.
        /// </summary>
        private void LoadVideoClient()
        {
            try
            {

                if (ctrl == null)
                {

                    string dllpath = "";
                    string sFilePath;
                    sFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Zalronix.com.cn\\Zalronix.conf";
                    XmlDocument myDoc = new XmlDocument();
                    myDoc.Load(sFilePath);
                    XmlNode node = myDoc.SelectSingleNode("/Zalronix.Client/Path");
                    if (node != null)
                    {
                        dllpath = node.InnerText;
                    }

                    string sDllFileName = dllpath + "Zalronix.Client.dll";
                    Assembly assembly = System.Reflection.Assembly.LoadFrom(sDllFileName);
                    Type myDialogType = assembly.GetType("Zalronix.Client.MainUIControl");
                    object dialog = Activator.CreateInstance(myDialogType);
                    ctrl = (UserControl)dialog;

                    if (ctrl != null)
                    {
                        ctrl.Parent = this;
                        ctrl.Left = 0;
                        ctrl.Top = 0;
                        ctrl.Width = this.Width;
                        ctrl.Height = this.Height;
                        ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                        ctrl.Show();
                        myDialogType.GetProperty("DomainID").SetValue(dialog, m_nDomainId, null);
                        myDialogType.GetProperty("URL").SetValue(dialog, m_sUrl, null);
                        myDialogType.GetProperty("UserAccess").SetValue(dialog, m_nAccess, null);
                        myDialogType.GetProperty("UserCtrlGrade").SetValue(dialog, m_nCtrlGrade, null);
                        myDialogType.GetProperty("UserID").SetValue(dialog, m_nUserId, null);
                        myDialogType.GetProperty("UserName").SetValue(dialog, m_sUser, null);
                        myDialogType.GetProperty("UserPass").SetValue(dialog, m_sPass, null);
                        // UIMode is always given 1 here, whatever the received ui mode string was.
                        myDialogType.GetProperty("UIMode").SetValue(dialog, 1, null);
                        myDialogType.GetMethod("StartUp").Invoke(dialog, null);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Owns the mailslot for its whole life and polls it every 100 ms. Invoke is synchronous,
        /// so the next read waits until LoadVideo has finished on the UI thread.
        /// </summary>
        private void MailSlotThread()
        {

            string sMailSlotName = "\\\\.\\mailslot\\video_param_slot";
            // A maximum message size of 0 accepts messages of any size, and a read timeout of 0
            // makes ReadFile return at once when no message is waiting.
            IntPtr slotHand = CreateMailslot(sMailSlotName, 0, 0, IntPtr.Zero);
            SafeFileHandle slotSafeHand = new SafeFileHandle(slotHand, true);
            int reret = 0;
            uint i;
            // Each message is read whole into this buffer, so 1024 bytes limits the usable length
            // of the parameter string.
            byte[] recData = new byte[1024];

            while (bProgramCanRun)
            {
                try
                {
                    reret = ReadFile(slotSafeHand, recData, (uint)recData.Length, out i, IntPtr.Zero);

                    // With a zero timeout, an empty slot makes ReadFile return zero, so parsing
                    // happens only when a message was actually read.
                    if (reret > 0)
                    {
                        // Math.Min keeps the decode length within the buffer even if the reported
                        // count were larger.
                        string cmdstr = System.Text.Encoding.ASCII.GetString(recData, 0, (int)Math.Min(i, (uint)recData.Length));
                        ParamStringPaser(cmdstr);

                        FUNCA ff = new FUNCA(LoadVideo);
                        // If the window handle is already gone, Invoke throws; the catch keeps the
                        // loop going until the flag is cleared.
                        this.Invoke(ff);
                    }
                }
                catch
                {

                }
                Thread.Sleep(100);
            }
            // The raw handle is closed directly and the SafeFileHandle is then marked invalid, so
            // Dispose does not close it a second time.
            CloseHandle(slotSafeHand.DangerousGetHandle());
            slotSafeHand.SetHandleAsInvalid();
            slotSafeHand.Dispose();
        }

        /// <summary>
        /// Expects a root param element whose children are all optional; each child that is present
        /// overwrites its field, and absent children keep their earlier values. The fields are read
        /// in order, so a failing int.Parse, for example groupid "abc", leaves user, userid and url
        /// already updated and every later field unchanged.
        /// </summary>
        void ParamStringPaser(string ParamString)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external resources referenced by the message are not fetched while
            // it loads.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(ParamString);

                XmlNode xmlNode = xmlDoc.SelectSingleNode("/param/user");
                if (xmlNode != null)
                {
                    this.m_sUser = xmlNode.InnerText;
                }

                xmlNode = xmlDoc.SelectSingleNode("/param/userid");
                if (xmlNode != null)
                {
                    this.m_nUserId = int.Parse(xmlNode.InnerText);
                }

                xmlNode = xmlDoc.SelectSingleNode("/param/url");
                if (xmlNode != null)
                {
                    this.m_sUrl = xmlNode.InnerText;
                }
                xmlNode = xmlDoc.SelectSingleNode("/param/groupid");
                if (xmlNode != null)
                {
                    this.m_nGroupId = int.Parse(xmlNode.InnerText);
                }
                xmlNode = xmlDoc.SelectSingleNode("/param/cameraid");
                if (xmlNode != null)
                {
                    this.m_nCameraId = int.Parse(xmlNode.InnerText);
                }
                xmlNode = xmlDoc.SelectSingleNode("/param/uimode");
                if (xmlNode != null)
                {
                    this.m_sUiMode = xmlNode.InnerText;
                }
                xmlNode = xmlDoc.SelectSingleNode("/param/pass");
                if (xmlNode != null)
                {
                    this.m_sPass = xmlNode.InnerText;
                }
                xmlNode = xmlDoc.SelectSingleNode("/param/domain");
                if (xmlNode != null)
                {
                    this.m_nDomainId = int.Parse(xmlNode.InnerText);
                }
                xmlNode = xmlDoc.SelectSingleNode("/param/access");
                if (xmlNode != null)
                {
                    this.m_nAccess = int.Parse(xmlNode.InnerText);
                }
                xmlNode = xmlDoc.SelectSingleNode("/param/grade");
                if (xmlNode != null)
                {
                    this.m_nCtrlGrade = int.Parse(xmlNode.InnerText);
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
