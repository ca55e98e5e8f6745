<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl.UI.Pager" Assembly="WebCtrl" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
	DataTable Items()
	{
		DataTable table = new DataTable();
		table.Columns.Add("No");
		table.Columns.Add("Name");
		for (int i = 1; i <= 23; i++)
			table.Rows.Add(new object[] { i, "Item " + i });
		return table;
	}

	void Show(int index, int size)
	{
		DataTable all = Items(), page = all.Clone();
		for (int i = index * size; i < all.Rows.Count && i < (index + 1) * size; i++)
			page.ImportRow(all.Rows[i]);
		grid.DataSource = page;
		grid.DataBind();
	}

	void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack) return;
		pager.PageSize = 5;
		pager.TotalRecordNum = Items().Rows.Count;
		Show(0, 5);
	}

	void pager_PageBrowseClick(object sender, WebCtrl.UI.Pager.PageBorwseButtonClickEventArgs e)
	{
		clicked.Text = "PageBrowseClick: PageIndex " + e.PageIndex + ", PageSize " + e.PageSize;
		Show(pager.CurrentPageIndex, pager.PageSize);
	}
</script>
<html>
<head><title>PageBrowse</title></head>
<body>
<form id="form1" runat="server">
<asp:DataGrid id="grid" runat="server" BorderWidth="1" CellPadding="3" />
<wc:PageBrowse id="pager" runat="server" OnPageBrowseClick="pager_PageBrowseClick" />
<asp:Label id="clicked" runat="server" />
</form>
</body>
</html>
