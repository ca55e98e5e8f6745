/*
 * A grid column bound to one field of the owning grid's data controller. It keeps its settings in
 * view state, builds each cell according to the row's item type, formats and parses field values,
 * and changes its sort or group position by raising cancellable events on the grid. Initialize
 * copies DataField and the two format strings into cached fields that cell creation and data
 * binding read. Until Initialize runs, boundField is null. Cells either instantiate a template or
 * get a control whose DataBinding event fills in the text through OnDataBindColumn or
 * OnDataBindGroupRow. View state is saved as a two-slot array: the base state first, then the
 * summary item's state.
 */
namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    [DefaultProperty("DataField")]
    public class BoundColumn : Column
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public SummaryItem SummaryItem
        {
            // Creates the summary item on first access. If view state tracking has already
            // started, the new item starts tracking too, so changes made to it after creation are
            // saved on postback.
            get
            {
                if (this.summaryItem == null)
                {
                    this.summaryItem = this.CreateSummaryItem();
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)this.summaryItem).TrackViewState();
                    }
                }
                return this.summaryItem;
            }
        }

        [DefaultValue("")]
        [TypeConverter("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ComponentEntityDataFieldConverter")]
        public string DataField
        {
            get
            {
                object val = ViewState["DataField"];
                if (val == null)
                    return "";
                return (string)val;
            }
            set
            {
                // An empty string is stored as null, so the default is not persisted.
                // ResetControlsCreated makes the owning grid rebuild its cell controls with the
                // new field.
                ViewState["DataField"] = (value != "") ? value : null;
                if (owner != null)
                    owner.ResetControlsCreated();
            }
        }

        [DefaultValue("")]
        public string DataFormatString
        {
            get
            {
                object val = ViewState["DataFormatString"];
                if (val == null)
                    return "";
                return (string)val;
            }
            set
            {
                // The empty default is not persisted. Initialize copies this value into the
                // formatting field, so the change reaches rendering only after the next
                // Initialize.
                ViewState["DataFormatString"] = (value != "") ? value : null;
                if (owner != null)
                    owner.ResetControlsCreated();
            }
        }

        [DefaultValue("")]
        public string EditFormatString
        {
            get
            {
                object val = ViewState["EditFormatString"];
                if (val == null)
                    return "";
                return (string)val;
            }
            set
            {
                // Used only for edit rows. FormatDataValue and GetValueFromDisplayText read it as
                // a bare format specifier, not a composite string.
                ViewState["EditFormatString"] = (value != "") ? value : null;
                if (owner != null)
                    owner.ResetControlsCreated();
            }
        }

        [DefaultValue("{0} : {1}{2}")]
        public string GroupFormatString
        {
            get
            {
                // Filled by OnDataBindGroupRow as {0} header text, {1} HTML-encoded group value,
                // {2} group summary text. For example, header "City", value "Oslo" and an empty
                // summary give "City : Oslo".
                object val = ViewState["GroupFormatString"];
                if (val == null)
                    return "{0} : {1}{2}";
                return (string)val;
            }
            set
            {
                // A value equal to the default is stored as null, so only non-default patterns
                // take up view state.
                ViewState["GroupFormatString"] = (value != "{0} : {1}{2}") ? value : null;
                if (owner != null)
                    owner.ResetControlsCreated();
            }
        }

        [DefaultValue(false)]
        [Category("Behavior")]
        public bool ReadOnly
        {
            get
            {
                object val = ViewState["ReadOnly"];
                if (val == null) return false;
                return (bool)val;
            }
            set
            {
                // Only true is stored. False is the default, so it is removed from view state.
                if (value)
                    ViewState["ReadOnly"] = value;
                else
                    ViewState["ReadOnly"] = null;
                if (owner != null)
                    owner.ResetControlsCreated();
            }
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public override bool EnableGrouping
        {
            get
            {
                object val = ViewState["EnableGrouping"];
                if (val == null)
                    return true;
                return (bool)val;
            }
            set
            {
                // Only false is stored, because true is the default. Unlike the format properties,
                // this setter does not reset the grid's controls.
                if (!value)
                    ViewState["EnableGrouping"] = value;
                else
                    ViewState["EnableGrouping"] = null;
            }
        }

        [DefaultValue(true)]
        [Category("Behavior")]
        public override bool EnableGroupingButton
        {
            get
            {
                // The view state key is shorter than the property name. Renaming it would lose
                // values already saved in pages that post back.
                object val = ViewState["EnableGroupBtn"];
                if (val == null)
                    return true;
                return (bool)val;
            }
            set
            {
                if (!value)
                    ViewState["EnableGroupBtn"] = value;
                else
                    ViewState["EnableGroupBtn"] = null;
            }
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public override bool EnableSearch
        {
            get
            {
                object val = ViewState["EnableSearch"];
                if (val == null)
                    return true;
                return (bool)val;
            }
            set
            {
                if (!value)
                    ViewState["EnableSearch"] = value;
                else
                    ViewState["EnableSearch"] = null;
            }
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public override bool EnableSearchControl
        {
            get
            {
                object val = ViewState["EnableSrchCtrl"];
                if (val == null)
                    return true;
                return (bool)val;
            }
            set
            {
                if (!value)
                    ViewState["EnableSrchCtrl"] = value;
                else
                    ViewState["EnableSrchCtrl"] = null;
            }
        }


        /// <summary>
        /// Set by GetDataControllerColumn once the field lookup has been done, and cleared by
        /// Initialize so the next render looks the field up again.
        /// </summary>
        protected bool boundFieldValid = false;
        protected DataControllerColumn dataControllerColumn = null;
        /// <summary>
        /// Snapshot of DataField taken in Initialize. Cell creation calls boundField.Length, so it
        /// must not be null when cells are built.
        /// </summary>
        protected string boundField = null;
        /// <summary>
        /// Snapshots of DataFormatString and EditFormatString taken in Initialize, read by
        /// FormatDataValue and GetValueFromDisplayText.
        /// </summary>
        private string formatting = null;
        private string editFormatting = null;
        private SummaryItem summaryItem = null;

        protected override string ColumnType
        {
            get
            {
                return "DataColumn";
            }
        }

        public BoundColumn()
        {
        }

        public override void Assign(Column source)
        {
            // Base properties are copied first. The setters below each call ResetControlsCreated
            // when an owner is set.
            base.Assign(source);

            if ((source != null) && (source is BoundColumn))
            {
                BoundColumn bcsource = (BoundColumn)source;

                DataField = bcsource.DataField;
                DataFormatString = bcsource.DataFormatString;
                EditFormatString = bcsource.EditFormatString;
                GroupFormatString = bcsource.GroupFormatString;
                ReadOnly = bcsource.ReadOnly;

                // A new summary item is built instead of sharing the source's, so the two columns
                // do not share summary state. Reading bcsource.SummaryItem creates the source's
                // item if it has none yet.
                this.summaryItem = new SummaryItem();
                if (this.IsTrackingViewState)
                {
                    ((IStateManager)this.summaryItem).TrackViewState();
                }
                this.summaryItem.Assign(bcsource.SummaryItem);

            }
        }

        protected override bool IsColumnSizingEnabled()
        {
            return this.GetEnableColumnSizing();
        }

        protected SummaryItem CreateSummaryItem()
        {
            // Summary type None makes GetRenderFooterText return null until a summary type is
            // configured.
            return new SummaryItem(SummaryItemType.None, "", this, "");
        }


        protected override void Initialize()
        {
            base.Initialize();

            boundFieldValid = false;
            // These snapshots are what rendering uses. Later property changes are seen only after
            // the next Initialize.
            boundField = DataField;
            formatting = DataFormatString;
            editFormatting = EditFormatString;
        }

        // cell creation

        protected override void InitializeTemplateCell(ASPxGridCell cell, ASPxGridItem item)
        {
            // Exposes the bound value as the cell's DataItem so templates can bind to it. Data
            // rows get the field value and group rows get the group value. Other item types leave
            // DataItem unset.
            switch (item.ItemType)
            {
                case ItemType.Item:
                case ItemType.AlternatingItem:
                case ItemType.EditItem:

                    if (item.DataControllerRow != null)
                    {
                        // The field is resolved once per Initialize. Outside design mode,
                        // GetDataControllerColumn throws HttpException when the field is missing
                        // from the data source.
                        if (!boundFieldValid)
                            GetDataControllerColumn();
                        if (boundField.Length > 0)
                            cell.DataItem = item.DataControllerRow[boundField];
                    }
                    break;

                case ItemType.GroupItem:
                    if (item.Row != null)
                        cell.DataItem = item.Row.GroupValue;
                    break;
            }
        }

        protected override void CreateCellControl(TableCell cell, int columnIndex, ASPxGridItem item)
        {
            ITemplate itemTemplate = GetItemTemplate();

            if (itemTemplate == null)
            {
                // With direct rendering no child control is added. The DataBinding handler then
                // writes the text straight into the TableCell.
                if(!owner.LayoutOptions.DirectRender) 
                {
                    CellControl cc = new CellControl();
					// Netscape 4 gets a class chosen per row state (selected, alternating or
					// plain). Other browsers use one class, or inline style attributes at design
					// time, where the stylesheet is not emitted.
					if (owner.Browser.browserType == BrowserType.Netscape4)
                    {
                        if (item.Selected)
                            cc.CssClass = owner.GetColumnSelectedCellNS4StyleName(columnIndex);
                        else if (item.ItemType == ItemType.AlternatingItem)
                            cc.CssClass = owner.GetColumnAlternatingCellNS4StyleName(columnIndex);
                        else
                            cc.CssClass = owner.GetColumnCellStyleName(columnIndex);
                    }
                    else {
                        if (!owner.DesignTime)
                            cc.CssClass = owner.GetColumnCellStyleName(columnIndex);
                        else
                            owner.AddStyleAttributes(cc.Style, owner.GetColumnCellsStyleAttributes(this));
                    }
                    cell.Controls.Add(cc);
                    cc.DataBinding += new EventHandler(this.OnDataBindColumn); // databind to set text
                }
                else {
                    cell.Width = Width;
                    cell.DataBinding += new EventHandler(this.OnDataBindColumn); // databind to set text
                }
            }
            else
            {
                cell.Width = Width;
                itemTemplate.InstantiateIn(cell);
            }
        }

        protected override void CreateEditCellControl(TableCell cell, int columnIndex, ASPxGridItem item)
        {
            ITemplate editTemplate = GetEditItemTemplate();

            if (editTemplate == null)
            {
                EditControl ec = new EditControl();

                // A percentage column width is replaced by 100% so the editor fills its cell.
                // Pixel widths are copied as they are.
                ec.Width = (Width.Type != UnitType.Percentage) ? Width : Unit.Percentage(100);
                // The edit row height falls back to ItemHeight when EditItemHeight is empty.
                // Percentage heights again become 100%.
                Unit eih = !owner.EditItemHeight.IsEmpty ? owner.EditItemHeight : owner.ItemHeight;
                ec.Height = (eih.Type != UnitType.Percentage) ? eih : Unit.Percentage(100);

                // Produces names such as "Grid1~E3" for RenderID "Grid1" and column index 3, one
                // name per edited column.
                ec.Name = owner.RenderID + "~E" + columnIndex;
                // Only bound columns get an editor, so an unbound column's edit cell stays empty.
                if (boundField.Length > 0)
                {
                    cell.Controls.Add(ec);
                    ec.DataBinding += new EventHandler(this.OnDataBindColumn); // databind to set text
                }
            }
            else
            {
                cell.Width = Width;
                editTemplate.InstantiateIn(cell);
            }
        }

        /// <summary>
        /// Builds the search row cell when search is enabled for this column. Netscape 4 gets a
        /// separate control; other browsers get hot-tracking and key handlers.
        /// </summary>
        protected override void CreateSearchCellControl(TableCell cell, int columnIndex, ASPxGridItem item)
        {
            if (EnableSearchControl)
            {
                if (owner.Browser.browserType == BrowserType.Netscape4)
                {
                    if (boundField.Length > 0)
                    {
                        SearchControlNS4 sc = new SearchControlNS4(owner.LayoutOptions.FlatStyle);
                        // The editor id and the client click call use Index, not columnIndex. For
                        // RenderID "Grid1" and Index 2 this gives id "Grid1SearchEdit2" and a call
                        // with arguments ("Grid1", 2).
                        sc.EditId = owner.RenderID + "SearchEdit" + Index;
                        sc.OnClick = ASPxGrid.ProcNameSBClick + "(\"" + owner.RenderID + "\", " + Index + ")";
                        sc.ImgSrc = owner.Images.ImgBtnSearchNS4;
                        sc.Img1x1 = owner.Img1x1;
                        // The grid remembers one search column and string, so only that column
                        // shows the current search text again.
                        if (owner.SearchColumnIndex == Index)
                            sc.Value = owner.SearchString;
                        sc.Height = owner.GetSearchControlHeight();
                        sc.Width = owner.SearchBtnWidth;
                        cell.Controls.Add(sc);
                    }
                }
                else
                {
                    if (boundField.Length > 0)
                    {
                        SearchControl sc = new SearchControl();
                        if (!owner.DesignTime)
                        {
                            sc.EditCssClass = owner.GetColumnSearchEditorStyleName();
                            sc.BtnCssClass = owner.GetSearchButtonCellStyleName();
                        }
                        else
                        {
                            sc.EditStyle = owner.GetSearchEditorStyleAttributes();
                            sc.BtnStyle = owner.GetSearchButtonStyleAttributes();
                        }
                        sc.EditId = owner.RenderID + "SearchEdit" + Index;
                        // A disabled grid gets no client script handlers, and the search control
                        // itself is disabled.
                        if (owner.Enabled)
                        {
                            sc.OnBtnClick = ASPxGrid.ProcNameSBClick + "(\"" + owner.RenderID + "\", " + Index + ")";
                            // The key-press handler is attached only for IE4 and IE5, and its
                            // return value is passed back through "return".
                            if (owner.Browser.browserType == BrowserType.IE5 || owner.Browser.browserType == BrowserType.IE4)
                                sc.OnEditKeyPress = "return " + ASPxGrid.ProcNameSBEditKeyPress + "(\"" + owner.RenderID + "\", " +
                                    Index + ")";
                            if (owner.LayoutOptions.HotTrack)
                            {
                                // Flat style uses the dedicated hot-track colours. The raised
                                // style uses the bright and dark button border colours. Both are
                                // sent to the client as HTML colour strings.
                                Color bgc = (owner.LayoutOptions.FlatStyle) ? owner.SearchBtnHotTrackBackColor : owner.BrightBtnBorder;
                                Color brdc = (owner.LayoutOptions.FlatStyle) ? owner.SearchBtnHotTrackBorderColor : owner.DarkBtnBorder;
                                // Netscape 5 also receives the element through "this" as the first
                                // argument.
                                sc.OnMouseMove = "OnBMMove(" +
                                    ((owner.Browser.browserType == BrowserType.Netscape5) ? "this," : "") + 
                                    ((owner.LayoutOptions.FlatStyle) ? "true," : "false,") + 
                                   "\"" + ColorTranslator.ToHtml(bgc) + "\",\"" + ColorTranslator.ToHtml(brdc) + "\")";
                                sc.OnMouseOut = "OnBMOut()";
                            }
                        }
                        else
                        {
                            sc.Enabled = false;
                        }
                        sc.ImgSrc = owner.Images.ImgBtnSearch;
                        if (owner.SearchColumnIndex == Index)
                            sc.Value = owner.SearchString;
                        cell.Controls.Add(sc);
                    }
                }
            }
            else
            {
                // keeps the empty table cell from collapsing in Netscape browsers
				if (owner.Browser.browserType == BrowserType.Netscape5 || owner.Browser.browserType == BrowserType.Netscape4)
				{
					HtmlImage img = new HtmlImage();
					img.Src = owner.Img1x1;
					cell.Controls.Add(img);
                }
            }
        }

        protected override void CreateGroupCellControl(System.Web.UI.WebControls.TableCell cell, int columnIndex,
            ASPxGridItem item)
        {
            ITemplate groupItemTemplate = GetGroupItemTemplate();

            if (groupItemTemplate == null)
            {
                // Mirrors CreateCellControl: a GroupRowControl is styled per browser, or with
                // direct rendering the cell itself is bound. On Netscape 4 the class depends on
                // the group level and on selection.
                if(!owner.LayoutOptions.DirectRender) {
                    GroupRowControl grc = new GroupRowControl();
                    if (owner.Browser.browserType == BrowserType.Netscape4)
                    {
                        if (item.Selected)
                            grc.CssClass = owner.GetGroupRowSelectedNS4StyleName(item.Level);
                        else
                            grc.CssClass = owner.GetGroupRowNS4StyleName(item.Level);
                    }
                    else
                    {
                        if (!owner.DesignTime)
                            grc.CssClass = owner.GetGroupRowStyleName();
                        else
                            owner.AddStyleAttributes(grc.Style, owner.GetGroupRowStyleAttributes());
                    }
                    cell.Controls.Add(grc);
                    grc.DataBinding += new EventHandler(this.OnDataBindGroupRow);
                }
                else  
                    cell.DataBinding += new EventHandler(this.OnDataBindGroupRow);
            }
            else
            {
                groupItemTemplate.InstantiateIn(cell);
            }
        }

        protected override bool InitializeCell(TableCell cell, int columnIndex, ASPxGridItem item)
        {
			base.InitializeCell(cell, columnIndex, item);

            switch(item.ItemType)
            {
                case ItemType.Item:
                case ItemType.AlternatingItem:
                case ItemType.EditItem:
					// Data cells carry the column Index as their HTML id, except on Netscape 4.
					if (owner.Browser.browserType != BrowserType.Netscape4)
						cell.Attributes.Add("id", Index.ToString());
					// A read-only column's edit row is rendered like a normal data cell. An
					// unbound column (empty DataField) gets no cell control at all.
					if (item.ItemType == ItemType.EditItem && !ReadOnly)
                        CreateEditCellControl(cell, columnIndex, item);
                    else if (DataField.Length > 0)
                        CreateCellControl(cell, columnIndex, item);
                    break;

                case ItemType.GroupItem:
                    CreateGroupCellControl(cell, columnIndex, item);
                    break;

                case ItemType.Search:
                    CreateSearchCellControl(cell, columnIndex, item);
                    break;
            }



            // Always reports the cell as handled, whatever the item type.
            return true;
        }

        protected virtual void OnDataBindGroupRow(System.Object sender, System.EventArgs e)
        {
            ASPxGridItem item = null;

            // A GroupRowControl sits inside an ASPxGridCell, so the lookup climbs past the cell to
            // reach the ASPxGridItem. A directly rendered TableCell's parent is the item itself.
            if (sender is GroupRowControl)
            {
                Control namingContainer = ((Control)sender).NamingContainer;
                if (namingContainer is ASPxGridCell)
                    namingContainer = namingContainer.NamingContainer;
                if (namingContainer is ASPxGridItem)
                    item = namingContainer as ASPxGridItem;
            }
            if (sender is TableCell)
            {
                item = ((TableCell)sender).Parent as ASPxGridItem;
            }

            if (item != null)
            {
                string txt = string.Format(GroupFormatString, GetRenderHeaderText(),
                    HttpUtility.HtmlEncode(FormatDataValue(item.Row.GroupValue, false)),
                    item.Row.GetGroupSummaryText());
                // Trailing spaces only are removed, for example "City : Oslo  " becomes "City :
                // Oslo".
                if (owner.LayoutOptions.TruncateRightSpaces)
                    txt = txt.TrimEnd(new char[] { ' ' });

                if (sender is GroupRowControl) (sender as GroupRowControl).Text = txt;
                if (sender is TableCell) (sender as TableCell).Text = txt;
            }
        }


        protected virtual void OnDataBindColumn(System.Object sender, System.EventArgs e)
        {
            ASPxGridItem item = null;

            if (sender is CellControl || sender is EditControl)
            {
                // Uses the same container walk as OnDataBindGroupRow to find the row that holds
                // the bound control.
                Control namingContainer = ((Control) sender).NamingContainer;
                if (namingContainer is ASPxGridCell)
                    namingContainer = namingContainer.NamingContainer;
                if (namingContainer is ASPxGridItem)
                    item = namingContainer as ASPxGridItem;
            }
            if (sender is TableCell)
            {
                item = ((TableCell) sender).Parent as ASPxGridItem;
            }

            if (item != null)
            {
                DataControllerRow controllerRow = item.DataControllerRow;

                // Starts as the whole row. It is replaced by the field value only when the column
                // has been resolved into the cached dataControllerColumn.
                object dataValue = controllerRow;
                string str;
                // At design time with no resolvable column, a fixed placeholder text is shown
                // instead of data.
                if ((this.DataControllerColumn == null) && DesignMode)
                {
                    str = "Databound";    
                }else
                {
                    if (dataControllerColumn != null)
                        dataValue = controllerRow[boundField];
                    
                    // Edit rows use the edit format and all other rows use the display format.
                    str = FormatDataValue(dataValue, item.ItemType == ItemType.EditItem);
                }
                
                if(owner.LayoutOptions.TruncateRightSpaces)
                    str = str.TrimEnd(new char[] {' '});

                if (sender is CellControl)
                {
                    // An empty value becomes a non-breaking space so the cell still has content.
                    // Any other value is HTML-encoded before its spaces are replaced.
                    if ((str.Length == 0))
                        str = "&nbsp;";
                    else
                        str = HttpUtility.HtmlEncode(str);
                    (sender as CellControl).Text = ASPxGrid.ReplaceSpaces(str);
                }
                // The editor receives the formatted text without HTML encoding.
                if (sender is EditControl)
                    (sender as EditControl).Value = str;
                if (sender is TableCell)
                    (sender as TableCell).Text = HttpUtility.HtmlEncode(str);
            }
        }

        /// <summary>
        /// Return the footerval for this column from the grid
        /// </summary>
        /// <returns></returns>
        protected override string GetRenderFooterText()
        {
            // An explicit FooterText takes precedence over any summary.
            string s = this.FooterText;

            if (s != "")
                return s;

            // Returns null when no summary is configured or the summary is not valid, but "" when
            // a summary exists and the grid has no value for it. The grid's summary values are
            // keyed by the SummaryItem object itself.
            if((SummaryItem.SummaryType != SummaryItemType.None) && SummaryItem.Valid)
            {
                object combinedVal = owner.SummaryValues[SummaryItem];
                if(combinedVal != null)
                    s = SummaryItem.GetDisplayText(combinedVal, false);
                else
                    s = "";
                return s;
            }
            else
                return null;
        }

         
        /// <summary>
        /// Returns "" for null and DBNull. With an empty format the text comes from GetDisplayText.
        /// A display format is a composite string such as "{0:N2}", which turns 1234.5 into
        /// "1,234.50" under an en-US culture. An edit format is a bare specifier such as "N2",
        /// applied through IFormattable.ToString with the current culture's date format provider.
        /// </summary>
        private string FormatDataValue(object dataValue, bool useEditFormat)
        {
            string formatted = string.Empty;
            if ((dataValue != null) && (dataValue != DBNull.Value))
            {
                string format = useEditFormat ? editFormatting : formatting;
                if (format.Length == 0)
                    formatted = GetDisplayText(dataValue);
                else
                    if (!useEditFormat)
                        formatted = string.Format(format, dataValue);
                    else
                        formatted = (dataValue as IFormattable).ToString(format,
                            CultureInfo.CurrentCulture.DateTimeFormat);
            }   

            return formatted;
        }


        protected override string GetRenderHeaderText()
        {
            // Falls back to the bound field name, which is what the group row shows as {0} when no
            // header text is set.
            if (HeaderText != "")
                return HeaderText;
            return boundField;
        }

        protected override DataControllerColumn GetDataControllerColumn()
        {
            // Looks the field up only once per Initialize. At design time a missing field is
            // cached as null and is not looked up again. Without an owner, the cached value is
            // returned unchanged.
            if (!boundFieldValid && (owner != null))
            {
                dataControllerColumn = owner.DataController.Columns[boundField];
                if ((dataControllerColumn == null) && !DesignMode)
                    throw new HttpException(string.Format("A field or property with the name '{0}' was not found on the selected datasource.", boundField));
                boundFieldValid = true;
            }
            return dataControllerColumn;
        }

        protected override object GetDataControllerValue(int index)
        {
            // Reads by the resolved column's Index. If the column does not resolve, the base
            // implementation supplies the value.
            DataControllerColumn column = DataControllerColumn;
            if (column != null)
                return owner.DataController[index][column.Index];
            return base.GetDataControllerValue(index);
        }

        protected override object GetDataControllerValue(DataControllerRow dataControllerRow)
        {
            DataControllerColumn column = DataControllerColumn;
            if (column != null)
                return dataControllerRow[column.Index];
            return base.GetDataControllerValue(dataControllerRow);
        }


        protected override void SetSortingOrder(SortingOrder newSortingOrder)
        {
            // Before the grid's columns are initialized, only the order is stored and no events
            // are raised.
            if ((owner != null) && owner.ColumnsInitialized)
            {
                // Clearing the order of a sorted column is delegated to SetSortingIndex(-1), which
                // removes the column from the sorted list.
                if (newSortingOrder == SortingOrder.None)
                {
                    if (SortingIndex >= 0)
                    {
                        SetSortingIndex(-1, true, newSortingOrder);
                        return;
                    }
                }
                else if ((SortingIndex == -1) && (GroupIndex == -1))
                {
                    SetSortingIndex(owner.SortedColumns.Count, true, newSortingOrder);
                    return;
                }

                // notify grid, raise ColumnSorting event
                ColumnSortingEventArgs colevent = new ColumnSortingEventArgs(this,
                    newSortingOrder, SortingIndexInternal);
                // Reached by sorted or grouped columns: the order changes in place after a
                // cancellable ColumnSorting event. The row list is then rebuilt and ColumnSorted
                // is raised.
                owner.OnColumnSortingCore(ref colevent);
                if (!colevent.Cancel)
                {
                    SortingOrderInternal = newSortingOrder;
                    owner.ResetRowListCreated();
                    owner.CheckRowListCreated();
                    owner.CorrectEmptySpace();
                    ColumnEventArgs cevent = new ColumnEventArgs(this);
                    owner.OnColumnSortedCore(cevent);
                }
            }
            else
            {
                SortingOrderInternal = newSortingOrder;
            }
        }


        /// <summary>
        /// Handles three cases: adding the column to the sorted list (old index -1), removing it
        /// (new index -1), or moving it. Each raises a cancellable ColumnSorting event, and only an
        /// uncancelled event leads to the row list rebuild and the ColumnSorted event.
        /// </summary>
        protected override void SetSortingIndex(int newSortingIndex, bool changeSortingOrder, SortingOrder newSortingOrder)
        {
            int old = SortingIndexInternal;
            if ((owner != null) && owner.ColumnsInitialized)
            {
                ColumnSortingEventArgs colevent = null;

                if (old == -1)
                {
                    // An index past the end is clamped to an append: with 2 sorted columns, a
                    // request for 5 inserts at 2.
                    if (newSortingIndex > owner.SortedColumns.Count)
                        newSortingIndex = owner.SortedColumns.Count;

                    // A column added without an order and without a requested order defaults to
                    // Ascending.
                    if ((SortingOrderInternal == SortingOrder.None) && !changeSortingOrder)
                    {
                        newSortingOrder = SortingOrder.Ascending;
                        changeSortingOrder = true;
                    }

                    colevent = new ColumnSortingEventArgs(this, changeSortingOrder ? newSortingOrder : SortingOrderInternal,
                        newSortingIndex);
                    owner.OnColumnSortingCore(ref colevent);
                    if (!colevent.Cancel)
                        owner.InternallyInsertSortedColumn(newSortingIndex, this);
                }
                else if (newSortingIndex == -1)
                {
                    // Removing a column clears its order unless the caller passed an order
                    // explicitly.
                    if ((SortingOrderInternal != SortingOrder.None) && !changeSortingOrder)
                    {
                        newSortingOrder = SortingOrder.None;
                        changeSortingOrder = true;
                    }

                    colevent = new ColumnSortingEventArgs(this,
                        changeSortingOrder ? newSortingOrder : SortingOrderInternal, newSortingIndex);
                    owner.OnColumnSortingCore(ref colevent);
                    if (!colevent.Cancel)
                        owner.InternallyRemoveSortedColumn(this);
                }
                else
                {
                    // Moves are clamped to the last slot, Count - 1. When the index does not
                    // change, colevent stays null, so no event fires and nothing is rebuilt.
                    if (newSortingIndex >= owner.SortedColumns.Count)
                        newSortingIndex = owner.SortedColumns.Count - 1;
                    if (newSortingIndex != old)
                    {
                        colevent = new ColumnSortingEventArgs(this, changeSortingOrder ? newSortingOrder : SortingOrderInternal,
                            newSortingIndex);
                        owner.OnColumnSortingCore(ref colevent);
                        if (!colevent.Cancel)
                            owner.InternallyMoveSortedColumn(old, newSortingIndex);
                    }
                }

                if ((colevent != null) && !colevent.Cancel)
                {
                    if (changeSortingOrder)
                        SortingOrderInternal = newSortingOrder;
                    owner.CheckRowListCreated();
                    owner.CorrectEmptySpace();
                    ColumnEventArgs cevent = new ColumnEventArgs(this);
                    owner.OnColumnSortedCore(cevent);
                }
            }
            else
            {
                // Before initialization the index is only stored.
                SortingIndexInternal = newSortingIndex;
            }
        }


        protected override void SetGroupIndex(int newGroupIndex)
        {
            int old = GroupIndexInternal;
            if ((owner != null) && owner.ColumnsInitialized)
            {

                // Inserts clamp to Count, which appends: with 3 group columns, a request for 10
                // becomes 3. Moves clamp to Count - 1. A request of -1 is never clamped and means
                // removal.
                if ((old == -1) && (newGroupIndex >= owner.GroupColumns.Count))
                    newGroupIndex = owner.GroupColumns.Count;
                if ((old != -1) && (newGroupIndex >= owner.GroupColumns.Count))
                    newGroupIndex = owner.GroupColumns.Count - 1;

                // An unchanged index, including -1 to -1, raises no events. The GroupIndexChanging
                // event can cancel the change before the grid's group list is touched.
                if (newGroupIndex != old)
                {
                    GroupIndexEventArgs gevent = new GroupIndexEventArgs(this, newGroupIndex);
                    owner.OnGroupIndexChangingCore(ref gevent);
                    if (!gevent.Cancel)
                    {

                        if (old == -1)
                            owner.InternallyInsertGroupColumn(newGroupIndex, this);
                        else if (newGroupIndex == -1)
                            owner.InternallyRemoveGroupColumn(this);
                        else
                            owner.InternallyMoveGroupColumn(old, newGroupIndex);
                        owner.CheckRowListCreated();
                        owner.CorrectEmptySpace();
                        ColumnEventArgs cevent = new ColumnEventArgs(this);
                        owner.OnGroupIndexChangedCore(cevent);
                    }
                }
            }
            else
            {
                GroupIndexInternal = newGroupIndex;
            }
        }

        /// <summary>
        /// Helper method to format the display text based on the type of the value
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        internal string GetDisplayText(object val)
        {
            
            // Picks the text by the bound column's data type, looked up again on every call.
            // DateTime uses the short date pattern "d". Decimal uses general formatting with the
            // current culture's number format. Other types use ToString. A null DateTime value
            // returns null.
            if (owner.DataController.Columns[boundField].DataType == typeof(DateTime))
            {
                if (val != null)
                    return ((IFormattable)val).ToString("d", CultureInfo.CurrentCulture.DateTimeFormat);
            }
            else
            {
                if ((owner.DataController.Columns[boundField].DataType == typeof(decimal)) && (val != null))
                    return ((IFormattable)val).ToString("",CultureInfo.CurrentCulture.NumberFormat);
                return val.ToString();
            }
            return null;
        }

        /// <summary>
        /// Helper method to convert the display text back to a value based on the column's data type
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        internal object GetValueFromDisplayText(string text)
        {
            // The reverse of the display formatting. DateTime is parsed exactly with the edit
            // format when one is set, otherwise through DateTimeConverter. Double and decimal use
            // the current culture. Any other type comes back as the original text.
            if ((text != null) && (text != ""))
            {
                if (DataControllerColumn.DataType == typeof(DateTime))
                {
                    if (this.editFormatting != "")
                    {
                        return DateTime.ParseExact(text, this.editFormatting, null);
                    }
                    else
                    {
                        return new DateTimeConverter().ConvertFrom(null, CultureInfo.CurrentCulture, text);
                    }
                }
                else if (owner.DataController.Columns[boundField].DataType == typeof(double))
                {
                    return Convert.ToDouble(text, CultureInfo.CurrentCulture);
                }
                else if (owner.DataController.Columns[boundField].DataType == typeof(decimal))
                {
                    return Convert.ToDecimal(text, CultureInfo.CurrentCulture);
                }
            }
            // Empty input becomes DBNull for DataRow and DataRowView sources and null for other
            // sources. Null input falls through and returns null.
            if (text == "")
            {
                if (NeedDBNull(DataControllerColumn.PropDesc.ComponentType))
                {
                    return DBNull.Value;
                }
                else
                {
                    return null;
                }
            }
            return text;
        }

        private bool NeedDBNull(Type type)
        {
            // Rows from DataRow or DataRowView take DBNull for missing values rather than null.
            if (type == typeof(DataRow) || type == typeof(DataRowView))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        // viewstate

        protected override void LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                // Expects the two-slot array written by SaveViewState. Reading the SummaryItem
                // property creates the item if needed before its state is restored, and null slots
                // are skipped.
                object[] myState = (object[])savedState;
                if (myState[0] != null)
                    base.LoadViewState(myState[0]);
                if (myState[1] != null)
                    ((IStateManager)this.SummaryItem).LoadViewState(myState[1]);
            }
        }

        protected override object SaveViewState()
        {
            object[] myState = new object[2];
            myState[0] = base.SaveViewState();
            // The summary slot stays null when the item was never created, which avoids creating
            // it just to save it.
            myState[1] = (summaryItem != null) ? ((IStateManager)summaryItem).SaveViewState() : null;
            return myState;
        }

        protected override void TrackViewState()
        {
            base.TrackViewState();
            // A summary item created later starts tracking in the SummaryItem getter instead.
            if (summaryItem != null)
                ((IStateManager)summaryItem).TrackViewState();
        }
    }
}
