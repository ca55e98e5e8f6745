namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// Wraps the NS4 image button in a one-row table, with a text input cell before it.
	/// RenderBeforeButton opens the table, writes the input cell and opens the button's td.
	/// RenderAfterButton closes that td, the row and the table, so the two must run as a pair
	/// around the button markup.
	/// </summary>
	internal class SearchControlNS4 : ImgButtonControlNS4
	{
		string editId;
		string val;

		#region /* Properties */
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
		#endregion

		internal SearchControlNS4( bool flatStyle ):base( flatStyle )
		{}

		protected override void RenderBeforeButton ( HtmlTextWriter writer )
		{
			writer.AddAttribute( HtmlTextWriterAttribute.Cellpadding, "0" );
			writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
			writer.AddAttribute( HtmlTextWriterAttribute.Border, "0" );
			writer.RenderBeginTag( HtmlTextWriterTag.Table );			

			writer.RenderBeginTag( HtmlTextWriterTag.Tr );

			writer.RenderBeginTag( HtmlTextWriterTag.Td );

				// Here the input is identified by a name attribute, unlike the id used by
				// SearchControl.
				writer.AddAttribute( HtmlTextWriterAttribute.Name, editId );
				if ( val != null )		// allow empty strings
					writer.AddAttribute( HtmlTextWriterAttribute.Value, Value );
				writer.RenderBeginTag( HtmlTextWriterTag.Input ); //TextBox
				writer.RenderEndTag();
			writer.RenderEndTag();	// End Td

				// This td is left open for the button markup and is closed in RenderAfterButton.
				writer.RenderBeginTag( HtmlTextWriterTag.Td );
		}
		protected override void RenderAfterButton(HtmlTextWriter writer)
		{
			writer.RenderEndTag();	// End Td
			
			writer.RenderEndTag();	// End Tr
			writer.RenderEndTag();	// End Table
		}
	}
}
