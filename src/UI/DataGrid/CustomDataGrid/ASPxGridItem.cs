/*
 * Models one grid row as a table row item and keeps the collections of row items and of bars. An
 * item records its index and type, and, once SetDataGridRow runs, a snapshot of the data row's
 * position, level, key, expanded and selected flags plus a row ID made by the grid. Command events
 * from its cells are wrapped with the item before they bubble on. Bar collections enforce the bar
 * type and uniqueness rules and report every change to the grid unless an update batch is open.
 * They save bars in view state as type names paired with each bar's own state.
 */
#region using

using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

#endregion

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
    #region ASPxGridItem
    public class ASPxGridItem : TableRow, INamingContainer
    {
        private ASPxGrid owner;
        private int itemIndex;
        private ItemType itemType;
        private DataControllerRow dataControllerRow;
        private object dataItem;
        private Row row;
        /// <summary>
        /// The values -1, -1 and an empty ID mean no data row has been assigned yet; SetDataGridRow
        /// replaces them.
        /// </summary>
        private int absoluteIndex = -1;
        private string rowID = "";
        private int level = -1;
        private object keyValue = null;
        private bool expanded;
        private bool selected;

        internal ASPxGridItem(ASPxGrid owner, int itemIndex, ItemType itemType)
        {
            this.owner = owner;
            this.itemIndex = itemIndex;
            this.itemType = itemType;
            // Reads owner.BehaviorOptions, so the owner passed here must not be null, even though
            // later code checks owner for null.
            EnableViewState = owner.BehaviorOptions.EnableChildrenViewState;
        }
        public ASPxGrid Owner { get { return owner; } }
        public DataControllerRow DataControllerRow { get { return dataControllerRow; } set { dataControllerRow = value; } }
        public object DataItem { get { return dataItem; } set { dataItem = value; } }

        public Row Row { get { return row; } }
        public string RowID { get { return rowID; } }
        internal int AbsoluteIndex { get { return absoluteIndex; } }
        public virtual int ItemIndex { get { return itemIndex; } }
        public virtual ItemType ItemType { get { return itemType; } }
        internal int Level { get { return level; } set { level = value; } }
        internal object KeyValue { get { return keyValue; } set { keyValue = value; } }
        internal bool Expanded { get { return expanded; } set { expanded = value; } }
        internal bool Selected { get { return selected; } set { selected = value; } }

        /// <summary>
        /// Copies index, level, key, expanded and selected from the row at the time of the call.
        /// Later changes to the row are not seen until this runs again.
        /// </summary>
        internal void SetDataGridRow(Row value)
        {
            row = value;
            if (Row != null)
            {
                absoluteIndex = row.Index;
                level = row.Level;
                keyValue = row.KeyValue;
                expanded = row.Expanded;
                selected = row.Selected;
            }
            else
            {
                absoluteIndex = -1;
                level = -1;
                keyValue = -1;
                expanded = false;
                selected = false;
            }
            // The grid builds the ID only when both owner and row exist; otherwise the ID is
            // empty.
            if (owner != null && row != null) rowID = owner.CreateRowID(row);
            else rowID = "";
        }
        internal void SetItemType(ItemType value)
        {
            itemType = value;
        }
        internal void SetRowID(string value)
        {
            rowID = value;
        }
        /// <summary>
        /// Each cell is its own naming container, so the base lookup on the row would not reach
        /// controls inside cells. Cells are searched in order and the first match wins; only then
        /// does the base lookup run.
        /// </summary>
        public override Control FindControl(string id)
        {
            for (int i = 0; i < Controls.Count; i++)
                if (Controls[i] is ASPxGridBaseCell)
                {
                    Control res = Controls[i].FindControl(id);
                    if (res != null) return res;
                }
            return base.FindControl(id);
        }
        /// <summary>
        /// Wraps a command in ItemCommandEventArgs that carries this item and the original source,
        /// then sends it upward and stops the unwrapped event. Scroller items and non-command
        /// events return false, so those keep bubbling unchanged.
        /// </summary>
        protected override bool OnBubbleEvent(object source, EventArgs e)
        {
            if (e is CommandEventArgs && itemType != ItemType.Scroller)
            {
                ItemCommandEventArgs ie = new ItemCommandEventArgs(this, source, (CommandEventArgs)e);
                RaiseBubbleEvent(this, ie);
                return true;
            }
            return false;
        }
    }
    #endregion

    #region ItemCollection
    /// <summary>
    /// Plain list of row items. Only internal code can add items, and the class offers no way to
    /// remove or clear them.
    /// </summary>
    public class ItemCollection : System.Collections.ICollection
    {
        private System.Collections.ArrayList items = new System.Collections.ArrayList();
        public ItemCollection()
        {

        }
        /// <summary>
        /// Returns null if the stored object is not an ASPxGridItem; an out-of-range index still
        /// throws from the ArrayList.
        /// </summary>
        public ASPxGridItem this[int index] { get { return items[index] as ASPxGridItem; } }

        public int Count { get { return items.Count; } }
        public bool IsSynchronized { get { return items.IsSynchronized; } }
        public object SyncRoot { get { return this; } }

        /// <summary>
        /// Writes the items in list order starting at index; the array needs room for Count
        /// elements from that position.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            System.Collections.IEnumerator ie = GetEnumerator();
            while (ie.MoveNext()) array.SetValue(ie.Current, index++);
        }
        public System.Collections.IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
        public int IndexOf(ASPxGridItem item)
        {
            if (item != null) return items.IndexOf(item);
            return -1;
        }
        internal void Add(ASPxGridItem item)
        {
            items.Add(item);
        }
    }
    #endregion

    #region BarCollection
    public class BarCollection : System.Collections.ICollection, IStateManager
    {
        protected System.Collections.ArrayList bars = new System.Collections.ArrayList();
        /// <summary>
        /// Set once TrackViewState has run; bars added or loaded afterwards start tracking
        /// immediately.
        /// </summary>
        private bool marked;
        private ASPxGrid owner;
        private BarType barType;
        /// <summary>
        /// Counts open BeginUpdate calls; while above zero, change notifications to the grid are
        /// held back.
        /// </summary>
        private int lockUpdate = 0;

        protected BarCollection(BarType barType)
        {
            this.barType = barType;
        }
        protected BarCollection(ASPxGrid owner, BarType barType)
        {
            this.owner = owner;
            this.barType = barType;
        }
        public ASPxGrid Owner { get { return owner; } }
        public BarType BarType { get { return barType; } }
        public int Count { get { return bars.Count; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }

        private void BeginUpdate()
        {
            lockUpdate++;
        }
        private void EndUpdate()
        {
            lockUpdate--;
            if (lockUpdate == 0) OnBarsChanged();
        }
        public void Add(Bar bar)
        {
            AddAt(-1, bar);
        }
        /// <summary>
        /// An index of -1 appends; any other index inserts and must lie between 0 and Count, or
        /// ArrayList.Insert throws. The type and uniqueness checks run before the bar is stored, so
        /// a rejected bar leaves the list unchanged. For example, adding a second Pager ButtonBar
        /// throws HttpException.
        /// </summary>
        public void AddAt(int index, Bar bar)
        {
            if (bar.BarType != barType)
                throw new ArgumentException("bar不匹配bar集合。");
            if (bar is ButtonBar)
                CheckButtonBarType(bar as ButtonBar, (bar as ButtonBar).ButtonBarType);
            if (bar is StatusBar)
                CheckStatusBarType(bar as StatusBar, (bar as StatusBar).StatusBarType);
            if (index == -1)
                bars.Add(bar);
            else
                bars.Insert(index, bar);
            // A bar added after tracking began must track as well, or its later changes would be
            // missing from the saved state.
            if (marked) ((IStateManager)bar).TrackViewState();
            // Setting the owner lets the bar's Changed call reach this collection and, through it,
            // the grid.
            bar.SetOwner(this);
            OnBarsChanged();
        }
        internal void CheckButtonBarType(ButtonBar bar, ButtonBarType type)
        {
            // Only Navigator and Pager bars are limited to one per collection. The bar itself is
            // skipped, so checking a bar that is already in the list does not fail on itself.
            if (type == ButtonBarType.Navigator || type == ButtonBarType.Pager)
                for (int i = 0; i < bars.Count; i++)
                    if ((bars[i] as ButtonBar).ButtonBarType == type && bars[i] != bar)
                        throw new HttpException(string.Format("The collection of ButtonBars can contain only one bar of type {0}.", type));
        }
        internal void CheckStatusBarType(StatusBar bar, StatusBarType type)
        {
            // Likewise, at most one Regular status bar is allowed; other status bar types may
            // repeat.
            if (type == StatusBarType.Regular)
                for (int i = 0; i < bars.Count; i++)
                    if ((bars[i] as StatusBar).StatusBarType == type && bars[i] != bar)
                        throw new HttpException(string.Format("The collection of StatusBars can contain only one bar of type {0}.", type));
        }
        /// <summary>
        /// Rebuilds the list as copies: each source bar is recreated from its runtime type and
        /// filled through Assign, and the source's BarType is adopted. BeginUpdate holds back the
        /// notifications from Clear and every Add. EndUpdate in finally then sends a single
        /// OnBarsChanged once the counter returns to zero, even if copying throws. A null source
        /// just empties the collection.
        /// </summary>
        public void Assign(BarCollection source)
        {
            BeginUpdate();
            try
            {
                Clear();
                if (source != null)
                {
                    barType = source.BarType;
                    for (int i = 0; i < source.Count; i++)
                    {
                        Bar bar = (Bar)Activator.CreateInstance(source.bars[i].GetType());
                        bar.Assign(source.bars[i] as Bar);
                        Add(bar);
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
        }
        public void Clear()
        {
            // Each bar is detached first, so removed bars no longer notify this collection.
            for (int i = 0; i < bars.Count; i++)
            (bars[i] as Bar).SetOwner(null);
            bars.Clear();
            OnBarsChanged();
        }
        public void CopyTo(Array array, int index)
        {
            System.Collections.IEnumerator ie = GetEnumerator();
            while (ie.MoveNext()) array.SetValue(ie.Current, index++);
        }
        public System.Collections.IEnumerator GetEnumerator()
        {
            return bars.GetEnumerator();
        }
        public int IndexOf(Bar bar)
        {
            if (bar != null) return bars.IndexOf(bar);
            return -1;
        }
        internal void OnBarsChanged()
        {
            // Suppressed while an update batch is open, and when the collection has no grid, as
            // after the constructors without an owner.
            if (lockUpdate == 0 && owner != null) owner.OnBarsChanged();
        }
        public void Remove(Bar bar)
        {
            int index = IndexOf(bar);
            if (index >= 0) RemoveAt(index);
        }
        public void RemoveAt(int index)
        {
            // Unlike Remove, which ignores a bar that is not present, an invalid index throws
            // here.
            if (index < 0 || index >= bars.Count) throw new ArgumentOutOfRangeException();
            Bar bar = bars[index] as Bar;
            bars.Remove(bar);
            bar.SetOwner(null);
            OnBarsChanged();
        }
        /// <summary>
        /// Returns the first bar whose Name matches exactly, or null. An empty name matches a bar
        /// with no name set, since Name reads as empty then.
        /// </summary>
        public Bar GetBarByName(string barName)
        {
            for (int i = 0; i < bars.Count; i++)
            {
                if ((bars[i] as Bar).Name == barName)
                    return bars[i] as Bar;
            }
            return null;
        }

        #region IStateManager
        bool IStateManager.IsTrackingViewState { get { return marked; } }
        /// <summary>
        /// Maps saved short type names back to types. Any other name, including that of a subclass,
        /// falls back to the plain bar type matching this collection's BarType.
        /// </summary>
        private Type GetBarType(string typeName)
        {
            switch (typeName)
            {
                case "ButtonBar": return typeof(ButtonBar);
                case "StatusBar": return typeof(StatusBar);
                default: return barType == BarType.StatusBar ? typeof(StatusBar) : typeof(ButtonBar);
            }
        }
        /// <summary>
        /// Expects the pair written by SaveViewState: element 0 holds the type names and element 1
        /// the per-bar states, in the same order. Bars go straight into the list, skipping the
        /// checks in AddAt, and a null state entry leaves that bar at its defaults. The update
        /// batch sends a single change notification at the end.
        /// </summary>
        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                object[] state = (object[])savedState;
                object[] typeNames = (object[])state[0];
                object[] viewState = (object[])state[1];
                BeginUpdate();
                try
                {
                    Clear();
                    for (int i = 0; i < viewState.Length; i++)
                    {
                        object bar = Activator.CreateInstance(GetBarType((string)typeNames[i]));
                        (bar as Bar).SetOwner(this);
                        if (marked) ((IStateManager)bar).TrackViewState();
                        if (viewState[i] != null)
                            ((IStateManager)bar).LoadViewState(viewState[i]);
                        bars.Add(bar);
                    }
                }
                finally
                {
                    EndUpdate();
                }
            }
        }
        /// <summary>
        /// Always returns a two-element array, even for an empty collection. For example, two
        /// button bars give typeNames ["ButtonBar","ButtonBar"] and states [s0,s1], where either
        /// state may be null.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            object[] states = new object[bars.Count];
            object[] typeNames = new object[bars.Count];
            for (int i = 0; i < bars.Count; i++)
            {
                states[i] = ((IStateManager)bars[i]).SaveViewState();
                typeNames[i] = bars[i].GetType().Name;
            }
            return new object[] { typeNames , states};
        }
        /// <summary>
        /// Starts tracking for the collection and for every bar in it now; bars added later start
        /// tracking in AddAt or LoadViewState.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            marked = true;
            for (int i = 0; i < bars.Count; i++)
                ((IStateManager)bars[i]).TrackViewState();
        }
        #endregion
    }
    #endregion

    #region ButtonBarCollection
    public class ButtonBarCollection : BarCollection
    {
        public ButtonBarCollection() : base(BarType.ButtonBar)
        {

        }
        internal ButtonBarCollection(ASPxGrid owner) : base(owner, BarType.ButtonBar)
        {

        }
        public ButtonBar this[int index] { get { return (ButtonBar)bars[index]; } }
        public void Add(ButtonBar bar)
        {
            base.Add(bar);
        }
        public void AddAt(int index, ButtonBar bar)
        {
            base.AddAt(index, bar);
        }
    }
    #endregion

    #region StatusBarCollection
    public class StatusBarCollection : BarCollection
    {
        public StatusBarCollection() : base(BarType.StatusBar)
        {

        }
        internal StatusBarCollection(ASPxGrid owner) : base(owner, BarType.StatusBar)
        {

        }
        public StatusBar this[int index] { get { return (StatusBar)bars[index]; } }
        public void Add(StatusBar bar)
        {
            base.Add(bar);
        }
        public void AddAt(int index, StatusBar bar)
        {
            base.AddAt(index, bar);
        }
    }
    #endregion

    #region Bar
    /// <summary>
    /// Holds a name in its StateBag, an item collection and an optional style; changes reach the
    /// grid through the owning collection.
    /// </summary>
    public class Bar : IStateManager
    {
        private BarCollection owner;
        protected BarType barType;
        private StateBag stateBag;
        private bool marked;
        private TableItemStyle style;
        protected BarItemCollection barItemCollection;

        /// <summary>
        /// CreateItemCollection runs before TrackViewState, which forwards to barItemCollection, so
        /// the collection must exist by then. Every bar therefore tracks view state from
        /// construction.
        /// </summary>
        protected Bar()
        {
            barType = BarType.ButtonBar;
            CreateItemCollection();
            stateBag = new StateBag();
            TrackViewState();
        }
        protected StateBag ViewState { get { return stateBag; } }
        internal TableItemStyle StyleInternal { get { return style; } set { style = value; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BarCollection Owner { get { return owner; } }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BarType BarType { get { return barType; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TableItemStyle Style { get { if (style == null) CreateStyle(); return style; } }
        [Bindable(true)]
        [DefaultValue(typeof(Unit), "")]
        public virtual Unit Height { get { return Unit.Empty; } set { } }
        [Bindable(true)]
        [DefaultValue("")]
        public string Name { get { object s = ViewState["Name"]; return s == null ? "" : (string)s; } set { if (value != "") ViewState["Name"] = value; else ViewState["Name"] = null; } }

        protected virtual void CreateItemCollection()
        {
        }
        internal void SetOwner(BarCollection owner)
        {
            this.owner = owner;
        }
        internal void Changed()
        {
            if (owner != null)
                owner.OnBarsChanged();
        }
        /// <summary>
        /// A new style starts tracking when the bar already tracks, so its later changes are saved.
        /// </summary>
        internal void CreateStyle()
        {
            style = new TableItemStyle();
            if (IsTrackingViewState)
                ((IStateManager)style).TrackViewState();
        }
        /// <summary>
        /// Replaces the style with a fresh one copied from the source, and copies Height through
        /// the virtual property. Name and items are not copied here, and a null source changes
        /// nothing.
        /// </summary>
        public virtual void Assign(Bar source)
        {
            if (source != null)
            {
                barType = source.BarType;
                CreateStyle();
                style.CopyFrom(source.Style);
                Height = source.Height;
            }
        }
        #region IStateManager
        bool IStateManager.IsTrackingViewState { get { return IsTrackingViewState; } }
        void IStateManager.LoadViewState(object savedState) { LoadViewState(savedState); }
        object IStateManager.SaveViewState() { return SaveViewState(); }
        void IStateManager.TrackViewState() { TrackViewState(); }
        #endregion
        protected bool IsTrackingViewState { get { return marked; } }
        /// <summary>
        /// The slots follow SaveViewState: 0 is the state bag, 1 the item collection and 2 the
        /// style. Going through Style creates the style when only saved style state exists. Changed
        /// then reports the load to the collection.
        /// </summary>
        protected virtual void LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                object[] state = (object[])savedState;
                if (state[0] != null) ((IStateManager)stateBag).LoadViewState(state[0]);
                if (state[1] != null) ((IStateManager)barItemCollection).LoadViewState(state[1]);
                if (state[2] != null) ((IStateManager)Style).LoadViewState(state[2]);
                Changed();
            }
        }
        /// <summary>
        /// Returns null when none of the three parts has state to save, so an untouched bar adds
        /// nothing to the saved view state. A bar without a style saves null in slot 2.
        /// </summary>
        protected virtual object SaveViewState()
        {
            object state0 = ((IStateManager)stateBag).SaveViewState();
            object state1 = ((IStateManager)barItemCollection).SaveViewState();
            object state2 = null;
            if (style != null) state2 = ((IStateManager)style).SaveViewState();
            if (state0 == null && state1 == null && state2 == null) return null;
            object[] state = new object[3];
            state[0] = state0;
            state[1] = state1;
            state[2] = state2;
            return state;
        }
        /// <summary>
        /// Style tracking starts here only if the style already exists; CreateStyle covers styles
        /// made later.
        /// </summary>
        protected virtual void TrackViewState()
        {
            marked = true;
            ((IStateManager)ViewState).TrackViewState();
            ((IStateManager)barItemCollection).TrackViewState();
            if (style != null) ((IStateManager)style).TrackViewState();
        }
    }
    #endregion
}
