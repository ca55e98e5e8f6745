/*
 * Base for row button columns, whose width and colours always come from the owning grid. Setters
 * ignore assigned values, and fixed defaults apply when no owner is set. Sorting changes are
 * ignored, and footer cells get only a spacer image on Netscape browsers.
 */
namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class RowBtnBaseColumn : Column
    {
        [DefaultValue(typeof(Unit), "15px")]
        public override Unit Width
        {
            get
            {
                // Without an owner there is no grid setting to read, so a fixed 15 pixel width is
                // returned.
                if (owner == null)
                    return Unit.Pixel(15); // need predictable default
                return owner.RowBtnWidth;
            }
            // Ignoring the value keeps the width tied to the grid's RowBtnWidth.
            set
            {
                // no-op, only allow published property
            }
        }

        public virtual Color BackColor
        {
            get
            {
                if (owner == null) return Color.FromKnownColor(KnownColor.Control); // need predictable default
                return owner.RowBtnBackColor;
            }
            set
            {
                // no-op, only allow published property
            }
        }

        public virtual Color HeaderBtnBackColor
        {
            get
            {
                if (owner == null) return Color.FromKnownColor(KnownColor.Control); // need predictable default
                return owner.HeaderStyle.BackColor;
            }
            set
            {
                // no-op, only allow published property
            }
        }

        internal RowBtnBaseColumn()
        {
        }

        public override void Assign(Column source)
        {
            base.Assign(source);
            // BackColor and HeaderBtnBackColor have no-op setters, so these assignments leave the
            // values tied to the grid.
            RowBtnBaseColumn rcsource = source as RowBtnBaseColumn;
            if (rcsource != null)
            {
                BackColor = rcsource.BackColor;
                HeaderBtnBackColor = rcsource.HeaderBtnBackColor;
            }
        }

        protected override void SetSortingOrder(SortingOrder newSortingOrder)
        {
            // no-op (bypass sort change during rendering of indicator control)
        }

        protected override void SetOwner(ASPxGrid owner)
        {
            base.SetOwner(owner);
        }

        protected override bool InitializeCell(TableCell cell, int columnIndex, ASPxGridItem item)
        {
			HtmlImage img;

			switch ( item.ItemType )
			{
                // Footer cells bypass base initialization. On Netscape 5 and Netscape 4 a 1x1
                // image keeps the empty cell from collapsing, and other browsers get an empty
                // cell.
                case ItemType.Footer:
					if (owner.Browser.browserType == BrowserType.Netscape5 || owner.Browser.browserType == BrowserType.Netscape4)
					{
						img = new HtmlImage();
						img.Src = owner.Img1x1;
						cell.Controls.Add(img);
					}
                    break;
                // All other item types use the base column's cell initialization.
                default:
                    base.InitializeCell(cell, columnIndex, item);
                    break;
            }

            return true;
        }

        protected virtual ITemplate GetRowBtnTemplate()
        {
            // The template comes from the grid, so all row button columns share it.
            return owner.RowBtnTemplate;
        }
    }
}
