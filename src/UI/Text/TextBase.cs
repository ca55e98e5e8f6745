/*
 * Provides text boxes whose server value is kept free of thousands separators while the rendered
 * value shows them. NumTextBox strips separators and stray characters whenever Text is assigned or
 * posted back. At render time it swaps in a comma-grouped copy, writes the markup, then restores
 * the plain value. Render also registers client scripts and prepends onblur, onkeyup and onpaste
 * handlers through TextBase.vAddAttributeValue, so the inserted code runs before any handler
 * already on the attribute.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
namespace WebCtrl.UI.Text
{
    /// <summary>
    /// TextBase 文本输入控件。
    /// </summary>
    [DefaultProperty("Text"),
    ToolboxData("<{0}:TextBase runat=server></{0}:TextBase>")]
    public class TextBase : System.Web.UI.WebControls.TextBox
    {

        /// <summary>
        /// Prepends with no separator: an existing onblur "f()" plus "g();" becomes "g();f()".
        /// </summary>
        public void vAddAttributeValue(HtmlTextWriter writer, TextBase txtBase, string sAttName, string sAttValue)
        {
            if (txtBase.Attributes[sAttName] == null)
                txtBase.Attributes.Add(sAttName, sAttValue);
            else
                txtBase.Attributes[sAttName] = sAttValue + txtBase.Attributes[sAttName];
        }
    }

    /// <summary>
    /// 数字文本文本输入控件。
    /// </summary>
    [DefaultProperty("Text"),
    ToolboxData("<{0}:NumTextBox runat=server></{0}:NumTextBox>")]
    public class NumTextBox : TextBase, IPostBackDataHandler
    {

        /// <summary>
        /// These settings live in plain fields, not view state, so a value set in code applies only
        /// to the request that set it.
        /// </summary>
        private bool _bIsDivideOfThousand = true;

        [Bindable(true),
        DefaultValue(true),
        DescriptionAttribute("是否需要千分位。"),
        CategoryAttribute("Data")]
        public bool IsDivideOfThousand
        {
            get
            {
                return _bIsDivideOfThousand;
            }
            set
            {
                _bIsDivideOfThousand = value;
            }
        }

        private enuTextType _enutxtType = enuTextType.Decimal;

        [Bindable(true),
        DefaultValue(enuTextType.Decimal),
        CategoryAttribute("Data"),
        DescriptionAttribute("文本框类型。")]
        public enuTextType TextType
        {
            get
            {
                return _enutxtType;
            }
            set
            {
                _enutxtType = value;
            }
        }

        /// <summary>
        /// When EnabledDigit is true, Digit is written straight into the onblur call
        /// WebCtrl_CutTextDigit(this,Digit).
        /// </summary>
        private int _iDigit = 2;

        [Bindable(true),
        DefaultValue(2),
        CategoryAttribute("Data"),
        DescriptionAttribute("小数位数。")]
        public int Digit
        {
            get
            {
                return _iDigit;
            }
            set
            {
                _iDigit = value;
            }
        }

        private bool _bEnabledDigit = true;

        [Bindable(true),
        DefaultValue(true),
        CategoryAttribute("Data"),
        DescriptionAttribute("是否激活小数位数。")]
        public bool EnabledDigit
        {
            get
            {
                return _bEnabledDigit;
            }
            set
            {
                _bEnabledDigit = value;
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Every assignment is stripped, so "1,234.50" is stored as "1234.50"; null
                // bypasses stripping, since the regex replace would throw on a null input.
                base.Text = value == null ? null : sGetNoDividOfThousand(value);
            }
        }

        /// <summary>
        /// Works on the stripped copy but tests the argument as given, and returns the argument
        /// unchanged if it fails bIsNum. For "1234567.891", the integer part becomes "1234,567" and
        /// then "1,234,567", and the rejoined result is "1,234,567.891".
        /// </summary>
        public string sGetDividOfThousand(string sNum)
        {
            string sValue = sNum;
            sValue = this.sGetNoDividOfThousand(sNum);
            if (bIsNum(sNum))
            {
                string[] sVal = sValue.Split('.');
                // The leading run is greedy, so each pass puts one comma before the last three
                // digits of the run; passes repeat until no four digits stand together.
                Regex reg = new Regex("(-?\\d+)(\\d{3})");
                for (int i = 0; i < sVal.Length; i++)
                {
                    sVal[i] += "";
                    if (i == 0)
                    {
                        while (reg.IsMatch(sVal[i]))
                        {
                            sVal[i] = reg.Replace(sVal[i], "$1,$2");
                        }
                    }
                }
                // Rejoining with "." and trimming the final point restores the single decimal
                // point, or none when there was no fraction.
                sValue = "";
                for (int i = 0; i < sVal.Length; i++)
                {
                    sValue += sVal[i] + ".";
                }
                if (sValue.EndsWith("."))
                {
                    sValue = sValue.Substring(0, sValue.Length - 1);
                }
                return sValue;
            }
            else
            {
                return sNum;
            }
        }

        public bool bIsNum(string sNum)
        {
            bool bIsNum = false;
            // Accepts the empty string, or an optional sign, digits, an optional point and more
            // digits, with that group repeatable around whitespace; "+5" and "3." pass, while ".5"
            // and "1,000" fail.
            Regex regex = new Regex(@"^((\s*(-|\+)?\d+\.?\d*\s*)*)$");
            bIsNum = regex.IsMatch(sNum, 0);
            return bIsNum;
        }

        /// <summary>
        /// First drops every character other than digits, "." and "-"; then keeps only the first
        /// point and removes a trailing one; then drops every minus sign except one at the very
        /// start. For "-1-2.3.4" this gives "-1-2.34" and then "-12.34"; "12." becomes "12", a "+"
        /// sign is removed, and "" stays "".
        /// </summary>
        public string sGetNoDividOfThousand(string sNum)
        {
            string sValue = sNum;
            Regex r = null;
            //去掉非数字,".","-"               
            r = new Regex(@"[^0-9\.\-]");
            sValue = r.Replace(sValue, "");

            //去掉多余的"."
            string sValue1 = "";
            string[] sVal = sValue.Split('.');
            for (int i = 0; i < sVal.Length; i++)
            {
                if (i == 0)
                {
                    sValue1 += sVal[i] + ".";
                }
                else
                {
                    sValue1 += sVal[i];
                }
            }
            //去掉最后的"."
            if (sValue1.Length > 0)
            {
                if (sValue1.EndsWith("."))
                {
                    sValue1 = sValue1.Substring(0, sValue1.Length - 1);
                }
            }
            sValue = sValue1;
            r = new Regex(@"\-");
            //去掉多余的"-"
            if (sValue.Length > 0)
            {
                if (sValue.StartsWith("-"))
                {
                    sValue = "-" + r.Replace(sValue, "");
                }
                else
                {
                    sValue = r.Replace(sValue, "");
                }

            }


            return sValue;
        }

        #region IPostBackDataHandler 成员

        /// <summary>
        /// Because NumTextBox lists IPostBackDataHandler itself, the page calls these public
        /// methods rather than the ones inherited from TextBox.
        /// </summary>
        public virtual void RaisePostDataChangedEvent()
        {
            OnTextChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The posted value is stripped of separators before it is stored. Returns true when the
        /// stored value changed, so RaisePostDataChangedEvent raises TextChanged.
        /// </summary>
        public virtual bool LoadPostData(string postDataKey,
                      NameValueCollection postCollection)
        {
            // Reads the post under UniqueID rather than postDataKey; a missing entry leaves Text
            // untouched and reports no change.
            string value = postCollection[this.UniqueID] as string;
            if (value != null)
            {
                string sOld = this.Text;
                // The comparison uses the stripped value, so posting "1,234" over a stored "1234"
                // reports no change.
                this.Text = sGetNoDividOfThousand(value);
                return !String.Equals(sOld, this.Text);
            }
            return false;
        }
        #endregion
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Script blocks are registered on every render; Digit is added only when EnabledDigit
            // is set, and Number only when TextType is Decimal.
            ToolUtils.RegisterScritp(this.Page, "WebCtrlCommon", writer, "JSFile.JSCommon");
            ToolUtils.RegisterScritp(this.Page, "DivideOfThousand", writer, "JSFile.JSCommon");
            ToolUtils.RegisterScritp(this.Page, "Text", writer, "JSFile.JSText");
            if (EnabledDigit)
            {
                ToolUtils.RegisterScritp(this.Page, "Digit", writer, "JSFile.JSCommon");
            }
            if (this.TextType == enuTextType.Decimal)
            {
                ToolUtils.RegisterScritp(this.Page, "Number", writer, "JSFile.JSCommon");
            }
            ToolUtils.RegisterScritp(this.Page, "WebCtrlEvent", writer, "JSFile.JSCommon");

            // Handlers are added only when the box is enabled and editable; otherwise only the
            // formatted value is rendered.
            if (this.Enabled && !this.ReadOnly)
            {
                if (IsDivideOfThousand)
                    vAddAttributeValue(writer, this, "onblur", "this.value = WebCtrl_DivideOfThousand(this.value );");
                else
                    vAddAttributeValue(writer, this, "onblur", "this.value = WebCtrl_NoDivideOfThousand(this.value );");
                if (EnabledDigit)
                {
                    // Prepended after the formatting handler, so in the browser it runs first.
                    // With Digit 2 and separators on, onblur reads
                    // WebCtrl_CutTextDigit(this,2);this.value =
                    // WebCtrl_DivideOfThousand(this.value ); followed by any handler the page had
                    // set.
                    vAddAttributeValue(writer, this, "onblur", "WebCtrl_CutTextDigit(this," + Digit + ");");
                }
                vAddAttributeValue(writer, this, "style", "ime-mode:disabled;");

                // Any onchange script is moved onto onkeyup, joined with ";" after existing
                // onkeyup script, and the onchange attribute is removed. The keyup handlers below
                // are then prepended, so in the Decimal case with separators on, onchange "f()"
                // ends up as onkeyup "DOfTChange(this);f()".
                if (this.Attributes["onchange"] != null)
                {
                    if (this.Attributes["onkeyup"] == null)
                    {
                        this.Attributes.Add("onkeyup", this.Attributes["onchange"]);
                    }
                    else
                    {
                        this.Attributes["onkeyup"] = this.Attributes["onkeyup"] + ";" + this.Attributes["onchange"];
                    }
                    this.Attributes.Remove("onchange");
                }
                switch (TextType)
                {
                    case enuTextType.Decimal:
                        if (IsDivideOfThousand)
                        {
                            vAddAttributeValue(writer, this, "onpaste", "DOfTPaste(this)");
                            vAddAttributeValue(writer, this, "onkeyup", "DOfTChange(this);");
                        }
                        else
                        {
                            vAddAttributeValue(writer, this, "onpaste", "NotDOfPaste(this)");
                            vAddAttributeValue(writer, this, "onkeyup", "NotDOfTChange(this);");
                        }
                        break;
                    case enuTextType.Integer:
                        // The bool is lowered to "true" or "false" so it reads as a script
                        // literal, as in NumOfTChange(this,true );. TextType values other than
                        // Decimal and Integer, if any, get no onpaste or onkeyup handler.
                        vAddAttributeValue(writer, this, "onpaste", "NumOfTPaste(this, " + IsDivideOfThousand.ToString().ToLower() + " )");
                        vAddAttributeValue(writer, this, "onkeyup", "NumOfTChange(this," + IsDivideOfThousand.ToString().ToLower() + " );");
                        break;
                }


            }
            // base.Text is set directly because the Text setter would strip the commas again; the
            // plain value is restored after rendering, so the grouped form exists only in the
            // markup.
            string sText = this.Text;
            if (IsDivideOfThousand)
                base.Text = this.sGetDividOfThousand(base.Text);

            base.Render(writer);

            base.Text = sText;
        }



    }
}
