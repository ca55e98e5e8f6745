/*
 * Declares one handler signature taking a source object and PageIndexButtonClickEventArgs.
 */
using System.Web; 

namespace WebCtrl.UI.Pager
{
	public delegate void PageIndexEventHandler(object source, PageIndexButtonClickEventArgs e);
}
