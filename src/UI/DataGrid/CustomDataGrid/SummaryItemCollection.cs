/*
 * Keeps an ordered list of SummaryItem objects for an ASPxGrid and reports each effective change
 * through ItemChanged, which recounts items whose SummaryType is not None and calls the grid's
 * OnSummaryChanged. BeginUpdate and EndUpdate nest through a counter, so Assign, AddRange and
 * view-state loading notify once at the end. A collection built as a total summary rejects the
 * public Add, AddAt, Remove, RemoveAt, Clear and Assign calls and changes only through the
 * internal overloads with isInternal true; it also reports no tracking and ignores loaded state.
 * Items are linked back with SetOwner on add and released with SetOwner(null) on removal.
 */
using System;
using System.Web.UI;
using System.Collections;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.Web;
using System.Windows.Forms.Design;
using System.Windows.Forms;
namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
    public class SummaryItemCollection : ICollection, IEnumerable, IStateManager
    {
        /// <summary>
        /// May hold null entries, since AddAt accepts null; the indexer returns null for them and
        /// the loops check for it.
        /// </summary>
        private ArrayList items = new ArrayList();
        private bool marked;
        private ASPxGrid owner;
        /// <summary>
        /// Nesting depth of BeginUpdate; ItemChanged does nothing while it is above zero.
        /// </summary>
        private int lockUpdate = 0;
        /// <summary>
        /// Number of non-null items whose SummaryType is not None, recomputed only by
        /// UpdateActiveCount.
        /// </summary>
        private int activeCount = 0;
        private bool isTotalSummary = false;


        /// <summary>
        /// Without an owner, changes are still counted but reach no grid.
        /// </summary>
        public SummaryItemCollection()
        {
        }

        internal SummaryItemCollection(ASPxGrid owner, bool isTotalSummary)
        {
            this.owner = owner;
            this.isTotalSummary = isTotalSummary;
        }

        public ASPxGrid Owner
        {
            get
            {
                return this.owner;
            }
        }

        /// <summary>
        /// Copies each source item into a new SummaryItem instead of sharing instances; a null
        /// entry in the source becomes a default item, and a null source just empties the list.
        /// </summary>
        public void Assign(SummaryItemCollection source)
        {
            int num1;
            this.BeginUpdate();
            try
            {
                this.Clear();
                if (source != null)
                {
                    for (num1 = 0; num1 < source.Count; num1++)
                    {
                        SummaryItem item1 = new SummaryItem();
                        item1.Assign(source[num1]);
                        this.Add(item1);
                    }
                }
            }
            finally
            {
                // Runs even if an Add throws, so the counter is restored and the single deferred
                // ItemChanged is still sent.
                this.EndUpdate();
            }
        }

        public void Clear()
        {
            this.Clear(false);
        }

        /// <summary>
        /// Each item's owner link is cut before the list is cleared, so removed items stop
        /// forwarding changes; ItemChanged runs even when the list was already empty.
        /// </summary>
        internal void Clear(bool isInternal)
        {
            int num1;
            if (this.isTotalSummary && !isInternal)
            {
                throw new HttpException("不能改变全部摘要集合。");
            }
            for (num1 = 0; num1 < this.items.Count; num1++)
            {
                if (this.items[num1] is SummaryItem)
                {
                    (this.items[num1] as SummaryItem).SetOwner(null);
                }
            }
            this.items.Clear();
            this.ItemChanged();
        }

        private void BeginUpdate()
        {
            this.lockUpdate++;
        }

        /// <summary>
        /// Must be paired with BeginUpdate; only the outermost EndUpdate sends the deferred
        /// ItemChanged.
        /// </summary>
        private void EndUpdate()
        {
            if (--this.lockUpdate == 0)
            {
                this.ItemChanged();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        public SummaryItem this[int index]
        {
            get
            {
                return (this.items[index] as SummaryItem);
            }
        }

        public int Count
        {
            get
            {
                return this.items.Count;
            }
        }

        public object SyncRoot
        {
            get
            {
                return this;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            this.items.CopyTo(array, index);
        }

        internal int ActiveCount
        {
            get
            {
                return this.activeCount;
            }
        }

        public void Remove(SummaryItem item)
        {
            this.Remove(item, false);
        }

        /// <summary>
        /// An item not in the list is ignored silently; a found one goes through RemoveAt with the
        /// same isInternal flag.
        /// </summary>
        internal void Remove(SummaryItem item, bool isInternal)
        {
            int num1 = this.IndexOf(item);
            if (num1 >= 0)
            {
                this.RemoveAt(num1, isInternal);
            }
        }

        public void RemoveAt(int index)
        {
            this.RemoveAt(index, false);
        }

        internal void RemoveAt(int index, bool isInternal)
        {
            bool flag1;
            if (this.isTotalSummary && !isInternal)
            {
                throw new HttpException("不能改变全部摘要集合。");
            }
            if ((index < 0) || (index >= this.items.Count))
            {
                throw new ArgumentOutOfRangeException();
            }
            // On a total summary, removing a null item or one of type None changes nothing the
            // grid counts, so no notification is sent; other collections notify on every removal.
            flag1 = !this.isTotalSummary || ((this.items[index] != null) && !(((SummaryItem)this.items[index]).SummaryType == SummaryItemType.None));
            if (this.items[index] is SummaryItem)
            {
                (this.items[index] as SummaryItem).SetOwner(null);
            }
            this.items.RemoveAt(index);
            if (flag1)
            {
                this.ItemChanged();
            }
        }

        public int IndexOf(SummaryItem item)
        {
            if (item != null)
            {
                return this.items.IndexOf(item);
            }
            return -1;
        }

        public SummaryItem Add()
        {
            return this.Add(SummaryItemType.None, "");
        }

        public void Add(SummaryItem item)
        {
            this.Add(item, false);
        }

        internal void Add(SummaryItem item, bool isInternal)
        {
            this.AddAt(-1, item, isInternal);
        }

        public void AddAt(int index, SummaryItem item)
        {
            this.AddAt(index, item, false);
        }

        internal void AddAt(int index, SummaryItem item, bool isInternal)
        {
            if (this.isTotalSummary && !isInternal)
            {
                throw new HttpException("Can not change the total summary collection.");
            }
            // An item already in the list is ignored; null is always inserted but never notifies.
            // Index -1 appends; other values go to ArrayList.Insert, which throws outside
            // 0..Count.
            if ((item == null) || (this.IndexOf(item) == -1))
            {
                if (index == -1)
                {
                    this.items.Add(item);
                }
                else
                {
                    this.items.Insert(index, item);
                }
                if (item != null)
                {
                    item.SetOwner(this);
                    // A tracking collection brings each new item into tracking so its later
                    // changes are saved.
                    if (this.marked)
                    {
                        (item as IStateManager).TrackViewState();
                    }
                    // Mirrors RemoveAt: a total summary sends nothing when an item of type None is
                    // added.
                    if (!this.isTotalSummary || (item.SummaryType != SummaryItemType.None))
                    {
                        this.ItemChanged();
                    }
                }
            }
        }

        /// <summary>
        /// The item is added before its properties are set, so each setter's Changed() reaches
        /// ItemChanged; Add() with None and "" writes nothing because both equal the defaults.
        /// </summary>
        public SummaryItem Add(SummaryItemType summaryType, string fieldName)
        {
            SummaryItem item1 = new SummaryItem();
            this.Add(item1);
            item1.SummaryType = summaryType;
            item1.FieldName = fieldName;
            return item1;
        }

        public SummaryItem Add(SummaryItemType summaryType, string fieldName, string displayFormat)
        {
            SummaryItem item1 = new SummaryItem();
            this.Add(item1);
            item1.SummaryType = summaryType;
            item1.FieldName = fieldName;
            item1.DisplayFormat = displayFormat;
            return item1;
        }

        /// <summary>
        /// One notification for the whole batch instead of one per item.
        /// </summary>
        public void AddRange(SummaryItem[] items)
        {
            this.BeginUpdate();
            try
            {
                foreach (SummaryItem item1 in items)
                {
                    this.Add(item1);
                }
            }
            finally
            {
                this.EndUpdate();
            }
        }

        internal void ItemChanged()
        {
            if (this.lockUpdate == 0)
            {
                this.UpdateActiveCount();
                if (this.owner != null)
                {
                    this.owner.OnSummaryChanged();
                }
            }
        }

        protected void UpdateActiveCount()
        {
            int num1;
            this.activeCount = 0;
            // Counts down from the last index; order does not affect the count.
            for (num1 = this.Count; num1-- > 0; )
            {
                if ((this[num1] != null) && (this[num1].SummaryType != SummaryItemType.None))
                {
                    this.activeCount++;
                }
            }
        }

        /// <summary>
        /// A total summary never reports tracking, even after TrackViewState.
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return (!this.isTotalSummary && this.marked);
            }
        }

        /// <summary>
        /// Replaces the current items with one new item per saved entry, each loading its state
        /// before Add so the add sees its final SummaryType; a null entry comes back as a default
        /// item rather than null.
        /// </summary>
        void IStateManager.LoadViewState(object savedState)
        {
            int num1;
            if (!this.isTotalSummary && (savedState != null))
            {
                object[] objArray1 = (object[])savedState;
                this.BeginUpdate();
                try
                {
                    this.Clear();
                    for (num1 = 0; num1 < objArray1.Length; num1++)
                    {
                        SummaryItem item1 = new SummaryItem();
                        if (this.marked)
                        {
                            (item1 as IStateManager).TrackViewState();
                        }
                        (item1 as IStateManager).LoadViewState(objArray1[num1]);
                        this.Add(item1);
                    }
                }
                finally
                {
                    this.EndUpdate();
                }
            }
        }

        /// <summary>
        /// One slot per item in list order, null for null items; LoadViewState recreates the item
        /// count from the array length.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            object[] objArray1 = new object[this.items.Count];
            for (int num1 = 0; num1 < this.items.Count; num1++)
            {
                objArray1[num1] = (this.items[num1] != null) ? (this.items[num1] as IStateManager).SaveViewState() : null;
            }
            return objArray1;
        }

        /// <summary>
        /// Tracking is pushed down to every non-null item as well as recorded on the collection.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            int num1;
            this.marked = true;
            for (num1 = 0; num1 < this.items.Count; num1++)
            {
                if (this.items[num1] != null)
                {
                    (this.items[num1] as IStateManager).TrackViewState();
                }
            }
        }
    }
}
