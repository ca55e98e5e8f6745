/*
 * Supplies the design-surface preview for PageBrowse as a fixed HTML table that imitates the
 * paging bar, instead of running the control's own rendering.
 */
using System.Web.UI;
using System.Web.UI.Design;
using WebCtrl.UI.Pager;

namespace WebCtrl.UI.Pager
{
	/// <summary>
	/// Summary description for PageBrowseDesigner.
	/// </summary>
	public class PageBrowseDesigner : ControlDesigner
	{
		public PageBrowseDesigner() : base()
		{
		}

		/// <summary>
		/// 返回控件对应的HTML文本
		/// </summary>
		/// <returns></returns>
		public override string GetDesignTimeHtml() 
		{
			// The markup is a constant with placeholder values (0/0, page 0, size 10) and reads no
			// property of the control being designed, so edits to PageSize or TotalRecordNum do
			// not change the preview. Any exception is turned into GetErrorDesignTimeHtml output,
			// so the designer shows an error placeholder instead of dropping the control.
			try 
			{
				//直接通过试图中该控件对应的HTML文本
				string strHTML = 
						@"<TABLE cellSpacing='0' cellPadding='0' border='0'>
									<TR>
										<TD >
											<asp:LinkButtonControl style = 'color:Black;font-size:9pt;'>[首页]</asp:LinkButtonControl></TD>
										<TD >
											<asp:LinkButtonControl style = 'color:Black;font-size:9pt;'>[上一页]</asp:LinkButtonControl></TD>
										<TD >
											<asp:LinkButtonControl style = 'color:Black;font-size:9pt;'>[下一页]</asp:LinkButtonControl></TD>
										<TD >
											<asp:LinkButtonControl style = 'color:Black;font-size:9pt;'>[尾页]</asp:LinkButtonControl></TD>
										<TD style =  'font-size:9pt;'>
											&nbsp0/0&nbsp转到第</TD>
										<TD style =  'font-size:9pt;'>
											<input  type = 'text' value = '0'  style = 'border-color:gray;border-width:1px;border-style:Groove;width:25px;height:16px;font-size:9pt;'/></TD>
										<TD style =  'font-size:9pt;'>
											&nbsp每页显示</TD>
										<TD style =  'font-size:9pt;'>
											<input  type = 'text' value = '10' style = 'border-color:gray;border-width:1px;border-style:Groove;width:25px;height:16px;font-size:9pt;'/></TD>
										<TD style =  'font-size:9pt;'>
											条&nbsp</TD>
										<TD style =  'font-size:9pt;'>
											<input  type ='button'  value = 'go' style = 'border-color:gray;border-width:0px;border-style:Groove;font-family:Arial;font-weight:bold;width:25px;height:16px;font-size:9pt;'/></TD>
									</TR>
								</TABLE>";
				return strHTML;
			}
			catch(System.Exception exception) 
			{
				// 捕获异常，这样如果发生错误，不会使得控件自动消失
				return GetErrorDesignTimeHtml(exception);
			}
		}
	}
}
