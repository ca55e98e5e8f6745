/*
 * Provides the design-time rendering for TimeTextBox. GetDesignTimeHtml returns fixed markup for a
 * bordered text input beside a "..." button in a one-row table, so the design surface shows the
 * control's shape without applying its properties.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Resources;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Web.UI.Design;
 
namespace WebCtrl.UI.Text
{
	/// <summary>
	/// TimeTextBox 的设计器。
	/// </summary>
	public class TimeTextBoxDesigner : System.Web.UI.Design.ControlDesigner
	{
		public TimeTextBoxDesigner()
		{
		}
		/// <summary>
		/// 获取设计时的html
		/// </summary>
		/// <returns></returns>
		public override string GetDesignTimeHtml()
		{
			try
			{
				string sHtml= "<table cellpadding='0' cellspacing='0'><tr><td>";
				sHtml+="<input  type = 'text'  style = 'PADDING-RIGHT:1px;PADDING-LEFT:1px;FONT-SIZE:12px;PADDING-BOTTOM:1px;PADDING-TOP:1px;FONT-FAMILY:Verdana, Arial, Helvetica, sans-serif,;HEIGHT:18px;border:solid 1px #cccccc;'/>";
				sHtml+="</td><td>";
				sHtml+="<input  type ='button'  value = '...' style = 'border-bottom-style:outset;border-right-style:outset;font-family:Arial; color:#000000; background-color:#DBDBDB;height:19px'/>";
				sHtml+="</td></tr></table>";

				return sHtml;
                
			}
			catch(Exception ex)
			{
                // Any exception becomes the base designer's error placeholder instead of reaching
                // the design surface.
                return GetErrorDesignTimeHtml(ex);
			}
		}
	}
}
