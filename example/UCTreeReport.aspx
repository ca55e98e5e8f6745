<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl.UI.Report.TreeReport" Assembly="WebCtrl" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		DataTable table = new DataTable();
		table.Columns.Add("Id");
		table.Columns.Add("ParentId");
		table.Columns.Add("Layer", typeof(int));
		table.Columns.Add("Name");
		table.Columns.Add("Code");
		table.Columns.Add("Budget", typeof(decimal));
		table.Columns.Add("Spent", typeof(decimal));
		table.Columns.Add("SpentColor");
		table.Columns.Add("Note");
		table.Rows.Add(new object[] { "1", "0", 1, "North", "N", 2500000m, 1300000.5m, "", "Two offices" });
		table.Rows.Add(new object[] { "11", "1", 2, "Harbour office", "N1", 1500000m, 900000m, "", "" });
		table.Rows.Add(new object[] { "111", "11", 3, "Sales team", "N11", 1000000m, 1200000m, "red", "Over budget" });
		table.Rows.Add(new object[] { "1111", "111", 4, "Key accounts", "N111", 400000m, 350000m, "", "" });
		table.Rows.Add(new object[] { "12", "1", 2, "Hill office", "N2", 1000000m, 400000.5m, "", "" });
		table.Rows.Add(new object[] { "2", "0", 1, "South", "S", 800000m, 650000m, "", "One office" });
		table.Rows.Add(new object[] { "21", "2", 2, "River office", "S1", 800000m, 650000m, "", "" });
		report.DataSource = table;
		report.Columns[2].TitleData = new string[] { "Plan 2026", "in EUR" };
		report.Columns[3].TitleData = new string[] { "Actual" };
		report.TitleFormatFilePath = Server.MapPath("~/UCTreeReportTitle.htm");
	}
</script>
<!DOCTYPE html>
<html>
<head><title>UCTreeReport</title>
<style>
.Report td { font-size: 13px; border-bottom: 1px solid #ddd; }
.Report-End { border-right: 1px solid #999; }
#report_divTitle { background-color: white; }
</style>
</head>
<body>
<form id="form1" runat="server">
<p>Click a header to sort; the +/- cells (blank images) open and close a branch.</p>
<div style="width:600px;height:240px">
<wc:UCTreeReport id="report" runat="server" CssClass="Report" DataValueField="Id" DataParentValueField="ParentId"
	DataLevelValueField="Layer" ExpandLevel="1" IsShowTitleFormat="true" IsShowTitleData="true" IsFixTitleData="true"
	TitleDataClass="Report" TableWidth="900px">
	<Columns>
		<wc:TreeRepColAtt TextField="Name" TitleName="Unit" IsShowTree="true" Fixed="true" ColumnWidth="200px" />
		<wc:TreeRepColAtt TextField="Code" TitleName="Code" Fixed="true" ColumnWidth="60px" ColumnAlign="center" />
		<wc:TreeRepColAtt TextField="Budget" TitleName="Budget" ColumnWidth="160px" ColumnAlign="right" IsDivideOfShousand="true" />
		<wc:TreeRepColAtt TextField="Spent" TitleName="Spent" ColumnWidth="160px" ColumnAlign="right" IsDivideOfShousand="true" ForeColorField="SpentColor" />
		<wc:TreeRepColAtt TextField="Note" TitleName="Note" ColumnWidth="320px" />
	</Columns>
</wc:UCTreeReport>
</div>
</form>
</body>
</html>
