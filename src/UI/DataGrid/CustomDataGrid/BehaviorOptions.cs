/*
 * Holds the grid's behavior switches as 25 boolean properties, each backed by a private field
 * whose initializer matches its DefaultValue attribute, so design-time serialization can leave out
 * values that were never changed. The owning grid is passed to the Options base class, and
 * ClearAllCore turns every switch off at once. Seven setters call the inherited OptionChanged
 * after a real change: AutoExpand, AutoCollapse, EnableChildrenViewState, ClientSideExpanding,
 * SynchronizeWidth, EnableGroupingButtons and EnableMultiSelection. The other setters only store
 * the value, so changing them raises no notification from this class.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	public class BehaviorOptions : Options
	{

		/// <summary>
		/// Internal, so only code in this assembly creates these options; the owner goes straight
		/// to the Options base and is not kept in this class.
		/// </summary>
		internal BehaviorOptions(ASPxGrid owner):base(owner)
		{}

		/// <summary>
		/// Writes the fields directly instead of going through the setters, so none of the setters'
		/// OptionChanged calls run for these assignments. A flag added to the class but left out of
		/// this list keeps its value after a clear.
		/// </summary>
		protected override void ClearAllCore()
		{
			enableHeaderClick = false;
			enableSorting = false;
			enableMultiSorting = false;
			enableHeaderDragging = false;
			enableGrouping = false;
			enableColumnMoving = false;
			enableColumnSizing = false;
			postBackOnFocusedChanged = false;
			postBackOnRowDblClick = false;
			autoExpand = false;
			autoCollapse = false;
			allowInsert = false;
			allowEdit = false;
			allowDelete = false;
			confirmDelete = false;
			cancelChanges = false;
			autoDataSourceChanging = false;
			enableChildrenViewState = false;
			autoSorting = false;
			clientSideExpanding = false;
			synchronizeWidth = false;
			enableGroupingButtons = false;
			enableMultiSelection = false;
			initializeFocusedRow = false;
			keepRegularBarItemsOrder = false;
		}


		/// <summary>
		/// The initializer and the DefaultValue attribute must agree; if they differ, the designer
		/// treats a freshly built instance as changed and writes the value into markup.
		/// NotifyParentProperty marks the owning grid's property as changed when this value is
		/// edited in the property grid.
		/// </summary>
		private bool enableHeaderClick = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("能够单击标题。")]
		public bool EnableHeaderClick
		{
			get { return enableHeaderClick; }
			set
			{
				// This setter calls nothing else, so the equality check only skips an assignment
				// that would change nothing. In the notifying setters further down, the same check
				// stops a re-assignment of the current value from calling OptionChanged.
				if(enableHeaderClick != value)
				{
					enableHeaderClick = value;
				}
			}
		}

		private bool enableSorting = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("能够排序。")]
		public bool EnableSorting
		{
			get { return enableSorting; }
			set
			{
				if (enableSorting != value)
				{
					enableSorting = value;
				}
			}
		}

		private bool enableMultiSorting = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("能够排序多项。")]
		public bool EnableMultiSorting
		{
			get { return enableMultiSorting; }
			set
			{
				if (enableMultiSorting != value)
				{
					enableMultiSorting = value;
				}
			}
		}

		private bool enableHeaderDragging = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("能够拖拽标题。")]
		public bool EnableHeaderDragging
		{
			get { return enableHeaderDragging; }
			set
			{
				if(enableHeaderDragging != value)
				{
					enableHeaderDragging = value;
				}
			}
		}

		private bool enableGrouping = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("能够分组。")]
		public bool EnableGrouping
		{
			get { return enableGrouping; }
			set
			{
				if(enableGrouping != value)
				{
					enableGrouping = value;
				}
			}
		}

		private bool enableColumnMoving = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("能够移动列。")]
		public bool EnableColumnMoving
		{
			get { return enableColumnMoving; }
			set
			{
				if(enableColumnMoving != value)
				{
					enableColumnMoving = value;
				}
			}
		}

		private bool enableColumnSizing = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("能够调整列的大小。")]
		public bool EnableColumnSizing
		{
			get { return enableColumnSizing; }
			set
			{
				if(enableColumnSizing != value)
				{
					enableColumnSizing = value;
				}
			}
		}

		/// <summary>
		/// One of six switches that start off, along with AutoExpand, AutoCollapse,
		/// ClientSideExpanding, EnableGroupingButtons and EnableMultiSelection. ClearAllCore leaves
		/// it false, as it started.
		/// </summary>
		private bool postBackOnFocusedChanged = false;
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[Description("焦点变化是否提交服务器。")]
		public bool PostBackOnFocusedChanged
		{
			get { return postBackOnFocusedChanged; }
			set
			{
				if(postBackOnFocusedChanged != value)
				{
					postBackOnFocusedChanged = value;
				}
			}
		}

		/// <summary>
		/// Defaults to true, while the focus-change postback flag above defaults to false; neither
		/// setter calls OptionChanged.
		/// </summary>
		private bool postBackOnRowDblClick = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("双击行是否提交服务器。")]
		public bool PostBackOnRowDblClick
		{
			get { return postBackOnRowDblClick; }
			set
			{
				if(postBackOnRowDblClick != value)
				{
					postBackOnRowDblClick = value;
				}
			}
		}

		private bool autoExpand = false;
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[Description("自动展开。")]
		public bool AutoExpand
		{
			get { return autoExpand; }
			set
			{
				if (autoExpand != value)
				{
					autoExpand = value;
					// Runs only when the value actually changed: setting AutoExpand to true twice
					// on a fresh instance calls it once.
					OptionChanged();
				}
			}
		}

		private bool autoCollapse = false;
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[Description("自动折叠。")]
		public bool AutoCollapse
		{
			get { return autoCollapse; }
			set
			{
				if (autoCollapse != value)
				{
					autoCollapse = value;
					OptionChanged();
				}
			}
		}

		private bool allowInsert = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("允许插入。")]
		public bool AllowInsert
		{
			get { return allowInsert; }
			set
			{
				if (allowInsert != value)
				{
					allowInsert = value;
				}
			}
		}

		private bool allowEdit = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("允许修改。")]
		public bool AllowEdit
		{
			get { return allowEdit; }
			set
			{
				if(allowEdit != value)
				{
					allowEdit = value;
				}
			}
		}

		private bool allowDelete = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("允许删除。")]
		public bool AllowDelete
		{
			get { return allowDelete; }
			set
			{
				if(allowDelete != value)
				{
					allowDelete = value;
				}
			}
		}

		private bool confirmDelete = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("删除提示。")]
		public bool ConfirmDelete
		{
			get { return confirmDelete; }
			set
			{
				if(confirmDelete != value)
				{
					confirmDelete = value;
				}
			}
		}

		private bool cancelChanges = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("放弃变动。")]
		public bool CancelChanges
		{
			get { return cancelChanges; }
			// Unlike its neighbors, this setter assigns without comparing first; because it calls
			// nothing else, the result is the same.
			set { cancelChanges = value; }
		}

		private bool autoDataSourceChanging = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("自动调整数据源。")]
		public bool AutoDataSourceChanging
		{
			get { return autoDataSourceChanging; }
			set
			{
				if (autoDataSourceChanging != value)
				{
					autoDataSourceChanging = value;
				}
			}
		}

		private bool enableChildrenViewState = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("。")]
		public bool EnableChildrenViewState
		{
			get { return enableChildrenViewState; }
			set
			{
				if (enableChildrenViewState != value)
				{
					enableChildrenViewState = value;
					// Notifies like AutoExpand. The editing switches above (AllowInsert,
					// AllowEdit, AllowDelete, ConfirmDelete, CancelChanges,
					// AutoDataSourceChanging) change without notifying.
					OptionChanged();
				}
			}
		}

		private bool autoSorting = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("自动排序。")]
		public bool AutoSorting
		{
			get { return autoSorting; }
			set
			{
				if(autoSorting != value)
				{
					autoSorting = value;
				}
			}
		}

		private bool clientSideExpanding = false;
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[Description("。")]
		public bool ClientSideExpanding
		{
			get { return clientSideExpanding; }
			set
			{
				if(clientSideExpanding != value)
				{
					clientSideExpanding = value;
					OptionChanged();
				}
			}
		}

		/// <summary>
		/// Defaults to true and notifies on change, so switching it off from the default calls
		/// OptionChanged once; ClearAllCore turns it off without that call.
		/// </summary>
		private bool synchronizeWidth = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("统一宽度。")]
		public bool SynchronizeWidth
		{
			get { return synchronizeWidth; }
			set
			{
				if(synchronizeWidth != value)
				{
					synchronizeWidth = value;
					OptionChanged();
				}
			}
		}

		private bool enableGroupingButtons = false;
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[Description("。")]
		public bool EnableGroupingButtons
		{
			get { return enableGroupingButtons; }
			set
			{
				if(enableGroupingButtons != value)
				{
					enableGroupingButtons = value;
					OptionChanged();
				}
			}
		}

		private bool enableMultiSelection = false;
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		[Description("能够选择多个。")]
		public bool EnableMultiSelection
		{
			get { return enableMultiSelection; }
			set
			{
				if(enableMultiSelection != value)
				{
					enableMultiSelection = value;
					OptionChanged();
				}
			}
		}

		/// <summary>
		/// The last two switches default to true and, like the header and sorting switches, do not
		/// call OptionChanged.
		/// </summary>
		private bool initializeFocusedRow = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("初始化焦点行。")]
		public bool InitializeFocusedRow
		{
			get { return initializeFocusedRow; }
			set
			{
				if (initializeFocusedRow != value)
				{
					initializeFocusedRow = value;
				}
			}
		}

		private bool keepRegularBarItemsOrder = true;
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[Description("。")]
		public bool KeepRegularBarItemsOrder
		{
			get { return keepRegularBarItemsOrder; }
			set
			{
				if (keepRegularBarItemsOrder != value)
				{
					keepRegularBarItemsOrder = value;
				}
			}
		}
	}
}
