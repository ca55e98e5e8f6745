/*
 * Holds the display captions for the grid's navigation, row-editing, paging and search buttons as
 * string properties kept in the ViewState inherited from SerialPropertyHolder. Each getter reads
 * its own view-state key and returns a built-in literal when nothing is stored there. Each setter
 * stores null instead of a value equal to that literal and then calls the inherited Changed(), so
 * only customised captions are kept as strings. The single constructor is internal and hands the
 * owning ASPxGrid to the base holder.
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
    public class ButtonTitles : SerialPropertyHolder
    {
        /// <summary>
        /// DefaultValue equals the getter's fallback, so property grids show the fallback as
        /// unmodified and designer serialization can skip it; NotifyParentProperty(true) marks the
        /// parent grid property as changed in the designer whenever this caption is edited.
        /// </summary>
        [NotifyParentProperty(true), Bindable(true), DefaultValue("第一行")]
        public string TitleFirstRow
        {
            get
            {
                // Every caption reads from its own key in the inherited ViewState; the getter and
                // setter of one property must use the same key string, or a caption that was set
                // is never read back.
                object obj1 = base.ViewState["TitleFirstRow"];
                if (obj1 == null)
                {
                    return "第一行";
                }
                // The cast assumes only strings are stored under this key; any other object found
                // here would throw InvalidCastException.
                return (string)obj1;
            }
            set
            {
                // Assigning the fallback text or null both store null, so the getter returns the
                // fallback again; an empty string is stored as is and produces an empty caption.
                base.ViewState["TitleFirstRow"] = ((value != "第一行") ? value : null);
                // Runs on every assignment, even when the caption is unchanged, because the setter
                // never compares with the current value.
                this.Changed();
            }
        }

        /// <summary>
        /// The property grid's Reset command assigns the DefaultValue text, which the setter turns
        /// into null, returning the caption to its fallback.
        /// </summary>
        [NotifyParentProperty(true), Bindable(true), DefaultValue("前一页")]
        public string TitlePreviousPage
        {
            get
            {
                // The key is an abbreviation rather than the property name, so searching for the
                // property name will not find where its state is stored.
                object obj1 = base.ViewState["TitlePrevPg"];
                if (obj1 == null)
                {
                    return "前一页";
                }
                return (string)obj1;
            }
            set
            {
                // The comparison is ordinal string equality, so a title that differs from the
                // fallback only in case or surrounding spaces is kept as a custom value.
                base.ViewState["TitlePrevPg"] = ((value != "前一页") ? value : null);
                this.Changed();
            }
        }

        [Bindable(true), NotifyParentProperty(true), DefaultValue("前一行")]
        public string TitlePreviousRow
        {
            get
            {
                // Keys must stay distinct within this holder; two properties sharing one key would
                // overwrite each other's caption.
                object obj1 = base.ViewState["TitlePrevRow"];
                if (obj1 == null)
                {
                    return "前一行";
                }
                return (string)obj1;
            }
            set
            {
                // Example: assigning a custom title stores that string; assigning the fallback
                // literal afterwards stores null, and the getter returns the literal again.
                base.ViewState["TitlePrevRow"] = ((value != "前一行") ? value : null);
                this.Changed();
            }
        }

        /// <summary>
        /// Bindable(true) only marks the caption as a suitable data-binding target for designers;
        /// it binds nothing at run time.
        /// </summary>
        [NotifyParentProperty(true), Bindable(true), DefaultValue("改变页码")]
        public string TitleChangePageSize
        {
            get
            {
                object obj1 = base.ViewState["TitleChPgSz"];
                if (obj1 == null)
                {
                    return "改变页码";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleChPgSz"] = ((value != "改变页码") ? value : null);
                this.Changed();
            }
        }

        [Bindable(true), DefaultValue("页码"), NotifyParentProperty(true)]
        public string TitleChangePageSizeEdit
        {
            get
            {
                // The getter never returns null: an absent entry and a stored null both yield the
                // fallback literal.
                object obj1 = base.ViewState["TitlePgSzEdit"];
                if (obj1 == null)
                {
                    return "页码";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitlePgSzEdit"] = ((value != "页码") ? value : null);
                this.Changed();
            }
        }

        [NotifyParentProperty(true), Bindable(true), DefaultValue("下一行")]
        public string TitleNextRow
        {
            get
            {
                object obj1 = base.ViewState["TitleNextRow"];
                if (obj1 == null)
                {
                    return "下一行";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleNextRow"] = ((value != "下一行") ? value : null);
                this.Changed();
            }
        }

        [DefaultValue("下一页"), NotifyParentProperty(true), Bindable(true)]
        public string TitleNextPage
        {
            get
            {
                object obj1 = base.ViewState["TitleNextPg"];
                if (obj1 == null)
                {
                    return "下一页";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleNextPg"] = ((value != "下一页") ? value : null);
                this.Changed();
            }
        }

        [DefaultValue("最后一行"), NotifyParentProperty(true), Bindable(true)]
        public string TitleLastRow
        {
            get
            {
                object obj1 = base.ViewState["TitleLastRow"];
                if (obj1 == null)
                {
                    return "最后一行";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleLastRow"] = ((value != "最后一行") ? value : null);
                this.Changed();
            }
        }

        [Bindable(true), NotifyParentProperty(true), DefaultValue("插入一行")]
        public string TitleInsertRow
        {
            get
            {
                // The key "TitleInsRow" differs from the property name; renaming the property
                // keeps its stored value reachable, but editing this string in only one accessor
                // would not.
                object obj1 = base.ViewState["TitleInsRow"];
                if (obj1 == null)
                {
                    return "插入一行";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleInsRow"] = ((value != "插入一行") ? value : null);
                this.Changed();
            }
        }

        [Bindable(true), NotifyParentProperty(true), DefaultValue("增加一行")]
        public string TitleAppendRow
        {
            get
            {
                object obj1 = base.ViewState["TitleAppRow"];
                if (obj1 == null)
                {
                    return "增加一行";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleAppRow"] = ((value != "增加一行") ? value : null);
                this.Changed();
            }
        }

        [Bindable(true), DefaultValue("修改一行"), NotifyParentProperty(true)]
        public string TitleEditRow
        {
            get
            {
                object obj1 = base.ViewState["TitleEditRow"];
                if (obj1 == null)
                {
                    return "修改一行";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleEditRow"] = ((value != "修改一行") ? value : null);
                this.Changed();
            }
        }

        [NotifyParentProperty(true), Bindable(true), DefaultValue("删除一行")]
        public string TitleDeleteRow
        {
            get
            {
                object obj1 = base.ViewState["TitleDelRow"];
                if (obj1 == null)
                {
                    return "删除一行";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleDelRow"] = ((value != "删除一行") ? value : null);
                this.Changed();
            }
        }

        [NotifyParentProperty(true), Bindable(true), DefaultValue("刷新")]
        public string TitleRefresh
        {
            get
            {
                // Here the key happens to equal the property name; nothing requires that, only
                // that getter and setter agree.
                object obj1 = base.ViewState["TitleRefresh"];
                if (obj1 == null)
                {
                    return "刷新";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleRefresh"] = ((value != "刷新") ? value : null);
                this.Changed();
            }
        }

        [DefaultValue("保存变动"), NotifyParentProperty(true), Bindable(true)]
        public string TitleSaveChanges
        {
            get
            {
                object obj1 = base.ViewState["TitleSaveChng"];
                if (obj1 == null)
                {
                    return "保存变动";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleSaveChng"] = ((value != "保存变动") ? value : null);
                this.Changed();
            }
        }

        [Bindable(true), NotifyParentProperty(true), DefaultValue("放弃变动")]
        public string TitleCancelChanges
        {
            get
            {
                object obj1 = base.ViewState["TitleCancChng"];
                if (obj1 == null)
                {
                    return "放弃变动";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleCancChng"] = ((value != "放弃变动") ? value : null);
                this.Changed();
            }
        }

        [Bindable(true), NotifyParentProperty(true), DefaultValue("页")]
        public string TitlePageIndex
        {
            get
            {
                object obj1 = base.ViewState["TitlePgInd"];
                if (obj1 == null)
                {
                    return "页";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitlePgInd"] = ((value != "页") ? value : null);
                this.Changed();
            }
        }

        [DefaultValue("转到"), Bindable(true), NotifyParentProperty(true)]
        public string TitleGoToPage
        {
            get
            {
                object obj1 = base.ViewState["TitleGoToPg"];
                if (obj1 == null)
                {
                    return "转到";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleGoToPg"] = ((value != "转到") ? value : null);
                this.Changed();
            }
        }

        [NotifyParentProperty(true), Bindable(true), DefaultValue("页索引")]
        public string TitleGoToPageEdit
        {
            get
            {
                object obj1 = base.ViewState["TitleGoToPgEdit"];
                if (obj1 == null)
                {
                    return "页索引";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleGoToPgEdit"] = ((value != "页索引") ? value : null);
                this.Changed();
            }
        }

        /// <summary>
        /// The search box caption and the search button caption use separate keys, TitleSrchEd and
        /// TitleSearch, so each can be customised alone.
        /// </summary>
        [Bindable(true), DefaultValue("查询文本"), NotifyParentProperty(true)]
        public string TitleSearchEdit
        {
            get
            {
                object obj1 = base.ViewState["TitleSrchEd"];
                if (obj1 == null)
                {
                    return "查询文本";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleSrchEd"] = ((value != "查询文本") ? value : null);
                this.Changed();
            }
        }

        [Bindable(true), NotifyParentProperty(true), DefaultValue("开始查询")]
        public string TitleSearch
        {
            get
            {
                object obj1 = base.ViewState["TitleSearch"];
                if (obj1 == null)
                {
                    return "开始查询";
                }
                return (string)obj1;
            }
            set
            {
                base.ViewState["TitleSearch"] = ((value != "开始查询") ? value : null);
                this.Changed();
            }
        }

        /// <summary>
        /// The constructor is internal, so code outside this assembly cannot create a caption
        /// holder directly; the owner goes to SerialPropertyHolder.
        /// </summary>
        internal ButtonTitles(ASPxGrid owner) : base(owner)
        {
        }
    }
}
