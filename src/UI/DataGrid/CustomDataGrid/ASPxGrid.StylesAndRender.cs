/*
 * Builds the CSS class names the grid's elements use and writes them as rules in an inline style
 * block before rendering the grid, with one set of rules for Netscape 4 and another for other
 * browsers. Render picks the writer, emits the styles, prepares the control hierarchy and then
 * renders the contents. CreateRowList turns the data controller's records into one flat list of
 * group rows and data rows, tracking visibility, selection, focus and summaries as it goes.
 * CorrectCollumnArrays rebuilds the visible, sorted and grouped column lists that the row builder,
 * the ordering helpers and the style writer read.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Drawing;
using System.Xml.Xsl;
using System.Resources;
using System.Security.Cryptography;
using System.Web;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	public partial class ASPxGrid : WebControl, IPostBackEventHandler, INamingContainer {
		/// <summary>
		/// The name is UniqueID passed through RemoveColon and RemoveUnderline, then a suffix and
		/// the column position, so column 3 gets the prefix plus "CS3" and the name differs for
		/// each grid and column.
		/// </summary>
		internal string GetColumnSelectedCellNS4StyleName(int index) { return RemoveUnderline(RemoveColon(UniqueID)) + "CS" + index.ToString(); }
		/// <summary>
		/// An empty CssClassOptions value means the grid generates its own class name, and
		/// RenderStyles writes a rule for it. Any other value is returned verbatim, and no rule is
		/// generated for it.
		/// </summary>
		internal string GetGroupRowIndentStyleName() {
			return (CssClassOptions.GroupRowIndentCssClass == "") ? RemoveUnderline(RemoveColon(UniqueID)) + "GI" : CssClassOptions.GroupRowIndentCssClass;
		}
		internal string GetExpandButtonStyleName() {
			return (CssClassOptions.ExpandButtonCssClass == "") ? RemoveUnderline(RemoveColon(UniqueID)) + "EB" : CssClassOptions.ExpandButtonCssClass;
		}
		internal string GetGroupRowStyleName() {
			return (CssClassOptions.GroupRowCssClass == "") ? RemoveUnderline(RemoveColon(UniqueID)) + "GR" : CssClassOptions.GroupRowCssClass;
		}
		/// <summary>
		/// Netscape 4 group-row names add the group level to "GR", so level 0 gives "GR0". The
		/// shared group-row class from GetGroupRowStyleName has no number.
		/// </summary>
		internal string GetGroupRowNS4StyleName(int index) { return RemoveUnderline(RemoveColon(UniqueID)) + "GR" + index.ToString(); }
		internal string GetGroupRowSelectedNS4StyleName(int index) { return RemoveUnderline(RemoveColon(UniqueID)) + "GRS" + index.ToString(); }
		internal string GetGroupingButtonStyleName() {
			return (CssClassOptions.GroupingButtonCssClass == "") ? RemoveUnderline(RemoveColon(UniqueID)) + "GB" : CssClassOptions.GroupingButtonCssClass;
		}
		internal string GetRowButtonStyleName() {
			return (CssClassOptions.RowButtonCssClass == "") ? RemoveUnderline(RemoveColon(UniqueID)) + "RB" : CssClassOptions.RowButtonCssClass;
		}
		internal string GetHeaderButtonStyleName() {
			return (CssClassOptions.HeaderButtonCssClass == "") ? RemoveUnderline(RemoveColon(UniqueID)) + "HB" : CssClassOptions.HeaderButtonCssClass;
		}
		internal string GetBarButtonStyleName() {
			return (CssClassOptions.BarButtonCssClass == "") ? RemoveUnderline(RemoveColon(UniqueID)) + "BB" : CssClassOptions.BarButtonCssClass;
		}
		internal string GetFooterCellStyleName() {
			return (CssClassOptions.FooterCellCssClass == "") ? RemoveUnderline(RemoveColon(UniqueID)) + "FC" : CssClassOptions.FooterCellCssClass;
		}
		internal string GetFooterCellNS4StyleName(int index) {
			return RemoveUnderline(RemoveColon(UniqueID)) + "FC" + index.ToString();
		}
		internal string GetSearchButtonCellStyleName() {
			return (CssClassOptions.SearchButtonCellCssClass == "") ? RemoveUnderline(RemoveColon(UniqueID)) + "SB" : CssClassOptions.SearchButtonCellCssClass;
		}
		internal string GetPreviewStyleName() {
			return (CssClassOptions.PreviewCssClass == "") ? RemoveUnderline(RemoveColon(UniqueID)) + "PV" : CssClassOptions.PreviewCssClass;
		}
		internal string GetStatusBarSectionNS4StyleName(int index) {
			return RemoveUnderline(RemoveColon(UniqueID)) + "SBS" + index.ToString();
		}
		internal string GetPageIndexButtonNS4StyleName(int index) {
			return RemoveUnderline(RemoveColon(UniqueID)) + "PI" + index.ToString();
		}

		/// <summary>
		/// At design time nothing is written, not even the style tag. Netscape 4 gets indexed rules
		/// for each column, group level, status bar and button bar. Other browsers get one shared
		/// rule per element kind.
		/// </summary>
		private void RenderStyles(HtmlTextWriter writer) {
			if(DesignTime) return;
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text/css");
			writer.RenderBeginTag(HtmlTextWriterTag.Style);
			if(Browser.browserType == BrowserType.Netscape4) {
				if(AppearanceOptions.ShowGroupPanel) {
					writer.WriteLineNoTabs(""); writer.Write("." + GetGroupPanelStyleName() + "{" + GetStyleHtml(GetGroupPanelNS4StyleAttributes()) + "}");
				}
				// After child controls were restored from a postback, the restored focused row
				// drives which selected styles are needed.
				Row focused = childControlsRestored ? restoredFocusedRow : FocusedRow;
				for(int i = 0; i < internalColumns.Count; i++) {
					Column c = internalColumns[i];
					// Only bound and template columns get cell rules. The index i is the position
					// in internalColumns, so the rule names follow that position and not the
					// visible order.
					if(c is BoundColumn || c is TemplateColumn) {
						if(AppearanceOptions.ShowHeaders || (AppearanceOptions.ShowGroupPanel && GroupColumns.Count > 0)) {
							writer.WriteLineNoTabs(""); writer.Write("." + GetHeaderCaptionNS4StyleName(c) + "{" + GetStyleHtml(GetHeaderCaptionNS4StyleAttributes(c)) + "}");
						}
						writer.WriteLineNoTabs(""); writer.Write("." + GetColumnCellStyleName(i) + "{" + GetStyleHtml(GetColumnCellsNS4StyleAttributes(c, false, false, false)) + "}");
						writer.WriteLineNoTabs(""); writer.Write("." + GetColumnAlternatingCellNS4StyleName(i) + "{" + GetStyleHtml(GetColumnCellsNS4StyleAttributes(c, true, false, false)) + "}");
						// The selected-cell style is written only when multi-selection is on or
						// the focused row is a data row, meaning its level equals the group count.
						// With multi-selection on and nothing focused, the non-alternating
						// style is used.
						if(BehaviorOptions.EnableMultiSelection || (focused != null && focused.Level == groupColumns.Count)) {
							// The second argument picks the alternating flavour. A focused row
							// whose EvenOdd is Even gets selected attributes built on the
							// alternating cell style.
							writer.WriteLineNoTabs(""); writer.Write("." + GetColumnSelectedCellNS4StyleName(i) + "{" + GetStyleHtml(GetColumnCellsNS4StyleAttributes(c, focused != null && focused.EvenOdd == EvenOdd.Even, false, true)) + "}");
						}
						if(AppearanceOptions.ShowFooter) {
							writer.WriteLineNoTabs(""); writer.Write("." + GetFooterCellNS4StyleName(i) + "{" + GetStyleHtml(GetFooterCellNS4StyleAttributes(c)) + "}");
						}
					}
				}
				for(int i = 0; i < GroupColumns.Count; i++) {
					Column c = GroupColumns[i];
					writer.WriteLineNoTabs(""); writer.Write("." + GetGroupRowNS4StyleName(i) + "{" + GetStyleHtml(GetGroupRowNS4StyleAttributes(c, false)) + "}");
					// A selected group-row rule is written for one level only, unless
					// multi-selection is on. For example, with a focused group row at level 1,
					// only "GRS1" is written.
					if(BehaviorOptions.EnableMultiSelection || (focused != null && focused.Level == i)) {
						writer.WriteLineNoTabs(""); writer.Write("." + GetGroupRowSelectedNS4StyleName(i) + "{" + GetStyleHtml(GetGroupRowNS4StyleAttributes(c, true)) + "}");
					}
					// A grouped column that is hidden in the grid shows its header only in the
					// group panel, so its caption rule is needed only when that panel is shown.
					if(c.VisibleIndex < 0 && AppearanceOptions.ShowGroupPanel) {
						writer.WriteLineNoTabs(""); writer.Write("." + GetHeaderCaptionNS4StyleName(c) + "{" + GetStyleHtml(GetHeaderCaptionNS4StyleAttributes(c)) + "}");
					}
				}
				if(GroupColumns.Count > 0) {
						writer.WriteLineNoTabs(""); writer.Write("." + GetGroupRowIndentStyleName() + "{" + GetStyleHtml(GetGroupRowIndentNS4StyleAttributes()) + "}");
				}
				for(int i = 0; i < StatusBars.Count; i++) {
					writer.WriteLineNoTabs(""); writer.Write("." + GetStatusBarSectionNS4StyleName(i) + "{" + GetStyleHtml(GetStatusBarSectionNS4StyleAttributes(StatusBars[i])) + "}");
				}
				// A button bar gets a page-index rule only if at least one of its items is a
				// PageIndexes button. The rule is named by the bar's position.
				for(int i = 0; i < ButtonBars.Count; i++) {
					bool pageIndexesExist = false;
					for(int j = 0; j < ButtonBars[i].BarItems.Count; j++) {
						if(ButtonBars[i].BarItems[j].BarButtonType == BarButtonType.PageIndexes) { pageIndexesExist = true; break; }
					}
					if(pageIndexesExist) { writer.WriteLineNoTabs(""); writer.Write("." + GetPageIndexButtonNS4StyleName(i) + "{" + GetStyleHtml(GetPageIndexButtonNS4StyleAttributes(ButtonBars[i])) + "}"); }
				}
				if(AppearanceOptions.ShowPreview) {
					writer.WriteLineNoTabs(""); writer.Write("." + GetPreviewStyleName() + "{" + GetStyleHtml(GetPreviewNS4StyleAttributes()) + "}");
				}
			} else {
				// In this branch every rule is skipped when the matching CssClassOptions entry is
				// set, because a custom class replaces the generated one.
				if(AppearanceOptions.ShowHeaders || (AppearanceOptions.ShowGroupPanel && GroupColumns.Count > 0)) {
					if(CssClassOptions.ColumnHeaderCssClass == "") {
						writer.WriteLineNoTabs(""); writer.Write("." + GetColumnHeaderStyleName() + "{" + GetStyleHtml(GetColumnHeaderStyleAttributes()) + "}");
					}
					if(!LayoutOptions.FlatStyle && LayoutOptions.HotTrack && CssClassOptions.DraggingHeaderCssClass == "") {
						writer.WriteLineNoTabs(""); writer.Write("." + GetDraggingHeaderStyleName() + "{" + GetStyleHtml(GetDraggingHeaderStyleAttributes()) + "}");
					}
				}
				for(int i = 0; i < internalColumns.Count; i++) {
					Column c = internalColumns[i];
					if(c is BoundColumn || c is TemplateColumn) {
						// With DirectRender on, no cell, group-row or preview rule is written
						// here.
						if(!LayoutOptions.DirectRender && CssClassOptions.ColumnCellCssClass == "") {
							writer.WriteLineNoTabs(""); writer.Write("." + GetColumnCellStyleName(i) + "{" + GetStyleHtml(GetColumnCellsStyleAttributes(c)) + "}");
						}
					}
				}
				if(GroupColumns.Count > 0) {
					if(CssClassOptions.GroupRowIndentCssClass == "") {
						writer.WriteLineNoTabs(""); writer.Write("." + GetGroupRowIndentStyleName() + "{" + GetStyleHtml(GetGroupRowIndentStyleAttributes()) + "}");
					}
					if(CssClassOptions.ExpandButtonCssClass == "") {
						writer.WriteLineNoTabs(""); writer.Write("." + GetExpandButtonStyleName() + "{" + GetStyleHtml(GetExpandButtonStyleAttributes()) + "}");
					}
					if(!LayoutOptions.DirectRender && CssClassOptions.GroupRowCssClass == "") {
						writer.WriteLineNoTabs(""); writer.Write("." + GetGroupRowStyleName() + "{" + GetStyleHtml(GetGroupRowStyleAttributes()) + "}");
					}
				}
				if(BehaviorOptions.EnableGroupingButtons && CssClassOptions.GroupingButtonCssClass == "") {
					writer.WriteLineNoTabs(""); writer.Write("." + GetGroupingButtonStyleName() + "{" + GetStyleHtml(GetGroupingButtonStyleAttributes()) + "}");
				}
				// Row-button styles are needed when the indicator is shown or when the grid has
				// row-button columns.
				if((AppearanceOptions.ShowIndicator || rowBtnColumnCount > 0)) {
					if(CssClassOptions.RowButtonCssClass == "") {
						writer.WriteLineNoTabs(""); writer.Write("." + GetRowButtonStyleName() + "{" + GetStyleHtml(GetRowButtonStyleAttributes()) + "}");
					}
					if(LayoutOptions.FlatStyle || LayoutOptions.HotTrack) {
						if(CssClassOptions.HeaderButtonCssClass == "") {
							writer.WriteLineNoTabs(""); writer.Write("." + GetHeaderButtonStyleName() + "{" + GetStyleHtml(GetHeaderButtonStyleAttributes()) + "}");
						}
					}
				}
				if(ButtonBars.Count > 0 && CssClassOptions.BarButtonCssClass == "") {
					writer.WriteLineNoTabs(""); writer.Write("." + GetBarButtonStyleName() + "{" + GetStyleHtml(GetBarButtonStyleAttributes()) + "}");
				}
				if(AppearanceOptions.ShowFooter && CssClassOptions.FooterCellCssClass == "") {
					writer.WriteLineNoTabs(""); writer.Write("." + GetFooterCellStyleName() + "{" + GetStyleHtml(GetFooterCellStyleAttributes()) + "}");
				}
				if(AppearanceOptions.ShowSearchItem) {
					if(CssClassOptions.SearchButtonCellCssClass == "") {
						writer.WriteLineNoTabs(""); writer.Write("." + GetSearchButtonCellStyleName() + "{" + GetStyleHtml(GetSearchButtonStyleAttributes()) + "}");
					}
					if(CssClassOptions.SearchEditCssClass == "") {
						writer.WriteLineNoTabs(""); writer.Write("." + GetColumnSearchEditorStyleName() + "{" + GetStyleHtml(GetSearchEditorStyleAttributes()) + "}");
					}
				}
				if(AppearanceOptions.ShowPreview && !LayoutOptions.DirectRender && CssClassOptions.PreviewCssClass == "") {
					writer.WriteLineNoTabs(""); writer.Write("." + GetPreviewStyleName() + "{" + GetStyleHtml(GetPreviewStyleAttributes()) + "}");
				}
			}
			writer.RenderEndTag();
			writer.WriteLineNoTabs("");
		}
		/// <summary>
		/// For Netscape 4 and 5, output goes through a plain HtmlTextWriter over the same inner
		/// TextWriter instead of the writer passed in. Styles are written before
		/// PrepareControlHierarchy and RenderContents, so the style block comes before the grid
		/// markup.
		/// </summary>
		protected override void Render(HtmlTextWriter writer) {
			ToolUtils.SaveAllResource("AspxGrid", "Image");
			ToolUtils.SaveAllResource("AspxGrid", "JS");
			HtmlTextWriter textWriter;
			if(Browser.browserType == BrowserType.Netscape5 || Browser.browserType == BrowserType.Netscape4)
				textWriter = new HtmlTextWriter(writer.InnerWriter);
			else
				textWriter = writer;
			RenderStyles(textWriter);
			PrepareControlHierarchy();
			RenderContents(textWriter);
		}
		/// <summary>
		/// When Page is not yet set on this control, naming containers are walked upward until one
		/// reports a Page or the chain ends.
		/// </summary>
		private Page GetPage() {
			Page page = Page;
			for(Control control = NamingContainer; page == null && control != null; page = control.Page, control = control.NamingContainer) ;
			return page;
		}
		/// <summary>
		/// The result is cached in the browser field. With a Site, or when reading the request
		/// fails, IE5 is assumed. If no page is found, browser stays null and the next call tries
		/// again.
		/// </summary>
		private Browser GetBrowser() {
			if(browser == null) {
				if(Site == null) {
					try {
						System.Web.UI.Page page = GetPage();
						if(page != null && page.Request != null && page.Request.Browser != null)
							browser = new Browser(this, page.Request.Browser.Type, page.Request.Browser.MinorVersion, page.Request.Browser.Platform);
					}
					catch { browser = new Browser(this, BrowserType.IE5, ""); }
				}
				else
					browser = new Browser(this, BrowserType.IE5, "");
			}
			return browser;
		}
		/// <summary>
		/// Moves the first visible row backward while fewer than PageSize rows are visible from it.
		/// For example, with PageSize 10 and 4 rows from the current start, it steps back until 10
		/// fit or index 0 is reached.
		/// </summary>
		internal void CorrectEmptySpace() {
			int idx = firstVisibleIndex;
			while(GetActualVisibleCount(idx) < PageSize && idx > 0) { idx = GetPrevVisibleIndex(idx); }
			if(idx != firstVisibleIndex) FirstVisibleRow = (Row)rows[idx];
		}
		/// <summary>
		/// The field is resolved once and then cached. Only when a Site is present does a missing
		/// name fall back to the first data column. Otherwise an HttpException is thrown.
		/// </summary>
		private void ResolvePreviewField() {
			if(previewField == null) {
				previewField = dataController.Columns[PreviewField];
				if(previewField == null && Site != null && dataController.Columns.Count > 0)
					previewField = dataController.Columns[0];
				if(previewField == null) throw new  HttpException (String.Format("The PreviewField property must contain a proper name of a data source column for the {0}.", UniqueID));
			}
		}
		/// <summary>
		/// Rebuilds all row state from scratch, so focus, selection and first-visible indexes are
		/// reset here and then rediscovered through CheckRestored. inCreateRowList is true for the
		/// whole rebuild.
		/// </summary>
		internal void CreateRowList() {
			inCreateRowList = true;
			try {
				rows = new RowCollection(this);
				rootRows = null;
				selectedRows = null;
				firstVisibleIndex = -1;
				focusedIndex = -1;
				visibleCount = 0;
				if(dataController != null && dataController.DataSource != null) {
					// An unknown DataKeyField falls back to the first data column. The exception
					// is thrown only when the data source has no columns at all.
					keyField = dataController.Columns[DataKeyField];
					if(keyField == null && dataController.Columns.Count > 0)
						keyField = dataController.Columns[0];
					if(keyField == null) throw new  HttpException (String.Format("关键字段必须包含在数据源的列中 {0}。", UniqueID));
					if(AppearanceOptions.ShowPreview) ResolvePreviewField();
					if(keyField != null) {
						// Sorting is cleared first. It is applied again only with AutoSorting, so
						// otherwise records stay in data-source order.
						dataController.ClearSorting();
						InitializeColumns();
						if(BehaviorOptions.AutoSorting) {
							CreateSortConditions();
							dataController.ApplySorting();
						}
						InitializeSummary();
						Row r;
						int rowIndex = 0;
						int dataControllerCount = dataController.Count;
						int groupColumnCount = GroupColumns.Count;
						// Entry k tells whether rows at level k are visible. Entry 0 is true, so
						// top-level rows always start visible. rowStack holds the open group row
						// per level, and stackSize is how many levels are open.
						bool[] isParentExpanded = new bool[groupColumnCount + 1];
						object[] lastGroupValue = new object[groupColumnCount];
						Row[] rowStack = new Row[groupColumnCount];
						isParentExpanded[0] = true;
						int stackSize = 0;
						// Each record first opens any group rows whose value changed at some
						// level, then adds its own data row at level groupColumnCount.
						for(int i = 0; i < dataControllerCount; i++) {
							for(int level = 0; level < groupColumnCount; level++) {
								Column c = GroupColumns[level];
								object value = c.GetDataControllerValueCore(i);
								bool isRowValueChanged = false;
								// The level is not open yet. This happens on the first record, or
								// after a change at a shallower level closed it, so a group row is
								// always created even when the value equals the old one.
								if(stackSize <= level) {
									lastGroupValue[level] = value;
									isParentExpanded[level + 1] = false;
									rowStack[level] = null;
									isRowValueChanged = true;
									stackSize++;
								}
								else {
									// Two nulls count as equal. A null against a non-null value,
									// or two unequal values, starts a new group.
									if(lastGroupValue[level] == null || !lastGroupValue[level].Equals(value)) {
										if(!(lastGroupValue[level] == null && value == null)) {
											// Completes the summaries of the open groups from the
											// deepest one up to this level, and closes the deeper
											// ones. Example: with groups A,B and records
											// (x,1),(x,2),(y,2), the third record closes B and A's
											// summaries, then reopens level 1 and gives "2" a new
											// group row.
											for(int j = stackSize - 1; j >= level; j--) {
												CompleteGroupRowSummary(rowStack[j]);
												if(j > level) stackSize--;
											}
											isRowValueChanged = true;
										}
									}
								}
								if(isRowValueChanged) {
									r = new Row(this, dataController[i], true, EvenOdd.Undefined);
									r.SetLevel(level);
									r.SetKeyValue(dataController[i][keyField.Index]);
									r.SetGroupValue(c.GetDataControllerValueCore(i));
									r.InternalSetExpanded(IsRowExpanded(r));
									if(IsRowSelected(r)) { r.InternalSetSelected(true);	SelectedRows.Add(r); }
									// A row is visible only if every ancestor is visible and
									// expanded, because each group row sets the flag for the level
									// below it.
									r.SetVisible(isParentExpanded[level]);
									if(r.Visible) visibleCount++;
									isParentExpanded[level + 1] = r.Visible && r.Expanded;
									rows.Add(r);
									// rowIndex counts group and data rows alike, so it matches the
									// row's position in rows.
									CheckRestored(r, rowIndex++);
									lastGroupValue[level] = r.GroupValue;
									rowStack[level] = r;
								}
							}
							// Even or odd comes from the record index i, not from the visible
							// position, so collapsed groups do not shift the alternation.
							r = new Row(this, dataController[i], false, i % 2 == 0 ?  EvenOdd.Even : EvenOdd.Odd);
							r.SetLevel(groupColumnCount);
							r.SetKeyValue(dataController[i][keyField.Index]);
							if(IsRowSelected(r)) { r.InternalSetSelected(true); SelectedRows.Add(r); }
							r.SetVisible(isParentExpanded[groupColumnCount]);
							if(r.Visible) visibleCount++;
							rows.Add(r);
							// The data row's values are added to the summaries of every group row
							// open on the stack.
							CalcRowSummary(r, rowStack, stackSize);
							CheckRestored(r, rowIndex++);
						}
						// Groups still open after the last record are completed here, from deepest
						// to top.
						for(int j = stackSize - 1; j >= 0; j--) {
							CompleteGroupRowSummary(rowStack[j]);
						}
						CompleteTotalSummary();
						// A focused row existed before but no rebuilt row matched it.
						if(focusedIndex == -1 && restoredFocusedRow != null)
							cantFindFocusedRow = true;
						if(firstVisibleIndex == -1 && rows.Count > 0) FirstVisibleRow = rows[0];
						// The first visible row becomes focused only when no focus was restored
						// and InitializeFocusedRow is set. With multi-selection, it is selected as
						// well.
						if(focusedIndex == -1 && rows.Count > 0 && BehaviorOptions.InitializeFocusedRow) {
							FocusedRow = FirstVisibleRow;
							if(BehaviorOptions.EnableMultiSelection) FocusedRow.Selected = true;
						}
						// When both AutoCollapse and AutoExpand are on, the expand runs last and
						// its result stands.
						if(groupingChanged && BehaviorOptions.AutoCollapse) CollapseAllRows();
						if(groupingChanged && BehaviorOptions.AutoExpand) ExpandAllRows();
					}
					MakeFocusedVisible();
				}
				// This runs even without a data source. In Append mode, focus moves to the last
				// position in rows after InternalNewRow.
				if(ControlMode == ControlMode.Insert || ControlMode == ControlMode.Append) {
					InternalNewRow(ControlMode == ControlMode.Append);
					if(ControlMode == ControlMode.Append) focusedIndex = rows.Count - 1;
				}
				// Marks the list as built and clears the grouping and child-control flags, so
				// later steps treat the child controls as neither created nor restored.
				rowListCreated = true;
				groupingChanged = false;
				childControlsCreated = false;
				childControlsRestored = false;
			}
			finally {
				inCreateRowList = false;
			}
		}
		internal void ResetRowListCreated() { rowListCreated = false; }
		private void InitializeColumns() {
			for(int i = 0; i < Columns.Count; i++)
				Columns[i].InitializeCore();
		}
		private void CorrectHeightWidth() {
			SetWidth(Width);
			SetHeight(Height);
		}
		/// <summary>
		/// Rebuilds the three column lists from each column's index, sorts them, then renumbers
		/// them without gaps. For example, VisibleIndex values 2, 5 and 9 become 0, 1 and 2.
		/// </summary>
		internal void CorrectCollumnArrays() {
			VisibleColumns.Clear();
			SortedColumns.Clear();
			GroupColumns.Clear();
			for(int i = 0; i < Columns.Count; i++) {
				Column c = Columns[i];
				if(c.VisibleIndex >= 0) visibleColumns.Add(c);
				if(c.SortingIndex >= 0) sortedColumns.Add(c);
				if(c.GroupIndex >= 0) groupColumns.Add(c);
			}
			visibleColumns.Sort(new VisibleColumnsComparer());
			sortedColumns.Sort(new SortedColumnsComparer());
			groupColumns.Sort(new GroupColumnsComparer());
			for(int i = 0; i < visibleColumns.Count; i++) visibleColumns[i].VisibleIndexInternal = i;
			for(int i = 0; i < sortedColumns.Count; i++) sortedColumns[i].SortingIndexInternal = i;
			for(int i = 0; i < groupColumns.Count; i++) groupColumns[i].GroupIndexInternal = i;
			columnsInitialized = true;
		}
		/// <summary>
		/// Group columns come first, in group order, followed by sorted columns that are not
		/// grouped. Returns null when there are neither.
		/// </summary>
		public Column[] GetOrderByColumns() {
			if(GroupColumns.Count > 0 || SortedColumns.Count > 0) {
				ArrayList array = new ArrayList();
				for(int i = 0; i < GroupColumns.Count; i++) array.Add(GroupColumns[i]);
				for(int i = 0; i < SortedColumns.Count; i++) {
					if(((BoundColumn)SortedColumns[i]).GroupIndex == -1)
						array.Add(SortedColumns[i]);
				}
				Column[] cols = new Column[array.Count];
				array.CopyTo(cols);
				return cols;
			}
			return null;
		}
		/// <summary>
		/// Example: a descending group column Region and an ascending sorted column Name give "
		/// Order By Region Desc ,Name Asc ". A comma is added only once the string differs from the
		/// bare prefix.
		/// </summary>
		public string GetOrderByClause() {
			if(GroupColumns.Count > 0 || SortedColumns.Count > 0) {
				string str = " Order By ";
				for(int i = 0; i < GroupColumns.Count; i++) {
					str += (str == " Order By ") ? "" : ",";
					str += ((BoundColumn)GroupColumns[i]).DataField + 
						   ((GroupColumns[i]).SortingOrder == SortingOrder.Descending ? " Desc " : " Asc ");
				}
				for(int i = 0; i < SortedColumns.Count; i++) {
					if(((BoundColumn)SortedColumns[i]).GroupIndex == -1) {
						str += (str == " Order By ") ? "" : ",";
						str += ((SortedColumns[i]) as BoundColumn).DataField +
							   ((SortedColumns[i]).SortingOrder == SortingOrder.Descending ? " Desc " : " Asc ");
					}
				}
				return str;
			}
			else return "";
		}
		/// <summary>
		/// Group columns are handled first. A data controller column whose sorting order is already
		/// set keeps it, and only None is replaced by the column's ExtSortingOrder.
		/// </summary>
		private void CreateSortConditions() {
			if(GroupColumns.Count > 0 || SortedColumns.Count > 0) {
				for(int i = 0; i < GroupColumns.Count; i++) {
					DataControllerColumn dc = (GroupColumns[i]).DataControllerColumn;
					if(dc != null && dc.SortingOrder == SortingOrder.None) dc.SortingOrder = (GroupColumns[i]).ExtSortingOrder;
				}
				for(int i = 0; i < SortedColumns.Count; i++) {
					DataControllerColumn dc = (SortedColumns[i]).DataControllerColumn;
					if(dc != null && dc.SortingOrder == SortingOrder.None)	dc.SortingOrder = (SortedColumns[i]).ExtSortingOrder;
				}
			}
		}
		/// <summary>
		/// Builds the row list if needed. Returns null when firstVisibleIndex is -1 or outside the
		/// list.
		/// </summary>
		private Row GetFirstVisibleRow() {
			CheckRowListCreated();
			return (firstVisibleIndex >= 0 && firstVisibleIndex < rows.Count) ? (Row)rows[firstVisibleIndex] : null;
		}
	}
}
