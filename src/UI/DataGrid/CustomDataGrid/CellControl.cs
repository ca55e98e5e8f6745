/*
 * Renders a div holding a text value that is kept in view state, so the value survives postbacks.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	
	class CellControl : WebControl {
		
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
		
		protected override void Render(HtmlTextWriter writer) {
			// Writes the control's standard attributes, such as id, class and style, onto the div.
			AddAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			// Text is written verbatim, with no encoding.
			writer.Write(Text);
			writer.RenderEndTag();
		}
	}
}
