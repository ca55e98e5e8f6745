/*
 * Holds the captions of the grid's status-bar sections as string properties in the ViewState
 * inherited from SerialPropertyHolder. Each getter returns the stored string under an abbreviated
 * key or a literal fallback when the entry is absent or null; each setter stores null for a value
 * equal to its comparison literal and then calls the inherited Changed(). The internal constructor
 * ties the holder to its owning ASPxGrid through the base.
 */
using System.Web.UI;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.Web;
using System.Windows.Forms.Design;
using System.Windows.Forms;
namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
    public class StatusBarSectionCaptions : SerialPropertyHolder
    {
        /// <summary>
        /// As on the button titles, DefaultValue drives the designer's reset and serialization
        /// decisions, and NotifyParentProperty propagates edits to the grid's property in the
        /// designer.
        /// </summary>
        [NotifyParentProperty(true), DefaultValue("状态"), Bindable(true)]
        public string StatusBarStatusSectionCaption
        {
            get
            {
                // The SB prefix and Cptn suffix recur in every key of this class; a new caption
                // needs a key no other property here already uses.
                object obj1 = base.ViewState["SBStatusCptn"];
                if (obj1 == null)
                {
                    return "状态";
                }
                return (string)obj1;
            }
            set
            {
                // Assigning the comparison text or null writes null, so the getter supplies its
                // literal again; an empty string is kept and shown as an empty caption.
                base.ViewState["SBStatusCptn"] = ((value != "状态") ? value : null);
                this.Changed();
            }
        }

        [NotifyParentProperty(true), Bindable(true), DefaultValue("当前页")]
        public string StatusBarPageIndexSectionCaption
        {
            get
            {
                object obj1 = base.ViewState["SBPgIndCptn"];
                if (obj1 == null)
                {
                    return "当前页";
                }
                return (string)obj1;
            }
            set
            {
                // Changed() runs after every write, including a write of the value already stored.
                base.ViewState["SBPgIndCptn"] = ((value != "当前页") ? value : null);
                this.Changed();
            }
        }

        [Bindable(true), NotifyParentProperty(true), DefaultValue("显示的数据")]
        public string StatusBarVisibleIntervalSectionCaption
        {
            get
            {
                object obj1 = base.ViewState["SBVisIntCptn"];
                if (obj1 == null)
                {
                    return "显示的数据";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["SBVisIntCptn"] = ((value != "显示的数据") ? value : null);
                this.Changed();
            }
        }

        [NotifyParentProperty(true), Bindable(true), DefaultValue("页数量")]
        public string StatusBarPageCountSectionCaption
        {
            get
            {
                // The cast assumes only strings are ever stored under this key.
                object obj1 = base.ViewState["SBPgCountCptn"];
                if (obj1 == null)
                {
                    return "页数量";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["SBPgCountCptn"] = ((value != "页数量") ? value : null);
                this.Changed();
            }
        }

        [Bindable(true), NotifyParentProperty(true), DefaultValue("总量")]
        public string StatusBarTotalVisibleSectionCaption
        {
            get
            {
                object obj1 = base.ViewState["SBTotalVisCptn"];
                if (obj1 == null)
                {
                    return "总的显示量";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["SBTotalVisCptn"] = ((value != "总量") ? value : null);
                this.Changed();
            }
        }

        [NotifyParentProperty(true), Bindable(true), DefaultValue("总行数")]
        public string StatusBarTotalRowsSectionCaption
        {
            get
            {
                object obj1 = base.ViewState["SBTotalRowsCptn"];
                if (obj1 == null)
                {
                    return "总行数";
                }
                return (string)obj1;
            }
            set
            {
                // Comparison is ordinal, so a caption differing from the literal only by case or
                // spacing is stored as custom text.
                base.ViewState["SBTotalRowsCptn"] = ((value != "总行数") ? value : null);
                this.Changed();
            }
        }

        [Bindable(true), DefaultValue("记录数"), NotifyParentProperty(true)]
        public string StatusBarRecordCountSectionCaption
        {
            get
            {
                object obj1 = base.ViewState["SBRecCountCptn"];
                if (obj1 == null)
                {
                    return "记录数";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["SBRecCountCptn"] = ((value != "记录数") ? value : null);
                this.Changed();
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can create the holder, always with an owning
        /// grid.
        /// </summary>
        internal StatusBarSectionCaptions(ASPxGrid owner) : base(owner)
        {
        }
    }
}
