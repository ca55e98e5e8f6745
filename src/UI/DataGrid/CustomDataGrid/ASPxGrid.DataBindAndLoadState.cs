using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Reflection;
using System.ComponentModel;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	//
	// ASPxGrid
	//

	public partial class ASPxGrid : WebControl, IPostBackEventHandler, INamingContainer
	{
		/// <summary>
		/// Zero padding, spacing and border keep the nested layout tables from adding space of
		/// their own.
		/// </summary>
		Table CreateTable()
		{
			Table result = new Table();

			result.CellPadding = 0;
			result.CellSpacing = 0;
			result.BorderWidth = 0;

			return result;
		}

		/// <summary>
		/// Fills the group panel with one cell in one of three ways: the template when nothing is
		/// grouped and a template exists, a plain text block when nothing is grouped, or a row of
		/// header cells for the grouped columns.
		/// </summary>
		void InitializeGroupPanel(ASPxGridItem groupPanel)
		{
			groupPanel.Height = GroupPanelHeight;

			if (Browser.browserType != BrowserType.Netscape4)
				groupPanel.Attributes.Add("id", RenderID + "grouppanel");
			
			int insertIndex = 0;
            TableCell mainCell;
            string s = ReplaceSpaces(" " + GroupPanelText + " ");

			// The template case uses a text cell sized to the grid's total width and the panel
			// height.
			if (groupColumns.Count == 0 && groupPanelTemplate != null)
			{
				mainCell = new ASPxGridTextCell(this, groupPanel, s, GetTotalWidth(), GroupPanelHeight);
				groupPanelTemplate.InstantiateIn(mainCell);
			}
			else
			{
				mainCell = new TableCell();
				TableCell sizedCell;
				
				// For Netscape4 the panel becomes a three-row table: a 1x1 image named GPLT at top
				// left, the sized content cell, and a 1x1 image named GPRB at bottom right.
				if (Browser.browserType == BrowserType.Netscape4)
				{
					TableRow row;
					TableCell cell;
					Table table = CreateTable();
					table.Attributes.Add("width", "100%");
					mainCell.Controls.Add(table);

					row = new TableRow();
					table.Rows.Add(row);

					cell = new TableCell();
					cell.Attributes.Add("align", "left");
					cell.Attributes.Add("valign", "top");
					row.Cells.Add(cell);

					System.Web.UI.HtmlControls.HtmlImage img = new System.Web.UI.HtmlControls.HtmlImage();
					img.Src = Img1x1;
					img.Attributes.Add("name", RenderID + "GPLT"); 
					cell.Controls.Add(img);

					row = new TableRow();
					table.Rows.Add(row);

					sizedCell = new TableCell();
					// A pixel height is reduced by 2 for the middle cell, so a 30px panel gives a
					// 28px cell; other unit types pass through unchanged.
					sizedCell.Attributes.Add("height", (GroupPanelHeight.Type == UnitType.Pixel ? new Unit(GroupPanelHeight.Value - 2, GroupPanelHeight.Type) : GroupPanelHeight).ToString());
					sizedCell.Attributes.Add("class", GetGroupPanelStyleName());
					row.Cells.Add(sizedCell);

					row = new TableRow();
					table.Rows.Add(row);

					cell = new TableCell();
					cell.Attributes.Add("align", "right");
					cell.Attributes.Add("valign", "bottom");
					row.Cells.Add(cell);

					img = new System.Web.UI.HtmlControls.HtmlImage();
					img.Src = Img1x1;
					img.Attributes.Add("name", RenderID + "GPRB");
					cell.Controls.Add(img);
				}
				else
                    sizedCell = mainCell;
				
				// Netscape5 gets an explicit cell height, with a percentage panel height replaced
				// by 100%.
				if (Browser.browserType == BrowserType.Netscape5)
					sizedCell.Height = GroupPanelHeight.Type != UnitType.Percentage ? GroupPanelHeight : Unit.Percentage(100);

                if (groupColumns.Count == 0)
                {
                    sizedCell.Style.Add("cursor", "default");

                    WebControl d = new WebControl(HtmlTextWriterTag.Div);
                    d.Attributes.Add("nowrap", "");
                    Unit totalWidth = GetTotalWidth();
                    // The text block is fixed to the total width only when FixGroupPanelWidth is
                    // set and that width is non-empty and not a percentage; otherwise it fills
                    // 100% with overflow hidden.
                    d.Style.Add("width", (LayoutOptions.FixGroupPanelWidth && !totalWidth.IsEmpty && totalWidth.Type != UnitType.Percentage) ? GetTotalWidth().ToString() : "100%");
                    d.Style.Add("overflow", "hidden");
                    d.Controls.Add(new LiteralControl(s));
                    sizedCell.Controls.Add(d);
                }
                else
                {
					// Grouped columns go into a nested one-row table: an indent cell, a cell
					// holding the header table, and an empty trailing cell.
					TableRow row;
                    TableCell cell;

                    Table groupTable = CreateTable();
					groupTable.GridLines = System.Web.UI.WebControls.GridLines.None;
					sizedCell.Controls.Add(groupTable);
					row = new TableRow();
					groupTable.Rows.Add(row);

					// sizedCell now refers to the inner cell that will hold the header table.
					sizedCell = new TableCell();
					row.Cells.Add(sizedCell);

					cell = new TableCell();
					cell.Width = groupedHeaderIndent;
					cell.BorderWidth = 0;
					// AddAt(0) puts the indent cell, groupedHeaderIndent wide, before the header
					// cell added just above.
					row.Cells.AddAt(0, cell);

					sizedCell.BorderWidth = 0;

					Table headerTable = CreateTable();
					sizedCell.Controls.Add(headerTable);

					TableRow headerRow = new TableRow();
					headerRow.Attributes.Add("height", GetHeaderHeight().ToString());
					headerTable.Rows.Add(headerRow);

                    for (int i = 0; i < groupColumns.Count; i++)
                    {
                        Column column = groupColumns[i];
                        TableCell headerCell = column.CreateCellCore(internalColumns.IndexOf(column), groupPanel);
                        column.InitializeCellCore(headerCell, internalColumns.IndexOf(column), groupPanel);
						headerRow.Cells.Add(headerCell);

						// Header cells of columns whose VisibleIndex is -1 are kept in
						// headerSamples under the column's Index.
						if (column.VisibleIndex == -1)
							headerSamples[column.Index] = headerCell;
					}

					cell = new TableCell();
					row.Cells.Add(cell);
				}
			}

			// insertIndex stays 0, so the main cell becomes the panel's first cell.
			groupPanel.Cells.AddAt(insertIndex, mainCell);
			// The span covers both internal and grouped columns.
			mainCell.ColumnSpan = internalColumns.Count + groupColumns.Count;
		}

		/// <summary>
		/// Sets header and footer row attributes, then lets each internal column create its cell
		/// for this item.
		/// </summary>
		void InitializeItem(ASPxGridItem item)
		{
			if (item.ItemType == ItemType.Header && Browser.browserType != BrowserType.Netscape4)
			{
				item.Attributes.Add("id", RenderID + "headerpanel");
				// The header row has an id and is positioned relatively, with an IE CSS expression
				// that follows the scroller element's scrollTop less 2 pixels.
				item.Style.Add("top", "expression(document.getElementById('" + RenderID + "scroller').scrollTop - 2)");
				item.Style.Add("position", "relative");
			}

            if (item.ItemType == ItemType.Footer)
            {
				// Netscape4 gets the footer height as a raw attribute; other browsers use the
				// Height property.
				if (Browser.browserType == BrowserType.Netscape4)
					item.Attributes.Add("height", GetFooterHeight().ToString());
				else
                item.Height = GetFooterHeight();
            }

            TableCell cell;
            for (int i = 0; i < internalColumns.Count; i++)
            {
                Column column = internalColumns[i];
                cell = column.CreateCellCore(i, item);
                // A cell is added only when InitializeCellCore returns true.
                if (column.InitializeCellCore(cell, i, item)) item.Cells.Add(cell);

				if (column is BoundColumn && item.ItemType == ItemType.Header && !AutoGenerateColumns)
					headerSamples[internalColumns[i].Index] = cell;
			}
		}

		/// <summary>
		/// Null is accepted; any other value must be an IListSource or IEnumerable. Clearing
		/// dataController and bound makes the next CheckDataBinding rebind.
		/// </summary>
		void SetDataSourceObject(object value)
		{
			if ((value != null) && !(value is IListSource) && !(value is IEnumerable))
				throw new ArgumentException(String.Format("An invalid data source is being used for {0}. " +
					"A valid data source must implement either IListSource or IEnumerable.", ID));
			dataSource = value;
			dataController = null;
			bound = false;
		}

		/// <summary>
		/// Rebuilds the DataController rows from the resolved source and marks the grid bound. It
		/// clears rowListCreated and childControlsCreated so the row list and controls are rebuilt
		/// from the new rows.
		/// </summary>
		void InternalDataBind()
		{
			base.OnDataBinding(EventArgs.Empty);

			dataController = new DataController(this, BehaviorOptions.AutoDataSourceChanging);
			dataController.CreateRows(GetResolvedDataSource(), true);
			bound = true;
			rowListCreated = false;
			childControlsCreated = false;

			EventArgs e = new EventArgs();
			OnDataBound(e);
		}

		/// <summary>
		/// Binds right away, then rebuilds the row list, and rebuilds the control tree only if it
		/// is still marked as not created.
		/// </summary>
		public override void DataBind()
		{
			InternalDataBind();
			CreateRowList();
			if (!childControlsCreated)
			{
				Controls.Clear();
				ClearChildViewState();
				CreateControlHierarchy();
			}
		}

		/// <summary>
		/// Returns null for no source, the list itself for an IListSource without list collections,
		/// a plain IEnumerable as is, and otherwise null.
		/// </summary>
		IEnumerable GetResolvedDataSource()
		{
			if (dataSource == null)
				return null;

			if (dataSource is IListSource)
			{
				IListSource listSource = (IListSource)dataSource;
				IList list = listSource.GetList();

				// For a list source holding several lists, the property named by dataMember is
				// looked up case-insensitively, or the first property is used when dataMember is
				// empty. Its value on the first list item must be IEnumerable, or an HttpException
				// is thrown.
				if (!listSource.ContainsListCollection)
					return list;

				if ((list != null) && (list is ITypedList))
				{
					ITypedList resolver = (ITypedList)list;
					PropertyDescriptorCollection props = resolver.GetItemProperties(new PropertyDescriptor[0]);
					if ((props != null) && (props.Count > 0))
					{
						PropertyDescriptor prop = null;
						if (dataMember != null && dataMember.Length > 0)
							prop = props.Find(dataMember, true);
						else
							prop = props[0];

						if (prop != null)
						{
							object value = prop.GetValue(list[0]);
							if ((value != null) && (value is IEnumerable))
							{
								return (IEnumerable)value;
							}
						}
					}

					throw new HttpException(String.Format("The IListSource does not contain a " +
						"data source named '{0}'.", dataMember));
				}

				throw new HttpException("The IListSource does not contain any data sources.");
			}

			if (dataSource is IEnumerable)
				return (IEnumerable)dataSource;

			return null;
		}

		/// <summary>
		/// Each saved element becomes a new empty Row loaded from that state, added in saved order;
		/// null state adds nothing.
		/// </summary>
		void RestoreRowArrayFromViewState(RowArray rowArray, object rowArrayState)
		{
			if (rowArrayState != null)
			{
				object[] state = (object[])rowArrayState;
				for (int i = 0; i < state.Length; i++)
				{
					Row row = new Row(null, null, false, EvenOdd.Undefined);
					((IStateManager)row).LoadViewState(state[i]);
					rowArray.Add(row);
				}
			}
		}

		/// <summary>
		/// The value holds visible IDs separated by semicolons, and empty pieces are skipped, so
		/// "3;7;" adds the rows emulated from "3" and "7".
		/// </summary>
		void RestoreRowArrayFromRequestParam(RowArray rowArray, string paramValue)
		{
			if (paramValue != null)
			{
				char[] splitter = new char[] { ';' };
				string[] s = paramValue.Split(splitter);

				for (int i = 0; i < s.Length; i++)
				{
					if (s[i] != "")
						rowArray.Add(EmulateRowByVisibleID(s[i]));
				}
			}
		}

		/// <summary>
		/// The state array holds first visible row, focused row, expanded rows and selected rows in
		/// slots 0 to 3.
		/// </summary>
		void LoadRowsState(object savedState)
		{
			object[] state = (object[])savedState;

			restoredFirstVisible = new Row(null, null, false, EvenOdd.Undefined);
			if (state[0] != null)
				((IStateManager)restoredFirstVisible).LoadViewState(state[0]);
			
			// Outside Insert and Append modes a non-empty posted FocusedRow value wins over view
			// state, but only if a row can be emulated from it.
			if ((ControlMode != ControlMode.Insert) && (ControlMode != ControlMode.Append)
				&& (Page.Request.Params[RenderID + "FocusedRow"] != null)
				&& (Page.Request.Params[RenderID + "FocusedRow"] != ""))
			{
				Row theRow = EmulateRowByVisibleID(ReplaceDblColon(Page.Request.Params[RenderID + "FocusedRow"].ToString()));

				if (theRow != null)
				{
					restoredFocusedRow = theRow;
					focusedRestoredFromInput = true;
				}
			}

			// Otherwise the focused row comes from slot 1, or stays an empty Row when that slot is
			// null.
			if (restoredFocusedRow == null)
			{
				restoredFocusedRow = new Row(null, null, false, EvenOdd.Undefined);
				if (state[1] != null)
					((IStateManager)restoredFocusedRow).LoadViewState(state[1]);
			}

			restoredExpandedRows = new RowArray();

			// With client-side expanding the expanded rows come from the posted ExpandedRows
			// field; otherwise from slot 2.
			if (IsClientSideExpanding())
				RestoreRowArrayFromRequestParam(restoredExpandedRows, Page.Request.Params[RenderID + "ExpandedRows"]);
			else
				RestoreRowArrayFromViewState(restoredExpandedRows, state[2]);

			// Selection is restored only with multi-selection: Netscape4 reads slot 3, other
			// browsers read the posted SelectedRows field, and selectedRestoredFromInput records
			// which source was used.
			if (BehaviorOptions.EnableMultiSelection)
			{
				restoredSelectedRows = new RowArray();

				if (Browser.browserType == BrowserType.Netscape4)
				{
					RestoreRowArrayFromViewState(restoredSelectedRows, state[3]);
					selectedRestoredFromInput = false;
				}
				else
				{
					RestoreRowArrayFromRequestParam(restoredSelectedRows, Page.Request.Params[RenderID + "SelectedRows"]);
					selectedRestoredFromInput = true;
				}
			}
		}
	
		/// <summary>
		/// Bit i of state sets the i-th property from GetProperties to true or false; for example 5
		/// (binary 101) sets properties 0 and 2 true and 1 false. This needs the same property
		/// order when saving and loading, and every property must accept a bool.
		/// </summary>
		void LoadOptionsState(object options, long state)
		{
			PropertyInfo[] properties = options.GetType().GetProperties();

			for (int i = 0; i < properties.Length; i++)
				properties[i].SetValue(options, ((state & (long)Math.Pow(2, i)) != 0), null);
		}

		/// <summary>
		/// Loads base view state directly, resetting the column and bar flags first, and marks the
		/// row list for rebuilding afterwards.
		/// </summary>
		public void LoadControlState(object savedState)
		{
			columnsInitialized = false;
			barsInitialized = false;

			base.LoadViewState(savedState);

			rowListCreated = false;
			needToRestoreChildControls = false;
		}

		protected override void LoadViewState(object savedState)
		{
			// The raw state is kept even when it is not in the expected array form.
			restoredViewState = savedState;
			if ((savedState != null) && (savedState is object[]))
			{
				columnsInitialized = false;

				object[] myState = (object[])savedState;

				if (myState[0] != null)
					base.LoadViewState(myState[0]);
				
				restoredSearchString = (string)ViewState["SrchStr"];
				// The search column is read only when a search string was saved.
				if (restoredSearchString != null)
					restoredSearchColumn = (int)ViewState["SrchCol"];
				
				if ((myState[1] != null) && (myState[1] is object[]))
				{
					object[] options = myState[1] as object[];
					// Options are applied only when exactly eight entries are present, and each
					// entry only when it is a boxed Int64.
					if (options.Length == 8)
					{
						if ((options[0] != null) && (options[0] is Int64))
							LoadOptionsState(AppearanceOptions, (long)options[0]);
						if ((options[1] != null) && (options[1] is Int64))
							LoadOptionsState(BehaviorOptions, (long)options[1]);
						if ((options[2] != null) && (options[2] is Int64))
							LoadOptionsState(LayoutOptions, (long)options[2]);
						if ((options[3] != null) && (options[3] is Int64))
							LoadOptionsState(NavigatorButtons, (long)options[3]);
						if ((options[4] != null) && (options[4] is Int64))
							LoadOptionsState(PagerButtons, (long)options[4]);
						if ((options[5] != null) && (options[5] is Int64))
							LoadOptionsState(StatusBarSections, (long)options[5]);
						if ((options[6] != null) && (options[6] is Int64))
							LoadOptionsState(LayoutOptions, (long)options[6]);
						if ((options[7] != null) && (options[7] is Int64))
							LoadOptionsState(SearchOptions, (long)options[7]);
					}
				}
				
				// Slot 2 holds images, button titles and status bar captions; slot 3 holds button
				// bars and status bars.
				if (myState[2] != null)
				{
					object[] states = myState[2] as object[];
					if (states[0] != null)
						((IStateManager)Images).LoadViewState(states[0]);
					if (states[1] != null)
						((IStateManager)ButtonTitles).LoadViewState(states[1]);
					if (states[2] != null)
						((IStateManager)StatusBarSectionCaptions).LoadViewState(states[2]);
				}
				
				if (myState[3] != null)
				{
					object[] states = myState[3] as object[];
					if (states[0] != null)
						((IStateManager)ButtonBars).LoadViewState(states[0]);
					if (states[1] != null)
						((IStateManager)StatusBars).LoadViewState(states[1]);
				}
				
				barsInitialized = true;
				
				if (myState[4] != null)
					((IStateManager)Columns).LoadViewState(myState[4]);
				
				// Column arrays are corrected after the columns are restored and before the row
				// state is loaded.
				CorrectCollumnArrays();

				if (myState[5] != null)
					LoadRowsState(myState[5]);
				
				if (myState[6] != null)
				{
					object[] s = (object[])myState[6];
					ArrayList styles = GetAllStyles();

					// Styles are restored only when the saved count matches the current style
					// list; a null style is first created through CallStylePropertyGet with the
					// same index.
					if (s.Length == styles.Count)
					{
						for (int i = 0; i < styles.Count; i++)
						{
							if (s[i] != null)
							{
								TableItemStyle style = (TableItemStyle)styles[i];
								if (style == null)
									style = CallStylePropertyGet(i);
								((IStateManager)style).LoadViewState(s[i]);
							}
						}
					}
				}
				
				SyncButtonBarsToGrid();
				SyncStatusBarsToGrid();

				if (AutoGenerateColumns && myState[7] != null)
				{
					object[] cols = (object[])myState[7];
					if (cols.Length > 0)
						autoGenColumnsArray = new ColumnArray();
					else
						autoGenColumnsArray = null;
					
					for (int i = 0; i < cols.Length; i++)
					{
						BoundColumn column = new BoundColumn();
						// A new column starts tracking before its state loads when the grid is
						// tracking, so later changes are saved again.
						if (IsTrackingViewState)
							((IStateManager)column).TrackViewState();
						((IStateManager)column).LoadViewState(cols[i]);
						column.SetOwnerCore(this);
						autoGenColumnsArray.Add(column);
					}
				}
				
				if (myState[8] != null)
					((IStateManager)GroupSummary).LoadViewState(myState[8]);

				CorrectHeightWidth();

				// Only a state array marks the grid as posted back; any other state just sets
				// columnsInitialized.
				isPostBack = true;
			}
			else
				columnsInitialized = true;
		}
		
		void CheckDataBinding()
		{
			if (!bound)
				InternalDataBind();
		}

		/// <summary>
		/// The inCreateRowList guard stops re-entry while the row list is being built.
		/// </summary>
		internal void CheckRowListCreated()
		{
			if (!inCreateRowList)
			{
				CheckDataBinding();
				if (!rowListCreated)
					CreateRowList();
			}
		}

		void CheckControlsCreated(bool recreateRestored)
		{
			// Rebuilds when no controls exist yet, or when they were restored and the caller asks
			// for them to be recreated.
			if (!childControlsCreated || (childControlsRestored && (recreateRestored != false)))
			{
				CheckRowListCreated();	
				Controls.Clear();
				ClearChildViewState();
				CreateControlHierarchy();
			}
		}

		/// <summary>
		/// Depth-first search by UniqueID that returns the first match; a null control or id
		/// returns null.
		/// </summary>
		Control FindControl(Control control, string id)
		{
			if (control != null)
				if (id != null)
				{
					if (control.UniqueID == id)
						return control;
				
					if (control.Controls.Count != 0)
						for (int i = 0; i < control.Controls.Count; i++)
						{
							Control result = FindControl(control.Controls[i], id);
							if (result != null)
								return result;
						}
				}
			return null;
		}

		/// <summary>
		/// An item command is re-resolved against this grid's current control tree after the row
		/// list is ensured. The handler and RaisePostBackEvent then see the grid's own item and
		/// cell, and returning true stops further bubbling. Other events return false.
		/// </summary>
		protected override bool OnBubbleEvent(object source, EventArgs e)
		{
			bool handled = false;

			if (e is ItemCommandEventArgs)
			{
				ItemCommandEventArgs exArgs = (ItemCommandEventArgs)e;
				CheckRowListCreated();
				ItemCommandEventArgs newArgs = new ItemCommandEventArgs(
					(ASPxGridItem)FindControl(this, exArgs.Item.UniqueID),
					FindControl(this, (exArgs.CommandSource as ASPxGridBaseCell).UniqueID), exArgs);

				OnItemCommand(newArgs);

				handled = true;

				RaisePostBackEvent(newArgs.CommandName);
			}

			return handled;
		}

		[Description("重写控件集合。")]
		public override ControlCollection Controls
		{
			get
			{
				// Any access to Controls first makes the child controls exist.
				this.EnsureChildControls();
				return base.Controls;
			}
		}

		/// <summary>
		/// With no row, the even/odd value restored for the focused row is used.
		/// </summary>
		EvenOdd GetEditEvenOdd(Row row)
		{
			if (row != null)
				return row.EvenOdd;
			return restoredFocusedEvenOdd;
		}
	}
}
