<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl" Assembly="WebCtrl" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="WebCtrl" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		DataTable table = new DataTable();
		table.Columns.Add("NodeID");
		table.Columns.Add("ParentID");
		table.Columns.Add("Lvl");
		table.Columns.Add("Name");
		table.Columns.Add("Amount");
		table.Columns.Add("Fixed");
		table.Rows.Add(new object[] { "1", "0", "1", "North", "1500000", "0" });
		table.Rows.Add(new object[] { "2", "1", "2", "Oslo", "1200000", "0" });
		table.Rows.Add(new object[] { "3", "2", "3", "Store A", "700000", "0" });
		table.Rows.Add(new object[] { "4", "2", "3", "Store B", "500000", "1" });
		table.Rows.Add(new object[] { "5", "1", "2", "Bergen", "300000", "0" });
		table.Rows.Add(new object[] { "6", "0", "1", "South", "2500", "0" });
		table.Rows.Add(new object[] { "7", "6", "2", "Rome", "2500", "0" });

		ColumnAttribute name = new ColumnAttribute();
		name.TextField = "Name";
		name.TitleName = "Place";
		name.ColumnWidth = "250";
		name.IsShowTree = true;
		name.TitleData = new string[] { "All places" };
		ColumnAttribute amount = new ColumnAttribute();
		amount.TextField = "Amount";
		amount.TitleName = "Amount";
		amount.ColumnAlign = enuAlignType.right;
		amount.IsDivideOfShousand = true;
		amount.TitleData = new string[] { "4,002,500" };
		tree.ColumnAttr = new ColumnAttribute[] { name, amount };

		LevelRelationAttribute[] levels = new LevelRelationAttribute[3];
		for (int i = 0; i < 3; i++)
		{
			levels[i] = new LevelRelationAttribute();
			levels[i].Level = i;
			levels[i].NavigateUrl = i == 0 ? "" : "Default.aspx?level=" + i;
		}
		levels[0].BgColor = System.Drawing.Color.LightYellow;
		tree.LevelNodeAttribute = levels;
		tree.TitleFormatFilePath = Server.MapPath("UCTreeViewTitle.htm");
		tree.DataSource = table;
		if (IsPostBack)
			result.Text = "checked: " + string.Join(",", tree.CheckedValues ?? new string[0]) + "; selected: " + tree.SelectItemValue + "; url: " + tree.SelectedNavigateUrl;
	}

	// Raised after Page_Load when a posted tick or selection differs from the one the page showed.
	void Changed(object sender, EventArgs e) { result.Text += " (changed)"; }
</script>
<html>
<head><title>UCTreeViewAdvanced</title></head>
<body>
<form id="form1" runat="server">
<h3>Two columns by level, titles (names, format file, data), check boxes with children, Store B locked; levels 2 and 3 navigate</h3>
<wc:UCTreeViewAdvanced id="tree" runat="server" Width="400" DivWidth="420" DataValueField="NodeID" DataParentValueField="ParentID"
	DataLevelValueField="Lvl" TopParentValue="0" ExpandLevel="1" IsShowCheckBox="true" SelectCheckedBoxType="OnlyChildren"
	ControlCheckedBoxField="Fixed" NodeOperation="Navigate" ShowTitle="true" IsShowTitleData="true" IsShowTitleFormat="true" OnTextChanged="Changed" />
<asp:Button id="post" runat="server" Text="Post" />
<p><asp:Label id="result" runat="server" /></p>
</form>
</body>
</html>
