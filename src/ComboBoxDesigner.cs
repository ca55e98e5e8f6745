/*
 * Produces the design-time HTML preview for a ComboBox: Initialize keeps the component as combo,
 * and GetDesignTimeHtml later reads its Width and Text to build a read-only text box followed by a
 * button span.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;


namespace WebCtrl
{
	/// <summary>
	/// DT-Generator for ComboBox
	/// </summary>
	public class ComboBoxDesigner : ListControlDesigner
	{
		protected ComboBox combo; 


		public override string GetDesignTimeHtml() 
		{
			string sHtmlOutput = string.Empty;

			try
			{
				// An empty Width falls back to 150; for example, 150 gives an outer span of 150px
				// and a text width of 133pt below.
				double width = combo.Width.IsEmpty ? 150d : combo.Width.Value;

				sHtmlOutput = "<span class='combobox' style='width:" + width + "px;'><input type='text' readonly='readonly'  class='combobox_Text' ";
				if (combo.Text != string.Empty)
					sHtmlOutput += "value='" + HttpUtility.HtmlAttributeEncode(combo.Text) + "'";
				sHtmlOutput += " width= " + (width - 17d) + "pt ";
				sHtmlOutput += " /><span class='combobox_Button' style='font-family:webdings;background:ButtonFace border-right: #7b9ebb 1px solid;border-top: #7b9ebb 1px solid;border-bottom: #7b9ebb 1px solid;border-left-style: none;'>6</span></span>";
			}
			catch (Exception ex)
			{
				sHtmlOutput = GetErrorDesignTimeHtml(ex);
			}

			return sHtmlOutput;
		}

		public override void Initialize(IComponent component) 
		{			
			base.Initialize(component);
			// This must run before GetDesignTimeHtml, which reads combo without a null check.
			this.combo = (ComboBox)component;
		} 



	}
}
