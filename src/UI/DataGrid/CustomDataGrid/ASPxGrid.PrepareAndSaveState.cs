using System;
using System.Collections;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebCtrl.UI.DataGrid.CustomDataGrid.Design;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	public partial class ASPxGrid:WebControl,IPostBackEventHandler,INamingContainer
	{
		#region 代码生成
		/// <summary>
		/// Two passes per ASPxGridItem row: first the grid-level style for the row's item type goes
		/// onto the row, then per-column styles go onto its cells. Rows that are not ASPxGridItem
		/// are skipped. Nested controls are reached by fixed positions, so the control hierarchy
		/// must already be built.
		/// </summary>
		private void PrepareItems(Table table) {
			if(Browser.browserType == BrowserType.IE5 || Browser.browserType == BrowserType.IE4) {
				if(Enabled){
					table.Attributes.Add("onmousemove","OnTMMove()");
					table.Attributes.Add("onmouseup","OnTMUp()");
				}
			}
			if(BorderCollapse == BorderCollapse.Separate) {
				table.Style.Add("border-collapse","separate");
			}
			if(table.Rows.Count > 0) {
				TableItemStyle normalItemStyle = null;
				TableItemStyle fullItemStyle = null;
				// Builds the alternating-row style by copying itemStyle and then
				// alternatingItemStyle, so alternating values override shared ones. When there is
				// no alternating style, fullItemStyle is just the itemStyle reference and may be
				// null.
				if(alternatingItemStyle != null) {
					fullItemStyle = new TableItemStyle();
					if(itemStyle != null)
						fullItemStyle.CopyFrom(itemStyle);
					if(alternatingItemStyle != null)
						fullItemStyle.CopyFrom(alternatingItemStyle);
				} else 
					fullItemStyle = itemStyle;
				TableItemStyle line;
				// Counts Status rows seen so far, so the first status row uses StatusBars[0], the
				// next StatusBars[1], and so on.
				int stIdx = 0;
				for(int i = 0; i < table.Rows.Count; i++) {
					if(table.Rows[i] is ASPxGridItem) {
						ASPxGridItem item = (ASPxGridItem)table.Rows[i];
						// Blocks text selection only on IE4/IE5, and never on edit, search or
						// scroller rows.
						if(this.LayoutOptions.DisableSelection) {
							if(Browser.browserType == BrowserType.IE5 || Browser.browserType == BrowserType.IE4) {
								if(item.ItemType != ItemType.EditItem  && item.ItemType != ItemType.Search && item.ItemType != ItemType.Scroller) {
									item.Attributes.Add("onselectstart","return false;");
									item.Attributes.Add("language", "javascript");
								}
							}
						}
						// This local shadows the itemStyle field. Only the EditItem case sets it,
						// and the edit-control merge further down reuses it. For other row types
						// it stays null.
						TableItemStyle itemStyle = null;
						switch(item.ItemType) {
							case ItemType.GroupPanel:
								// An empty CSS class name means inline style merging; otherwise
								// only the class is set.
								if(this.CssClassOptions.GroupPanelCssClass == "") {
									if(groupPanelStyle != null)
										item.MergeStyle(groupPanelStyle);
								}
								else {
									item.CssClass = this.CssClassOptions.GroupPanelCssClass;
								}
								if(groupColumns.Count == 0 && Browser.browserType == BrowserType.Netscape5)
									item.Cells[0].MergeStyle(groupPanelStyle);
								if(groupColumns.Count > 0) {
									Table groupingIndentTable;
									// Walks a fixed nesting to the table that holds the grouped
									// column headers. Netscape4 output has one extra wrapping
									// table, reached through Rows[1].
									if(Browser.browserType == BrowserType.Netscape4) 
										groupingIndentTable = (Table)((Table)((Table)item.Cells[0].Controls[0]).Rows[1].Cells[0].Controls[0]).Rows[0].Cells[1].Controls[0];
									else
										groupingIndentTable = (Table)((Table)((TableCell)item.Cells[0]).Controls[0]).Rows[0].Cells[1].Controls[0];
									groupingIndentTable.MergeStyle(ControlStyle);
									if(headerStyle != null) 
										groupingIndentTable.Rows[0].MergeStyle(headerStyle);
									// Each grouped column's header cell gets layered styles: on
									// Netscape5 the control style and then the header style come
									// first, and the column's own header style overrides both. The
									// HeaderControl's alignment is then set to match the merged
									// style.
									for(int j = 0; j < groupColumns.Count; j++) {
										TableItemStyle headerStyleInternal = new TableItemStyle();
										if(Browser.browserType == BrowserType.Netscape5) {
											headerStyleInternal.CopyFrom(ControlStyle);
											if(headerStyle != null)
												headerStyleInternal.CopyFrom(headerStyle);
										}
										if(groupColumns[j].HeaderStyleInternal != null) 
											headerStyleInternal.CopyFrom(groupColumns[j].HeaderStyleInternal);
										groupingIndentTable.Rows[0].Cells[j].MergeStyle(headerStyleInternal);
										if(groupingIndentTable.Rows[0].Cells[j].Controls[0] is HeaderControl) {
											(groupingIndentTable.Rows[0].Cells[j].Controls[0] as HeaderControl).HorizontalAlign = 
												headerStyleInternal.HorizontalAlign;
										}
									}
								}
								break;
							// The scroller row holds rowsTable. It takes the grid's style, or a
							// default of both grid lines, padding 2 and spacing 0, and fills 100%
							// in any percentage dimension. The recursive call styles its rows,
							// with stIdx starting again at 0.
							case ItemType.Scroller:
								if(ControlStyleCreated)
									rowsTable.ApplyStyle(ControlStyle);
								else {
									rowsTable.GridLines = GridLines.Both;
									rowsTable.CellPadding = 2;
									rowsTable.CellSpacing = 0;
								}
								if(Width.Type == UnitType.Percentage)	
									rowsTable.Width = Unit.Percentage(100);
								if(Height.Type == UnitType.Percentage)
									rowsTable.Height = Unit.Percentage(100);
								PrepareItems(rowsTable);
								break;
							case ItemType.Header:
								if(headerStyle != null)
									item.MergeStyle(headerStyle);
								headers.Attributes.Add("height", GetHeaderHeight().ToString());
								break;
							case ItemType.Search:
								item.BackColor = SearchBtnBackColor;
								item.Height = GetSearchItemHeight();
								break;
							case ItemType.Item:
								// Uses the field explicitly because the local itemStyle is still
								// null here.
								item.MergeStyle(this.itemStyle);
								// For selected rows on Netscape4, the selection colour is applied
								// on the server.
								if(Browser.browserType == BrowserType.Netscape4 && item.Row.Selected)
								item.BackColor = SelectedBackColor;
								break;
							case ItemType.AlternatingItem:
								item.MergeStyle(fullItemStyle);
								if(Browser.browserType == BrowserType.Netscape4 && item.Row.Selected)
									item.BackColor = SelectedBackColor;
								break;
							case ItemType.EditItem:
								// Edit row layering runs in this order: item style, then the
								// combined alternating style for odd rows, then the edit style. A
								// later CopyFrom wins for any property it sets. Example: item
								// white, alternating gray, edit style with no back color gives an
								// odd edit row that is gray.
								itemStyle = new TableItemStyle();
								if(this.itemStyle != null)
									itemStyle.CopyFrom(this.itemStyle);
								if(GetEditEvenOdd(item.Row) == EvenOdd.Odd && fullItemStyle != null)
									itemStyle.CopyFrom(fullItemStyle);
								if(editItemStyle != null)
									itemStyle.CopyFrom(editItemStyle);
								item.MergeStyle(itemStyle);
								if(Browser.browserType == BrowserType.Netscape4 && item.Row.Selected)
									item.BackColor = SelectedBackColor;
								break;
							case ItemType.GroupItem:
								normalItemStyle = new TableItemStyle();
								if(groupItemStyle != null)
									normalItemStyle.CopyFrom(groupItemStyle);
								// item.Level picks the group column whose group-item style
								// overrides the grid's group item style.
								line = groupColumns[item.Level].GroupItemStyleInternal;
								if(line != null)
									normalItemStyle.CopyFrom(line);
								if(Browser.browserType == BrowserType.Netscape4 && item.Row.Selected)
									normalItemStyle.BackColor = SelectedBackColor;
								// k counts trailing RowBtnColumn entries from the end plus one, so
								// the style lands on the last non-button cell. With visible
								// columns [A, B, Btn, Btn], k ends at 3 and cell Count-3 (B's
								// cell) is styled.
								int k = 1;
								if(VisibleColumns.Count > 0) {
									while(VisibleColumns[VisibleColumns.Count - k] is RowBtnColumn) {
										k++;
									}
								}
								item.Cells[item.Cells.Count - k].MergeStyle(normalItemStyle);
								// Leading button columns get their BackColor on the matching
								// leading cells. The loop stops at the first column that is not a
								// button column.
								int btnIdx = 0;
								for(; internalColumns[btnIdx] is RowBtnBaseColumn; btnIdx++) {
									item.Cells[btnIdx].BackColor = (internalColumns[btnIdx] as RowBtnBaseColumn).BackColor;
								}
								// Trailing button columns map from the end: with 6 internal
								// columns, column 5 maps to the last cell and column 4 to the
								// second-to-last.
								btnIdx = internalColumns.Count - 1;
								for(; internalColumns[btnIdx] is RowBtnBaseColumn; btnIdx--) {
									item.Cells[item.Cells.Count - (internalColumns.Count - btnIdx)].BackColor = (internalColumns[btnIdx] as RowBtnBaseColumn).BackColor;
								}
								break;
							case ItemType.Footer:
								if(footerStyle != null)
									item.MergeStyle(footerStyle);
								break;
							case ItemType.Status:
								// A status row starts from the grid's ControlStyle, overridden by
								// its own status bar style. That style goes to every section cell,
								// each with a 1px border, and to the row itself.
								normalItemStyle = new TableItemStyle();
								normalItemStyle.CopyFrom(ControlStyle);
								if(StatusBars[stIdx].StyleInternal != null) 
									normalItemStyle.CopyFrom(StatusBars[stIdx].StyleInternal);
								TableRow sbRow = ((Table)item.Cells[0].Controls[0]).Rows[0];
								for(int j = 0; j < sbRow.Cells.Count; j++) {
									sbRow.Cells[j].BorderWidth = Unit.Pixel(1);
									sbRow.Cells[j].MergeStyle(normalItemStyle);
								}
								item.MergeStyle(normalItemStyle);
								stIdx++;
								break;
							case ItemType.Preview:
								if(previewStyle != null)
									item.MergeStyle(previewStyle);
								break;
						}
						// Per-column pass, skipped for cellLessItemTypes. cellIdx is separate from
						// j because in header rows a GroupingIndentColumn has no cell. Example:
						// columns [Indent, A, B] in a header: j=0 does not advance, A styles cell
						// 0 and B styles cell 1.
						int visibleColumns = internalColumns.Count;
						if(visibleColumns > 0 && !cellLessItemTypes.Contains(item.ItemType)) {
							int cellIdx = 0;
							for(int j = 0; j < visibleColumns; j++) {
								normalItemStyle = null;
								switch(item.ItemType) {
									case ItemType.Header:
										if(!(internalColumns[j] is GroupingIndentColumn)) {
											// Button column headers get only HeaderBtnBackColor.
											// Other columns get the header style, with the same
											// Netscape5 layering as the group panel.
											if(internalColumns[j] is RowBtnBaseColumn) {
												normalItemStyle = new TableItemStyle();
												normalItemStyle.BackColor = (internalColumns[j] as RowBtnBaseColumn).HeaderBtnBackColor;
											} else {
												normalItemStyle = new TableItemStyle();
												if(Browser.browserType == BrowserType.Netscape5 && headerStyle != null) {
													normalItemStyle.CopyFrom(ControlStyle);
													normalItemStyle.CopyFrom(headerStyle);
												}
												if(internalColumns[j].HeaderStyleInternal != null) 
													normalItemStyle.CopyFrom(internalColumns[j].HeaderStyleInternal);
												if(item.Cells[cellIdx].Controls.Count > 0 && item.Cells[cellIdx].Controls[0] is HeaderControl) {
													((HeaderControl)item.Cells[cellIdx].Controls[0]).HorizontalAlign = 
														normalItemStyle.HorizontalAlign;
												}
											}
										}
										break;
									case ItemType.Item:
										normalItemStyle = new TableItemStyle();
										if(internalColumns[j] is RowBtnBaseColumn) {
											normalItemStyle.BackColor = (internalColumns[j] as RowBtnBaseColumn).BackColor;
										} else if(internalColumns[j].ItemStyleInternal != null) 
											normalItemStyle.CopyFrom(internalColumns[j].ItemStyleInternal);
										break;
									case ItemType.AlternatingItem:
										normalItemStyle = new TableItemStyle();
										// Button cells take the button BackColor. Other cells take
										// the column item style, overridden by its alternating
										// style.
										if(internalColumns[j] is RowBtnBaseColumn) {
											normalItemStyle.BackColor = (internalColumns[j] as RowBtnBaseColumn).BackColor;
										} else {
											if(internalColumns[j].ItemStyleInternal != null) 
												normalItemStyle.CopyFrom(internalColumns[j].ItemStyleInternal);
											if(internalColumns[j].AlternatingItemStyleInternal != null) 
												normalItemStyle.CopyFrom(internalColumns[j].AlternatingItemStyleInternal);
										}
										break;
									case ItemType.EditItem:
										normalItemStyle = new TableItemStyle();
										// Same layering order as the row-level edit style, but
										// using the column's styles.
										if(internalColumns[j] is RowBtnBaseColumn) {
											normalItemStyle.BackColor = (internalColumns[j] as RowBtnBaseColumn).BackColor;
										} else {
											if(internalColumns[j].ItemStyleInternal != null) 
												normalItemStyle.CopyFrom(internalColumns[j].ItemStyleInternal);
											if(GetEditEvenOdd(item.Row) == EvenOdd.Odd && internalColumns[j].AlternatingItemStyleInternal != null) 
												normalItemStyle.CopyFrom(internalColumns[j].AlternatingItemStyleInternal);
											if(internalColumns[j].EditItemStyleInternal != null) 
												normalItemStyle.CopyFrom(internalColumns[j].EditItemStyleInternal);
										}
										break;
									case ItemType.Footer:
										// The footer uses the column's footer style directly. If
										// it is null, the merge below is skipped.
										normalItemStyle = internalColumns[j].FooterStyleInternal;
										break;
									case ItemType.Search:
										// In search rows only button columns are styled; other
										// search cells keep their own look.
										if(internalColumns[j] is RowBtnBaseColumn) {
											normalItemStyle = new TableItemStyle();
											normalItemStyle.BackColor = (internalColumns[j] as RowBtnBaseColumn).BackColor;
										}
										break;
								}
								if(normalItemStyle != null)
									item.Cells[cellIdx].MergeStyle(normalItemStyle);
								// An editor inside an edit cell gets the row's edit style overlaid
								// with the column's style, so its look follows the same layering
								// as the cell.
								if(item.ItemType == ItemType.EditItem && item.Cells[cellIdx].Controls.Count > 0 && 
						   			item.Cells[cellIdx].Controls[0] is EditControl) {
									EditControl ctrl = item.Cells[cellIdx].Controls[0] as EditControl;
									TableItemStyle mergedStyle = new TableItemStyle();
									mergedStyle.CopyFrom(itemStyle);
									mergedStyle.CopyFrom(normalItemStyle);
									ctrl.MergeStyle(mergedStyle);
								}
								if(!(item.ItemType == ItemType.Header && internalColumns[j] is GroupingIndentColumn)) {
									cellIdx++;
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Returns at once before child controls exist. Otherwise it styles the frame and grid
		/// tables, then the top and bottom button bars, and finally the rows through PrepareItems.
		/// </summary>
		private void PrepareControlHierarchy() {
			if(!HasControls()) return;
			if(Browser.browserType != BrowserType.Netscape4) 
				frameTable.Attributes.Add("id", RenderID + "Table");
			// In multi-table layout the frame has no padding, spacing or border, so only the inner
			// grid table shows borders.
			if(!this.LayoutOptions.RenderInSingleTable) {
				frameTable.CellPadding = 0;
				frameTable.CellSpacing = 0;
				frameTable.BorderWidth = Unit.Pixel(0);
			}
			if(Browser.browserType != BrowserType.Netscape4) 
				frameTable.CopyBaseAttributes(this);
			// Only percentage sizes are passed to the frame. Netscape4 gets them as raw HTML
			// attributes, other browsers as style properties.
			if(Width.Type == UnitType.Percentage){
				if(Browser.browserType == BrowserType.Netscape4)
					frameTable.Attributes.Add("width", Width.ToString());
				else
					frameTable.Width = Width;
			}
			if(Height.Type == UnitType.Percentage) {
				if(Browser.browserType == BrowserType.Netscape4)
					frameTable.Attributes.Add("height", Height.ToString());
				else 
					frameTable.Height = Height;
			}
			// Checking ControlStyleCreated first avoids reading ControlStyle, which would create
			// an empty style.
			if(ControlStyleCreated)
				gridTable.ApplyStyle(ControlStyle);
			else {
				gridTable.GridLines = GridLines.Both;
				gridTable.CellPadding = 0;
				gridTable.CellSpacing = 0;
			}
			if(!this.LayoutOptions.RenderInSingleTable) {
				if(Width.Type == UnitType.Percentage) {
					if(Browser.browserType == BrowserType.Netscape4)
						gridTable.Attributes.Add("width", "100%");
					else
						gridTable.Width = Unit.Percentage(100); 
				} 
				if(Height.Type == UnitType.Percentage) {
					if(Browser.browserType == BrowserType.Netscape4)
						gridTable.Attributes.Add("height", "100%");
					else
						gridTable.Height = Unit.Percentage(100);
				}
			}
			// Top bars fill frame rows from index 0 in list order. Each bar takes one row, plus
			// one spacer row when VerticalIndent is set. Example: Top(with indent), Top(no indent)
			// puts the first bar at row 0 and the second at row 2.
			int ind = 0;
			ASPxGridItem item;
			ButtonBar buttonBar;
			for(int i = 0; i < ButtonBars.Count; i++) {
				item = null;
				buttonBar = ButtonBars[i];
				if(buttonBar.VerticalPosition == VerticalPosition.Top) {
					frameTable.Rows[ind].Cells[0].HorizontalAlign = buttonBar.Style.HorizontalAlign;
					item = (ASPxGridItem)((Table)frameTable.Rows[ind].Cells[0].Controls[0]).Rows[0];
					ind++;
					if(!buttonBar.VerticalIndent.IsEmpty) { ind++; }
					item.MergeStyle(buttonBar.Style);
					for(int j = 0; j < item.Cells.Count; j++) {
						for(int k = 0; k < item.Cells[j].Controls.Count; k++) {
							ImgButtonControl ctrl = item.Cells[j].Controls[k] as ImgButtonControl;
							if(ctrl != null) {
								ctrl.MergeStyle(buttonBar.Style);
							}							
						}
					}
				}
			}
			// Bottom bars are placed from the last frame row upward, in reverse list order: with
			// bottom bars B1 and B2, B2 is styled on the last row and B1 on the one above. ind
			// advances only when the cell holds a bar table.
			ind = 1;
			TableRow btnsRow;
			ButtonBar btnsBar;
			for(int i = ButtonBars.Count - 1; i >= 0; i--) {
				btnsRow = null;
				btnsBar = ButtonBars[i];
				if(btnsBar.VerticalPosition == VerticalPosition.Bottom) {
					TableCell curCell = frameTable.Rows[frameTable.Rows.Count - ind].Cells[0];
					curCell.HorizontalAlign = btnsBar.Style.HorizontalAlign;
					if(curCell.Controls.Count > 0) {
						Table curTable = (Table)curCell.Controls[0];
						btnsRow = (TableRow)curTable.Rows[0];
						ind++;
						if(!btnsBar.VerticalIndent.IsEmpty) { ind++; }
						btnsRow.MergeStyle(btnsBar.Style);
						for(int j = 0; j < btnsRow.Cells.Count; j++) {
							for(int k = 0; k < btnsRow.Cells[j].Controls.Count; k++) {
								ImgButtonControl ctrl = btnsRow.Cells[j].Controls[k] as ImgButtonControl;
								if(ctrl != null) {
									ctrl.MergeStyle(btnsBar.Style);
								}
							}
						}
					}
				}
			}
			PrepareItems(gridTable);
		}
		#endregion
		#region 状态生成
		/// <summary>
		/// Before child controls are restored, the check compares the absolute index with
		/// focusedIndex; afterwards it compares the item index with focusedItemIndex.
		/// </summary>
		internal bool IsItemFocused(ASPxGridItem item) {
			if(!childControlsRestored)
				return item.AbsoluteIndex == focusedIndex;
			return item.ItemIndex == focusedItemIndex;
		}

		/// <summary>
		/// Builds [first visible row, focused row, expanded rows or null], plus a fourth
		/// selected-rows slot only for multi-selection on Netscape4. When child controls are
		/// already restored, the existing restored* fields are saved as they are.
		/// </summary>
		private object SaveRowsState() {
			bool fetchSelectedRows = BehaviorOptions.EnableMultiSelection && Browser.browserType == BrowserType.Netscape4;
			int  itemsCount = fetchSelectedRows ? 4 : 3;
            object[] items = new object[itemsCount]; 
			if(!childControlsRestored) {
				if(firstVisibleIndex >= 0) {
					restoredFirstVisible = CreateWritableRow(rows[firstVisibleIndex]);
				} else {
					restoredFirstVisible = null;
				}
				restoredFocusedRow = null;
				// Insert mode records the row after focusedIndex, and Append mode the row before
				// it. Example: Insert with focusedIndex 2 saves rows[3]; Append with focusedIndex
				// 0 saves nothing.
				switch(ControlMode) {
					case ControlMode.Insert:
						if(focusedIndex < (rows.Count - 1)) {
							restoredFocusedRow = CreateWritableRow(rows[focusedIndex+1]);
						}
						break;
					case ControlMode.Append:
						if(focusedIndex > 0) {
							restoredFocusedRow = CreateWritableRow(rows[focusedIndex-1]);
						}
						break;
					default:
						if(focusedIndex >= 0) {
							restoredFocusedRow = CreateWritableRow(rows[focusedIndex]);
						}
						break;
				}
				if(restoredFocusedRow != null) {
					items[1] = ((IStateManager)restoredFocusedRow).SaveViewState();
				}
				// The expanded-row list is reused and rebuilt with writable copies of the rows
				// currently expanded.
				if(restoredExpandedRows == null) {
					restoredExpandedRows = new RowArray();
				} else {
					restoredExpandedRows.Clear();
				}
				for(int i = 0; i < rows.Count; i++) {
					if(rows[i].Expanded) {
						restoredExpandedRows.Add(CreateWritableRow(rows[i]));
					}
				}
				if (fetchSelectedRows) {
					if (restoredSelectedRows == null) {
						restoredSelectedRows = new RowArray();
					}
					else {
						restoredSelectedRows.Clear();
					}
					for (int i = 0; i < SelectedRows.Count; i++) {
						restoredSelectedRows.Add(CreateWritableRow(selectedRows[i]));
					}
					selectedRestoredFromInput = false;
				}
			}
			if(restoredFirstVisible != null) {
				items[0] = ((IStateManager)restoredFirstVisible).SaveViewState();
			}			
			if(restoredFocusedRow != null) {
				items[1] = ((IStateManager)restoredFocusedRow).SaveViewState();
			}
			object[] expandedRows = null;
			// Expanded rows are persisted only when expanding is not handled on the client;
			// otherwise slot 2 is null.
			if(!IsClientSideExpanding() && restoredExpandedRows != null && restoredExpandedRows.Count > 0) {
				expandedRows = new Object[restoredExpandedRows.Count];
				for(int i = 0; i < restoredExpandedRows.Count; i++) {
					expandedRows[i] = ((IStateManager)restoredExpandedRows[i]).SaveViewState();
				}
			}
			items[2] = expandedRows; 
			if (fetchSelectedRows) {
				object[] selectedRowsState = new Object[restoredSelectedRows.Count];
				for (int i = 0; i < restoredSelectedRows.Count; i++) {
					selectedRowsState[i] = ((IStateManager)restoredSelectedRows[i]).SaveViewState();
				}
				items[3] = selectedRowsState;
			} 
			return items;
		}
		
		/// <summary>
		/// Packs the object's properties into a bitmask, where property i sets bit i. Example:
		/// [true, false, true] gives 1 + 4 = 5. Each property must be bool or the cast throws, and
		/// bit positions follow the order GetProperties returns.
		/// </summary>
		private long SaveOptionsState(object options) {
			long result = 0;
			PropertyInfo[] infos = options.GetType().GetProperties();
			for(int i = 0; i < infos.Length; i++) {
				bool val = (bool)infos[i].GetValue(options, null);
				if(val) {
					result += (long)Math.Pow(2, i);
				}
			}
			return result;
		}
		/// <summary>
		/// Returns exactly the same object as view state.
		/// </summary>
		public object SaveControlState() {
			return SaveViewState();
		}
		/// <summary>
		/// Once child controls are restored, the restored search values are the ones saved. A null
		/// search string clears both keys. They are written before base.SaveViewState so the base
		/// state includes them.
		/// </summary>
		protected override object SaveViewState() {
			string searchString = childControlsRestored ? 
				restoredSearchString : this.searchString;
			int columnIndex = childControlsRestored ? 
				restoredSearchColumn : searchColumn;
			if(searchString != null) {
				ViewState["SrchStr"] = searchString;
				ViewState["SrchCol"] = columnIndex;
			} else {
				ViewState["SrchStr"] = null;
				ViewState["SrchCol"] = null;
			}
			object baseState = base.SaveViewState();
			if(childControlsCreated) {
                object[] states = new object[8];
				//保存属性
				if(appearanceOptions != null) 
					states[0] = SaveOptionsState(appearanceOptions);
				if(behaviorOptions != null) 
					states[1] = SaveOptionsState(behaviorOptions);
				if(layoutOptions != null) 
					states[2] = SaveOptionsState(layoutOptions);
				if(navigatorButtons != null) 
					states[3] = SaveOptionsState(navigatorButtons);
				if(pagerButtons != null) 
					states[4] = SaveOptionsState(pagerButtons);
				if(statusBarSections != null) 
					states[5] = SaveOptionsState(statusBarSections);
				if(layoutOptions != null) 
					states[6] = SaveOptionsState(layoutOptions);
				if(searchOptions != null) 
					states[7] = SaveOptionsState(searchOptions);
				//保存标题、图片、风格、列集合、行集合
				object[] states2 = new object[3];
				states2[0] = ((IStateManager)Images).SaveViewState();
				states2[1] = ((IStateManager)ButtonTitles).SaveViewState();
				states2[2] = ((IStateManager)StatusBarSectionCaptions).SaveViewState();
				object[] states3 = new object[2];
				states3[0] = ((IStateManager)buttonBars).SaveViewState();
				states3[1] = ((IStateManager)statusBars).SaveViewState();
				object states4 = columnCollection != null?((IStateManager)columnCollection).SaveViewState():null;
				object states5 = SaveRowsState();
				// One entry per GetAllStyles slot, eleven in total. A style that was never created
				// is stored as null, which keeps the positions fixed.
				ArrayList styles = GetAllStyles();
				object[] states6 = new object[styles.Count];
				for(int i = 0; i < styles.Count; i++) {
					states6[i] = styles[i] != null? ((IStateManager)styles[i]).SaveViewState() : null;
				}
				object[] states7 = null;
				if(autoGenColumnsArray != null && autoGenColumnsArray.Count > 0) {
					states7 = new object[autoGenColumnsArray.Count];
					for(int i = 0; i < states7.Length; i++) {
						states7[i] = ((IStateManager)autoGenColumnsArray[i]).SaveViewState();
					}
				}
				object states8 = null;
				if(groupSummary != null) {
					states8 = ((IStateManager)groupSummary).SaveViewState();
				}
		
				return new object[] {baseState, states, states2, states3, states4,states5, states6, states7, states8};
			} else {
				return baseState;
			}
		}	
		/// <summary>
		/// Maps a saved style slot back to its public style property. Indexes 0 to 10 follow
		/// GetAllStyles' order; any other index returns null.
		/// </summary>
		private TableItemStyle CallStylePropertyGet(int styleIndex) {
			switch(styleIndex) {
				case 0: return GroupPanelStyle;
				case 1: return HeaderStyle;
				case 2: return ItemStyle;
				case 3: return AlternatingItemStyle;
				case 4: return EditItemStyle;
				case 5: return GroupItemStyle;
				case 6: return FooterStyle;
				case 7: return StatusBarStyle;
				case 8: return PagerStyle;
				case 9: return SearchItemStyle;
				case 10: return PreviewStyle;
				default: return null;
			}
		}
		/// <summary>
		/// 获得所有Style
		/// </summary>
		private ArrayList GetAllStyles() {
			// This order defines the style slots in saved state, so reordering or inserting shifts
			// every later index.
			ArrayList result = new ArrayList();
			result.Add(groupPanelStyle);
			result.Add(headerStyle);
			result.Add(itemStyle);
			result.Add(alternatingItemStyle);
			result.Add(editItemStyle);
			result.Add(groupItemStyle);
			result.Add(footerStyle);
			result.Add(statusBarStyle);
			result.Add(pagerStyle);
			result.Add(searchItemStyle);
			result.Add(previewStyle);
			return result;
		}

		#endregion
	}
}
