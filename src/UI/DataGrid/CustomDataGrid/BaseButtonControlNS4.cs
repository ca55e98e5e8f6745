/*
 * Renders a button as a borderless HTML table whose centre cell holds the content that subclasses
 * write. Render calls RenderBeforeButton, builds the table, calls RenderButtonContents inside the
 * centre cell, closes the table and then calls RenderAfterButton; all three hooks do nothing by
 * default. With flatStyle false it adds one-cell edge strips around the centre cell: white along
 * the top and left, gray along the right and bottom. Each strip holds a spacer image whose source
 * is Img1x1, which the caller sets.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	class BaseButtonControlNS4 : WebControl {
		/// <summary>
		/// Fixed at construction; selects between the plain single-cell table and the table with
		/// edge strips.
		/// </summary>
		bool flatStyle;

		internal string Img1x1 { 
			get { 
				return img1x1;
			}
			set {
				img1x1 = value;
			}
		}
		string img1x1 = "";

		internal BaseButtonControlNS4(bool flatStyle) {
			this.flatStyle = flatStyle;
		}

		private void RenderEmptyImage(HtmlTextWriter writer) {
			writer.AddAttribute(HtmlTextWriterAttribute.Src, Img1x1);
			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();
		}
		
		protected virtual void RenderButtonContents(HtmlTextWriter writer) {
		}
		protected virtual void RenderBeforeButton(HtmlTextWriter writer) {		
		}
		protected virtual void RenderAfterButton(HtmlTextWriter writer) {
		}
		protected override void Render(HtmlTextWriter writer) {
			RenderBeforeButton(writer);
			
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);

			// In non-flat mode the first row holds a white top strip over two columns and a gray
			// right strip spanning all three rows; the centre cell sits in the second row after a
			// white left strip.
			if(!flatStyle) {
				writer.AddAttribute(HtmlTextWriterAttribute.Colspan, "2");
				writer.AddStyleAttribute("background-color", "white");
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				RenderEmptyImage(writer);
				writer.RenderEndTag();
				writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, "3");
				writer.AddStyleAttribute("background-color", "gray");
				writer.AddStyleAttribute("width", "1");
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				RenderEmptyImage(writer);
				writer.RenderEndTag();
				writer.RenderEndTag();
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				writer.AddStyleAttribute("background-color", "white");
				writer.AddStyleAttribute("width", "1");
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				RenderEmptyImage(writer);
				writer.RenderEndTag();

				// Percentage sizes are not written on the cell at all. A pixel size is reduced by
				// 2 to leave room for the strips, so 80px becomes 78px. Other unit types pass
				// through unchanged.
				if(Width.Type != UnitType.Percentage)
					writer.AddAttribute(HtmlTextWriterAttribute.Width, (Width.Type == UnitType.Pixel? 
						new Unit(Width.Value - 2, Width.Type) : Width).ToString()); // '-2' for br
				if(Height.Type != UnitType.Percentage)
					writer.AddAttribute(HtmlTextWriterAttribute.Height, (Height.Type == UnitType.Pixel? 
						new Unit(Height.Value - 2, Height.Type) : Height).ToString()); // '-2' for br
			}
			else {
				if(Width.Type != UnitType.Percentage)
					writer.AddAttribute(HtmlTextWriterAttribute.Width, Width.ToString());
				if(Height.Type != UnitType.Percentage)
					writer.AddAttribute(HtmlTextWriterAttribute.Height, Height.ToString());
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
			writer.AddAttribute(HtmlTextWriterAttribute.Valign, "middle");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);

			RenderButtonContents(writer);

			// In non-flat mode this closes the centre cell and its row, then opens the bottom row
			// and its gray strip cell. Both paths then leave exactly a td, a tr and the table open
			// for the three closing calls below.
			if(!flatStyle) {
				writer.RenderEndTag();
				writer.RenderEndTag();
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				writer.AddAttribute(HtmlTextWriterAttribute.Colspan, "2");
				writer.AddStyleAttribute("background-color", "gray");
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				RenderEmptyImage(writer);
			}

			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();

			RenderAfterButton(writer);
		}
	}
}
