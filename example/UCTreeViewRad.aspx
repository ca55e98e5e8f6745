<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl" Assembly="WebCtrl" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
	static DataTable Places()
	{
		DataTable table = new DataTable();
		table.Columns.Add("ID", typeof(int));
		table.Columns.Add("Name");
		table.Columns.Add("ParentID", typeof(int));
		table.Rows.Add(new object[] { 1, "Asia", 0 });
		table.Rows.Add(new object[] { 2, "Europe", 0 });
		table.Rows.Add(new object[] { 3, "China", 1 });
		table.Rows.Add(new object[] { 4, "Japan", 1 });
		table.Rows.Add(new object[] { 5, "Beijing", 3 });
		table.Rows.Add(new object[] { 6, "Shanghai", 3 });
		table.Rows.Add(new object[] { 7, "Tokyo", 4 });
		table.Rows.Add(new object[] { 8, "France", 2 });
		table.Rows.Add(new object[] { 9, "Paris", 8 });
		table.Rows.Add(new object[] { 10, "Germany", 2 });
		table.Rows.Add(new object[] { 11, "Berlin", 10 });
		return table;
	}

	void Page_Load(object sender, EventArgs e)
	{
		treeNavigate.NavigateParam = new string[] { "Name" };
		treeCommand.ExpandParentValues = new string[] { "2" };
		if (!IsPostBack)
		{
			treeNavigate.DataSource = Places();
			treeCommand.DataSource = Places();
			treeNone.DataSource = Places();
		}
	}

	void ShowSelected(object sender, EventArgs e)
	{
		lblSelected.Text = "Server's SelectItemValue: " + treeNavigate.SelectItemValue + ", " + treeCommand.SelectItemValue + ", " + treeNone.SelectItemValue;
	}
</script>
<html>
<head><title>UCTreeViewRad</title>
<script type="text/javascript">
function ShowCommand(value)
{
	document.getElementById("command").textContent = "ShowCommand(" + value + ")";
}
</script>
</head>
<body>
<form id="form1" runat="server">
<table cellpadding="8"><tr valign="top">
<td>
<h3>Navigate into the frame, default 5</h3>
<wc:UCTreeViewRad id="treeNavigate" runat="server" DataValueField="ID" DataTextField="Name" DataParentValueField="ParentID"
	NavigateUrl="UCTreeViewRadNode.htm" Target="view" SelectItemValue="5" />
</td>
<td>
<h3>ClickCommand, parents only open, Europe opened</h3>
<wc:UCTreeViewRad id="treeCommand" runat="server" DataValueField="ID" DataTextField="Name" DataParentValueField="ParentID"
	NodeOperation="ClickCommand" CommandName="ShowCommand" IsNavigateParent="false" SelectItemValue="7" SelectValueFlag="false" />
<p id="command"></p>
</td>
<td>
<h3>None, open to level 3</h3>
<wc:UCTreeViewRad id="treeNone" runat="server" DataValueField="ID" DataTextField="Name" DataParentValueField="ParentID"
	NodeOperation="None" ExpandLevel="3" />
</td>
<td><iframe name="view" width="300" height="120"></iframe></td>
</tr></table>
<asp:Button id="btnPost" runat="server" Text="Post back" />
<asp:Label id="lblSelected" runat="server" OnPreRender="ShowSelected" />
</form>
</body>
</html>
