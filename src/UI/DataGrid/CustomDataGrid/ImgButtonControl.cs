namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Renders a clickable button as an outer one-cell table whose cell holds an image, text, or
	/// both. When both are set, the cell holds a nested table with the image cell before the text
	/// cell. The isRowBtn flag passed to the constructor switches sizing: row buttons stretch the
	/// table to 100% height and to the control width, while other buttons put their height and
	/// width on the cell. Mouse script handlers and the control's class and inline styles go on the
	/// outer cell.
	/// </summary>
	internal class ImgButtonControl : WebControl
	{
		string imgSrc	= "";
		string text		= "";
		string onMouseMove;
		string onMouseOut;
		/// <summary>
		/// Set only in the constructor.
		/// </summary>
		bool isRowBtn;

		#region /* Properties */
		internal string ImgSrc
		{
			get
			{
				return imgSrc;
			}
			set 
			{
				imgSrc = value;
			}
		}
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

		internal ImgButtonControl( bool isRowBtn )
		{
			this.isRowBtn = isRowBtn;
		}

		protected override void Render (HtmlTextWriter writer)
		{
			// *** We need to apply some styles separately
			Style style  =  new Style();
			// A copy of ControlStyle without class and size, because those are emitted separately
			// on the cell or as table attributes and would otherwise appear twice.
			style.CopyFrom( ControlStyle );
			style.CssClass = "";
			style.Height = Unit.Empty;
			style.Width = Unit.Empty;
			writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
			writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
			writer.AddAttribute( HtmlTextWriterAttribute.Border, "0" );
			writer.AddAttribute( HtmlTextWriterAttribute.Align, "absmiddle" );
			if ( isRowBtn )
			{
				writer.AddAttribute ( HtmlTextWriterAttribute.Height, "100%" );
				// Example: a Width of 80px gives "80px", while a Width of 50% gives "100%".
				writer.AddAttribute ( HtmlTextWriterAttribute.Width, 
					Width.Type != UnitType.Percentage ? Width.ToString() : "100%" );
			}
			style.AddAttributesToRender ( writer );			
			writer.RenderBeginTag( HtmlTextWriterTag.Table );	

			if ( this.CssClass != String.Empty )
				writer.AddAttribute( HtmlTextWriterAttribute.Class, CssClass );
			// Note: We can't transfer styles so we need to render each one separately
			IEnumerator keys = this.Style.Keys.GetEnumerator();
			while ( keys.MoveNext() )
				writer.AddStyleAttribute( (string)keys.Current, Style[(string)keys.Current] );
			
			// onmouseout is written only together with onmousemove, and only when OnMouseMove is
			// non-null.
			if ( onMouseMove != null )
			{
				writer.AddAttribute ( "onmousemove", onMouseMove );
				writer.AddAttribute ( "onmouseout", onMouseOut );
			}

			// Row buttons add only the border color to the cell, as a CSS border-color converted
			// with ColorTranslator.ToHtml.
			if ( isRowBtn )
			{
				if ( !BorderColor.IsEmpty )
					writer.AddStyleAttribute ( "border-color",
						System.Drawing.ColorTranslator.ToHtml ( BorderColor ) );
			}
			else
			{
				if ( !Height.IsEmpty)
					writer.AddAttribute ( HtmlTextWriterAttribute.Height, Height.ToString() );

				if ( !Width.IsEmpty)
					writer.AddAttribute ( HtmlTextWriterAttribute.Width, Width.ToString() );
			}
			
			writer.RenderBeginTag( HtmlTextWriterTag.Td );
			
			// Both must be non-empty strings; if either is empty, the other is rendered directly
			// in the outer cell without the nested table.
			bool bothTextAndImage = imgSrc != "" && text != "";

			if ( bothTextAndImage )
			{
				writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
				writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
				writer.AddAttribute( HtmlTextWriterAttribute.Border, "0" );
				writer.AddAttribute( HtmlTextWriterAttribute.Align, "absmiddle" );
				style.AddAttributesToRender ( writer );
				writer.RenderBeginTag( HtmlTextWriterTag.Table );			
				writer.RenderBeginTag( HtmlTextWriterTag.Tr );			
				writer.RenderBeginTag( HtmlTextWriterTag.Td );	
			}

			if ( imgSrc != "" )
			{
				writer.AddAttribute( HtmlTextWriterAttribute.Src, imgSrc );
				writer.RenderBeginTag( HtmlTextWriterTag.Img );
				writer.RenderEndTag();
			}

			// Closes the image td and opens the text td.
			if ( bothTextAndImage )
			{		
				writer.RenderEndTag();
				writer.RenderBeginTag( HtmlTextWriterTag.Td );	
			}

			if ( text != "" )
			{
				// Text is written raw, not HTML-encoded.
				writer.Write ( text );
			}

			if ( bothTextAndImage )
			{		
				writer.RenderEndTag();
				writer.RenderEndTag();
				writer.RenderEndTag();
			}

			// Closes the outer td and table.
			writer.RenderEndTag();
			writer.RenderEndTag();
		}	
	}
}
