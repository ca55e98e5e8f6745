/*
 * Passes the page index and page size from a pager button click to event handlers. Both values are
 * fixed in the constructor and are read-only afterwards.
 */
using System;
using System.Resources;

namespace WebCtrl.UI.Pager
{
	/// <summary>
	/// 分页按钮事件参数类
	/// </summary>
	public class PageBorwseButtonClickEventArgs : EventArgs {
		private int nPageIndex;
		private int nPageSize;

		/// <summary>
		/// 当前页码
		/// </summary>
		public int PageIndex
		{
			get{ return nPageIndex;}
		}
		/// <summary>
		/// 页大小
		/// </summary>
		public int PageSize
		{
			get{return nPageSize;}
		}

		public PageBorwseButtonClickEventArgs(int pageIndex, int pageSize)
		{
			this.nPageIndex = pageIndex;
			this.nPageSize = pageSize;
		}
	}
}
