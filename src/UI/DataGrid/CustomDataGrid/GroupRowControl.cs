using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	
	class GroupRowControl: WebControl {
		
		internal String Text {
			get {
				object text = ViewState["Text"];
				if(text == null) {
					return "";
				}
				
				return (String)text;
			} 
			
			set {
				ViewState["Text"] = value;
			}
		}
		
		/// <summary>
		/// Renders a div holding view-state-backed text, with the class and inline style.
		/// </summary>
		protected override void Render(HtmlTextWriter writer) {
			if(CssClass != string.Empty) {
				writer.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
			}
			// The default cursor is written first; the entries from the control's Style collection
			// follow it.
			writer.AddStyleAttribute("cursor", "default");
			foreach(string key in Style.Keys) {
				writer.AddStyleAttribute(key, Style[key]);
			}
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.Write(Text);
			writer.RenderEndTag();
		}
	}
}
