/*
 * Renders a grid column header as a div holding the header text. When a grouping image, a sorting
 * image or a vertical alignment is in play, the text sits in an inner layout table, with the
 * grouping button cell before it and the sort image cell after it. Render reads the styles of its
 * parent cell, row and table, so the control must sit inside a TableCell inside a TableRow inside
 * a Table. All settings are plain fields set through the properties before rendering; none of them
 * is kept in ViewState.
 */
namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	
	internal class HeaderControl : WebControl
	{
		string sortingImgSrc = String.Empty;
		string groupingImgSrc = String.Empty;
		HorizontalAlign horizontalAlign = HorizontalAlign.NotSet;
		string text;
		/// <summary>
		/// Pixel widths of the two icons; when the text cell is sized, each is subtracted from the
		/// control width together with 2 extra pixels.
		/// </summary>
		int sortingImgWidth;
		int groupingImgWidth;
		string groupingBtnId;
		string groupingBtnClass;
		string groupingBtnOnClick;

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
		internal string SortingImgSrc
		{
			get
			{
				return sortingImgSrc;
			}
			set 
			{
				sortingImgSrc = value;
			}
		}
		internal int SortingImgWidth 
		{
			get 
			{
				return sortingImgWidth;
			}
			set 
			{
				sortingImgWidth = value;
			}
		}
		internal string GroupingImgSrc
		{
			get
			{
				return groupingImgSrc;
			}
			set 
			{
				groupingImgSrc = value;
			}
		}
		internal int GroupingImgWidth 
		{
			get 
			{
				return groupingImgWidth;
			}
			set 
			{
				groupingImgWidth = value;
			}
		}
		internal string GroupingBtnId 
		{
			get 
			{
				return groupingBtnId;
			}
			set 
			{
				groupingBtnId = value;
			}
		}
		internal string GroupingBtnClass 
		{
			get 
			{
				return groupingBtnClass;
			}
			set 
			{
				groupingBtnClass = value;
			}
		}
		internal string GroupingBtnOnClick 
		{
			get 
			{
				return groupingBtnOnClick;
			}
			set 
			{
				groupingBtnOnClick = value;
			}
		}
		internal HorizontalAlign HorizontalAlign
		{
			get 
			{
				return horizontalAlign;
			}
			set 
			{
				horizontalAlign = value;
			}
		}
		#endregion

		
		/// <summary>
		/// A TableItemStyle lets the control style carry cell settings such as horizontal
		/// alignment, vertical alignment and wrapping.
		/// </summary>
		protected override Style CreateControlStyle()
		{
			return new TableItemStyle();
		}		
		
		protected override void Render (HtmlTextWriter writer)
		{
			// An empty CssClass suppresses the class attribute and, further down, causes an empty
			// Text to be replaced by a non-breaking space.
			bool firstButton = ( CssClass == String.Empty );

			if ( !firstButton )
				writer.AddAttribute ( HtmlTextWriterAttribute.Class, CssClass );

			// *** Apply the style defined on the control while rendering
			IEnumerator keys = Style.Keys.GetEnumerator();
			// Each Style entry is emitted one by one as an inline style attribute on the outer
			// div.
			while ( keys.MoveNext() )
				writer.AddStyleAttribute( (string)keys.Current, Style[(string)keys.Current] );

			//   Apply the height attribute separately so that the control
			// height is always passed to the main tag.
			if ( !Height.IsEmpty ) 
				writer.AddStyleAttribute ( HtmlTextWriterStyle.Height,
					Height.ToString() );

			writer.RenderBeginTag ( HtmlTextWriterTag.Div );

			TableItemStyle cellStyle = new TableItemStyle();

			// The styles are merged in the order table, row, cell, so a value set on the cell
			// overrides the row's, and the row's overrides the table's. These casts throw if the
			// parent chain is not TableCell, TableRow, Table.
			cellStyle.CopyFrom( ( (Table)Parent.Parent.Parent ).ControlStyle );
			cellStyle.CopyFrom( ( (TableRow)Parent.Parent ).ControlStyle );
			cellStyle.CopyFrom( ( (TableCell)Parent ).ControlStyle );
			// The background is cleared so the inner table and text cell do not emit the merged
			// background color again.
			cellStyle.BackColor = Color.Empty;

			{
				// The same three-part test is repeated after the text is written, and both must
				// give the same answer or the end tags will not balance. Nothing between the two
				// tests may change these fields or cellStyle.
				if ( sortingImgSrc != String.Empty || 
					groupingImgSrc != String.Empty || cellStyle.VerticalAlign != VerticalAlign.NotSet )
				{
					// Zero spacing, padding and border keep the inner table flush with the header
					// cell, and 100% height lets it fill that cell.
					writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
					writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
					writer.AddAttribute( HtmlTextWriterAttribute.Border, "0" );
					writer.AddStyleAttribute( "height", "100%" );
					writer.RenderBeginTag( HtmlTextWriterTag.Table );			

					// Grouping cell: a fixed-size inner td, whose id and onclick come from the
					// GroupingBtn properties, wraps the grouping image.
					if ( groupingImgSrc != String.Empty )
					{
						writer.AddAttribute( HtmlTextWriterAttribute.Align, "center" );
						writer.AddAttribute( HtmlTextWriterAttribute.Valign, "middle" );
						writer.AddAttribute( HtmlTextWriterAttribute.Width, sortingImgWidth.ToString() );
						writer.RenderBeginTag( HtmlTextWriterTag.Td );
				
						writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
						writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
						writer.AddAttribute( HtmlTextWriterAttribute.Border, "0" );
						writer.RenderBeginTag( HtmlTextWriterTag.Table );			

						// The cell is square, with both sides set to groupingImgWidth.
						writer.AddAttribute( HtmlTextWriterAttribute.Height, groupingImgWidth.ToString() );
						writer.AddAttribute( HtmlTextWriterAttribute.Width, groupingImgWidth.ToString() );
						writer.AddAttribute( HtmlTextWriterAttribute.Id, groupingBtnId );
						writer.AddAttribute( HtmlTextWriterAttribute.Onclick, groupingBtnOnClick );
						writer.RenderBeginTag( HtmlTextWriterTag.Td );				

						writer.AddAttribute( HtmlTextWriterAttribute.Src, this.groupingImgSrc );
						writer.RenderBeginTag( HtmlTextWriterTag.Img );
						writer.RenderEndTag();	

						writer.RenderEndTag();
						writer.RenderEndTag();
						writer.RenderEndTag();
					}

					// Example: a Width of 120px with both images 16 wide gives 120 - 18 - 18 = 84
					// for the text cell and its div.
					double width = Width.Value;

					if ( sortingImgSrc != String.Empty )
						width -= sortingImgWidth + 2;

					if ( groupingImgSrc != String.Empty )
						width -= groupingImgWidth + 2;

					// Percentage widths are not written, because the subtraction above works in
					// pixels.
					if ( Width.Type != UnitType.Percentage )
						writer.AddAttribute( HtmlTextWriterAttribute.Width, width.ToString() );

					// The header text gets the control alignment parameter but everything else
					// but colors and borders
					TableItemStyle textStyle = new TableItemStyle();
					// The text cell inherits the merged cell style but drops the borders, so the
					// header cell's border is not drawn a second time inside it.
					textStyle.CopyFrom( ( cellStyle ) );
					textStyle.BorderColor	= Color.Empty;
					textStyle.BorderWidth	= 0;
					textStyle.BorderStyle	= BorderStyle.NotSet;

					// Writes the style as attributes on the next tag begun, which is the text td.
					textStyle.AddAttributesToRender ( writer );

					if ( cellStyle.VerticalAlign == VerticalAlign.NotSet )
						writer.AddAttribute ( HtmlTextWriterAttribute.Valign, cellStyle.VerticalAlign.ToString() );

					writer.RenderBeginTag( HtmlTextWriterTag.Td );			

					// overflow hidden clips text wider than the computed width instead of letting
					// it widen the column.
					if ( Width.Type != UnitType.Percentage )
					{
						writer.AddAttribute( HtmlTextWriterAttribute.Width, width.ToString() );
						writer.AddStyleAttribute( "overflow", "hidden" );
					}
				
					if ( horizontalAlign != HorizontalAlign.NotSet )
						writer.AddAttribute( HtmlTextWriterAttribute.Align, horizontalAlign.ToString() );

					writer.RenderBeginTag( HtmlTextWriterTag.Div );			
				}

				// Draw the text for the header
				// First check that we have some content in it otherwise we cam afffect wraping
				if ( firstButton && this.Text == String.Empty ) 
					this.Text = "&nbsp;";

				// Text is written as raw markup, not HTML-encoded; a null Text writes nothing and
				// is not replaced above.
				writer.Write( this.Text );

				if ( sortingImgSrc != String.Empty || 
					groupingImgSrc != String.Empty || cellStyle.VerticalAlign != VerticalAlign.NotSet )
				{
					// RenderEndTag closes whatever tag is open. With a sorting image, the three
					// end tags below close the img, its td and the inner table. Without one, they
					// close the text div, its td and the table.
					if ( sortingImgSrc != String.Empty )
					{
						writer.RenderEndTag();	// </div>
						writer.RenderEndTag();	// </td>
						
						writer.AddAttribute( HtmlTextWriterAttribute.Align, "center" );
						writer.AddAttribute( HtmlTextWriterAttribute.Valign, "middle" );
						writer.AddAttribute( HtmlTextWriterAttribute.Width, sortingImgWidth.ToString() );
						writer.RenderBeginTag( HtmlTextWriterTag.Td );
				
						writer.AddAttribute( HtmlTextWriterAttribute.Src, this.sortingImgSrc );
						writer.RenderBeginTag( HtmlTextWriterTag.Img );
					}
					writer.RenderEndTag();	// </td> / </div>
					writer.RenderEndTag();	// </tr>
					writer.RenderEndTag();	// </table>
				}

				// Closes the outer div begun at the start of Render.
				writer.RenderEndTag();
			}
		}
	}
}
