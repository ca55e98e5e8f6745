/*
 * Container of public fields for one tree node's values, position, counts and colours, with
 * strings starting empty and both counters at zero.
 */
using System.Web;

namespace WebCtrl
{
    /// <summary>
    /// TreeNodeDetail 的摘要说明。
    /// </summary>
    public class TreeNodeDetail
    {
        public string Value = "";
        public string Text = "";
        public string ParentValue = "";
        public string ID = "";
        public string layer = "";
        public int Number = 0;
        public int CheckedNumber = 0;
        public string Name = "";
        public string OldBgColor = "";
        public string Color = "";
        public string BgColor = "";
    }
}
