<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl.UI.List" Assembly="WebCtrl" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack) return;
		list.TemplateXmlFilePath = "/ListOperationTemplate.xml";
		list.TemplateXmlFileFactPath = MapPath("ListOperationTemplate.xml");
		DataTable table = new DataTable();
		table.Columns.Add("Item");
		table.Columns.Add("Qty");
		table.Columns.Add("Unit");
		table.Rows.Add(new object[] { "Apples", "3", "kg" });
		table.Rows.Add(new object[] { "Nails", "200", "pcs" });
		table.Rows.Add(new object[] { "Paper", "2", "box" });
		list.OriginalDataTable = table;
	}

	static string Rows(DataTable table)
	{
		string rows = "";
		foreach (DataRow row in table.Rows)
			rows += (rows == "" ? "" : "; ") + row["Item"] + " " + row["Qty"] + " " + row["Unit"];
		return rows;
	}

	void save_Click(object sender, EventArgs e)
	{
		string[] names = { "initial", "new", "modified", "deleted", "moved up", "moved down" };
		string text = "All: " + Rows(list.GetOperationDataTable(-1));
		for (int status = 0; status < names.Length; status++)
			text += "<br />" + names[status] + ": " + Rows(list.GetOperationDataTable(status));
		saved.Text = text;
	}
</script>
<html>
<head><title>ListOperation</title></head>
<body>
<form id="form1" runat="server">
<p>Edit a line, type into the empty last line to add one, delete or move lines, then Save.</p>
<wc:ListOperation id="list" runat="server" FieldNameString="Item,Qty,Unit" />
<asp:Button id="save" runat="server" Text="Save" OnClick="save_Click" />
<p><asp:Label id="saved" runat="server" /></p>
</form>
</body>
</html>
