<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl.UI.MenuDict" Assembly="WebCtrl" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		DataTable table = new DataTable();
		table.Columns.Add("MenuId");
		table.Columns.Add("ParentId");
		table.Columns.Add("MenuText");
		table.Columns.Add("MenuLevel");
		table.Columns.Add("HasSub");
		table.Columns.Add("PageUrl");
		table.Rows.Add(new object[] { "1", "0", "Examples", "1", "1", "" });
		table.Rows.Add(new object[] { "11", "1", "Calendar", "2", "0", "UCCalendarView.aspx" });
		table.Rows.Add(new object[] { "12", "1", "Grids", "2", "1", "" });
		table.Rows.Add(new object[] { "121", "12", "Merging grid", "3", "0", "IncorporateDataGrid.aspx" });
		table.Rows.Add(new object[] { "2", "0", "Index", "1", "0", "Default.aspx" });
		menu.DataSource = table;
	}
</script>
<!DOCTYPE html>
<html>
<head><title>MenuDictTree</title></head>
<body>
<form id="form1" runat="server">
<iframe name="pageFrame" style="float:right;width:75%;height:500px"></iframe>
<div style="width:22%">
<wc:MenuDictTree id="menu" runat="server" DataValueField="MenuId" DataParentValueField="ParentId" DataTextField="MenuText"
	DataLevelValueField="MenuLevel" DataIsHaveSubField="HasSub" DataPageURLField="PageUrl" Target="pageFrame"
	DefaultValue="121" IsOpenDefault="true" IsOverShowBorder="true" />
</div>
</form>
</body>
</html>
