/*
 * Builds a composite input for picking a value from a pop-up page: a one-row table with a visible
 * text box and a hidden value text box in one cell, and a "..." button in the other. Every public
 * property first calls EnsureChildControls, then reads or writes state held on a child. The text
 * boxes hold Text and Value, the button's HTML attributes hold the pop-up settings, and the table
 * cells hold the widths. At render time those attributes are folded into a PopSelect script call
 * on the button's onclick, which receives the client IDs of both text boxes so the script can fill
 * them. PopTextBoxDesigner supplies fixed HTML for the design surface.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebCtrl.UI.Text
{
    /// <summary>
    /// WebPopTextBox 的摘要说明。
    /// </summary>
    [DefaultPropertyAttribute("Text"),
    ValidationPropertyAttribute("Text"),
    ToolboxData("<{0}:PopTextBox runat=server></{0}:PopTextBox>"),
    ToolboxBitmapAttribute(typeof(TextBox)),
    Designer(typeof(PopTextBoxDesigner))]

    public class PopTextBox : WebControl
    {
        /// <summary>
        /// Hidden text box that carries the selected value alongside the displayed text; it is
        /// typed as WebControl and cast to TextBox wherever its Text is read or written.
        /// </summary>
        private WebControl txtValue;
        private Button btnPopSelect;
        private WebControl txtText;

        private Table tbl;

        /// <summary>
        /// TextBoxWidth and ButtonWidth set the widths of these two cells; the text box and button
        /// are created at 100% width, so each fills its cell.
        /// </summary>
        private TableCell tcText;
        private TableCell tcPopSelect;

        [Bindable(true),
        DefaultValue(""),
        Category("New"),
        Description("获取或设置Text文本框的文本")]
        public virtual string Text
        {
            get
            {
                EnsureChildControls();
                return ((TextBox)this.txtText).Text;
            }
            set
            {
                EnsureChildControls();
                ((TextBox)this.txtText).Text = value;

            }
        }

        [Bindable(true),
        DefaultValue(""),
        Category("New"),
        Description("获取或设置Value文本框的文本")]
        public virtual string Value
        {
            get
            {
                EnsureChildControls();
                return ((TextBox)this.txtValue).Text;
            }
            set
            {
                EnsureChildControls();
                ((TextBox)this.txtValue).Text = value;
            }
        }

        [Bindable(true),
        DefaultValue(""),
        Category("New"),
        Description("获取或设置弹出页面路径")]
        public virtual string Url
        {
            get
            {
                EnsureChildControls();
                // The attribute collection returns null for a missing key, so the getter maps that
                // to an empty string; PopWidth, PopHeight, onPopClose and PopPara follow the same
                // pattern.
                if (this.btnPopSelect.Attributes["Url"] != null)
                {
                    return this.btnPopSelect.Attributes["Url"];
                }
                else
                {
                    return "";
                }
            }
            set
            {
                EnsureChildControls();
                // Stored as an HTML attribute on the button, so the value is rendered in the
                // button's markup as well as being embedded in the onclick script by Render.
                this.btnPopSelect.Attributes["Url"] = value;
            }
        }

        [Bindable(true),
        DefaultValue(""),
        Category("New"),
        Description("获取或设置弹出页面宽度")]
        public virtual string PopWidth
        {
            get
            {
                EnsureChildControls();
                if (this.btnPopSelect.Attributes["PopWidth"] != null)
                {
                    return this.btnPopSelect.Attributes["PopWidth"];
                }
                else
                {
                    return "";
                }
            }
            set
            {
                EnsureChildControls();
                this.btnPopSelect.Attributes["PopWidth"] = value;
            }
        }

        [Bindable(true),
        DefaultValue(""),
        Category("New"),
        Description("获取或设置弹出页面高度")]
        public virtual string PopHeight
        {
            get
            {
                EnsureChildControls();
                if (this.btnPopSelect.Attributes["PopHeight"] != null)
                {
                    return this.btnPopSelect.Attributes["PopHeight"];
                }
                else
                {
                    return "";
                }
            }
            set
            {
                EnsureChildControls();
                this.btnPopSelect.Attributes["PopHeight"] = value;
            }
        }

        [Bindable(true),
        DefaultValue(""),
         Category("New"),
        Description("获取或设置弹出页面关闭后执行的脚本")]
        public virtual string onPopClose
        {
            get
            {
                EnsureChildControls();
                if (this.btnPopSelect.Attributes["onPopClose"] != null)
                {
                    return this.btnPopSelect.Attributes["onPopClose"];
                }
                else
                {
                    return "";
                }
            }
            set
            {
                EnsureChildControls();
                this.btnPopSelect.Attributes["onPopClose"] = value;
            }
        }
        [
        Bindable(true),
        DefaultValue(""),
        Category("New"),
        Description("获取或设置弹出页面传递参数")
        ]
        public virtual string PopPara
        {
            get
            {
                EnsureChildControls();
                if (this.btnPopSelect.Attributes["PopPara"] != null)
                {
                    return this.btnPopSelect.Attributes["PopPara"];
                }
                else
                {
                    return "";
                }
            }
            set
            {
                EnsureChildControls();
                // Unlike the other settings, PopPara is not copied into the script text; Render
                // passes the expression this.PopPara, which the browser evaluates on the button
                // element when it is clicked.
                this.btnPopSelect.Attributes["PopPara"] = value;
            }
        }

        [
        Bindable(true),
        DefaultValue(false),
        Category("New"),
        Description("获取或设置Text文本框只读属性")
        ]
        public virtual bool ReadOnly
        {
            get
            {
                EnsureChildControls();
                // Read-only is tracked only by whether the readonly attribute is present on the
                // text box; CreateChildControls adds it, so this reports true until it is set to
                // false.
                return this.txtText.Attributes["readonly"] != null;
            }
            set
            {
                EnsureChildControls();
                if (value)
                    this.txtText.Attributes["readonly"] = "readonly";
                else
                    this.txtText.Attributes.Remove("readonly");
            }
        }

        private Unit nTextBoxWidth = 125;

        [
        Bindable(true),
        DefaultValue(125),
        Category("New"),
        Description("获取或设置Text文本框宽度")
        ]
        public virtual Unit TextBoxWidth
        {
            get
            {
                EnsureChildControls();
                // Returns the width of the table cell, not of the text box, which always fills its
                // cell.
                return this.tcText.Width;
            }
            set
            {
                EnsureChildControls();
                this.tcText.Width = value;
            }
        }
        private Unit nButtonWidth = 25;

        [
        Bindable(true),
        DefaultValue(25),
        Category("New"),
        Description("获取或设置按钮宽度")
        ]
        public virtual Unit ButtonWidth
        {
            get
            {
                EnsureChildControls();
                return this.tcPopSelect.Width;
            }
            set
            {
                EnsureChildControls();
                this.tcPopSelect.Width = value;
            }
        }
        [
         Bindable(true),
        DefaultValue(true),
        Category("New"),
        Description("获取或设置按钮是否可用")
        ]
        public bool ButtonEnabled
        {
            get
            {
                EnsureChildControls();
                return btnPopSelect.Enabled;

            }
            set
            {
                EnsureChildControls();
                btnPopSelect.Enabled = value;
                // Disabling the button also makes the text box read-only; setting ButtonEnabled
                // back to true does not clear ReadOnly.
                if (!this.btnPopSelect.Enabled)
                {
                    ReadOnly = true;
                }
            }
        }


        [Bindable(true),
        DefaultValue(false),
        Category("New"),
        Description("获取或设置当用户输入格式错误时，是否弹出错误提示框")
        ]
        public virtual bool IsPrompt
        {
            get
            {
                // Kept in ViewState so it survives postbacks; an entry that was never set reads as
                // false.
                object value = ViewState["IsPrompt"];

                if (value == null)
                {
                    return false;
                }
                else
                {
                    return (bool)value;
                }
            }
            set
            {
                ViewState["IsPrompt"] = value;
            }
        }

        [Bindable(true),
        DefaultValue(""),
        Category("New"),
        Description("获取或设置该控件的宽度")
        ]
        public override Unit Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }

        public PopTextBox()
        {
            // Children are built here, not left to on-demand creation, because OnInit assigns
            // their IDs through the fields without calling EnsureChildControls and would otherwise
            // find them null.
            EnsureChildControls();

        }

        /// <summary>
        /// The order of the Add calls fixes the markup: the text cell comes before the button cell
        /// in the row, and the hidden value box follows the visible one inside the text cell.
        /// </summary>
        protected override void CreateChildControls()
        {
            txtText = new TextBox();
            txtText.Width = new Unit("100%");
            // The text box starts read-only, so typing is off until ReadOnly is set to false.
            txtText.Attributes["readonly"] = "readonly";

            this.txtValue = new TextBox();
            txtValue.Width = new Unit("0");
            // Hidden with display:none rather than Visible=false, so it is still rendered and
            // posted back, and the script can write to it by client ID.
            txtValue.Attributes["style"] = "display:none;";

            btnPopSelect = new Button();
            // With CausesValidation off, a click on the button does not run page validators.
            btnPopSelect.CausesValidation = false;
            btnPopSelect.Width = new Unit("100%");
            btnPopSelect.Text = "...";
            // Starting with an empty PopPara attribute means the button always renders one for the
            // onclick script's this.PopPara to refer to.
            btnPopSelect.Attributes["PopPara"] = "";
            tbl = new Table();
            tbl.Width = new Unit("100%");
            tbl.CellPadding = 0;
            tbl.CellSpacing = 0;
            TableRow tr = new TableRow();
            tcPopSelect = new TableCell();
            tcPopSelect.Controls.Add(btnPopSelect);
            tcText = new TableCell();
            tcText.Controls.Add(txtText);
            tcText.Controls.Add(txtValue);
            tr.Controls.Add(tcText);
            tr.Controls.Add(tcPopSelect);
            tbl.Controls.Add(tr);
            Controls.Add(tbl);
        }

        protected override void OnInit(EventArgs e)
        {
            // Child IDs are derived from the control's ID: an ID of Dept gives Dept_Text,
            // Dept_Value and Dept_btnPopSelect, and the ClientIDs used in Render are built from
            // these.
            this.txtText.ID = this.ID + "_Text";
            this.txtValue.ID = this.ID + "_Value";
            this.btnPopSelect.ID = this.ID + "_btnPopSelect";

            base.OnInit(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            ToolUtils.SaveResource("JS", "JSFile.JSPopText", "PopSelect.js");
            ToolUtils.RegisterScritp(this.Page, "PopSelect", writer, "JSFile.JSText");
            // With Url Pick.aspx, client IDs P_Text and P_Value, PopWidth 400, and an empty
            // PopHeight and onPopClose, the handler becomes
            // PopSelect('Pick.aspx','P_Text','P_Value',this.PopPara,400,undefined,'');return
            // false; and the trailing return false keeps the submit button from posting the form.
            if (this.btnPopSelect.Enabled)
            {
                // PopWidth and PopHeight are written without quotes, so they must be script
                // numbers. If they are empty, undefined is passed in their place.
                // The other values are placed inside single quotes, so a quote in them ends
                // the string early.
                this.vAddAttributeValue(
                    writer,
                    btnPopSelect,
                    "onclick",
                     "PopSelect('" + this.Url + "','" + this.txtText.ClientID
                    + "','" + this.txtValue.ClientID + "',this.PopPara," + (this.PopWidth == "" ? "undefined" : this.PopWidth) + "," + (this.PopHeight == "" ? "undefined" : this.PopHeight) + ",'" + this.onPopClose + "');return false;");
            }
            else
            {
                // When the button is disabled, only return false; is written, so no pop-up call is
                // rendered.
                vAddAttributeValue(writer, btnPopSelect, "onclick", "return false;");
            }


            // base.Render writes the table and its children, including the onclick text added
            // above.
            base.Render(writer);
        }


        /// <summary>
        /// The new text is placed in front of any existing value with no separator, so the inserted
        /// handler runs before script already on the attribute: an existing onclick "a()" plus
        /// "b();" becomes "b();a()".
        /// </summary>
        public virtual void vAddAttributeValue(HtmlTextWriter writer, WebControl wbtBase, string sAttName, string sAttValue)
        {
            if (wbtBase.Attributes[sAttName] == null)
                wbtBase.Attributes.Add(sAttName, sAttValue);
            else
                wbtBase.Attributes[sAttName] = sAttValue + wbtBase.Attributes[sAttName];
        }

    }

    public class PopTextBoxDesigner : System.Web.UI.Design.ControlDesigner
    {
        /// <summary>
        /// The design surface shows a fixed text input and "..." button in a table, independent of
        /// the control's property values; any exception is turned into the designer's error HTML.
        /// </summary>
        public override string GetDesignTimeHtml()
        {
            try
            {
                string sHTML;
                sHTML = "<table cellpadding='0' cellspacing='0'><tr><td>";
                sHTML = sHTML + @"<input  type = 'text'  style = 'PADDING-RIGHT:1px;PADDING-LEFT:1px;FONT-SIZE:12px;PADDING-BOTTOM:1px;PADDING-TOP:1px;FONT-FAMILY:Verdana, Arial, Helvetica, sans-serif,;HEIGHT:18px;border:solid 1px #cccccc;'/>";

                sHTML = sHTML + "</td><td>";
                sHTML = sHTML + @"<input  type ='button'  value = '...' style = 'border-bottom-style:outset;border-right-style:outset;font-family:Arial; color:#000000; background-color:#DBDBDB;height:19px'/>";
                sHTML = sHTML + "</td></tr></table>";
                return sHTML;
            }
            catch (Exception ex)
            {
                return base.GetErrorDesignTimeHtml(ex);
            }


        }
    }
}
