<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl.UI.Pager" Assembly="WebCtrl" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack) return;
		pager.PageSize = 10;
		pager.PageCount = 5;
		pager.TotalRecordNum = 250;
	}

	void pager_PageIndexChanged(object sender, WebCtrl.UI.Pager.PageIndexButtonClickEventArgs e)
	{
		changed.Text = "PageIndexChanged: PageIndex " + e.PageIndex + " (page " + (e.PageIndex + 1) + " of 25)";
	}
</script>
<html>
<head><title>UCPager</title></head>
<body>
<form id="form1" runat="server">
<p>250 records, 10 a page, links in blocks of 5.</p>
<wc:UCPager id="pager" runat="server" OnPageIndexChanged="pager_PageIndexChanged" />
<asp:Label id="changed" runat="server" />
</form>
</body>
</html>
