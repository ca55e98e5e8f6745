using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Hosting;

namespace WebCtrl.Tests
{
	/// <summary>
	/// Forms with a file box post multipart/form-data, and rows of fields post a name more than once: a
	/// second in-process host on the same site folder reads pages and posts them that way. A page read
	/// from it is posted back to it.
	/// </summary>
	public static partial class Site
	{
		static UploadHost uploadHost;

		static UploadHost Upload
		{
			get
			{
				if (uploadHost == null)
				{
					Get("Default.aspx");
					uploadHost = (UploadHost)ApplicationHost.CreateApplicationHost(typeof(UploadHost), "/", Folder);
				}
				return uploadHost;
			}
		}

		/// <summary>Reads a page through the upload host.</summary>
		public static string GetForUpload(string page)
		{
			return Upload.Process(page, null, null);
		}

		/// <summary>
		/// Posts the form of html as multipart/form-data, with fields (a name may come more than once) set over
		/// its inputs and, unless fileField is null, one file in fileField.
		/// </summary>
		public static string PostMultipart(string page, string html, IEnumerable<KeyValuePair<string, string>> fields, string fileField = null, string fileName = "", string fileText = "")
		{
			List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>(fields);
			foreach (KeyValuePair<string, string> input in Inputs(html))
				if (!form.Exists(field => field.Key == input.Key)) form.Add(input);
			string boundary = "----WebCtrlTests" + Guid.NewGuid().ToString("N");
			StringBuilder body = new StringBuilder();
			foreach (KeyValuePair<string, string> field in form)
				body.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + field.Key + "\"\r\n\r\n" + field.Value + "\r\n");
			if (fileField != null)
				body.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + fileName + "\"\r\nContent-Type: text/plain\r\n\r\n" + fileText + "\r\n");
			body.Append("--" + boundary + "--\r\n");
			return Upload.Process(page, "multipart/form-data; boundary=" + boundary, body.ToString());
		}
	}

	/// <summary>Lives in the site's application domain and runs requests with a body of any content type.</summary>
	public class UploadHost : MarshalByRefObject
	{
		public string Process(string page, string contentType, string body)
		{
			StringWriter output = new StringWriter();
			HttpRuntime.ProcessRequest(new UploadRequest(page, contentType, body, output));
			return output.ToString();
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}

	/// <summary>A request whose body is posted with the given content type.</summary>
	class UploadRequest : Request
	{
		readonly string contentType;

		public UploadRequest(string page, string contentType, string body, TextWriter output) : base(page, "", body, output)
		{
			this.contentType = contentType;
		}

		public override string GetKnownRequestHeader(int index)
		{
			if (contentType != null && index == HeaderContentType) return contentType;
			return base.GetKnownRequestHeader(index);
		}
	}
}
