/*
 * Declares six delegate types for the custom data grid's events; each takes the raising object as
 * source plus its own event-argument class, so subscribers receive typed data for each kind of
 * event.
 */
using System.Web;
using System.Web.UI;	

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	#region EventHandlers
	public delegate void ValidateColumnValueEventHandler(object source, ValidateColumnValueEventArgs e);
	public delegate void RowButtonClickEventHandler(object source, RowButtonClickEventArgs e);
	public delegate void RowClickEventHandler(object source, RowClickEventArgs e);
	public delegate void RowEventHandler(object source, RowEventArgs e);
	public delegate void RowCommandEventHandler(object source, RowCommandEventArgs e);
	public delegate void PageSizeEventHandler(object source, PageSizeEventArgs e);
	#endregion EventHandlers
}
