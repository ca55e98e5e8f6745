/*
 * Tracks the grid's first visible row and focused row, recomputes group and total summaries, and
 * keeps the button bars and status bar in step with the grid's own option properties. The row
 * setters raise a cancellable changing event, then store both the row's index and a writable copy
 * of the row. After the row list is rebuilt, CheckRestored uses that copy to find the same row
 * again by level and key. Summaries run in a fixed order: InitializeSummary, then CalcRowSummary
 * once per row, then the Complete methods. Bar synchronization runs in both directions, and the
 * shared inBarsSynchronization flag makes any nested call return without doing anything.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebCtrl.UI.DataGrid.CustomDataGrid.Design;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
    public partial class ASPxGrid : WebControl, IPostBackEventHandler, INamingContainer {
        /// <summary>
        /// Moves the start of the visible window to the given row. A row that is not in the current
        /// row list counts as null. With PageSize 0 the window is always pinned to the first row.
        /// </summary>
        private void SetFirstVisibleRow(Row value) {
            CheckRowListCreated();
            if ((value != null) && (rows.IndexOf(value) < 0))
                value = null;
            if ((PageSize == 0) && (rows.Count > 0))
                value = rows[0];
            // Runs only when the target is a different row, or when the list is empty but a stale
            // index is still set. In the second case the state is cleared.
            if ((value != null) && (value != FirstVisibleRow) || ((rows.Count == 0) && (firstVisibleIndex >= 0))) {
                RowEventArgs args = new RowEventArgs(value);
                // Handlers receive the arguments by reference and can set Cancel. A cancelled
                // change leaves the index, the restore copy and the focus untouched.
                OnFirstVisibleRowChanging(ref args);
                if (!args.Cancel) {
                    if (value != null) {
                        firstVisibleIndex = value.Index;
                        // This copy outlives the row list, so CheckRowFirstVisible can find the
                        // same row again after the rows are rebuilt.
                        restoredFirstVisible = CreateWritableRow(value);
                        if (focusedIndex >= 0) {
                            // Focus that falls outside the new window is pulled to its first row.
                            // Example: first visible 10, last visible 19, focused 5, so focus
                            // moves to row 10.
                            if (focusedIndex < firstVisibleIndex || focusedIndex > GetLastVisibleIndex(firstVisibleIndex))
                                FocusedRow = FirstVisibleRow;
                        }
                        MakeFocusedVisible();
                    }
                    else {
                        // Clearing the window also clears the focus.
                        firstVisibleIndex = -1;
                        restoredFirstVisible = null;
                        FocusedRow = null;
                    }
                    // Marks the child controls for rebuilding so the next render shows the new
                    // window.
                    childControlsCreated = false;
                }
            }
        }

        /// <summary>
        /// Returns null when focusedIndex is -1 or is past the end of a row list that has since
        /// shrunk.
        /// </summary>
        private Row GetFocusedRow() {
            CheckRowListCreated();
            if ((focusedIndex >= 0) && (focusedIndex < rows.Count))
                return rows[focusedIndex];
            else
                return null;
        }

        /// <summary>
        /// Moves the focus to the given row. A row that is not in the current list counts as null.
        /// Without multi-selection, the selection follows the focus.
        /// </summary>
        private void SetFocusedRow(Row value) {
            CheckRowListCreated();
            if ((value != null) && (rows.IndexOf(value) < 0))
                value = null;
            // Also runs when the list is empty but focusedIndex still holds a stale value, so that
            // the value gets cleared.
            if (value != FocusedRow || ((rows.Count == 0) && (focusedIndex != -1))) {
                RowEventArgs args = new RowEventArgs(value);
                OnFocusedRowChanging(ref args);
                if (!args.Cancel) {
                    // FocusedRow still refers to the old row here, because focusedIndex changes
                    // only below. Deselecting it first keeps a single selected row in
                    // single-selection mode.
                    if (!BehaviorOptions.EnableMultiSelection && FocusedRow != null)
                        FocusedRow.InternalSetSelected(false);
                    if (value != null) {
                        focusedIndex = value.Index;
                        // Kept so that CheckRowFocused can match the row again after the row list
                        // is rebuilt.
                        restoredFocusedRow = CreateWritableRow(value);
                        // focusedIndex already points at the new row, so this selects the row that
                        // was just focused.
                        if (!BehaviorOptions.EnableMultiSelection)
                            FocusedRow.InternalSetSelected(true);
                        // Expands the new row's ancestors and scrolls the window so that the row
                        // can be seen.
                        MakeFocusedVisible();
                    }
                    else {
                        focusedIndex = -1;
                        restoredFocusedRow = null;
                        // With no focused row, the visible window is reset as well.
                        FirstVisibleRow = null;
                    }
                    childControlsCreated = false;
                }
            }
        }

        /// <summary>
        /// True when a row with the same level and key appears in the restored expanded list. The
        /// loop stops at the first match.
        /// </summary>
        private bool IsRowExpanded(Row row) {
            if (restoredExpandedRows != null) {
                for (int i = 0; i < restoredExpandedRows.Count; i++) {
                    // With client-side expanding the rows come from the posted input, keyed by
                    // strings, as the selected rows do.
                    if (CheckRowsEqual(row, restoredExpandedRows[i], IsClientSideExpanding()))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear scan of the restored selection. When the selection came from posted input, keys
        /// are compared as strings, because the posted values are text.
        /// </summary>
        private bool IsRowSelected(Row row) {
            if (restoredSelectedRows != null) {
                for (int i = 0; i < restoredSelectedRows.Count; i++) {
                    if (CheckRowsEqual(row, restoredSelectedRows[i], selectedRestoredFromInput))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Turns every form of non-breaking space into a plain space: the character form that
        /// depends on the browser, then the literal "&amp;nbsp;" entity text.
        /// </summary>
        private string ReplaceNbsp(string str) {
            string tempString = str;
            // Netscape 4 gets a different character replaced than other browsers. Everything else
            // replaces U+00A0.
            if (Browser.browserType == BrowserType.Netscape4)
                tempString = tempString.Replace('?', ' ');
            else
                tempString = tempString.Replace('\u00A0', ' ');
            tempString = tempString.Replace("&nbsp;", " ");
            return tempString;
        }

        /// <summary>
        /// Records index as the first visible row when this row matches the saved copy. Keys are
        /// compared as raw objects here, never as strings.
        /// </summary>
        private void CheckRowFirstVisible(Row row, int index) {
            if ((restoredFirstVisible != null) && (CheckRowsEqual(row, restoredFirstVisible, false))) {
                firstVisibleIndex = index;
            }
        }

        /// <summary>
        /// Records index as the focused row on a match. String comparison is used when the focus
        /// came from posted input. In single-selection mode the row is also marked selected, which
        /// restores the link between focus and selection.
        /// </summary>
        private void CheckRowFocused(Row row, int index) {
            if ((restoredFocusedRow != null) && (CheckRowsEqual(row, restoredFocusedRow, focusedRestoredFromInput))) {
                focusedIndex = index;
                if (!BehaviorOptions.EnableMultiSelection)
                    row.InternalSetSelected(true);
            }
        }

        /// <summary>
        /// Checks one row against the saved first-visible and focused rows. Each index is searched
        /// for only while it is still -1, so the first matching row wins. The first-visible search
        /// is skipped when PageSize is 0, since SetFirstVisibleRow pins that case to row 0.
        /// </summary>
        private void CheckRestored(Row row, int index) {
            if ((firstVisibleIndex == -1) && (PageSize != 0))
                CheckRowFirstVisible(row, index);
            if (focusedIndex == -1)
                CheckRowFocused(row, index);
        }

        /// <summary>
        /// Rows are equal when they have the same level and equal keys. Example: keys 5 and "5"
        /// match in string mode but not through Object.Equals. In string mode, any exception from
        /// the comparison, such as a null key, is swallowed and the result is false.
        /// </summary>
        private bool CheckRowsEqual(Row row1, Row row2, bool convertToString) {
            if (convertToString) {
                try {
                    if (row2.Level == row1.Level && (row1.KeyValue.ToString() == row2.KeyValue.ToString()))
                        return true;
                }
                catch {
                }
            }
            else if ((row2.Level == row1.Level) && Object.Equals(row1.KeyValue, row2.KeyValue))
                return true;
            return false;
        }

        /// <summary>
        /// Resets the state for a new summary pass. Group items are only checked for validity here,
        /// while total items also get fresh storage. At design time the validity checks are
        /// skipped.
        /// </summary>
        private void InitializeSummary() {
            if (GroupSummary.ActiveCount > 0) {
                for (int i = 0; i < GroupSummary.Count; i++) {
                    SummaryItem item = GroupSummary[i];
                    if ((item.SummaryType != SummaryItemType.None) && !DesignTime)
                        item.CheckValid();
                }
            }
            // Cleared on every call, even when no total items remain active, so values from an
            // earlier pass do not linger.
            if (summaryValues != null)
                summaryValues.Clear();
            if (summaryCalculationStarted != null)
                summaryCalculationStarted.Clear();
            summaryCount = 0;
            if (TotalSummary.ActiveCount > 0) {
                if (summaryValues == null)
                    summaryValues = new Hashtable();
                if (summaryCalculationStarted == null)
                    summaryCalculationStarted = new Hashtable();
                // Each active total item starts with a null running value and a false started
                // flag. Hashtable.Add throws if the same item instance appears twice in
                // TotalSummary.
                for (int i = 0; i < TotalSummary.Count; i++) {
                    SummaryItem item = TotalSummary[i];
                    if (item != null && item.SummaryType != SummaryItemType.None) {
                        if (!DesignTime)
                            item.CheckValid();
                        summaryValues.Add(item, null);
                        summaryCalculationStarted.Add(item, false);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one data row into the running summaries. parentRows holds rowCount group ancestors,
        /// and each of them accumulates the row's field value for every valid group item. Each
        /// total item accumulates the value once as well.
        /// </summary>
        private void CalcRowSummary(Row row, Row[] parentRows, int rowCount) {
            if (GroupSummary.ActiveCount > 0 && rowCount > 0) {
                for (int i = 0; i < rowCount; i++) {
                    Row parentRow = parentRows[i];
                    for (int j = 0; j < GroupSummary.Count; j++) {
                        if ((GroupSummary[j].SummaryType != SummaryItemType.None) && GroupSummary[j].Valid) {
                            // A Custom item lets the OnCustomSummary handler compute the new
                            // running value from the previous one and the row's value. The started
                            // flag is not set on this path.
                            if (GroupSummary[j].SummaryType == SummaryItemType.Custom) {
                                CustomSummaryEventArgs e = new CustomSummaryEventArgs(GroupSummary[j], row, parentRow.SummaryValues[j], row.DataControllerRow[GroupSummary[j].ExtFieldName]);
                                OnCustomSummary(ref e);
                                parentRow.SummaryValues[j] = e.TotalValue;
                            }
                            else {
                                // The last argument is true only for the first value that reaches
                                // this parent and item, so ProcessValue can begin from the row's
                                // value instead of combining with the previous one.
                                parentRow.SummaryValues[j] = GroupSummary[j].ProcessValue(parentRow.SummaryValues[j], row.DataControllerRow[GroupSummary[j].ExtFieldName], !((bool)parentRow.SummaryCalculationStarted[j]));
                                parentRow.SummaryCalculationStarted[j] = true;
                            }
                        }
                    }
                    // Counted once per parent, whether or not any item applied. Example: a row two
                    // group levels deep, with rowCount 2, raises both parents' counts by 1.
                    parentRow.SummaryCount++;
                }
            }
            if (TotalSummary.ActiveCount > 0) {
                for (int i = 0; i < TotalSummary.Count; i++) {
                    if (TotalSummary[i] != null && TotalSummary[i].SummaryType != SummaryItemType.None && TotalSummary[i].Valid) {
                        if (TotalSummary[i].SummaryType == SummaryItemType.Custom) {
                            CustomSummaryEventArgs e = new CustomSummaryEventArgs(TotalSummary[i], row, SummaryValues[TotalSummary[i]], row.DataControllerRow[TotalSummary[i].ExtFieldName]);
                            OnCustomSummary(ref e);
                            SummaryValues[TotalSummary[i]] = e.TotalValue;
                        }
                        else {
                            // The same first-value rule as for group items, tracked by the
                            // grid-wide started table.
                            SummaryValues[TotalSummary[i]] = TotalSummary[i].ProcessValue(SummaryValues[TotalSummary[i]], row.DataControllerRow[TotalSummary[i].ExtFieldName], !((bool)summaryCalculationStarted[TotalSummary[i]]));
                            summaryCalculationStarted[TotalSummary[i]] = true;
                        }
                    }
                }
                // The grid-wide row count, later handed to CompleteTotalSummary.
                SummaryCount++;
            }
        }

        /// <summary>
        /// Finalizes one group row after all of its rows have passed through CalcRowSummary.
        /// CompleteSummary receives the accumulated value and the row count, and then
        /// OnCompleteSummary may replace the result.
        /// </summary>
        private void CompleteGroupRowSummary(Row row) {
            if (GroupSummary.ActiveCount > 0) {
                for (int i = 0; i < GroupSummary.Count; i++) {
                    if ((GroupSummary[i].SummaryType != SummaryItemType.None) && GroupSummary[i].Valid) {
                        row.SummaryValues[i] = GroupSummary[i].CompleteSummary(row.SummaryValues[i], row.SummaryCount);
                        CompleteSummaryEventArgs e = new CompleteSummaryEventArgs(GroupSummary[i], row, row.SummaryValues[i], row.SummaryCount);
                        OnCompleteSummary(ref e);
                        row.SummaryValues[i] = e.SummaryValue;
                    }
                }
            }
        }

        /// <summary>
        /// Finalizes the total summaries once every row has been processed. For totals, the event
        /// is given the grid itself instead of a row.
        /// </summary>
        private void CompleteTotalSummary() {
            if (TotalSummary.ActiveCount > 0) {
                for (int i = 0; i < TotalSummary.Count; i++) {
                    if (TotalSummary[i] != null && TotalSummary[i].SummaryType != SummaryItemType.None && TotalSummary[i].Valid) {
                        SummaryValues[TotalSummary[i]] = TotalSummary[i].CompleteSummary(SummaryValues[TotalSummary[i]], SummaryCount);
                        CompleteSummaryEventArgs e = new CompleteSummaryEventArgs(TotalSummary[i], this, SummaryValues[TotalSummary[i]], SummaryCount);
                        OnCompleteSummary(ref e);
                        SummaryValues[TotalSummary[i]] = e.SummaryValue;
                    }
                }
            }
        }

        public int RetrieveColumns(ProcessExistingColumns processExistingColumns) {
            if (AutoGenerateColumns)
                throw new HttpException("如果AutoGenerateColumns属性为true时不能改变列集合。");
            if (Columns.Count > 0) {
                if (processExistingColumns == ProcessExistingColumns.Cancel)
                    return 0;
                if (processExistingColumns == ProcessExistingColumns.Remove) {
                    Columns.Clear();
                }
            }
            // Binds first when needed, because the data controller is where the field list comes
            // from.
            if (!bound)
                InternalDataBind();
            return RetrieveColumns(false);
        }

        /// <summary>
        /// Creates one BoundColumn for each field whose type is bindable. Fields of other types are
        /// skipped and not counted. Returns 0 when there is no data controller.
        /// </summary>
        private int RetrieveColumns(bool autoGenerate) {
            int columnsCreated = 0;
            if (dataController != null) {
                for (int i = 0; i < dataController.Columns.Count; i++) {
                    if (DataController.IsBindableType(dataController.Columns[i].DataType)) {
                        BoundColumn column = new BoundColumn();
                        // Once tracking has started, the new column tracks its view state too, so
                        // later changes to it are saved.
                        if (IsTrackingViewState)
                            ((IStateManager)column).TrackViewState();
                        column.DataField = dataController.Columns[i].Name;
                        column.HeaderText = dataController.Columns[i].Caption;
                        column.AutoGenerated = autoGenerate;
                        if (autoGenerate) {
                            column.SetOwnerCore(this);
                            autoGenColumnsArray.Add(column);
                        }
                        else
                            Columns.Add(column);
                        columnsCreated++;
                    }
                }
                childControlsCreated = false;
            }
            return columnsCreated;
        }

        //
        // On some changes...
        //
        internal void ResetControlsCreated() {
            childControlsCreated = false;
        }

        /// <summary>
        /// Pushes changed options into derived state, then marks the controls for rebuilding.
        /// </summary>
        internal void OnOptionsChanged() {
            if (BehaviorOptions.SynchronizeWidth) {
                CalcWidth();
                CalcHeight();
            }
            // Client-side expanding turns paging off. PageSize 0 keeps every row on one page.
            if (BehaviorOptions.ClientSideExpanding)
                PageSize = 0;
            // Default style properties are initialized or removed only when the flag and the
            // current state disagree, so repeated calls change nothing.
            if (LayoutOptions.InitializeDefStylesProps && !defStylesPropsInitialized)
                InitializeDefStylesProps();
            if (!LayoutOptions.InitializeDefStylesProps && defStylesPropsInitialized)
                UninitializeDefStylesProps();
            SyncGridToStyle();
            SyncGridToButtonBars();
            SyncGridToStatusBars();
            // A preview field can only be resolved against a row list that already exists.
            if (AppearanceOptions.ShowPreview && rowListCreated)
                ResolvePreviewField();
            childControlsCreated = false;
        }

        internal void OnSerialPropertiesChanged() {
            childControlsCreated = false;
        }

        /// <summary>
        /// True when the bar holds a section of the given type.
        /// </summary>
        private bool SyncStatusBarSectionToGrid(StatusBar bar, StatusBarSectionType sectionType) {
            for (int i = 0; i < bar.BarItems.Count; i++) {
                if (bar.BarItems[i].StatusBarSectionType == sectionType)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the regular status bar's layout into the grid's properties. If several bars are
        /// regular, the last one wins. When none is present, the status bar is turned off.
        /// </summary>
        internal void SyncStatusBarsToGrid() {
            if (!inBarsSynchronization && barsInitialized) {
                inBarsSynchronization = true;
                StatusBar regularBar = null;
                for (int i = 0; i < StatusBars.Count; i++) {
                    StatusBar bar = StatusBars[i];
                    if (bar.StatusBarType == StatusBarType.Regular)
                        regularBar = bar;
                }
                if (regularBar != null) {
                    AppearanceOptions.ShowStatusBar = true;
                    statusBarStyle = regularBar.StyleInternal;
                    StatusBarHeight = regularBar.Height;
                    StatusBarSections.Status = SyncStatusBarSectionToGrid(regularBar, StatusBarSectionType.Status);
                    StatusBarSections.PageIndex = SyncStatusBarSectionToGrid(regularBar, StatusBarSectionType.PageIndex);
                    StatusBarSections.VisibleInterval = SyncStatusBarSectionToGrid(regularBar, StatusBarSectionType.VisibleInterval);
                    StatusBarSections.PageCount = SyncStatusBarSectionToGrid(regularBar, StatusBarSectionType.PageCount);
                    StatusBarSections.TotalVisible = SyncStatusBarSectionToGrid(regularBar, StatusBarSectionType.TotalVisible);
                    StatusBarSections.TotalRows = SyncStatusBarSectionToGrid(regularBar, StatusBarSectionType.TotalRows);
                    StatusBarSections.RecordCount = SyncStatusBarSectionToGrid(regularBar, StatusBarSectionType.RecordCount);
                }
                else {
                    AppearanceOptions.ShowStatusBar = false;
                }
                inBarsSynchronization = false;
            }
        }

        /// <summary>
        /// With KeepRegularBarItemsOrder set, an item is inserted before the first item whose type
        /// ranks higher in the enum. Example: types ranked 1 and 4 with 2 inserted gives position
        /// 1. Otherwise, and when nothing ranks higher, the item is appended.
        /// </summary>
        private int GetStatusBarSectionPos(StatusBar bar, StatusBarSectionType sectionType) {
            if (BehaviorOptions.KeepRegularBarItemsOrder) {
                for (int i = 0; i < bar.BarItems.Count; i++) {
                    if (bar.BarItems[i].StatusBarSectionType > sectionType)
                        return i;
                }
            }
            return bar.BarItems.Count;
        }

        /// <summary>
        /// Adds a missing section when visible and removes an existing one when not. A section
        /// already present stays where it is.
        /// </summary>
        private void SyncGridToStatusBarSection(StatusBar bar, StatusBarSectionType sectionType, bool visible) {
            StatusBarSection item = null;
            for (int i = 0; i < bar.BarItems.Count; i++) {
                if (bar.BarItems[i].StatusBarSectionType == sectionType) {
                    item = bar.BarItems[i];
                    break;
                }
            }
            if (visible) {
                if (item == null)
                    bar.BarItems.AddAt(GetStatusBarSectionPos(bar, sectionType), new StatusBarSection(sectionType));
            }
            else {
                if (item != null)
                    bar.BarItems.Remove(item);
            }
        }

        /// <summary>
        /// The reverse of SyncStatusBarsToGrid. A regular bar is created when the status bar is
        /// shown and removed when it is hidden, and then each section is added or removed to match
        /// its flag.
        /// </summary>
        private void SyncGridToStatusBars() {
            if (!inBarsSynchronization && barsInitialized) {
                inBarsSynchronization = true;
                StatusBar regularBar = null;
                for (int i = 0; i < StatusBars.Count; i++) {
                    StatusBar bar = StatusBars[i];
                    if (bar.StatusBarType == StatusBarType.Regular)
                        regularBar = bar;
                }
                if (AppearanceOptions.ShowStatusBar) {
                    if (regularBar == null) {
                        regularBar = new StatusBar(StatusBarType.Regular);
                        StatusBars.Add(regularBar);
                    }
                    regularBar.StyleInternal = statusBarStyle;
                    regularBar.Height = StatusBarHeight;
                    SyncGridToStatusBarSection(regularBar, StatusBarSectionType.Status, StatusBarSections.Status);
                    SyncGridToStatusBarSection(regularBar, StatusBarSectionType.PageIndex, StatusBarSections.PageIndex);
                    SyncGridToStatusBarSection(regularBar, StatusBarSectionType.VisibleInterval, StatusBarSections.VisibleInterval);
                    SyncGridToStatusBarSection(regularBar, StatusBarSectionType.PageCount, StatusBarSections.PageCount);
                    SyncGridToStatusBarSection(regularBar, StatusBarSectionType.TotalVisible, StatusBarSections.TotalVisible);
                    SyncGridToStatusBarSection(regularBar, StatusBarSectionType.TotalRows, StatusBarSections.TotalRows);
                    SyncGridToStatusBarSection(regularBar, StatusBarSectionType.RecordCount, StatusBarSections.RecordCount);
                }
                else {
                    if (regularBar != null)
                        StatusBars.Remove(regularBar);
                }
                inBarsSynchronization = false;
            }
        }

        /// <summary>
        /// True when the bar holds a button of the given type.
        /// </summary>
        private bool SyncBarButtonToGrid(ButtonBar bar, BarButtonType buttonType) {
            for (int i = 0; i < bar.BarItems.Count; i++) {
                if (bar.BarItems[i].BarButtonType == buttonType)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the navigator and pager bars into the grid's properties and button flags. A
        /// missing bar turns off the matching Show option. When several bars share a type, the last
        /// one wins.
        /// </summary>
        internal void SyncButtonBarsToGrid() {
            if (!inBarsSynchronization && barsInitialized) {
                inBarsSynchronization = true;
                ButtonBar navigatorBar = null;
                ButtonBar pagerBar = null;
                for (int i = 0; i < ButtonBars.Count; i++) {
                    ButtonBar bar = ButtonBars[i];
                    if (bar.ButtonBarType == ButtonBarType.Navigator)
                        navigatorBar = bar;
                    if (bar.ButtonBarType == ButtonBarType.Pager)
                        pagerBar = bar;
                }
                if (navigatorBar != null) {
                    AppearanceOptions.ShowNavigator = true;
                    NavigatorBtnBackColor = navigatorBar.BtnBackColor;
                    NavigatorPosition = navigatorBar.VerticalPosition;
                    NavigatorBtnHeight = navigatorBar.BtnHeight;
                    NavigatorBtnWidth = navigatorBar.BtnWidth;
                    NavigatorIndent = navigatorBar.VerticalIndent;
                    NavigatorButtons.MoveFirst = SyncBarButtonToGrid(navigatorBar, BarButtonType.MoveFirst);
                    NavigatorButtons.MovePrevPage = SyncBarButtonToGrid(navigatorBar, BarButtonType.MovePrevPage);
                    NavigatorButtons.MovePrev = SyncBarButtonToGrid(navigatorBar, BarButtonType.MovePrev);
                    NavigatorButtons.ChangePageSize = SyncBarButtonToGrid(navigatorBar, BarButtonType.ChangePageSize);
                    NavigatorButtons.MoveNext = SyncBarButtonToGrid(navigatorBar, BarButtonType.MoveNext);
                    NavigatorButtons.MoveNextPage = SyncBarButtonToGrid(navigatorBar, BarButtonType.MoveNextPage);
                    NavigatorButtons.MoveLast = SyncBarButtonToGrid(navigatorBar, BarButtonType.MoveLast);
                    NavigatorButtons.GoToPage = SyncBarButtonToGrid(navigatorBar, BarButtonType.GoToPage);
                    NavigatorButtons.SelectPage = SyncBarButtonToGrid(navigatorBar, BarButtonType.SelectPage);
                    NavigatorButtons.InsertRow = SyncBarButtonToGrid(navigatorBar, BarButtonType.InsertRow);
                    NavigatorButtons.AppendRow = SyncBarButtonToGrid(navigatorBar, BarButtonType.AppendRow);
                    NavigatorButtons.EditRow = SyncBarButtonToGrid(navigatorBar, BarButtonType.EditRow);
                    NavigatorButtons.DeleteRow = SyncBarButtonToGrid(navigatorBar, BarButtonType.DeleteRow);
                    NavigatorButtons.Refresh = SyncBarButtonToGrid(navigatorBar, BarButtonType.Refresh);
                    NavigatorButtons.Ok = SyncBarButtonToGrid(navigatorBar, BarButtonType.Ok);
                    NavigatorButtons.Cancel = SyncBarButtonToGrid(navigatorBar, BarButtonType.Cancel);
                }
                else {
                    AppearanceOptions.ShowNavigator = false;
                }
                if (pagerBar != null) {
                    AppearanceOptions.ShowPager = true;
                    pagerStyle = pagerBar.StyleInternal;
                    PagerBtnBackColor = pagerBar.BtnBackColor;
                    PagerPosition = pagerBar.VerticalPosition;
                    PagerHorizontalPosition = pagerBar.HorizontalPosition;
                    PagerBtnHeight = pagerBar.BtnHeight;
                    PagerBtnWidth = pagerBar.BtnWidth;
                    PagerIndent = pagerBar.VerticalIndent;
                    PagerButtons.MovePrevPage = SyncBarButtonToGrid(pagerBar, BarButtonType.MovePrevPage);
                    PagerButtons.MoveNextPage = SyncBarButtonToGrid(pagerBar, BarButtonType.MoveNextPage);
                    PagerButtons.PageIndexes = SyncBarButtonToGrid(pagerBar, BarButtonType.PageIndexes);
                    PagerButtons.GoToPage = SyncBarButtonToGrid(pagerBar, BarButtonType.GoToPage);
                    PagerButtons.SelectPage = SyncBarButtonToGrid(pagerBar, BarButtonType.SelectPage);
                }
                else {
                    AppearanceOptions.ShowPager = false;
                }
                inBarsSynchronization = false;
            }
        }

        /// <summary>
        /// An empty CSS class on the options leaves the group panel's class unchanged.
        /// </summary>
        internal void SyncGridToStyle() {
            if (CssClassOptions != null && CssClassOptions.GroupPanelCssClass != "")
                GroupPanelStyle.CssClass = CssClassOptions.GroupPanelCssClass;
        }

        /// <summary>
        /// Same ordering rule as GetStatusBarSectionPos, applied to button types.
        /// </summary>
        private int GetBarButtonPos(ButtonBar bar, BarButtonType buttonType) {
            if (BehaviorOptions.KeepRegularBarItemsOrder) {
                for (int i = 0; i < bar.BarItems.Count; i++) {
                    if (bar.BarItems[i].BarButtonType > buttonType)
                        return i;
                }
            }
            return bar.BarItems.Count;
        }

        /// <summary>
        /// Adds a missing button when visible and removes an existing one when not. A button
        /// already present keeps its position.
        /// </summary>
        private void SyncGridToBarButton(ButtonBar bar, BarButtonType buttonType, bool visible) {
            BarButton item = null;
            for (int i = 0; i < bar.BarItems.Count; i++) {
                if (bar.BarItems[i].BarButtonType == buttonType) {
                    item = bar.BarItems[i];
                    break;
                }
            }
            if (visible) {
                if (item == null)
                    bar.BarItems.AddAt(GetBarButtonPos(bar, buttonType), new BarButton(buttonType));
            }
            else {
                if (item != null)
                    bar.BarItems.Remove(item);
            }
        }

        /// <summary>
        /// The reverse of SyncButtonBarsToGrid. A navigator or pager bar is created or removed to
        /// match its Show option, and then each button is added or removed to match its flag.
        /// </summary>
        private void SyncGridToButtonBars() {
            if (!inBarsSynchronization && barsInitialized) {
                inBarsSynchronization = true;
                ButtonBar navigatorBar = null;
                ButtonBar pagerBar = null;
                for (int i = 0; i < ButtonBars.Count; i++) {
                    ButtonBar bar = ButtonBars[i];
                    if (bar.ButtonBarType == ButtonBarType.Navigator)
                        navigatorBar = bar;
                    if (bar.ButtonBarType == ButtonBarType.Pager)
                        pagerBar = bar;
                }
                if (AppearanceOptions.ShowNavigator) {
                    if (navigatorBar == null) {
                        navigatorBar = new ButtonBar(ButtonBarType.Navigator);
                        ButtonBars.Add(navigatorBar);
                    }
                    navigatorBar.BtnBackColor = NavigatorBtnBackColor;
                    navigatorBar.VerticalPosition = NavigatorPosition;
                    navigatorBar.BtnHeight = NavigatorBtnHeight;
                    navigatorBar.BtnWidth = NavigatorBtnWidth;
                    navigatorBar.VerticalIndent = NavigatorIndent;
                    SyncGridToBarButton(navigatorBar, BarButtonType.MoveFirst, NavigatorButtons.MoveFirst);
                    SyncGridToBarButton(navigatorBar, BarButtonType.MovePrevPage, NavigatorButtons.MovePrevPage);
                    SyncGridToBarButton(navigatorBar, BarButtonType.MovePrev, NavigatorButtons.MovePrev);
                    SyncGridToBarButton(navigatorBar, BarButtonType.ChangePageSize, NavigatorButtons.ChangePageSize);
                    SyncGridToBarButton(navigatorBar, BarButtonType.MoveNext, NavigatorButtons.MoveNext);
                    SyncGridToBarButton(navigatorBar, BarButtonType.MoveNextPage, NavigatorButtons.MoveNextPage);
                    SyncGridToBarButton(navigatorBar, BarButtonType.MoveLast, NavigatorButtons.MoveLast);
                    SyncGridToBarButton(navigatorBar, BarButtonType.GoToPage, NavigatorButtons.GoToPage);
                    SyncGridToBarButton(navigatorBar, BarButtonType.SelectPage, NavigatorButtons.SelectPage);
                    SyncGridToBarButton(navigatorBar, BarButtonType.InsertRow, NavigatorButtons.InsertRow);
                    SyncGridToBarButton(navigatorBar, BarButtonType.AppendRow, NavigatorButtons.AppendRow);
                    SyncGridToBarButton(navigatorBar, BarButtonType.EditRow, NavigatorButtons.EditRow);
                    SyncGridToBarButton(navigatorBar, BarButtonType.DeleteRow, NavigatorButtons.DeleteRow);
                    SyncGridToBarButton(navigatorBar, BarButtonType.Refresh, NavigatorButtons.Refresh);
                    SyncGridToBarButton(navigatorBar, BarButtonType.Ok, NavigatorButtons.Ok);
                    SyncGridToBarButton(navigatorBar, BarButtonType.Cancel, NavigatorButtons.Cancel);
                }
                else {
                    if (navigatorBar != null)
                        ButtonBars.Remove(navigatorBar);
                }
                if (AppearanceOptions.ShowPager) {
                    if (pagerBar == null) {
                        pagerBar = new ButtonBar(ButtonBarType.Pager);
                        ButtonBars.Add(pagerBar);
                    }
                    pagerBar.StyleInternal = pagerStyle;
                    pagerBar.BtnBackColor = PagerBtnBackColor;
                    pagerBar.VerticalPosition = PagerPosition;
                    pagerBar.HorizontalPosition = PagerHorizontalPosition;
                    pagerBar.BtnHeight = PagerBtnHeight;
                    pagerBar.BtnWidth = PagerBtnWidth;
                    pagerBar.VerticalIndent = PagerIndent;
                    SyncGridToBarButton(pagerBar, BarButtonType.MovePrevPage, PagerButtons.MovePrevPage);
                    SyncGridToBarButton(pagerBar, BarButtonType.MoveNextPage, PagerButtons.MoveNextPage);
                    SyncGridToBarButton(pagerBar, BarButtonType.PageIndexes, PagerButtons.PageIndexes);
                    SyncGridToBarButton(pagerBar, BarButtonType.GoToPage, PagerButtons.GoToPage);
                    SyncGridToBarButton(pagerBar, BarButtonType.SelectPage, PagerButtons.SelectPage);
                }
                else {
                    if (pagerBar != null)
                        ButtonBars.Remove(pagerBar);
                }
                inBarsSynchronization = false;
            }
        }

        /// <summary>
        /// Reads both kinds of bars back into the grid. The height is recalculated because the set
        /// of bars affects it.
        /// </summary>
        public void OnBarsChanged() {
            SyncButtonBarsToGrid();
            SyncStatusBarsToGrid();
            childControlsCreated = false;
            CalcHeight();
        }

        public void OnColumnsChanged() {
            childControlsCreated = false;
        }

        /// <summary>
        /// Both the row list and the controls are marked for rebuilding.
        /// </summary>
        public void OnSummaryChanged() {
            rowListCreated = false;
            childControlsCreated = false;
        }

        internal int GetColumnIndex(Column column) {
            return Columns.IndexOf(column);
        }

        internal void DataChanged() {
        }

        //
        // Manipulation with the VisibleColumns collection...
        //
        internal void InternallyInsertVisibleColumn(int visibleIndex, Column column) {
            // An index past the end is clamped so the column is appended. Every column from the
            // insertion point on gets its stored visible index renumbered.
            if (visibleIndex > VisibleColumns.Count)
                visibleIndex = VisibleColumns.Count;
            VisibleColumns.Insert(visibleIndex, column);
            for (int i = visibleIndex; i < VisibleColumns.Count; i++) {
                Column tempCol = VisibleColumns[i];
                tempCol.VisibleIndexInternal = i;
            }
            childControlsCreated = false;
        }

        /// <summary>
        /// Only the columns between the two positions shift, so only that range is renumbered.
        /// Example: moving 4 to 1 shifts the columns at 1..3 to 2..4, and the loop renumbers 1..4.
        /// </summary>
        internal void InternallyMoveVisibleColumn(int oldVisibleIndex, int newVisibleIndex) {
            Column movedColumn = VisibleColumns[oldVisibleIndex];
            VisibleColumns.RemoveAt(oldVisibleIndex);
            VisibleColumns.Insert(newVisibleIndex, movedColumn);
            int min, max;
            if (oldVisibleIndex < newVisibleIndex) {
                min = oldVisibleIndex;
                max = newVisibleIndex;
            }
            else {
                min = newVisibleIndex;
                max = oldVisibleIndex;
            }
            for (int i = min; i <= max; i++) {
                Column tempCol = VisibleColumns[i];
                tempCol.VisibleIndexInternal = i;
            }
            childControlsCreated = false;
        }

        internal void InternallyRemoveVisibleColumn(Column column) {
            // Read before removal, because removal is what changes the positions after it.
            int visibleIndex = column.VisibleIndex;
            VisibleColumns.Remove(column);
            // -1 marks the column as no longer visible.
            column.VisibleIndexInternal = -1;
            for (int i = visibleIndex; i < VisibleColumns.Count; i++) {
                Column tempCol = VisibleColumns[i];
                tempCol.VisibleIndexInternal = i;
            }
            childControlsCreated = false;
        }

        /// <summary>
        /// Works out the clicked column's next sort order from modifier-key flags posted under the
        /// control's RenderID.
        /// </summary>
        private void ChangeSorting(Column column) {
            bool enableMultiSort = BehaviorOptions.EnableMultiSorting;
            SortingOrder newSortOrder = column.GetNewSortingOrder();
            object ctrl = Page.Request.Params[RenderID + "CtrlPressed"];
            // With multi-sorting on, a Ctrl-click clears this column's sorting.
            if (enableMultiSort && (ctrl != null) && ((ctrl as string) == "true"))
                newSortOrder = SortingOrder.None;
            if (newSortOrder != column.SortingOrder) {
                object shift = Page.Request.Params[RenderID + "ShiftPressed"];
                // A plain click, or any click without multi-sorting, makes this column the only
                // sort. Other sorted columns are cleared, except grouped ones. A grouped column
                // that is clicked leaves the other columns alone.
                if (!enableMultiSort || (((shift == null) || ((shift as string) == "false")) && ((ctrl == null) || ((ctrl as string) == "false")))) {
                    if (column.GroupIndex == -1) {
                        for (int i = 0; i < Columns.Count; i++) {
                            if (Columns[i] != column && Columns[i].GroupIndex == -1 && Columns[i].SortingOrder != SortingOrder.None)
                                Columns[i].SortingOrder = SortingOrder.None;
                        }
                    }
                }
                column.SortingOrder = newSortOrder;
            }
        }

        //
        // Manipulation with the SortedColumns collection...
        //
        internal void InternallyInsertSortedColumn(int sortingIndex, Column column) {
            // Renumbers sorting indexes from the insertion point. The row list is rebuilt. Without
            // AutoSorting the data is marked unbound, so it is bound again.
            SortedColumns.Insert(sortingIndex, column);
            for (int i = sortingIndex; i < SortedColumns.Count; i++) {
                Column tempCol = SortedColumns[i];
                tempCol.SortingIndexInternal = i;
            }
            rowListCreated = false;
            if (!BehaviorOptions.AutoSorting)
                bound = false;
        }

        /// <summary>
        /// Same range-limited renumbering as InternallyMoveVisibleColumn, followed by the same
        /// rebuild and rebind marks.
        /// </summary>
        internal void InternallyMoveSortedColumn(int oldSortingIndex, int newSortingIndex) {
            Column movedColumn = SortedColumns[oldSortingIndex];
            SortedColumns.RemoveAt(oldSortingIndex);
            SortedColumns.Insert(newSortingIndex, movedColumn);
            int min, max;
            if (oldSortingIndex < newSortingIndex) {
                min = oldSortingIndex;
                max = newSortingIndex;
            }
            else {
                min = newSortingIndex;
                max = oldSortingIndex;
            }
            for (int i = min; i <= max; i++) {
                Column tempCol = SortedColumns[i];
                tempCol.SortingIndexInternal = i;
            }
            rowListCreated = false;
            if (!BehaviorOptions.AutoSorting)
                bound = false;
        }

        internal void InternallyRemoveSortedColumn(Column column) {
            // Captured before removal. The column gets -1 and the ones after it are renumbered.
            int sortingIndex = column.SortingIndex;
            SortedColumns.Remove(column);
            column.SortingIndexInternal = -1;
            for (int i = sortingIndex; i < SortedColumns.Count; i++) {
                Column tempCol = SortedColumns[i];
                tempCol.SortingIndexInternal = i;
            }
            rowListCreated = false;
            if (!BehaviorOptions.AutoSorting)
                bound = false;
        }

        //
        // Internal methods...
        //
        private void CorrectVisibleInterval() {
            // Focus above the window moves the window so that it starts at the focused row.
            if (focusedIndex < firstVisibleIndex)
                FirstVisibleRow = FocusedRow;
            int tempFirstVisible = firstVisibleIndex;
            // Focus below the window advances the start one visible row at a time until the
            // focused row is covered, or until no next row exists. Example: window 0..9 with focus
            // 12 and every row visible, so the start becomes 3.
            while (focusedIndex > GetLastVisibleIndex(tempFirstVisible) && tempFirstVisible >= 0) {
                tempFirstVisible = GetNextVisibleIndex(tempFirstVisible);
            }
            if (tempFirstVisible != firstVisibleIndex && tempFirstVisible >= 0)
                FirstVisibleRow = rows[tempFirstVisible];
        }

        /// <summary>
        /// Expands each ancestor of the row up to the top level. It then passes the top-most
        /// ancestor, or the row itself when it has none, to ChangeRowsVisibility.
        /// </summary>
        private void ExpandRowParents(int rowIndex) {
            int tempIndex = GetRowParent(rowIndex);
            int tempFindex = rowIndex;
            while (tempIndex >= 0) {
                rows[tempIndex].InternalSetExpanded(true);
                tempFindex = tempIndex;
                tempIndex = GetRowParent(tempIndex);
            }
            if ((tempFindex >= 0) && (tempFindex < rows.Count))
                ChangeRowsVisibility(rows[tempFindex], true);
        }

        /// <summary>
        /// Does nothing when there is no focused row. Parents are expanded first, so that the
        /// interval correction counts the newly visible rows.
        /// </summary>
        private void MakeFocusedVisible() {
            if (focusedIndex >= 0) {
                ExpandRowParents(focusedIndex);
                CorrectVisibleInterval();
            }
        }
    }
}
