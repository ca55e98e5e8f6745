/*
 * Handles the grid's postbacks: RaisePostBackEvent splits the client's event argument into an
 * action, a source type, an active element and an assist element, then dispatches to sorting,
 * grouping, column moving and resizing, expanding, editing, paging, searching and bar-button
 * actions. Most actions first raise a cancellable event such as a header click, row click, row
 * button or bar button, and run their default behaviour only when the handler leaves Handled
 * false. Many actions call CheckBrowseMode first, so an open edit is posted or discarded before
 * the new action runs. PostChanges reads edited cell text from request fields keyed by RenderID,
 * "~E" and the column index, passes it through validation events into the data controller row and,
 * optionally, the data source, and then returns to browse mode. Helpers turn the client's visible
 * row ids into rows, and SearchRow walks the row list in either direction with optional
 * wrap-around.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using WebCtrl.UI.DataGrid.CustomDataGrid.Design;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	public partial class ASPxGrid : WebControl, IPostBackEventHandler, INamingContainer {
		/// <summary>
		/// Commits the focused row's edit. It runs only in Insert, Append or Edit mode; any other
		/// mode just falls through to browse mode. After a successful post it clears
		/// rowListCreated, so the row list is rebuilt on the next CheckRowListCreated call.
		/// </summary>
		public void PostChanges() {
            // The row list must exist before focusedIndex is checked against rows.Count.
            CheckRowListCreated();

            // With no valid focused row there is nothing to post, but the grid still returns to
            // browse mode.
            if (focusedIndex < 0 || focusedIndex >= rows.Count) {
                SetControlMode(ControlMode.Browse);
                return;
            }
            // internalColumns is read below, so the column set has to be built first.
            if (!columnSetCreated) CreateColumnSet(true);
            Row _focusedRow = FocusedRow;
            ASPxGridItem item = GetItemByRow(_focusedRow);
            // If the row or its rendered item is missing, nothing is posted and control drops
            // through to SetControlMode(Browse).
            if ((_focusedRow != null) && (item != null)) {
                switch (this.ControlMode) {
                    case ControlMode.Insert:
                    case ControlMode.Append:
                        // Copies each posted editor value into the controller row. For a grid
                        // whose RenderID is "G1", column 3 is read from field "G1~E3". A column is
                        // skipped when either the grid column or its controller column is
                        // read-only, and a missing field (null) leaves the stored value unchanged.
                        for (int i = 0; i < internalColumns.Count; i++) {
                            BoundColumn bc = internalColumns[i] as BoundColumn;
                            if (bc != null && !bc.ReadOnly && !bc.DataControllerColumn.ReadOnly) {
                                string requestedValue = this.Page.Request.Params[this.RenderID + "~E" + i.ToString()];
                                if (requestedValue != null) {
                                    ValidateColumnValueEventArgs ve = new ValidateColumnValueEventArgs(item, bc, requestedValue);
                                    // The handler may rewrite ve.Text or cancel; cancelling skips
                                    // only this column, and the other columns are still written.
                                    OnValidateColumnValue(ref ve);
                                    if (!ve.Cancel)
                                        dataController.SetRowValue(_focusedRow.DataControllerRow, bc.DataControllerColumn.Index, bc.GetValueFromDisplayText(ve.Text));
                                }
                            }
                        }
                        // A single cancellable event runs once all values are in the row.
                        // Cancelling returns before SetControlMode, so the grid stays in insert
                        // mode with the typed values kept.
                        BeforeRowCommandEventArgs before = new BeforeRowCommandEventArgs(PostNewRowCommandName, _focusedRow, item);
                        OnBeforeUpdateCommand(ref before);
                        if (!before.Cancel) {
                            // A data source item is created only when automatic source changes are
                            // on and the source is an IList.
                            if (this.BehaviorOptions.AutoDataSourceChanging && dataController.DataSource is IList) {
                                InitializeNewDataSourceItemEventArgs ne = null;
                                // An IBindingList supplies the item through AddNew, and BeginEdit
                                // opens it when it is editable. For other lists the item is null
                                // and the flag is false, so the handler has to supply
                                // NewDataSourceItem.
                                if (dataController.DataSource is IBindingList) {
                                    object newItem = ((IBindingList)dataController.DataSource).AddNew();
                                    if (newItem is IEditableObject)
                                        ((IEditableObject)newItem).BeginEdit();
                                    ne = new InitializeNewDataSourceItemEventArgs(newItem, true);
                                }
                                else ne = new InitializeNewDataSourceItemEventArgs(null, false);
                                OnInitializeNewDataSourceItem(ref ne);
                                // If no item was supplied, the new values stay only in the
                                // controller row.
                                if (ne.NewDataSourceItem != null) {
                                    _focusedRow.DataControllerRow.SetDataSourceItem(ne.NewDataSourceItem);
                                    for (int i = 0; i < internalColumns.Count; i++) {
                                        BoundColumn bc = internalColumns[i] as BoundColumn;
                                        // Only non-null values are copied onto the attached item,
                                        // so columns left empty keep whatever the new item was
                                        // created with.
                                        if (bc != null && !bc.ReadOnly && !bc.DataControllerColumn.ReadOnly && _focusedRow.DataControllerRow[bc.DataControllerColumn.Index] != null) {
                                            object value = _focusedRow.DataControllerRow[bc.DataControllerColumn.Index];
                                            if (value != null)
                                                dataController.SetRowValue(_focusedRow.DataControllerRow.DataSourceItem, bc.DataControllerColumn.Index, value);
                                        }
                                    }
                                    // EndEdit pairs with the BeginEdit above and commits the
                                    // item's changes.
                                    if (ne.NewDataSourceItem is IEditableObject)
                                        ((IEditableObject)ne.NewDataSourceItem).EndEdit();
                                }
                            }
                            // The last argument is the inverse of AutoDataSourceChanging, and the
                            // update handler's RebindingNeeded result is checked afterwards.
                            RowCommandEventArgs e = new RowCommandEventArgs(PostNewRowCommandName, _focusedRow, item, !this.BehaviorOptions.AutoDataSourceChanging);
                            OnUpdateCommand(e);
                            // The handler receives the key field's current value from the row and
                            // may replace it; the result becomes the row's key before
                            // restoredFocusedRow takes a writable copy of the row.
                            GetNewKeyValueEventArgs nr = new GetNewKeyValueEventArgs(_focusedRow.DataControllerRow[keyField.Index]);
                            OnGetNewKeyValue(ref nr);
                            _focusedRow.SetKeyValue(nr.KeyValue);
                            restoredFocusedRow = CreateWritableRow(_focusedRow);
                            // bound is cleared only when the handler asks for rebinding, while
                            // rowListCreated is always cleared.
                            if (e.RebindingNeeded) {
                                bound = false;
                            }
                            rowListCreated = false;
                        }
                        else return;
                        break;
                    case ControlMode.Edit: {
                            // When the focused row could not be resolved, no values are read. The
                            // before-update event is raised with a null row and item and Cancel
                            // already true, and the grid then returns to browse mode.
                            if (cantFindFocusedRow) {
                                before = new BeforeRowCommandEventArgs(PostEditRowCommandName, null, null);
                                before.Cancel = true;
                                OnBeforeUpdateCommand(ref before);
                            } else {
                                // Same read-validate-store loop as in insert mode, writing into
                                // the existing row's controller values.
                                for (int i = 0; i < internalColumns.Count; i++)
                                {
                                    BoundColumn bc = internalColumns[i] as BoundColumn;
                                    if (bc != null && !bc.ReadOnly && !bc.DataControllerColumn.ReadOnly) {
                                        string requestedValue = this.Page.Request.Params[this.RenderID + "~E" + i.ToString()];
                                        if (requestedValue != null) {
                                            ValidateColumnValueEventArgs ne = new ValidateColumnValueEventArgs(item, bc, requestedValue);
                                            OnValidateColumnValue(ref ne);
                                            if (!ne.Cancel)
                                                dataController.SetRowValue(_focusedRow.DataControllerRow, bc.DataControllerColumn.Index, bc.GetValueFromDisplayText(ne.Text));
                                        }
                                    }
                                }
                                // Cancelling here returns while still in edit mode, so the posted
                                // values stay in the controller row.
                                before = new BeforeRowCommandEventArgs(PostEditRowCommandName, _focusedRow, item);
                                OnBeforeUpdateCommand(ref before);
                                if (!before.Cancel) {
                                    RowCommandEventArgs e2 = new RowCommandEventArgs(PostEditRowCommandName, _focusedRow, item, !this.BehaviorOptions.AutoDataSourceChanging);
                                    // Only columns whose ValuesChanged flag is set are written
                                    // back to the existing data source item. ClearValues then
                                    // drops the pending values, which now live in the item.
                                    if (this.BehaviorOptions.AutoDataSourceChanging && _focusedRow.DataControllerRow.DataSourceItem != null) {
                                        for (int i = 0; i < internalColumns.Count; i++) {
                                            BoundColumn bc = internalColumns[i] as BoundColumn;
                                            if (bc != null && !bc.ReadOnly && !bc.DataControllerColumn.ReadOnly && _focusedRow.DataControllerRow.ValuesChanged[bc.DataControllerColumn.Index])
                                                dataController.SetRowValue(_focusedRow.DataControllerRow.DataSourceItem, bc.DataControllerColumn.Index, _focusedRow.DataControllerRow[bc.DataControllerColumn.Index]);
                                        }
                                        _focusedRow.DataControllerRow.ClearValues();
                                    }
                                    OnUpdateCommand(e2);
                                    if (e2.RebindingNeeded) {
                                        bound = false;
                                    }
                                    rowListCreated = false;
                                }
                                else return;
                            }
                            break;
                        }
                }
            }
            // Reached after a successful post, after the unresolved-row edit case, or when the row
            // or item was missing; a cancelled before-update event returns earlier.
            SetControlMode(ControlMode.Browse);
		}
		/// <summary>
		/// Closes any open insert or edit before another action runs: BehaviorOptions.CancelChanges
		/// chooses between discarding and posting. If a handler cancels the post, the mode stays
		/// unchanged and the caller's action still goes ahead.
		/// </summary>
		private void CheckBrowseMode() {
            if (this.ControlMode != ControlMode.Browse) {
                if (this.BehaviorOptions.CancelChanges) CancelEdit();
                else PostChanges();
            }
		}
		/// <summary>
		/// The argument has four colon-separated parts, and a colon inside the active element is
		/// sent doubled. For "MOVETO:RR:0~a::b:0" the "::" becomes "@#", the split gives four
		/// parts, and the active element is restored to "0~a:b". Any other part count sets all four
		/// outputs to null, which makes RaisePostBackEvent ignore the postback.
		/// </summary>
		private void ParseEventArgument(string eventArgument, out string actionID, out string sourceType, out string activeElement, out string assistElement) {
			eventArgument = eventArgument.Replace("::", "@#");
			char[] sep = { ':' };
			string[] arr = eventArgument.Split(sep);
			if (arr.Length == 4) {
                actionID = arr[0];
                sourceType = arr[1];
                activeElement = arr[2].Replace("@#", ":");
                assistElement = arr[3];
			} else {
				actionID = sourceType = activeElement = assistElement = null;
			}
		}
		/// <summary>
		/// Builds a data-less row carrying only a level and a key value, for comparison against the
		/// real rows. An id with four '~' parts reads the level and key from parts 2 and 3, and any
		/// other id reads them from parts 0 and 1. For example, "x~y~1~42" gives level 1 and key
		/// "42", while "0~7" gives level 0 and key "7". The key is kept as a string. An empty id or
		/// a negative level yields null.
		/// </summary>
		private Row EmulateRowByVisibleID(string rowIdentifier) {
			if (rowIdentifier != "") {
				// 摘出必要的信息
				char[] sep = {'~'};
				string[] arr = rowIdentifier.Split(sep);
				int step = (arr.Length == 4)? 2: 0;
				int level = Convert.ToInt32(arr[0 + step]);
				// 模拟Row
				if (level >= 0) {
					Row row = new Row(null, null, false, EvenOdd.Undefined);
					row.SetLevel(level);
					row.SetKeyValue(arr[1 + step]);
					return row;
				}
			}
			return null;
		}
		/// <summary>
		/// Linear scan that returns the index of the first row CheckRowsEqual matches against the
		/// emulated row, or -1 when none matches or the id cannot be emulated.
		/// </summary>
		private int FindRowIndexByVisibleID(string rowIdentifier) {
            CheckRowListCreated();
			Row row = EmulateRowByVisibleID(rowIdentifier);
			if (row != null) {
				for (int i = 0; i < rows.Count; i++) {
					if (CheckRowsEqual(rows[i], row, true))
						return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// Reverses the client's colon doubling, so "a::b" becomes "a:b"; it is applied to the
		/// posted FocusedRow field before row lookup.
		/// </summary>
		private static string ReplaceDblColon(string str) {
			string str2 = str;
			str2 = str2.Replace("::", ":");
			return str2;
		}
		/// <summary>
		/// A negative size is clamped to 0 before the cancellable PageSizeChanging event sees it.
		/// </summary>
		private void SetPageSize(int value) {
			if (value < 0)
                value = 0;
            if (PageSize != value) {
                PageSizeEventArgs e = new PageSizeEventArgs(value);
                OnPageSizeChanging(ref e);
                if (!e.Cancel) {
                    // A size of 12 is not stored: the view state entry is set to null, which
                    // removes it from the StateBag.
                    if (value != 12)
                        ViewState["PageSize"] = value;
                    else
                        ViewState["PageSize"] = null;
                    if (dataController != null && rows != null) { // и не при инициализации
                        // If the focused row lies past the last row shown on the page that starts
                        // at firstVisibleIndex, focus is pulled back onto that last row.
                        int lastDisplayedRowIndex = GetLastVisibleIndex(firstVisibleIndex);
                        if (focusedIndex > lastDisplayedRowIndex)
                            FocusedRow = rows[lastDisplayedRowIndex];
                    }
                    // Any positive page size switches off client-side expanding, while a size of 0
                    // leaves that option as it is.
                    if (value > 0)
                        this.BehaviorOptions.ClientSideExpanding = false;
                }
            }
		}
		/// <summary>
		/// Returns the neighbour of currentRow in the search direction, wrapping to the other end
		/// when cycle is set, or null at the end without cycling. Index * step &lt; test covers
		/// both directions. With 5 rows, searching forward from index 4 tests 4 &lt; 4, so the
		/// result is rows[0] or null. Searching backward from index 0 tests -0 &lt; 0, so the
		/// result is rows[4] or null.
		/// </summary>
		private Row GetNextSearchRow(Row currentRow, Row startRow, bool searchForward, bool cycle) {
			int step = searchForward? 1: -1;
			int test = searchForward? rows.Count - 1: 0;
			int cyclyst = searchForward? 0: rows.Count - 1;
			Row nextRow = null;
			if (currentRow != null) {
				if (currentRow.Index * step < test) {
					nextRow = rows[currentRow.Index + step];
				} else
					if (cycle) {
						nextRow = rows[cyclyst];
					} else
						nextRow = null;
			}
			// Returning null when the walk reaches startRow again (by reference) stops SearchRow's
			// loop after one full lap.
			return ((object)nextRow != (object)startRow)? nextRow: null;
		}
		/// <summary>
		/// In partial mode str1, the row value, must start with str2, the searched text. For
		/// example, "Apple" and "ap" with ignoreCase become "APPLE" and "AP", which is a match. If
		/// either string is null, the method falls back to whole-string equality, where two nulls
		/// compare equal.
		/// </summary>
		private bool CompareStrings(string str1, string str2, bool partial, bool ignoreCase) {
			if (partial && (str1 != null) && (str2 != null)) {
				if (ignoreCase) {
					str1 = str1.ToUpper();
					str2 = str2.ToUpper();
				}
				return str1.StartsWith(str2);
			} else
				return string.Compare(str1, str2, ignoreCase) == 0;
		}
		/// <summary>
		/// Two strings are always compared as text. Otherwise convertToString compares the text
		/// forms, so 42 and "4" match partially because "42" starts with "4". Without conversion
		/// object.Equals applies, and 42 (int) never equals "42".
		/// </summary>
		private bool CheckSearchRowValue(object val1, object val2, bool convertToString, bool partial, bool ignoreCase) {
			if (val1 is string && val2 is string)
				return CompareStrings((string)val1, (string)val2, partial, ignoreCase);
			else
				if (convertToString)
					return CompareStrings(Convert.ToString(val1), Convert.ToString(val2), partial, ignoreCase);
				else
					return object.Equals(val1, val2);
		}
		/// <summary>
		/// Finds the next row whose value in the column matches val, or returns null. Only rows
		/// whose Level equals the number of group columns are tested. The search starts at rows[0]
		/// when restart is set, otherwise at the focused row. The method returns null when there
		/// are no rows, when the column is not a BoundColumn, or when it has no controller column.
		/// </summary>
		public Row SearchRow(Column column, object val, bool convertToString, bool partial, bool ignoreCase, bool searchForward, bool restart, bool findNext, bool cycle) {
			CheckRowListCreated();
			if (rows.Count > 0 && column is BoundColumn && column.DataControllerColumn != null) {
				Row startRow = restart? rows[0]: FocusedRow;
				if (startRow != null) {
					Row searchRow = startRow;
					// findNext steps off the start row before testing, so the start row itself is
					// not tested; without findNext the start row is tested first.
					if (findNext)
						searchRow = GetNextSearchRow(searchRow, startRow, searchForward, cycle);
					int groupColumnCount = groupColumns.Count;
					int colIndex = column.DataControllerColumn.Index;
					// The loop ends at the list's end when not cycling, or on returning to
					// startRow when cycling.
					while (searchRow != null) {
						if (searchRow.Level == groupColumnCount && CheckSearchRowValue(searchRow.DataControllerRow[colIndex], val, convertToString, partial, ignoreCase))
							return searchRow;
						searchRow = GetNextSearchRow(searchRow, startRow, searchForward, cycle);
					}
				}
			}
			return null;
		}
		/// <summary>
		/// "-1" means the focused row, taken from the posted RenderID + "FocusedRow" field after
		/// colon un-doubling. That lookup is skipped, giving null, when cantFindFocusedRow is set.
		/// </summary>
		private Row GetActiveRow(string rowVisibleID) {
            Row row = null;
            if (rowVisibleID != "-1") row = GetRowByVisibleId(rowVisibleID);
            if (rowVisibleID == "-1" && !cantFindFocusedRow) row = GetRowByVisibleId(ReplaceDblColon(this.Page.Request.Params[this.RenderID + "FocusedRow"].ToString()));
            return row;
		}
        /// <summary>
        /// Parses "bar~button" indexes, so "1~3" selects ButtonBars[1].BarItems[3]. Any other part
        /// count yields null.
        /// </summary>
        private BarButton ParseBarButtonID(string barButtonID) {
            char[] sep = { '~' };
            string[] arr = barButtonID.Split(sep);
            if (arr != null && arr.Length == 2) {
                int barIndex = Convert.ToInt32(arr[0]);
                int buttonIndex = Convert.ToInt32(arr[1]);
                return this.ButtonBars[barIndex].BarItems[buttonIndex];
            }
            return null;
        }
		/// <summary>
		/// Entry point for grid postbacks. It proceeds only when the action, active element and
		/// assist element were all parsed, and an unknown action is ignored. Actions that skip
		/// CheckBrowseMode, such as column moves, resizes, deletes and paging buttons, run with any
		/// open edit still open.
		/// </summary>
		public void RaisePostBackEvent(string eventArgument) {
            string actionID, sourceType, activeElement, assistElement;
            ParseEventArgument(eventArgument, out actionID, out sourceType, out activeElement, out assistElement);
            if (actionID != null && activeElement != null && assistElement != null) {
                switch (actionID) {
                    case "SORT": {
                            CheckBrowseMode();
                            // activeElement is the index into columns; sorting also requires
                            // BehaviorOptions.EnableSorting.
                            Column column = columns[Convert.ToInt32(activeElement)];
                            HeaderClickEventArgs e1 = new HeaderClickEventArgs(column);
                            OnHeaderClick(ref e1);
                            if (e1.Handled == false && this.BehaviorOptions.EnableSorting) ChangeSorting(column);
                            break;
                        }
                    case "GROUP": {
                            CheckBrowseMode();
                            // assistElement is the target group position, and -1 appends the
                            // column after the existing group columns.
                            int destGroupIndex = Convert.ToInt32(assistElement);
                            if (destGroupIndex == -1) destGroupIndex = GroupColumns.Count;
                            Column column = columns[Convert.ToInt32(activeElement)];
                            HeaderClickEventArgs e2 = null;
                            // "CH" is a header drag and "GB" a grouping button; each raises its
                            // own event, whose Handled flag decides the outcome.
                            switch (sourceType) {
                                case "CH": {
                                        HeaderDragEndEventArgs hde = new HeaderDragEndEventArgs(column, column.VisibleIndex, destGroupIndex);
                                        OnHeaderDragEnd(ref hde);
                                        e2 = hde;
                                        break;
                                    }
                                case "GB": {
                                        GroupingButtonClickEventArgs gbce = new GroupingButtonClickEventArgs(column, destGroupIndex);
                                        OnGroupingButtonClick(ref gbce);
                                        e2 = gbce;
                                        break;
                                    }
                            }
                            if (e2.Handled == false && this.BehaviorOptions.EnableGrouping) column.GroupIndex = destGroupIndex;
                            break;
                        }
                    case "UNGROUP": {
                            CheckBrowseMode();
                            Column column = columns[Convert.ToInt32(activeElement)];
                            int destOldColumnIndex = Convert.ToInt32(assistElement);
                            // assistElement is the column position to return to, and -1 keeps the
                            // column's current VisibleIndex.
                            if (destOldColumnIndex == -1) destOldColumnIndex = column.VisibleIndex;
                            HeaderClickEventArgs e2 = null;
                            switch (sourceType) {
                                case "CH": {
                                        HeaderDragEndEventArgs hde = new HeaderDragEndEventArgs(column, destOldColumnIndex, -1);
                                        OnHeaderDragEnd(ref hde);
                                        e2 = hde;
                                        break;
                                    }
                                case "GB": {
                                        GroupingButtonClickEventArgs gbce = new GroupingButtonClickEventArgs(column, -1);
                                        OnGroupingButtonClick(ref gbce);
                                        e2 = gbce;
                                        break;
                                    }
                            }
                            // Moving and ungrouping are gated separately, so with grouping
                            // disabled the column can still be moved but stays grouped.
                            if (e2.Handled == false) {
                                if (this.BehaviorOptions.EnableColumnMoving)
                                    column.VisibleIndex = destOldColumnIndex;
                                if (this.BehaviorOptions.EnableGrouping)
                                    RemoveGroupColumn(column);
                            }
                            break;
                        }
                    case "MOVECOLUMN": {
                            Column column = columns[Convert.ToInt32(activeElement)];
                            int destOldColumnIndex = Convert.ToInt32(assistElement);
                            // Raised as a header drag with group index -1, meaning a plain reorder
                            // rather than a grouping change.
                            HeaderDragEndEventArgs e2 = new HeaderDragEndEventArgs(column, destOldColumnIndex, -1);
                            OnHeaderDragEnd(ref e2);
                            if (e2.Handled == false && this.BehaviorOptions.EnableColumnMoving) column.VisibleIndex = destOldColumnIndex;
                            break;
                        }
                    case "RESIZECOLUMN": {
                            Column column = columns[Convert.ToInt32(activeElement)];
                            // Only pixel widths are resized. assistElement is a signed pixel
                            // delta: width 100 with delta -70 gives 30, which is raised to a
                            // MinWidth of 50.
                            if (column != null && column.Width.Type == UnitType.Pixel) {
                                int width = (int)column.Width.Value + Convert.ToInt32(assistElement);
                                if (width < column.MinWidth) width = column.MinWidth;
                                column.Width = Unit.Pixel(width);
                            }
                            break;
                        }
                    case "EXPAND": {
                            CheckBrowseMode();
                            Row row = GetRowByVisibleId(activeElement);
                            RowClickEventArgs e1 = new RowClickEventArgs(row);
                            // "RR" is a row double-click and "EB" the expand button. A null row is
                            // never toggled.
                            switch (sourceType) {
                                case "RR": OnRowDblClick(ref e1); break;
                                case "EB": OnExpandButtonClick(ref e1); break;
                            }
                            if (e1.Handled == false && row != null) row.Expanded = !row.Expanded;
                            break;
                        }
                    case "DELETE": {
                            ControlElementEventArgs e1 = null;
                            // Delete does not call CheckBrowseMode; the target row comes from
                            // GetActiveRow, so "-1" means the focused row.
                            Row row = GetActiveRow(activeElement);
                            switch (sourceType) {
                                case "RB": {
                                        RowButtonClickEventArgs rbce = new RowButtonClickEventArgs(row, RowButton.Delete);
                                        OnRowButtonClick(ref rbce);
                                        e1 = rbce;
                                        break;
                                    }
                                case "BB": {
                                        BarButton barButton = ParseBarButtonID(assistElement);
                                        BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                                        OnBarButtonClick(ref bbce);
                                        e1 = bbce;
                                        break;
                                    }
                            }
                            if (e1.Handled == false) DeleteRow(row);
                            break;
                        }
                    case "STARTEDIT": {
                            CheckBrowseMode();
                            ControlElementEventArgs e1 = null;
                            Row row = GetActiveRow(activeElement);
                            switch (sourceType) {
                                case "RR": {
                                        RowClickEventArgs rce = new RowClickEventArgs(row);
                                        OnRowDblClick(ref rce);
                                        e1 = rce;
                                        break;
                                    }
                                case "RB": {
                                        RowButtonClickEventArgs rbce = new RowButtonClickEventArgs(row, RowButton.Edit);
                                        OnRowButtonClick(ref rbce);
                                        e1 = rbce;
                                        break;
                                    }
                                case "BB": {
                                        BarButton barButton = ParseBarButtonID(assistElement);
                                        BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                                        OnBarButtonClick(ref bbce);
                                        e1 = bbce;
                                        break;
                                    }
                            }
                            if (e1.Handled == false) {
                                int colIndex = 0;
                                // Only a row double-click carries the clicked column index in
                                // assistElement; every other source starts editing at column 0.
                                if (sourceType == "RR" && assistElement != "") colIndex = Convert.ToInt32(assistElement);
                                StartEdit(row, colIndex);
                            }
                            break;
                        }
                    case "INSERT": {
                            CheckBrowseMode();
                            ControlElementEventArgs e1 = null;
                            Row row = GetActiveRow(activeElement);
                            switch (sourceType) {
                                case "RB": {
                                        RowButtonClickEventArgs rbce = new RowButtonClickEventArgs(row, RowButton.Insert);
                                        OnRowButtonClick(ref rbce);
                                        e1 = rbce;
                                        break;
                                    }
                                case "BB": {
                                        BarButton barButton = ParseBarButtonID(assistElement);
                                        BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                                        OnBarButtonClick(ref bbce);
                                        e1 = bbce;
                                        break;
                                    }
                            }
                            // NewRow's second argument is false for insert and true for append,
                            // which are otherwise handled the same way.
                            if (e1.Handled == false) NewRow(row, false);
                            break;
                        }
                    case "APPEND": {
                            CheckBrowseMode();
                            ControlElementEventArgs e1 = null;
                            Row row = GetActiveRow(activeElement);
                            switch (sourceType) {
                                case "RB": {
                                        RowButtonClickEventArgs rbce = new RowButtonClickEventArgs(row, RowButton.Append);
                                        OnRowButtonClick(ref rbce);
                                        e1 = rbce;
                                        break;
                                    }
                                case "BB": {
                                        BarButton barButton = ParseBarButtonID(assistElement);
                                        BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                                        OnBarButtonClick(ref bbce);
                                        e1 = bbce;
                                        break;
                                    }
                            }
                            if (e1.Handled == false) NewRow(row, true);
                            break;
                        }
                    case "POSTEDIT": {
                            ControlElementEventArgs e1 = null;
                            // No CheckBrowseMode here, since this action closes the edit itself.
                            // For a row button the row is the posted focused row, and it is null
                            // when that row could not be resolved.
                            switch (sourceType) {
                                case "RB": {
                                        Row row = null;
                                        if (cantFindFocusedRow == false) row = GetRowByVisibleId(ReplaceDblColon(this.Page.Request.Params[this.RenderID + "FocusedRow"].ToString()));
                                        RowButtonClickEventArgs rbce = new RowButtonClickEventArgs(row, RowButton.Ok);
                                        OnRowButtonClick(ref rbce);
                                        e1 = rbce;
                                        break;
                                    }
                                case "BB": {
                                        BarButton barButton = ParseBarButtonID(assistElement);
                                        BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                                        OnBarButtonClick(ref bbce);
                                        e1 = bbce;
                                        break;
                                    }
                            }
                            if (e1.Handled == false) PostChanges();
                            break;
                        }
                    case "CANCELEDIT": {
                            ControlElementEventArgs e1 = null;
                            switch (sourceType) {
                                case "RB": {
                                        Row row = null;
                                        if (cantFindFocusedRow == false) row = GetRowByVisibleId(ReplaceDblColon(this.Page.Request.Params[this.RenderID + "FocusedRow"].ToString()));
                                        RowButtonClickEventArgs rbce = new RowButtonClickEventArgs(row, RowButton.Cancel);
                                        OnRowButtonClick(ref rbce);
                                        e1 = rbce;
                                        break;
                                    }
                                case "BB": {
                                        BarButton barButton = ParseBarButtonID(assistElement);
                                        BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                                        OnBarButtonClick(ref bbce);
                                        e1 = bbce;
                                        break;
                                    }
                            }
                            // Cancelling goes through the same Handled check as posting, so a
                            // handler can keep the edit open.
                            if (e1.Handled == false) CancelEdit();
                            break;
                        }
                    // Each navigation action raises only the bar-button event and, unless it is
                    // handled, calls its move method with true.
                    case "FIRST": {
                            BarButton barButton = ParseBarButtonID(assistElement);
                            BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                            OnBarButtonClick(ref bbce);
                            if (bbce.Handled == false) MoveFirst(true);
                            break;
                        }
                    case "PREVPAGE": {
                            BarButton barButton = ParseBarButtonID(assistElement);
                            BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                            OnBarButtonClick(ref bbce);
                            if (bbce.Handled == false) MovePrevPage(true);
                            break;
                        }
                    case "PREV": {
                            BarButton barButton = ParseBarButtonID(assistElement);
                            BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                            OnBarButtonClick(ref bbce);
                            if (bbce.Handled == false) MovePrev(true);
                            break;
                        }
                    case "NEXT": {
                            BarButton barButton = ParseBarButtonID(assistElement);
                            BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                            OnBarButtonClick(ref bbce);
                            if (bbce.Handled == false) MoveNext(true);
                            break;
                        }
                    case "NEXTPAGE": {
                            BarButton barButton = ParseBarButtonID(assistElement);
                            BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                            OnBarButtonClick(ref bbce);
                            if (bbce.Handled == false) MoveNextPage(true);
                            break;
                        }
                    case "LAST": {
                            BarButton barButton = ParseBarButtonID(assistElement);
                            BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                            OnBarButtonClick(ref bbce);
                            if (bbce.Handled == false) MoveLast(true);
                            break;
                        }
                    case "MOVETO": {
                            CheckBrowseMode();
                            ControlElementEventArgs e1 = null;
                            // "RR" is a plain row click and "RB" the row indicator button; an
                            // unresolved id passes a null row to the event and to MoveTo.
                            Row row = GetRowByVisibleId(activeElement);
                            switch (sourceType) {
                                case "RR": {
                                        RowClickEventArgs rce = new RowClickEventArgs(row);
                                        OnRowClick(ref rce);
                                        e1 = rce;
                                        break;
                                    }
                                case "RB": {
                                        RowButtonClickEventArgs rbce = new RowButtonClickEventArgs(row, RowButton.Indicator);
                                        OnRowButtonClick(ref rbce);
                                        e1 = rbce;
                                        break;
                                    }
                            }
                            if (e1.Handled == false) MoveTo(row);
                            break;
                        }
                    case "CHANGEPAGESIZE": {
                            CheckBrowseMode();
                            BarButton barButton = ParseBarButtonID(assistElement);
                            BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                            OnBarButtonClick(ref bbce);
                            if (bbce.Handled == false) {
                                // activeElement holds the new size and negative sizes are ignored.
                                // The size goes through the PageSize property, and
                                // childControlsCreated is then cleared.
                                int newPageSize = Convert.ToInt32(activeElement);
                                if (newPageSize >= 0) {
                                    PageSize = newPageSize;
                                    if (childControlsCreated) {
                                        childControlsCreated = false;
                                    }
                                }
                            }
                            break;
                        }
                    case "GOTOPAGE": {
                            if (activeElement != null && activeElement != "") {
                                // activeElement is a 1-based page number, so "3" becomes index 2.
                                // SelectPagerIndex is assigned before the range check, so "0" sets
                                // it to -1 while the current page stays unchanged.
                                int newPageIndex = Convert.ToInt32(activeElement) - 1;
                                SelectPagerIndex = newPageIndex;
                                if (newPageIndex >= 0) {
                                     ControlElementEventArgs e1 = null;
                                     switch (sourceType) {
                                        // A page-index button passes the target index to the
                                        // handler through PageIndexButtonClickEventArgs.
                                        case "PI": {
                                            BarButton barButton = ParseBarButtonID(assistElement);
                                            BarButtonClickEventArgs bbce = new PageIndexButtonClickEventArgs(barButton, newPageIndex);
                                            OnBarButtonClick(ref bbce);
                                            e1 = bbce;
                                            break;
                                        }
                                        case "BB": {
                                            BarButton barButton = ParseBarButtonID(assistElement);
                                            BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                                            OnBarButtonClick(ref bbce);
                                            e1 = bbce;
                                            break;
                                        }
                                    }
                                    if (e1.Handled == false) CurrentPageIndex = newPageIndex;
                                }
                            }
                            break;
                        }
                    case "REFRESH": {
                            CheckBrowseMode();
                            BarButton barButton = ParseBarButtonID(assistElement);
                            BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                            OnBarButtonClick(ref bbce);
                            if (bbce.Handled == false) {
                                // Clearing both flags makes the row list and the child controls be
                                // built again.
                                rowListCreated = false;
                                childControlsCreated = false;
                            }
                            break;
                        }
                    case "SEARCH": {
                            // activeElement is the column index and assistElement the typed text;
                            // both are kept in searchColumn and searchString.
                            searchColumn = Convert.ToInt32(activeElement);
                            Column column = columns[searchColumn];
                            searchString = assistElement;
                            if (searchString != null && searchString != "") {
                                // Continuing a search requires KeepSearching, the same column as
                                // before, and new text that extends the previous text.
                                bool doCycling = this.SearchOptions.KeepSearching && restoredSearchString != null && restoredSearchColumn == searchColumn && searchString.StartsWith(restoredSearchString);
                                // Matching is always a text prefix test. When continuing, the
                                // search never restarts from the first row. It steps past the
                                // focused row only when the text is unchanged: repeating "ab"
                                // finds the next match, while typing "abc" after "ab" retests the
                                // focused row first.
                                Row searchRow = SearchRow(column, searchString, true, true, this.SearchOptions.IgnoreCase, this.SearchOptions.SearchForward, this.SearchOptions.StartFromFirst && !doCycling, doCycling && searchString == restoredSearchString, this.SearchOptions.CycleSearching);
                                AfterSearchEventArgs ase = new AfterSearchEventArgs(searchRow);
                                OnAfterSearch(ref ase);
                                // AfterSearch is raised even when nothing matched, but focus moves
                                // only on a match.
                                if (searchRow != null) FocusedRow = searchRow;
                            }
                            break;
                        }
                    case "CUSTOM": {
                            // A custom button gets only the bar-button event and has no built-in
                            // action.
                            BarButton barButton = ParseBarButtonID(assistElement);
                            BarButtonClickEventArgs bbce = new BarButtonClickEventArgs(barButton);
                            OnBarButtonClick(ref bbce);
                            break;
                        }
                }
            }
		}
		/// <summary>
		/// Setting GroupIndex to the current group count places the column after the existing group
		/// columns; a null column is ignored.
		/// </summary>
		public void AddGroupColumn(Column column) {
			if (column != null) column.GroupIndex = GroupColumns.Count;
		}
		/// <summary>
		/// A GroupIndex of -1 takes the column out of grouping; a null column is ignored.
		/// </summary>
		public void RemoveGroupColumn(Column column) {
			if (column != null) column.GroupIndex = -1;
		}
		public int GetGroupCount() {
			return GroupColumns.Count;
		}
	}
}
