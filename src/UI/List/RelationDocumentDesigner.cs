/*
 * Gives RelationDocument a fixed design view: GetDesignTimeHtml returns the same static table
 * every time and reads nothing from the control.
 */
using System.Web.UI.Design;

namespace WebCtrl.UI.List
{
	/// <summary>
	/// RelationDocument 的设计器。
	/// </summary>
	public class RelationDocumentDesigner : ControlDesigner
	{
		public RelationDocumentDesigner() : base()
		{
		}

		/// <summary>
		/// 返回控件对应的HTML文本
		/// </summary>
		/// <returns></returns>
		public override string GetDesignTimeHtml()
		{
			// Three 9pt rows: a file picker with upload and delete buttons, a checkbox with a box
			// for a hand-typed link, and a bordered header row.
			string strHTML =
					@"<TABLE cellSpacing='0' cellPadding='0' border='0' style='font-size:9pt;'>
						<TR><TD><input type='file'/>&nbsp;<input type='button' value='上传'/>&nbsp;<input type='button' value='删除'/></TD></TR>
						<TR><TD><input type='checkbox'/>手动填写链接地址 <input type='text'/></TD></TR>
						<TR><TD><TABLE border='1' cellSpacing='0' style='font-size:9pt;'><TR><TD>全选</TD><TD>名称</TD><TD>创建人</TD><TD>创建时间</TD></TR></TABLE></TD></TR>
					</TABLE>";
			return strHTML;
		}
	}
}
