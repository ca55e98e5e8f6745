/*
 * Sets up the grid on each request, answers browser-dependent feature questions, fits the grid's
 * stored height and width to its rows and columns, and rebuilds child controls from view state on
 * postback. SetHeight and SetWidth take a requested absolute size and snap it to whole rows or
 * scale the columns to fill it, while CalcHeight and CalcWidth go the other way and derive the
 * stored size from the current PageSize and column widths. Both pairs write ViewState["Height"]
 * and ViewState["Width"]. The flags inSetHeight, inSetWidth, inCreateColumns and
 * inBarsSynchronization keep the Calc methods from running while a setter or rebuild is in
 * progress. OnLoad picks either a fresh build or RestoreControlHierarchy, which replays the
 * per-item arrays saved in view state.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
#endregion

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	public partial class ASPxGrid : WebControl, IPostBackEventHandler, INamingContainer
	{
		/// <summary>
		/// Clears each style property only while it still equals one specific default value, so a
		/// value the user changed is kept. The initialized flag is reset at the end.
		/// </summary>
		private void UninitializeDefStylesProps()
		{
			if (HeaderStyle.BackColor == SystemColors.Control) HeaderStyle.BackColor = Color.Empty;
			if (HeaderStyle.BorderColor == SystemColors.ControlDark) HeaderStyle.BorderColor = Color.Empty;
			if (HeaderStyle.BorderStyle == BorderStyle.Solid) HeaderStyle.BorderStyle = BorderStyle.NotSet;
			if (HeaderStyle.BorderWidth == Unit.Pixel(1)) HeaderStyle.BorderWidth = Unit.Empty;
			if (HeaderStyle.HorizontalAlign == HorizontalAlign.Center) HeaderStyle.HorizontalAlign = HorizontalAlign.NotSet;
			if (GroupPanelStyle.BackColor == SystemColors.ControlDark) GroupPanelStyle.BackColor = Color.Empty;
			if (GroupPanelStyle.ForeColor == SystemColors.Control) GroupPanelStyle.ForeColor = Color.Empty;
			if (GroupItemStyle.BackColor == SystemColors.Control) GroupItemStyle.BackColor = Color.Empty;
			if (GroupItemStyle.BorderColor == SystemColors.ControlDark) GroupItemStyle.BorderColor = Color.Empty;
			if (FooterStyle.BackColor == SystemColors.Control) FooterStyle.BackColor = Color.Empty;
			if (StatusBarStyle.BackColor == SystemColors.Control) StatusBarStyle.BackColor = Color.Empty;
			if (StatusBarStyle.BorderColor == SystemColors.ControlDark) StatusBarStyle.BorderColor = Color.Empty;
			// Bold is cleared without comparing, so it ends false whatever it held before.
			PagerStyle.Font.Bold = false;
			if (PreviewStyle.ForeColor == Color.Blue) PreviewStyle.ForeColor = Color.Empty;
			defStylesPropsInitialized = false;
		}

		/// <summary>
		/// Each URL is a plain concatenation, so ImageFilesPath needs its trailing separator; with
		/// "img/" the first becomes "img/1x1.gif".
		/// </summary>
		void InitializeImages()
		{
			img1x1 = ImageFilesPath + "1x1.gif";
			imgEBCollapse = ImageFilesPath + "ebCollapse.gif";
			imgEBExpand = ImageFilesPath + "ebExpand.gif";
			imgEBCollapseNS4 = ImageFilesPath + "ebCollapseNS4.gif";
			imgEBExpandNS4 = ImageFilesPath + "ebExpandNS4.gif";
			imgSortAsc = ImageFilesPath + "sortup.gif";
			imgSortDesc = ImageFilesPath + "sortdown.gif";
			imgGrouping = ImageFilesPath + "group.gif";
			imgUngrouping = ImageFilesPath + "ungroup.gif";
			imgArrowUp = ImageFilesPath + "arrowup.gif";
			imgArrowDown = ImageFilesPath + "arrowdown.gif";
		}

		/// <summary>
		/// Same concatenation rule as the images: ScriptFilesPath must end with a separator.
		/// </summary>
		private void InitializeScriptNames()
		{
			ASPxGridObjectScriptFile = ScriptFilesPath + "ASPxGridObject_1_5.js";
			ASPxGridObjectIE4ScriptFile = ScriptFilesPath + "ASPxGridObjectIE4_1_5.js";
		}

		/// <summary>
		/// Default styles are applied only when the layout option asks for them, and then only at
		/// design time or on a first request.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			if (LayoutOptions.InitializeDefStylesProps &&
				(DesignTime || !isPostBack))
			{
				InitializeDefStylesProps();
			}

			// Sizes, column arrays and bar synchronization are set up once per first request;
			// barsInitialized is set before the two sync calls run.
			if (!isPostBack)
			{
				CorrectHeightWidth();
				CorrectCollumnArrays();
				barsInitialized = true;
				SyncGridToButtonBars();
				SyncGridToStatusBars();
			}
		}

		/// <summary>
		/// Netscape4 never gets scroll bars, whatever ScrollBars says.
		/// </summary>
		private bool IsScrollBarShown()
		{
			return ((ScrollBars != ScrollBars.None) &&
				(Browser.browserType != BrowserType.Netscape4));
		}

		/// <summary>
		/// True for any setting other than None and Vertical; on Netscape5 a Vertical setting also
		/// counts, e.g. Vertical gives true there but false on IE5.
		/// </summary>
		private bool IsHorzScrollBarShown()
		{
			return (ScrollBars != ScrollBars.None &&
				(ScrollBars != ScrollBars.Vertical || Browser.browserType == BrowserType.Netscape5) &&
				Browser.browserType != BrowserType.Netscape4);
		}

		/// <summary>
		/// Mirror of the horizontal check: Horizontal alone still yields a vertical bar on
		/// Netscape5.
		/// </summary>
		private bool IsVertScrollBarShown()
		{
			return (ScrollBars != ScrollBars.None &&
				(ScrollBars != ScrollBars.Horizontal || Browser.browserType == BrowserType.Netscape5) &&
				Browser.browserType != BrowserType.Netscape4);
		}

		/// <summary>
		/// Client-side expanding needs the option and is turned off for Netscape4 and IE4.
		/// </summary>
		private bool IsClientSideExpanding()
		{
			return (BehaviorOptions.ClientSideExpanding &&
				Browser.browserType != BrowserType.Netscape4 &&
				Browser.browserType != BrowserType.IE4);
		}

		/// <summary>
		/// Dragging is withheld only on Netscape5 with scroll bars on; without scroll bars the
		/// option alone decides.
		/// </summary>
		private bool IsHeaderDraggingEnabled()
		{
			return (BehaviorOptions.EnableHeaderDragging &&
				(ScrollBars == ScrollBars.None || Browser.browserType != BrowserType.Netscape5));
		}

		/// <summary>
		/// Same browser and scroll bar rule as header dragging.
		/// </summary>
		private bool IsColumnSizingEnabled()
		{
			return (BehaviorOptions.EnableColumnSizing &&
				(ScrollBars == ScrollBars.None || Browser.browserType != BrowserType.Netscape5));
		}

		/// <summary>
		/// Insert, Append and Edit count as editing; any other mode does not.
		/// </summary>
		internal bool IsEditingMode()
		{
			return (ControlMode == ControlMode.Insert || ControlMode == ControlMode.Append || ControlMode == ControlMode.Edit);
		}

		/// <summary>
		/// An empty HeaderHeight falls back to ItemHeight.
		/// </summary>
		internal Unit GetHeaderHeight()
		{
			return ((HeaderHeight.IsEmpty) ? ItemHeight : HeaderHeight);
		}

		/// <summary>
		/// An explicit FooterHeight wins; otherwise a pixel ItemHeight gets 4 more pixels,
		/// truncated first (20.5px gives 24px), and an empty or non-pixel item height is returned
		/// unchanged.
		/// </summary>
		internal Unit GetFooterHeight()
		{
			if (!FooterHeight.IsEmpty)
				return FooterHeight;
			if (ItemHeight.IsEmpty || ItemHeight.Type != UnitType.Pixel)
				return ItemHeight;
			return Unit.Pixel((int)ItemHeight.Value + 4);
		}

		/// <summary>
		/// Same fallback rule as the footer, applied to the search item.
		/// </summary>
		internal Unit GetSearchItemHeight()
		{
			if (!SearchItemHeight.IsEmpty)
				return SearchItemHeight;
			if (ItemHeight.IsEmpty || ItemHeight.Type != UnitType.Pixel)
				return ItemHeight;
			return Unit.Pixel((int)ItemHeight.Value + 4);
		}

		/// <summary>
		/// Sums the absolute heights of everything around the item rows: group panel, headers,
		/// footer, each status bar, and each button bar with its indent. Percentage heights are
		/// skipped here and summed by GetControlsPercentHeight. Units are added without conversion,
		/// so the total only makes sense once HeightUnitsIdentic has passed.
		/// </summary>
		private double GetControlsHeight()
		{
			double controlsheight = 0;
			if (AppearanceOptions.ShowGroupPanel)
			{
				if (GroupPanelHeight.Type != UnitType.Percentage)
					controlsheight += GroupPanelHeight.Value;
			}

			if (AppearanceOptions.ShowHeaders)
			{
				if (GetHeaderHeight().Type != UnitType.Percentage)
					controlsheight += GetHeaderHeight().Value;
			}

			if (AppearanceOptions.ShowFooter)
			{
				if (GetFooterHeight().Type != UnitType.Percentage)
					controlsheight += GetFooterHeight().Value;
			}

			for (int i = 0; i < StatusBars.Count; i++)
			{
				if (StatusBars[i].Height.Type != UnitType.Percentage)
					controlsheight += StatusBars[i].Height.Value;
			}

			for (int i = 0; i < ButtonBars.Count; i++)
			{
				ButtonBar buttonBar = ButtonBars[i];
				if (buttonBar.GetHeight().Type != UnitType.Percentage)
					controlsheight += buttonBar.GetHeight().Value;
				if (buttonBar.VerticalIndent.Type != UnitType.Percentage)
					controlsheight += buttonBar.VerticalIndent.Value;
			}

			return controlsheight;
		}

		/// <summary>
		/// Counterpart of GetControlsHeight that adds only the percentage heights of the same
		/// parts.
		/// </summary>
		private double GetControlsPercentHeight()
		{
			double controlesPercentHeight = 0;
			if (AppearanceOptions.ShowGroupPanel)
			{
				if (GroupPanelHeight.Type == UnitType.Percentage)
					controlesPercentHeight += GroupPanelHeight.Value;
			}

			if (AppearanceOptions.ShowHeaders)
			{
				if (GetHeaderHeight().Type == UnitType.Percentage)
					controlesPercentHeight += GetHeaderHeight().Value;
			}

			if (AppearanceOptions.ShowFooter)
			{
				if (GetFooterHeight().Type == UnitType.Percentage)
					controlesPercentHeight += GetFooterHeight().Value;
			}

			for (int i = 0; i < StatusBars.Count; i++)
			{
				if (StatusBars[i].Height.Type == UnitType.Percentage)
					controlesPercentHeight += StatusBars[i].Height.Value;
			}

			for (int i = 0; i < ButtonBars.Count; i++)
			{
				ButtonBar buttonBar = ButtonBars[i];
				if (buttonBar.GetHeight().Type == UnitType.Percentage)
					controlesPercentHeight += buttonBar.GetHeight().Value;
				if (buttonBar.VerticalIndent.Type == UnitType.Percentage)
					controlesPercentHeight += buttonBar.VerticalIndent.Value;
			}

			return controlesPercentHeight;
		}

		/// <summary>
		/// Auto height needs SynchronizeWidth on, a non-empty absolute height, no vertical scroll
		/// bar and a positive PageSize.
		/// </summary>
		bool ShouldApplyAutoHeight(Unit height)
		{
			return BehaviorOptions.SynchronizeWidth && !height.IsEmpty &&
				height.Type != UnitType.Percentage &&
				!IsVertScrollBarShown() &&
				(PageSize > 0);
		}

		/// <summary>
		/// Fails at the first status bar whose absolute height unit differs from the sample carried
		/// through sampleHeight.
		/// </summary>
		private bool CheckStatusBarsHeight(ref Unit sampleHeight)
		{
			for (int i = 0; i < StatusBars.Count; i++)
			{
				StatusBar statusBar = StatusBars[i];
				if (!CheckHeightUnit(ref sampleHeight, statusBar.Height))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Both the bar height and its vertical indent must share the sample's unit.
		/// </summary>
		private bool CheckButtonBarsHeight(ref Unit sampleHeight)
		{
			for (int i = 0; i < ButtonBars.Count; i++)
			{
				ButtonBar buttonBar = ButtonBars[i];
				if (!CheckHeightUnit(ref sampleHeight, buttonBar.GetHeight()) ||
					!CheckHeightUnit(ref sampleHeight, buttonBar.VerticalIndent))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Empty and percentage heights match anything. The first absolute height seen becomes the
		/// sample and later ones must share its unit type; e.g. empty sample, then 20px (sample
		/// becomes px, true), then 2em (false).
		/// </summary>
		private static bool CheckHeightUnit(ref Unit sampleHeight, Unit height)
		{
			if (height.IsEmpty || height.Type == UnitType.Percentage)
				return true;
			if (sampleHeight.IsEmpty)
				sampleHeight = height;
			return sampleHeight.Type == height.Type;
		}

		/// <summary>
		/// The nested ifs form one AND chain, starting with the requested height as the sample.
		/// excludeScrolledItems skips item, header, footer, search item and preview, but group
		/// panel and bars are always checked. Preview must also match ItemHeight's type even when
		/// percentage.
		/// </summary>
		private bool HeightUnitsIdentic(Unit height, bool excludeScrolledItems)
		{
			if (excludeScrolledItems || CheckHeightUnit(ref height, ItemHeight))
			if (!AppearanceOptions.ShowGroupPanel || CheckHeightUnit(ref height, GroupPanelHeight))
			if (!AppearanceOptions.ShowHeaders || excludeScrolledItems || CheckHeightUnit(ref height, GetHeaderHeight()))
			if (!AppearanceOptions.ShowFooter || excludeScrolledItems || CheckHeightUnit(ref height, GetFooterHeight()))
			if (!AppearanceOptions.ShowSearchItem || excludeScrolledItems || CheckHeightUnit(ref height, GetSearchItemHeight()))
			if (!AppearanceOptions.ShowPreview || excludeScrolledItems ||
				(CheckHeightUnit(ref height, PreviewHeight) && PreviewHeight.Type == ItemHeight.Type))
			if (CheckStatusBarsHeight(ref height))
			if (CheckButtonBarsHeight(ref height))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// At design time, reports the change to the designer's change service so it sees the new
		/// value; at run time it does nothing.
		/// </summary>
		private void PropertyChanged(object sender, MemberDescriptor property, object oldValue, object newValue)
		{
			if (DesignTime)
			{
				IComponentChangeService changeService =
					Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as IComponentChangeService;
				changeService.OnComponentChanged(sender, property, oldValue, newValue);
			}
		}

		/// <summary>
		/// Stores a height, snapping an absolute one to whole rows and changing PageSize to match
		/// when auto height applies. Example with 60px of fixed parts, 20px rows, no percentage
		/// parts and a request of 205px: 145px is left for rows, PageSize becomes 7, and 200px is
		/// stored. inSetHeight holds CalcHeight off while this runs.
		/// </summary>
		private void SetHeight(Unit value)
		{
			inSetHeight = true;

			if (Page != null && ShouldApplyAutoHeight(value) &&
				HeightUnitsIdentic(value, false))
			{
				double controlsHeight = GetControlsHeight();
				double percentHeight = GetControlsPercentHeight();
				Unit itemHeight = ItemHeight;

				if (AppearanceOptions.ShowPreview)
					itemHeight = new Unit(itemHeight.Value + PreviewHeight.Value, itemHeight.Type);

				// Room for the fixed parts plus one row, scaled up so percentage parts keep their
				// share; e.g. 60px fixed, a 20px row and 20% in percentages give (60+20)*100/80 =
				// 100.
				double minHeight =
					((controlsHeight + (itemHeight.Type != UnitType.Percentage ? itemHeight.Value : 0)) *
					100) / (100 - (percentHeight + (itemHeight.Type == UnitType.Percentage ? itemHeight.Value : 0)));
				if (value.Value < minHeight)
					value = new Unit(minHeight, value.Type);

				if (percentHeight >= 0 && percentHeight < 100)
				{
					// Absolute rows get whatever is left after the percentage share and the fixed
					// parts; the result is rounded down to whole rows and the height rebuilt from
					// them.
					if (itemHeight.Type != UnitType.Percentage)
					{
						double allItemsHeight = value.Value * (100 - percentHeight) / 100 - controlsHeight;
						if (allItemsHeight > 0)
						{
							PageSize = (int)(allItemsHeight / itemHeight.Value);
							allItemsHeight = PageSize * itemHeight.Value;
							value = new Unit((allItemsHeight + controlsHeight) * 100 / (100 - percentHeight), value.Type);
						}
					}
					else
					{
						// Percentage rows: the remaining share is in percent. Example: a 200px
						// request with 40px fixed, 10% percentage parts and 5% rows leaves
						// 100-20-10 = 70, so PageSize is 14 and 2*(70+10)+40 = 200px is stored.
						double percentItemsHeight = 100 - (100 * controlsHeight / value.Value) - percentHeight;
						if (percentItemsHeight >= 0 && percentItemsHeight < 100)
						{
							object oldPageSize = PageSize;
							PageSize = (int)(percentItemsHeight / itemHeight.Value);
							PropertyChanged(this,
								TypeDescriptor.GetProperties(this)["PageSize"], oldPageSize, PageSize);
							percentItemsHeight = PageSize * itemHeight.Value;
							value = new Unit((value.Value / 100) * (percentItemsHeight + percentHeight) + controlsHeight, value.Type);
						}
					}
				}
			}

			// An empty height is stored as null, not as an empty Unit.
			if (value != Unit.Empty)
				ViewState["Height"] = value;
			else
				ViewState["Height"] = null;

			inSetHeight = false;
		}

		/// <summary>
		/// Derives the height from the current PageSize instead of changing PageSize, and writes
		/// view state directly rather than going through SetHeight. Example: 60px fixed parts and
		/// 10 rows of 20px give 260px. It is skipped while SetHeight or bar synchronization is
		/// running.
		/// </summary>
		private void CalcHeight()
		{
			if (Page != null && ShouldApplyAutoHeight(Height) &&
				HeightUnitsIdentic(Height, false) &&
				!inSetHeight && !inBarsSynchronization)
			{
				double controlsHeight = GetControlsHeight();
				double percentHeight = GetControlsPercentHeight();
				Unit itemHeight = ItemHeight;

				if (AppearanceOptions.ShowPreview)
					itemHeight = new Unit(itemHeight.Value + PreviewHeight.Value, itemHeight.Type);

				if (itemHeight.Type != UnitType.Percentage)
				{
					controlsHeight += (PageSize * itemHeight.Value);
				}
				else
				{
					percentHeight += PageSize * itemHeight.Value;
				}

				if (percentHeight >= 0 && percentHeight < 100)
				{
					double height = controlsHeight * 100 / (100 - percentHeight);
					// The stored height is capped at Int16.MaxValue, 32767.
					if (height > Int16.MaxValue)
						height = Int16.MaxValue;
					ViewState["Height"] = new Unit(height, Height.Type);
					PropertyChanged(this, TypeDescriptor.GetProperties(this)["Height"], null, null);
				}
			}
		}

		/// <summary>
		/// Only row button columns count here, and visibility is not checked; percentage widths are
		/// skipped.
		/// </summary>
		private double GetControlsWidth()
		{
			double controlsWidth = 0;
			for (int i = 0; i < internalColumns.Count; i++)
			{
				if (internalColumns[i] is RowBtnBaseColumn &&
					internalColumns[i].Width.Type != UnitType.Percentage)
				{
					controlsWidth += internalColumns[i].Width.Value;
				}
			}
			return controlsWidth;
		}

		/// <summary>
		/// Adds percentage widths of every visible internal column, row button columns included.
		/// </summary>
		private double GetColumnsPercentWidth()
		{
			double columnsPercentWidth = 0;
			for (int i = 0; i < internalColumns.Count; i++)
			{
				if (internalColumns[i].VisibleIndex >= 0 &&
					internalColumns[i].Width.Type == UnitType.Percentage)
				{
					columnsPercentWidth += internalColumns[i].Width.Value;
				}
			}
			return columnsPercentWidth;
		}

		/// <summary>
		/// Adds the absolute widths of visible columns only; VisibleIndex below zero means hidden.
		/// </summary>
		private double GetColumnsWidth(ColumnArray columnsArray)
		{
			double columnsWidth = 0;
			for (int i = 0; i < columnsArray.Count; i++)
			{
				if (columnsArray[i].VisibleIndex >= 0 &&
					columnsArray[i].Width.Type != UnitType.Percentage)
				{
					columnsWidth += columnsArray[i].Width.Value;
				}
			}
			return columnsWidth;
		}

		/// <summary>
		/// An empty array yields false.
		/// </summary>
		private bool IsAnyColumnVisible(ColumnArray columnsArray)
		{
			for (int i = 0; i < columnsArray.Count; i++)
			{
				if (columnsArray[i].VisibleIndex >= 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Stores a width, and when auto width applies, scales every visible absolute data column
		/// so the columns fill it. Example: 20px of row button columns, no percentage columns, two
		/// 100px columns and a 320px request: 300px is shared, each column becomes 150px, and 320px
		/// is stored. Columns are created first if needed, since scaling needs them.
		/// </summary>
		private void SetWidth(Unit value)
		{
			inSetWidth = true;
			bool widthChanged = false;

			if (Page != null && ShouldApplyAutoWidth(value) &&
				WidthUnitsIdentic(value, true))
			{
				if (!columnSetCreated && !inCreateColumns)
				{
					CreateColumnSet(true);
				}

				ColumnArray allColumns = AutoGenerateColumns ? autoGenColumnsArray : Columns.Columns;
				if (allColumns.Count > 0 && IsAnyColumnVisible(allColumns))
				{
					// One pixel per column for separators, counting hidden columns too, forms the
					// floor together with the row button columns.
					double separatorsWidth = allColumns.Count;
					double controlsWidth = GetControlsWidth();
					double percentWidth = GetColumnsPercentWidth();
					double minWidth = controlsWidth + separatorsWidth;
					if (percentWidth >= 0 && percentWidth < 100)
					{
						minWidth = minWidth * 100 / (100 - percentWidth);
					}

					if (value.Value < minWidth)
						value = new Unit(minWidth, value.Type);

					double allColumnsWidth = GetColumnsWidth(allColumns);
					if (percentWidth >= 0 && percentWidth < 100)
					{
						double allColumnsPercentWidth = value.Value * (100 - percentWidth) / 100 - controlsWidth;
						if (allColumnsPercentWidth > 0)
						{
							for (int i = 0; i < allColumns.Count; i++)
							{
								if (allColumns[i].VisibleIndex >= 0 &&
									allColumns[i].Width.Type != UnitType.Percentage)
								{
									// Each column keeps its share of the absolute total: the new
									// width is its old width times the room left, divided by the
									// old sum.
									allColumns[i].Width = new Unit(allColumns[i].Width.Value * allColumnsPercentWidth / allColumnsWidth, allColumns[i].Width.Type);
									PropertyChanged(allColumns[i],
										TypeDescriptor.GetProperties(allColumns[i])["Width"], null, null);
								}
							}

							ViewState["Width"] = new Unit((controlsWidth + GetColumnsWidth(allColumns)) * 100 / (100 - percentWidth), value.Type);
							widthChanged = true;
						}
					}
				}
			}

			// When auto width did not apply or left no room, the request is stored as given, with
			// an empty width stored as null.
			if (!widthChanged)
			{
				if (value != Unit.Empty)
					ViewState["Width"] = value;
				else
					ViewState["Width"] = null;
			}

			inSetWidth = false;
		}

		/// <summary>
		/// Auto width needs SynchronizeWidth on, a non-empty absolute width and no horizontal
		/// scroll bar.
		/// </summary>
		private bool ShouldApplyAutoWidth(Unit width)
		{
			return
				BehaviorOptions.SynchronizeWidth &&
				!width.IsEmpty && width.Type != UnitType.Percentage &&
				!IsHorzScrollBarShown();
		}

		/// <summary>
		/// Every internal column needs a non-empty width whose type equals the grid's, or the first
		/// column's type when the grid width is empty. When allowPercentage is set, percentage
		/// columns are exempt. With no columns the check passes; e.g. a 500px grid with 100px and
		/// 30% columns passes, but an empty column width fails.
		/// </summary>
		private bool WidthUnitsIdentic(Unit width, bool allowPercentage)
		{
			if (internalColumns.Count > 0)
			{
				UnitType utype = !width.IsEmpty ? width.Type :
					internalColumns[0].Width.Type;

				for (int i = 0; i < internalColumns.Count; i++)
				{
					if (internalColumns[i].Width.IsEmpty ||
						((utype != internalColumns[i].Width.Type) &&
						 (!allowPercentage ||
						  internalColumns[i].Width.Type != UnitType.Percentage)))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Derives the stored width from the current column widths, the reverse of SetWidth.
		/// Example: 20px of row button columns and 300px of data columns give 320px, or 320*100/80
		/// = 400px when percentage columns total 20%. It is skipped while SetWidth runs or columns
		/// are being created.
		/// </summary>
		internal void CalcWidth()
		{
			if (Page != null && ShouldApplyAutoWidth(Width) &&
				!inSetWidth && !inCreateColumns &&
				WidthUnitsIdentic(Width, true))
			{
				ColumnArray allColumns = AutoGenerateColumns ? autoGenColumnsArray : Columns.Columns;
				double columnsPercentWidth = GetColumnsPercentWidth();
				if (columnsPercentWidth >= 0 && columnsPercentWidth < 100)
				{
					ViewState["Width"] =
						new Unit((GetControlsWidth() + GetColumnsWidth(allColumns)) * 100 / (100 - columnsPercentWidth), Width.Type);
					PropertyChanged(this,
						TypeDescriptor.GetProperties(this)["Width"], null, null);
				}
			}
		}

		/// <summary>
		/// When a restore is pending, children are discarded and rebuilt. The grid is bound fresh
		/// when data was bound, when children view state is off, or when no item types were saved;
		/// otherwise the saved layout is replayed.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (needToRestoreChildControls)
			{
				Controls.Clear();
				if (bound ||
					!BehaviorOptions.EnableChildrenViewState || (ViewState["_!ItemTypes"] == null))
				{
					CheckRowListCreated();
					CreateControlHierarchy();
				}
				else
				{
					RestoreControlHierarchy();
				}
			}
		}

		/// <summary>
		/// Adds a row spanning all internal columns and holding a 1x1 image named from RenderID.
		/// The top one is aligned top-left with suffix HPLT, the bottom one bottom-right with HPRB.
		/// </summary>
		private void CreateNS4HiddenImg(bool top)
		{
			TableRow newRow = new TableRow();
			gridTable.Rows.Add(newRow);

			TableCell newCell = new TableCell();
			if (top)
			{
				newCell.Attributes.Add("align", "left");
				newCell.Attributes.Add("valign", "top");
			}
			else
			{
				newCell.Attributes.Add("align", "right");
				newCell.Attributes.Add("valign", "bottom");
			}
			newCell.Attributes.Add("colspan", internalColumns.Count.ToString());
			newRow.Cells.Add(newCell);

			HtmlImage newImg = new HtmlImage();
			if (top)
				newImg.Attributes.Add("name", RenderID + "HPLT");
			else
				newImg.Attributes.Add("name", RenderID + "HPRB");
			newImg.Src = Img1x1;
			newCell.Controls.Add(newImg);
		}

		/// <summary>
		/// Walks parallel arrays saved in view state, all indexed by the same position. A null type
		/// adds a hidden image row on Netscape4 (the first one at top, any later ones at bottom)
		/// and is skipped elsewhere. index counts consecutive row items and resets to -1 at any
		/// other type; e.g. Header, Item, Item, GroupItem, Footer get -1, 0, 1, 2, -1.
		/// </summary>
		private void RestoreItems(Table table, object[] itemTypes, int[] itemLevels,
			object[] itemKeyValues, bool[] itemsExpanded, bool[] itemsSelected)
		{
			int childrenIndex = 0;
			int visibleIndex = 0;
			int index = -1;
			for (; childrenIndex < itemTypes.Length; childrenIndex++)
			{
				if (itemTypes[childrenIndex] == null && Browser.browserType == BrowserType.Netscape4)
				{
					CreateNS4HiddenImg(visibleIndex++ == 0);
				}
				else if (itemTypes[childrenIndex] != null)
				{
					ItemType itemType = (ItemType)itemTypes[childrenIndex];
					Row itemRow = null;

					// Row state objects are built only for group items or under multi-selection;
					// other items pass a null row, and selection is read only under
					// multi-selection.
					if (itemType == ItemType.GroupItem ||
						BehaviorOptions.EnableMultiSelection)
					{
						itemRow = new Row(this, null, true, EvenOdd.Undefined);
						itemRow.SetLevel(itemLevels[childrenIndex]);
						itemRow.SetKeyValue(itemKeyValues[childrenIndex]);
						itemRow.InternalSetExpanded(itemsExpanded[childrenIndex]);
						if (BehaviorOptions.EnableMultiSelection)
							itemRow.InternalSetSelected(itemsSelected[childrenIndex]);
					}

					bool inRows = (itemType == ItemType.Item || itemType == ItemType.AlternatingItem ||
						itemType == ItemType.EditItem || itemType == ItemType.GroupItem);
					if (inRows)
					{
						index++;
					}
					else
					{
						index = -1;
					}

					ASPxGridItem newItem = CreateItem(table, index,
						itemType, false, itemRow, null);

					itemCollection.Add(newItem);

					// The scroller's inner table is three levels down from its first cell; its
					// rows come from the separate "_!Scrll" arrays, and rowsTable points at it
					// afterwards.
					if (itemType == ItemType.Scroller)
					{
						rowsTable = newItem.Cells[0].Controls[0].Controls[0] as Table;

						object[] cItemTypes = (object[])ViewState["_!ScrllItemTypes"];
						int[] cItemLevels = (int[])ViewState["_!ScrllItemLevels"];
						object[] cItemKeyValues = (object[])ViewState["_!ScrllItemKeyValues"];
						bool[] cItemsExpanded = (bool[])ViewState["_!ScrllItemsExpanded"];
						bool[] cItemsSelected = (bool[])ViewState["_!ScrllItemsSelected"];
						RestoreItems(rowsTable, cItemTypes, cItemLevels, cItemKeyValues,
							cItemsExpanded, cItemsSelected);
					}

					if (itemType == ItemType.Header)
						headers = newItem;

					// Only row items get a row id, built from their saved level and key.
					if (inRows)
						newItem.SetRowID(CreateRowID(itemLevels[childrenIndex], itemKeyValues[childrenIndex], ""));
				}
			}
		}

		/// <summary>
		/// Rebuilds in a fixed order, adding each item to itemCollection as it goes: top non-pager
		/// button bars, the grid table, the saved items, pager bars, status bars, the Netscape4
		/// bottom image, then bottom non-pager button bars. Pager bars go into gridTable, the other
		/// bars into frameTable.
		/// </summary>
		private void RestoreControlHierarchy()
		{
			childControlsRestored = true;
			CreateColumnSet(false);
			itemCollection = new ItemCollection();
			frameTable = new Table();
			Controls.Add(frameTable);

			for (int i = 0; i < ButtonBars.Count; i++)
			{
				if (ButtonBars[i].VerticalPosition == VerticalPosition.Top &&
					ButtonBars[i].ButtonBarType != ButtonBarType.Pager)
				{
					itemCollection.Add(CreateButtonBarItem(frameTable, ButtonBars[i], false));
				}
			}

			// Unless rendering in a single table, the grid table sits in a one-cell row of the
			// frame table; otherwise both names refer to one table.
			if (!LayoutOptions.RenderInSingleTable)
			{
				TableRow newRow = new TableRow();
				frameTable.Rows.Add(newRow);
				newRow.Cells.Add(new TableCell());
				gridTable = new Table();
				newRow.Cells[0].Controls.Add(gridTable);
			}
			else
				gridTable = frameTable;

			rowsTable = gridTable;

			// These view state keys must be present, since unboxing a missing entry to int throws.
			actualVisibleCount = (int)ViewState["_!LastVisible"] - (int)ViewState["_!FirstVisible"];
			focusedItemIndex = (int)ViewState["_!FocusedItemIndex"];
			if (Browser.browserType == BrowserType.Netscape4)
			{
				restoredFocusedRow.SetEvenOdd((EvenOdd)ViewState["_!FocusedItemEvenOdd"]);
			}

			object[] itemTypes = (object[])ViewState["_!ItemTypes"];
			int[] itemLevels = (int[])ViewState["_!ItemLevels"];
			object[] itemKeyValues = (object[])ViewState["_!ItemKeyValues"];
			bool[] itemsExpanded = (bool[])ViewState["_!ItemsExpanded"];
			bool[] itemsSelected = (bool[])ViewState["_!ItemsSelected"];
			RestoreItems(gridTable, itemTypes, itemLevels, itemKeyValues,
				itemsExpanded, itemsSelected);

			for (int i = 0; i < ButtonBars.Count; i++)
			{
				if (ButtonBars[i].ButtonBarType == ButtonBarType.Pager)
				{
					itemCollection.Add(CreateButtonBarItem(gridTable, ButtonBars[i], false));
				}
			}

			for (int i = 0; i < StatusBars.Count; i++)
			{
				ASPxGridItem statusBarItem = CreateStatusBarItem(gridTable, StatusBars[i], true);
				itemCollection.Add(statusBarItem);

				// Status bar items get an empty id everywhere but Netscape4, and an empty onclick
				// on IE4 and IE5 while the grid is enabled.
				if (Browser.browserType != BrowserType.Netscape4)
					statusBarItem.Attributes.Add("id", "");

				if (Enabled)
				{
					if (Browser.browserType == BrowserType.IE5 ||
						Browser.browserType == BrowserType.IE4)
					{
						statusBarItem.Attributes.Add("onclick", "");
					}
				}
			}

			if (Browser.browserType == BrowserType.Netscape4)
			{
				CreateNS4HiddenImg(false);
			}

			for (int i = 0; i < ButtonBars.Count; i++)
			{
				if (ButtonBars[i].VerticalPosition == VerticalPosition.Bottom &&
					ButtonBars[i].ButtonBarType != ButtonBarType.Pager)
				{
					itemCollection.Add(CreateButtonBarItem(frameTable, ButtonBars[i], false));
				}
			}

			restoredFocusedEvenOdd = (EvenOdd)ViewState["_!FocusedEvenOdd"];

			// Clearing the flag keeps OnLoad from restoring a second time.
			childControlsCreated = true;
			needToRestoreChildControls = false;
		}

		/// <summary>
		/// Resets the row button column count along with the list so the two stay in step.
		/// </summary>
		private void ClearColumns()
		{
			internalColumns.Clear();
			rowBtnColumnCount = 0;
		}
	}
}
