namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	/// <summary>
	/// The numbers may be kept as state; add new values at the end.
	/// </summary>
	public enum BarButtonType
	{
		MoveFirst = 0,
		MovePrevPage = 1,
		MovePrev = 2,
		ChangePageSize = 3,
		MoveNext = 4,
		MoveNextPage = 5,
		MoveLast = 6,
		PageIndexes = 7,
		GoToPage = 8,
		SelectPage = 9,
		InsertRow = 10,
		AppendRow = 11,
		EditRow = 12,
		DeleteRow = 13,
		Refresh = 14,
		Ok = 15,
		Cancel = 16,
		Search = 17,
		Custom = 18
	}

	public enum BarType
	{
		ButtonBar = 0,
		StatusBar = 1
	}

	public enum BorderCollapse
	{
		Collapse = 0,
		Separate = 1
	}

	/// <summary>
	/// Internal only; detects old browsers.
	/// </summary>
	internal enum BrowserType
	{
		Unknown = 0,
		IE5 = 1,
		Netscape5 = 2,
		IE4 = 3,
		Netscape4 = 4
	}

	public enum ButtonBarType
	{
		Navigator = 0,
		Pager = 1,
		Custom = 2
	}

	public enum ControlMode
	{
		Browse = 0,
		Insert = 1,
		Append = 2,
		Edit = 3
	}

	public enum EvenOdd
	{
		Undefined = 0,
		Even = 1,
		Odd = 2
	}

	public enum FooterMode
	{
		Auto = 0,
		All = 1
	}
	
	/// <summary>
	/// Kinds of row the grid renders, from the group panel at top through header, data, edit,
	/// footer, status and button bars to the scroller, search toolbar and preview.
	/// </summary>
	public enum ItemType
	{
		/// <summary>Group Panel</summary>
		GroupPanel,
		/// <summary>Header of grid</summary>
		Header,
		/// <summary>Row</summary>
		Item,
		/// <summary>Alternating Row</summary>
		AlternatingItem,
		/// <summary>GroupItem</summary>
		GroupItem,
		/// <summary>Editor Row</summary>
		EditItem,
		/// <summary>Space between 2 rows</summary>
		Space,
		/// <summary>Footer of grid</summary>
		Footer,
		/// <summary>Status bar</summary>
		Status,
		/// <summary>Button bar</summary>
		ButtonBar,
		/// <summary>Scroller at the right of grid</summary>
		Scroller,
		/// <summary>Search toolbar</summary>
		Search,
		/// <summary>Preview</summary>
		Preview
	}
	#region SortingOrder ENUM
	/// <summary>Order by</summary>
	public enum SortingOrder { None, Ascending, Descending }
	#endregion SortingOrder ENUM
	#region RowButton CLASS
	/// <summary>Row Buttons</summary>
	public enum RowButton {Empty, Insert, Append, Edit, Delete, Ok, Cancel, Indicator} 
	#endregion RowButton CLASS
		 
	#region SummaryItemType ENUM
	/// <summary>Summary Item Type</summary>
	public enum SummaryItemType { None, Sum, Count, Min, Max, Average, Custom } 
	#endregion SummaryItemType ENUM
	#region SummaryItemPosition ENUM
	/// <summary>Summary Item Position</summary>
	public enum SummaryItemPosition { Header, Footer } 
	#endregion SummaryItemPosition ENUM
	#region ScrollBars ENUM
	/// <summary>Scroll bars</summary>
	public enum ScrollBars { None, Horizontal, Vertical, Both } 
	#endregion ScrollBars ENUM
	#region StatusBarSectionType ENUM
	/// <summary>Status bar section type</summary>
	public enum StatusBarSectionType
	{
		/// <summary>Normal Panel</summary>
		Status, 
		/// <summary>Index of current visible page</summary>
		PageIndex, 
		/// <summary>Number of page</summary>
		PageCount, 
		/// <summary>Index of First and Last record of page (4-9)</summary>
		VisibleInterval, 
		/// <summary>Number of records in page</summary>
		TotalVisible, 
		/// <summary>Number of records in filter</summary>
		TotalRows, 
		/// <summary>Number of records</summary>
		RecordCount, 
		/// <summary>Custom</summary>
		Custom
	} 
	#endregion StatusBarSectionType ENUM
	#region StatusBarType ENUM
	/// <summary>
	/// Whether the status bar uses the regular layout or a custom one.
	/// </summary>
	public enum StatusBarType{Regular, Custom}
	#endregion StatusBarType ENUM
	#region ProcessExistingColumns ENUM
	/// <summary>
	/// What to do with columns that already exist: remove them, skip them, or cancel.
	/// </summary>
	public enum ProcessExistingColumns {Remove, Skip, Cancel} 
	#endregion ProcessExistingColumns ENUM
	#region PagerMode ENUM
	/// <summary>
	/// Whether the pager is driven by custom settings or set up automatically.
	/// </summary>
	public enum PagerMode { Custom, Auto } 
	#endregion PagerMode ENUM
	#region VerticalPosition ENUM
	/// <summary>
	/// Whether an element is placed above or below the grid.
	/// </summary>
	public enum VerticalPosition { Top, Bottom } 
	#endregion VerticalPosition ENUM
}
