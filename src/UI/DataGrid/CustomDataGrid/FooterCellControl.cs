/*
 * Renders a div with the control's class, every entry from its Style collection and its Width as a
 * width style, then the text.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	class FooterCellControl: WebControl {
		
		/// <summary>
		/// Held in a plain field rather than view state, so it must be set again on each request.
		/// </summary>
		string text;
		internal string Text {
			get {
				return text;
			} 
			
			set {
				text = value;
			}
		}
		
		protected override void Render(HtmlTextWriter writer) {
			if(CssClass != string.Empty) {
				writer.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
			}
			foreach(string key in Style.Keys) {
				writer.AddStyleAttribute(key, Style[key]);
			}
			writer.AddStyleAttribute("width", Width.ToString());
			
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.Write(Text);
			writer.RenderEndTag();
		}
	}
}
