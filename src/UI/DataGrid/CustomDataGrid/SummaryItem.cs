/*
 * Describes one summary over a data field (sum, average, count, min, max or custom) with its
 * display format, position and optional target column, keeping its settings in a private StateBag
 * that tracks changes from construction on. View-state setters write only when the value differs,
 * store null for defaults and call Changed(), which reaches the owning SummaryItemCollection's
 * ItemChanged once SetOwner has linked one. Computation runs in steps: CheckValid resolves the
 * field's data type through the owning grid's DataController, ProcessValue folds each row value
 * into a running result, and CompleteSummary finishes it with the row count. GetDisplayText then
 * formats the result with DisplayFormat or a type-based pattern.
 */
using System;
using System.Web.UI;
using System.Collections;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.Web;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
    /// <summary>
    /// Lets property grids expand the item and edit its properties inline.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SummaryItem : IComponentEntity, IStateManager
    {
        /// <summary>
        /// Set by TrackViewState, which every constructor calls, so a new item already reports that
        /// it is tracking.
        /// </summary>
        private bool marked;
        private StateBag stateBag;
        /// <summary>
        /// Set to -1 by the parameterless constructor and copied by Assign; read through
        /// ColumnHandle.
        /// </summary>
        private int columnHandle;
        /// <summary>
        /// Null until a collection calls SetOwner; while null, Changed() does nothing and
        /// CheckValid cannot run.
        /// </summary>
        private SummaryItemCollection owner = null;
        /// <summary>
        /// Caches the text of DisplayFormat before the first '{', '0' or '}'. The
        /// DisplayFormat setter and LoadViewState update these fields.
        /// </summary>
        private string displayFormatBeginning;
        /// <summary>
        /// Holds the text after the last '{', '0' or '}' of DisplayFormat, or "" when the format
        /// contains none of them.
        /// </summary>
        private string displayFormatEnd;
        internal string DisplayFormatBeginning
        {
            get { return displayFormatBeginning; }
        }
        internal string DisplayFormatEnd
        {
            get { return displayFormatEnd; }
        }

        /// <summary>
        /// Optional column whose DataField stands in for an empty FieldName in ExtFieldName.
        /// </summary>
        private BoundColumn showInColumn = null;

        protected StateBag ViewState
        {
            get
            {
                return this.stateBag;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.ComponentModel.IComponent OwnerComponent
        {
            get
            {
                // Returns the collection's grid, or null while the item belongs to no collection.
                if (owner != null)
                    return owner.Owner;
                return null;
            }
        }

        [Description("显示格式"), DefaultValue("")]
        public string DisplayFormat
        {
            get
            {
                object obj1 = this.ViewState["DisplayFormat"];
                if (obj1 == null)
                {
                    return "";
                }
                return (string)obj1;
            }
            set
            {
                // The test uses the getter, so assigning "" to an unset format does nothing; null
                // differs from "", so it enters, stores null and clears both cached parts.
                if (value != DisplayFormat)
                {
                    // An empty format is stored as null so the getter's "" fallback applies.
                    this.ViewState["DisplayFormat"] = ((value != "") ? value : null);
                    if (value != null)
                    {
                        this.SplitDisplayFormat(value);
                    }
                    else
                    {
                        this.displayFormatBeginning = "";
                        this.displayFormatEnd = "";
                    }
                    this.Changed();
                }
            }
        }

        private void SplitDisplayFormat(string format)
        {
            // For "Sum: {0} units" the parts are "Sum: ", "", "", " units", giving beginning "Sum:
            // " and ending " units".
            string[] strParts = format.Split('{', '0', '}');
            this.displayFormatBeginning = ((strParts.Length > 0) ? strParts[0] : "");
            // A '0' in the literal text splits too: "{0} of 10" ends in an empty part, so its
            // ending is "" rather than " of 10"; with no separator at all there is one part and
            // the ending is "".
            this.displayFormatEnd = ((strParts.Length > 1) ? strParts[strParts.Length - 1] : "");
        }

        [Description("摘要类型"), DefaultValue(SummaryItemType.None)]
        public SummaryItemType SummaryType
        {
            get
            {
                object obj1 = this.ViewState["SummaryType"];
                if (obj1 == null)
                {
                    return SummaryItemType.None;
                }
                return (SummaryItemType)obj1;
            }
            set
            {
                if (value != SummaryType)
                {
                    // None is the default and is stored as null; other values are boxed in the
                    // StateBag and unboxed by the getter's cast.
                    if (value != SummaryItemType.None)
                    {
                        this.ViewState["SummaryType"] = value;
                    }
                    else
                    {
                        this.ViewState["SummaryType"] = null;
                    }
                    this.Changed();
                }
            }
        }

        [Description("摘要位置"), DefaultValue(SummaryItemPosition.Header)]
        public SummaryItemPosition SummaryPosition
        {
            get
            {
                object obj1 = this.ViewState["SummaryPosition"];
                if (obj1 == null)
                {
                    return SummaryItemPosition.Header;
                }
                return (SummaryItemPosition)obj1;
            }
            set
            {
                if (value != SummaryPosition)
                {
                    // Header is the default position and is stored as null, the same pattern as
                    // SummaryType.
                    if (value != SummaryItemPosition.Header)
                    {
                        this.ViewState["SummaryPosition"] = value;
                    }
                    else
                    {
                        this.ViewState["SummaryPosition"] = null;
                    }
                    this.Changed();
                }
            }
        }

        [Description("字段名称"), DefaultValue(""), TypeConverter(@"WebCtrl.UI.DataGrid.CustomDataGrid.Design.ComponentEntityDataFieldConverter")]
        public string FieldName
        {
            get
            {
                object obj1 = this.ViewState["FieldName"];
                if (obj1 == null)
                {
                    return "";
                }
                return (string)obj1;
            }
            set
            {
                // Unlike DisplayFormat, a null value is ignored entirely; "" clears the stored
                // name by writing null.
                if ((value != FieldName) && (value != null))
                {
                    this.ViewState["FieldName"] = ((value != "") ? value : null);
                    this.Changed();
                }
            }
        }
        /// <summary>
        /// FieldName wins when non-empty; otherwise the target column's DataField is used, and ""
        /// when there is no column either.
        /// </summary>
        internal string ExtFieldName
        {
            get
            {
                if ((FieldName != null) && (FieldName != ""))
                {
                    return FieldName;
                }
                if (showInColumn != null)
                {
                    return (showInColumn.DataField);
                }
                return "";
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SummaryItemCollection Owner
        {
            get
            {
                return owner;
            }
        }

        /// <summary>
        /// Starts true and is reassigned only by CheckValid, and there only for Sum and Average.
        /// </summary>
        private bool valid = true;
        /// <summary>
        /// Tracking starts before any property is set, so every later write is marked dirty in the
        /// StateBag and included in SaveViewState.
        /// </summary>
        public SummaryItem()
        {
            this.stateBag = new StateBag();
            TrackViewState();
            this.columnHandle = -1;
        }

        /// <summary>
        /// Properties are set only for non-default arguments so defaults stay out of the StateBag;
        /// Changed() has no effect yet because no owner is set. A null fieldName reaches the
        /// FieldName setter and is ignored there.
        /// </summary>
        internal SummaryItem(SummaryItemType summaryType, string fieldName, BoundColumn showInColumn, string displayFormat)
        {
            this.stateBag = new StateBag();
            TrackViewState();
            this.showInColumn = showInColumn;
            if (summaryType != SummaryItemType.None)
            {
                SummaryType = summaryType;
            }
            if (fieldName != "")
            {
                FieldName = fieldName;
            }
            if (displayFormat != "")
            {
                DisplayFormat = displayFormat;
            }
        }

        /// <summary>
        /// Leaves columnHandle at the int default of 0, unlike the parameterless constructor, and
        /// sets no target column.
        /// </summary>
        public SummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat)
        {
            this.stateBag = new StateBag();
            TrackViewState();
            if (summaryType != SummaryItemType.None)
            {
                SummaryType = summaryType;
            }
            if (fieldName != "")
            {
                FieldName = fieldName;
            }
            if (displayFormat != "")
            {
                DisplayFormat = displayFormat;
            }
        }

        /// <summary>
        /// Copies through the setters, so each differing value fires Changed(); columnHandle and
        /// showInColumn are copied as fields without notification, and SummaryPosition is left as
        /// it is. A null source does nothing.
        /// </summary>
        public virtual void Assign(SummaryItem source)
        {
            if (source != null)
            {
                this.TrackViewState();
                this.SummaryType = source.SummaryType;
                this.DisplayFormat = source.DisplayFormat;
                this.FieldName = source.FieldName;
                this.columnHandle = source.columnHandle;
                this.showInColumn = source.showInColumn;
            }
        }

        /// <summary>
        /// With an empty DisplayFormat the pattern comes from the summary type: fullForm true gives
        /// the type's labelled pattern around {0}, fullForm false gives plain "{0}". A malformed
        /// DisplayFormat makes string.Format throw FormatException.
        /// </summary>
        internal string GetDisplayText(object value, bool fullForm)
        {
            string str = this.DisplayFormat;
            if (str == "")
            {
                str = GetDisplayFormatByType(this.SummaryType, fullForm);
            }
            return string.Format(str, value);
        }

        /// <summary>
        /// None and any unlisted type leave text2 as "", so the full form then renders as an empty
        /// string; the short form ignores the type and always yields "{0}".
        /// </summary>
        internal string GetDisplayFormatByType(SummaryItemType itemType, bool fullForm)
        {
            string text1 = "{0}";
            string text2 = "";
            switch (itemType)
            {
                case SummaryItemType.Average:
                    text2 = "(平均数={0})";
                    break;

                case SummaryItemType.Sum:
                    text2 = "(合计={0})";
                    break;

                case SummaryItemType.Count:
                    text2 = "(条数={0})";
                    break;

                case SummaryItemType.Min:
                    text2 = "(最小值={0})";
                    break;

                case SummaryItemType.Max:
                    text2 = "(最大值={0})";
                    break;

                case SummaryItemType.Custom:
                    text2 = "(Custom={0})";
                    break;
            }
            if (fullForm)
            {
                return text2;
            }
            return text1;
        }


        internal int ColumnHandle
        {
            get
            {
                return columnHandle;
            }
        }

        internal bool Valid
        {
            get
            {
                return valid;
            }
        }

        /// <summary>
        /// Inside a collection, ItemChanged recounts active items and notifies the grid unless the
        /// collection is inside BeginUpdate/EndUpdate; items without an owner change silently.
        /// </summary>
        protected void Changed()
        {
            if (Owner != null)
            {
                Owner.ItemChanged();
            }
        }

        /// <summary>
        /// The collection calls this with itself on add and with null on removal or Clear; it does
        /// not raise Changed().
        /// </summary>
        internal void SetOwner(SummaryItemCollection owner)
        {
            this.owner = owner;
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal BoundColumn ShowInColumn
        {
            get
            {
                return showInColumn;
            }
            set
            {
                if (ShowInColumn != value)
                {
                    showInColumn = value;
                    Changed();
                }
            }
        }

        /// <summary>
        /// Requires an owner whose grid is set, since it looks the effective field up in that
        /// grid's DataController; an unknown field throws HttpException. Only Sum and Average
        /// reassign valid, to whether the field's type converter can convert to double; other types
        /// return the previous result.
        /// </summary>
        internal bool CheckValid()
        {
            string text1 = ExtFieldName;
            DataControllerColumn column1 = owner.Owner.DataController.Columns[text1];
            if (column1 == null)
            {
                throw new HttpException(string.Format("在数据源中没有找到字段或属性 '{0}'。", text1));
            }
            Type type1 = column1.DataType;
            switch (SummaryType)
            {
                case SummaryItemType.Sum:
                case SummaryItemType.Average:
                    valid = TypeDescriptor.GetConverter(type1).CanConvertTo(typeof(double));
                    break;
            }
            return valid;
        }

        /// <summary>
        /// null and DBNull count as 0, so they add nothing to a Sum or Average total.
        /// </summary>
        private double ConvertToDouble(object value)
        {
            if ((value == null) || (value.GetType() == typeof(DBNull)))
            {
                return 0;
            }
            return (double)TypeDescriptor.GetConverter(value).ConvertTo(value, typeof(double));
        }

        /// <summary>
        /// The running result goes in as summaryValue and the return is the new running result. Sum
        /// and Average start from null and accumulate doubles: rows 2, null, 5 give 2.0, then 2.0,
        /// then 7.0.
        /// </summary>
        internal object ProcessValue(object summaryValue, object rowValue, bool firstRowValue)
        {
            switch (this.SummaryType)
            {
                case SummaryItemType.Sum:
                case SummaryItemType.Average:
                    if (summaryValue == null)
                    {
                        return this.ConvertToDouble(rowValue);
                    }
                    return ((double)summaryValue + this.ConvertToDouble(rowValue));

                // Count keeps nothing per row; CompleteSummary returns the count it is given.
                case SummaryItemType.Count:
                    return null;

                // On the first row the row value becomes the starting value, with DBNull turned
                // into null; later null or DBNull rows keep the running value, and a null running
                // value is replaced by the row. Ties return the row value.
                case SummaryItemType.Min:
                    if (!firstRowValue)
                    {
                        if ((rowValue == null) || (rowValue.GetType() == typeof(DBNull)))
                        {
                            return summaryValue;
                        }
                        if (summaryValue == null)
                        {
                            return rowValue;
                        }
                        if (Comparer.Default.Compare(summaryValue, rowValue) >= 0)
                        {
                            return rowValue;
                        }
                        return summaryValue;
                    }
                    firstRowValue = false;
                    if ((rowValue != null) && (rowValue.GetType() == typeof(DBNull)))
                    {
                        rowValue = null;
                    }
                    return rowValue;

                // Max ignores firstRowValue: null or DBNull rows keep the running value and the
                // first non-null row becomes it. Comparer.Default throws ArgumentException when
                // the two values cannot be compared, for example an int against a double.
                case SummaryItemType.Max:
                    if ((rowValue == null) || (rowValue.GetType() == typeof(DBNull)))
                    {
                        return summaryValue;
                    }
                    if (summaryValue == null)
                    {
                        return rowValue;
                    }
                    if (Comparer.Default.Compare(summaryValue, rowValue) <= 0)
                    {
                        return rowValue;
                    }
                    return summaryValue;

                // Custom passes the running value through unchanged.
                case SummaryItemType.Custom:
                    return summaryValue;
            }
            return null;
        }

        /// <summary>
        /// Average divides the accumulated total by summaryCount, so 7.0 over 3 rows gives 2.333…;
        /// a count of 0 yields infinity or NaN under double division rather than an exception.
        /// Count returns summaryCount boxed as int.
        /// </summary>
        internal object CompleteSummary(object summaryValue, int summaryCount)
        {
            switch (SummaryType)
            {
                case SummaryItemType.Average:
                    if (summaryValue != null)
                    {
                        return ((double)summaryValue / ((double)summaryCount));
                    }
                    break;

                case SummaryItemType.Count:
                    return summaryCount;
            }
            return summaryValue;
        }

        /// <summary>
        /// The explicit IStateManager members forward to the protected virtual ones so subclasses
        /// can override state handling.
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return this.IsTrackingViewState;
            }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            this.LoadViewState(savedState);
        }

        object IStateManager.SaveViewState()
        {
            return this.SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            this.TrackViewState();
        }

        protected bool IsTrackingViewState
        {
            get
            {
                return this.marked;
            }
        }

        /// <summary>
        /// Restoring the bag bypasses the DisplayFormat setter, so the cached prefix and suffix are
        /// rebuilt here before Changed() informs the owner; a null state changes nothing and raises
        /// nothing.
        /// </summary>
        protected virtual void LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                ((IStateManager)ViewState).LoadViewState(savedState);
                this.SplitDisplayFormat(DisplayFormat);
                Changed();
            }
        }

        protected virtual object SaveViewState()
        {
            return ((IStateManager)ViewState).SaveViewState();
        }

        /// <summary>
        /// Marks tracking on both the item and its StateBag; values set from then on are marked
        /// dirty and included in SaveViewState.
        /// </summary>
        protected virtual void TrackViewState()
        {
            this.marked = true;
            ((IStateManager)ViewState).TrackViewState();
        }
    }
}
