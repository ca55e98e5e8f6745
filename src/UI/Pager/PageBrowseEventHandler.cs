/*
 * Declares the delegate for PageBrowse.PageBrowseClick and its argument type, which carries the
 * page index and size PageBrowse settled on after a postback, plus the Handled flag inherited from
 * ControlElementEventArgs.
 */
using System.ComponentModel;
using WebCtrl.UI.Pager;

namespace WebCtrl.UI.Pager
{
	//定义代表在触发PageBrowse.PageBrowseClick事件时被调用的方法的委托
	public delegate void PageBrowseEventHandler(object sender, PageBorwseButtonClickEventArgs e);

	/// <summary>
	/// 用于PageBrowse.PageBrowseClick事件的参数,该参数封装了页码和每页显示的记录数
	/// </summary>
	public class PageBorwseButtonClickEventArgs : ControlElementEventArgs
	{
		private int pageIndex;
		private int pageSize;

		/// <summary>
		/// 页码
		/// </summary>
		[
		Category("Data"),
		Bindable(true),
		Description("页码。"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public int PageIndex 
		{ 
			get 
			{ 
				return pageIndex; 
			} 
		}
		
		/// <summary>
		/// 每页显示的记录数
		/// </summary>
		[
		Category("Data"),
		Bindable(true),
		Description("每页显示的记录数。"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public int PageSize 
		{ 
			get 
			{ 
				return pageSize; 
			} 
		}

		/// <summary> 
		/// The Constructor 
		/// 构造函数
		/// </summary> 
		public PageBorwseButtonClickEventArgs(int pageIndex, int pageSize) 
		{ 
			// Both values are fixed here and exposed read-only, so every handler sees the same
			// checked index and size.
			this.pageIndex=pageIndex;
			this.pageSize=pageSize;
		} 
	}
}
