/*
 * Holds per-row state for an owning grid: its level, key, group value, expansion, selection,
 * visibility and, for grouping rows, one summary value per group summary item. Expansion and
 * selection changes pass through owner hooks that can cancel them, and only then is the owner
 * told. View state round-trips only level and key value, as a two-element array. The second class
 * keeps serialized properties in a StateBag and notifies its owner whenever non-null state is
 * loaded.
 */
using System;
using System.Web.UI;
using System.Collections;
using System.ComponentModel;
using System.Web.UI.WebControls;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	public class Row: IStateManager {

		private ASPxGrid owner = null;
		private DataControllerRow dataControllerRow = null;
		private int level = -1;
		private Object keyValue = null;
		private Object groupValue = null;
		private bool expanded = false;
		private bool visible = true;
		/// <summary>
		/// For grouping rows this list and summaryCalculationStarted have one slot per
		/// owner.GroupSummary item, in the same index order; for other rows both are null.
		/// </summary>
		private ArrayList summaryValues;
		internal ArrayList SummaryValues { get { return summaryValues; } }
		private ArrayList summaryCalculationStarted;
		internal ArrayList SummaryCalculationStarted { get { return summaryCalculationStarted; } }
		private int summaryCount = 0;
		internal int SummaryCount { get { return summaryCount; } set { summaryCount = value; } }
		private EvenOdd evenOdd = EvenOdd.Undefined;
		
		private RowArray childRows = null;

		public int Level { get { return level; } }
		public Object KeyValue { get { return keyValue; } }
		public Object GroupValue { get { return groupValue; } }
		public bool Expanded { get { return expanded; } set { SetExpanded(value); } }
		public DataControllerRow DataControllerRow { get { return dataControllerRow; } }
		public int Index { get { return GetIndex(); } }
		public EvenOdd EvenOdd { get { return evenOdd; } }
		public bool Visible { get { return visible; } }
		public String RowID { get { return owner != null ? owner.CreateRowID(this) : ""; } }
		private bool selected = false;
		public bool Selected { get { return selected; } set { SetSelected(value); } }
		public Row Parent { get { return owner != null ? owner.GetRowParent(this) : null; } }

		private RowArray ChildRows { get { return GetChildRows(); } }

		/// <summary>
		/// A grouping row reads owner.GroupSummary.Count, so owner must be set then; with three
		/// group summary items it starts with three null values and three false flags.
		/// </summary>
		internal Row(ASPxGrid owner, DataControllerRow dataControllerRow, bool isGroupingRow, EvenOdd evenOdd) {
			this.owner = owner;
			this.dataControllerRow = dataControllerRow; 
			this.evenOdd = evenOdd;
			if(isGroupingRow) {
				summaryValues = new ArrayList();
				summaryCalculationStarted = new ArrayList();
				for (int i = 0; i < owner.GroupSummary.Count; i++) {
					summaryValues.Add(null);
					summaryCalculationStarted.Add(false);
				}
			}else {
				summaryValues = null;
				summaryCalculationStarted = null;
			}
		}
		public void Expand() {
			Expanded = true;
		}
		public void Collapse() {
			Expanded = false;
		}
		/// <summary>
		/// Changes the flag without the cancelable expanding hook and without asking the owner to
		/// expand.
		/// </summary>
		internal void InternalSetExpanded(bool value) {
			expanded = value;
		}
		/// <summary>
		/// An unchanged value does nothing; otherwise OnRowExpandingCore may cancel through
		/// e.Cancel, and the field is updated before ExpandGroupRow so the owner sees the new
		/// state.
		/// </summary>
		private void SetExpanded(bool value) {
			if(expanded != value) {
				RowEventArgs e = new RowEventArgs(this);
				owner.OnRowExpandingCore(ref e);
				if(!e.Cancel) {
					expanded = value;
					owner.ExpandGroupRow(this);
				}
			}
		}
		internal void InternalSetSelected(bool value) {
			selected = value;
		}
		/// <summary>
		/// With multi-selection the owner is notified through RowSelectedChanged; otherwise
		/// selection follows focus: selecting focuses this row, and deselecting clears focus only
		/// if this row holds it.
		/// </summary>
		private void SetSelected(bool value) {
			if(selected != value) {
				RowEventArgs e = new RowEventArgs(this);
				owner.OnRowSelectedChangingCore(ref e);
				if(!e.Cancel) {
					selected = value;
					if(owner.BehaviorOptions.EnableMultiSelection) {
						owner.RowSelectedChanged(this);
					}else {
						if(value) {
							owner.FocusedRow = this;
						}else {
							if(owner.FocusedRow == this) owner.FocusedRow = null;
						}
					}
				}
			}
		}
		internal void SetDataControllerRow(DataControllerRow value) {
			dataControllerRow = value;
		}
		/// <summary>
		/// Gives -1 when there is no owner.
		/// </summary>
		private int GetIndex() {
			return owner != null ? owner.Rows.IndexOf(this) : -1;
		}
		internal void SetLevel(int value) {
			level = value;
		}
		internal void SetKeyValue(Object value) {
			keyValue = value;
		}
		internal void SetGroupValue(Object value) {
			groupValue = value;
		}
		internal void SetVisible(bool value) {
			visible = value;
		}

		#region IStateManager
	   /// <summary>
	   /// Always reports not tracking, and TrackViewState does nothing.
	   /// </summary>
	   Boolean IStateManager.IsTrackingViewState {
			get { return false; }
	   }

	   void IStateManager.LoadViewState(Object savedState) {
		   LoadViewState(savedState);
	   }

	   Object IStateManager.SaveViewState() {
		   return SaveViewState();
	   }

	   void IStateManager.TrackViewState() {
	   }
		#endregion

		/// <summary>
		/// Expects the array from SaveViewState: slot 0 is the boxed level, slot 1 the key value;
		/// no other fields are restored.
		/// </summary>
		protected virtual void LoadViewState(Object savedState) {
			Object[] state = (Object[])savedState;
			level = (int)state[0];
			keyValue = state[1];
		}
		protected virtual Object SaveViewState() {
			Object[] state = new Object[2];
			state[0] = level;
			state[1] = keyValue;
			return state;
		}
		internal void SetEvenOdd(EvenOdd value) {
			evenOdd = value;
		}

		/// <summary>
		/// Finds the item's position in the owner's group summary list and reads the matching slot;
		/// an item not in that list gives null.
		/// </summary>
		public object GetSummaryValue(SummaryItem summaryItem) {
			int index = owner.GroupSummary.IndexOf(summaryItem);
			if (index >= 0)
				return SummaryValues[index];
			return null;
		}

		/// <summary>
		/// Fetched from the owner on first use and cached in childRows; without an owner an empty
		/// array is cached.
		/// </summary>
		private RowArray GetChildRows() {
			if(childRows == null) {
				if(owner != null) {
					childRows = owner.GetRowChildren(this);
				}else {
					childRows = new RowArray();
				}
			}
			return childRows;
		}
		public int GetChildRowCount() {
			return ChildRows.Count;
		}
		public Row GetChildRow(int index) {
			return ChildRows[index];
		}
		/// <summary>
		/// Joins display texts of items whose SummaryType is not None and which have no
		/// ShowInColumn, with a space before the first and ", " between: items "A" and "B" give "
		/// A, B". Without an owner or active items the result is empty.
		/// </summary>
		public string GetGroupSummaryText() {
			string text = "";
			if (owner != null && owner.GroupSummary.ActiveCount > 0) {
				bool isFirstItem = true;
				for (int i = 0; i < owner.GroupSummary.Count; i++) {
					if (owner.GroupSummary[i].SummaryType != SummaryItemType.None && owner.GroupSummary[i].ShowInColumn == null) {
						text += isFirstItem ? " " : ", ";
						text += owner.GroupSummary[i].GetDisplayText(SummaryValues[i], true);
						isFirstItem = false;
					}
				}
			}
			return text;
		}
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class SerialPropertyHolder: IStateManager {
		protected ASPxGrid owner;
		private StateBag stateBag;
		protected StateBag ViewState { get { return stateBag; } }

		/// <summary>
		/// Set once TrackViewState is called and reported by IsTrackingViewState.
		/// </summary>
		private bool marked;
		internal SerialPropertyHolder(ASPxGrid owner) {
			this.owner = owner;
			this.stateBag = new StateBag();
		}
		/// <summary>
		/// Tells the owner its serialized properties changed; without an owner nothing happens.
		/// </summary>
		protected void Changed() {
			if(owner != null) {
				owner.OnSerialPropertiesChanged();
			}
		}

		#region IStateManager
		Boolean IStateManager.IsTrackingViewState {
			get { return marked; }
		}

		/// <summary>
		/// Null state is skipped, so Changed fires only when state was actually loaded.
		/// </summary>
		void IStateManager.LoadViewState(Object savedState) {
			if(savedState != null) {
				((IStateManager)ViewState).LoadViewState(savedState);
				Changed();
			}
		}

		Object IStateManager.SaveViewState() {
			return ((IStateManager)ViewState).SaveViewState();
		}

		void IStateManager.TrackViewState() {
			marked = true;
			((IStateManager)ViewState).TrackViewState();
		}
		#endregion
	}
}
