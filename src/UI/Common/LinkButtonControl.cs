/*
 * Renders a text label that is either plain text or, when IsLink is set, a black anchor whose href
 * posts back to the parent control passed to the constructor, with PageIndex as the event
 * argument. Nothing is written when Text is empty.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.ComponentModel;

namespace WebCtrl.UI.Common
{
    public class LinkButtonControl : WebControl
    {
        /// <summary>
        /// The postback hyperlink names this control, not the link itself, as the event target.
        /// </summary>
        private Control ctrParent;
        private string strText = "";
        private bool bIsLink;
        private string nPageIndex;

        public LinkButtonControl(Control ParentControl)
        {
            ctrParent = ParentControl;
        }

        [Bindable(true), Description("控件显示文本"), DefaultValue(""), Category("New")]
        public string Text
        {
            get
            {
                return strText;
            }
            set
            {
                strText = value;
            }
        }

        [Category("New"), DefaultValue(false), Description("是否显示为超链接"), Bindable(true)]
        public bool IsLink
        {
            get
            {
                return bIsLink;
            }
            set
            {
                bIsLink = value;
            }
        }

        [Category("New"), Description("该控件绑定的页码索引"), DefaultValue(0), Bindable(true)]
        public string PageIndex
        {
            get
            {
                return nPageIndex;
            }
            set
            {
                nPageIndex = value;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (strText != "")
            {
                if (bIsLink)
                {
                    // Yields a javascript: URL that calls __doPostBack with the parent's UniqueID
                    // and PageIndex; for example, an index of "3" arrives as the event argument
                    // "3".
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.GetPostBackClientHyperlink(ctrParent, nPageIndex));
                    // The inline color overrides the anchor's default link color.
                    writer.AddStyleAttribute("color", "black");
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                    writer.Write(strText);
                    writer.RenderEndTag();
                }
                else
                {
                    writer.Write(strText);
                }
            }
        }
    }
}
