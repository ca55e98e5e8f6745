namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	
	/// <summary>
	/// Renders the NS4 page-index button body as an anchor with href "#", an optional class and the
	/// OnClick script, around the raw Text.
	/// </summary>
	internal class PageIndexBtnControlNS4 : BaseButtonControlNS4
	{
		string onClick = "";
		string text;

		#region /* Properties */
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
		#endregion

		internal PageIndexBtnControlNS4( bool flatStyle ):base( flatStyle )
		{}

		protected override void RenderButtonContents ( HtmlTextWriter writer )
		{
			writer.AddAttribute( HtmlTextWriterAttribute.Href, "#" );
			if ( CssClass != String.Empty )
				writer.AddAttribute( HtmlTextWriterAttribute.Class, CssClass );
			// onclick is always written; OnClick defaults to the empty string.
			writer.AddAttribute( "onclick", onClick );
			writer.RenderBeginTag( HtmlTextWriterTag.A );
			writer.Write( this.Text );
			writer.RenderEndTag();
		}
	}
}
