/*
 * Partial class of the ASPxGrid web control that holds its per-instance state, fills in default
 * style colours and borders, and exposes its events. Each public event stores its handlers in the
 * control's inherited Events list under a key object, and the matching protected virtual On method
 * reads the delegate back from that list and calls it only when something is subscribed. Internal
 * Core wrappers let other types in the assembly raise several of these events through the virtual
 * methods. The constructor registers item types, starts view-state tracking, and sets button
 * border colours before running image and script-name setup.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Web.SessionState;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Web.Configuration;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	public partial class ASPxGrid : WebControl, IPostBackEventHandler, INamingContainer {
		/// <summary>
		/// Read once per instance from the appSettings "RootPath" entry. If that key is absent,
		/// AppSettings returns null, so this field is null.
		/// </summary>
		internal string sASPxGridVirtualDir = ConfigurationSettings.AppSettings["RootPath"];
		/// <summary>
		/// Three fixed key strings, kept as readonly instance fields rather than constants.
		/// </summary>
		readonly string ASPxGridScriptKey = "ASPxGridScript";
		readonly string ASPxGridObjectScriptKey = "ASPxGridObject";
		readonly string InitializeASPxGridObjectScriptKey = "InitializeASPxGridObject";

		#region styles
		/// <summary>
		/// Every style field starts null.
		/// </summary>
		private TableItemStyle groupPanelStyle = null;
		private TableItemStyle headerStyle = null;
		private TableItemStyle itemStyle = null;
		private TableItemStyle alternatingItemStyle = null;
		private TableItemStyle groupItemStyle = null;
		private TableItemStyle editItemStyle = null;
		private TableItemStyle footerStyle = null;
		private TableItemStyle statusBarStyle = null;
		private TableItemStyle pagerStyle = null;
		private TableItemStyle searchItemStyle = null;
		private TableItemStyle previewStyle = null;
		#endregion

		#region data
		/// <summary>
		/// The data-side fields all start empty. Of the collections, only internalColumns is
		/// created at construction; the group, sorted and visible column arrays and the row
		/// collections stay null until assigned.
		/// </summary>
		private DataController dataController = null;
		private object dataSource = null;
		private string dataMember = "";
		private ColumnArray internalColumns = new ColumnArray();
		private ColumnArray groupColumns = null;
		private ColumnArray sortedColumns = null;
		private ColumnArray visibleColumns = null;
		private RowCollection rows = null;

		private RowArray rootRows = null;
		private RowArray selectedRows = null;
		private int rowBtnColumnCount = 0;
		/// <summary>
		/// The restored* fields start empty. Note that restoredFocusedEvenOdd begins as
		/// EvenOdd.Undefined, not as a concrete parity.
		/// </summary>
		private RowArray restoredExpandedRows = null;
		private RowArray restoredSelectedRows = null;
		private Row restoredFocusedRow = null;
		private Row restoredFirstVisible = null;
		private EvenOdd restoredFocusedEvenOdd = EvenOdd.Undefined;

		private Browser browser = null;

		/// <summary>
		/// Of these lifecycle flags, all start false except needToRestoreChildControls, which
		/// starts true.
		/// </summary>
		private bool isPostBack = false;
		private bool bound = false;
		private bool rowListCreated = false;
		private bool groupingChanged = false;
		private bool columnSetCreated = false;
		private bool needToRestoreChildControls = true;
		private bool childControlsCreated = false;
		private bool childControlsRestored = false;
		private bool defStylesPropsInitialized = false;
		/// <summary>
		/// Each of these position indexes starts at -1, which lies outside any zero-based index
		/// range.
		/// </summary>
		private int focusedItemIndex = -1;
		private int firstColumnIndex = -1;
		private int focusedIndex = -1;
		private int firstVisibleIndex = -1;
		private int focusedColumnIndex = -1;
		/// <summary>
		/// The status text defaults to "Ok" until changed.
		/// </summary>
		private string statusText = "Ok";

		//for images
		private int sortImgWidth = 18;
		/// <summary>
		/// Fixed image and indent widths, held as plain integers.
		/// </summary>
		private int groupImgWidth = 15;
		private int arrowImgWidth = 11;
		private int groupedHeaderIndent = 5;

		//for borders width
		private int innerBorderWidth = 1;

		//search
		private int searchColumn = -1;
		/// <summary>
		/// Both the current and the restored search column start at -1, the same value the focus
		/// and position indexes use.
		/// </summary>
		private int restoredSearchColumn = -1;

		/// <summary>
		/// Applies default looks only where a property is still unset. The checks use IsEmpty for
		/// colours and border width, and NotSet for border style and alignment, so values already
		/// set in markup or code survive. For example, a HeaderStyle.BackColor already set to Red
		/// stays Red, while an empty header BorderWidth becomes new Unit(1), which is one pixel.
		/// Each of the eleven style fields is covered except ItemStyle, AlternatingItemStyle,
		/// EditItemStyle and SearchItemStyle.
		/// </summary>
		private void InitializeDefStylesProps() {
			if(HeaderStyle.BackColor.IsEmpty) {
				HeaderStyle.BackColor = Color.FromKnownColor(KnownColor.Control);
			}
			if(HeaderStyle.BorderColor.IsEmpty) {
				HeaderStyle.BorderColor = Color.FromKnownColor(KnownColor.ControlDark);
			}
			if(HeaderStyle.BorderStyle == BorderStyle.NotSet) {
				HeaderStyle.BorderStyle = BorderStyle.Solid;
			}
			if(HeaderStyle.BorderWidth.IsEmpty) {
				HeaderStyle.BorderWidth = new Unit(1);
			}
			if(HeaderStyle.HorizontalAlign == HorizontalAlign.NotSet) {
				HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
			}
			if(GroupPanelStyle.BackColor.IsEmpty) {
				GroupPanelStyle.BackColor = Color.FromKnownColor(KnownColor.ControlDark);
			}
			if(GroupPanelStyle.ForeColor.IsEmpty) {
				GroupPanelStyle.ForeColor = Color.FromKnownColor(KnownColor.Control);
			}
			if(GroupItemStyle.BackColor.IsEmpty) {
				GroupItemStyle.BackColor = Color.FromKnownColor(KnownColor.Control);
			}
			if(GroupItemStyle.BorderColor.IsEmpty) {
				GroupItemStyle.BorderColor = Color.FromKnownColor(KnownColor.ControlDark);
			}
			if(FooterStyle.BackColor.IsEmpty) {
				FooterStyle.BackColor = Color.FromKnownColor(KnownColor.Control);
			}
			if(StatusBarStyle.BackColor.IsEmpty) {
				StatusBarStyle.BackColor = Color.FromKnownColor(KnownColor.Control);
			}
			if(StatusBarStyle.BorderColor.IsEmpty) {
				StatusBarStyle.BorderColor = Color.FromKnownColor(KnownColor.ControlDark);
			}
			// This is the one assignment without an "if unset" guard. It forces the pager font to
			// bold even if it was explicitly set to false earlier.
			PagerStyle.Font.Bold = true;
			if(PreviewStyle.ForeColor.IsEmpty) {
				PreviewStyle.ForeColor = Color.FromKnownColor(KnownColor.Blue);
			}
			// The flag is set only after every default has been applied. If any style access
			// throws, it stays false.
			defStylesPropsInitialized = true;
		}
		#endregion

		#region events
		/// <summary>
		/// Each accessor forwards to the inherited EventHandlerList rather than a delegate field.
		/// Storage is therefore used only for events that have subscribers. AddHandler combines
		/// several handlers under one key, and RemoveHandler takes out just the one given.
		/// </summary>
		[Category("Controls"), Description("单击标题事件。")]
		public event HeaderClickEventHandler HeaderClick {
			add { Events.AddHandler(EventHeaderClick, value); }
			remove { Events.RemoveHandler(EventHeaderClick, value); }
		}
		[Category("Controls"), Description("拖拽标题结束事件。")]
		public event HeaderDragEndEventHandler HeaderDragEnd {
			add { Events.AddHandler(EventHeaderDragEnd, value); }
			remove { Events.RemoveHandler(EventHeaderDragEnd, value); }
		}
		[Category("Controls"), Description("正在单击组按钮事件。")]
		public event GroupingButtonClickEventHandler GroupingButtonClick {
			add { Events.AddHandler(EventGroupingButtonClick, value); }
			remove { Events.RemoveHandler(EventGroupingButtonClick, value); }
		}
		[Category("Controls"), Description("单击行事件。")]
		public event RowClickEventHandler RowClick {
			add { Events.AddHandler(EventRowClick, value); }
			remove { Events.RemoveHandler(EventRowClick, value); }
		}
		[Category("Controls"), Description("双击行事件。")]
		public event RowClickEventHandler RowDblClick {
			add { Events.AddHandler(EventRowDblClick, value); }
			remove { Events.RemoveHandler(EventRowDblClick, value); }
		}
		[Category("Controls"), Description("单击行标题条事件。")]
		public event BarButtonClickEventHandler BarButtonClick {
			add { Events.AddHandler(EventBarButtonClick, value); }
			remove { Events.RemoveHandler(EventBarButtonClick, value); }
		}
		[Category("Controls"), Description("单击行按钮事件。")]
		public event RowButtonClickEventHandler RowButtonClick {
			add { Events.AddHandler(EventRowButtonClick, value); }
			remove { Events.RemoveHandler(EventRowButtonClick, value); }
		}
		[Category("Controls"), Description("单击展开按钮事件。")]
		public event RowClickEventHandler ExpandButtonClick {
			add { Events.AddHandler(EventExpandButtonClick, value); }
			remove { Events.RemoveHandler(EventExpandButtonClick, value); }
		}
		/// <summary>
		/// The Navigation and Action events below use the same add/remove pattern. Only their
		/// category and designer description differ.
		/// </summary>
		[Category("Navigation"), Description("行焦点变化事件。")]
		public event RowEventHandler FocusedRowChanging {
			add { Events.AddHandler(EventFocusedRowChanging, value); }
			remove { Events.RemoveHandler(EventFocusedRowChanging, value); }
		}
		[Category("Navigation"), Description("。")]
		public event RowEventHandler FirstVisibleRowChanging {
			add { Events.AddHandler(EventFirstVisibleRowChanging, value); }
			remove { Events.RemoveHandler(EventFirstVisibleRowChanging, value); }
		}
		[Category("Action"), Description("正在按照列排序事件。")]
		public event ColumnSortingEventHandler ColumnSorting {
			add { Events.AddHandler(EventColumnSorting, value); }
			remove { Events.RemoveHandler(EventColumnSorting, value); }
		}
		[Category("Action"), Description("列排序结束事件。")]
		public event ColumnEventHandler ColumnSorted {
			add { Events.AddHandler(EventColumnSorted, value); }
			remove { Events.RemoveHandler(EventColumnSorted, value); }
		}
		[Category("Action"), Description("正在组索引变化事件。")]
		public event GroupIndexEventHandler GroupIndexChanging {
			add { Events.AddHandler(EventGroupIndexChanging, value); }
			remove { Events.RemoveHandler(EventGroupIndexChanging, value); }
		}
		[Category("Action"), Description("组索引变化结束事件。")]
		public event ColumnEventHandler GroupIndexChanged {
			add { Events.AddHandler(EventGroupIndexChanged, value); }
			remove { Events.RemoveHandler(EventGroupIndexChanged, value); }
		}
		[Category("Action"), Description("正在移动列事件。")]
		public event ColumnMovingEventHandler ColumnMoving {
			add { Events.AddHandler(EventColumnMoving, value); }
			remove { Events.RemoveHandler(EventColumnMoving, value); }
		}
		[Category("Action"), Description("正在改变页码事件。")]
		public event PageSizeEventHandler PageSizeChanging {
			add { Events.AddHandler(EventPageSizeChanging, value); }
			remove { Events.RemoveHandler(EventPageSizeChanging, value); }
		}
		[Category("Action"), Description("正在展开行事件。")]
		public event RowEventHandler RowExpanding {
			add { Events.AddHandler(EventRowExpanding, value); }
			remove { Events.RemoveHandler(EventRowExpanding, value); }
		}
		[Category("Action"), Description("选择行变化事件。")]
		public event RowEventHandler RowSelectedChanging {
			add { Events.AddHandler(EventRowSelectedChanging, value); }
			remove { Events.RemoveHandler(EventRowSelectedChanging, value); }
		}
		/// <summary>
		/// Both summary events are stored under their own keys. They are raised through
		/// OnCustomSummary and OnCompleteSummary further down.
		/// </summary>
		[Category("Summary"), Description("。")]
		public event CustomSummaryEventHandler CustomSummary {
			add { Events.AddHandler(EventCustomSummary, value); }
			remove { Events.RemoveHandler(EventCustomSummary, value); }
		}
		[Category("Summary"), Description("。")]
		public event CompleteSummaryEventHandler CompleteSummary {
			add { Events.AddHandler(EventCompleteSummary, value); }
			remove { Events.RemoveHandler(EventCompleteSummary, value); }
		}
		[Category("DataSource Action"), Description("。")]
		public event ValidateColumnValueEventHandler ValidateColumnValue {
			add { Events.AddHandler(EventValidateColumnValue, value); }
			remove { Events.RemoveHandler(EventValidateColumnValue, value); }
		}
		/// <summary>
		/// The list entry for this event is keyed by EventAfterSearch, which must be the same
		/// object that OnAfterSearch reads back.
		/// </summary>
		[Category("Action"), Description("查询结束后事件。")]
		public event AfterSearchEventHandler AfterSearch {
			add { Events.AddHandler(EventAfterSearch, value); }
			remove { Events.RemoveHandler(EventAfterSearch, value); }
		}
		#endregion

		#region event handler
		/// <summary>
		/// The indexer returns null when no handler was ever added under the key, so the null check
		/// is what lets the event be raised with no subscribers. The cast must match the delegate
		/// type used in the event's add accessor, or it throws.
		/// </summary>
		protected virtual void OnDataBound(EventArgs e) {
			EventHandler eh = (EventHandler)Events[EventDataBound];
			if(eh != null) {
				eh(this, e);
			}
		}

		/// <summary>
		/// This and the next raisers read keys such as EventItemCommand and EventDataBound. None of
		/// these has a public accessor among the events declared above.
		/// </summary>
		protected virtual void OnItemCommand(ItemCommandEventArgs e) {
			ItemCommandEventHandler eh = (ItemCommandEventHandler)Events[EventItemCommand];
			if (eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnItemCreated(ItemEventArgs e) {
			ItemEventHandler eh = (ItemEventHandler)Events[EventItemCreated];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnItemDataBound(ItemEventArgs e) {
			ItemEventHandler eh = (ItemEventHandler)Events[EventItemDataBound];
			if(eh != null) {
				eh(this, e);
			}
		}

		/// <summary>
		/// The ref parameter lets an override in a derived class assign a different args object
		/// back to the caller's variable. Handlers themselves receive e as an ordinary argument.
		/// </summary>
		protected virtual void OnGetNewKeyValue(ref GetNewKeyValueEventArgs e) {
			GetNewKeyValueEventHandler eh = (GetNewKeyValueEventHandler)Events[EventGetNewKeyValue];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnInitializeNewDataSourceItem(ref InitializeNewDataSourceItemEventArgs e) {
			InitializeNewDataSourceItemEventHandler eh = (InitializeNewDataSourceItemEventHandler)Events[EventInitializeNewDataSourceItem];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnDeleteCommand(RowCommandEventArgs e) {
			RowCommandEventHandler eh = (RowCommandEventHandler)Events[EventDeleteCommand];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnCancelCommand(RowCommandEventArgs e) {
			RowCommandEventHandler eh = (RowCommandEventHandler)Events[EventCancelCommand];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnUpdateCommand(RowCommandEventArgs e) {
			RowCommandEventHandler eh = (RowCommandEventHandler)Events[EventUpdateCommand];
			if(eh != null) {
				eh(this, e);
			}
		}

		/// <summary>
		/// The Before* raisers pass BeforeRowCommandEventArgs by ref, so a caller can inspect
		/// whatever an override left in its variable after the call.
		/// </summary>
		protected virtual void OnBeforeDeleteCommand(ref BeforeRowCommandEventArgs e) {
			BeforeRowCommandEventHandler eh = (BeforeRowCommandEventHandler)Events[EventBeforeDeleteCommand];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnBeforeNewRowCommand(ref BeforeRowCommandEventArgs e) {
			BeforeRowCommandEventHandler eh = (BeforeRowCommandEventHandler)Events[EventBeforeNewRowCommand];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnBeforeStartEditCommand(ref BeforeStartEditCommandEventArgs e) {
			BeforeStartEditCommandEventHandler eh = (BeforeStartEditCommandEventHandler)Events[EventBeforeStartEditCommand];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnBeforeCancelCommand(ref BeforeRowCommandEventArgs e) {
			BeforeRowCommandEventHandler eh = (BeforeRowCommandEventHandler)Events[EventBeforeCancelCommand];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnBeforeUpdateCommand(ref BeforeRowCommandEventArgs e) {
			BeforeRowCommandEventHandler eh = (BeforeRowCommandEventHandler)Events[EventBeforeUpdateCommand];
			if(eh != null) {
				eh(this, e);
			}
		}

		/// <summary>
		/// From here on, each raiser corresponds to a public event declared above, under the same
		/// key its accessors use.
		/// </summary>
		protected virtual void OnHeaderClick(ref HeaderClickEventArgs e) {
			HeaderClickEventHandler eh = (HeaderClickEventHandler)Events[EventHeaderClick];
			if(eh != null) {
				eh(this, e);
			}
		}
		/// <summary>
		/// The same key-read-then-invoke pattern applies to the drag-end event.
		/// </summary>
		protected virtual void OnHeaderDragEnd(ref HeaderDragEndEventArgs e) {
			HeaderDragEndEventHandler eh = (HeaderDragEndEventHandler)Events[EventHeaderDragEnd];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnGroupingButtonClick(ref GroupingButtonClickEventArgs e) {
			GroupingButtonClickEventHandler eh = (GroupingButtonClickEventHandler)Events[EventGroupingButtonClick];
			if(eh != null) {
				eh(this, e);
			}
		}

		/// <summary>
		/// Both single and double row clicks use RowClickEventHandler, but under separate keys. A
		/// handler added to RowClick does not fire on a double click.
		/// </summary>
		protected virtual void OnRowClick(ref RowClickEventArgs e) {
			RowClickEventHandler eh = (RowClickEventHandler)Events[EventRowClick];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnRowDblClick(ref RowClickEventArgs e) {
			RowClickEventHandler eh = (RowClickEventHandler)Events[EventRowDblClick];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnBarButtonClick(ref BarButtonClickEventArgs e) {
			BarButtonClickEventHandler eh = (BarButtonClickEventHandler)Events[EventBarButtonClick];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnRowButtonClick(ref RowButtonClickEventArgs e) {
			RowButtonClickEventHandler eh = (RowButtonClickEventHandler)Events[EventRowButtonClick];
			if(eh != null) {
				eh(this, e);
			}
		}

		/// <summary>
		/// The expand-button click reuses RowClickEventArgs under its own key,
		/// EventExpandButtonClick.
		/// </summary>
		protected virtual void OnExpandButtonClick(ref RowClickEventArgs e) {
			RowClickEventHandler eh = (RowClickEventHandler)Events[EventExpandButtonClick];
			if(eh != null) {
				eh(this, e);
			}
		}

		/// <summary>
		/// The focus and first-visible row events share RowEventHandler but are read from different
		/// keys.
		/// </summary>
		protected virtual void OnFocusedRowChanging(ref RowEventArgs e) {
			RowEventHandler eh = (RowEventHandler)Events[EventFocusedRowChanging];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnFirstVisibleRowChanging(ref RowEventArgs e) {
			RowEventHandler eh = (RowEventHandler)Events[EventFirstVisibleRowChanging];
			if(eh != null) {
				eh(this, e);
			}
		}

		/// <summary>
		/// Because the method is protected virtual, a derived grid can override it to run code
		/// before or instead of the subscribed handlers.
		/// </summary>
		protected virtual void OnColumnSorting(ref ColumnSortingEventArgs e) {
			ColumnSortingEventHandler eh = (ColumnSortingEventHandler)Events[EventColumnSorting];
			if(eh != null) {
				eh(this, e);
			}
		}
		/// <summary>
		/// This wrapper lets code elsewhere in the assembly raise the protected event. Because it
		/// calls the virtual method rather than reading Events directly, any derived override still
		/// runs. The ref is passed straight through, so a replacement args object reaches the
		/// caller.
		/// </summary>
		internal void OnColumnSortingCore(ref ColumnSortingEventArgs e) {
			OnColumnSorting(ref e);
		}

		protected virtual void OnColumnSorted(ColumnEventArgs e) {
			ColumnEventHandler eh = (ColumnEventHandler)Events[EventColumnSorted];
			if(eh != null) {
				eh(this, e);
			}
		}
		/// <summary>
		/// This non-ref wrapper follows the same pattern: it delegates to the virtual
		/// OnColumnSorted so overrides are honoured.
		/// </summary>
		internal void OnColumnSortedCore(ColumnEventArgs e) {
			OnColumnSorted(e);
		}

		protected virtual void OnGroupIndexChanging(ref GroupIndexEventArgs e) {
			GroupIndexEventHandler eh = (GroupIndexEventHandler)Events[EventGroupIndexChanging];
			if(eh != null) {
				eh(this, e);
			}
		}
		/// <summary>
		/// This wrapper for the group-index change passes the ref args through unchanged.
		/// </summary>
		internal void OnGroupIndexChangingCore(ref GroupIndexEventArgs e) {
			OnGroupIndexChanging(ref e);
		}

		protected virtual void OnGroupIndexChanged(ColumnEventArgs e) {
			ColumnEventHandler eh = (ColumnEventHandler)Events[EventGroupIndexChanged];
			if(eh != null) {
				eh(this, e);
			}
		}
		/// <summary>
		/// This wrapper raises GroupIndexChanged through the virtual method.
		/// </summary>
		internal void OnGroupIndexChangedCore(ColumnEventArgs e) {
			OnGroupIndexChanged(e);
		}

		protected virtual void OnColumnMoving(ref ColumnMovingEventArgs e) {
			ColumnMovingEventHandler eh = (ColumnMovingEventHandler)Events[EventColumnMoving];
			if(eh != null) {
				eh(this, e);
			}
		}
		/// <summary>
		/// This wrapper for column moving keeps the ref so the caller sees any replaced args.
		/// </summary>
		internal void OnColumnMovingCore(ref ColumnMovingEventArgs e) {
			OnColumnMoving(ref e);
		}

		/// <summary>
		/// Unlike sorting, grouping and moving, page-size changes have no internal Core wrapper.
		/// They can be raised only from within this class or a subclass.
		/// </summary>
		protected virtual void OnPageSizeChanging(ref PageSizeEventArgs e) {
			PageSizeEventHandler eh = (PageSizeEventHandler)Events[EventPageSizeChanging];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnRowExpanding(ref RowEventArgs e) {
			RowEventHandler eh = (RowEventHandler)Events[EventRowExpanding];
			if(eh != null) {
				eh(this, e);
			}
		}
		/// <summary>
		/// This wrapper for row expanding is routed through the virtual method.
		/// </summary>
		internal void OnRowExpandingCore(ref RowEventArgs e) {
			OnRowExpanding(ref e);
		}

		protected virtual void OnRowSelectedChanging(ref RowEventArgs e) {
			RowEventHandler eh = (RowEventHandler)Events[EventRowSelectedChanging];
			if(eh != null) {
				eh(this, e);
			}
		}
		/// <summary>
		/// This wrapper for selection changes is routed through the virtual method.
		/// </summary>
		internal void OnRowSelectedChangingCore(ref RowEventArgs e) {
			OnRowSelectedChanging(ref e);
		}

		/// <summary>
		/// Neither summary raiser has a Core wrapper.
		/// </summary>
		protected virtual void OnCustomSummary(ref CustomSummaryEventArgs e) {
			CustomSummaryEventHandler eh = (CustomSummaryEventHandler)Events[EventCustomSummary];
			if(eh != null) {
				eh(this, e);
			}
		}

		protected virtual void OnCompleteSummary(ref CompleteSummaryEventArgs e) {
			CompleteSummaryEventHandler eh = (CompleteSummaryEventHandler)Events[EventCompleteSummary];
			if(eh != null) {
				eh(this, e);
			}
		}

		/// <summary>
		/// Column-value validation is raised with ref args, like the other pre-action events.
		/// </summary>
		protected virtual void OnValidateColumnValue(ref ValidateColumnValueEventArgs e) {
			ValidateColumnValueEventHandler eh = (ValidateColumnValueEventHandler)Events[EventValidateColumnValue];
			if(eh != null) {
				eh(this, e);
			}
		}

		/// <summary>
		/// Search completion is raised with ref args. It has no internal wrapper.
		/// </summary>
		protected virtual void OnAfterSearch(ref AfterSearchEventArgs e) {
			AfterSearchEventHandler eh = (AfterSearchEventHandler)Events[EventAfterSearch];
			if(eh != null) {
				eh(this, e);
			}
		}
		#endregion

		/// <summary>
		/// The five item types added to cellLessItemTypes are group panel, group item, space,
		/// status and button bar. They are registered before anything else is set up.
		/// </summary>
		public ASPxGrid() {
			cellLessItemTypes.Add(ItemType.GroupPanel);
			cellLessItemTypes.Add(ItemType.GroupItem);
			cellLessItemTypes.Add(ItemType.Space);
			cellLessItemTypes.Add(ItemType.Status);
			cellLessItemTypes.Add(ItemType.ButtonBar);
			// TrackViewState is called here so that later property changes, including the colours
			// set just below, are recorded as view-state changes and saved with the page. Any
			// change made before this call is treated as initial state.
			this.TrackViewState();
			brightBtnBorder = Color.FromKnownColor(KnownColor.White);
			darkBtnBorder = Color.FromKnownColor(KnownColor.Gray);
			// Image and script-name setup run last, after tracking has started and the button
			// border colours are assigned.
			InitializeImages();
			InitializeScriptNames();
		}
	}
}
