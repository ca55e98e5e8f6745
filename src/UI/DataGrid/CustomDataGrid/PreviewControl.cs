namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	using System;
	using System.Collections;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Renders Text as raw markup inside a div with a default cursor, the control's class and each
	/// of its inline style entries.
	/// </summary>
	internal class PreviewControl : WebControl
	{
		internal string Text
		{
			get 
			{
				// Stored in ViewState so it survives postbacks; an unset value reads as an empty
				// string.
				object s = this.ViewState["Text"];
				if ( s == null ) return "";
				return (string)s;
			}
			set 
			{
				this.ViewState["Text"] = value;
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if ( CssClass != String.Empty )
				writer.AddAttribute ( HtmlTextWriterAttribute.Class, CssClass );
			writer.AddStyleAttribute ( "cursor", "default" );
			IEnumerator keys = Style.Keys.GetEnumerator();
			
			while ( keys.MoveNext() )
				writer.AddStyleAttribute( (string)keys.Current, Style[(string)keys.Current] );

			writer.RenderBeginTag( HtmlTextWriterTag.Div );	
			
			writer.Write( Text );

			writer.RenderEndTag();	// Div
		}	
	}
}
