/*
 * Holds one named item of a bar and keeps its settings in a StateBag, so they pass through ASP.NET
 * view state. Tracking starts in the constructor, so every value set after construction is marked
 * dirty and saved. Edits reach the owning collection through Changed, which calls its
 * OnItemsChanged. The explicit IStateManager members only forward to the protected virtual
 * methods, which subclasses can override.
 */
using System.ComponentModel;
using System.Web.UI.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	public class BarItem : IStateManager {
		private BarItemCollection owner;
		private StateBag stateBag;
		private bool marked = false;
		protected StateBag ViewState {
			get { return stateBag; }
		}
		#region Properties
		[
		DefaultValue(""),
		Bindable(true)
		]
		public string Name {
			get {
				object val = ViewState["Name"];
				return val == null ? "" : (string)val;
			}
			// An empty string is stored as null, which removes the key, so the default is never
			// written to view state; the getter maps a missing key back to "".
			set {
				if (value != "")
					ViewState["Name"] = value;
				else
					ViewState["Name"] = null;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BarItemCollection Owner {
			get { return owner; }
		}
		#endregion
		#region Methods
		/// <summary>
		/// Starting to track here means items created by a collection's Assign or LoadViewState
		/// record their later values as changes.
		/// </summary>
		protected BarItem() {
			stateBag = new StateBag();
			TrackViewState();
		}
		internal void SetOwner(BarItemCollection owner) {
			this.owner = owner;
		}
		protected void Changed() {
			if (owner != null)
				owner.OnItemsChanged();
		}
		/// <summary>
		/// Does nothing here; BarItemCollection.Assign calls it on a fresh instance to copy
		/// settings, so each subclass has to override it to copy its own values.
		/// </summary>
		public virtual void Assign(BarItem source) { }
		#endregion
		#region StateManagement
		bool IStateManager.IsTrackingViewState {
			get { return (this.IsTrackingViewState); }
		}

		void IStateManager.LoadViewState(object savedState) {
			this.LoadViewState(savedState);
		}

		object IStateManager.SaveViewState() {
			return (this.SaveViewState());
		}
		void IStateManager.TrackViewState() {
			this.TrackViewState();
		}


		protected bool IsTrackingViewState {
			get { return marked; }
		}

		protected virtual void LoadViewState(object savedState) {
			// A null state leaves the item untouched and sends no change notice.
			if (savedState != null) {
				((IStateManager)ViewState).LoadViewState(savedState);
				Changed();
			}
		}

		protected virtual object SaveViewState() {
			return ((IStateManager)ViewState).SaveViewState();
		}

		protected virtual void TrackViewState() {
			marked = true;
			((IStateManager)ViewState).TrackViewState();
		}
		#endregion
	}
}
