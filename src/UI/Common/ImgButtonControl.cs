/*
 * Renders an image-and-text button as an outer table with a single cell, nesting a second table
 * with separate image and text cells only when both an image source and text are set. The outer
 * table gets a copy of ControlStyle without its CSS class and size, while the cell receives the
 * CssClass, inline Style entries, mouse handlers and either a border color or the Height and
 * Width. The constructor's flag chooses whether the table stretches to full height and width or
 * the cell carries the size instead.
 */
using System;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace WebCtrl.UI.Common 
{
	internal class ImgButtonControl:WebControl 
	{
		private string imgSrc = "";
		private string text = "";
		private string onMouseMove;
		private string onMouseOut;
		private bool isRowBtn;

		internal string ImgSrc 
		{
			get { return this.imgSrc; }
			set { this.imgSrc = value; }
		}
		internal string Text 
		{
			get { return this.text; }
			set { this.text = value; }
		}
		internal string OnMouseMove 
		{
			set { this.onMouseMove = value; }
			get { return this.onMouseMove; }
		}
		internal string OnMouseOut 
		{
			get { return this.onMouseOut; }
			set { this.onMouseOut = value; }
		}
		internal ImgButtonControl(bool isRowBtn) 
		{
			this.isRowBtn = isRowBtn;
		}
		protected override void Render(HtmlTextWriter writer) 
		{
			// The copy drops class and size so that those settings land on the cell instead of
			// being repeated on the table.
			Style outStyle = new Style();
			outStyle.CopyFrom(this.ControlStyle);
			outStyle.CssClass = "";
			outStyle.Height = Unit.Empty;
			outStyle.Width = Unit.Empty;

			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding,"0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing,"0");
			writer.AddAttribute(HtmlTextWriterAttribute.Border,"0");
			writer.AddAttribute(HtmlTextWriterAttribute.Align,"absmiddle");
			if ( this.isRowBtn ) 
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Height , "100%");
				// A percentage Width is written as 100%; any other unit, for example 80px, is
				// written unchanged.
				writer.AddAttribute(HtmlTextWriterAttribute.Width,Width.Type != UnitType.Percentage?Width.ToString():"100%");
			}
			outStyle.AddAttributesToRender(writer);

			writer.RenderBeginTag(HtmlTextWriterTag.Table);

			if ( CssClass != "" )	
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
			}

			foreach(string name in base.Style.Keys) 
			{
				writer.AddStyleAttribute(name,(string)base.Style[name]);
			}

			// onmouseout is written only when onmousemove is set, so setting OnMouseOut by itself
			// has no effect.
			if ( this.onMouseMove != null ) 
			{
				writer.AddAttribute("onmousemove",this.onMouseMove);
				writer.AddAttribute("onmouseout",this.onMouseOut);
			}

			if ( this.isRowBtn ) 
			{
				if (BorderColor != Color.Empty)
					writer.AddStyleAttribute("border-color",	ColorTranslator.ToHtml(BorderColor));
				
			} 
			else 
			{
				if (Height != Unit.Empty) 
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Height, Height.ToString());
				}
				if (Width != Unit.Empty) 
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Width, Width.ToString());
					
				}
			}

			writer.RenderBeginTag(HtmlTextWriterTag.Td);

			// When both an image and text are set, each goes in its own cell of an inner table;
			// when only one is set, it is written straight into the outer cell.
			bool isValid = ( this.imgSrc != "" && this.text != "" );
			if ( isValid ) 
			{		
				writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding,"0");
				writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing,"0");
				writer.AddAttribute(HtmlTextWriterAttribute.Border,"0");
				writer.AddAttribute(HtmlTextWriterAttribute.Align,"absmiddle");
				outStyle.AddAttributesToRender(writer);

				writer.RenderBeginTag(HtmlTextWriterTag.Table);

				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
			}

			if ( this.imgSrc != "" ) 
			{		
				writer.AddAttribute(HtmlTextWriterAttribute.Src, this.imgSrc );

				writer.RenderBeginTag(HtmlTextWriterTag.Img);  
				writer.RenderEndTag();                         
			}

			if ( isValid ) 
			{
				writer.RenderEndTag();
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
			}

			if ( this.text != "" ) 
			{
				writer.Write(this.text);
			}

			if ( isValid ) 
			{
				// Closes the text cell, the row and the inner table in that order, before the
				// outer cell and table are closed below.
				writer.RenderEndTag();
				writer.RenderEndTag();
				writer.RenderEndTag(); 
			}

			writer.RenderEndTag();                         
			writer.RenderEndTag();  
		}
	}
}
