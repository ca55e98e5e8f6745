namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Renders the NS4 button body as an image and an anchor around the text, laid out side by side
	/// in a one-row table when both are set. The OnClick script goes on the image's onmouseup and
	/// on the anchor's onclick.
	/// </summary>
	internal class ImgButtonControlNS4 : BaseButtonControlNS4
	{
		string imgSrc	= "";
		string text		= "";
		string onClick	= "";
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
		internal string OnClick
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
		#endregion

		internal ImgButtonControlNS4( bool flatStyle ):base( flatStyle )
		{}

		protected override void RenderButtonContents ( HtmlTextWriter writer )
		{
			bool bothTextAndImage = imgSrc != "" && text != "";

			if ( bothTextAndImage )
			{
				writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
				writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
				writer.AddAttribute( HtmlTextWriterAttribute.Border, "0" );
				writer.RenderBeginTag( HtmlTextWriterTag.Table );			

				writer.RenderBeginTag( HtmlTextWriterTag.Tr );			
			}

			if ( imgSrc != "" )
			{
				if ( bothTextAndImage )			
					writer.RenderBeginTag( HtmlTextWriterTag.Td );				
					
				if ( this.onClick != "" )
					writer.AddAttribute ( "onmouseup", onClick );
				
				// Pixel sizes shrink by 2 on the image, so a Width of 24px becomes 22px.
				// Percentage sizes are not written, and other units pass through unchanged.
				if ( Width.Type != UnitType.Percentage )
					writer.AddAttribute ( HtmlTextWriterAttribute.Width, 
						( Width.Type == UnitType.Pixel ? new Unit ( Width.Value - 2 , Width.Type ) : Width ).ToString() );

				if ( Height.Type != UnitType.Percentage )
					writer.AddAttribute ( HtmlTextWriterAttribute.Height,  
						( Height.Type == UnitType.Pixel ? new Unit ( Height.Value - 2,Height.Type ) : Height ).ToString() );

				writer.AddAttribute( HtmlTextWriterAttribute.Src, imgSrc );
				writer.RenderBeginTag( HtmlTextWriterTag.Img );
				writer.RenderEndTag();

				if ( bothTextAndImage )			
					writer.RenderEndTag();
			}

			// The anchor is emitted whenever text is non-null, so with the default empty string an
			// empty anchor still renders.
			if ( text != null )
			{
				if ( bothTextAndImage )			
				{		
					writer.RenderBeginTag( HtmlTextWriterTag.Td );		
				}

				if ( this.CssClass != String.Empty )
					writer.AddAttribute( HtmlTextWriterAttribute.Class, CssClass );
				// onclick is added only when OnClick is non-empty, while href "#" is always set.
				if ( this.onClick != "" ) writer.AddAttribute ( "onclick", onClick );
				writer.AddAttribute( HtmlTextWriterAttribute.Href, "#" );
				writer.RenderBeginTag( HtmlTextWriterTag.A );	
				writer.Write( this.Text );
				writer.RenderEndTag();
				
				
				if ( bothTextAndImage )			
				{		
					writer.RenderEndTag();
				}
			}

			// Closes the tr and table opened when both text and image are present.
			if ( bothTextAndImage )
			{
				writer.RenderEndTag();
				writer.RenderEndTag();
			}
		}
	}
}
