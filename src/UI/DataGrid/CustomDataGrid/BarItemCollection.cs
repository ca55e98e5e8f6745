/*
 * Keeps an ordered list of BarItem objects for a Bar. Add, remove and clear set or clear each
 * item's owner and call OnItemsChanged, which calls the owner's Changed unless a
 * BeginUpdate/EndUpdate batch is open. Assign and LoadViewState run inside such a batch, so the
 * owner gets one notice at the end instead of one per item. View state is saved as two parallel
 * arrays, type names and per-item states; on load, each name is mapped back to a type and a new
 * item is built from it. The typed subclasses add indexers and typed Add overloads.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using System.Drawing.Drawing2D;
using System.Security.Permissions;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	public class BarItemCollection : ICollection, IStateManager {
		private Bar owner;
		private bool marked;
		protected ArrayList barItems = new ArrayList();
		/// <summary>
		/// Nesting depth of update batches; while it is above zero, OnItemsChanged does nothing.
		/// </summary>
		private int lockUpdate = 0;
		#region Properties
		public Bar Owner {
			get { return owner; }
		}
		public int Count {
			get { return barItems.Count; }
		}
		public bool IsSynchronized {
			get { return false; }
		}
		public object SyncRoot {
			get { return this; }
		}
		#endregion
		protected BarItemCollection() { }
		protected BarItemCollection(Bar owner) {
			this.owner = owner;
		}
		private void BeginUpdate() {
			lockUpdate++;
		}
		private void EndUpdate() {
			// Only the outermost EndUpdate sends the notice: after two BeginUpdate calls, one
			// EndUpdate leaves the count at 1 and nothing is sent.
			if (--lockUpdate == 0)
				OnItemsChanged();
		}
		public void Add(BarItem barItem) {
			AddAt(-1, barItem);
		}
		public void AddAt(int index, BarItem barItem) {
			// -1 means append; any other index goes to ArrayList.Insert, which throws unless it
			// lies in 0..Count.
			if (index == -1)
				barItems.Add(barItem);
			else
				barItems.Insert(index, barItem);
			// An item added after tracking began has to track as well, or its later edits would
			// not be saved.
			if (marked == true)
				((IStateManager)barItem).TrackViewState();
			barItem.SetOwner(this);
			OnItemsChanged();
		}
		public void Assign(BarItemCollection source) {
			BeginUpdate();
			try {
				this.Clear();
				if (source != null) {
					for (int i = 0; i < source.Count; i++) {
						// Builds a new object of the source item's runtime type, so that type
						// needs a public parameterless constructor; the item's own Assign then
						// copies the values.
						BarItem barItem = (BarItem)Activator.CreateInstance(source.barItems[i].GetType());
						barItem.Assign(source.barItems[i] as BarItem);
						this.Add(barItem);
					}
				}
			} finally {
				EndUpdate();
			}
		}
		public void Clear() {
			// Clearing the owner stops removed items from sending notices to this collection.
			for (int i = 0; i < barItems.Count; i++)
				(barItems[i] as BarItem).SetOwner(null);
			barItems.Clear();
			OnItemsChanged();
		}
		public void CopyTo(Array array, int index) {
			IEnumerator enumerator = this.GetEnumerator();
			while (enumerator.MoveNext())
				array.SetValue(enumerator.Current, index++);
		}
		public IEnumerator GetEnumerator() {
			return barItems.GetEnumerator();
		}
		public int IndexOf(BarItem barItem) {
			if (barItem != null)
				return barItems.IndexOf(barItem);
			// A null item gives -1 without searching.
			return -1;
		}
		internal void OnItemsChanged() {
			if (lockUpdate == 0 && owner != null)
				owner.Changed();
		}
		public void Remove(BarItem barItem) {
			int index = this.IndexOf(barItem);
			// An item that is not in the list is ignored with no error.
			if (index >= 0)
				this.RemoveAt(index);
		}
		public void RemoveAt(int index) {
			if (index < 0 || index >= barItems.Count)
				throw new ArgumentOutOfRangeException();
			BarItem item = (BarItem)barItems[index];
			barItems.Remove(item);
			item.SetOwner(null);
			OnItemsChanged();
		}
		/// <summary>
		/// Linear search using exact, case-sensitive string equality; returns the first match or
		/// null. Because Name gives "" when unset, searching for "" returns the first unnamed item.
		/// </summary>
		public BarItem GetItemByName(string itemName) {
			for (int i = 0; i < barItems.Count; i++) {
				if ((barItems[i] as BarItem).Name == itemName)
					return (barItems[i] as BarItem);
			}
			return null;
		}
		#region IStateManager Members
		bool IStateManager.IsTrackingViewState {
			get { return marked; }
		}

		private Type GetBarItemType(string typeName) {
			// Unknown names fall back to BarButton.
			switch (typeName) {
				case "BarButton":
					return typeof(BarButton);
				case "StatusBarSection":
					return typeof(StatusBarSection);
				default:
					return typeof(BarButton);
			}
		}
		void IStateManager.LoadViewState(object savedState) {
			if (savedState != null) {
				// The state is object[2]: [0] the type names and [1] the matching item states, as
				// built by SaveViewState.
				object[] items = (object[])((object[])savedState)[0];
				object[] itemsState = (object[])((object[])savedState)[1];
				BeginUpdate();
				try {
					this.Clear();

					for (int i = 0; i < itemsState.Length; i++) {
						object bItem = Activator.CreateInstance(GetBarItemType((string)items[i]));
						(bItem as BarItem).SetOwner(this);
						// Tracking is turned on before the load, so the loaded values count as
						// changes and are saved again on the next round trip.
						if (marked == true)
							((IStateManager)bItem).TrackViewState();
						if (itemsState[i] != null)
							((IStateManager)bItem).LoadViewState(itemsState[i]);
						// The list is filled directly rather than through Add, so no per-item
						// notice is sent; EndUpdate sends one.
						barItems.Add(bItem);
					}
				} finally {
					EndUpdate();
				}
			}
		}
		object IStateManager.SaveViewState() {
			object[] viewState = new object[barItems.Count];
			object[] names = new object[barItems.Count];
			for (int i = 0; i < barItems.Count; i++) {
				viewState[i] = ((IStateManager)barItems[i]).SaveViewState();
				// Stores the short type name; only "BarButton" and "StatusBarSection" are read
				// back as their own types.
				names[i] = barItems[i].GetType().Name;
			}
			object[] saveViewState = new object[2];
			saveViewState[0] = names;
			saveViewState[1] = viewState;
			return saveViewState;
		}
		void IStateManager.TrackViewState() {
			marked = true;
			// Items already in the list start tracking together with the collection.
			for (int i = 0; i < barItems.Count; i++)
				((IStateManager)barItems[i]).TrackViewState();
		}
		#endregion
	}
	public class ButtonBarItemCollection : BarItemCollection {
		/// <summary>
		/// The cast throws InvalidCastException if a non-BarButton was added through the base
		/// Add(BarItem).
		/// </summary>
		public BarButton this[int index] {
			get { return (BarButton)barItems[index]; }
		}
		public ButtonBarItemCollection() { }
		internal ButtonBarItemCollection(Bar owner)
			: base(owner) { }
		public void Add(BarButton barItem) {
			base.Add(barItem);
		}
		public void AddAt(int index, BarButton barItem) {
			base.AddAt(index, barItem);
		}
	}
	public class StatusBarItemCollection : BarItemCollection {
		/// <summary>
		/// The cast throws InvalidCastException if an item of another type was added through the
		/// base Add(BarItem).
		/// </summary>
		public StatusBarSection this[int index] {
			get { return (StatusBarSection)barItems[index]; }
		}
		public StatusBarItemCollection() {
		}
		internal StatusBarItemCollection(Bar owner)
			: base(owner) {
		}
		public void Add(StatusBarSection barItem) {
			base.Add(barItem);
		}
		public void AddAt(int index, StatusBarSection barItem) {
			base.AddAt(index, barItem);
		}
	}

}
