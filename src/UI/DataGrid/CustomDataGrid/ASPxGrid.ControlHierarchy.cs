/*
 * Builds the grid's server control tree and its button bars. CreateColumnSet fills internalColumns
 * in display order. CreateControlHierarchy first calls CreateColumnSet, then nests up to three
 * tables (frame, grid, rows) and adds items top to bottom. When children view state is enabled, it
 * then snapshots per-row state into ViewState. CreateButtonBarItem renders each bar's buttons as
 * cells whose client handler calls carry RenderID and an id from CreateBarButtonID. Output
 * branches throughout on browser type (Netscape4, Netscape5, IE4/IE5).
 */
using System; 
using System.ComponentModel; 
using System.Design; 
using System.Drawing; 
using System.Windows.Forms; 
using System.Web; 
using System.Web.Security; 
using System.Web.UI; 
using System.Web.UI.HtmlControls; 
using System.Web.UI.WebControls; 
namespace WebCtrl.UI.DataGrid.CustomDataGrid { 
	public partial class ASPxGrid : WebControl, IPostBackEventHandler, INamingContainer { 
		/// <summary>
		/// Initializes all columns of the DataGrid.
		/// </summary>
		protected void CreateColumnSet(bool useDataSource) {
			// The flag stays true only while the column set is being rebuilt; the finally block
			// clears it even when a step throws.
			this.inCreateColumns = true;
			
			try {
				ClearColumns();
				this.headerSamples = null;
				
				// The indicator column, owned by this grid through SetOwnerCore, is always the
				// first entry when shown.
				if (this.AppearanceOptions.ShowIndicator) {
					IndicatorColumn column = new IndicatorColumn();
					column.SetOwnerCore(this);
					this.internalColumns.Add(column);
				}	
				
				if (this.AutoGenerateColumns) {
					if (useDataSource) {
						if (this.autoGenColumnsArray == null) {
							this.autoGenColumnsArray = new ColumnArray();
						}
						
						this.autoGenColumnsArray.Clear();
						RetrieveColumns(true);

						// A width held in ViewState is applied again after the columns are
						// retrieved, except while inSetWidth is set.
						object widthStateProperty =  ViewState["Width"];
						if(widthStateProperty != null && !inSetWidth) {
							this.SetWidth((Unit)widthStateProperty);
						}
					}
					
					if (this.autoGenColumnsArray != null) {
						for(int i = 0; i < this.autoGenColumnsArray.Count; i++) {
							this.internalColumns.Add(this.autoGenColumnsArray[i]);
						}
					}
					this.firstColumnIndex = - 1;
				}
				else {
					// Leading row-button columns go before the grouping indents and are counted in
					// rowBtnColumnCount. Example: visible [RowBtn, A, B] with two group columns
					// gives [indicator, RowBtn, indent, indent, A, B] and firstColumnIndex 1.
					this.firstColumnIndex = 0;
					while (firstColumnIndex < this.VisibleColumns.Count && this.VisibleColumns[firstColumnIndex] is RowBtnBaseColumn) {
						this.internalColumns.Add(this.VisibleColumns[firstColumnIndex]);
						this.rowBtnColumnCount++;
						this.firstColumnIndex++;
					}

					for(int j = 0; j < this.GroupColumns.Count; j++) {
						GroupingIndentColumn column = new GroupingIndentColumn();
						column.SetOwnerCore(this);
						this.internalColumns.Add(column);
					}
					
					// The remaining visible columns are added from firstColumnIndex on;
					// RowBtnColumn entries among them also raise rowBtnColumnCount.
					for (int i = this.firstColumnIndex; i < this.VisibleColumns.Count; i++) {
						this.internalColumns.Add(this.VisibleColumns[i]);
						if (this.VisibleColumns[i] is RowBtnColumn) {
							this.rowBtnColumnCount++;
						}
					}
					// Sized by Columns.Count, which covers all columns and not only the visible
					// ones.
					this.headerSamples = new TableCell[this.Columns.Count];
				}
				
				// Each column is initialized only after the whole list is assembled, in list
				// order.
				for (int i = 0; i < this.internalColumns.Count; i++) {
					this.internalColumns[i].InitializeCore();
				}
				
				// Set only when every step above succeeded.
				this.columnSetCreated = true;
			} 
			finally {
				this.inCreateColumns = false;
			}
		}

		/// <summary>
		/// Resets the restore flags, rebuilds columns from the data source, and builds tables and
		/// items only when both dataController and rows exist.
		/// </summary>
		private void CreateControlHierarchy() {

			this.childControlsRestored = false;
			this.actualVisibleCount = 0;
			
			this.CreateColumnSet(true);

			// Remembers the parity of the focused row; it is saved to ViewState only for
			// Netscape4.
			EvenOdd focusedRowOddEven = EvenOdd.Undefined;
			if (this.dataController != null && this.rows != null) {
				if (this.AppearanceOptions.ShowPreview) {
					this.ResolvePreviewField();
				}
				// A new collection on each build; items are appended in the order they are
				// created, matching their position on the page.
				this.itemCollection = new ItemCollection();
				
				// Top non-pager button bars are added to frameTable before the row that holds
				// gridTable, so they appear above the grid.
				this.frameTable = new Table();
				this.Controls.Add(this.frameTable);
				
				for (int i = 0; i < this.ButtonBars.Count; i++) {
					if (ButtonBars[i].VerticalPosition == VerticalPosition.Top && ButtonBars[i].ButtonBarType != ButtonBarType.Pager) {
						this.itemCollection.Add(CreateButtonBarItem(this.frameTable, ButtonBars[i], true));
					}
				}
				
				// In single-table mode every part goes into frameTable itself; otherwise gridTable
				// sits in the single cell of a new frameTable row.
				if (!this.LayoutOptions.RenderInSingleTable) {
					TableRow row = new TableRow();
					this.frameTable.Rows.Add(row);
					row.Cells.Add(new TableCell());
					
					this.gridTable = new Table();
					row.Cells[0].Controls.Add(this.gridTable);
				}
				else {
					this.gridTable = this.frameTable;
				}

				if (this.AppearanceOptions.ShowGroupPanel) {
					this.itemCollection.Add(CreateItem(this.gridTable, -1, ItemType.GroupPanel, true, null, null));
				}
				
				// Netscape4 gets a hidden image before and after the grid content.
				if (this.Browser.browserType == BrowserType.Netscape4 ) {
					CreateNS4HiddenImg(true);
				}

				// With a scroller, headers, rows and footer go into the table nested inside the
				// scroller's first cell, so they scroll, while pager and status bars stay in
				// gridTable.
				if (this.IsScrollBarShown()) {
					ASPxGridItem item = CreateItem(this.gridTable, -1, ItemType.Scroller, true, null, null);
					this.itemCollection.Add(item);
					this.rowsTable = item.Cells[0].Controls[0].Controls[0] as Table;
				}
				else {
					this.rowsTable = this.gridTable;
				}

				if (this.AppearanceOptions.ShowHeaders) {
					this.headers = CreateItem(this.rowsTable, -1, ItemType.Header, true, null, null);
					this.itemCollection.Add(this.headers);
				}

				if (this.AppearanceOptions.ShowSearchItem && this.SearchItemPosition == VerticalPosition.Top) {
					this.itemCollection.Add(CreateItem(this.rowsTable, -1, ItemType.Search, true, null, null));
				}

				// Paging loop: it starts at firstVisibleIndex and stops after PageSize displayed
				// rows, where PageSize 0 means no limit. Example: PageSize 10, firstVisibleIndex
				// 20 renders rows from 20 until 10 have been shown.
				int itemsDisplayed = 0;
				this.focusedItemIndex = -1;
				if (this.firstVisibleIndex >= 0) {
					for (int i = this.firstVisibleIndex; (itemsDisplayed < this.PageSize || this.PageSize == 0) && i < this.rows.Count; i++) {
						Row row = this.rows[i];
						// Hidden rows are rendered only for client-side expanding; they get
						// display:none and still count toward itemsDisplayed.
						if (row.Visible || this.IsClientSideExpanding()) {
						
							ItemType itemType;

							// A row above the deepest group level is a group row. The focused row
							// becomes an EditItem in editing mode, Odd rows become alternating
							// items, and all others are plain items.
							if (row.Level < this.groupColumns.Count) {
								itemType  = ItemType.GroupItem;
							}
							else if (i == this.focusedIndex && this.IsEditingMode()) {
								itemType  = ItemType.EditItem;
							}
							else if (row.EvenOdd == EvenOdd.Odd) {
								itemType  = ItemType.AlternatingItem;
							}
							else {
								itemType  = ItemType.Item;
							}
							
							ASPxGridItem item = CreateItem(this.rowsTable, i, itemType, true, row, row.DataControllerRow);
							this.itemCollection.Add(item);
							
							if (this.Browser.browserType != BrowserType.Netscape4) {
								// The row id ends in "TR" for rows at full group depth and "GTR"
								// for group rows.
								item.Attributes.Add("id", CreateRowID(row, row.Level == this.GroupColumns.Count?"TR":"GTR"));
							}

							if (!row.Visible) {
								item.Style.Add("display", "none");
							}
							item.Attributes.Add("height", this.ItemHeight.ToString());
							
							// For IE4/IE5, OnTRCl() is placed before any onclick the item already
							// has, so it runs first.
							if (this.Enabled) {
								if (this.Browser.browserType == BrowserType.IE5 || this.Browser.browserType == BrowserType.IE4) {
									if (item.Attributes["onclick"] == null) {
										item.Attributes.Add("onclick", "OnTRCl();");
									}
									else {
										item.Attributes["onclick"] = "OnTRCl();" + item.Attributes["onclick"];
									}
								}
							}

							// Stores the row index i, not the item position; if several items
							// report focus, the last one wins.
							if (this.IsItemFocused(item)) {
								this.focusedItemIndex = i;
								focusedRowOddEven = row.EvenOdd;
							}
							
							// Each non-group row may be followed by a preview item for the same
							// row. Its id has a "~preview" suffix and it uses PreviewHeight.
							if (this.AppearanceOptions.ShowPreview && itemType  != ItemType.GroupItem) {
								item = CreateItem(this.rowsTable, i, ItemType.Preview, true, row, row.DataControllerRow);
								this.itemCollection.Add(item);
							
								if (this.Browser.browserType != BrowserType.Netscape4) {
									item.Attributes.Add("id", CreateRowID(row, "TR")+"~preview");
								}

								if (!row.Visible) {
									item.Style.Add("display", "none");
								}
								item.Attributes.Add("height", this.PreviewHeight.ToString());
							
								if (this.Enabled) {
									if (this.Browser.browserType == BrowserType.IE5 || this.Browser.browserType == BrowserType.IE4) {
										if (item.Attributes["onclick"] == null) {
											item.Attributes.Add("onclick", "OnTRCl();");
										}
										else {
											item.Attributes["onclick"] = "OnTRCl();" + item.Attributes["onclick"];
										}
									}
								}

								if (this.IsItemFocused(item)) {
									this.focusedItemIndex = i;
									focusedRowOddEven = row.EvenOdd;
								}
							}
							// A data row and its preview count as one displayed item.
							itemsDisplayed++;
						}
					}
					// Read by GetSpaceRowCount and used to build the LastVisible ViewState entry.
					this.actualVisibleCount = itemsDisplayed;
				}

				{
					// The space item is always added after the data rows. It gets empty id and
					// onclick attributes on the same browser conditions as data rows.
					ASPxGridItem item = CreateItem(this.rowsTable, -1, ItemType.Space, true, null, null);
					this.itemCollection.Add(item);

					if (this.Browser.browserType != BrowserType.Netscape4) {
						item.Attributes.Add("id", "");
					}
					if (this.Enabled) {
						if (this.Browser.browserType == BrowserType.IE5 || this.Browser.browserType == BrowserType.IE4) {
							item.Attributes.Add("onclick", "");
						}
					}
				}

				// The footer gets the same empty id and onclick treatment as the space item.
				if (this.AppearanceOptions.ShowFooter) {
					ASPxGridItem item = CreateItem(this.rowsTable, -1, ItemType.Footer, true, null, null);
					this.itemCollection.Add(item);

					if (this.Browser.browserType != BrowserType.Netscape4) {
						item.Attributes.Add("id", "");
					}
					if (this.Enabled) {
						if (this.Browser.browserType == BrowserType.IE5 || this.Browser.browserType == BrowserType.IE4) {
							item.Attributes.Add("onclick", "");
						}
					}
				}

				if (this.AppearanceOptions.ShowSearchItem && this.SearchItemPosition == VerticalPosition.Bottom) {
					this.itemCollection.Add(CreateItem(this.rowsTable, -1, ItemType.Search, true, null, null));
				}

				// Pager bars go into gridTable whatever their VerticalPosition, below the rows
				// table content.
				for (int i = 0; i < this.ButtonBars.Count; i++) {
					if (ButtonBars[i].ButtonBarType == ButtonBarType.Pager) {
						this.itemCollection.Add(CreateButtonBarItem(this.gridTable, ButtonBars[i], true));
					}
				}
				
				// Status bars follow the pager bars in gridTable, with empty id and onclick
				// attributes.
				for (int i = 0; i < this.StatusBars.Count; i++) {
					ASPxGridItem item = CreateStatusBarItem(this.gridTable, StatusBars[i], true);
					this.itemCollection.Add(item);

					if (this.Browser.browserType != BrowserType.Netscape4) {
						item.Attributes.Add("id", "");
					}
					if (this.Enabled) {
						if (this.Browser.browserType == BrowserType.IE5 || this.Browser.browserType == BrowserType.IE4) {
							item.Attributes.Add("onclick", "");
						}
					}
				}
				
				if (this.Browser.browserType == BrowserType.Netscape4 ) {
					CreateNS4HiddenImg(false);
				}
				
				// Bottom non-pager bars go into frameTable after gridTable, so they sit below the
				// whole grid.
				for (int i = 0; i < this.ButtonBars.Count; i++) {
					if (ButtonBars[i].VerticalPosition == VerticalPosition.Bottom && ButtonBars[i].ButtonBarType != ButtonBarType.Pager) {
						this.itemCollection.Add(CreateButtonBarItem(this.frameTable, ButtonBars[i], true));
					}
				}
			}
			
			if (this.BehaviorOptions.EnableChildrenViewState ) {
				// Parallel arrays are indexed by row position in gridTable. Rows that are not
				// ASPxGridItem get a null type. Only Item, AlternatingItem, EditItem and GroupItem
				// store level, key, expanded and selected; other rows keep the defaults 0, null
				// and false.
				object[] itemTypes = new object[this.gridTable.Rows.Count];
				int[] itemLevels = new int[this.gridTable.Rows.Count];
				object[] itemKeyValues = new object[this.gridTable.Rows.Count];
				bool[] itemsExpanded = new bool[this.gridTable.Rows.Count];
				bool[] itemsSelected = new bool[this.gridTable.Rows.Count];
				for (int i = 0; i < this.gridTable.Rows.Count; i++) {
					if (this.gridTable.Rows[i] is ASPxGridItem) {
						ASPxGridItem item = this.gridTable.Rows[i] as ASPxGridItem;
						ItemType type = item.ItemType ;
						bool containsRow = (type == ItemType.Item || type == ItemType.AlternatingItem || type == ItemType.EditItem || type == ItemType.GroupItem);
						itemTypes[i ] = type;
						if (containsRow) {
							itemLevels[i ] = item.Row.Level;
							itemKeyValues[i ] = item.Row.KeyValue;
							itemsExpanded[i ] = item.Row.Expanded;
							itemsSelected[i ] = item.Row.Selected;
						}
					}
					else {
						itemTypes[i ] = null;
					}
				}
				// The even/odd of the focused item is stored only for Netscape4.
				ViewState["_!FocusedItemIndex"] = this.focusedItemIndex;
				if (this.Browser.browserType == BrowserType.Netscape4) {
					ViewState["_!FocusedItemEvenOdd"] = focusedRowOddEven;
				}
				ViewState["_!ItemTypes"] = itemTypes;
				ViewState["_!ItemLevels"] = itemLevels;
				ViewState["_!ItemKeyValues"] = itemKeyValues;
				ViewState["_!ItemsExpanded"] = itemsExpanded;
				// Selection flags are saved only when multi-selection is enabled.
				if (this.BehaviorOptions.EnableMultiSelection) {
					ViewState["_!ItemsSelected"] = itemsSelected;
				}
				ViewState["_!FirstVisible"] = this.firstVisibleIndex;
				// This is an exclusive end index. Example: first 20 with 10 shown gives 30.
				ViewState["_!LastVisible"] = (this.firstVisibleIndex + this.actualVisibleCount);
				ViewState["_!TotalVisible"] = this.visibleCount;
				ViewState["_!TotalRows"] = (this.rows != null?this.rows.Count:0);
				ViewState["_!RecordCount"] = (this.dataController != null?this.dataController.Count:0);
				ViewState["_!PageIndex"] = this.CurrentPageIndex;
				ViewState["_!PageCount"] = this.PageCount;
				ViewState["_!FocusedEvenOdd"] = (this.FocusedRow != null?this.FocusedRow.EvenOdd:EvenOdd.Undefined);
				// Scroll offsets are copied from the postback request fields RenderID +
				// "ScrollLeft"/"ScrollTop" when present and non-empty. The top value gets ";\n"
				// appended.
				if (this.IsHorzScrollBarShown() && isPostBack && Page.Request.Params[RenderID + "ScrollLeft"] != null && Page.Request.Params[RenderID + "ScrollLeft"] != "" ) {
					ViewState["_!ScrollLeft"] = Page.Request.Params[RenderID + "ScrollLeft"];
				}
				if (this.IsVertScrollBarShown() && isPostBack && Page.Request.Params[RenderID + "ScrollTop"] != null && Page.Request.Params[RenderID + "ScrollTop"] != "" ) {
					ViewState["_!ScrollTop"] = Page.Request.Params[RenderID + "ScrollTop"] + ";\n";
				}

				// With a scroller, rowsTable is a separate table, so its rows are snapshotted the
				// same way under the "_!Scrll" keys.
				if (this.rowsTable != this.gridTable) {
					object[] itemTypes2 = new object[this.rowsTable.Rows.Count];
					int[] itemLevels2 = new int[this.rowsTable.Rows.Count];
					object[] itemKeyValues2 = new object[this.rowsTable.Rows.Count];
					bool[] itemsExpanded2 = new bool[this.rowsTable.Rows.Count];
					bool[] itemsSelected2 = new bool[this.rowsTable.Rows.Count];
					for (int i = 0; i < this.rowsTable.Rows.Count; i++) {
						if (this.rowsTable.Rows[i] is ASPxGridItem) {
							ASPxGridItem item = this.rowsTable.Rows[i] as ASPxGridItem;
							ItemType type = item.ItemType;
							bool containsRow = (type == ItemType.Item || type == ItemType.AlternatingItem || type == ItemType.EditItem || type == ItemType.GroupItem);
							itemTypes2[i ] = type;
							if (containsRow) {
								itemLevels2[i ] = item.Row.Level;
								itemKeyValues2[i ] = item.Row.KeyValue;
								itemsExpanded2[i ] = item.Row.Expanded;
								itemsSelected2[i ] = item.Row.Selected;
							}
						}
						else {
							itemTypes2[i ] = null;
						}
					}
					ViewState["_!ScrllItemTypes"] = itemTypes2;
					ViewState["_!ScrllItemLevels"] = itemLevels2;
					ViewState["_!ScrllItemKeyValues"] = itemKeyValues2;
					ViewState["_!ScrllItemsExpanded"] = itemsExpanded2;
					if (this.BehaviorOptions.EnableMultiSelection) {
						ViewState["_!ScrllItemsSelected"] = itemsSelected2;
					}
				}

			}			
			
			// Marks the tree as freshly built, so no restore from view state is pending.
			this.childControlsCreated = true;
			this.needToRestoreChildControls = false;
		}

		/// <summary>
		/// With ShowEmptyRows and paging, this returns the count of filler rows that keep the page
		/// height. Example: PageSize 10 with 7 shown gives 3. Otherwise it returns 1 when the
		/// platform name contains "MAC" in any letter case, and 0 for any other platform.
		/// </summary>
		internal int GetSpaceRowCount() {
			if (this.LayoutOptions.ShowEmptyRows && this.PageSize > 0) {
				return (this.PageSize - this.actualVisibleCount);
			}
			else {
				return this.browser.platform.ToUpper().IndexOf("MAC") < 0?0:1;
			}
		}

			/// <summary>
			/// Indent placement puts the indent between the bar and the grid: bottom bars get it
			/// before the bar row, top bars after it. In single-table mode the cell spans internal
			/// plus group column counts.
			/// </summary>
			private ASPxGridItem CreateButtonBarItem(Table table, ButtonBar bar, bool dataBind) {
			if (bar.VerticalPosition == VerticalPosition.Bottom) {
				if (!bar.VerticalIndent.IsEmpty) {
					this.CreateButtonBarIndent(table, bar.VerticalIndent);
				}
			}
			TableRow row = new TableRow();
			table.Rows.Add(row);
			row.Cells.Add(new TableCell());
			if (this.LayoutOptions.RenderInSingleTable) {
				if (this.groupColumns != null) {
					row.Cells[0].ColumnSpan = this.internalColumns.Count + this.groupColumns.Count;
				}
				else {
					row.Cells[0].ColumnSpan = this.internalColumns.Count;
				}
			}

			Table innerTable = this.CreateTable();
			row.Cells[0].Controls.Add(innerTable);
			if (bar.ButtonBarType == ButtonBarType.Pager) {
				row.Cells[0].HorizontalAlign = bar.HorizontalPosition ;
			}
			
			Browser browser = this.Browser;
			
			ASPxGridItem item = new ASPxGridItem(this, -1, ItemType.ButtonBar);
			// OnItemCreated is raised before the item is added to innerTable. DataBind and
			// OnItemDataBound follow only when dataBind is true.
			ItemEventArgs e = new ItemEventArgs(item);

			item.Height = bar.GetHeight();
			
			for(int i = 0; i < bar.BarItems.Count; i++) {
				if (bar.BarItems[i].BarButtonType == BarButtonType.ChangePageSize) {
					this.CreateEditBarButton(item, bar.BarItems[i], this.PageSize.ToString(), false, true);
				}
				else if (bar.BarItems[i].BarButtonType == BarButtonType.GoToPage) {
					// Uses the live CurrentPageIndex on a fresh build and the ViewState value when
					// controls were restored; the edit box shows it 1-based.
					int pageIndex = !this.childControlsRestored?this.CurrentPageIndex:(int)this.ViewState["_!PageIndex"];
					this.CreateEditBarButton(item, bar.BarItems[i], (pageIndex+1).ToString(), true, true);
				}
				else if (bar.BarItems[i].BarButtonType == BarButtonType.SelectPage) {
					this.CreateSelectPage(item, bar.BarItems[i]);
				}
				else if (bar.BarItems[i].BarButtonType == BarButtonType.PageIndexes) {
					this.CreateHorizontalIndent(item, bar.BarItems[i]);
					int pageCount = !this.childControlsRestored?this.PageCount:(int)this.ViewState["_!PageCount"];
					int pageIndex = !this.childControlsRestored?this.CurrentPageIndex:(int)this.ViewState["_!PageIndex"];
					// The custom pager mode takes the current page from SelectPagerIndex instead.
					if (this.PagerMode == PagerMode.Custom) {
						pageIndex = this.SelectPagerIndex ;
					}
					// Centres a window of page buttons on the current page, then shifts and clamps
					// it inside the page range. Example: 20 pages, 5 buttons, page 18 gives start
					// 16; since 16+5 >= 20 the start becomes 15, so the buttons show 16–20.
					int startIndex = pageIndex - this.PageIndexButtonCount/2;
					if (startIndex + this.PageIndexButtonCount >= pageCount) {
						startIndex = pageCount - this.PageIndexButtonCount;
					}
					if (startIndex < 0) {
						startIndex = 0;
					}
					
					// With fewer pages than buttons, only pageCount buttons are made; for example
					// 3 pages give start 0 and 3 buttons.
					int endIndex = (pageCount<=this.PageIndexButtonCount)?pageCount:this.PageIndexButtonCount;
					for (int pageNumber = 0; pageNumber < endIndex; pageNumber++) {
						if (startIndex + pageNumber == pageIndex) {
							CreatePageIndexButton(item, bar.BarItems[i], startIndex + pageNumber, true);
						}
						else {
							CreatePageIndexButton(item, bar.BarItems[i], startIndex + pageNumber, false);
						}
					}
				}
				else if (bar.BarItems[i].BarButtonType == BarButtonType.Search) {
					CreateSearchBarButton(item, bar.BarItems[i]);
				}
				else if (bar.BarItems[i].BarButtonType == BarButtonType.Ok || bar.BarItems[i].BarButtonType == BarButtonType.Cancel) {
					// Ok and Cancel buttons are created only while in editing mode.
					if (this.IsEditingMode()) {
						CreateBarButton(item, bar.BarItems[i], true);
					}
				}
				else {
					CreateBarButton(item, bar.BarItems[i], true);
				}
			}
			
			this.OnItemCreated(e);
			
			innerTable.Rows.Add(item);

			if (dataBind) {
				item.DataBind();
				this.OnItemDataBound (e );
			}
			if (bar.VerticalPosition == VerticalPosition.Top) {
				if (!bar.VerticalIndent.IsEmpty) {
					this.CreateButtonBarIndent(table, bar.VerticalIndent);
				}
			}

			return item;
		}
		
		/// <summary>
		/// Builds "barIndex~itemIndex" from the bar's position in ButtonBars and the button's
		/// position in its owner. Example: the fourth item of the second bar gives "1~3".
		/// </summary>
		internal string CreateBarButtonID(BarItem button) {
			return this.ButtonBars.IndexOf(button.Owner.Owner) + "~" + button.Owner.IndexOf(button);
		}
		
		/// <summary>
		/// The indent cell is added only when HorizontalIndent is set. On Netscape4 it holds a 1x1
		/// image.
		/// </summary>
		private void CreateHorizontalIndent(ASPxGridItem item , BarButton barButton) {
			if (!barButton.HorizontalIndent.IsEmpty) {
				TableCell indentCell = new TableCell() ;
				indentCell.Attributes.Add("width",barButton.HorizontalIndent.ToString ()) ;
				item.Cells.Add(indentCell);
				if (this.Browser.browserType == BrowserType.Netscape4) {
					HtmlImage img1x1 = new HtmlImage();
					img1x1.Src = this.img1x1;
					indentCell.Controls.Add(img1x1);
				}
			}
		}
		
		/// <summary>
		/// Without a template, the built-in image button carries the click script on the control
		/// for Netscape4 and on the cell for other browsers. With a template, a bar-button cell is
		/// created and the template is instantiated into it.
		/// </summary>
		private void CreateBarButton(ASPxGridItem item , BarButton barButton , bool createIndent) {
			if (createIndent) {
				this.CreateHorizontalIndent(item , barButton);
			}
			TableCell cell;

			ITemplate template = barButton.GetBtnTemplate();
			Unit w = barButton.GetBtnWidth();
			Unit h = barButton.GetBtnHeight();
			
			if (template == null) {
				cell = new TableCell() ;
				if (this.Browser.browserType == BrowserType.Netscape4 ) {
					cell.BackColor = barButton.GetBtnBackColor();
					ImgButtonControlNS4 ctrl = new ImgButtonControlNS4(this.LayoutOptions.FlatStyle) ;
					ctrl.ImgSrc = barButton.GetBtnImgUrl(true);
					ctrl.Text = barButton.Text;
					ctrl.Img1x1 = this.Img1x1;
					if (Enabled) {
						// Select-page and navigation buttons pass the client event as the first
						// handler argument; the call has the form Handler(event, "RenderID",
						// "bar~item").
						bool withEvent = (barButton.BarButtonType == BarButtonType.SelectPage || barButton.BarButtonType == BarButtonType.MovePrevPage ||
										  barButton.BarButtonType == BarButtonType.MovePrev || barButton.BarButtonType == BarButtonType.MoveNext ||
										  barButton.BarButtonType == BarButtonType.MoveNextPage ||
										  barButton.BarButtonType == BarButtonType.MoveLast);
						ctrl.OnClick =
							barButton.GetBtnHandlerName() + "(" + ((withEvent) ? "event, " : "") + "\"" + this.RenderID + "\", \""
							+ this.CreateBarButtonID(barButton) + "\")";
					}
					ctrl.Height = h ;
					ctrl.Width = w ;
					cell.Controls.Add(ctrl);
				}
				else {
					ImgButtonControl ctrl = new ImgButtonControl(false);
					// At run time a CSS class name is used; at design time the same style is
					// written inline.
					if (!this.DesignTime) {
						ctrl.CssClass = this.GetBarButtonStyleName();
					}
					else {
						this.AddStyleAttributes(ctrl.Style, this.GetBarButtonStyleAttributes());
					}
					ctrl.ImgSrc = barButton.GetBtnImgUrl(false);
					ctrl.Text = barButton.Text;
					ctrl.Height = h ;
					ctrl.Width = w ;
					ctrl.BackColor = barButton.GetBtnBackColor();
					if (this.LayoutOptions.HotTrack && Enabled) {
						// Flat style uses the hot-track colours; other styles use the bright and
						// dark border colours. Both are passed as HTML colour strings, with "this"
						// first on Netscape5.
						Color hotBackColor = (this.LayoutOptions.FlatStyle)?this.BarBtnHotTrackBackColor:this.brightBtnBorder;
						Color hotForeColor = (this.LayoutOptions.FlatStyle)?this.BarBtnHotTrackBorderColor:this.darkBtnBorder;
						ctrl.OnMouseMove = "OnBMMove(" + ((this.Browser.browserType == BrowserType.Netscape5)?"this,":"") + ((this.LayoutOptions.FlatStyle)?"true,":"false,") + "\"" + System.Drawing.ColorTranslator.ToHtml(hotBackColor) + "\"" + ",\"" + System.Drawing.ColorTranslator.ToHtml(hotForeColor) + "\")";
						ctrl.OnMouseOut = "OnBMOut()";
					}
					cell.Controls.Add(ctrl);
				}
			}
			else {
				cell = new ASPxGridBarBtnCell(this, item, barButton.BarButtonType, barButton.GetBtnImgUrl(this.Browser.browserType == BrowserType.Netscape4), barButton.Text, w, h);
				template.InstantiateIn(cell);
			}
			if (this.Browser.browserType != BrowserType.Netscape4 && Enabled) {
				// Outside Netscape4 the event argument is passed only on Netscape5, and
				// ChangePageSize is also included in the types that pass it.
				bool withEvent = (this.Browser.browserType == BrowserType.Netscape5 &&
								  (barButton.BarButtonType == BarButtonType.ChangePageSize ||
								  barButton.BarButtonType == BarButtonType.SelectPage || barButton.BarButtonType == BarButtonType.MovePrevPage ||
								  barButton.BarButtonType == BarButtonType.MovePrev || barButton.BarButtonType == BarButtonType.MoveNext ||
								  barButton.BarButtonType == BarButtonType.MoveNextPage ||
								  barButton.BarButtonType == BarButtonType.MoveLast));
				cell.Attributes.Add("onclick", barButton.GetBtnHandlerName() + "(" + ((withEvent) ? "event, " : "") +
											"\"" + this.RenderID +	"\", \""
											+ this.CreateBarButtonID(barButton) + "\")");
				cell.Attributes.Add("language", "javascript");
			}
			cell.Attributes.Add("title", barButton.GetBtnTitle() );
			cell.Height = h ;
			cell.Width = w ;
			item.Cells.Add(cell);
		}


		/// <summary>
		/// Labels and handler arguments are 1-based (pageIndex+1). The handler receives the page
		/// number before the button id.
		/// </summary>
		private void CreatePageIndexButton(ASPxGridItem item , BarButton barButton , int pageIndex, bool bCurrentIndex) {
			TableCell cell ;

			ITemplate template = barButton.GetBtnTemplate();
			Unit w = barButton.GetBtnWidth();
			Unit h = barButton.GetBtnHeight();
			
			if (template == null) {
				cell = new TableCell() ;
				if (this.Browser.browserType == BrowserType.Netscape4 ) {
					ImgButtonControlNS4 ctrl = new ImgButtonControlNS4(this.LayoutOptions.FlatStyle) ;
					if (Enabled) {
						ctrl.OnClick =
							barButton.GetBtnHandlerName() + "(\"" + this.RenderID +
							"\", " + (pageIndex+1).ToString() + ", " + "\"" + this.CreateBarButtonID(barButton) + "\")";
					}
					ctrl.Text = (pageIndex+1).ToString();
					ctrl.CssClass = this.GetPageIndexButtonNS4StyleName(this.ButtonBars.IndexOf(barButton.Owner.Owner));
					ctrl.Img1x1 = this.Img1x1;
					ctrl.Height = h ;
					ctrl.Width = w ;
					cell.Controls.Add(ctrl);
				}
				else {
					ImgButtonControl ctrl = new ImgButtonControl(false);
					if (!this.DesignTime) {
						ctrl.CssClass = this.GetBarButtonStyleName();
					}
					else {
						this.AddStyleAttributes(ctrl.Style, this.GetBarButtonStyleAttributes());
					}
					ctrl.Text = (pageIndex+1).ToString();
					ctrl.Height = h ;
					ctrl.Width = w ;
					ctrl.BackColor = barButton.GetBtnBackColor();
					// Page numbers default to blue text. The font is copied from the button style
					// when one exists.
					ctrl.ForeColor = System.Drawing.Color.Blue;
					TableItemStyle barBtnStyle = barButton.GetBtnStyle();
					if (barBtnStyle != null) {
						ctrl.Font.CopyFrom(barBtnStyle.Font);
					}
					// With hot tracking, the current page turns black and has no hover colour.
					// Other pages turn purple on hover and return to their colour on mouse out.
					if (this.LayoutOptions.HotTrack && Enabled) {
						if (bCurrentIndex) {
							ctrl.ForeColor = System.Drawing.Color.Black;
							ctrl.OnMouseOut = "OnBMOut()";
						}
						else {
							ctrl.OnMouseMove = "this.style.color='" + System.Drawing.ColorTranslator.ToHtml(Color.Purple) + "'";
							ctrl.OnMouseOut = "this.style.color='" + System.Drawing.ColorTranslator.ToHtml(ctrl.ForeColor) + "';OnBMOut()";
						}
					}
					cell.Controls.Add(ctrl);
				}
			}
			else {
				cell = new ASPxGridPageIndexBtnCell(this, item, pageIndex+1, w, h);
				template.InstantiateIn(cell);
			}
			if (this.Browser.browserType != BrowserType.Netscape4 && Enabled) {
				// The event argument is added only on Netscape5 for a ChangePageSize button.
				cell.Attributes.Add("onclick", barButton.GetBtnHandlerName() + "(" +
										((this.Browser.browserType == BrowserType.Netscape5 && barButton.BarButtonType == BarButtonType.ChangePageSize) ? "event, " : "") +
										"\"" + this.RenderID +
										"\", " + (pageIndex+1).ToString() + ", \"" + this.CreateBarButtonID(barButton) + "\")");
				cell.Attributes.Add("language", "javascript");
			}
			// The tooltip appends the 1-based page number to the button title.
			cell.Attributes.Add("title", barButton.GetBtnTitle() + " " + (pageIndex+1).ToString());
			cell.Height = h ;
			cell.Width = w ;
			item.Cells.Add(cell);
		}
	}
		

}
