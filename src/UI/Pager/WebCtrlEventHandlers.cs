using System.Web; 

namespace WebCtrl.UI.Pager
{
	/// <summary>
	/// Raised when a page browse button of the pager is clicked; the argument type is named
	/// PageBorwseButtonClickEventArgs.
	/// </summary>
	public delegate void PageBrowseEventHandler(object sender, PageBorwseButtonClickEventArgs e);
	/// <summary>
	/// Raised when a page index button of the pager is clicked.
	/// </summary>
	public delegate void PageIndexEventHandler(object source, PageIndexButtonClickEventArgs e);
}
