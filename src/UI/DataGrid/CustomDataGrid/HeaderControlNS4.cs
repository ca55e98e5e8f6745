/*
 * Renders the button body of a column header for the NS4 variant of the grid: an anchor carrying
 * the header text and an onmousedown handler. When a grouping or sorting image is present, the
 * anchor is wrapped in a one-row table, with the grouping image cell before the text and the sort
 * image cell after it. The outer button markup belongs to BaseButtonControlNS4, which this class
 * extends and passes the flat-style flag to.
 */
namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	
	internal class HeaderControlNS4 : BaseButtonControlNS4
	{
		/// <summary>
		/// Script placed in the anchor's onmousedown attribute.
		/// </summary>
		string onMouseDown;
		string sortingImgSrc = String.Empty;
		string groupingImgSrc = String.Empty;
		HorizontalAlign horizontalAlign = HorizontalAlign.NotSet;
		string text;
		int sortingImgWidth;
		int groupingImgWidth;
		/// <summary>
		/// Script placed in the onmouseup attribute of the grouping image itself, not of its cell.
		/// </summary>
		string groupingBtnOnMouseUp;

		#region /* Properties */
		internal string OnMouseDown
		{
			get
			{
				return onMouseDown;
			}
			set 
			{
				onMouseDown = value;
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
		internal string GroupingBtnOnMouseUp
		{
			get 
			{
				return groupingBtnOnMouseUp;
			}
			set 
			{
				groupingBtnOnMouseUp = value;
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

		internal HeaderControlNS4( bool flatStyle ): base( flatStyle )
		{
		}

		protected override Style CreateControlStyle()
		{
			return new TableItemStyle();
		}		

		protected override void RenderButtonContents ( HtmlTextWriter writer )
		{
			// The wrapping table exists only when at least one image is set. The matching test at
			// the end closes its td, tr and table, so both tests must agree.
			if ( sortingImgSrc != String.Empty || groupingImgSrc != String.Empty )
			{
				writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
				writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
				writer.AddAttribute( HtmlTextWriterAttribute.Border, "0" );
				writer.AddAttribute( HtmlTextWriterAttribute.Valign, "middle" );
				writer.RenderBeginTag( HtmlTextWriterTag.Table );			
				writer.RenderBeginTag( HtmlTextWriterTag.Tr );			

				if ( groupingImgSrc != String.Empty )
				{
					writer.RenderBeginTag( HtmlTextWriterTag.Td );
					
					writer.AddAttribute( HtmlTextWriterAttribute.Align, "absmiddle" );
					writer.AddAttribute( HtmlTextWriterAttribute.Src, this.groupingImgSrc );
					writer.AddAttribute( "onmouseup", groupingBtnOnMouseUp );
					writer.RenderBeginTag( HtmlTextWriterTag.Img );
					writer.RenderEndTag();	// </img>

					writer.RenderEndTag();	// </td>
				}
				
				writer.RenderBeginTag( HtmlTextWriterTag.Td );			
			}

			// The class, href "#", width and onmousedown attributes all go on the anchor, the next
			// tag begun.
			if ( CssClass != String.Empty )
				writer.AddAttribute( HtmlTextWriterAttribute.Class, CssClass );
			writer.AddAttribute( HtmlTextWriterAttribute.Href, "#" );
			writer.AddAttribute( HtmlTextWriterAttribute.Width, Width.ToString() );
			writer.AddAttribute( "onmousedown", onMouseDown );
			writer.RenderBeginTag( HtmlTextWriterTag.A );			
			// The nobr element is opened and closed at once, so the text that follows is written
			// after it, inside the anchor.
			writer.RenderBeginTag( HtmlTextWriterTag.Nobr );
			writer.RenderEndTag();
			
			// Written raw, not HTML-encoded.
			writer.Write( text );
			
			writer.RenderEndTag();

			if ( sortingImgSrc != String.Empty || groupingImgSrc != String.Empty )
			{
				writer.RenderEndTag();	// </td>

				// The sort image gets its own cell after the text cell, closed before the row and
				// table.
				if ( sortingImgSrc != String.Empty )
				{
					writer.RenderBeginTag( HtmlTextWriterTag.Td );
					
					writer.AddAttribute( HtmlTextWriterAttribute.Align, "absmiddle" );
					writer.AddAttribute( HtmlTextWriterAttribute.Src, this.sortingImgSrc );
					writer.RenderBeginTag( HtmlTextWriterTag.Img );
					writer.RenderEndTag();	// </img>

					writer.RenderEndTag();	// </td>
				}
				
				writer.RenderEndTag();	// </tr>
				writer.RenderEndTag();	// </table>
			}
		}
	}
}
