using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;

namespace WebCtrl.Tests
{
	/// <summary>
	/// The example site run in-process through ASP.NET: a copy of example/ in a temporary folder,
	/// with this assembly and WebCtrl.dll in its bin.
	/// </summary>
	public static partial class Site
	{
		static Host host;
		public static string Folder;

		static Host Current
		{
			get
			{
				if (host != null) return host;
				string here = AppDomain.CurrentDomain.BaseDirectory;
				string example = Path.GetFullPath(Path.Combine(SourceFolder(), "../../example"));
				Folder = Path.Combine(Path.GetTempPath(), "webctrl-site-" + Guid.NewGuid().ToString("N"));
				foreach (string file in Directory.GetFiles(example, "*", SearchOption.AllDirectories))
				{
					string rel = file.Substring(example.Length + 1);
					if (rel.StartsWith("bin") || rel.StartsWith("PublicPage") || rel.StartsWith("DDLXmlFile") || rel.StartsWith("Images")
						|| rel.Contains("/bin/") || rel.Contains("/obj/")) continue;
					Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Folder, rel)));
					File.Copy(file, Path.Combine(Folder, rel));
				}
				Directory.CreateDirectory(Path.Combine(Folder, "bin"));
				foreach (string dll in Directory.GetFiles(here, "*.dll"))
					File.Copy(dll, Path.Combine(Folder, "bin", Path.GetFileName(dll)));
				File.WriteAllText(Path.Combine(Folder, "local.config"),
					"<appSettings><add key=\"RootLocalPath\" value=\"" + Folder + "\" /></appSettings>");
				host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Folder);
				return host;
			}
		}

		static string SourceFolder([System.Runtime.CompilerServices.CallerFilePath] string file = "")
		{
			return Path.GetDirectoryName(file);
		}

		/// <summary>Reads a page as a browser's GET does.</summary>
		public static string Get(string page, string query = "")
		{
			return Current.Process(page, query, null, null);
		}

		/// <summary>Posts the form of html back to page as a browser does, with fields set over the form's own inputs.</summary>
		public static string Post(string page, string html, IDictionary<string, string> fields)
		{
			Dictionary<string, string> form = Inputs(html);
			foreach (KeyValuePair<string, string> field in fields)
				form[field.Key] = field.Value;
			StringBuilder body = new StringBuilder();
			foreach (KeyValuePair<string, string> field in form)
			{
				if (body.Length > 0) body.Append('&');
				body.Append(HttpUtility.UrlEncode(field.Key)).Append('=').Append(HttpUtility.UrlEncode(field.Value ?? ""));
			}
			return Current.Process(page, "", body.ToString(), null);
		}

		/// <summary>Posts back as __doPostBack(target, argument) does.</summary>
		public static string PostBack(string page, string html, string target, string argument, IDictionary<string, string> fields = null)
		{
			Dictionary<string, string> all = new Dictionary<string, string>();
			all["__EVENTTARGET"] = target;
			all["__EVENTARGUMENT"] = argument;
			if (fields != null)
				foreach (KeyValuePair<string, string> field in fields) all[field.Key] = field.Value;
			return Post(page, html, all);
		}

		/// <summary>The name and value of each input in html that a browser would post (text, hidden, ticked boxes).</summary>
		public static Dictionary<string, string> Inputs(string html)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (Match input in Regex.Matches(html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
			{
				string name = Attribute(input.Value, "name");
				string type = (Attribute(input.Value, "type") ?? "text").ToLower();
				if (name == null || type == "submit" || type == "button" || type == "image" || type == "file") continue;
				if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(input.Value, @"\schecked\b", RegexOptions.IgnoreCase)) continue;
				form[name] = HttpUtility.HtmlDecode(Attribute(input.Value, "value") ?? (type == "checkbox" ? "on" : ""));
			}
			return form;
		}

		public static string Attribute(string tag, string name)
		{
			Match m = Regex.Match(tag, @"\s" + name + @"\s*=\s*(""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);
			if (!m.Success) return null;
			return m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value;
		}
	}

	/// <summary>Lives in the site's application domain and runs its requests.</summary>
	public class Host : MarshalByRefObject
	{
		// The session cookie, as a browser keeps it: a GET comes as a new visitor, and a post
		// sends the cookie that the site set.
		string cookie;

		public string Process(string page, string query, string body, string contentType)
		{
			StringWriter output = new StringWriter();
			if (body == null) cookie = null;
			Request request = new Request(page, query, body, contentType ?? "application/x-www-form-urlencoded", output, cookie);
			HttpRuntime.ProcessRequest(request);
			cookie = request.Cookie;
			return output.ToString();
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	/// <summary>A worker request that can also POST a form, of any content type.</summary>
	class Request : SimpleWorkerRequest
	{
		readonly byte[] body;
		readonly string contentType;
		public string Cookie;

		public Request(string page, string query, string body, string contentType, TextWriter output, string cookie) : base(page, query, output)
		{
			if (body != null) this.body = Encoding.UTF8.GetBytes(body);
			this.contentType = contentType;
			Cookie = cookie;
		}

		public override string GetHttpVerbName()
		{
			return body == null ? "GET" : "POST";
		}

		public override string GetKnownRequestHeader(int index)
		{
			if (body != null && index == HeaderContentType) return contentType;
			if (body != null && index == HeaderContentLength) return body.Length.ToString();
			if (index == HeaderCookie) return Cookie;
			return base.GetKnownRequestHeader(index);
		}

		public override void SendKnownResponseHeader(int index, string value)
		{
			if (index == HeaderSetCookie) Cookie = value.Split(';')[0];
			base.SendKnownResponseHeader(index, value);
		}

		public override byte[] GetPreloadedEntityBody()
		{
			return body;
		}

		public override bool IsEntireEntityBodyIsPreloaded()
		{
			return body != null;
		}
	}
}
