/*
 * Builds the table cells that a grid places in its rows. Every cell keeps the grid that owns it
 * and the row item it sits in, and holds its height and width in fields set through internal
 * setters. Each subclass adds what its kind of cell carries: an image source, an expanded flag, a
 * row button, a bar button type, a page index, text, a status bar section, or a column and data
 * item. Command events raised inside a cell are raised again with the cell as source, so they
 * travel upward to the row item.
 */
#region using

using System;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

#endregion

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
    #region ASPxGridBaseCell
    public class ASPxGridBaseCell : TableCell, INamingContainer
    {
        /// <summary>
        /// Row item the cell belongs to; the RowID properties in subclasses read through it, so
        /// those throw if it is null.
        /// </summary>
        protected ASPxGridItem item;
        /// <summary>
        /// Kept in fields set by SetHeight and SetWidth; nothing here writes these values into the
        /// TableCell's own style properties.
        /// </summary>
        protected Unit height;
        protected Unit width;
        protected ASPxGrid owner;
        internal ASPxGridBaseCell(ASPxGrid owner, ASPxGridItem item)
        {
            this.owner = owner;
            this.item = item;
        }
        /// <summary>
        /// The setters are internal, so only code in this assembly can resize a cell after
        /// construction.
        /// </summary>
        internal void SetHeight(Unit value)
        {
            height = value;
        }
        internal void SetWidth(Unit value)
        {
            width = value;
        }
        /// <summary>
        /// A CommandEventArgs from a child control is raised again with this cell as source, and
        /// returning true ends the original bubbling, so parents see the cell as sender. Other
        /// events return false and keep bubbling with their original source.
        /// </summary>
        protected override bool OnBubbleEvent(object source, EventArgs e)
        {
            if (e is CommandEventArgs)
            {
                RaiseBubbleEvent(this, e);
                return true;
            }
            return false;
        }
    }
    #endregion

    #region ASPxGridBtnCell
    public class ASPxGridBtnCell : ASPxGridBaseCell
    {
        protected string imgSrc;
        /// <summary>
        /// Image source and both sizes are fixed here; afterwards only the internal setters can
        /// change the sizes.
        /// </summary>
        internal ASPxGridBtnCell(ASPxGrid owner, ASPxGridItem item, string imgSrc, Unit width, Unit height) : base(owner, item)
        {
            SetWidth(width);
            SetHeight(height);
            this.imgSrc = imgSrc;
        }
    }
    #endregion

    #region ASPxGridExpandBtnCell
    public class ASPxGridExpandBtnCell : ASPxGridBtnCell
    {
        /// <summary>
        /// Expanded state captured when the cell is built; it is a separate copy and does not
        /// follow later changes to the item's own flag.
        /// </summary>
        private bool expanded;
        internal ASPxGridExpandBtnCell(ASPxGrid owner, ASPxGridItem item, bool expanded, string imgSrc, Unit width, Unit height) : base(owner, item, imgSrc, width, height)
        {
            this.expanded = expanded;
        }
        public ASPxGrid Owner { get { return owner; } }
        public ASPxGridItem Item { get { return item; } }
        public string RowID { get { return item.RowID; } }
        public Unit Height { get { return height; } }
        public Unit Width { get { return width; } }
        public string ImgSrc { get { return imgSrc; } }
        public bool Expanded { get { return expanded; } }
    }
    #endregion

    #region ASPxGridRowBtnCell
    public class ASPxGridRowBtnCell : ASPxGridBtnCell
    {
        private RowButton rowButton;
        internal ASPxGridRowBtnCell(ASPxGrid owner, ASPxGridItem item, RowButton rowButton, string imgSrc, Unit width, Unit height) : base(owner, item, imgSrc, width, height)
        {
            this.rowButton = rowButton;
        }
        public ASPxGrid Owner { get { return owner; } }
        public ASPxGridItem Item { get { return item; } }
        public string RowID { get { return item.RowID; } }
        public Unit Height { get { return height; } }
        public Unit Width { get { return width; } }
        public string ImgSrc { get { return imgSrc; } }
        public RowButton RowButton { get { return rowButton; } }
    }
    #endregion

    #region ASPxGridBarBtnCell
    public class ASPxGridBarBtnCell : ASPxGridBtnCell
    {
        protected BarButtonType barButtonType;
        protected string text;
        /// <summary>
        /// Button type and text are fixed at construction and only read afterwards.
        /// </summary>
        internal ASPxGridBarBtnCell(ASPxGrid owner, ASPxGridItem item, BarButtonType barButtonType, string imgSrc, string text, Unit width, Unit height) : base(owner, item, imgSrc, width, height)
        {
            this.barButtonType = barButtonType;
            this.text = text;
        }
        public ASPxGrid Owner { get { return owner; } }
        public ASPxGridItem Item { get { return item; } }
        public Unit Height { get { return height; } }
        public Unit Width { get { return width; } }
        public string ImgSrc { get { return imgSrc; } }
        public string Text { get { return text; } }
        public BarButtonType BarButtonType { get { return barButtonType; } }
    }
    #endregion

    #region ASPxGridPageIndexBtnCell
    public class ASPxGridPageIndexBtnCell : ASPxGridBarBtnCell
    {
        private int index;
        /// <summary>
        /// Page index cells always use BarButtonType.PageIndexes with an empty image and empty
        /// text, so the index alone tells one such cell from another.
        /// </summary>
        internal ASPxGridPageIndexBtnCell(ASPxGrid owner, ASPxGridItem item, int index, Unit width, Unit height) : base(owner, item, BarButtonType.PageIndexes, "", "", width, height)
        {
            this.index = index;
        }
        public ASPxGrid Owner { get { return owner; } }
        public ASPxGridItem Item { get { return item; } }
        public Unit Height { get { return height; } }
        public Unit Width { get { return width; } }
        public int PageIndex { get { return index; } }
        public BarButtonType BarButtonType { get { return barButtonType; } }
    }
    #endregion

    #region ASPxGridTextCell
    public class ASPxGridTextCell : ASPxGridBaseCell
    {
        protected string text;
        /// <summary>
        /// Text is stored as given, with no null check; the Text getter can therefore return null.
        /// </summary>
        internal ASPxGridTextCell(ASPxGrid owner, ASPxGridItem item, string text, Unit width, Unit height) : base(owner, item)
        {
            SetWidth(width);
            SetHeight(height);
            this.text = text;
        }
        public ASPxGrid Owner { get { return owner; } }
        public ASPxGridItem Item { get { return item; } }
        public Unit Height { get { return height; } }
        public Unit Width { get { return width; } }
        public string Text { get { return text; } }
    }
    #endregion

    #region ASPxGridStatusBarSectionCell
    public class ASPxGridStatusBarSectionCell : ASPxGridTextCell
    {
        private StatusBarSectionType type;
        internal ASPxGridStatusBarSectionCell(ASPxGrid owner, ASPxGridItem item, StatusBarSectionType type, string text, Unit width, Unit height) : base(owner, item, text, width, height)
        {
            this.type = type;
        }
        public ASPxGrid Owner { get { return owner; } }
        public ASPxGridItem Item { get { return item; } }
        public Unit Height { get { return height; } }
        public Unit Width { get { return width; } }
        public string Text { get { return text; } }
        public StatusBarSectionType Type { get { return type; } }
    }
    #endregion

    #region ASPxGridCell
    public class ASPxGridCell : ASPxGridBaseCell
    {
        private Column column;
        private object dataItem;
        /// <summary>
        /// Only the height is stored; the width field stays unset because Width below is read from
        /// the column.
        /// </summary>
        internal ASPxGridCell(ASPxGrid owner, ASPxGridItem item, Column column, Unit height) : base(owner, item)
        {
            SetHeight(height);
            this.column = column;
        }
        public ASPxGrid Owner { get { return owner; } }
        public ASPxGridItem Item { get { return item; } }
        public string RowID { get { return item.RowID; } }
        public Unit Height { get { return height; } }
        /// <summary>
        /// Null until it is assigned from outside after construction.
        /// </summary>
        public object DataItem { get { return dataItem; } set { dataItem = value; } }
        /// <summary>
        /// Without a column each accessor falls back to a neutral value: index -1, empty header and
        /// footer text, SortingOrder.None and zero width.
        /// </summary>
        public int ColumnIndex { get { if (column != null) return column.Index; else return -1; } }
        public string HeaderText { get { if (column != null) return column.GetRenderHeaderTextCore(); else return ""; } }
        public SortingOrder SortingOrder { get { if (column != null) return column.ExtSortingOrder; else return SortingOrder.None; } }
        public object FooterText { get { if (column != null) return column.GetRenderFooterTextCore(); else return ""; } }
        public Unit Width { get { if (column != null) return column.Width; else return 0; } }
    }
    #endregion

    #region ASPxGridPreviewCell
    public class ASPxGridPreviewCell : ASPxGridBaseCell
    {
        private object dataItem;
        /// <summary>
        /// Only the height is given; the width field is never set for this cell, and DataItem stays
        /// null until assigned from outside.
        /// </summary>
        internal ASPxGridPreviewCell(ASPxGrid owner, ASPxGridItem item, Unit height) : base(owner, item)
        {
            SetHeight(height);
        }
        public ASPxGrid Owner { get { return owner; } }
        public ASPxGridItem Item { get { return item; } }
        public string RowID { get { return item.RowID; } }
        public Unit Height { get { return height; } }
        public object DataItem { get { return dataItem; } set { dataItem = value; } }
    }
    #endregion
}
