namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Renders one page-index button as a one-cell table. The background color goes on the table,
	/// while the control style, class, inline styles and mouse handlers go on the cell that holds
	/// the text.
	/// </summary>
	internal class PageIndexBtnControl : WebControl
	{
		string text;
		string onMouseMove;
		string onMouseOut;

		#region /* Properties */
		internal string Text 
		{
			get 
			{
				return text;
			}
			set 
			{
				text = value;
			}
		}
		internal string OnMouseMove
		{
			get
			{
				return onMouseMove;
			}
			set 
			{
				onMouseMove = value;
			}
		}
		internal string OnMouseOut
		{
			get
			{
				return onMouseOut;
			}
			set 
			{
				onMouseOut = value;
			}
		}
		#endregion

		protected override Style CreateControlStyle()
		{
			return new TableItemStyle();
		}
	
		protected override void Render (HtmlTextWriter writer)
		{
			writer.AddAttribute( HtmlTextWriterAttribute.Align, "absmiddle" );
			writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
			writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
			writer.AddAttribute( HtmlTextWriterAttribute.Border, "0" );
			// BackColor is converted to a CSS color with ColorTranslator.ToHtml.
			if ( !BackColor.IsEmpty )
				writer.AddStyleAttribute ( "background-color", 
					System.Drawing.ColorTranslator.ToHtml ( BackColor ) );
			writer.RenderBeginTag( HtmlTextWriterTag.Table );			

			// The table's begin tag is already written, so these attributes land on the td begun
			// below.
			ControlStyle.AddAttributesToRender ( writer );			
			if ( CssClass != String.Empty )
				writer.AddAttribute ( HtmlTextWriterAttribute.Class, CssClass );
			IEnumerator keys = Style.Keys.GetEnumerator();
			while ( keys.MoveNext() )
				writer.AddStyleAttribute( (string)keys.Current, Style[(string)keys.Current] );
			
			// The check is against the empty string, so both handlers are skipped only when
			// OnMouseMove is exactly "".
			if ( onMouseMove != "" )
			{
				writer.AddAttribute ( "onmousemove", onMouseMove );
				writer.AddAttribute ( "onmouseout", onMouseOut );
			}

			writer.RenderBeginTag( HtmlTextWriterTag.Td );	
			// Text is written raw, not HTML-encoded.
			writer.Write( Text );
			writer.RenderEndTag();
			writer.RenderEndTag();
		}	
	}
}
