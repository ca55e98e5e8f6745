<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl.UI.List" Assembly="WebCtrl" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="System.IO" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack) return;
		// Uploads of RelationType 0 go under PublicPage/Upload/<year>/Document.
		string upload = MapPath("~/PublicPage/Upload");
		Directory.CreateDirectory(upload);
		Directory.CreateDirectory(MapPath("~/PublicPage/XmlFile"));
		DataTable types = new DataTable();
		types.Columns.Add("RelationType");
		types.Columns.Add("key");
		types.Columns.Add("value");
		types.Columns.Add("Description");
		types.Rows.Add(new object[] { 0, 0, "Document", "Documents" });
		docs.nSetFilePostTemplate(types, upload, "/PublicPage/Upload", 1, false);
		File.WriteAllText(Path.Combine(upload, "Plan.txt"), "The plan.");

		DataTable list = new DataTable();
		list.Columns.Add("RelationID", typeof(long));
		list.Columns.Add("RelationType", typeof(int));
		list.Columns.Add("CreateDate", typeof(DateTime));
		list.Columns.Add("Creator", typeof(string));
		list.Columns.Add("DocumentName", typeof(string));
		list.Columns.Add("DocumentPath", typeof(string));
		list.Rows.Add(new object[] { 1L, 0, new DateTime(2026, 1, 5), "Bob", "Plan", "Plan.txt" });
		list.Rows.Add(new object[] { 2L, 0, new DateTime(2026, 2, 9), "Bob", "http://example.com/spec.html", "http://example.com/spec.html" });
		docs.SetRelationDocList = list;
	}

	static string Names(DataTable table)
	{
		string names = "";
		foreach (DataRow row in table.Rows)
			names += (names == "" ? "" : ", ") + row["DocumentName"] + " (" + row["NowStatus"] + ")";
		return names;
	}

	void save_Click(object sender, EventArgs e)
	{
		string deleted = Names(docs.dtGetRelationDocumentByStatus(3));
		docs.nDeleteFile();
		saved.Text = "Saved: " + Names(docs.GetRelationDocList) + "; deleted: " + deleted
			+ "; Plan.txt on disk: " + File.Exists(MapPath("~/PublicPage/Upload/Plan.txt"));
	}
</script>
<html>
<head><title>RelationDocument</title></head>
<body>
<form id="form1" runat="server">
<p>Choose a file (or tick the box and type a web address) and press the blank button right of the box to attach it; tick rows and press the blank button after it to delete them. Save lists what the page would store.</p>
<wc:RelationDocument id="docs" runat="server" RelationType="0" SelectPersonFlag="Ann" />
<asp:Button id="save" runat="server" Text="Save" OnClick="save_Click" />
<asp:Label id="saved" runat="server" />
</form>
</body>
</html>
