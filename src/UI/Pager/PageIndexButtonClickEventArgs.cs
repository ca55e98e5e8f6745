/*
 * Event argument that carries a single page index, fixed at construction and read-only, plus the
 * Handled flag inherited from ControlElementEventArgs.
 */
using System.ComponentModel;
using WebCtrl.UI.Pager;

namespace WebCtrl.UI.Pager
{
	/// <summary>
	/// 用于页码按钮点击事件的参数,该参数封装了所点击的页码
	/// </summary>
	public class PageIndexButtonClickEventArgs : ControlElementEventArgs
	{
		private int pageIndex;

		/// <summary>
		/// 页码
		/// </summary>
		[
		Category("Data"),
		Bindable(true),
		Description("页码。"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int PageIndex 
		{ 
			get 
			{ 
				return pageIndex; 
			} 
		}
		

		/// <summary> 
		/// The Constructor 
		/// 构造函数
		/// </summary> 
		public PageIndexButtonClickEventArgs(int pageIndex) 
		{ 
			this.pageIndex=pageIndex;
		} 
	}
}
