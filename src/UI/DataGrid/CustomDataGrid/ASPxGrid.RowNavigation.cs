/*
 * Keeps the grid's flattened row list consistent while the user navigates, expands groups, selects
 * rows, inserts rows and cancels edits. Rows sit in `rows` in tree order: a group row at level L
 * is followed by its descendants at higher levels, and data rows have level GroupColumns.Count, so
 * parents and children are found by scanning levels. Paging is a window of PageSize visible rows
 * that starts at firstVisibleIndex. The Move methods shift that window and focusedIndex together,
 * and read the shift/ctrl flags posted with the request to extend or reset the selection. Grouping
 * changes renumber GroupColumns, re-level the saved expanded, focused and first-visible rows, and
 * mark the row list for rebuilding. Most state changes end by clearing childControlsCreated so the
 * rendered rows are rebuilt.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	#region Documentation
	/// <summary>
	///	<para>自定义DataGrid。</para>
	/// </summary>
	#endregion
	public partial class ASPxGrid : WebControl, IPostBackEventHandler, INamingContainer {

		#region 方法

		#region CorrectRestoredRow

		/// <summary>
		/// Re-levels one saved row after a grouping change. level1 is the old group position and
		/// level2 the new one, and -1 on either side means insert or remove. For an insert at 1
		/// (-1, 1), rows at levels 1 and 2 become 2 and 3. For a move 2→0, a level-2 row becomes 0
		/// and rows at 0 and 1 become 1 and 2. For a move 0→2, a level-0 row becomes 2 and rows at
		/// 1 and 2 become 0 and 1.
		/// </summary>
		private void CorrectRestoredRow(Row row, int level1, int level2) {
			if(level1 == -1) {
				if(row.Level >= level2)
					row.SetLevel(row.Level + 1);
			}
			else if(level2 == -1) {
				if(row.Level >= level1)
					row.SetLevel(row.Level - 1);
			}
			else {
				// The row sitting exactly on the moved level follows the moved column to its new
				// position.
				if(row.Level == level1)
					row.SetLevel(row.Level + level2 - level1);
				else {
					if(level1 > level2) {
						if(row.Level >= level2 && row.Level < level1)
							row.SetLevel(row.Level + 1);
					}
					else {
						if(row.Level > level1 && row.Level <= level2)
							row.SetLevel(row.Level - 1);
					}
				}
			}
		}

		#endregion CorrectRestoredRow

		#region CorrectRestoredRows

		/// <summary>
		/// Applied to every saved row reference so that the restored state still points at the
		/// right levels once the row list is rebuilt with the new grouping.
		/// </summary>
		private void CorrectRestoredRows(int level1, int level2) {
			if(restoredExpandedRows != null)
				for(int i = 0; i < restoredExpandedRows.Count; i++)
					CorrectRestoredRow(restoredExpandedRows[i], level1, level2);
			if(restoredFocusedRow != null)
				CorrectRestoredRow(restoredFocusedRow, level1, level2);
			if(restoredFirstVisible != null)
				CorrectRestoredRow(restoredFirstVisible, level1, level2);
			// Selected rows are not re-leveled. The saved selection is replaced by a single entry
			// holding the saved focused row.
			if(restoredSelectedRows != null) {
				restoredSelectedRows.Clear();
				restoredSelectedRows.Add(restoredFocusedRow);
			}
		}

		#endregion CorrectRestoredRows

		#region Methods

		/// <summary>
		/// Passes isInternalCall false, so with multi-selection enabled the selection is cleared
		/// and only the new first row is selected, whatever modifier flags were posted.
		/// </summary>
		public void MoveFirst() {
			MoveFirst(false);
		}

		/// <summary>
		/// Passes isInternalCall true, so the posted shift/ctrl flags decide whether the selection
		/// is cleared.
		/// </summary>
		public void MovePrev() {
			MovePrev(true);
		}

		public void MoveNext() {
			MoveNext(false);
		}

		public void MovePrevPage() {
			MovePrevPage(false);
		}

		public void MoveNextPage() {
			MoveNextPage(false);
		}

		public void MoveLast() {
			MoveLast(false);
		}

		/// <summary>
		/// Does nothing when the grid is ReadOnly or inserting is not allowed. Listeners of the
		/// before-command event can cancel the insert.
		/// </summary>
		public void NewRow(Row row, bool append) {
			if(!ReadOnly && this.BehaviorOptions.AllowInsert) {
				CheckRowListCreated();
				BeforeRowCommandEventArgs e = new BeforeRowCommandEventArgs(NewRowCommandName, row, GetItemByRow(row));
				OnBeforeNewRowCommand(ref e);
				if(!e.Cancel) {
					// Picks an anchor row: the given row when inserting, the last row when
					// appending, and focusedIndex when neither yields an index.
					int i = -1;
					if(!append) {
						if(row != null)
							i = row.Index;
					}
					else
						i = rows.Count - 1;
					if(i == -1)
						i = focusedIndex;
					if(i >= 0 && i < rows.Count) {
						// Walks forward past group header rows so the anchor is a data row.
						// InternalNewRow copies group values from the ancestors of the focused
						// row, so the anchor decides which group the new row joins.
						while(rows[i].Level < GroupColumns.Count)
							i++;
						int parent = GetRowParent(i);
						// Expands every ancestor so the anchor row and the inserted row end up
						// visible.
						while(parent >= 0) {
							rows[parent].Expand();
							parent = GetRowParent(parent);
						}
						FocusedRow = rows[i];
					}

					Row newRow = InternalNewRow(append);
					if(newRow != null) {
						// Advances a working copy of the window start one visible row at a time
						// until the new row falls on the page. FirstVisibleRow is assigned only if
						// the window really moved.
						int firstVisible = firstVisibleIndex;
						while(newRow.Index > GetLastVisibleIndex(firstVisible))
							firstVisible = GetNextVisibleIndex(firstVisible);
						if(firstVisible != firstVisibleIndex)
							FirstVisibleRow = rows[firstVisible];
						FocusedRow = newRow;
					}
				}
			}
		}

		public void CancelEdit() {
			CheckRowListCreated();
			Row focusedRow = FocusedRow;
			// The command name depends on whether a pending insert/append is being abandoned or a
			// normal edit is being cancelled. Listeners may cancel through the before-event.
			BeforeRowCommandEventArgs e = new BeforeRowCommandEventArgs(
				(ControlMode == ControlMode.Insert || ControlMode == ControlMode.Append) ? CancelNewRowCommandName : CancelEditRowCommandName,
				focusedRow, GetItemByRow(focusedRow));
			OnBeforeCancelCommand(ref e);
			if(!e.Cancel) {
				RowCommandEventArgs _e = new RowCommandEventArgs(
					(ControlMode == ControlMode.Insert || ControlMode == ControlMode.Append) ? CancelNewRowCommandName : CancelEditRowCommandName,
					focusedRow, GetItemByRow(focusedRow), false);
				// Only a row added by NewRow/InternalNewRow is physically removed. Cancelling an
				// edit of an existing row only leaves edit mode.
				if(this.ControlMode == ControlMode.Insert || this.ControlMode == ControlMode.Append) {
					if(focusedRow != null) {
						dataController.RemoveRow(focusedRow.DataControllerRow);
						// Removes the row and any group rows left without children, and returns
						// the index to focus next, or -1 when nothing is left to focus.
						int newFocused = DestroyRowRecursive(focusedIndex, focusedIndex);
						if(newFocused >= 0) {
							FocusedRow = rows[newFocused];
							// Even/odd striping depends on row index, so rows after the removed
							// one need recalculating.
							CorrectEvenOdd(focusedIndex);
						}
						else {
							FirstVisibleRow = null;
							FocusedRow = null;
						}
					}
				}
				OnCancelCommand(_e);
				SetControlMode(ControlMode.Browse);
				// Clearing bound forces a data rebind when the cancel handler asks for one.
				if(_e.RebindingNeeded)
					bound = false;
				childControlsCreated = false;
			}
		}

		#endregion Methods

		#region ChangeRowsVisibility

		/// <summary>
		/// Recomputes Visible for every descendant of row, meaning the contiguous run of following
		/// rows with a greater level. groupWhereRowIsExpanded[k] says whether rows k+1 levels below
		/// row should be shown: it is true only if every ancestor down to that depth is visible and
		/// expanded. Example: row at level 0 expanded, child at level 1 collapsed → entries [true,
		/// false], so the child is shown and its level-2 rows are hidden.
		/// </summary>
		private void ChangeRowsVisibility(Row row, bool keepFocused) {
			int rowIndex = rows.IndexOf(row);
			// The last row cannot have descendants, so there is nothing to recompute.
			if(rowIndex >= 0 && rowIndex < rows.Count - 1) {
				rowIndex++;
				Row currentRow = rows[rowIndex];
				ArrayList groupWhereRowIsExpanded = new ArrayList();
				groupWhereRowIsExpanded.Add(row.Visible && row.Expanded);
				while(currentRow != null && currentRow.Level > row.Level) {
					bool shouldBeVisible = (bool)groupWhereRowIsExpanded[currentRow.Level - row.Level - 1];
					if(currentRow.Visible != shouldBeVisible) {
						currentRow.SetVisible(shouldBeVisible);
						// visibleCount is adjusted only for rows whose visibility really changed,
						// which keeps it equal to the number of visible rows.
						if(currentRow.Visible)
							visibleCount++;
						else
							visibleCount--;
					}
					// The entry for this depth is appended the first time the depth is reached,
					// and overwritten when a later sibling at the same depth is met.
					if(currentRow.Level - row.Level >= groupWhereRowIsExpanded.Count)
						groupWhereRowIsExpanded.Add(currentRow.Visible && currentRow.Expanded);
					else
						groupWhereRowIsExpanded[currentRow.Level - row.Level] = currentRow.Expanded && currentRow.Visible;
					rowIndex++;
					if(rowIndex < rows.Count)
						currentRow = rows[rowIndex];
					else currentRow = null;
				}
				// When keepFocused is false and hiding rows has pulled more rows onto the page,
				// focus that now falls past the page end is moved to the last row on the page.
				if(focusedIndex >= 0) {
					if(keepFocused)
						CorrectVisibleInterval();
					else {
						int lastVisible = GetLastVisibleIndex(firstVisibleIndex);
						if(focusedIndex > lastVisible)
							FocusedRow = rows[lastVisible];
					}
				}
			}
		}

		#endregion ChangeRowsVisibility

		#region SynchronizeRestoredArray

		/// <summary>
		/// Adding does not check for duplicates. Removing deletes only the first entry that
		/// CheckRowsEqual matches.
		/// </summary>
		private void SynchronizeRestoredArray(RowArray restoredArray, Row row, bool include) {
			if(include)
				restoredArray.Add(row);
			else {
				for(int i = 0; i < restoredArray.Count; i++) {
					if(CheckRowsEqual(row, restoredArray[i], false)) {
						restoredArray.RemoveAt(i);
						break;
					}
				}
			}
		}

		#endregion SynchronizeRestoredArray

		#region ExpandGroupRow
		/// <summary>
		/// Call after row.Expanded has changed. Data rows (Level equal to GroupColumns.Count) are
		/// ignored.
		/// </summary>
		internal void ExpandGroupRow(Row row) {
			CheckRowListCreated();
			if(row.Level < GroupColumns.Count) {
				ChangeRowsVisibility(row, false);
				// If collapsing hid the focused row, walks up its parents to the nearest visible
				// ancestor and focuses that.
				int focusedRowParent = focusedIndex;
				while(focusedRowParent >= 0 && !rows[focusedRowParent].Visible)
					focusedRowParent = GetRowParent(focusedRowParent);
				if(restoredExpandedRows == null)
					restoredExpandedRows = new RowArray();
				// Records the new expanded state in the saved list, which CorrectRestoredRows
				// keeps in line with later grouping changes.
				SynchronizeRestoredArray(restoredExpandedRows, row, row.Expanded);
				if(focusedRowParent != focusedIndex)
					FocusedRow = rows[focusedRowParent];
				childControlsCreated = false;
			}
		}

		#endregion ExpandGroupRow

		#region RowSelectedChanged

		/// <summary>
		/// Mirrors the row's Selected flag into the live SelectedRows list and into the saved
		/// selection.
		/// </summary>
		internal void RowSelectedChanged(Row row) {
			if(row.Selected)
				SelectedRows.Add(row);
			else
				SelectedRows.Remove(row);
			if(restoredSelectedRows == null)
				restoredSelectedRows = new RowArray();
			SynchronizeRestoredArray(restoredSelectedRows, row, row.Selected);
			// The selection now comes from code rather than from posted input.
			selectedRestoredFromInput = false;
		}

		#endregion RowSelectedChanged

		#region GetActualVisibleCount

		/// <summary>
		/// Counts the visible rows on a page that starts at currentFirstVisible, capped at
		/// PageSize. The start row always counts as 1. Example: PageSize 3 with the rows after the
		/// start visible, hidden, visible, visible gives 1+1+1 = 3. PageSize 0 means no paging and
		/// returns the total visibleCount.
		/// </summary>
		private int GetActualVisibleCount(int currentFirstVisible) {
			if(PageSize == 0)
				return visibleCount;
			else {
				int result = 1;
				for(int i = currentFirstVisible + 1; i < rows.Count && result < PageSize; i++)
					if(rows[i].Visible)
						result++;
				return result;
			}
		}

		#endregion GetActualVisibleCount

		#region GetLastVisibleIndex

		/// <summary>
		/// Returns the index of the last visible row on a page that starts at currentFirstVisible.
		/// Example: PageSize 3, start 0, rows 1..4 hidden, visible, hidden, visible → 4. When fewer
		/// visible rows remain, it returns the last visible row found, or the start itself.
		/// PageSize 0 returns the last row index.
		/// </summary>
		private int GetLastVisibleIndex(int currentFirstVisible) {
			if(PageSize == 0)
				return rows.Count - 1;
			else {
				int visibleRows = 1;
				int i = currentFirstVisible + 1;
				int result = currentFirstVisible;
				while(i < rows.Count && visibleRows < PageSize) {
					if(rows[i].Visible) {
						result = i;
						visibleRows++;
					}
					i++;
				}
				return result;
			}
		}

		#endregion GetLastVisibleIndex

		#region GetPrevVisibleIndex

		/// <summary>
		/// Scans backward from current-1 for a visible row, and returns -1 when none exists.
		/// Passing rows.Count yields the last visible row of the list, as MoveLast does.
		/// </summary>
		private int GetPrevVisibleIndex(int current) {
			int index = current;
			index--;
			if(index >= 0 && index < rows.Count) {
				Row row = rows[index];
				while(row != null) {
					if(row.Visible)
						return index;
					if(--index >= 0)
						row = rows[index];
					else row = null;
				}
			}
			return -1;
		}

		#endregion GetPrevVisibleIndex

		#region GetNextVisibleIndex

		/// <summary>
		/// Scans forward from current+1 for a visible row. A negative current or no visible row
		/// after it gives -1.
		/// </summary>
		private int GetNextVisibleIndex(int current) {
			int index = current;
			if(index >= 0) {
				if(++index < rows.Count) {
					Row row = rows[index];
					while(row != null) {
						if(row.Visible)
							return index;
						if(++index < rows.Count)
							row = rows[index];
						else row = null;
					}
				}
			}
			return -1;
		}

		#endregion GetNextVisibleIndex

		#region GetRowParent

		/// <summary>
		/// Relies on tree order: the parent is the nearest earlier row with a smaller level.
		/// Example: levels [0,1,2,1] give row 3 the parent 0. Row 0 and out-of-range indexes have
		/// no parent (-1).
		/// </summary>
		private int GetRowParent(int rowIndex) {
			if(rowIndex > 0 && rowIndex < rows.Count) {
				for(int i = rowIndex - 1; i >= 0; i--)
					if(rows[i].Level < rows[rowIndex].Level)
						return i;
			}
			return -1;
		}

		internal Row GetRowParent(Row row) {
			int parentIndex = GetRowParent(row.Index);
			return parentIndex >= 0 ? rows[parentIndex] : null;
		}

		#endregion GetRowParent

		#region GetRowChildren

		/// <summary>
		/// Scans the descendant run after row and keeps only rows exactly one level deeper.
		/// Example: for a level-0 row followed by levels [1,2,1,0], the two level-1 rows are
		/// returned and the scan stops at the next level 0.
		/// </summary>
		internal RowArray GetRowChildren(Row row) {
			RowArray children = new RowArray();
			int rowIndex = row.Index;
			if(rowIndex >= 0)
				for(int i = rowIndex + 1; i < rows.Count && rows[i].Level > row.Level; i++)
					if(rows[i].Level == row.Level + 1)
						children.Add(rows[i]);
			return children;
		}

		#endregion GetRowChildren

		#region SetAutoGenerateColumns

		private void SetAutoGenerateColumns(bool value) {
			if(!value)
				ViewState["AutoGenCol"] = value;
			else
				ViewState["AutoGenCol"] = null;
			if(!value && autoGenColumnsArray != null)
				autoGenColumnsArray.Clear();
		}

		#endregion SetAutoGenerateColumns

		#region GetRowIndexByAbsoluteVisibleIndex

		/// <summary>
		/// Maps a position among all visible rows of the list to a row index, walking from the top.
		/// It returns the first index at which the count of earlier visible rows equals
		/// visibleIndex. Inputs outside 0..visibleCount-1 give -1.
		/// </summary>
		private int GetRowIndexByAbsoluteVisibleIndex(int visibleIndex) {
			if(visibleIndex >= 0 && visibleIndex < visibleCount) {
				int currentVisibleIndex = 0;
				int count = rows.Count;
				for(int i = 0; i < count; i++) {
					if(currentVisibleIndex == visibleIndex)
						return i;
					if(rows[i].Visible)
						currentVisibleIndex++;
				}
			}
			return -1;
		}

		#endregion GetRowIndexByAbsoluteVisibleIndex

		#region GetRowIndexByVisibleIndex

		/// <summary>
		/// Maps a position on the current page to a row index by stepping visibleIndex visible rows
		/// from firstVisibleIndex. The result is clamped to the page's last visible row, so a
		/// position beyond the page returns that row.
		/// </summary>
		private int GetRowIndexByVisibleIndex(int visibleIndex) {
			if(firstVisibleIndex >= 0 && visibleIndex >= 0) {
				int rowIndex = firstVisibleIndex;
				int lastVisible = GetLastVisibleIndex(firstVisibleIndex);
				for(int i = 0; i < visibleIndex && rowIndex < lastVisible; i++)
					rowIndex = GetNextVisibleIndex(rowIndex);
				return rowIndex;
			}
			return -1;
		}

		#endregion GetRowIndexByVisibleIndex

		#region GetAbsoluteVisibleIndexByRowIndex

		/// <summary>
		/// Counts the visible rows in 0..rowIndex and subtracts one. Example: visible, hidden,
		/// visible with rowIndex 2 → 1. A hidden row gets the position of the nearest visible row
		/// before it, and -1 if there is none.
		/// </summary>
		internal int GetAbsoluteVisibleIndexByRowIndex(int rowIndex) {
			int result = -1;
			for(int i = 0; i < rows.Count && i <= rowIndex; i++)
				if(rows[i].Visible)
					result++;
			return result;
		}

		#endregion GetAbsoluteVisibleIndexByRowIndex

		#region GetVisibleIndexByRowIndex

		/// <summary>
		/// Returns the row's position on the current page. It is -1 when the row is hidden, off the
		/// page, or no window is set. MovePrevPage and MoveNextPage use it to keep focus at the
		/// same page position.
		/// </summary>
		internal int GetVisibleIndexByRowIndex(int rowIndex) {
			if(firstVisibleIndex >= 0 && rowIndex >= 0) {
				int currentIndex = firstVisibleIndex;
				int visibleIndex = 0;
				int lastVisible = GetLastVisibleIndex(firstVisibleIndex);
				while(currentIndex >= 0 && currentIndex <= lastVisible) {
					if(currentIndex == rowIndex)
						return visibleIndex;
					currentIndex = GetNextVisibleIndex(currentIndex);
					visibleIndex++;
				}
			}
			return -1;
		}

		#endregion GetVisibleIndexByRowIndex

		#region InternalInsertGroupColumn

		/// <summary>
		/// An index past the end is clamped so the column is appended. Columns from the insertion
		/// point on are renumbered because they moved down one place.
		/// </summary>
		internal void InternallyInsertGroupColumn(int groupIndex, Column column) {
			if(groupIndex > GroupColumns.Count)
				groupIndex = GroupColumns.Count;
			GroupColumns.Insert(groupIndex, column);
			for(int i = groupIndex; i < GroupColumns.Count; i++)
				GroupColumns[i].GroupIndexInternal = i;
			// Saved rows at or below the new level are pushed one level deeper.
			CorrectRestoredRows(-1, groupIndex);
			groupingChanged = true;
			// Forces the row list to be rebuilt with the new grouping. Without AutoSorting, the
			// data is also rebound.
			rowListCreated = false;
			if(!this.BehaviorOptions.AutoSorting)
				bound = false;
		}

		#endregion InternalInsertGroupColumn

		#region InternalMoveGroupColumn

		/// <summary>
		/// The insert uses positions after the removal, so newGroupIndex is a final position. Only
		/// columns between the two indexes change place. Example: moving 0→2 in [A,B,C] gives
		/// [B,C,A], and positions 0..2 are renumbered.
		/// </summary>
		internal void InternallyMoveGroupColumn(int oldGroupIndex, int newGroupIndex) {
			Column col = GroupColumns[oldGroupIndex];
			GroupColumns.RemoveAt(oldGroupIndex);
			GroupColumns.Insert(newGroupIndex, col);
			int minIndex, maxIndex;
			if(oldGroupIndex < newGroupIndex) {
				minIndex = oldGroupIndex;
				maxIndex = newGroupIndex;
			}
			else {
				minIndex = newGroupIndex;
				maxIndex = oldGroupIndex;
			}
			for(int i = minIndex; i <= maxIndex; i++)
				GroupColumns[i].GroupIndexInternal = i;
			CorrectRestoredRows(oldGroupIndex, newGroupIndex);
			groupingChanged = true;
			rowListCreated = false;
			if(!this.BehaviorOptions.AutoSorting)
				bound = false;
		}

		#endregion InternalMoveGroupColumn

		#region AddGroupColumn

		/// <summary>
		/// An out-of-range column index is ignored. Otherwise the column is set as the last
		/// grouping level through its GroupIndex property.
		/// </summary>
		private void AddGroupColumn(int columnIndex) {
			if(columnIndex >= 0 && columnIndex < Columns.Count)
				Columns[columnIndex].GroupIndex = GroupColumns.Count;
		}

		#endregion AddGroupColumn

		#region RemoveGroupColumn

		private void RemoveGroupColumn(int columnIndex) {
			if(columnIndex >= 0 && columnIndex < Columns.Count)
				Columns[columnIndex].GroupIndex = -1;
		}

		#endregion RemoveGroupColumn

		#region InternalRemoveGroupColumn

		/// <summary>
		/// GroupIndex must be read before it is reset. The sorting order is dropped unless the
		/// column also has its own sorting index.
		/// </summary>
		internal void InternallyRemoveGroupColumn(Column column) {
			int groupIndex = column.GroupIndex;
			column.GroupIndexInternal = -1;
			if(column.SortingIndex == -1)
				column.SortingOrder = SortingOrder.None;
			GroupColumns.RemoveAt(groupIndex);
			for(int i = groupIndex; i < GroupColumns.Count; i++)
				GroupColumns[i].GroupIndexInternal = i;
			if(rowListCreated) {
				// When the focused row is a header of the removed level, focus moves: for level 0
				// to the following row, and for deeper levels to its parent header.
				if(focusedIndex >= 0 && rows[focusedIndex].Level == groupIndex) {
					if(groupIndex == 0)
						focusedIndex++;
					else
						focusedIndex = GetRowParent(focusedIndex);
				}
			}
			else if(restoredFocusedRow != null && restoredFocusedRow.Level == groupIndex) {
				// Applies the same idea to the saved focused row before CorrectRestoredRows runs.
				// Example: removing level 0 lifts a level-0 saved row to 1, and the decrement
				// below brings it back to 0. Removing level 2 drops a level-2 saved row to 1,
				// which the decrement then leaves alone.
				if(groupIndex == 0)
					restoredFocusedRow.SetLevel(restoredFocusedRow.Level + 1);
				else
					restoredFocusedRow.SetLevel(restoredFocusedRow.Level - 1);
			}
			CorrectRestoredRows(groupIndex, -1);
			groupingChanged = true;
			rowListCreated = false;
			if(!this.BehaviorOptions.AutoSorting)
				bound = false;
		}

		#endregion InternalRemoveGroupColumn

		#region CorrectEvenOdd

		/// <summary>
		/// Stripes by absolute row index, including hidden rows, from startIndex to the end of the
		/// list.
		/// </summary>
		private void CorrectEvenOdd(int startIndex) {
			for(int i = startIndex; i < rows.Count; i++) {
				rows[i].SetEvenOdd(i % 2 == 0 ? EvenOdd.Even : EvenOdd.Odd);
			}
		}

		#endregion CorrectEvenOdd

		#region SetControlMode

		/// <summary>
		/// Browse is stored as null and other modes are stored as values. Nothing is written when
		/// the mode is unchanged.
		/// </summary>
		private void SetControlMode(ControlMode value) {
			if(ControlMode != value) {
				if(value != ControlMode.Browse)
					ViewState["ControlMode"] = value;
				else
					ViewState["ControlMode"] = null;
			}
		}

		#endregion SetControlMode

		#region InternalNewRow

		/// <summary>
		/// On an empty list the window and focus default to index 0, so the new row lands at
		/// position 0.
		/// </summary>
		internal Row InternalNewRow(bool append) {
			CheckRowListCreated();
			if(firstVisibleIndex == -1)
				firstVisibleIndex = 0;
			if(focusedIndex == -1)
				focusedIndex = 0;
			DataControllerRow newDataRow = dataController.NewRow();
			Row newRow = new Row(this, newDataRow, false, EvenOdd.Undefined);
			// The new row sits at the data level below all group levels. It has no key yet.
			newRow.SetLevel(GroupColumns.Count);
			newRow.SetKeyValue(null);
			newRow.SetVisible(true);
			visibleCount++;
			SetControlMode(!append ? ControlMode.Insert : ControlMode.Append);
			// Copies each ancestor's group value into the new data row. The group row at level L
			// supplies the column GroupColumns[L], so the row belongs to the same groups as the
			// focused row.
			if(focusedIndex >= 0 && focusedIndex < rows.Count) {
				int parent = GetRowParent(focusedIndex);
				while(parent >= 0) {
					newRow.DataControllerRow[GroupColumns[rows[parent].Level].DataControllerColumn.Name] = rows[parent].DataControllerRow[GroupColumns[rows[parent].Level].DataControllerColumn.Name];
					parent = GetRowParent(parent);
				}
			}
			// Inserting places the row before the focused row. Appending places it at the end.
			// Striping is redone from focusedIndex on, which also covers the appended position.
			rows.AddAt(!append || rows.Count <= 0 ? focusedIndex : rows.Count, newRow);
			CorrectEvenOdd(focusedIndex);
			childControlsCreated = false;
			return newRow;
		}

		#endregion InternalNewRow

		#region CreateWritableRow

		/// <summary>
		/// Builds a detached row with no grid or data row that carries only the level and key value
		/// of the source row.
		/// </summary>
		private Row CreateWritableRow(Row row) {
			Row newRow = new Row(null, null, false, EvenOdd.Undefined);
			newRow.SetLevel(row.Level);
			newRow.SetKeyValue(row.KeyValue);
			return newRow;
		}

		#endregion CreateWritableRow

		#region GetItemByRow

		/// <summary>
		/// Ensures the child controls exist, then finds the rendered item whose RowID matches
		/// CreateRowID(row). Returns null when no such item is present or row is null.
		/// </summary>
		private ASPxGridItem GetItemByRow(Row row) {
			if(row != null) {
				CheckControlsCreated(true);
				string rowID = CreateRowID(row);
				for(int i = 0; i < rowsTable.Rows.Count; i++) {
					TableRow rowControl = rowsTable.Rows[i];
					if(rowControl is ASPxGridItem && ((ASPxGridItem)rowControl).RowID == rowID)
						return (ASPxGridItem)rowControl;
				}
			}
			return null;
		}

		#endregion GetItemByRow

		#region MoveFirst

		/// <summary>
		/// Every Move method needs browse mode and a built row list before it touches indexes.
		/// </summary>
		private void MoveFirst(bool isInternalCall) {
			CheckBrowseMode();
			CheckRowListCreated();
			if(rows.Count > 0) {
				Row oldFocusedRow = FocusedRow;
				FirstVisibleRow = rows[0];
				FocusedRow = rows[0];
				if(this.BehaviorOptions.EnableMultiSelection) {
					string shiftPressed = this.Page.Request.Params[RenderID + "ShiftPressed"];
					string ctrlPressed = this.Page.Request.Params[RenderID + "CtrlPressed"];
					// Without modifiers, or for a public call, the selection is reset to the new
					// focused row. Ctrl alone leaves the selection as it was.
					if(!isInternalCall || (shiftPressed != "true" && ctrlPressed != "true"))
						ClearSelection();
					if(!isInternalCall || (shiftPressed != "true" && ctrlPressed != "true"))
						FocusedRow.Selected = true;
					// Shift extends the selection: walks back through visible rows from the old
					// focus to the new one and selects each of them.
					if(isInternalCall && shiftPressed == "true") {
						while(oldFocusedRow != null && oldFocusedRow != FocusedRow) {
							int next = GetPrevVisibleIndex(oldFocusedRow.Index);
							if(next >= 0) {
								oldFocusedRow = rows[next];
								oldFocusedRow.Selected = true;
							}
							else
								oldFocusedRow = null;
						}
					}
				}
			}
			childControlsCreated = false;
		}

		#endregion MoveFirst

		#region MovePrev

		private void MovePrev(bool isInternalCall) {
			CheckBrowseMode();
			CheckRowListCreated();
			// Needs both a window and a focus. A move above the page scrolls the window so the new
			// focus becomes its first row.
			if(firstVisibleIndex >= 0 && focusedIndex >= 0) {
				int newFocusedIndex = GetPrevVisibleIndex(focusedIndex);
				if(newFocusedIndex >= 0) {
					if(newFocusedIndex < firstVisibleIndex)
						FirstVisibleRow = rows[newFocusedIndex];
					FocusedRow = rows[newFocusedIndex];

					if(this.BehaviorOptions.EnableMultiSelection) {
						string shiftPressed = this.Page.Request.Params[RenderID + "ShiftPressed"];
						string ctrlPressed = this.Page.Request.Params[RenderID + "CtrlPressed"];
						// Clears only when no modifier is held. The focused row is selected unless
						// ctrl is held without shift.
						if(!isInternalCall || (ctrlPressed != "true" && shiftPressed != "true"))
							ClearSelection();
						if(!isInternalCall || (ctrlPressed != "true" || shiftPressed == "true"))
							FocusedRow.Selected = true;
					}
				}
				childControlsCreated = false;
			}
		}

		#endregion MovePrev

		#region MoveNext

		private void MoveNext(bool isInternalCall) {
			CheckBrowseMode();
			CheckRowListCreated();
			if(firstVisibleIndex >= 0 && focusedIndex >= 0) {
				int newFocusedIndex = GetNextVisibleIndex(focusedIndex);
				if(newFocusedIndex >= 0) {
					// When the next row falls past the page end, the window advances by one
					// visible row.
					if(newFocusedIndex > GetLastVisibleIndex(firstVisibleIndex)) {
						int newFirstVisibleIndex = GetNextVisibleIndex(firstVisibleIndex);
						if(newFirstVisibleIndex >= 0)
							FirstVisibleRow = rows[newFirstVisibleIndex];
					}
					FocusedRow = rows[newFocusedIndex];

					if(this.BehaviorOptions.EnableMultiSelection) {
						string shiftPressed = this.Page.Request.Params[RenderID + "ShiftPressed"];
						string ctrlPressed = this.Page.Request.Params[RenderID + "CtrlPressed"];
						if(!isInternalCall || (shiftPressed != "true" && ctrlPressed != "true"))
							ClearSelection();
						if(!isInternalCall || (ctrlPressed != "true" || shiftPressed == "true"))
							FocusedRow.Selected = true;
					}
					childControlsCreated = false;
				}
			}
		}

		#endregion MoveNext

		#region MovePrevPage

		/// <summary>
		/// Only acts when the page does not already start at the top.
		/// </summary>
		private void MovePrevPage(bool isInternalCall) {
			CheckBrowseMode();
			CheckRowListCreated();
			if(firstVisibleIndex > 0) {
				int visibleIndexOfFocusedRow = GetVisibleIndexByRowIndex(focusedIndex);
				int rowIndex = firstVisibleIndex;
				int i;
				// Steps the window start back PageSize visible rows, stopping at row 0. With
				// PageSize 0 it walks all the way to the top.
				for(i = 0; (i < PageSize || PageSize == 0) && rowIndex > 0; i++)
					rowIndex = GetPrevVisibleIndex(rowIndex);
				Row oldFocusedRow = FocusedRow;
				if(rowIndex >= 0)
					FirstVisibleRow = rows[rowIndex];
				// Keeps focus at the same page position, clamped to the page. Example: PageSize
				// 10, all rows visible, start 25 and focus 28 (position 3) → start 15 and focus
				// 18. Position 0 or off-page focus goes to the first row of the page.
				if(visibleIndexOfFocusedRow > 0)
					FocusedRow = rows[GetRowIndexByVisibleIndex(visibleIndexOfFocusedRow)];
				else
					FocusedRow = FirstVisibleRow;
				if(this.BehaviorOptions.EnableMultiSelection) {
					string shiftPressed = this.Page.Request.Params[RenderID + "ShiftPressed"];
					string ctrlPressed = this.Page.Request.Params[RenderID + "CtrlPressed"];
					if(!isInternalCall || (shiftPressed != "true" && ctrlPressed != "true"))
						ClearSelection();
					if(!isInternalCall || (shiftPressed != "true" && ctrlPressed != "true"))
						FocusedRow.Selected = true;
					if(isInternalCall && shiftPressed == "true") {
						while(oldFocusedRow != null && oldFocusedRow != FocusedRow) {
							int next = GetPrevVisibleIndex(oldFocusedRow.Index);
							if(next >= 0) {
								oldFocusedRow = rows[next];
								oldFocusedRow.Selected = true;
							}
							else
								oldFocusedRow = null;
						}
					}
				}
				childControlsCreated = false;
			}
		}

		#endregion MovePrevPage

		#region MoveNextPage

		private void MoveNextPage(bool isInternalCall) {
			CheckBrowseMode();
			CheckRowListCreated();
			if(firstVisibleIndex >= 0) {
				if(GetLastVisibleIndex(firstVisibleIndex) < rows.Count) {
					int visibleIndexOfFocusedRow = GetVisibleIndexByRowIndex(focusedIndex);
					int rowIndex = firstVisibleIndex;
					int i;
					// Steps the window start forward PageSize visible rows. If fewer follow,
					// rowIndex ends at -1 and the window stays put. Example: PageSize 10, start 0
					// and focus 3 → start 10 and focus 13.
					for(i = 0; (i < PageSize || PageSize == 0) && rowIndex >= 0; i++)
						rowIndex = GetNextVisibleIndex(rowIndex);
					Row oldFocusedRow = FocusedRow;
					if(rowIndex >= 0)
						FirstVisibleRow = rows[rowIndex];
					if(visibleIndexOfFocusedRow > 0)
						FocusedRow = rows[GetRowIndexByVisibleIndex(visibleIndexOfFocusedRow)];
					else
						FocusedRow = FirstVisibleRow;
					if(this.BehaviorOptions.EnableMultiSelection) {
						string shiftPressed = this.Page.Request.Params[RenderID + "ShiftPressed"];
						string ctrlPressed = this.Page.Request.Params[RenderID + "CtrlPressed"];
						if(!isInternalCall || (shiftPressed != "true" && ctrlPressed != "true"))
							ClearSelection();
						if(!isInternalCall || (shiftPressed != "true" && ctrlPressed != "true"))
							FocusedRow.Selected = true;
						if(isInternalCall && shiftPressed == "true") {
							while(oldFocusedRow != null && oldFocusedRow != FocusedRow) {
								// For shift, selects forward from the old focus until the new
								// focus is reached.
								int next = GetNextVisibleIndex(oldFocusedRow.Index);
								if(next >= 0) {
									oldFocusedRow = rows[next];
									oldFocusedRow.Selected = true;
								}
								else
									oldFocusedRow = null;
							}
						}
					}
					childControlsCreated = false;
				}
			}
		}

		#endregion MoveNextPage

		#region MoveLast

		private void MoveLast(bool isInternalCall) {
			CheckBrowseMode();
			CheckRowListCreated();
			// Passing rows.Count finds the last visible row of the whole list.
			int absolutelyLastVisibleIndex = GetPrevVisibleIndex(rows.Count);
			if(absolutelyLastVisibleIndex >= 0) {
				int rowIndex = absolutelyLastVisibleIndex;
				int i;
				// Places the window so that it ends on that row by stepping back PageSize-1
				// visible rows. Example: PageSize 10 with 25 visible rows → page 15..24.
				for(i = 0; i < PageSize - 1 && rowIndex > 0; i++)
					rowIndex = GetPrevVisibleIndex(rowIndex);
				Row oldFocusedRow = FocusedRow;
				if(rowIndex >= 0)
					FirstVisibleRow = rows[rowIndex];
				childControlsCreated = false;
				FocusedRow = rows[absolutelyLastVisibleIndex];
				if(this.BehaviorOptions.EnableMultiSelection) {
					string shiftPressed = this.Page.Request.Params[RenderID + "ShiftPressed"];
					string ctrlPressed = this.Page.Request.Params[RenderID + "CtrlPressed"];
					if(!isInternalCall || (shiftPressed != "true" && ctrlPressed != "true"))
						ClearSelection();
					if(!isInternalCall || (shiftPressed != "true" && ctrlPressed != "true"))
						FocusedRow.Selected = true;
					if(isInternalCall && shiftPressed == "true") {
						while(oldFocusedRow != null && oldFocusedRow != FocusedRow) {
							int next = GetNextVisibleIndex(oldFocusedRow.Index);
							if(next >= 0) {
								oldFocusedRow = rows[next];
								oldFocusedRow.Selected = true;
							}
							else
								oldFocusedRow = null;
						}
					}
				}
			}
		}

		#endregion MoveLast

		#region MoveTo

		/// <summary>
		/// Handles focusing a specific row. It does not check that the row list is built.
		/// </summary>
		private void MoveTo(Row row) {
			CheckBrowseMode();
			if(row != null) {
				Row oldFocusedRow = FocusedRow;
				FocusedRow = row;
				if(this.BehaviorOptions.EnableMultiSelection) {
					string shiftPressed = this.Page.Request.Params[RenderID + "ShiftPressed"];
					string ctrlPressed = this.Page.Request.Params[RenderID + "CtrlPressed"];
					// Without modifiers the selection is cleared and the clicked row toggled. Ctrl
					// toggles just that row. Shift selects every visible row from the old focus
					// toward the new one, in the direction of the move, keeping the earlier
					// selection.
					if(shiftPressed != "true" && ctrlPressed != "true")
						ClearSelection();
					if(shiftPressed != "true")
						FocusedRow.Selected = !FocusedRow.Selected;
					if(shiftPressed == "true") {
						bool moveDown = oldFocusedRow != null && FocusedRow.Index > oldFocusedRow.Index;
						while(oldFocusedRow != null && oldFocusedRow != FocusedRow) {
							int next = moveDown ? GetNextVisibleIndex(oldFocusedRow.Index) : GetPrevVisibleIndex(oldFocusedRow.Index);
							if(next >= 0) {
								oldFocusedRow = rows[next];
								oldFocusedRow.Selected = true;
							}
							else
								oldFocusedRow = null;
						}
					}
				}
				childControlsCreated = false;
			}
		}

		#endregion MoveTo

		#region IsRowEmpty

		/// <summary>
		/// In tree order a row has children only if the next row is deeper. The last row and
		/// out-of-range indexes count as empty.
		/// </summary>
		private bool IsRowEmpty(int rowIndex) {
			CheckRowListCreated();
			if(rowIndex >= 0 && rowIndex < rows.Count - 1)
				if(rows[rowIndex + 1].Level > rows[rowIndex].Level)
					return false;
			return true;
		}

		#endregion IsRowEmpty

		#region DestroyRowRecursive

		/// <summary>
		/// Removes a row, then recursively removes each parent group left without children, and
		/// returns the adjusted focus index. The parent is found before removal. It always sits
		/// above rowIndex, so removal does not shift it.
		/// </summary>
		private int DestroyRowRecursive(int rowIndex, int currentFocusedIndex) {
			CheckRowListCreated();
			int parent = GetRowParent(rowIndex);
			int newFocusedIndex = currentFocusedIndex;
			// When the removed row holds focus, a visible neighbour is chosen first. Any focus
			// index past the removed row then moves up by one.
			if(newFocusedIndex == rowIndex)
				newFocusedIndex = FindNextFocusedRow(newFocusedIndex);
			if(newFocusedIndex > rowIndex) newFocusedIndex--;
			rows.RemoveAt(rowIndex);
			if(parent >= 0 && IsRowEmpty(parent))
				newFocusedIndex = DestroyRowRecursive(parent, newFocusedIndex);
			return newFocusedIndex;
		}

		#endregion DestroyRowRecursive

		#region FindNextFocusedRow

		/// <summary>
		/// Prefers the next visible row after currentFocusedIndex. If there is none, it scans
		/// backward from the field focusedIndex minus one, and returns -1 when no visible row
		/// exists.
		/// </summary>
		private int FindNextFocusedRow(int currentFocusedIndex) {
			int newFocusedIndex = currentFocusedIndex + 1;
			while(newFocusedIndex < rows.Count && !rows[newFocusedIndex].Visible)
				newFocusedIndex++;
			if(newFocusedIndex >= rows.Count) {
				newFocusedIndex = focusedIndex - 1;
				while(newFocusedIndex >= 0 && !rows[newFocusedIndex].Visible)
					newFocusedIndex--;
			}
			return newFocusedIndex;
		}

		#endregion FindNextFocusedRow

		#endregion 方法
	}
}
