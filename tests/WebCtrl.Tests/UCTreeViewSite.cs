using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace WebCtrl.Tests
{
	/// <summary>
	/// What the tree view tests read: the XML files a page writes, and a page as headless Chromium
	/// leaves it, served over HTTP from the in-process site (with stubs/ at /stubs/).
	/// </summary>
	public static partial class Site
	{
		static string server;

		/// <summary>The file a page of the example wrote under DDLXmlFile.</summary>
		public static XmlDocument DDLXml(string page, string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(Folder, "DDLXmlFile", page, file));
			return doc;
		}

		/// <summary>
		/// The DOM of page after Chromium loaded it from the served site and ran script (put at the
		/// end of the page's body, as the clicks of a user).
		/// </summary>
		public static string BrowseServed(string page, string script)
		{
			return DumpDom(Serve() + page + "?script=" + Uri.EscapeDataString(script));
		}

		/// <summary>Serves the site's folder, and its pages through the ASP.NET host; gives the base URL.</summary>
		static string Serve()
		{
			if (server == null)
			{
				Get("Default.aspx");
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				server = "http://127.0.0.1:" + port + "/";
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add(server);
				listener.Start();
				new Thread(delegate () { while (true) { HttpListenerContext context = listener.GetContext(); ThreadPool.QueueUserWorkItem(delegate { Answer(context); }); } }) { IsBackground = true }.Start();
			}
			return server;
		}

		static void Answer(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath.TrimStart('/').Replace("PublicPage/js/", "PublicPage/JS/");
			string file = Path.Combine(path.StartsWith("stubs/") ? Path.Combine(SourceFolder(), "../..") : Folder, path);
			byte[] body;
			if (path.EndsWith(".aspx"))
			{
				string script = context.Request.QueryString["script"];
				string html = Current.Process(path, "", null, null);
				body = Encoding.UTF8.GetBytes(html.Replace("</body>", "<script>" + script + "</script></body>"));
				context.Response.ContentType = "text/html; charset=utf-8";
			}
			else if (File.Exists(file))
			{
				body = File.ReadAllBytes(file);
				context.Response.ContentType = path.EndsWith(".gif") ? "image/gif" : path.EndsWith(".js") ? "application/javascript" : path.EndsWith(".htm") ? "text/html" : "text/xml";
			}
			else
			{
				body = new byte[0];
				context.Response.StatusCode = 404;
			}
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
