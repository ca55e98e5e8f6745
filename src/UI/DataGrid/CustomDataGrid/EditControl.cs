/*
 * Renders an input element whose id and name both come from Name and whose value is kept in view
 * state. With no type attribute written, browsers treat it as a text box.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {

	class EditControl: WebControl 
	{
		/// <summary>
		/// Held in a plain field, so unlike Value it is not kept across postbacks.
		/// </summary>
		string name;
		internal string Name 
		{
			get { return name; }
			set { name = value; }
		}

		internal String Value 
		{
			get 
			{
				object text = ViewState["Value"];
				if(text == null) 
				{
					return "";
				}
				
				return (String)text;
			} 
			
			set 
			{
				ViewState["Value"] = value;
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{	
			if(CssClass != string.Empty) 
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Id, name);
			writer.AddAttribute(HtmlTextWriterAttribute.Name, name);
			writer.AddAttribute(HtmlTextWriterAttribute.Width, Width.ToString());
			writer.AddAttribute(HtmlTextWriterAttribute.Value, Value);
			
			// The standard WebControl attributes are added after the explicit ones, just before
			// the input tag opens.
			AddAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
		}
	}
}
