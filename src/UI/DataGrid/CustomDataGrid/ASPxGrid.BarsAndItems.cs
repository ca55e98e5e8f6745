/*
 * Builds the server-side rows and cells that make up the grid's bars and items. It covers
 * bar-button editors, the page and search selectors, spacer rows, status bar rows with their
 * sections, data, group and preview rows, and the scroll container. CreateItem dispatches on the
 * item type to an initializer. It then raises OnItemCreated, adds the row to the table and, when
 * binding, calls DataBind followed by OnItemDataBound. The status section text getters read the
 * "_!…" ViewState entries when child controls were restored, and otherwise read the grid's live
 * paging and row state. The width and height helpers subtract bar sizes or sum column widths, so
 * fixed-size status bar sections and the scroller fit the grid's absolute size.
 */
namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	using System;
	using System.Collections;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Security.Cryptography;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	
	#region ASPxGrid
	
	public partial class ASPxGrid : WebControl, IPostBackEventHandler, INamingContainer {
		/// <summary>
		/// Renders an input in a new cell and then appends the bar button's own cell through
		/// CreateBarButton, so the editor sits to the left of its button. The name attribute is
		/// written for every browser, but id, title and the key handler are written only for
		/// browsers other than Netscape 4.
		/// </summary>
		private void CreateEditBarButton(ASPxGridItem item, BarButton barButton, string val, bool enabled, bool createIndent) {
			if(createIndent) CreateHorizontalIndent(item, barButton);
			TableCell cell = new TableCell();
			item.Cells.Add(cell);
			WebControl editor = new WebControl(HtmlTextWriterTag.Input);
			cell.Controls.Add(editor);
			editor.Width = barButton.GetEditorWidth();
			string editorId = barButton.GetEditorId();
			editor.Attributes.Add("name", editorId);
			// A null or empty value leaves the value attribute out, so the input starts blank.
			if(val != null && val != "") editor.Attributes.Add("value", val.ToString());
			if(this.Browser.browserType != BrowserType.Netscape4) {
				editor.Attributes.Add("id", editorId);
				// The editor is disabled when either this button is disabled or the whole grid is.
				if(!enabled || !Enabled) editor.Enabled = false;
				editor.Attributes.Add("title", barButton.GetEditorTitle());
				// The "return" prefix makes the browser honour the handler's result, so a false
				// result cancels the key. The handler receives the grid's render id and this
				// button's id.
				if(Enabled) editor.Attributes.Add("onkeypress", "return " + barButton.GetEditKeyPressHandlerName() + "(\"" + RenderID + "\", \"" + CreateBarButtonID(barButton) + "\")");
			}
			editor.MergeStyle(barButton.GetEditorStyle());
			CreateBarButton(item, barButton, false);
		}
		/// <summary>
		/// Builds a drop-down with one option per page. Option values and captions are 1-based
		/// while the page index is 0-based: with 3 pages and page index 1, the options are 1, 2 and
		/// 3, and "Page 2" is selected.
		/// </summary>
		private void CreateSelectPage(ASPxGridItem item, BarButton barButton) {
			CreateHorizontalIndent(item, barButton);
			TableCell cell = new TableCell();
			WebControl selector = new WebControl(HtmlTextWriterTag.Select);
			cell.Controls.Add(selector);
			
			if(Enabled)	selector.Attributes.Add("onchange", barButton.GetBtnHandlerName() + "(this, \"" + RenderID + "\", \"" + CreateBarButtonID(barButton) + "\")");
			// After a restore from view state, the page index and count come from the saved
			// "_!PageIndex" and "_!PageCount" entries instead of the live properties.
			int currentPage = (!childControlsRestored) ? CurrentPageIndex : (int)ViewState["_!PageIndex"]; 
			int pageCount = (!childControlsRestored) ? PageCount : (int)ViewState["_!PageCount"];
	
			// A page count of zero leaves the select with no options.
			for(int i = 0; i < pageCount; i++) {
				WebControl option = new WebControl(HtmlTextWriterTag.Option);
				selector.Controls.Add(option);
				option.Attributes.Add("value", (i + 1).ToString());
				if(i == currentPage) option.Attributes.Add("selected", "selected");
				option.Controls.Add(new LiteralControl("Page " + (i + 1).ToString()));
			}

			selector.MergeStyle(barButton.GetEditorStyle());
			cell.Attributes.Add("title", barButton.GetBtnTitle());
			item.Cells.Add(cell);
		}
		/// <summary>
		/// Lists every BoundColumn with EnableSearch as a selectable search column, then reuses
		/// CreateEditBarButton for the text box, pre-filled with the current search string.
		/// </summary>
		private void CreateSearchBarButton(ASPxGridItem item, BarButton barButton) {
			CreateHorizontalIndent(item, barButton);
			TableCell cell = new TableCell();
			item.Cells.Add(cell);
			WebControl selector = new WebControl(HtmlTextWriterTag.Select);
			cell.Controls.Add(selector);

			// The same identifier goes into name for Netscape 4 and into id for other browsers, so
			// client script can locate the select either way.
			if(this.Browser.browserType == BrowserType.Netscape4)
				selector.Attributes.Add("name", RenderID + "SearchSelect" + CreateBarButtonID(barButton));
			else
				selector.Attributes.Add("id", RenderID + "SearchSelect" + CreateBarButtonID(barButton));

			for(int i = 0; i < Columns.Count; i++) {
				if(Columns[i] is BoundColumn && (Columns[i] as BoundColumn).EnableSearch) {
					WebControl option = new WebControl(HtmlTextWriterTag.Option);
					selector.Controls.Add(option);
					option.Attributes.Add("value", Columns[i].Index.ToString());
					if(i == searchColumn) option.Attributes.Add("selected", "selected");
					option.Controls.Add(new LiteralControl(Columns[i].GetRenderHeaderTextCore()));
				}
			}
			selector.MergeStyle(barButton.GetEditorStyle());
			// Passing true for enabled means the search box is disabled only when the grid itself
			// is disabled. No second indent is made because one was already created at the top of
			// this method.
			CreateEditBarButton(item, barButton, searchString, true, false);
		}
		/// <summary>
		/// Adds a one-cell spacer row of the given height. In single-table layout the cell spans
		/// all internal and group columns so the row covers the full width.
		/// </summary>
		private void CreateButtonBarIndent(Table table, Unit height) {
			TableRow indentRow = new TableRow();
			indentRow.Height = height;
			indentRow.Width = Unit.Percentage(100);

			indentRow.Cells.Add(new TableCell());
			if(LayoutOptions.RenderInSingleTable) {
				indentRow.Cells[0].ColumnSpan = internalColumns.Count + groupColumns.Count;
			}
			// Netscape 4 gets a 1x1 image with a height attribute to force the row height. Other
			// browsers size the cell directly, but only with an absolute height, since a
			// percentage is skipped.
			if(this.Browser.browserType == BrowserType.Netscape4) {
				System.Web.UI.WebControls.Image indentImage = new System.Web.UI.WebControls.Image();
				indentImage.ImageUrl = Img1x1;
				indentImage.Attributes.Add("height", height.ToString());
				indentRow.Cells[0].Controls.Add(indentImage);
				}
			else
				if(height.Type != UnitType.Percentage)
				indentRow.Cells[0].Height = height;
			
			table.Rows.Add(indentRow);
		}
		/// <summary>
		/// Without a template, the section is a no-wrap text cell. With a template, an
		/// ASPxGridStatusBarSectionCell is used, and a percentage bar height is replaced by 100%.
		/// The height comes from the status bar that owns the section.
		/// </summary>
		private void CreateStatusBarSection(ASPxGridItem item, TableRow tableRow, StatusBarSection section, string text, ITemplate sectionTemplate, bool fixWidth) {
			TableCell newCell;
			Unit barHeight = section.Owner.Owner.Height;
			if(sectionTemplate == null) {
				newCell = new TableCell();
				newCell.Attributes.Add("nowrap", "");
				// Text is wrapped in an overflow-hidden div when widths are being fixed or the
				// section has an absolute width, so long text is clipped instead of stretching the
				// cell.
				if(fixWidth || (!section.Width.IsEmpty && section.Width.Type != UnitType.Percentage)) {
					WebControl newDiv = new WebControl(HtmlTextWriterTag.Div);
					newDiv.Style.Add("overflow", "hidden");
					if(!section.Width.IsEmpty) {	
						newDiv.Width = section.Width;
						newDiv.Attributes.Add("nowrap", "");
					}
					newCell.Controls.Add(newDiv);
					LiteralControl text1 = new LiteralControl();
					text1.Text = ReplaceSpaces(text);
					// Controls[0] is the div added just above, so the text goes inside the
					// clipping div.
					newCell.Controls[0].Controls.Add(text1);
				}
				else newCell.Text = ReplaceSpaces(text);
				if(!section.Width.IsEmpty) {
					newCell.Width = section.Width;
				}
				if(this.Browser.browserType == BrowserType.Netscape4) {
					// Netscape 4 receives a class name chosen by the owning status bar's position
					// in StatusBars, plus an explicit height attribute.
					newCell.Attributes.Add("class", GetStatusBarSectionNS4StyleName(StatusBars.IndexOf(section.Owner.Owner)));
					newCell.Attributes.Add("height", barHeight.Type != UnitType.Percentage ? barHeight.ToString() : "100%");
				}
			}
			else {
				newCell = new ASPxGridStatusBarSectionCell(this, item, section.StatusBarSectionType, text, -1, barHeight.Type != UnitType.Percentage ? barHeight : Unit.Percentage(100));
				if(!section.Width.IsEmpty) {
					newCell.Width = section.Width;
				}
				sectionTemplate.InstantiateIn(newCell);
			}
			tableRow.Cells.Add(newCell);
		}
		internal string GetStatusSectionText() {
			return statusText;
		}
		/// <summary>
		/// In Auto pager mode the 0-based page index is shown 1-based. Other modes show
		/// SelectPagerIndex unchanged.
		/// </summary>
		internal string GetPageIndexSectionText() {
			int pageIndex;
			if(childControlsRestored) pageIndex = (int)ViewState["_!PageIndex"];
			else pageIndex = CurrentPageIndex;
			if(PagerMode == PagerMode.Auto) return (pageIndex + 1).ToString();
			return SelectPagerIndex.ToString();
		}
		/// <summary>
		/// The interval runs from the first visible row to first plus visible count. If the first
		/// row maps to absolute index 20 and 10 rows are visible, the text is "21 - 30".
		/// </summary>
		internal string GetVisibleIntervalSectionText() {
			int firstVisible, lastVisible;
			if(childControlsRestored) {
				firstVisible = (int)ViewState["_!FirstVisible"];
				lastVisible = (int)ViewState["_!LastVisible"];
			}
			else {
				firstVisible = GetAbsoluteVisibleIndexByRowIndex(firstVisibleIndex);
				lastVisible = firstVisible + actualVisibleCount;
				// Clamps a negative end to 0 so the text never shows a negative bound.
				if(lastVisible < 0) lastVisible = 0;
			}
			if(PagerMode == PagerMode.Auto) return (firstVisible + 1).ToString() + " - " + lastVisible.ToString();
			// Outside Auto mode the interval is offset by the selected pager set. With
			// SelectPagerIndex 2, PageSize 10 and 10 visible rows, the text is "21 - 30".
			return (SelectPagerIndex*PageSize + 1).ToString() + " - " + (SelectPagerIndex*PageSize + lastVisible - firstVisible).ToString();
		}
		internal string GetPageCountSectionText() {
			int pageCount;
			if(childControlsRestored) pageCount = (int)ViewState["_!PageCount"];
			else pageCount = PageCount;
			return pageCount.ToString();
		}
		internal string GetTotalVisibleSectionText() {
			int totalVisible;
			if(childControlsRestored) totalVisible = (int)ViewState["_!TotalVisible"];
			else totalVisible = this.visibleCount;
			// Outside Auto mode this, the total-rows text and the record-count text all report
			// TotalVisibleCountBySet.
			if(PagerMode == PagerMode.Auto) return totalVisible.ToString();
			return TotalVisibleCountBySet.ToString();		
		}
		internal string GetTotalRowsSectionText() {
			int totalRows;
			if(childControlsRestored) totalRows = (int)ViewState["_!TotalRows"];
			else totalRows = rows.Count;
			if(PagerMode == PagerMode.Auto) return totalRows.ToString();
			return TotalVisibleCountBySet.ToString();		
		}
		internal string GetRecordCountSectionText() {
			int recordCount;
			if(childControlsRestored) recordCount = (int)ViewState["_!RecordCount"];
			else recordCount = dataController.Count;
			if(PagerMode == PagerMode.Auto) return recordCount.ToString();
			return TotalVisibleCountBySet.ToString();		
		}

		/// <summary>
		/// Fixing section widths needs the layout option to be on, an absolute grid width, and
		/// every absolute section width to use the same unit type as that grid width.
		/// </summary>
		private bool ShouldFixStatusBarSections(StatusBar bar) {
			Unit totalWidth = this.GetTotalWidth();
			return this.LayoutOptions.FixStatusBarWidth && !totalWidth.IsEmpty && totalWidth.Type != UnitType.Percentage && SectionWidthUnitsIdentic(bar, totalWidth);
		}
		/// <summary>
		/// Empty and percentage widths are ignored. A pixel grid width with one section given in em
		/// returns false.
		/// </summary>
		private bool SectionWidthUnitsIdentic(StatusBar bar, Unit sampleWidth) {
			UnitType sampleType = sampleWidth.Type;
			for(int i = 0; i < bar.BarItems.Count; i++) {
				if(!bar.BarItems[i].Width.IsEmpty)
					if(bar.BarItems[i].Width.Type != UnitType.Percentage)
						if(bar.BarItems[i].Width.Type != sampleType)
							return false;
			}
			return true;
		}
		/// <summary>
		/// Adds up only the percentage widths. GetSectionsWidth below adds up only the absolute
		/// widths, and that raw sum is meaningful because the units were checked to match.
		/// </summary>
		private double GetSectionsPercentWidth(StatusBar bar) {
			double percentWidth = 0;
			for(int i = 0; i < bar.BarItems.Count; i++) {
				if(!bar.BarItems[i].Width.IsEmpty)
					if(bar.BarItems[i].Width.Type == UnitType.Percentage)
						percentWidth += bar.BarItems[i].Width.Value;
			}
			return percentWidth;
		}
		private double GetSectionsWidth(StatusBar bar) {
			double width = 0;
			for(int i = 0; i < bar.BarItems.Count; i++) {
				if(!bar.BarItems[i].Width.IsEmpty)
					if(bar.BarItems[i].Width.Type != UnitType.Percentage)
						width += bar.BarItems[i].Width.Value;
			}
			return width;
		}
		/// <summary>
		/// Produces one Status item whose single cell hosts a nested one-row table with a cell for
		/// each section. Section widths are then adjusted when ShouldFixStatusBarSections allows
		/// it.
		/// </summary>
		private ASPxGridItem CreateStatusBarItem(Table table, StatusBar bar, bool dataBind) {
			ASPxGridItem item = new ASPxGridItem(this, -1, ItemType.Status);
			ItemEventArgs args = new ItemEventArgs(item);


			item.Height = bar.Height;
			item.Cells.Add(new TableCell());
			item.Cells[0].ColumnSpan = internalColumns.Count;

			Table barTable = new Table();
			item.Cells[0].Controls.Add(barTable);

			barTable.CellSpacing = bar.CellSpacing;
			barTable.Height = bar.Height.Type != UnitType.Percentage ? bar.Height : Unit.Percentage(100);

			Unit totalWidth = GetTotalWidth();
			bool fixWidthSentinel = ShouldFixStatusBarSections(bar);
			barTable.Attributes.Add("width", fixWidthSentinel ? totalWidth.ToString() : "100%");
			barTable.Style.Add("cursor", "default");

			TableRow row = new TableRow();
			barTable.Rows.Add(row);

			string text;
			int totalLength = 0;
			ArrayList sectionLengths = new ArrayList();
			for(int i = 0; i < bar.BarItems.Count; i++) {
				// Section text is a leading space, the caption, an optional ": " separator and the
				// section value.
				text = " " + bar.BarItems[i].GetSectionCaption() + (LayoutOptions.ShowSBCaptionsSeparator ? ": " : "") + bar.BarItems[i].GetSectionText();
				CreateStatusBarSection(item, row, bar.BarItems[i], text, bar.BarItems[i].GetSectionTemplate(), fixWidthSentinel);
				// Only sections without a width add to totalLength, but every section's length is
				// recorded so sectionLengths stays index-aligned with row.Cells. The leading space
				// keeps totalLength at least 1 whenever an unsized section exists, so the division
				// below cannot be by zero.
				if(bar.BarItems[i].Width.IsEmpty) totalLength += text.Length;
				sectionLengths.Add(text.Length);
			}

			// The width left after percentage and absolute sections is shared among unsized
			// sections by text length. Take 600px total, one 20% section, one 100px section,
			// spacing 2 and 4 cells: 600*80/100=480, minus 100 is 380, minus 3*4*2 is 356. Unsized
			// texts of lengths 10 and 30 then get 89px and 267px.
			if(fixWidthSentinel) {
				double sectionWidths = totalWidth.Value;
				double percentSectionsWidth = GetSectionsPercentWidth(bar);
				// Percentages of 100 or more leave the total unreduced.
				if(percentSectionsWidth >= 0 && percentSectionsWidth < 100) sectionWidths = sectionWidths*(100 - percentSectionsWidth)/100;
				sectionWidths -= GetSectionsWidth(bar);
				if(totalWidth.Type == UnitType.Pixel) {
					sectionWidths -= (barTable.CellSpacing + 1)*row.Cells.Count*2;
					// A negative remainder is clamped to 1.
					if(sectionWidths < 0) sectionWidths = 1;
				}
				for(int i = 0; i < bar.BarItems.Count; i++) {
					// The else pairs with the template check, so templated unsized sections are
					// sized through SetWidth on their cell. Plain ones are sized through their
					// clipping div, and sections with an explicit width are skipped.
					if(bar.BarItems[i].Width.IsEmpty)
						if(bar.BarItems[i].GetSectionTemplate() == null)
						((row.Cells[i].Controls[0] as WebControl)).Width = new Unit((int)sectionLengths[i]*sectionWidths/totalLength, totalWidth.Type);
					else
						(row.Cells[i] as ASPxGridStatusBarSectionCell).SetWidth(new Unit((int)sectionLengths[i]*sectionWidths/totalLength, totalWidth.Type));
				}
			}

			// ItemCreated fires before the row joins the table, and binding happens only after it
			// is added.
			OnItemCreated(args);
			table.Rows.Add(item);
			
			if(dataBind) {
				item.DataBind();
				OnItemDataBound(args);
			}
			return item;
		}
		private ASPxGridItem CreateItem(Table table, int itemIndex, ItemType itemType,
			bool dataBind, Row dataGridRow, DataControllerRow dataControllerRow) {
			ASPxGridItem item = new ASPxGridItem(this, itemIndex, itemType);
			ItemEventArgs args = new ItemEventArgs(item);
			switch(itemType) {
				case ItemType.GroupPanel:
					InitializeGroupPanel(item);
					OnItemCreated(args);
					table.Rows.Add(item);
					if(dataBind) {
						item.DataBind();
						OnItemDataBound(args);
					}
					break;
				// The scroller row raises no ItemCreated event and is never data-bound.
				case ItemType.Scroller:
					InitializeScroller(item);
					table.Rows.Add(item);
					break;
				case ItemType.Header:
				case ItemType.Footer:
				case ItemType.Item:
				case ItemType.AlternatingItem:
				case ItemType.EditItem:
					// When binding, the item gets its grid row and the source item. On a rebuild
					// without binding, only the selection state is copied from the row.
					if(dataBind) {
						item.SetDataGridRow(dataGridRow);
						if(dataControllerRow != null) {
							item.DataControllerRow = dataControllerRow;
							item.DataItem = dataControllerRow.DataSourceItem;
						}
					}
					else {
						if(dataGridRow != null) {
							item.Selected = dataGridRow.Selected;
						}
					}
					InitializeItem(item);
					OnItemCreated(args);
					table.Rows.Add(item);
					if(dataBind) {
						item.DataBind();
						OnItemDataBound(args);
						// The data references are dropped once ItemDataBound has run, so handlers
						// can see them only during binding.
						item.DataControllerRow = null;
						item.DataItem = null;
					}
					break;
				case ItemType.GroupItem:
					if(dataBind) {
						item.SetDataGridRow(dataGridRow);
					}
					else {
						// On a rebuild without binding, the group row must be supplied, because
						// its level, key, expansion and selection are copied from it.
						item.Level = dataGridRow.Level;
						item.KeyValue = dataGridRow.KeyValue;
						item.Expanded = dataGridRow.Expanded;
						item.Selected = dataGridRow.Selected;
					}
					InitializeGroupItem(item);
					OnItemCreated(args);
					table.Rows.Add(item);
					if(dataBind) {
						item.DataBind();
						OnItemDataBound(args);
					}
					break;
				case ItemType.Space:
					InitializeItem(item);
					OnItemCreated(args);
					table.Rows.Add(item);
					break;
				case ItemType.Search:
					InitializeItem(item);
					OnItemCreated(args);
					table.Rows.Add(item);
					if(dataBind) {
						item.DataBind();
						OnItemDataBound(args);
					}
					break;
				case ItemType.Preview:
					if(dataBind) {
						item.SetDataGridRow(dataGridRow);
						if(dataControllerRow != null) {
							item.DataControllerRow = dataControllerRow;
							// A preview item's DataItem is only the preview field's value, not the
							// whole source item.
							item.DataItem = dataControllerRow[previewField.Index];
						}
					}
					InitializePreviewItem(item);
					OnItemCreated(args);
					table.Rows.Add(item);
					if(dataBind) {
						item.DataBind();
						OnItemDataBound(args);
						item.DataControllerRow = null;
						item.DataItem = null;
					}
					break;
			}
			return item;
		}
		/// <summary>
		/// With an absolute height and HeightUnitsIdentic passing, the group panel, status bars and
		/// button bars (height plus vertical indent) are subtracted. For 500px with a 30px panel,
		/// one 20px status bar and one 25px button bar with a 5px indent, the result is 420px;
		/// otherwise the result is Unit.Empty.
		/// </summary>
		private System.Web.UI.WebControls.Unit GetScrollHeight() {
			if(!Height.IsEmpty) {
				if(Height.Type != UnitType.Percentage && HeightUnitsIdentic(Height, true)) {
					double sumHeight = Height.Value;
					if(AppearanceOptions.ShowGroupPanel) sumHeight -= GroupPanelHeight.Value;
					for(int i = 0; i < StatusBars.Count; i++)
						sumHeight -= StatusBars[i].Height.Value;
					for(int i = 0; i < ButtonBars.Count; i++) {
						ButtonBar bar = ButtonBars[i];
						sumHeight -= bar.GetHeight().Value + bar.VerticalIndent.Value;
					}
					return (new Unit(sumHeight, Height.Type));
				}
			}
			return Unit.Empty;
		}
		private void InitializeScroller(ASPxGridItem scrollerItem) {
			WebControl div = new WebControl(HtmlTextWriterTag.Div);
			Unit totalWidth = Width.Type != UnitType.Percentage ? Width : Unit.Percentage(100);
			Unit totalHeight = GetScrollHeight();

			div.Attributes.Add("id", RenderID + "scroller");
			// Netscape 5, or both scroll bars, gets overflow:auto in both directions. Otherwise
			// only the requested axis scrolls, and any other ScrollBars value adds no overflow
			// style.
			if(this.Browser.browserType == BrowserType.Netscape5 || ScrollBars == ScrollBars.Both) {
				div.Style.Add("overflow", "auto");
				if(!totalHeight.IsEmpty) div.Height = totalHeight;
				if(!totalWidth.IsEmpty) div.Width = totalWidth;
			}
			else switch(ScrollBars) {
				     case (ScrollBars.Horizontal):
					     div.Style.Add("overflow-x", "auto");
					     if(!totalWidth.IsEmpty) div.Width = totalWidth;
						 break;
				     case (ScrollBars.Vertical):
					     div.Style.Add("overflow-y", "auto");
					     if(!totalHeight.IsEmpty) div.Height = totalHeight;
					     break;
			}
			if(Enabled) {
				div.Attributes.Add("onscroll", "OnScroll(\"" + RenderID + "\")");
				div.Attributes.Add("language", "javascript");
			}
			// An empty table is nested inside the scrolling div.
			Table scrollTable = new Table();

			scrollerItem.Cells.Add(new TableCell());
			scrollerItem.Cells[0].ColumnSpan = internalColumns.Count + groupColumns.Count;

			scrollerItem.Cells[0].Controls.Add(div);
			div.Controls.Add(scrollTable);
		}
		/// <summary>
		/// Builds the cells in this order: leading row-button cells, one indent cell per grouping
		/// level, the expand button cell, the group caption cell, then the trailing row-button
		/// cells. A Level 2 row therefore gets two indent cells.
		/// </summary>
		private void InitializeGroupItem(ASPxGridItem groupItem) {
			TableCell newCell = null;

			int firstNonSystemIndex = 0;
			while(internalColumns[firstNonSystemIndex] is RowBtnBaseColumn) {
				newCell = internalColumns[firstNonSystemIndex].CreateCellCore(firstNonSystemIndex, groupItem);
				internalColumns[firstNonSystemIndex].InitializeCellCore(newCell, firstNonSystemIndex, groupItem);
				groupItem.Cells.Add(newCell);
				firstNonSystemIndex++;
			}
			int level = groupItem.Level + 1;
			for(int i = 0; i < level - 1; i++) {
				newCell = new TableCell();
				internalColumns[i + firstNonSystemIndex].InitializeCellCore(newCell, i + firstNonSystemIndex, groupItem);
				groupItem.Cells.Add(newCell);
			}
			if(expandBtnTemplate == null) {
				newCell = new TableCell();
				if(this.Browser.browserType == BrowserType.Netscape4) {
					newCell.Attributes.Add("align", "center");
					newCell.Attributes.Add("valign", "middle");
					ImgButtonControlNS4 expandedButton = new ImgButtonControlNS4(LayoutOptions.FlatStyle);
					expandedButton.Width = this.ExpandBtnWidth;
					expandedButton.Height = this.ExpandBtnHeight;
					expandedButton.ImgSrc = groupItem.Expanded ? imgEBCollapseNS4 : imgEBExpandNS4;
					expandedButton.Img1x1 = this.img1x1;
					// Netscape 4 handles clicks on the image button itself with the row id. Other
					// browsers attach the handler to the enclosing cell further down.
					if(Enabled) expandedButton.OnClick = "OnEBCl(\"" + RenderID + "\",\"" + CreateRowID(groupItem.Row) + "\")";
					newCell.Controls.Add(expandedButton);
					}
				else {
					ImgButtonControl expandedButton = new ImgButtonControl(false);
					if(!DesignTime) expandedButton.CssClass = GetExpandButtonStyleName();
					else AddStyleAttributes(expandedButton.Style, GetExpandButtonStyleAttributes());
					expandedButton.ImgSrc = groupItem.Expanded ? imgEBCollapse : imgEBExpand;
					if(LayoutOptions.HotTrack && Enabled) {
						Color backColor = LayoutOptions.FlatStyle ? ExpandBtnHotTrackBackColor : brightBtnBorder;
						Color borderColor = LayoutOptions.FlatStyle ? ExpandBtnHotTrackBorderColor : darkBtnBorder;
						expandedButton.OnMouseMove = "OnBMMove(" + ((this.Browser.browserType == BrowserType.Netscape5) ? "this," : "") + (LayoutOptions.FlatStyle ? "true," : "false,") + "\"" + ColorTranslator.ToHtml(backColor) + "\",\"" + ColorTranslator.ToHtml(borderColor) + "\")";
						expandedButton.OnMouseOut = "OnBMOut()";
					}
					newCell.Controls.Add(expandedButton);
				}
			}
			else {
				// A user template instantiates into an expand-button cell that carries the
				// expanded state and matching image.
				newCell = new ASPxGridExpandBtnCell(this, groupItem, groupItem.Expanded, groupItem.Expanded ? imgEBCollapse : imgEBExpand, ExpandBtnWidth, ExpandBtnHeight);
				expandBtnTemplate.InstantiateIn(newCell);
			}
			newCell.Attributes.Add("class", GetGroupRowIndentStyleName());
			// The cell id combines level, key value and "EB" so client script can map a click back
			// to this group row.
			if(this.Browser.browserType != BrowserType.Netscape4) newCell.Attributes.Add("id", CreateRowID(groupItem.Level, groupItem.KeyValue, "EB"));
			if(Enabled && this.Browser.browserType != BrowserType.Netscape4) newCell.Attributes.Add("onclick", "OnEBCl(" + ((this.Browser.browserType == BrowserType.Netscape5) ? "event" : "") + ")");
			groupItem.Cells.Add(newCell);

			Column groupColumn = groupColumns[groupItem.Level];
			newCell = groupColumn.CreateCellCore(internalColumns.IndexOf(groupColumn), groupItem);
			// The caption spans the non-button columns plus the deeper group levels. With 5
			// visible columns, 1 row-button column, 3 group columns and Level 0, the span is 4 + 2
			// = 6.
			newCell.ColumnSpan = this.VisibleColumns.Count - rowBtnColumnCount + (GroupColumns.Count - level);
			groupColumn.InitializeCellCore(newCell, -1, groupItem);
			groupItem.Cells.Add(newCell);
			
			// Scans back from the end to find where the trailing row-button columns start.
			firstNonSystemIndex = internalColumns.Count;
			while(internalColumns[firstNonSystemIndex - 1] is RowBtnBaseColumn) firstNonSystemIndex--;
			for(int i = firstNonSystemIndex; i < internalColumns.Count; i++) {
				newCell = internalColumns[i].CreateCellCore(i, groupItem);
				internalColumns[i].InitializeCellCore(newCell, i, groupItem);
				groupItem.Cells.Add(newCell);
			}
		}
		/// <summary>
		/// Skips the leading row-button columns, adds one indent cell per group column, then adds
		/// one preview cell covering the rest.
		/// </summary>
		private void InitializePreviewItem(ASPxGridItem previewItem) {
			TableCell newCell = null;

			int firstNonSystemIndex = 0;
			while(firstNonSystemIndex < internalColumns.Count && (internalColumns[firstNonSystemIndex] is RowBtnBaseColumn)) firstNonSystemIndex++;
			
			if(firstNonSystemIndex < internalColumns.Count) {
				int level = GroupColumns.Count;
				for(int i = 0; i < level; i++) {
					newCell = new TableCell();
					internalColumns[i + firstNonSystemIndex].InitializeCellCore(newCell, i + firstNonSystemIndex, previewItem);
					previewItem.Cells.Add(newCell);
				}

				if(previewTemplate == null) {
					newCell = new TableCell();
					// In normal mode a PreviewControl receives the text. In direct-render mode the
					// cell's own DataBinding writes the text straight into the cell.
					if(!LayoutOptions.DirectRender) {
						PreviewControl previewControl = new PreviewControl();
						if(!DesignTime) previewControl.CssClass = GetPreviewStyleName();
						else AddStyleAttributes(previewControl.Style, GetPreviewStyleAttributes());
						previewControl.DataBinding += new EventHandler(OnDataBindPreview);
						newCell.Controls.Add(previewControl);
					}
					else newCell.DataBinding += new EventHandler(OnDataBindPreview);
				}
				else {
					newCell = new ASPxGridPreviewCell(this, previewItem, PreviewHeight);
					(newCell as ASPxGridPreviewCell).DataItem = previewItem.DataItem;
					previewTemplate.InstantiateIn(newCell);
				}
				// The preview spans every non-button column except the group indent cells added
				// above.
				newCell.ColumnSpan = internalColumns.Count - rowBtnColumnCount - level;
				previewItem.Cells.Add(newCell);
			}
		}
		/// <summary>
		/// Finds the owning item: for a PreviewControl through its naming container, stepping over
		/// an enclosing ASPxGridBaseCell; for a direct-render cell through its parent. The value is
		/// truncated before HTML-encoding, so entities are never cut in half. With a limit of 5,
		/// "Hello world" becomes "Hello", and a limit of 0 or less disables truncation.
		/// </summary>
		protected virtual void OnDataBindPreview(object sender, EventArgs e) {
			ASPxGridItem item = null;
			if(sender is PreviewControl) {
				Control namingContainer = (sender as Control).NamingContainer;
				if(namingContainer is ASPxGridBaseCell) namingContainer = namingContainer.NamingContainer;
				if(namingContainer is ASPxGridItem) item = namingContainer as ASPxGridItem;
			}
			if(sender is TableCell) item = (sender as TableCell).Parent as ASPxGridItem;
			if(item != null && item.DataItem != null) {
				string ret = item.DataItem.ToString();
				if(PreviewMaxLength > 0 && ret.Length > PreviewMaxLength) ret = ret.Remove(PreviewMaxLength, ret.Length - PreviewMaxLength);
				ret = HttpUtility.HtmlEncode(ret);
				if(sender is PreviewControl) (sender as PreviewControl).Text = ret;
				if(sender is TableCell) (sender as TableCell).Text = ret;
			}
		}
		/// <summary>
		/// An explicit Width is returned as is. Otherwise, with no horizontal scroll bar and
		/// WidthUnitsIdentic passing, column widths are summed with padding and spacing. For
		/// padding 2, spacing 1 and columns of 100 and 50, the total is 3 + 103 + 53 = 159,
		/// converted from int to a pixel Unit; Netscape 5 also adds twice innerBorderWidth per
		/// column.
		/// </summary>
		private Unit GetTotalWidth() {
			if(!Width.IsEmpty) return Width;
			if(!IsHorzScrollBarShown() && WidthUnitsIdentic(Unit.Empty, false)) {
				int width = this.CellPadding + this.CellSpacing;
				for(int i = 0; i < internalColumns.Count; i++) {
					width += (int)internalColumns[i].Width.Value + this.CellPadding + this.CellSpacing;
					if(this.Browser.browserType == BrowserType.Netscape5) width += innerBorderWidth*2;
				}
				return (Unit)width;
			}
			return Unit.Empty;
		}
	}
	
	#endregion
	
}
