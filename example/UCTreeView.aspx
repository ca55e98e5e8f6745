<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl" Assembly="WebCtrl" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		DataTable table = new DataTable();
		table.Columns.Add("NodeID");
		table.Columns.Add("ParentID");
		table.Columns.Add("Name");
		table.Columns.Add("Kind");
		table.Rows.Add(new object[] { "1", "0", "Fruit", "food" });
		table.Rows.Add(new object[] { "2", "1", "Apple", "tree" });
		table.Rows.Add(new object[] { "3", "2", "Gala", "kind" });
		table.Rows.Add(new object[] { "4", "2", "Fuji", "kind" });
		table.Rows.Add(new object[] { "5", "1", "Pear", "tree" });
		table.Rows.Add(new object[] { "6", "0", "Tools", "thing" });
		table.Rows.Add(new object[] { "7", "6", "Saw", "hand" });
		treeNav.NavigateParam = new string[] { "Kind" };
		treeNav.DataSource = table;
		treeCmd.DataSource = table;
		ClientScript.GetPostBackEventReference(this, "");
		if (IsPostBack)
			result.Text = "treeNav checked: " + string.Join(",", treeNav.CheckedValues ?? new string[0])
				+ "; selected: " + treeNav.SelectItemValue + "; url: " + treeNav.SelectedNavigateUrl
				+ " | treeCmd checked: " + string.Join(",", treeCmd.CheckedValues ?? new string[0])
				+ "; selected: " + treeCmd.SelectItemValue;
	}

	// Raised after Page_Load when a posted tick or selection differs from the one the page showed.
	void Changed(object sender, EventArgs e) { result.Text += " (changed)"; }
</script>
<html>
<head><title>UCTreeView</title></head>
<body>
<form id="form1" runat="server">
<h3>Navigate (to Default.aspx with Kind, in a new window), check boxes ticking parents and children, open to level 1</h3>
<wc:UCTreeView id="treeNav" runat="server" Width="300" DataValueField="NodeID" DataParentValueField="ParentID"
	DataTextField="Name" TopParentValue="0" ExpandLevel="1" IsShowCheckBox="true"
	SelectCheckedBoxType="ParentAndChildren" NodeOperation="Navigate" NavigateUrl="Default.aspx" Target="_blank" OnTextChanged="Changed" />
<h3>Click command (posts back), parents only open and close, one branch open at a time, each box ticked by itself (not its parents or children)</h3>
<wc:UCTreeView id="treeCmd" runat="server" Width="300" DataValueField="NodeID" DataParentValueField="ParentID"
	DataTextField="Name" TopParentValue="0" IsShowCheckBox="true" SelectCheckedBoxType="One" ExpandType="OneItem"
	NodeOperation="ClickCommand" CommandName="__doPostBack('treeCmd','')" IsNavigateParent="false" />
<asp:Button id="post" runat="server" Text="Post" />
<p><asp:Label id="result" runat="server" /></p>
</form>
</body>
</html>
