/*
 * A SummaryItem variant built only through its internal column-aware constructor, whose Assign
 * copies SummaryType, DisplayFormat and FieldName but, unlike the base, neither restarts tracking
 * nor copies the column handle or target column.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.Web;
using System.Windows.Forms.Design;
using System.Windows.Forms;
namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
    internal class TotalSummaryItem : SummaryItem
    {
        internal TotalSummaryItem(SummaryItemType summaryType, string fieldName, BoundColumn showInColumn, string displayFormat) : base(summaryType, fieldName, showInColumn, displayFormat)
        {
        }

        public override void Assign(SummaryItem source)
        {
            if (source == null)
            {
                return;
            }
            SummaryType = source.SummaryType;
            DisplayFormat = source.DisplayFormat;
            FieldName = source.FieldName;
        }
    }
}
