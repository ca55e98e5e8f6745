<%@ Page Language="C#" %>
<%@ Import Namespace="System.IO" %>
<%@ Import Namespace="WebCtrl" %>
<script runat="server">
	// The log folder of this site; each day has its own file in it.
	string LogFolder { get { return Server.MapPath("~/PublicPage/Log"); } }

	// A tree view hands its ITraceDebugTree every change of its Data...Field properties, at level 1.
	void btnSet_Click(object sender, EventArgs e)
	{
		UCTreeView tree = new UCTreeView();
		tree.ITraceDebugTree = new UCTraceDebug(int.Parse(ddlLevel.SelectedValue), LogFolder);
		tree.DataTextField = txtField.Text;
		tree.DataValueField = txtField.Text + "ID";
		tree.ITraceDebugTree.nWriteLog(TraceLevel.Error, "TraceLog.aspx", "btnSet_Click", "fields set");
	}

	void Page_PreRender(object sender, EventArgs e)
	{
		string file = Path.Combine(LogFolder, DateTime.Now.ToString("yyyyMMdd") + ".log");
		lblFile.Text = Server.HtmlEncode(file);
		lblLog.Text = File.Exists(file) ? Server.HtmlEncode(File.ReadAllText(file)) : "(nothing logged today)";
	}
</script>
<html>
<head><meta charset="utf-8" /><title>Trace log</title></head>
<body>
<form id="form1" runat="server">
<h3>UCTraceDebug: a UCTreeView logging to a folder of this site</h3>
<p>The logger writes the entries at or above its level: the tree's own at level 1, the page's at level 3 (Error).</p>
Logger level <asp:DropDownList id="ddlLevel" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem></asp:DropDownList>
DataTextField <asp:TextBox id="txtField" runat="server" Text="Name" />
<asp:Button id="btnSet" runat="server" Text="Set the tree's fields" OnClick="btnSet_Click" />
<p>Today's log, <asp:Label id="lblFile" runat="server" />:</p>
<pre><asp:Label id="lblLog" runat="server" /></pre>
</form>
</body>
</html>
