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
		table.Columns.Add("Qty", typeof(int));
		table.Columns.Add("Link");
		table.Columns.Add("Act");
		table.Columns.Add("Btn");
		table.Columns.Add("Country");
		table.Columns.Add("City");
		table.Rows.Add(new object[] { "1", "0", "0", "Orders", 30, "open", "run", "note", "NO", "OSL" });
		table.Rows.Add(new object[] { "2", "1", "1", "May", 10, "open", "run", "note", "NO", "BGO" });
		table.Rows.Add(new object[] { "3", "2", "2", "Order 7", 4, "open", "run", "note", "IT", "ROM" });
		table.Rows.Add(new object[] { "4", "1", "1", "June", 20, "open", "run", "note", "IT", "MIL" });
		table.Rows.Add(new object[] { "5", "0", "0", "Returns", 2, "open", "run", "note", "NO", "OSL" });

		DataTable countries = new DataTable();
		countries.Columns.Add("Code");
		countries.Columns.Add("Title");
		countries.Rows.Add(new object[] { "NO", "Norway" });
		countries.Rows.Add(new object[] { "IT", "Italy" });
		DataTable cities = new DataTable();
		cities.Columns.Add("Code");
		cities.Columns.Add("Title");
		cities.Columns.Add("Country");
		cities.Rows.Add(new object[] { "OSL", "Oslo", "NO" });
		cities.Rows.Add(new object[] { "BGO", "Bergen", "NO" });
		cities.Rows.Add(new object[] { "ROM", "Rome", "IT" });
		cities.Rows.Add(new object[] { "MIL", "Milan", "IT" });

		TextColumnAttribute name = new TextColumnAttribute();
		name.TextField = "Name"; name.TitleName = "Name "; name.ColumnWidth = "200"; name.IsShowTree = true;
		name.IsShowCheckBox = true; name.IsShowLayerInTitle = true; name.ShowMaxLayerNumber = 3;
		TextColumnAttribute qty = new TextColumnAttribute();
		qty.TextField = "Qty"; qty.TitleName = "Qty"; qty.ColumnWidth = "70"; qty.ControlWidth = "50"; qty.IsEdit = true;
		NavigateColumnAttribute link = new NavigateColumnAttribute();
		link.TextField = "Link"; link.TitleName = "Navigate"; link.ColumnWidth = "70";
		link.NavigateUrl = "Default.aspx"; link.ParamField = new string[] { "NodeID", "Name" }; link.Target = "_blank";
		ClickCommandColumnAttribute act = new ClickCommandColumnAttribute();
		act.TextField = "Act"; act.TitleName = "Command"; act.ColumnWidth = "70";
		act.CommandName = "__doPostBack('tree','act')"; act.ColumnOperationPosition = enuColumnOperationPosition.EndNode;
		ButtonColumnAttribute btn = new ButtonColumnAttribute();
		btn.TextField = "Btn"; btn.TitleName = "Button"; btn.ColumnWidth = "70";
		btn.CommandName = "document.getElementById('note').textContent = 'button on ' + document.getElementById('tree_SelectedValue').value";
		DropDownListColumnAttribute country = new DropDownListColumnAttribute();
		country.TextField = "Country"; country.AssistantTextField = "Country"; country.TitleName = "Country"; country.ColumnWidth = "90";
		country.DataSource = countries; country.DataValueField = "Code"; country.DataTextField = "Title"; country.ControlWidth = "80";
		RelationDDLColumnAttribute city = new RelationDDLColumnAttribute();
		city.TextField = "City"; city.AssistantTextField = "City"; city.TitleName = "City (by country)"; city.ColumnWidth = "110";
		city.DataSource = cities; city.DataValueField = "Code"; city.DataTextField = "Title"; city.ControlWidth = "80";
		city.ParentColumnTextField = "Country";
		UCTreeViewColumnCollection columns = new UCTreeViewColumnCollection();
		columns.Add(name); columns.Add(qty); columns.Add(link); columns.Add(act); columns.Add(btn); columns.Add(country); columns.Add(city);
		tree.TreeViewColumns = columns;
		tree.LevelNodeAttribute = null;
		tree.DataSource = table;
		ClientScript.GetPostBackEventReference(this, "");
		if (IsPostBack)
			result.Text = "selected: " + tree.SelectItemValue + "; checked: " + string.Join(",", tree.CheckedValues ?? new string[0]);
	}

	// Raised after Page_Load when a posted tick or selection differs from the one the page showed.
	void Changed(object sender, EventArgs e) { result.Text += " (changed)"; }

	void Save(object sender, EventArgs e)
	{
		tree.nReceiveData();
		DataTable table = (DataTable)tree.DataSource;
		foreach (DataRow row in table.Rows)
			result.Text += " | " + row["NodeID"] + ": " + row["Qty"] + " " + row["Country"] + " " + row["City"];
	}
</script>
<html>
<head><title>UCTreeViewControl</title></head>
<body>
<form id="form1" runat="server">
<h3>A column of each type; click 1, 2 or 3 in the Name title to open the tree to that level</h3>
<wc:UCTreeViewControl id="tree" runat="server" Width="700" DataValueField="NodeID" DataParentValueField="ParentID"
	DataLevelValueField="Lvl" TopParentValue="0" ExpandLevel="1" SelectCheckedBoxType="ParentAndChildren" ShowTitle="true" OnTextChanged="Changed" />
<asp:Button id="save" runat="server" Text="Save" OnClick="Save" />
<p id="note"></p>
<p><asp:Label id="result" runat="server" /></p>
</form>
</body>
</html>
