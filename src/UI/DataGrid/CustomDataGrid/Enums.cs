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
}
