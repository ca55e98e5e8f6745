/*
 * Image URL editor that opens the designer's URL builder, starting from the current value and
 * working relative to the document URL, using the inherited Caption and Filter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;

namespace WebCtrl.UI.DataGrid.CustomDataGrid.Design {
	public class ImageUrlEditor : System.Web.UI.Design.ImageUrlEditor {
		public override object EditValue(ITypeDescriptorContext context,
			System.IServiceProvider provider, object objValue) {
			try {
				IWebFormsBuilderUIService baseUrlEditor =
					(IWebFormsBuilderUIService)provider.GetService(typeof(IWebFormsBuilderUIService));
				IWebFormsDocumentService doc =
					(IWebFormsDocumentService)provider.GetService(typeof(IWebFormsDocumentService));

				string str = baseUrlEditor.BuildUrl(null, (string)objValue, doc.DocumentUrl, this.Caption, this.Filter, UrlBuilderOptions.None);

				// The built URL is returned only when it is non-null and differs from the current
				// one. Cancelling, an unchanged pick or any exception, including one from a
				// missing service, returns objValue.
				if(str != null && !String.Equals(str, (string)objValue)) {
					return str;
				}
			}
			catch {
				// ignore errors
			}
			return objValue;
		}
	}
}
