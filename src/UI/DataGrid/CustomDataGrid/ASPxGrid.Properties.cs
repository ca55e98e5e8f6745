/*
 * Exposes the grid's settings as properties and events, kept in three places: the control's
 * ViewState for persisted scalar settings, private fields for templates and cached objects, and
 * the inherited Events list for event subscriptions. Most ViewState-backed setters store null when
 * given the property's default, so only non-default values are persisted, and each getter returns
 * the default on a null entry. Setters that change what is bound or rendered clear flags such as
 * bound, dataController or childControlsCreated, so the next binding or child-control pass runs
 * again instead of reusing stale results. Option objects and collections are created lazily on
 * first read, and collections start view-state tracking at creation when the grid is already
 * tracking. Paging properties call CheckRowListCreated first, so page numbers are always computed
 * against an existing row list.
 */
namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.ComponentModel;
    using System.Drawing.Design;

    #region ASPxGrid Class

    /// <summary>
    /// Summary description for ASPxGrid.
    /// </summary>  
    public partial class ASPxGrid: WebControl, INamingContainer, IPostBackEventHandler
    {

        /// <summary>
        /// Templates live only in private fields, not in ViewState. They are declared as inner
        /// markup (PersistenceMode.InnerProperty) and instantiated inside the cell type named by
        /// TemplateContainer, here ASPxGridRowBtnCell. The five templates that follow use the same
        /// field-backed pattern with their own container cell types.
        /// </summary>
        [
        DefaultValue(null),
        Browsable(false),
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(ASPxGridRowBtnCell)),
        Description("行按钮模板。")
        ]
        public virtual ITemplate RowBtnTemplate
        {
            get { return rowBtnTemplate; }
            set { rowBtnTemplate = value; }
        }

        [
        DefaultValue(null),
        Browsable(false),
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(ASPxGridBarBtnCell)),
        Description("行标题条按钮模板。")
        ]
        public virtual ITemplate BarBtnTemplate
        {
            get { return barBtnTemplate; }
            set { barBtnTemplate = value; }
        }

        [
        DefaultValue(null),
        Browsable(false),
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(ASPxGridExpandBtnCell)),
        Description("展开按钮模板。")
        ]
        public virtual ITemplate ExpandBtnTemplate
        {
            get { return expandBtnTemplate; }
            set { expandBtnTemplate = value; }
        }


        [
        DefaultValue(null),
        Browsable(false),
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(ASPxGridStatusBarSectionCell)),
        Description("状态条部分模板。")
        ]
        public virtual ITemplate StatusBarSectionTemplate
        {
            get { return statusBarSectionTemplate; }
            set { statusBarSectionTemplate = value; }
        }

        [
        DefaultValue(null),
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(ASPxGridTextCell)),
        Browsable(false),
        Description("组面板模板。")
        ]
        public virtual ITemplate GroupPanelTemplate
        {
            get { return groupPanelTemplate; }
            set { groupPanelTemplate = value; }
        }
        
        [
        DefaultValue(null),
        Browsable(false),
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(ASPxGridPreviewCell)),
        Description("。")
        ]
        public virtual ITemplate PreviewTemplate
        {
            get { return previewTemplate; }
            set { previewTemplate = value; }
        }


        /// <summary>
        /// Reading returns the dataSource field directly. Writing never assigns that field here; it
        /// goes through SetDataSourceObject, so any side effects of changing the source belong in
        /// that method.
        /// </summary>
        [
        DefaultValue(null),
        Bindable(true),
        Category("Data"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Description("数据源。")
        ]
        public object DataSource
        {
            get { return dataSource; }

            set { SetDataSourceObject(value); }
        }

        [
        DefaultValue(""),
        Category("Data"),
        Description("数据成员。")
        ]
        public string DataMember
        {
            get { return dataMember; }

            // Changing the member nulls the cached dataController and clears bound, so neither the
            // old controller nor the earlier binding result is reused against the new member.
            set 
            {
                dataMember = value;
                dataController = null;
                bound = false;
            }
        }

        [
        DefaultValue(""),
        Category("Data"),
        Description("。")
        ]
        public string DataKeyField
        {
            get
            {
                // The ViewState key is "KeyFieldName", not the property name. A missing entry
                // reads as the empty string, so callers never receive null.
                object keyFieldName = ViewState["KeyFieldName"];
                if(keyFieldName == null)
                    return "";
                else 
                    return (string)keyFieldName;
            }

            // An empty string is stored as null, removing the entry, so "" and never-set read back
            // the same way. Clearing bound makes the next binding pass run again with the new key
            // field.
            set 
            { 
                ViewState["KeyFieldName"] = (value != "") ? value : null;
                bound = false;
            }
        }

        [
        DefaultValue(""),
        Category("Data"),
        Description("。")
        ]
        public string PreviewField
        {
            get 
            {
                // Same null-means-empty scheme as DataKeyField, under the "PreviewField" key.
                object previewFieldName = ViewState["PreviewField"];
                if(previewFieldName == null)
                    return "";
                else 
                    return (string)previewFieldName;
            }
            // Besides updating ViewState, the cached previewField is dropped and
            // childControlsCreated is cleared, so child controls are recreated with the new field
            // rather than the one cached earlier.
            set
            {
                ViewState["PreviewField"] = (value != "") ? value : null;
                previewField = null;
                childControlsCreated = false;
            }
        }

        [
        DefaultValue("组面板值"),
        Category("Strings"),
        Description("组面板值。")
        ]
        public string GroupPanelText
        {
            get
            {
                // A null entry yields the built-in drag-to-group text, which differs from the
                // string named in the DefaultValue attribute.
                object groupPanelText = ViewState["GroupPanelText"];
                if(groupPanelText == null)
                    return "通过列标题拖列到组";
                else 
                    return (string)groupPanelText;
            }
            set
            {
                // The comparison uses the DefaultValue attribute's string: assigning exactly that
                // string removes the entry, and the getter then returns its built-in text instead.
                // Any other value, including "", is stored as given. childControlsCreated is
                // cleared so the group panel text is applied on the next control creation.
                ViewState["GroupPanelText"] = (value != "组面板值") ? value : null;
                childControlsCreated = false;
            }
        }

        [
        DefaultValue("Ok"),
        Category("Strings"),
        Description("状态值。")
        ]
        public string StatusText
        {
            // Unlike the neighbouring string properties, the status text is held in the statusText
            // field rather than in ViewState. Its setter also clears childControlsCreated so child
            // controls are rebuilt with the new text.
            get { return statusText; }

            set 
            {
                statusText = value;
                childControlsCreated = false;
            }
        }

        [
        DefaultValue("删除这一条记录?"),
        Category("Strings"),
        Description("确认删除提示信息。")
        ]
        public string ConfirmDeleteMessage
        {
            get
            {
                // ViewState key "ConfDelMes"; with no entry the default prompt is returned.
                object confDelMess = ViewState["ConfDelMes"];
                if(confDelMess == null)
                    return "删除这一条记录?";
                else 
                    return (string)confDelMess;
            }

            // Assigning the default prompt removes the entry, and the getter returns the same
            // prompt, so reads stay consistent either way.
            set { ViewState["ConfDelMes"] = (value != "删除这一条记录?") ? value : null; }
        }



        internal string ImageFilesPath
        {
            // Plain concatenation of ASPxGridVirtualDir and imagesDir with no separator added, so
            // any slash must already be part of one of the two parts. ScriptFilesPath below builds
            // its path the same way with scriptsDir.
            get { return ASPxGridVirtualDir + imagesDir; }
        }

        internal string ScriptFilesPath
        {
            get { return ASPxGridVirtualDir + scriptsDir; }
        }
        
        [
        Category("Behavior"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty),
        Description("按钮标题。")
        ]
        public ButtonTitles ButtonTitles
        {
            // Created on first read with this grid as owner, and there is no setter. Markup and
            // the designer fill the existing instance through
            // DesignerSerializationVisibility.Content. No view-state tracking is started here,
            // unlike in the collection properties further down.
            get
            {
                if(buttonTitles == null)
                {
                    buttonTitles = new ButtonTitles(this);
                }
                return buttonTitles;
            }
        }

        [
        PersistenceMode(PersistenceMode.InnerProperty),
        Category("Behavior"),
        Description("状态条部分标题。"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public StatusBarSectionCaptions StatusBarSectionCaptions
        {
            get
            {
                // Same lazy, owner-bound creation as ButtonTitles.
                if(statusBarSectionCaptions == null)
                {
                    statusBarSectionCaptions = new StatusBarSectionCaptions(this);
                }
                return statusBarSectionCaptions;
            }
        }

        [
        PersistenceMode(PersistenceMode.InnerProperty),
    Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ColumnCollectionEditor", typeof(UITypeEditor)),
        Description("列集合。")
        ]
        public ColumnCollection Columns
        {
            get
            {
                // The raw ColumnArray field columns is created first if missing and then handed to
                // the new ColumnCollection together with this grid. A later read returns the same
                // collection object.
                if(columnCollection == null)
                {
                    if(columns == null) 
                    {
                        columns = new ColumnArray();
                    }
                    columnCollection = new ColumnCollection(this, columns);

                    // When the grid is already tracking view state, a collection created now must
                    // begin tracking too; otherwise changes made to it from this point on would
                    // not be recorded in its saved state.
                    if(IsTrackingViewState)
                        ((IStateManager)columnCollection).TrackViewState();
                }
                return columnCollection;
            }
        }

        [
        PersistenceMode(PersistenceMode.InnerProperty),
    Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.BarCollectionEditor", typeof(UITypeEditor)),
        Description("行标题按钮条集合。")
        ]
        public ButtonBarCollection ButtonBars
        {
            get
            {
                // Same lazy creation with conditional TrackViewState as Columns, without a
                // separate backing array.
                if(buttonBars == null)
                {
                    buttonBars = new ButtonBarCollection(this);

                    if(IsTrackingViewState)
                        ((IStateManager)buttonBars).TrackViewState();
                }
                return buttonBars;
            }

        }

        [
        PersistenceMode(PersistenceMode.InnerProperty),
    Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.BarCollectionEditor", typeof(UITypeEditor)),
        Description("状态条集合。")
        ]
        public StatusBarCollection StatusBars
        {
            get
            {
                // Same lazy creation and view-state tracking pattern as ButtonBars.
                if(statusBars == null)
                {
                    statusBars = new StatusBarCollection(this);

                    if(IsTrackingViewState)
                        ((IStateManager)statusBars).TrackViewState();
                }
                return statusBars;
            }

        }

        internal DataController DataController
        {
            // May return null: the DataMember setter clears the field, and this getter never
            // creates a controller.
            get { return dataController; }
        }

        internal Hashtable SummaryValues
        {
            get
            {
                // Created empty on first read, so callers can add entries without a null check.
                if(summaryValues == null)
                {
                    summaryValues = new Hashtable();
                }
                return summaryValues;
            }
        }

        internal int SummaryCount
        {
            // A plain field with no range check on assignment.
            get { return summaryCount; }
            set { summaryCount = value; }
        }

        [
        PersistenceMode(PersistenceMode.InnerProperty),
    Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.SummaryItemCollectionEditor", typeof(UITypeEditor)),
        Description("。")
        ]
        public SummaryItemCollection GroupSummary
        {
            get
            {
                // Built with false as its second constructor argument, while TotalSummary below
                // passes true; that flag is the only difference between the two in this file. Only
                // GroupSummary is public.
                if(groupSummary == null)
                {
                    groupSummary = new SummaryItemCollection(this, false);

                    if(IsTrackingViewState)
                        ((IStateManager)groupSummary).TrackViewState();
                }
                return groupSummary;
            }
        }

        internal SummaryItemCollection TotalSummary
        {
            get
            {
                if(totalSummary == null)
                {
                    // Same creation and tracking pattern as GroupSummary, but with true and
                    // internal visibility.
                    totalSummary = new SummaryItemCollection(this, true);

                    if(IsTrackingViewState)
                        ((IStateManager)totalSummary).TrackViewState();
                }
                return totalSummary;
            }
        }

        internal ColumnArray VisibleColumns
        {
            get
            {
                // Each of the three column lists here lazily allocates an empty ColumnArray, so
                // readers never get null; they stay empty until other code fills them.
                if(visibleColumns == null)
                {
                    visibleColumns = new ColumnArray();
                }
                return visibleColumns;
            }
        }

        internal ColumnArray GroupColumns
        {
            get
            {
                if(groupColumns == null)
                {
                    groupColumns = new ColumnArray();
                }
                return groupColumns;
            }
        }

        internal ColumnArray SortedColumns
        {
            get
            {
                if(sortedColumns == null)
                {
                    sortedColumns = new ColumnArray();
                }
                return sortedColumns;
            }
        }


        internal ColumnArray InternalColumns
        {
            // Unlike the three lists above, internalColumns is returned as it is and is not
            // created on demand, so it can be null.
            get { return internalColumns; }
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public RowCollection Rows
        {
            get
            {
                // Reading Rows makes sure the row list exists first, so the rows field is
                // populated before it is returned.
                CheckRowListCreated();
                return rows;
            }
        }

        private RowArray RootRows
        {
            // Computed through GetRootRows on each read; nothing is cached in this property.
            get { return this.GetRootRows(); }
        }

        private RowArray SelectedRows
        {
            get
            {
                // Lazily allocated empty RowArray, private to the grid.
                if(selectedRows == null)
                {
                    selectedRows = new RowArray();
                }
                return selectedRows;
            }
        }


        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public Row FirstVisibleRow
        {
            // Delegates to GetFirstVisibleRow and SetFirstVisibleRow. The CurrentPageIndex setter
            // writes through this property, so page changes also pass through SetFirstVisibleRow.
            get { return this.GetFirstVisibleRow(); }
            set { this.SetFirstVisibleRow(value); }
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public Row FocusedRow
        {
            // Delegates both ways to GetFocusedRow and SetFocusedRow.
            get { return this.GetFocusedRow(); }
            set { this.SetFocusedRow(value); }
        }

        [
        Browsable(false),
        ]
        public Column FocusedColumn
        {
            get
            {
                if(focusedColumnIndex >= 0 && !AutoGenerateColumns)
                    return internalColumns[focusedColumnIndex];
                else
                    return null;
            }
        }


        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public ControlMode ControlMode
        {
            get
            {
                // This property has only a getter; it reads the "ControlMode" entry and returns
                // Browse when the entry is absent.
                object controlMode = ViewState["ControlMode"];
                if(controlMode == null)
                    return WebCtrl.UI.DataGrid.CustomDataGrid.ControlMode.Browse;
                else 
                    return (ControlMode)controlMode;
            }
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Description("当前页索引项。")
        ]
        public int CurrentPageIndex
        {
            get
            {
                CheckRowListCreated();
                // firstVisibleIndex is a row index, so it is first turned into an absolute visible
                // position before dividing by the page size.
                int absoluteVisibleIndex = this.GetAbsoluteVisibleIndexByRowIndex(firstVisibleIndex);
                int pageSize = this.PageSize;
                // A PageSize of 0 returns page 0 instead of dividing by zero; PageCount treats the
                // same case as a single page.
                if(pageSize == 0)
                    return 0;
                // Division with any remainder rounded up. With PageSize 10, position 20 gives 2
                // and position 25 gives 2 + 1 = 3, so a first visible row that sits inside a page
                // is reported as the following page index.
                return (absoluteVisibleIndex/pageSize) + ((absoluteVisibleIndex%pageSize > 0) ? 1 : 0);
            }
            set
            {
                CheckRowListCreated();
                // Values outside 0 to PageCount - 1 are ignored without error. With PageSize 0,
                // PageCount is 1, so only 0 is accepted.
                if(value >= 0 && value < this.PageCount)
                {
                    // The page's first absolute visible position is value * PageSize; for example,
                    // page 3 with PageSize 10 looks up position 30 and maps it back to a row
                    // index.
                    int rowIndex = this.GetRowIndexByAbsoluteVisibleIndex(value * PageSize);
                    // A negative row index from that lookup leaves the first visible row
                    // unchanged.
                    if(rowIndex >= 0)
                    {
                        FirstVisibleRow = rows[rowIndex]; 
                    }
                }
            }
        }


        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Description("页码个数。")
        ]
        public int PageCount
        {
            get
            {
                CheckRowListCreated();
                // With PageSize 0 the whole list counts as one page.
                if(PageSize == 0)
                    return 1;
                // Outside Auto mode the total comes from TotalVisibleCountBySet, a figure that can
                // be set independently of visibleCount. The result is a ceiling division: 25 at 10
                // per page gives 2 + 1 = 3, while 20 gives exactly 2.
                if(this.PagerMode != WebCtrl.UI.DataGrid.CustomDataGrid.PagerMode.Auto)
                    return (TotalVisibleCountBySet/PageSize) + ((TotalVisibleCountBySet%PageSize > 0) ? 1 : 0);
                // In Auto mode the loaded visibleCount is used; zero visible rows give 0 pages.
                return (visibleCount/PageSize) + ((visibleCount%PageSize > 0) ? 1 : 0);
            }
        }


        [
        Bindable(true),
        Category("Appearance"),
        Description("设置的总个数。"),
        ]
        public int TotalVisibleCountBySet
        {
            get
            {
                object totalVisibleCount = ViewState["TotalVisCount"];
                // With no value set, the total falls back to the loaded visible count.
                if(totalVisibleCount == null)
                    return visibleCount;
                else 
                    return (int)totalVisibleCount;
            }
            // Any assigned value is stored, including 0, so once set the fallback to visibleCount
            // no longer applies while the entry persists. A stored 0 with a non-Auto PagerMode
            // makes PageCount 0.
            set { ViewState["TotalVisCount"] = value; }
        }


        [
        Bindable(true),
        Category("Layout"),
        DefaultValue(WebCtrl.UI.DataGrid.CustomDataGrid.PagerMode.Auto),
        Description("页码模式。")
        ]
        public PagerMode PagerMode
        {
            get
            {
                // With no entry, the mode is Auto.
                object pagerMode = ViewState["PagerMode"];
                if(pagerMode == null)
                    return WebCtrl.UI.DataGrid.CustomDataGrid.PagerMode.Auto;
                else 
                    return (PagerMode)pagerMode;
            }
            set
            {
                // Auto is stored as null so the default is not persisted, and the getter maps the
                // null back to Auto.
                if(value != WebCtrl.UI.DataGrid.CustomDataGrid.PagerMode.Auto)
                    ViewState["PagerMode"] = value;
                else 
                    ViewState["PagerMode"] = null;
            }
        }


        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Description("选择的页码索引。"),
        Browsable(false)
        ]
        public int SelectPagerIndex
        {
            get
            {
                // With no entry the selected index is 0.
                object selPagerIndex = ViewState["selPagerIndex"];
                if(selPagerIndex == null)
                    return 0;
                else 
                    return (int)selPagerIndex;
            }
            set
            {
                // The value is stored without a range check. Only in Custom pager mode does a
                // change clear childControlsCreated, which forces child controls to be rebuilt for
                // the new index.
                ViewState["selPagerIndex"] = value;
                if(this.PagerMode == PagerMode.Custom)
                {
                    childControlsCreated = false;
                }
            }
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public ItemCollection Items
        {
            get 
            { 
                // The collection is created once; later reads reuse the same instance.
                if(itemCollection == null)
                    itemCollection = new ItemCollection();

                // Runs on every read, not only at creation, so child controls are checked before
                // the collection is returned.
                CheckControlsCreated(false);
                return itemCollection; 
            }
        }


        internal Browser Browser
        {
            get
            { 
                // Each read calls GetBrowser; the result is not cached in this property.
                return GetBrowser();
            }
        }

        internal string ImgSortAsc
        {
            // The sort and group image names and widths, and the 1x1 image below, are read-only
            // views of private fields; nothing in this file assigns them.
            get { return imgSortAsc; }
        }

        internal string ImgSortDesc
        {
            get { return imgSortDesc; }
        }

        internal string ImgGrouping
        {
            get { return imgGrouping; }
        }

        internal string ImgUngrouping
        {
            get { return imgUngrouping; }
        }

        internal int SortImgWidth
        {
            get { return sortImgWidth; }
        }

        internal int GroupImgWidth
        {
            get { return groupImgWidth; }
        }

        internal string Img1x1
        {
            get { return img1x1; }
        }

        internal bool DesignTime
        {
            // True only when the control has a site and that site reports design mode; an unsited
            // control gives false.
            get { return Site != null && Site.DesignMode; }
        }

        internal string RenderID
        {
            // Recomputed on each read by passing UniqueID through ReplaceColon.
            get { return ReplaceColon(this.UniqueID); }
        }

        internal bool Bound
        {
            // Read-only view of the bound flag, which the DataMember and DataKeyField setters
            // clear.
            get { return bound; }
        }

        internal bool ColumnsInitialized
        {
            get { return columnsInitialized; }
        }

        internal bool BarsInitialized
        {
            get { return barsInitialized; }
        }

        internal int FirstColumnIndex
        {
            get { return firstColumnIndex; }
        }

        internal int SearchColumnIndex
        {
            // Before childControlsRestored is set, the live searchColumn is returned; afterwards
            // the restored value is used. SearchString switches on the same flag, so the two
            // values always come from the same source.
            get { return !childControlsRestored ? searchColumn : restoredSearchColumn; }
        }

        internal string SearchString
        {
            get { return !childControlsRestored ? searchString : restoredSearchString; }
        }

        internal System.Drawing.Color BrightBtnBorder
        {
            // The two button border colours are read-only views of private fields.
            get { return brightBtnBorder; }
        }

        internal System.Drawing.Color DarkBtnBorder
        {
            get { return darkBtnBorder; }
        }

        [
        Category("Behavior"),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("行为选项。")
        ]
        public BehaviorOptions BehaviorOptions
        {
            get
            {
                // Created on first read with this grid as owner; there is no setter, so markup
                // content fills this instance. SearchOptions, NavigatorButtons, PagerButtons and
                // StatusBarSections below follow the same pattern.
                if(behaviorOptions == null)
                {
                    behaviorOptions = new BehaviorOptions(this);
                }
                return behaviorOptions;
            } 
        }

        [
        Category("Behavior"),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("查询选项。")
        ]
        public SearchOptions SearchOptions
        {
            get
            {
                if(searchOptions == null)
                {
                    searchOptions = new SearchOptions(this);
                }
                return searchOptions;
            } 
        }

        [
        DefaultValue(true),
        Category("Behavior"),
        Description("自动生成列。")
        ]
        public bool AutoGenerateColumns
        {
            get
            {
                // A missing "AutoGenCol" entry means true, matching the DefaultValue attribute.
                // FocusedColumn returns null while this is true.
                object autoGenerateColumns = ViewState["AutoGenCol"];
                if(autoGenerateColumns == null)
                    return true;
                else 
                    return (bool)autoGenerateColumns;
            }
            // Assignment goes only through SetAutoGenerateColumns, not directly into ViewState.
            set { SetAutoGenerateColumns(value); }
        }

        [
        Category("Behavior"),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("导航按钮选项集合。")
        ]
        public NavigatorButtons NavigatorButtons
        {
            get
            {
                if(navigatorButtons == null)
                {
                    navigatorButtons = new NavigatorButtons(this);
                }
                return navigatorButtons;
            } 
        }

        [
        Category("Behavior"),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("页码按钮选项集合。")
        ]
        public PagerButtons PagerButtons
        {
            get
            {
                if(pagerButtons == null)
                {
                    pagerButtons = new PagerButtons(this);
                }
                return pagerButtons;
            }
        }

        [
        Category("Behavior"),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("状态条部分选项集合。")
        ]
        public StatusBarSections StatusBarSections
        {
            get
            {
                if(statusBarSections == null)
                {
                    statusBarSections = new StatusBarSections(this);
                }
                return statusBarSections;
            } 
        }

        [
        DefaultValue("function(td){}"),
        Category("Behavior"),
        Description("。")
        ]
        public string IndicatorFocusedFunction
        {
            get 
            {
                // The value is script text. The default is the do-nothing function
                // "function(td){}", and a missing entry returns that same text.
                object indicatorFocusFunction = ViewState["IndFcsdFunc"];
                if(indicatorFocusFunction == null)
                    return "function(td){}";
                else 
                    return (string)indicatorFocusFunction;
            }
            // Assigning the default text removes the entry; the three script properties below use
            // the same scheme, each under its own key.
            set { ViewState["IndFcsdFunc"] = (value != "function(td){}") ? value : null; }
        }


        [
        DefaultValue("function(td){}"),
        Category("Behavior"),
        Description("。")
        ]
        public string IndicatorUnfocusedFunction
        {
            get 
            {
                object indicatorUnfocusFunction = ViewState["IndUnfcsdFunc"];
                if(indicatorUnfocusFunction == null)
                    return "function(td){}";
                else 
                    return (string)indicatorUnfocusFunction;
            }
            set { ViewState["IndUnfcsdFunc"] = (value != "function(td){}") ? value : null; }
        }

        [
        DefaultValue("function(td){}"),
        Category("Behavior"),
        Description("。")
        ]
        public string ExpandBtnExpandedFunction
        {
            get 
            {
                object expandBtnExpandedFunction = ViewState["EBExpFunc"];
                if(expandBtnExpandedFunction == null)
                    return "function(td){}";
                else 
                    return (string)expandBtnExpandedFunction;
            }
            set { ViewState["EBExpFunc"] = (value != "function(td){}") ? value : null; }
        }

        [
        DefaultValue("function(td){}"),
        Category("Behavior"),
        Description("。")
        ]
        public string ExpandBtnCollapsedFunction
        {
            get 
            {
                object expandBtnCollapsedFunction = ViewState["EBColFunc"];
                if(expandBtnCollapsedFunction == null)
                    return "function(td){}";
                else 
                    return (string)expandBtnCollapsedFunction;
            }
            set { ViewState["EBColFunc"] = (value != "function(td){}") ? value : null; }
        }
        
        [
        DefaultValue(false),
        Category("Behavior"),
        Description("只读。")
        ]
        public bool ReadOnly
        {
            get 
            {
                // A missing entry means false.
                object readOnly = ViewState["ReadOnly"];
                if(readOnly == null)
                    return false;
                else 
                    return (bool)readOnly;
            }
            set
            {
                // Only true is stored; false removes the entry, so a grid that was never made
                // read-only persists nothing.
                if(value)
                    ViewState["ReadOnly"] = value;
                else
                    ViewState["ReadOnly"] = null;
            }
        }

        [
        Category("Data"),
        Description("数据绑定事件。")
        ]
        public event EventHandler DataBound
        {
            // Handlers are kept in the inherited Events list under key objects such as
            // EventDataBound, so only events with subscribers take up entries. Code that raises an
            // event must fetch its delegate with the same key.
            add { Events.AddHandler(EventDataBound, value); }
            remove { Events.RemoveHandler(EventDataBound, value); }
        }

        [
        Category("Controls"),
        Description("DataGrid中生成事件激发的事件。")
        ]
        public event ItemCommandEventHandler ItemCommand
        {
            add { Events.AddHandler(EventItemCommand, value); }
            remove { Events.RemoveHandler(EventItemCommand, value); }
        }
        
        [
        Category("Items"),
        Description("创建项事件。")
        ]
        public event ItemEventHandler ItemCreated
        {
            add { Events.AddHandler(EventItemCreated, value); }
            remove { Events.RemoveHandler(EventItemCreated, value); }
        }

        [
        Category("Items"),
        Description("项被绑定事件。")
        ]
        public event ItemEventHandler ItemDataBound
        {
            add { Events.AddHandler(EventItemDataBound, value); }
            remove { Events.RemoveHandler(EventItemDataBound, value); }
        }

        [
        Category("DataSource Action"),
        Description("。")
        ]
        public event GetNewKeyValueEventHandler GetNewKeyValue
        {
            // Same key-based storage as above. Every event here uses its own key, because handlers
            // added under one key are combined and read back together.
            add { Events.AddHandler(EventGetNewKeyValue, value); }
            remove { Events.RemoveHandler(EventGetNewKeyValue, value); }
        }

        [
        Category("DataSource Action"),
        Description("。")
        ]
        public event InitializeNewDataSourceItemEventHandler InitializeNewDataSourceItem
        {
            add { Events.AddHandler(EventInitializeNewDataSourceItem, value); }
            remove { Events.RemoveHandler(EventInitializeNewDataSourceItem, value); }
        }

        [
        Category("DataSource Action"),
        Description("项删除事件。")
        ]
        public event RowCommandEventHandler DeleteCommand
        {
            add { Events.AddHandler(EventDeleteCommand, value); }
            remove { Events.RemoveHandler(EventDeleteCommand, value); }
        }

        [
        Category("DataSource Action"),
        Description("项放弃事件。")
        ]
        public event RowCommandEventHandler CancelCommand
        {
            add { Events.AddHandler(EventCancelCommand, value); }
            remove { Events.RemoveHandler(EventCancelCommand, value); }
        }

        [
        Category("DataSource Action"),
        Description("项修改事件。")
        ]
        public event RowCommandEventHandler UpdateCommand
        {
            add { Events.AddHandler(EventUpdateCommand, value); }
            remove { Events.RemoveHandler(EventUpdateCommand, value); }
        }

        [
        Category("DataSource Action"),
        Description("项删除前事件。")
        ]
        public event BeforeRowCommandEventHandler BeforeDeleteCommand
        {
            // The Before events use their own handler types and keys, separate from the matching
            // command events such as DeleteCommand, so handlers for the two stages are never
            // combined under one key.
            add { Events.AddHandler(EventBeforeDeleteCommand, value); }
            remove { Events.RemoveHandler(EventBeforeDeleteCommand, value); }
        }


        [
        Category("DataSource Action"),
        Description("创建项前事件。")
        ]
        public event BeforeRowCommandEventHandler BeforeNewRowCommand
        {
            add { Events.AddHandler(EventBeforeNewRowCommand, value); }
            remove { Events.RemoveHandler(EventBeforeNewRowCommand, value); }
        }

        [
        Category("DataSource Action"),
        Description("开始编辑项前事件。")
        ]
        public event BeforeStartEditCommandEventHandler BeforeStartEditCommand
        {
            add { Events.AddHandler(EventBeforeStartEditCommand, value); }
            remove { Events.RemoveHandler(EventBeforeStartEditCommand, value); }
        }

        [
        Category("DataSource Action"),
        Description("放弃项前事件。")
        ]
        public event BeforeRowCommandEventHandler BeforeCancelCommand
        {
            add { Events.AddHandler(EventBeforeCancelCommand, value); }
            remove { Events.RemoveHandler(EventBeforeCancelCommand, value); }
        }

        [
        Category("DataSource Action"),
        Description("项编辑前事件。")
        ]
        public event BeforeRowCommandEventHandler BeforeUpdateCommand
        {
            add { Events.AddHandler(EventBeforeUpdateCommand, value); }
            remove { Events.RemoveHandler(EventBeforeUpdateCommand, value); }
        }
    }
    #endregion // ASPxGrid Class
}
