namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	using System;
	using System.Collections;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	
	/// <summary>
	/// Renders a search box as a full-width, one-row table. The first cell holds an input with the
	/// configured id, value, key-press script and styles. The second cell holds the search button
	/// image with its click and mouse scripts. Styles for the two parts come from Hashtables of CSS
	/// property name to value, not from the control's own Style.
	/// </summary>
	internal class SearchControl : WebControl
	{
		string editCssClass;
		string btnCssClass;

		string editId;
		string imgSrc;
		string onClick;
		string onKeyPress;
		string onMouseMove;
		string onMouseOut;
		string val;

		/// <summary>
		/// Keys and values are cast to string when rendered, so an entry of any other type throws
		/// InvalidCastException.
		/// </summary>
		Hashtable editStyle;
		Hashtable btnStyle;

		#region /* Properties */
		internal string EditCssClass 
		{
			get 
			{
				return editCssClass;
			}
			set 
			{
				editCssClass = value;
			}
		}
		internal string BtnCssClass 
		{
			get 
			{
				return btnCssClass;
			}
			set 
			{
				btnCssClass = value;
			}
		}

		internal Hashtable EditStyle
		{
			get
			{
				return editStyle;
			}
			set 
			{
				editStyle = value;
			}
		}
		internal Hashtable BtnStyle
		{
			get
			{
				return btnStyle;
			}
			set 
			{
				btnStyle = value;
			}
		}
		internal string EditId
		{
			get
			{
				return editId;
			}
			set 
			{
				editId = value;
			}
		}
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
		internal string Value
		{
			get
			{
				return val;
			}
			set 
			{
				val = value;
			}
		}

		internal string OnEditKeyPress
		{
			get
			{
				return onKeyPress;
			}
			set 
			{
				onKeyPress = value;
			}
		}
		internal string OnBtnClick
		{
			get
			{
				return onClick;
			}
			set 
			{
				onClick = value;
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

		
		protected override void Render ( HtmlTextWriter writer )
		{
			writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
			writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
			writer.AddAttribute( HtmlTextWriterAttribute.Border, "0" );
			writer.AddAttribute( HtmlTextWriterAttribute.Width, "100%" );
			writer.RenderBeginTag( HtmlTextWriterTag.Table );			

			writer.RenderBeginTag( HtmlTextWriterTag.Tr );

			writer.RenderBeginTag( HtmlTextWriterTag.Td );
				if ( EditCssClass != String.Empty )
					writer.AddAttribute( HtmlTextWriterAttribute.Class, EditCssClass );

				// The input is identified by an id attribute, not a name.
				writer.AddAttribute( HtmlTextWriterAttribute.Id, editId );
				if ( val != null )		// allow empty strings
					writer.AddAttribute( HtmlTextWriterAttribute.Value, Value );
				if ( onKeyPress != null )
					writer.AddAttribute ( "onkeypress", onKeyPress );
				
				// Each entry becomes an inline style on the input.
				if ( editStyle != null )		
				{
					foreach ( string key in editStyle.Keys ) 
					{
						writer.AddStyleAttribute( key, (string)editStyle[key] );
					}
				}
				// Render the DISABLED attribute rather than applying the style so the
				// control can block Postback from them
				if ( !Enabled )
					writer.AddAttribute ( HtmlTextWriterAttribute.Disabled, "" );

				// An input with no type attribute is shown by browsers as a text box.
				writer.RenderBeginTag( HtmlTextWriterTag.Input ); //TextBox
				writer.RenderEndTag();
			writer.RenderEndTag();    // Td
				
				// Every attribute added from here up to the next RenderBeginTag belongs to the
				// second td, the button cell, not to the image inside it.
				if ( BtnCssClass != String.Empty )
					writer.AddAttribute( HtmlTextWriterAttribute.Class, BtnCssClass );

					writer.AddAttribute ( HtmlTextWriterAttribute.Onclick, onClick );
				writer.AddAttribute ( "language", "javascript" );
				if ( btnStyle != null )		
				{
					foreach ( string key in btnStyle.Keys ) 
					{
						writer.AddStyleAttribute( key, (string)btnStyle[key] );
					}
				}
				// The mouse handlers are skipped only when OnMouseMove is exactly the empty
				// string.
				if ( onMouseMove != "" )
				{
					writer.AddAttribute ( "onmousemove", onMouseMove );
					writer.AddAttribute ( "onmouseout", onMouseOut );
				}
				writer.RenderBeginTag( HtmlTextWriterTag.Td );

				// The image carries only its src; the click and mouse scripts sit on its cell.
				writer.AddAttribute( HtmlTextWriterAttribute.Src, imgSrc );
				writer.RenderBeginTag( HtmlTextWriterTag.Img );
				writer.RenderEndTag();
				
			writer.RenderEndTag();	// Td
		
			writer.RenderEndTag();	// Tr
			writer.RenderEndTag();	// Table
		}	
	}
}
