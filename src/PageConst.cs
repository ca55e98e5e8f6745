/*
 * Declares an enum of fixed numeric values named as colours for tree levels 0 to 5, hover,
 * selection and table heads. Levels 3, 4 and 5 share one value, and HoverNodeBgColor is zero.
 */
namespace WebCtrl
{
	/// <summary>
	/// PageConst 的摘要说明。
	/// </summary>
	internal class PageConst
	{
        public PageConst()
        {
        }

        public enum TreeViewColor
        {
            Level0NodeBgColor = 0x78F1FCF1,
            Level1NodeBgColor = 0x78D5F5FF,
            Level2NodeBgColor = 0x78ECEBFD,
            Level3NodeBgColor = 0x78CDF6E7,
            Level4NodeBgColor = 0x78CDF6E7,
            Level5NodeBgColor = 0x78CDF6E7,
            HoverNodeBgColor=0x00000000,
            SelectedNodeColor=0x78FFCC00,
            TableHeadColor = 0x78BED8FD,
            TableHeadColor2 = 0x78FBEFDB,
        };
	}
}
