/*
 * Holds the grid's columns in a ColumnArray and keeps the owner grid and its TotalSummary list in
 * step when columns are added, removed, cleared or reloaded. Changes notify the owner through
 * OnColumnsChanged unless a BeginUpdate/EndUpdate lock is held, which Assign uses so the owner
 * hears of a full rebuild once. Once the owner's columns are initialized, an added column has its
 * stored group, sort and visible settings replayed through the public setters, and a removed one
 * has them reset to -1. View state is kept as two parallel arrays of type names and per-column
 * states.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	public class ColumnCollection : ICollection, IStateManager {

		internal ColumnArray Columns { get { return columns; } }

		public Column this[int index] { get { return columns[index]; } }

		public ASPxGrid Owner { get { return owner; } }
		public int Count {get {return columns.Count;}}
		public bool IsSynchronized { get { return false; } }
		public object SyncRoot { get { return this; } }

		#region Column collection content members
		private ColumnArray columns = new ColumnArray();
		private ASPxGrid owner;
		/// <summary>
		/// Set by TrackViewState, after which each newly added or loaded column starts tracking as
		/// well.
		/// </summary>
		private bool marked = false;
		/// <summary>
		/// Nesting counter. While it is above zero, owner notification and the index replay in
		/// AddAt are skipped.
		/// </summary>
		private int lockUpdate = 0;
		#endregion

		#region Constructors
		public ColumnCollection() {
		}

		internal ColumnCollection(ASPxGrid owner, ColumnArray array)  {
			this.owner = owner;
			this.columns = array;
		}
		#endregion

		#region Public Methods

		public void Add(Column column) {
			// An index of -1 means append.
			AddAt(-1, column);
		}
		

		public void AddAt(int index, Column column) {
			if (owner != null && owner.AutoGenerateColumns)
				throw new HttpException("如果AutoGenerateColumns属性为true时不能改变列集合。");
			if (index == -1)
				columns.Add(column);
			else
				columns.Insert(index, column);
			if (marked)
				((IStateManager)column).TrackViewState();
			column.SetOwnerCore(owner);
			// Each stored value is reset to its empty marker and then assigned through its public
			// property, so that property's handling runs as though the value were newly set.
			if(lockUpdate == 0 && owner != null && owner.ColumnsInitialized) {
				if(column.GroupIndexInternal != -1) {
					int groupIndex = column.GroupIndexInternal;
					column.GroupIndexInternal = -1;
					column.GroupIndex = groupIndex;
				}
				if(column.SortingIndexInternal != -1) {
					int sortIndex = column.SortingIndexInternal;
					column.SortingIndexInternal = -1;
					column.SortingIndex = sortIndex;
				}
				if(column.SortingOrderInternal != SortingOrder.None) {
					SortingOrder sortOrder = column.SortingOrderInternal;
					column.SortingOrderInternal = SortingOrder.None;
					column.SortingOrder = sortOrder;
				}
				if(column.VisibleIndexInternal != -1) {
					int visIndex = column.VisibleIndexInternal;
					column.VisibleIndexInternal = -1;
					column.VisibleIndex = visIndex;
				}
				else
					column.VisibleIndex = (index == -1 ? (columns.Count - 1) : index);
			}
			OnColumnsChanged();
			// Adding a summary slot at the same index keeps TotalSummary aligned with the columns.
			// Non-bound columns get a null placeholder.
			if(owner != null) {
				if(column is BoundColumn)
					owner.TotalSummary.AddAt(index, ((BoundColumn)column).SummaryItem, true);
				else
					owner.TotalSummary.AddAt(index, null, true);
			}
		}
		
		
		public void Clear() {
			for (int i = 0; i < columns.Count; i++) {
				if(owner != null && owner.ColumnsInitialized) {
					columns[i].SortingIndex = -1;
					columns[i].GroupIndex = -1;
					columns[i].VisibleIndex = -1;
				}
				// Indexes are reset before each column is detached, while the column can still
				// reach its owner.
				columns[i].SetOwnerCore(null);
			}
			columns.Clear();
			if(owner != null) owner.TotalSummary.Clear(true);
			OnColumnsChanged();
		}
		
		
		public void CopyTo(Array array, int index) {
			IEnumerator e = GetEnumerator();
			while (e.MoveNext())
				array.SetValue(e.Current, index++);

		}
		
		
		public IEnumerator GetEnumerator() {
			return columns.GetEnumerator();
		}

		
		public int IndexOf(Column column) {
			// A null column returns -1 without searching.
			return column != null ? columns.IndexOf(column) : -1;
		}

		
		private void OnColumnsChanged() {
			if(lockUpdate == 0 && owner != null)
				owner.OnColumnsChanged();
		}

		public void Remove(Column column) {
			int index = IndexOf(column);
			if(index >= 0)
				RemoveAt(index);
		}
		

		public void RemoveAt(int index) {
			if (index < 0 || index >=  columns.Count)
				throw new ArgumentOutOfRangeException();
			Column column = columns[index];
			if(owner != null && owner.ColumnsInitialized) {
				column.SortingIndex = -1;
				column.GroupIndex = -1;
				column.VisibleIndex = -1;
			}
			// The summary slot is removed by index before the column is removed, so both lists
			// shrink at the same position.
			if(owner != null) owner.TotalSummary.RemoveAt(index, true);
			columns.Remove(column);
			column.SetOwnerCore(null);
			OnColumnsChanged();
		}
		
		
		public Column ColumnByFieldName(string fieldName) {
			return columns.ColumnByFieldName(fieldName);
		}
		
		
		/// <summary>
		/// Each source column is cloned as a new instance of its own runtime type, which needs a
		/// parameterless constructor. Because the lock is held, AddAt skips the index replay and
		/// the owner is notified once at EndUpdate.
		/// </summary>
		public void Assign(ColumnCollection source) {
			BeginUpdate();
			try {
				Clear();
				if (source != null) {
					for(int i = 0; i < source.Count; i++) {
						Column column = (Column)Activator.CreateInstance(source[i].GetType());
						column.Assign(source[i]);
						Add(column);
					}
				}
				if(owner != null) owner.CorrectCollumnArrays();
			}
			finally {
				EndUpdate();
			}
		}
		
		private void BeginUpdate() {
			lockUpdate++;
		}

		private void EndUpdate() {
			// Only the outermost EndUpdate notifies. For example, two BeginUpdate calls take the
			// counter to 2, and only the second EndUpdate brings it back to 0.
			if(--lockUpdate == 0)
				OnColumnsChanged();
		}
		#endregion

		#region IStateManager Implementation
		bool IStateManager.IsTrackingViewState {
			get { return marked; }
		}

		/// <summary>
		/// Matches the names SaveViewState writes from GetType().Name. Any other name restores as a
		/// plain Column.
		/// </summary>
		protected Type GetColumnType(string typeName) {
			switch(typeName) {
				case "BoundColumn" : return typeof(BoundColumn);
				case "BoundTemplateColumn" : return typeof(BoundTemplateColumn);
				case "TemplateColumn" : return typeof(TemplateColumn);
				case "RowBtnColumn" : return typeof(RowBtnColumn);
			}
			return typeof(Column);
		}

		void IStateManager.LoadViewState(object savedState) {
			if(savedState != null) {
				// Slot 0 holds the type names and slot 1 the column states, in the same order.
				object[] typeArray = (object[])((object[])savedState)[0];
				object[] array = (object[])((object[])savedState)[1];
				Clear();
				for(int i = 0; i < array.Length; i++) {
					object column = Activator.CreateInstance(GetColumnType((string)typeArray[i]));
					((Column)column).SetOwnerCore(owner);
					// Tracking starts before the state is loaded. A null state entry leaves the
					// new column at its defaults.
					if(marked) 
						((IStateManager)column).TrackViewState();
					if(array[i] != null)
						((IStateManager)column).LoadViewState(array[i]);
					columns.Add(column);
					if(column is BoundColumn) 
						owner.TotalSummary.Add(((BoundColumn)column).SummaryItem, true);
					else
						owner.TotalSummary.Add(null, true);
				}
			}
		}

		object IStateManager.SaveViewState() {
			object[] array = new object[columns.Count];
			object[] typeArray = new object[columns.Count];
			for(int i = 0; i < columns.Count; i++) {
				array[i] = ((IStateManager)columns[i]).SaveViewState();
				typeArray[i] = columns[i].GetType().Name;
			}
			// Always returns a two-slot array, even for an empty collection.
			object[] result = new object[] { typeArray, array };
			return result;
		}

		void IStateManager.TrackViewState() {
			marked = true;
			for(int i = 0; i < columns.Count; i++)
				((IStateManager)columns[i]).TrackViewState();
		}
		#endregion
	}

	internal class ColumnArray : ArrayList {
		public new Column this[int index] {
			get { return (Column)base[index]; }
			set { base[index] = value; } 
		}

		public Column ColumnByFieldName(string fieldName) {
			for(int i = 0; i < this.Count; i++) {
				Column column = this[i];
				// Returns the first BoundColumn whose DataField matches exactly (ordinal,
				// case-sensitive), or null if none does.
				if(column is BoundColumn && (column as BoundColumn).DataField == fieldName)
					return this[i];
			}
			return null;
		}
	}
}
