using System;
using System.Collections.Generic;
using System.Text;

namespace WebCtrl.Tests
{
	/// <summary>
	/// Forms with a file box post multipart/form-data, and rows of fields post a name more than once.
	/// </summary>
	public static partial class Site
	{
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
			return Current.Process(page, "", body.ToString(), "multipart/form-data; boundary=" + boundary);
		}
	}

}
