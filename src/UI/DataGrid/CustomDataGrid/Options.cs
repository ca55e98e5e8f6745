/*
 * Defines the argument objects a grid control passes to its event handlers, and the option groups
 * that hold the grid's CSS class names, visibility flags and layout flags. Each event-argument
 * constructor stores what it receives. Most values are read-only, so a handler can write back only
 * through a few members such as NewDataSourceItem, Cancel, Handled, RebindingNeeded, TotalValue,
 * SummaryValue and Text. The option classes derive from Options, which holds the owning ASPxGrid.
 * Their setters store a value only when it differs from the current one, and most then call
 * OptionChanged, which forwards to the owner's OnOptionsChanged. ClearAll resets fields through
 * the overridable ClearAllCore hook, which writes fields directly instead of going through the
 * setters.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Security.Permissions;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	/// <summary>
	/// Carries a new data-source item that a handler may replace, unless the constructor marked it
	/// read-only.
	/// </summary>
	public class InitializeNewDataSourceItemEventArgs: EventArgs {
		/// <summary>
		/// Fixed at construction, and it controls only the public setter; the constructor itself
		/// assigns newDataSourceItem whatever this flag is.
		/// </summary>
		bool readOnly;
		object newDataSourceItem = null;
		public object NewDataSourceItem {
			get { return newDataSourceItem; }
			set {
				// With readOnly true, any assignment throws, even one that passes the current
				// value. The string.Format call has no arguments, so the message comes out as
				// written.
				if(readOnly) throw new HttpException(string.Format(("The NewDataSourceItem property is read only for this type of data source.")));
				newDataSourceItem = value;
			}
		}
		/// <summary>
		/// The initial item is stored before readOnly is set and bypasses the setter, so a
		/// read-only instance can still start with a non-null item.
		/// </summary>
		public InitializeNewDataSourceItemEventArgs(object newDataSourceItem, bool readOnly) {
			this.newDataSourceItem = newDataSourceItem;
			this.readOnly = readOnly;
		}
	}
	/// <summary>
	/// Shared base for row command arguments: the command name, the row and the grid item are
	/// captured once and exposed read-only.
	/// </summary>
	public class RowCommandBaseEventArgs: EventArgs {
		ASPxGridItem item;
		Row row;
		string commandName;
		public ASPxGridItem Item { get { return item; } }
		public Row Row { get { return row; } }
		public string CommandName { get { return commandName; } }
		/// <summary>
		/// The parameter order is command name, row, item, which differs from the field order;
		/// derived constructors pass their arguments through in this order.
		/// </summary>
		public RowCommandBaseEventArgs(string commandName, Row row, ASPxGridItem item) {
			this.item = item;
			this.row = row;
			this.commandName = commandName;
		}
	}
	/// <summary>
	/// Adds a writable RebindingNeeded flag. The constructor seeds it and a handler may overwrite
	/// it.
	/// </summary>
	public class RowCommandEventArgs: RowCommandBaseEventArgs {
		bool rebindingNeeded;
		public bool RebindingNeeded {
			get { return rebindingNeeded; }
			set { rebindingNeeded = value; }
		}
		public RowCommandEventArgs(string commandName, Row row, ASPxGridItem item, bool rebindingNeeded): base(commandName, row, item) {
			this.rebindingNeeded = rebindingNeeded;
		}
	}
	/// <summary>
	/// Raised before a row command. Cancel starts false, so the command counts as not cancelled
	/// unless a handler sets it.
	/// </summary>
	public class BeforeRowCommandEventArgs: RowCommandBaseEventArgs {
		private bool cancel = false;
		public bool Cancel {
			get { return cancel; }
			set { cancel = value; }
		}
		public BeforeRowCommandEventArgs(string commandName, Row row, ASPxGridItem item): base(commandName, row, item) {
		}
	}
	/// <summary>
	/// Extends the cancellable row command arguments with the column involved. Cancel and the row
	/// data still come from BeforeRowCommandEventArgs.
	/// </summary>
	public class BeforeStartEditCommandEventArgs: BeforeRowCommandEventArgs {
		private Column column;
		public Column Column { get { return column; } }
		public BeforeStartEditCommandEventArgs(string commandName, Row row, ASPxGridItem item, Column column): base(commandName, row, item) {
			this.column = column;
		}
	}
	/// <summary>
	/// Base for clicks on grid elements. Handled starts false on every instance, since the
	/// constructor takes no arguments and sets nothing.
	/// </summary>
	public class ControlElementEventArgs: EventArgs {
		private bool handled = false;
		public bool Handled { get { return handled; } set { handled = value; } }
		public ControlElementEventArgs() {
		}
	}
	/// <summary>
	/// The column is the only state added here. Derived header event arguments pass their column up
	/// through this constructor.
	/// </summary>
	public class HeaderClickEventArgs: ControlElementEventArgs {
		private Column column;
		public Column Column { get { return column; } }
		public HeaderClickEventArgs(Column column) {
			this.column = column;
		}
	}
	/// <summary>
	/// Reports where a dragged header was dropped, as both a new visible index and a new group
	/// index next to the column from HeaderClickEventArgs.
	/// </summary>
	public class HeaderDragEndEventArgs: HeaderClickEventArgs {
		int newVisibleIndex;
		int newGroupIndex;
		public int NewVisibleIndex { get { return newVisibleIndex; } }
		public int NewGroupIndex { get { return newGroupIndex; } }
		/// <summary>
		/// The arguments come in as visible index then group index. Swapping them at a call site
		/// would still compile, because both are int.
		/// </summary>
		public HeaderDragEndEventArgs(Column column, int newVisibleIndex, int newGroupIndex): base(column) {
			this.newGroupIndex = newGroupIndex;
			this.newVisibleIndex = newVisibleIndex;
		}
	}
	/// <summary>
	/// Like a header click, but it also carries the group index that the grouping button would give
	/// the column.
	/// </summary>
	public class GroupingButtonClickEventArgs: HeaderClickEventArgs {
		int newGroupIndex;
		public int NewGroupIndex { get { return newGroupIndex; } }
		public GroupingButtonClickEventArgs(Column column, int newGroupIndex): base(column) {
			this.newGroupIndex = newGroupIndex;
		}
	}
	/// <summary>
	/// A row click that a handler can mark Handled through the inherited ControlElementEventArgs
	/// property.
	/// </summary>
	public class RowClickEventArgs: ControlElementEventArgs {
		Row row;
		public Row Row { get { return row; } }
		public RowClickEventArgs(Row row) {
			this.row = row;
		}
	}
	/// <summary>
	/// Holds the bar button that was clicked, read-only after construction.
	/// </summary>
	public class BarButtonClickEventArgs: ControlElementEventArgs {
		BarButton barButton;
		public BarButton BarButton { get { return barButton; } }
		public BarButtonClickEventArgs(BarButton barButton) {
			this.barButton = barButton;
		}
	}
	/// <summary>
	/// Adds the page index tied to the clicked bar button. The constructor stores the value without
	/// any range check.
	/// </summary>
	public class PageIndexButtonClickEventArgs: BarButtonClickEventArgs {
		int pageIndex;
		public int PageIndex { get { return pageIndex; } }
		public PageIndexButtonClickEventArgs(BarButton barButton, int pageIndex): base(barButton) {
			this.pageIndex = pageIndex;
		}
	}
	/// <summary>
	/// Derives from RowClickEventArgs, so it exposes the row, the clicked row button and the
	/// inherited Handled flag.
	/// </summary>
	public class RowButtonClickEventArgs: RowClickEventArgs {
		private RowButton rowButton;
		public RowButton RowButton { get { return rowButton; } }
		public RowButtonClickEventArgs(Row row, RowButton rowButton): base(row) {
			this.rowButton = rowButton;
		}
	}
	/// <summary>
	/// Derives from the standard CancelEventArgs, so it inherits a Cancel property that starts
	/// false, and it adds the row.
	/// </summary>
	public class RowEventArgs: CancelEventArgs {
		Row row;
		public Row Row { get { return row; } }
		public RowEventArgs(Row row) {
			this.row = row;
		}
	}
	/// <summary>
	/// Non-cancellable column notification, unlike ColumnCancelEventArgs below, which has the same
	/// column member but derives from CancelEventArgs.
	/// </summary>
	public class ColumnEventArgs: EventArgs {
		private Column column;
		public Column Column { get { return column; } }
		public ColumnEventArgs(Column column) {
			this.column = column;
		}
	}
	/// <summary>
	/// Cancellable base for column changes. The sorting, grouping and moving arguments below
	/// inherit Cancel and Column from here.
	/// </summary>
	public class ColumnCancelEventArgs: CancelEventArgs {
		private Column column;
		public Column Column { get { return column; } }
		public ColumnCancelEventArgs(Column column) {
			this.column = column;
		}
	}
	/// <summary>
	/// Carries the proposed sort order and sort position. Both are read-only, so a handler can only
	/// accept them or set Cancel.
	/// </summary>
	public class ColumnSortingEventArgs: ColumnCancelEventArgs {
		private SortingOrder sortingOrder;
		private int sortingIndex;
		public SortingOrder SortingOrder { get { return sortingOrder; } }
		public int SortingIndex { get { return sortingIndex; } }
		public ColumnSortingEventArgs(Column column, SortingOrder sortingOrder, int sortingIndex): base(column) {
			this.sortingOrder = sortingOrder;
			this.sortingIndex = sortingIndex;
		}
	}
	/// <summary>
	/// Carries the proposed group index for the column. A handler can veto the change through
	/// Cancel but cannot alter the index.
	/// </summary>
	public class GroupIndexEventArgs: ColumnCancelEventArgs {
		private int groupIndex;
		public int GroupIndex { get { return groupIndex; } }
		public GroupIndexEventArgs(Column column, int groupIndex): base(column) {
			this.groupIndex = groupIndex;
		}
	}
	/// <summary>
	/// Carries the visible index the column would move to, stored as given.
	/// </summary>
	public class ColumnMovingEventArgs: ColumnCancelEventArgs {
		private int visibleIndex;
		public int VisibleIndex { get { return visibleIndex; } }
		public ColumnMovingEventArgs(Column column, int visibleIndex): base(column) {
			this.visibleIndex = visibleIndex;
		}
	}
	/// <summary>
	/// Cancellable notice of a requested page size. The value is stored unchecked, so zero or a
	/// negative number passes through as is.
	/// </summary>
	public class PageSizeEventArgs: CancelEventArgs {
		private int pageSize;
		public int PageSize { get { return pageSize; } }
		public PageSizeEventArgs(int pageSize) {
			this.pageSize = pageSize;
		}
	}
	/// <summary>
	/// Per-row custom summary step. The summary item, row and field value are read-only inputs.
	/// </summary>
	public class CustomSummaryEventArgs: EventArgs {
		private SummaryItem summaryItem;
		private Row row;
		private object totalValue;
		private object fieldValue;
		public SummaryItem SummaryItem { get { return summaryItem; } }
		public Row Row { get { return row; } }
		/// <summary>
		/// TotalValue is the only writable member, so any running total a handler computes must be
		/// stored back through this property.
		/// </summary>
		public object TotalValue { get { return totalValue; } set { totalValue = value; } }
		public object FieldValue { get { return fieldValue; } }
		public CustomSummaryEventArgs(SummaryItem summaryItem, Row row, object totalValue, object fieldValue) {
			this.summaryItem = summaryItem;
			this.row = row;
			this.fieldValue = fieldValue;
			this.totalValue = totalValue;
		}
	}
	/// <summary>
	/// Completion step of a summary, with the owner object and the number of values counted.
	/// </summary>
	public class CompleteSummaryEventArgs: EventArgs {
		private SummaryItem summaryItem;
		private object summaryOwner;
		private object summaryValue;
		private int summaryCount;
		public SummaryItem SummaryItem { get { return summaryItem; } }
		public object SummaryOwner { get { return summaryOwner; } }
		/// <summary>
		/// Writable so a handler can replace the final value, for example setting it to a total
		/// divided by SummaryCount to get an average.
		/// </summary>
		public object SummaryValue { get { return summaryValue; } set { summaryValue = value; } }
		public int SummaryCount { get { return summaryCount; } }
		public CompleteSummaryEventArgs(SummaryItem summaryItem, object summaryOwner, object summaryValue, int summaryCount) {
			this.summaryItem = summaryItem;
			this.summaryOwner = summaryOwner;
			this.summaryValue = summaryValue;
			this.summaryCount = summaryCount;
		}
	}
	/// <summary>
	/// Validation of text entered for a column. The constructor leaves Cancel false.
	/// </summary>
	public class ValidateColumnValueEventArgs: EventArgs {
		private bool cancel = false;
		private ASPxGridItem item;
		private Column column;
		private string text;
		/// <summary>
		/// A handler sets Cancel to reject the value. Text is writable too, so the handler can also
		/// rewrite the entered text.
		/// </summary>
		public bool Cancel { get { return cancel; } set { cancel = value; } }
		public ASPxGridItem Item { get { return item; } }
		public Column Column { get { return column; } }
		public string Text { get { return text; } set { text = value; } }
		public ValidateColumnValueEventArgs(ASPxGridItem item, Column column, string text) {
			this.item = item;
			this.column = column;
			this.text = text;
		}
	}
	/// <summary>
	/// FoundRow exposes the stored row. The constructor accepts null without complaint.
	/// </summary>
	public class AfterSearchEventArgs: EventArgs {
		Row row;
		public Row FoundRow { get { return row; } }
		public AfterSearchEventArgs(Row row) {
			this.row = row;
		}
	}
	/// <summary>
	/// ExpandableObjectConverter lets a property grid show the option object's properties as
	/// expandable sub-properties of the grid property.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Options {
		/// <summary>
		/// Can be null. OptionChanged tests it before use, so an option object with no owner still
		/// accepts assignments.
		/// </summary>
		private ASPxGrid owner;
		/// <summary>
		/// Internal constructor, so only this assembly can create option objects and attach them to
		/// a grid.
		/// </summary>
		internal Options(ASPxGrid owner) {
			this.owner = owner;
		}
		/// <summary>
		/// Shared change hook that setters call after storing a new value. It forwards to the
		/// owner's OnOptionsChanged and does nothing when there is no owner.
		/// </summary>
		protected void OptionChanged() {
			if(this.owner != null) this.owner.OnOptionsChanged();
		}
		/// <summary>
		/// Empty by default. Subclasses override it to reset their own fields.
		/// </summary>
		protected virtual void ClearAllCore() { }
		/// <summary>
		/// Calls ClearAllCore only. The overrides in this file write fields directly, so clearing
		/// does not call OptionChanged.
		/// </summary>
		public void ClearAll() {
			ClearAllCore();
		}
	}
	/// <summary>
	/// Fifteen CSS class names, all starting as empty strings. Each setter follows the same
	/// compare, assign, notify pattern.
	/// </summary>
	public class CssClassOptions: Options {
		private string groupPanelCssClass = "";
		private string columnHeaderCssClass = "";
		private string draggingHeaderCssClass = "";
		private string columnCellCssClass = "";
		private string searchEditCssClass = "";
		private string groupRowIndentCssClass = "";
		private string expandButtonCssClass = "";
		private string groupRowCssClass = "";
		private string groupingButtonCssClass = "";
		private string rowButtonCssClass = "";
		private string headerButtonCssClass = "";
		private string barButtonCssClass = "";
		private string footerCellCssClass = "";
		private string searchButtonCellCssClass = "";
		private string previewCssClass = "";
		internal CssClassOptions(ASPxGrid owner): base(owner) { }
		/// <summary>
		/// Resets every class name to the empty string, which matches the DefaultValue("") declared
		/// on each property.
		/// </summary>
		protected override void ClearAllCore() {
			this.groupPanelCssClass = "";
			this.columnHeaderCssClass = "";
			this.draggingHeaderCssClass = "";
			this.columnCellCssClass = "";
			this.searchEditCssClass = "";
			this.groupRowIndentCssClass = "";
			this.expandButtonCssClass = "";
			this.groupRowCssClass = "";
			this.groupingButtonCssClass = "";
			this.rowButtonCssClass = "";
			this.headerButtonCssClass = "";
			this.barButtonCssClass = "";
			this.footerCellCssClass = "";
			this.searchButtonCellCssClass = "";
			this.previewCssClass = "";
		}
		/// <summary>
		/// DefaultValue tells the designer and serializer which value counts as the default.
		/// NotifyParentProperty makes a change here mark the parent options property as changed in
		/// the designer.
		/// </summary>
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("组面板样式名称。")]
		public string GroupPanelCssClass {
			get {
				return this.groupPanelCssClass;
			}
			set {
				// The inequality test skips notifying the owner when the same string is assigned
				// again. Assigning null over "" counts as a change, because the two are not equal.
				if(this.groupPanelCssClass != value) {
					this.groupPanelCssClass = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("列标题样式名称。")]
		public string ColumnHeaderCssClass {
			get {
				return this.columnHeaderCssClass;
			}
			set {
				if(this.columnHeaderCssClass != value) {
					this.columnHeaderCssClass = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("拖拽标题样式名称。")]
		public string DraggingHeaderCssClass {
			get {
				return this.draggingHeaderCssClass;
			}
			set {
				if(this.draggingHeaderCssClass != value) {
					this.draggingHeaderCssClass = value;
					OptionChanged();
				}
			}
		}
		/// <summary>
		/// Holds a prefix without an index, per its description, and is stored unchanged. Any index
		/// would be added where the class name is used.
		/// </summary>
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("列单元前缀样式名称，不带索引。")]
		public string ColumnCellCssClass {
			get {
				return this.columnCellCssClass;
			}
			set {
				if(this.columnCellCssClass != value) {
					this.columnCellCssClass = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("查询修改样式名称。")]
		public string SearchEditCssClass {
			get {
				return this.searchEditCssClass;
			}
			set {
				if(this.searchEditCssClass != value) {
					this.searchEditCssClass = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("组行缩进样式名称。")]
		public string GroupRowIndentCssClass {
			get {
				return this.groupRowIndentCssClass;
			}
			set {
				if(this.groupRowIndentCssClass != value) {
					this.groupRowIndentCssClass = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("展开按钮样式名称。")]
		public string ExpandButtonCssClass {
			get {
				return this.expandButtonCssClass;
			}
			set {
				if(this.expandButtonCssClass != value) {
					this.expandButtonCssClass = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("组行样式名称。")]
		public string GroupRowCssClass {
			get {
				return this.groupRowCssClass;
			}
			set {
				if(this.groupRowCssClass != value) {
					this.groupRowCssClass = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("组按钮样式名称。")]
		public string GroupingButtonCssClass {
			get {
				return this.groupingButtonCssClass;
			}
			set {
				if(this.groupingButtonCssClass != value) {
					this.groupingButtonCssClass = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("行按钮样式名称。")]
		public string RowButtonCssClass {
			get {
				return this.rowButtonCssClass;
			}
			set {
				if(this.rowButtonCssClass != value) {
					this.rowButtonCssClass = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("标题按钮样式名称。")]
		public string HeaderButtonCssClass {
			get {
				return this.headerButtonCssClass;
			}
			set {
				if(this.headerButtonCssClass != value) {
					this.headerButtonCssClass = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("条按钮样式名称。")]
		public string BarButtonCssClass {
			get {
				return this.barButtonCssClass;
			}
			set {
				if(this.barButtonCssClass != value) {
					this.barButtonCssClass = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("脚注单元样式名称。")]
		public string FooterCellCssClass {
			get {
				return this.footerCellCssClass;
			}
			set {
				if(this.footerCellCssClass != value) {
					this.footerCellCssClass = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("查询按钮单元样式名称。")]
		public string SearchButtonCellCssClass {
			get {
				return this.searchButtonCellCssClass;
			}
			set {
				if(this.searchButtonCellCssClass != value) {
					this.searchButtonCellCssClass = value;
					OptionChanged();
				}
			}
		}
		/// <summary>
		/// Last class-name property. Like the others, only an actual change reaches OptionChanged.
		/// </summary>
		[DefaultValue(""),
		NotifyParentProperty(true),
		Description("Preview样式名称。")]
		public string PreviewCssClass {
			get {
				return this.previewCssClass;
			}
			set {
				if(this.previewCssClass != value) {
					this.previewCssClass = value;
					OptionChanged();
				}
			}
		}
	}
	/// <summary>
	/// Visibility switches for grid parts. Their initial values match their DefaultValue
	/// attributes, so ShowGroupPanel starts true and ShowFooter starts false.
	/// </summary>
	public class AppearanceOptions: Options {
		private bool showGroupPanel = true;
		private bool showHeaders = true;
		private bool showFooter = false;
		private bool showStatusBar = true;
		private bool showPager = false;
		private bool showNavigator = true;
		private bool showIndicator = true;
		private bool showSearchItem = false;
		private bool showPreview = false;
		internal AppearanceOptions(ASPxGrid owner): base(owner) { }
		/// <summary>
		/// Clears every flag to false, including those whose declared default is true, such as
		/// ShowGroupPanel, ShowHeaders and ShowIndicator. After ClearAll those properties therefore
		/// differ from their declared defaults.
		/// </summary>
		protected override void ClearAllCore() {
			this.showGroupPanel = false;
			this.showHeaders = false;
			this.showFooter = false;
			this.showStatusBar = false;
			this.showPager = false;
			this.showNavigator = false;
			this.showIndicator = false;
			this.showSearchItem = false;
			this.showPreview = false;
		}
		/// <summary>
		/// Declared default true, matching the field initializer, so a designer shows a freshly
		/// created grid's value as unchanged.
		/// </summary>
		[DefaultValue(true),
		NotifyParentProperty(true),
		Description("显示组面板。")]
		public bool ShowGroupPanel {
			get {
				return this.showGroupPanel;
			}
			set {
				// A change check before the assignment keeps a redundant set from calling
				// OnOptionsChanged on the owner.
				if(this.showGroupPanel != value) {
					this.showGroupPanel = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(true),
		NotifyParentProperty(true),
		Description("显示标题。")]
		public bool ShowHeaders {
			get {
				return this.showHeaders;
			}
			set {
				if(this.showHeaders != value) {
					this.showHeaders = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(false),
		NotifyParentProperty(true),
		Description("显示脚注。")]
		public bool ShowFooter {
			get {
				return this.showFooter;
			}
			set {
				if(this.showFooter != value) {
					this.showFooter = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(true),
		NotifyParentProperty(true),
		Description("显示状态条。")]
		public bool ShowStatusBar {
			get {
				return this.showStatusBar;
			}
			set {
				if(this.showStatusBar != value) {
					this.showStatusBar = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(false),
		NotifyParentProperty(true),
		Description("显示页码。")]
		public bool ShowPager {
			get {
				return this.showPager;
			}
			set {
				if(this.showPager != value) {
					this.showPager = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(true),
		NotifyParentProperty(true),
		Description("显示导航。")]
		public bool ShowNavigator {
			get {
				return this.showNavigator;
			}
			set {
				if(this.showNavigator != value) {
					this.showNavigator = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(true),
		NotifyParentProperty(true),
		Description("显示索引项。")]
		public bool ShowIndicator {
			get {
				return this.showIndicator;
			}
			set {
				if(this.showIndicator != value) {
					this.showIndicator = value;
					OptionChanged();
				}
			}
		}
		[DefaultValue(false),
		NotifyParentProperty(true),
		Description("显示查询项。")]
		public bool ShowSearchItem {
			get {
				return this.showSearchItem;
			}
			set {
				if(this.showSearchItem != value) {
					this.showSearchItem = value;
					OptionChanged();
				}
			}
		}
		/// <summary>
		/// The description here is only a punctuation mark. The property itself works like the
		/// other visibility flags.
		/// </summary>
		[DefaultValue(false),
		NotifyParentProperty(true),
		Description("。")]
		public bool ShowPreview {
			get {
				return this.showPreview;
			}
			set {
				if(this.showPreview != value) {
					this.showPreview = value;
					OptionChanged();
				}
			}
		}
	}
	/// <summary>
	/// Rendering and behavior flags for the grid layout. Every initializer agrees with its
	/// DefaultValue attribute, for example RenderInSingleTable false and HotTrack true.
	/// </summary>
	public class LayoutOptions: Options {
		private bool fixGroupPanelWidth = true;
		private bool fixStatusBarWidth = true;
		private bool showEmptyRows = true;
		private bool showSBCaptionsSeparator = true;
		private bool renderInSingleTable = false;
		private bool showFocusedBorder = false;
		private bool directRender = false;
		private bool flatStyle = false;
		private bool hotTrack = true;
		private bool showArrowsOnHeaderDragging = true;
		private bool disableSelection = true;
		private bool truncateRightSpaces = false;
		private bool initializeDefStylesProps = true;
		internal LayoutOptions(ASPxGrid owner): base(owner) { }
		/// <summary>
		/// Sets all thirteen flags to false. This departs from the declared true defaults of
		/// FixGroupPanelWidth, ShowEmptyRows, HotTrack, DisableSelection and the others initialized
		/// to true.
		/// </summary>
		protected override void ClearAllCore() {
			this.fixGroupPanelWidth = false;
			this.fixStatusBarWidth = false;
			this.showEmptyRows = false;
			this.showSBCaptionsSeparator = false;
			this.renderInSingleTable = false;
			this.showFocusedBorder = false;
			this.directRender = false;
			this.flatStyle = false;
			this.hotTrack = false;
			this.showArrowsOnHeaderDragging = false;
			this.disableSelection = false;
			this.truncateRightSpaces = false;
			this.initializeDefStylesProps = false;
		}
		/// <summary>
		/// The layout properties carry no Description attribute, only DefaultValue and
		/// NotifyParentProperty.
		/// </summary>
		[DefaultValue(true),
		NotifyParentProperty(true)]
		public bool FixGroupPanelWidth { 
			get { 
				return fixGroupPanelWidth; 
			} 
			set { 
				if(fixGroupPanelWidth != value) {
					fixGroupPanelWidth = value;
					OptionChanged();
				}
			} 
		}
		[DefaultValue(true),
		NotifyParentProperty(true)]
		public bool FixStatusBarWidth { 
			get { 
				return fixStatusBarWidth; 
			} 
			set { 
				if(fixStatusBarWidth != value) {
					fixStatusBarWidth = value;
					OptionChanged();
				}
			} 
		}
		[DefaultValue(true),
		NotifyParentProperty(true)]
		public bool ShowEmptyRows { 
			get { 
				return showEmptyRows; 
			} 
			set { 
				if(showEmptyRows != value) {
					showEmptyRows = value;
					OptionChanged();
				}
			} 
		}
		[DefaultValue(true),
		NotifyParentProperty(true)]
		public bool ShowSBCaptionsSeparator { 
			get { 
				return showSBCaptionsSeparator; 
			} 
			set { 
				if(showSBCaptionsSeparator != value) {
					showSBCaptionsSeparator = value;
					OptionChanged();
				}
			} 
		}
		[DefaultValue(false),
		NotifyParentProperty(true)]
		public bool RenderInSingleTable { 
			get { 
				return renderInSingleTable; 
			} 
			set { 
				if(renderInSingleTable != value) {
					renderInSingleTable = value;
					OptionChanged();
				}
			} 
		}
		[DefaultValue(false),
		NotifyParentProperty(true)]
		public bool ShowFocusedBorder { 
			get { 
				return showFocusedBorder; 
			} 
			set { 
				if(showFocusedBorder != value) {
					showFocusedBorder = value;
					OptionChanged();
				}
			} 
		}
		[DefaultValue(false),
		NotifyParentProperty(true)]
		public bool DirectRender { 
			get { 
				return directRender; 
			} 
			set { 
				if(directRender != value) {
					directRender = value;
					OptionChanged();
				}
			} 
		}
		[DefaultValue(false),
		NotifyParentProperty(true)]
		public bool FlatStyle { 
			get { 
				return flatStyle; 
			} 
			set { 
				if(flatStyle != value) {
					flatStyle = value;
					OptionChanged();
				}
			} 
		}
		[DefaultValue(true),
		NotifyParentProperty(true)]
		public bool HotTrack { 
			get { 
				return hotTrack; 
			} 
			set { 
				if(hotTrack != value) {
					hotTrack = value;
					OptionChanged();
				}
			} 
		}
		/// <summary>
		/// This setter stores the new value but contains no OptionChanged call, so changing it does
		/// not reach the owner's OnOptionsChanged.
		/// </summary>
		[DefaultValue(true),
		NotifyParentProperty(true)]
		public bool ShowArrowsOnHeaderDragging { 
			get { 
				return showArrowsOnHeaderDragging; 
			} 
			set { 
				if(showArrowsOnHeaderDragging != value) {
					showArrowsOnHeaderDragging = value;
				}
			} 
		}
		/// <summary>
		/// Default true per both the field initializer and the attribute. ClearAll turns it off.
		/// </summary>
		[DefaultValue(true),
		NotifyParentProperty(true)]
		public bool DisableSelection { 
			get { 
				return disableSelection; 
			} 
			set { 
				if(disableSelection != value) {
					disableSelection = value;
					OptionChanged();
				}
			} 
		}
		[DefaultValue(false),
		NotifyParentProperty(true)]
		public bool TruncateRightSpaces { 
			get { 
				return truncateRightSpaces; 
			} 
			set { 
				if(truncateRightSpaces != value) {
					truncateRightSpaces = value;
					OptionChanged();
				}
			} 
		}
		/// <summary>
		/// Declared default true. Like the other layout flags, it notifies the owner only when the
		/// assigned value differs from the stored one.
		/// </summary>
		[DefaultValue(true),
		NotifyParentProperty(true)]
		public bool InitializeDefStylesProps { 
			get { 
				return initializeDefStylesProps; 
			} 
			set { 
				if(initializeDefStylesProps != value) {
					initializeDefStylesProps = value;
					OptionChanged();
				}
			} 
		}
	}
}
