/*
 * Declares sixteen event handler delegate types for the custom data grid. Each takes the object
 * raising the event plus an argument object whose type name is the delegate name with Handler
 * replaced by Args, such as ColumnSortingEventArgs for ColumnSortingEventHandler.
 */
namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	public delegate void AfterSearchEventHandler(object source, AfterSearchEventArgs e);
	public delegate void BarButtonClickEventHandler(object source, BarButtonClickEventArgs e);
	public delegate void BeforeRowCommandEventHandler(object source, BeforeRowCommandEventArgs e);
	public delegate void BeforeStartEditCommandEventHandler(object source, BeforeStartEditCommandEventArgs e);
	/// <summary>
	/// ColumnCancelEventHandler and ColumnEventHandler take different argument types, so a method
	/// written for one cannot be attached where the other is expected.
	/// </summary>
	public delegate void ColumnCancelEventHandler(object source, ColumnCancelEventArgs e);
	public delegate void ColumnEventHandler(object source, ColumnEventArgs e);
	public delegate void ColumnMovingEventHandler(object source, ColumnMovingEventArgs e);
	public delegate void ColumnSortingEventHandler(object source, ColumnSortingEventArgs e);
	public delegate void CompleteSummaryEventHandler(object source, CompleteSummaryEventArgs e);
	public delegate void CustomSummaryEventHandler(object source, CustomSummaryEventArgs e);
	public delegate void GetNewKeyValueEventHandler(object source, GetNewKeyValueEventArgs e);
	public delegate void GroupIndexEventHandler(object source, GroupIndexEventArgs e);
	public delegate void GroupingButtonClickEventHandler(object source, GroupingButtonClickEventArgs e);
	public delegate void HeaderClickEventHandler(object source, HeaderClickEventArgs e);
	public delegate void HeaderDragEndEventHandler(object source, HeaderDragEndEventArgs e);
	public delegate void InitializeNewDataSourceItemEventHandler(object source, InitializeNewDataSourceItemEventArgs e);
}
