using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	/// <summary>
	/// A databound list control based on the DataGrid.
	/// </summary>
	public partial class ASPxGrid : System.Web.UI.WebControls.WebControl, System.Web.UI.IPostBackEventHandler, System.Web.UI.INamingContainer
	{
		/// <summary>
		/// Keys for the control's event handler list. Each is a distinct object, so handlers are
		/// stored and found by reference identity rather than by name.
		/// </summary>
		private static readonly object EventDataBound = new object();
		private static readonly object EventItemCreated = new object();
		private static readonly object EventItemDataBound = new object();
		private static readonly object EventItemCommand = new object();
		private static readonly object EventGetNewKeyValue = new object();
		private static readonly object EventInitializeNewDataSourceItem = new object();
		private static readonly object EventDeleteCommand = new object();
		private static readonly object EventCancelCommand = new object();
		private static readonly object EventUpdateCommand = new object();
		private static readonly object EventBeforeDeleteCommand = new object();
		private static readonly object EventBeforeNewRowCommand = new object();
		private static readonly object EventBeforeStartEditCommand = new object();
		private static readonly object EventBeforeCancelCommand = new object();
		private static readonly object EventBeforeUpdateCommand = new object();
		private static readonly object EventHeaderClick = new object();
		private static readonly object EventHeaderDragEnd = new object();
		private static readonly object EventGroupingButtonClick = new object();
		private static readonly object EventRowClick = new object();
		private static readonly object EventRowDblClick = new object();
		private static readonly object EventBarButtonClick = new object();
		private static readonly object EventRowButtonClick = new object();
		private static readonly object EventExpandButtonClick = new object();
		private static readonly object EventFocusedRowChanging = new object();
		private static readonly object EventFirstVisibleRowChanging = new object();
		private static readonly object EventColumnSorting = new object();
		private static readonly object EventColumnSorted = new object();
		private static readonly object EventGroupIndexChanging = new object();
		private static readonly object EventGroupIndexChanged = new object();
		private static readonly object EventColumnMoving = new object();
		private static readonly object EventPageSizeChanging = new object();
		private static readonly object EventRowExpanding = new object();
		private static readonly object EventRowSelectedChanging = new object();
		private static readonly object EventCustomSummary = new object();
		private static readonly object EventCompleteSummary = new object();
		private static readonly object EventValidateColumnValue = new object();
		private static readonly object EventAfterSearch = new object();

		/// <summary>
		/// Delete row command name
		/// </summary>
		public static readonly string DeleteRowCommandName = "DeleteRow";
		/// <summary>
		/// New row command name
		/// </summary>
		public static readonly string NewRowCommandName = "NewRow";
		/// <summary>
		/// Start edit row command name
		/// </summary>
		public static readonly string StartEditRowCommandName = "StartEditRow";
		/// <summary>
		/// Post new row command name
		/// </summary>
		public static readonly string PostNewRowCommandName = "PostNewRow";
		/// <summary>
		/// Post edit row command name
		/// </summary>
		public static readonly string PostEditRowCommandName = "PostEditRow";
		/// <summary>
		/// Cancel new row command name
		/// </summary>
		public static readonly string CancelNewRowCommandName = "CancelNewRow";
		/// <summary>
		/// Cancel edit row command name
		/// </summary>
		public static readonly string CancelEditRowCommandName = "CancelEditRow";

		/// <summary>
		/// Names of client-side script procedures written into the rendered page for row buttons
		/// (RB), bar buttons (BB) and the SB buttons. Renaming one here without renaming the
		/// matching script procedure breaks the client call.
		/// </summary>
		internal static readonly string ProcNameRBIns = "OnRBInsCl";
		internal static readonly string ProcNameRBAppend = "OnRBAppCl";
		internal static readonly string ProcNameRBEdit = "OnRBEditCl";
		internal static readonly string ProcNameRBDel = "OnRBDelCl";
		internal static readonly string ProcNameRBOk = "OnRBOkCl";
		internal static readonly string ProcNameRBCancel = "OnRBCancelCl";
		internal static readonly string ProcNameRBNone = "OnRBNoneCl";
		internal static readonly string ProcNameBBFirst = "OnBBFirstCl";
		internal static readonly string ProcNameBBPrevPage = "OnBBPrevPageCl";
		internal static readonly string ProcNameBBPrev = "OnBBPrevCl";
		internal static readonly string ProcNameBBChangePageSize = "OnBBChPSCl";
		internal static readonly string ProcNameBBChangePageSizeEditKeyPress = "OnEChPgSzKPrs";
		internal static readonly string ProcNameBBNext = "OnBBNextCl";
		internal static readonly string ProcNameBBNextPage = "OnBBNextPageCl";
		internal static readonly string ProcNameBBLast = "OnBBLastCl";
		internal static readonly string ProcNameBBIns = "OnBBInsCl";
		internal static readonly string ProcNameBBAppend = "OnBBAppCl";
		internal static readonly string ProcNameBBEdit = "OnBBEditCl";
		internal static readonly string ProcNameBBDel = "OnBBDelCl";
		internal static readonly string ProcNameBBRefresh = "OnBBRefreshCl";
		internal static readonly string ProcNameBBOk = "OnBBOkCl";
		internal static readonly string ProcNameBBCancel = "OnBBCancelCl";
		internal static readonly string ProcNameBBGoToPage = "OnBBGoToPageCl";
		internal static readonly string ProcNameBBGoToPageEditKeyPress = "OnEGoToPgKPrs";
		internal static readonly string ProcNameBBPageIndex = "OnBBGoToPageIndCl";
		internal static readonly string ProcNameBBSelectPage = "OnBBSelPgCh";
		internal static readonly string ProcNameBBSearch = "OnBBSrchCl";
		internal static readonly string ProcNameBBSearchEditKeyPress = "OnESrchKPrs";
		internal static readonly string ProcNameBBCustom = "OnBBCustom";
		internal static readonly string ProcNameSBClick = "OnSBCl";
		internal static readonly string ProcNameSBEditKeyPress = "OnSBEKPrs";

		/// <summary>
		/// Orders columns by VisibleIndex ascending. The subtraction is fine for small non-negative
		/// indexes, and -1 simply sorts first.
		/// </summary>
		class VisibleColumnsComparer: IComparer
		{
			public int Compare(object x, object y)
			{
				return ((Column)x).VisibleIndex - ((Column)y).VisibleIndex;
			}
		}

		/// <summary>
		/// Orders columns by SortingIndex ascending, so the first sorted column is the primary sort
		/// key.
		/// </summary>
		class SortedColumnsComparer: IComparer
		{
			public int Compare(object x, object y)
			{
				return ((Column)x).SortingIndex - ((Column)y).SortingIndex;
			}
		}

		/// <summary>
		/// Orders columns by GroupIndex ascending, so a lower index gives an outer grouping level.
		/// </summary>
		class GroupColumnsComparer: IComparer
		{
			public int Compare(object x, object y)
			{
				return ((Column)x).GroupIndex - ((Column)y).GroupIndex;
			}
		}

		/// <summary>
		/// Gets a data grid group column.
		/// </summary>
		/// <param name="groupIndex"></param>
		/// <returns>Data grid group column.</returns>
		public Column GetGroupColumn(int groupIndex)
		{
			return GroupColumns[groupIndex];
		}
		/// <summary>
		/// Clears grouping of the data grid.
		/// </summary>
		public void ClearGrouping()
		{
			// The Count check goes through the GroupColumns property while the loop uses the
			// groupColumns field. The property read comes first so the collection exists before
			// the field is touched.
			if (GroupColumns.Count > 0) 
			{
				for (int i = 0; i < groupColumns.Count; i++) 
				{
					// Each column is reset to -1, meaning ungrouped, before the list is cleared.
					// Otherwise columns would keep a group index that points at nothing.
					groupColumns[i].GroupIndexInternal = -1;
				}
				groupColumns.Clear();
				// The row list must be rebuilt because group header rows no longer exist.
				this.rowListCreated = false;
			}
		}

		/// <summary>
		/// Gets a data grid sorted columns count.
		/// </summary>
		/// <returns>Data grid sorted columns count.</returns>
		public int GetSortedCount()
		{
			return SortedColumns.Count;
		}
		/// <summary>
		/// Gets a data grid sorted column.
		/// </summary>
		/// <param name="sortIndex"></param>
		/// <returns>Data grid sorted column.</returns>
		public Column GetSortedColumn(int sortIndex)
		{
			return SortedColumns[sortIndex];
		}
		/// <summary>
		/// Clears sorting of the data grid.
		/// </summary>
		public void ClearSorting()
		{
			// The property is read first so the sortedColumns field is built before it is used.
			// With no sorted columns the row list is kept as it is.
			if (SortedColumns.Count > 0) 
			{
				for (int i = 0; i < sortedColumns.Count; i++) 
				{
					sortedColumns[i].SortingIndexInternal = 
						-1;
					sortedColumns[i].SortingOrderInternal = 
						SortingOrder.None;
				}
				sortedColumns.Clear();
				// Rows must be rebuilt because their order depended on the removed sort.
				this.rowListCreated = false;
			}
		}

		/// <summary>
		/// Gets a data grid visible columns count.
		/// </summary>
		/// <returns>Data grid visible columns count.</returns>
		public int GetVisibleColumnCount()
		{
			return VisibleColumns.Count;
		}
		/// <summary>
		/// Gets a data grid visible column.
		/// </summary>
		/// <param name="visibleIndex"></param>
		/// <returns>Data grid visible column.</returns>
		public Column GetVisibleColumn(int visibleIndex)
		{
			return VisibleColumns[visibleIndex];
		}

		/// <summary>
		/// Deletes the current record.
		/// </summary>
		/// <param name="row"></param>
		public void DeleteRow(Row row)
		{
			if (!BehaviorOptions.AllowDelete)
				return;

			// Deleting is only allowed in browse mode, and the row list must exist before the row
			// index below has meaning.
			CheckBrowseMode();
			CheckRowListCreated();

			// A null row still raises BeforeDeleteCommand, with Cancel already set, so handlers
			// learn of the attempt. Nothing is deleted for a null row.
			if (row == null) 
			{
				BeforeRowCommandEventArgs e = 
					new BeforeRowCommandEventArgs(
					DeleteRowCommandName, 
					null, 
					null);
				e.Cancel = true;
				OnBeforeDeleteCommand(ref e);
			}

			// Only data rows are deleted. A data row's Level equals the number of group columns,
			// and group header rows have lower levels and are ignored.
			if (row != null && row.Level == this.GroupColumns.Count) 
			{
				BeforeRowCommandEventArgs be = 
					new BeforeRowCommandEventArgs(
					DeleteRowCommandName, 
					row, 
					GetItemByRow(row));
				OnBeforeDeleteCommand(ref be);
				if (be.Cancel)
					return;

				// RebindingNeeded starts true when the data source will not be changed
				// automatically, or when it is an IBindingList. In those cases the grid rebinds
				// after the delete instead of trusting its cached rows.
				RowCommandEventArgs e = 
					new RowCommandEventArgs(
					DeleteRowCommandName, 
					row, 
					GetItemByRow(row), 
					(!BehaviorOptions.AutoDataSourceChanging) || (dataController.DataSource is IBindingList));

				dataController.RemoveRow(row.DataControllerRow);
				// Removes the row and its dependents from the grid's list and returns the index to
				// focus next, or a negative value when no row is left.
				int newFocused = DestroyRowRecursive(row.Index, focusedIndex);

				if (newFocused >= 0) 
				{
					// focusedIndex is reset first so that setting FocusedRow counts as a change
					// even when the new index equals the old one.
					focusedIndex = -1;
					FocusedRow = rows[newFocused];
					// Even and odd row styles from the new focus onward are recomputed, because
					// deleting a row shifts the alternation.
					CorrectEvenOdd(focusedIndex);
				} 
				else 
				{
					FirstVisibleRow = null;
					FocusedRow = null;
				}

				// The item is removed from a list data source only after the grid has dropped its
				// own row. The item reference is still read from the removed row here.
				if (BehaviorOptions.AutoDataSourceChanging && (dataController.DataSource is IList))
				{
					int index = ((IList)dataController.DataSource).IndexOf(row.DataControllerRow.DataSourceItem);
					((IList)dataController.DataSource).RemoveAt(index);
				}

				OnDeleteCommand(e);
				// A handler may set RebindingNeeded, so the flag is read after OnDeleteCommand
				// runs. When it is set, the next request binds and builds rows again.
				if (e.RebindingNeeded) 
				{
					bound = false;
					rowListCreated = false;
				}
			}
		}
		/// <summary>
		/// Starts editing of the current record.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="columnIndex"></param>
		public void StartEdit(Row row, int columnIndex)
		{
			// Editing is skipped silently when the grid is read-only or editing is turned off.
			if (ReadOnly || !BehaviorOptions.AllowEdit)
				return;

			CheckRowListCreated();

			// As in DeleteRow, a null row raises the before event already cancelled, and editing
			// never starts.
			if (row == null) 
			{
				BeforeStartEditCommandEventArgs e = 
					new BeforeStartEditCommandEventArgs(
					StartEditRowCommandName, 
					null, 
					null, 
					null);
				e.Cancel = true;
				OnBeforeStartEditCommand(ref e);
			}

			if (row != null && row.Level == this.GroupColumns.Count) 
			{
				Column focusedColumn = null;

				// An out-of-range columnIndex, such as -1, is allowed and means no column gets the
				// focus.
				if (columnIndex >= 0 && columnIndex < columns.Count) 
				{
					focusedColumn = columns[columnIndex];
				}

				BeforeStartEditCommandEventArgs e = 
					new BeforeStartEditCommandEventArgs(
					StartEditRowCommandName, 
					row, 
					GetItemByRow(row), 
					focusedColumn);
				OnBeforeStartEditCommand(ref e);
				// A handler may cancel the event. Only when it does not is the row focused, the
				// grid put into edit mode, and the child controls marked for rebuilding.
				if (!e.Cancel) 
				{
					FocusedRow = row;
					SetControlMode(WebCtrl.UI.DataGrid.CustomDataGrid.ControlMode.Edit);
					if (focusedColumn != null) 
					{
						focusedColumnIndex = focusedColumn.Index;
					}
					childControlsCreated = false;
				}
			}
		}
		/// <summary>
		/// Expands all rows of the data grid.
		/// </summary>
		public void ExpandAllRows()
		{
			CheckRowListCreated();
			for (int i = 0; i < rows.Count; i++) 
			{
				rows[i].InternalSetExpanded(true);
				rows[i].SetVisible(true);
			}
			// Every row is visible after expanding, so the visible count equals the total row
			// count.
			visibleCount = rows.Count;
			MakeFocusedVisible();
			childControlsCreated = false;
		}
		/// <summary>
		/// Collapses all rows of the data grid.
		/// </summary>
		public void CollapseAllRows()
		{
			CheckRowListCreated();
			// After collapsing, only level 0 rows stay visible. For example, 3 groups with 10 data
			// rows give visibleCount = 3.
			visibleCount = 0;
			for (int i = 0; i < rows.Count; i++) 
			{
				rows[i].InternalSetExpanded(false);
				if (rows[i].Level == 0) 
				{
					rows[i].SetVisible(true);
					visibleCount ++;
				} 
				else 
				{
					rows[i].SetVisible(false);
				}
			}
			// A hidden focused row passes the focus up to its nearest visible ancestor. A level 0
			// row is always visible, so the walk stops there.
			if (focusedIndex >= 0) 
			{
				int newFocused = focusedIndex;
				while (!rows[newFocused].Visible) 
				{
					newFocused = GetRowParent(newFocused);
				}
				if (newFocused != focusedIndex) 
				{
					FocusedRow = rows[newFocused];
				}
			}
			MakeFocusedVisible();
			childControlsCreated = false;
		}

		/// <summary>
		/// Gets a summary value for the specified SummaryItem.
		/// </summary>
		/// <param name="summaryItem"></param>
		/// <returns>A summary value for the specified SummaryItem.</returns>
		public object GetSummaryValue(SummaryItem summaryItem)
		{
			return SummaryValues[summaryItem];
		}

		/// <summary>
		/// Level 0 rows are gathered once and cached in rootRows. The cache is only built when
		/// rootRows is null.
		/// </summary>
		RowArray GetRootRows()
		{
			CheckRowListCreated();
			if (rootRows == null) 
			{
				rootRows = new RowArray();
				for (int i = 0; i < rows.Count; i++) 
				{
					if (rows[i].Level == 0) 
					{
						rootRows.Add(rows[i]);
					}
				}
			}
			return rootRows;
		}

		/// <summary>
		/// Gets a root rows count of the data grid.
		/// </summary>
		/// <returns></returns>
		public int GetRootRowCount()
		{
			return RootRows.Count;
		}
		/// <summary>
		/// Gets one of the data grid root rows.
		/// </summary>
		/// <param name="index"></param>
		/// <returns>One of the data grid root rows.</returns>
		public Row GetRootRow (int index)
		{
			return RootRows[index];
		}

		/// <summary>
		/// Gets a count of selected rows in the data grid.
		/// </summary>
		/// <returns></returns>
		public int GetSelectedRowCount()
		{
			// In single selection mode the focused row is the selection, so the count is 0 or 1.
			if (BehaviorOptions.EnableMultiSelection) 
			{
				return SelectedRows.Count;
			} 
			else 
			{
				if (FocusedRow == null)
					return 0;
				return 1;
			}
		}
		/// <summary>
		/// Gets a selected row.
		/// </summary>
		/// <param name="index"></param>
		/// <returns>A selected row.</returns>
		public Row GetSelectedRow(int index)
		{
			if (BehaviorOptions.EnableMultiSelection) 
			{
				return SelectedRows[index];
			} 
			else 
			{
				// In single selection mode only index 0 is valid. It returns the focused row, and
				// any other index returns null.
				if (index == 0)
					return FocusedRow;
				else 
					return null;
			}
		}
		/// <summary>
		/// Deselects all rows in the data grid.
		/// </summary>
		public void ClearSelection()
		{
			// The property is read first so the selectedRows field exists before each row's
			// selected flag is cleared and the list is emptied.
			for (int i = 0; i < SelectedRows.Count; i++) 
			{
				selectedRows[i].InternalSetSelected(false);
			}
			selectedRows.Clear();
		}

		/// <summary>
		/// Gets a row by the KeyValue.
		/// </summary>
		/// <param name="level"></param>
		/// <param name="keyValue"></param>
		/// <returns>A row by the KeyValue.</returns>
		public Row GetRowByKeyValue(int level, object keyValue)
		{
			return this.GetRowByKeyValue(level, keyValue, false);
		}

		/// <summary>
		/// Gets a row by the KeyValue.
		/// </summary>
		/// <param name="level"></param>
		/// <param name="keyValue"></param>
		/// <param name="convertToString"></param>
		/// <returns>A row by the KeyValue.</returns>
		public Row GetRowByKeyValue(int level, object keyValue, bool convertToString)
		{
			CheckRowListCreated();
			// A throwaway row holding only a level and a key is used as the search pattern. The
			// search is a linear scan, and the first matching row is returned.
			Row pattern = new Row(null, null, false, EvenOdd.Undefined);
			pattern.SetLevel(level);
			pattern.SetKeyValue(keyValue);
			for (int i = 0; i < rows.Count; i++) 
			{
				Row row = rows[i];
				if (CheckRowsEqual(row, pattern, convertToString)) 
				{
					return row;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets a row by the VisibleIdentifier.
		/// </summary>
		/// <param name="rowIdentifier"></param>
		/// <returns>A row by the VisibleIdentifier.</returns>
		public Row GetRowByVisibleId(string rowIdentifier)
		{
			// A negative index means no row has that visible identifier, and null is returned.
			int rowIndex = FindRowIndexByVisibleID(rowIdentifier);
			if (rowIndex >= 0)
				return rows[rowIndex];
			return null;
		}
	}
}
