<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl" Assembly="WebCtrl" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		// The table stays in the session: NodeExpand postbacks fill the branches from it.
		if (!IsPostBack)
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
			table.Rows.Add(new object[] { 10, "Lyon", 8 });
			table.Rows.Add(new object[] { 11, "Wuhan", 3 });
			tree.DataSource = table;
			tree.ExpandParentValues = new string[] { "2" };
		}
	}
</script>
<html>
<head><title>UCTreeViewRad LoadOnDemand</title></head>
<body>
<form id="form1" runat="server">
<h3>LoadOnDemand: a branch is filled on the server when it is opened; Europe opened two levels</h3>
<wc:UCTreeViewRad id="tree" runat="server" DataValueField="ID" DataTextField="Name" DataParentValueField="ParentID"
	LoadOnDemand="true" NodeOperation="None" ExpandParentLevel="2" />
</form>
</body>
</html>
