/*
 * Holds the configuration side of an ASP.NET web control that renders a templated data grid,
 * handles postback events and acts as a naming container for its children. Table-cell styles are
 * created on first read, and they start view-state tracking if the control is already tracking, so
 * later edits persist across postbacks. Most layout properties keep their value in ViewState under
 * short keys and store an entry only when it differs from the default, so an untouched property
 * adds nothing to view state. Many setters store the new value first and then call CalcHeight,
 * CalcWidth or a bar-synchronization method, so those calls run with the new value already in
 * place.
 */
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using System.Drawing;
using System.Configuration;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
    [
    DefaultProperty("DataSource"),
    Designer("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ASPxGridDesigner"),
    DefaultEvent("ItemCommand"),
    Description("自定义DataGrid。")
    ]
    public partial class ASPxGrid : System.Web.UI.WebControls.WebControl, IPostBackEventHandler, INamingContainer
    {
        /// <summary>
        /// Directory segments for image and script resources; as internal constants they are fixed
        /// at compile time and visible to every part of this class and its assembly.
        /// </summary>
        internal const string imagesDir = "/Images/WebCtrl/";
        internal const string scriptsDir = "/PublicPage/JS/";
        /// <summary>
        /// Unlike the constants above, these script file names are instance fields that start with
        /// fixed names, one per client script variant.
        /// </summary>
        private string ASPxGridObjectScriptFile = "ASPxGridObject.js";
        private string ASPxGridObjectIE4ScriptFile = "ASPxGridObject_IE4.js";

        #region	virtual directory
        /// <summary>
        /// Root path taken from the RootPath entry of the application's appSettings; the value is
        /// looked up again on every read rather than cached.
        /// </summary>
        internal string ASPxGridVirtualDir
        {
            get
            {
                // The lookup yields null when no RootPath key exists, and that null is then stored
                // and returned.
                sASPxGridVirtualDir = ConfigurationSettings.AppSettings["RootPath"];
                return sASPxGridVirtualDir;
            }

            // The assigned value is ignored: the setter reloads the same configuration entry as
            // the getter, so an assignment only refreshes the backing field.
            set
            {
                sASPxGridVirtualDir = ConfigurationSettings.AppSettings["RootPath"];
                return;
            }
        }
        #endregion

        #region ITemplate properties
        /// <summary>
        /// Template slots for each part of the grid; each stays null until a template is assigned
        /// to it.
        /// </summary>
        private ITemplate itemTemplate;
        private ITemplate editItemTemplate;
        private ITemplate groupItemTemplate;
        private ITemplate headerTemplate;
        private ITemplate footerTemplate;
        private ITemplate rowBtnTemplate;
        private ITemplate barBtnTemplate;
        private ITemplate expandBtnTemplate;
        private ITemplate statusBarSectionTemplate;
        private ITemplate groupPanelTemplate;
        private ITemplate previewTemplate;
        #endregion

        #region Options properties
        /// <summary>
        /// Option group objects, null until assigned; the LayoutOptions property below creates its
        /// object on first read and passes this grid to it.
        /// </summary>
        private CssClassOptions cssClassOptions;
        private AppearanceOptions appearanceOptions;
        private BehaviorOptions behaviorOptions;
        private LayoutOptions layoutOptions;
        private SearchOptions searchOptions;
        private NavigatorButtons navigatorButtons;
        private PagerButtons pagerButtons;
        private StatusBarSections statusBarSections;
        private Images images;
        private ButtonTitles buttonTitles;
        private StatusBarSectionCaptions statusBarSectionCaptions;
        #endregion

        #region	Collection properties
        private ColumnCollection columnCollection;
        private ColumnArray columns;
        private ColumnArray autoGenColumnsArray;
        private ButtonBarCollection buttonBars;
        private StatusBarCollection statusBars;
        private DataControllerColumn keyField;
        private DataControllerColumn previewField;
        private ItemCollection itemCollection;
        #endregion

        private TableCell[] headerSamples;
        private object restoredViewState;
        private bool cantFindFocusedRow;
        private SummaryItemCollection groupSummary;
        private SummaryItemCollection totalSummary;
        private Hashtable summaryValues;
        private Hashtable summaryCalculationStarted;
        private int summaryCount;

        #region	property change flags
        /// <summary>
        /// The flags in this region start false on every new control instance, and ASP.NET builds a
        /// new instance for each request.
        /// </summary>
        private bool inSetWidth, inSetHeight;
        private bool inCreateColumns, inCreateRowList, inBarsSynchronization;
        private bool columnsInitialized, barsInitialized;
        private bool focusedRestoredFromInput, selectedRestoredFromInput;
        #endregion

        private int visibleCount, actualVisibleCount;
        /// <summary>
        /// Unlike the neighbouring reference fields, this list is created with the instance, so it
        /// is empty rather than null on a fresh grid.
        /// </summary>
        private ArrayList cellLessItemTypes = new ArrayList();

        #region	gif images
        private string img1x1;
        private string imgEBCollapse, imgEBExpand, imgEBCollapseNS4, imgEBExpandNS4;
        private string imgSortAsc, imgSortDesc;
        private string imgGrouping, imgUngrouping;
        private string imgArrowUp, imgArrowDown;
        #endregion

        private string searchString, restoredSearchString;
        /// <summary>
        /// Both colors start as Color.Empty, the default value of the Color struct, until assigned.
        /// </summary>
        private Color brightBtnBorder, darkBtnBorder;
        private Table frameTable, gridTable, rowsTable;
        private ASPxGridItem headers;

        // Re-implementation Props
        #region Styles

        private TableItemStyle GetTableItemStyle(TableItemStyle TabItemStyle)
        {
            // Creates a style when the passed reference is null and returns it; a non-null style
            // comes back unchanged. The caller must store the result in its own field, as every
            // style property below does, or each read would build a fresh, disconnected style.
            if (TabItemStyle == null)
            {
                TabItemStyle = new TableItemStyle();
                // A style created after the control has started tracking view state would
                // otherwise not track, and changes made to it later in the request would not be
                // saved for the next postback.
                if (base.IsTrackingViewState)
                    ((IStateManager)TabItemStyle).TrackViewState();
            }
            return TabItemStyle;
        }

        /// <summary>
        /// Every style property is read-only and persisted as a nested element in the page markup,
        /// so markup and designers change the returned object's members instead of replacing the
        /// style.
        /// </summary>
        [
        Category("Style"),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("此样式应用于交互项。")
        ]
        public virtual TableItemStyle AlternatingItemStyle
        {
            get
            {
                // Writing the result back to the field means the first read creates the style and
                // every later read returns that same object.
                alternatingItemStyle = GetTableItemStyle(alternatingItemStyle);
                return alternatingItemStyle;
            }
        }

        [
		Category("Style"),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("此样式应用于所有项。")
		]
		public virtual TableItemStyle ItemStyle
        {
            get
            {
                // Same pattern as AlternatingItemStyle; this property never replaces the style
                // once it exists.
                itemStyle = GetTableItemStyle(itemStyle);
                return itemStyle;
            }
        }

        [
		Category("Style"),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("此样式应用于组项。")
		]
		public virtual TableItemStyle GroupItemStyle
        {
            get
            {
                groupItemStyle = GetTableItemStyle(groupItemStyle);
                return groupItemStyle;
            }
        }

        [
		Category("Style"),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("此样式应用于组面板。")
		]
		public virtual TableItemStyle GroupPanelStyle
        {
            get
            {
                groupPanelStyle = GetTableItemStyle(groupPanelStyle);
                return groupPanelStyle;
            }
        }

        [
		Category("Style"),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("此样式应用于标题。")
		]
		public virtual TableItemStyle HeaderStyle
        {
            get
            {
                headerStyle = GetTableItemStyle(headerStyle);
                return headerStyle;
            }
        }

        [
		Category("Style"),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("此样式应用于修改项。")
		]
		public virtual TableItemStyle EditItemStyle
        {
            get
            {
                editItemStyle = GetTableItemStyle(editItemStyle);
                return editItemStyle;
            }
        }

        [
        Category("Style"),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("此样式应用于脚注。")
        ]
        public virtual TableItemStyle FooterStyle
        {
            get
            {
                footerStyle = GetTableItemStyle(footerStyle);
                return footerStyle;
            }
        }

        [
        Category("Style"),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("此样式应用于状态条。")
        ]
        public virtual TableItemStyle StatusBarStyle
        {
            get
            {
                statusBarStyle = GetTableItemStyle(statusBarStyle);
                return statusBarStyle;
            }
        }

        [
        Category("Style"),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("此样式应用于分页。")
        ]
        public virtual TableItemStyle PagerStyle
        {
            get
            {
                pagerStyle = GetTableItemStyle(pagerStyle);
                return pagerStyle;
            }
        }

        [
        Category("Style"),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("此样式应用于查询项。")
        ]
        public virtual TableItemStyle SearchItemStyle
        {
            get
            {
                searchItemStyle = GetTableItemStyle(searchItemStyle);
                return searchItemStyle;
            }
        }

        [
        Category("Style"),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("此样式应用于。")
        ]
        public virtual TableItemStyle PreviewStyle
        {
            get
            {
                previewStyle = GetTableItemStyle(previewStyle);
                return previewStyle;
            }
        }
        #endregion

        #region Layout
        [
        Category("Layout"),
        Description("此样式应用于层选项。"), 
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public LayoutOptions LayoutOptions
        {
            // Created on first read with this grid passed to the constructor and then kept; there
            // is no setter, so callers change the object's members.
            get
            {
                if (layoutOptions == null)
                {
                    layoutOptions = new LayoutOptions(this);
                }
                return layoutOptions;
            }
        }
        [
        Category("Layout"),
        DefaultValue(0),
        Bindable(true),
        Description("单元格的内容和单元格的边框之间的空间量。")
        ]
        public virtual int CellPadding
        {
            get
            {
                // Reading before ControlStyle exists returns 0 without forcing the style to be
                // built, which matches the declared default of 0.
                if (!ControlStyleCreated) return 0;
                else return ((TableStyle)ControlStyle).CellPadding;
            }
            // Writing goes through ControlStyle, which WebControl creates on demand; the cast
            // requires that object to be a TableStyle, otherwise an InvalidCastException is
            // thrown.
            set { ((TableStyle)ControlStyle).CellPadding = value; }
        }

        [
        Category("Layout"),
        DefaultValue(0),
        Bindable(true),
        Description("单元格间的空间量。")
        ]
        public virtual int CellSpacing
        {
            get
            {
                if (!ControlStyleCreated) return 0;
                else return ((TableStyle)ControlStyle).CellSpacing;
            }
            // As with CellPadding, the setter creates the control style if needed, while the
            // getter never does.
            set { ((TableStyle)ControlStyle).CellSpacing = value; }
        }
        /// <summary>
        /// Reads a Unit from view state and falls back to the given default when the key has no
        /// entry; a stored value of another type would fail the cast.
        /// </summary>
        private Unit GetUnit(string sViewStateName, Unit unitDefault)
        {
            object sViewState = ViewState[sViewStateName];
            return (sViewState == null)? unitDefault : (Unit)sViewState;
        }
        
        /// <summary>
        /// Stores the value only when it differs from the default and clears the entry otherwise.
        /// For example, setting ItemHeight to 20px clears "ItemHeight" and GetUnit then returns its
        /// 20px default, while 30px is stored. The result is always 0, and no caller here uses it.
        /// </summary>
        private int nSetUnit(string sViewStateName, Unit unitValue, Unit unitDefault)
        {
            int nReturn = 0;

            // Unit equality compares both the number and the unit type, so 20pt differs from a
            // 20px default and is stored.
            if (unitValue != unitDefault)
                ViewState[sViewStateName] = unitValue;
            else
                ViewState[sViewStateName] = null;

            return nReturn;
        }

        /// <summary>
        /// The DefaultValue attribute and the Unit.Pixel(20) used by the getter and setter describe
        /// the same default; changing one without the others makes the designer and view state
        /// disagree about which value counts as unchanged.
        /// </summary>
        [
        Category("Layout"),
        DefaultValue(typeof(Unit), "20px"),
        Bindable(true),
        Description("项高度。")
        ]
        public Unit ItemHeight
        {
            get { return GetUnit("ItemHeight", Unit.Pixel(20)); }
            set
            {
                // The value is stored before CalcHeight runs, so CalcHeight sees the new item
                // height when it reads the property.
                nSetUnit("ItemHeight", value, Unit.Pixel(20));
                CalcHeight();
            }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), ""),
        Bindable(true),
        Description("修改项高度。")
        ]
        public Unit EditItemHeight
        {
            // Empty is the default here, so an unset edit height reads as Unit.Empty; unlike
            // ItemHeight, changing it triggers no recalculation.
            get { return GetUnit("EditItemHeight", Unit.Empty); }
            set { nSetUnit("EditItemHeight", value, Unit.Empty); }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), ""),
        Bindable(true),
        Description("标题高度。")
        ]
        public Unit HeaderHeight
        {
            get { return GetUnit("HeaderHeight", Unit.Empty); }
            set
            {
                // Same store-then-recalculate order as ItemHeight, with Unit.Empty as the value
                // that clears the entry.
                nSetUnit("HeaderHeight", value, Unit.Empty);
                CalcHeight();
            }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), "40px"),
        Bindable(true),
        Description("高度。")
        ]
        public Unit PreviewHeight
        {
            get { return GetUnit("PreviewHeight", Unit.Pixel(40)); }
            set
            {
                nSetUnit("PreviewHeight", value, Unit.Pixel(40));
                CalcHeight();
            }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit),"15px"),
        Bindable(true),
        Description("行按钮宽度。")
        ]
        public Unit RowBtnWidth
        {
            get { return GetUnit("RowBtnWidth", Unit.Pixel(15)); }
            set
            {
                // This is a width setting, so it calls CalcWidth rather than CalcHeight.
                nSetUnit("RowBtnWidth", value, Unit.Pixel(15));
                CalcWidth();
            }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), "15px"),
        Bindable(true),
        Description("展开按钮宽度。")
        ]
        public Unit ExpandBtnWidth
        {
            // The view-state key is "ExpBtnWidth", not the property name; getter and setter must
            // keep the same string or a stored value would never be read back. Neither this
            // property nor ExpandBtnHeight triggers a recalculation.
            get { return GetUnit("ExpBtnWidth", Unit.Pixel(15)); }
            set { nSetUnit("ExpBtnWidth", value, Unit.Pixel(15)); }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit),"15px"),
        Bindable(true),
        Description("展开按钮高度。")
        ]
        public Unit ExpandBtnHeight
        {
            get { return GetUnit("ExpBtnHeight", Unit.Pixel(15)); }
            set { nSetUnit("ExpBtnHeight", value, Unit.Pixel(15)); }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), "20px"),
        Bindable(true),
        Description("查询按钮宽度。")
        ]
        public Unit SearchBtnWidth
        {
            // Stored under "SrchBtnWidth"; changing it runs no recalculation or bar
            // synchronization.
            get { return GetUnit("SrchBtnWidth", Unit.Pixel(20)); }
            set { nSetUnit("SrchBtnWidth", value, Unit.Pixel(20)); }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), "20px"),
        Bindable(true),
        Description("。")
        ]
        public Unit GroupRowIndent
        {
            // Changing the group row indent only updates view state; nothing is recalculated here.
            get { return GetUnit("GroupRowIndent", Unit.Pixel(20)); }
            set { nSetUnit("GroupRowIndent", value, Unit.Pixel(20)); }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), "40px"),
        Bindable(true),
        Description("组面板高度。")
        ]
        public Unit GroupPanelHeight
        {
            get { return GetUnit("GroupPanelHeight", Unit.Pixel(40)); }
            set
            {
                nSetUnit("GroupPanelHeight", value, Unit.Pixel(40));
                CalcHeight();
            }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), ""),
        Bindable(true),
        Description("脚注高度。")
        ]
        public Unit FooterHeight
        {
            get { return GetUnit("FooterHeight", Unit.Empty); }
            set
            {
                nSetUnit("FooterHeight", value, Unit.Empty);
                CalcHeight();
            }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), "20px"),
        Bindable(true),
        Description("状态条高度。")
        ]
        public Unit StatusBarHeight
        {
            get { return GetUnit("StatusBarHeight", Unit.Pixel(20)); }
            set
            {
                // The status bars are synchronized first and the height is recalculated after,
                // both with the new value already stored.
                nSetUnit("StatusBarHeight", value, Unit.Pixel(20));
                SyncGridToStatusBars();
                CalcHeight();
            }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), ""),
        Bindable(true),
        Description("查询项高度。")
        ]
        public Unit SearchItemHeight
        {
            get { return GetUnit("SrchItemHeight", Unit.Empty); }
            set
            {
                nSetUnit("SrchItemHeight", value, Unit.Empty);
                CalcHeight();
            }
        }

        /// <summary>
        /// The attribute's "24" has no unit suffix and converts to 24 pixels, matching
        /// Unit.Pixel(24) in the getter and setter.
        /// </summary>
        [
        Category("Layout"),
        DefaultValue(typeof(Unit), "24"),
        Bindable(true),
        Description("导航按钮高度。")
        ]
        public Unit NavigatorBtnHeight
        {
            get { return GetUnit("NavBtnHeight", Unit.Pixel(24)); }
            set
            {
                nSetUnit("NavBtnHeight", value, Unit.Pixel(24));
                // Button bars are resynchronized before the height recalculation.
                SyncGridToButtonBars();
                CalcHeight();
            }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), "24"),
        Bindable(true),
        Description("导航按钮宽度。")
        ]
        public Unit NavigatorBtnWidth
        {
            get { return GetUnit("NavBtnWidth", Unit.Pixel(24)); }
            set
            {
                // Width changes resynchronize the button bars but do not call CalcHeight, unlike
                // NavigatorBtnHeight.
                nSetUnit("NavBtnWidth", value, Unit.Pixel(24));
                SyncGridToButtonBars();
            }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), "15"),
        Bindable(true),
        Description("。")
        ]
        public Unit NavigatorIndent
        {
            get { return GetUnit("NavIndent", Unit.Pixel(15)); }
            set
            {
                // The indent feeds both bar synchronization and height, so both calls run, in that
                // order.
                nSetUnit("NavIndent", value, Unit.Pixel(15));
                SyncGridToButtonBars();
                CalcHeight();
            }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), "24"),
        Bindable(true),
        Description("页码按钮高度。")
        ]
        public Unit PagerBtnHeight
        {
            get { return GetUnit("PagerBtnHeight", Unit.Pixel(24)); }
            set
            {
                nSetUnit("PagerBtnHeight", value, Unit.Pixel(24));
                SyncGridToButtonBars();
                CalcHeight();
            }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), "24"),
        Bindable(true),
        Description("页码按钮宽度。")
        ]
        public Unit PagerBtnWidth
        {
            get { return GetUnit("PagerBtnWidth", Unit.Pixel(24)); }
            set
            {
                // Mirrors NavigatorBtnWidth: the bars are synchronized but no height recalculation
                // runs.
                nSetUnit("PagerBtnWidth", value, Unit.Pixel(24));
                SyncGridToButtonBars();
            }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), "15"),
        Bindable(true),
        Description("。")
        ]
        public Unit PagerIndent
        {
            get { return GetUnit("PagerIndent", Unit.Pixel(15)); }
            set
            {
                nSetUnit("PagerIndent", value, Unit.Pixel(15));
                SyncGridToButtonBars();
                CalcHeight();
            }
        }


        [
        Category("Layout"),
        DefaultValue(12),
        Bindable(true),
        Description("页面大小。")
        ]

        public int PageSize
        {
            get
            {
                object oPageSize = ViewState["PageSize"];
                // Falls back to 12 rows when view state has no "PageSize" entry; what the setter
                // stores there is left to SetPageSize.
                return (oPageSize != null) ? (int)oPageSize : 12;

            }
            set
            {
                // SetPageSize runs first, then the height is recalculated with the new page size
                // in place.
                SetPageSize(value);
                CalcHeight();
            }
        }

        [
        Category("Layout"),
        DefaultValue(10),
        Bindable(true),
        Description("。")
        ]

        public int PageIndexButtonCount
        {
            get
            {
                object oPageIndexButtonCount = ViewState["PgIndBtnCount"];
                return (oPageIndexButtonCount != null) ? (int)oPageIndexButtonCount : 10;
            }
            set
            {
                // Values below 1 are raised to 1, so 0 or -5 become 1; 10, the default, clears the
                // entry, and 15 is stored as is.
                if (value < 1) value = 1;
                if (value != 10)
                    ViewState["PgIndBtnCount"] = value;
                else
                    ViewState["PgIndBtnCount"] = null;
            }
        }

        [
        Category("Layout"),
        DefaultValue(FooterMode.Auto),
        Bindable(true),
        Description("脚注类型。")
        ]
        public FooterMode FooterMode
        {
            get
            {
                object oFooterMode = ViewState["FooterMode"];
                return (oFooterMode != null) ? (FooterMode)oFooterMode : FooterMode.Auto;
            }
            set
            {
                // Only non-Auto modes are stored; Auto clears the entry, and the getter then
                // reports Auto.
                if (value != FooterMode.Auto)
                    ViewState["FooterMode"] = value;
                else
                    ViewState["FooterMode"] = null;
                // The flag is cleared on every assignment, even when the mode is unchanged.
                childControlsCreated = false;
            }
        }


        [
        Category("Layout"),
        DefaultValue(VerticalPosition.Bottom),
        Bindable(true),
        Description("导航位置。")
        ]
        public VerticalPosition NavigatorPosition
        {
            get
            {
                object oBarPosition = ViewState["NavPosition"];
                return (oBarPosition != null) ? (VerticalPosition)oBarPosition : VerticalPosition.Bottom;
            }
            set
            {
                // Bottom clears the "NavPosition" entry; any other position is stored.
                if (value != VerticalPosition.Bottom)
                    ViewState["NavPosition"] = value;
                else
                    ViewState["NavPosition"] = null;
                // Bars are resynchronized after the position is stored, then childControlsCreated
                // is cleared, again on every assignment.
                SyncGridToButtonBars();
                childControlsCreated = false;
            }
        }

        [
        Category("Layout"),
        DefaultValue(VerticalPosition.Bottom),
        Bindable(true),
        Description("页码位置。")
        ]
        public VerticalPosition PagerPosition
        {
            get
            {
                object oPagerPosition = ViewState["PgPosition"];
                return (oPagerPosition != null) ? (VerticalPosition)oPagerPosition : VerticalPosition.Bottom;
            }
            set
            {
                // Stored under "PgPosition"; the same store, synchronize and clear order as
                // NavigatorPosition.
                if (value != VerticalPosition.Bottom)
                    ViewState["PgPosition"] = value;
                else
                    ViewState["PgPosition"] = null;
                SyncGridToButtonBars();
                childControlsCreated = false;
            }
        }

        [
        Category("Layout"),
        DefaultValue(HorizontalAlign.Left),
        Bindable(true),
        Description("页码水平位置。")
        ]
        public HorizontalAlign PagerHorizontalPosition
        {
            get
            {
                object oPagerHorPosition = ViewState["PgHorPosition"];
                return (oPagerHorPosition != null) ? (HorizontalAlign)oPagerHorPosition : HorizontalAlign.Left;
            }
            set
            {
                // Left is the default and clears "PgHorPosition"; other alignments are stored
                // before the bars are synchronized.
                if (value != HorizontalAlign.Left)
                    ViewState["PgHorPosition"] = value;
                else
                    ViewState["PgHorPosition"] = null;
                SyncGridToButtonBars();
                childControlsCreated = false;
            }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), ""),
        Bindable(true),
        Description("高度。")
        ]

        public override Unit Height
        {
            get
            {
                // Overrides WebControl.Height, which the base class keeps in the control style;
                // this getter reads only the "Height" view-state entry and returns Unit.Empty
                // while that entry is absent.
                object oHeight = ViewState["Height"];
                return (oHeight != null) ? (Unit)oHeight : Unit.Empty;
            }

            set
            {
                // Storage is delegated to SetHeight; this setter writes nothing itself.
                SetHeight(value);
            }
        }

        [
        Category("Layout"),
        DefaultValue(typeof(Unit), ""),
        Bindable(true),
        Description("宽度。")
        ]
        public override Unit Width
        {
            get
            {
                // Mirrors Height: reads only the "Width" view-state entry, not the base control
                // style, and gives Unit.Empty when it is absent.
                object oWidth = ViewState["Width"];
                return (oWidth != null) ? (Unit)oWidth : Unit.Empty;
            }
            set
            {
                // Storage is delegated to SetWidth; this setter writes nothing itself.
                SetWidth(value);
            }
        }
        #endregion

    }
}
