<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl.UI.DataGrid" Assembly="WebCtrl" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		DataTable table = new DataTable();
		table.Columns.Add("Dept");
		table.Columns.Add("Name");
		table.Columns.Add("Phone");
		table.Rows.Add(new object[] { "Sales", "Ann", "101" });
		table.Rows.Add(new object[] { "Sales", "Bob", "101" });
		table.Rows.Add(new object[] { "Sales", "Cid", "102" });
		table.Rows.Add(new object[] { "Stock", "Dan", "201" });
		table.Rows.Add(new object[] { "Stock", "Eve", "201" });
		table.Rows.Add(new object[] { "Admin", "Fay", "301" });
		gridKey.DataSource = table;
		gridKey.DataBind();
		gridOthers.DataSource = table;
		gridOthers.DataBind();
	}
</script>
<html>
<head><title>IncorporateDataGrid</title></head>
<body>
<form id="form1" runat="server">
<h3>IncorpType true: Dept merged, the other columns not</h3>
<wc:IncorporateDataGrid id="gridKey" runat="server" AutoGenerateColumns="false" BorderWidth="1" CellPadding="3"
	PrimaryDataField="Dept" IncorpDataField="Dept" IncorpType="true">
	<Columns>
		<asp:BoundColumn DataField="Dept" HeaderText="Dept" />
		<asp:BoundColumn DataField="Name" HeaderText="Name" />
		<asp:BoundColumn DataField="Phone" HeaderText="Phone" />
	</Columns>
</wc:IncorporateDataGrid>
<h3>IncorpType false: Name kept, the other columns merged</h3>
<wc:IncorporateDataGrid id="gridOthers" runat="server" AutoGenerateColumns="false" BorderWidth="1" CellPadding="3"
	PrimaryDataField="Dept" IncorpDataField="Name" IncorpType="false">
	<Columns>
		<asp:BoundColumn DataField="Dept" HeaderText="Dept" />
		<asp:BoundColumn DataField="Name" HeaderText="Name" />
		<asp:BoundColumn DataField="Phone" HeaderText="Phone" />
	</Columns>
</wc:IncorporateDataGrid>
</form>
</body>
</html>
