<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl" Assembly="WebCtrl" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="System.IO" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		DataTable table = new DataTable();
		table.Columns.Add("EntryDate", typeof(DateTime));
		table.Columns.Add("Entry");
		DateTime today = DateTime.Today;
		for (int i = 1; i <= 8; i++)
			table.Rows.Add(new object[] { today, "Task " + i + " of today" });
		table.Rows.Add(new object[] { today.AddDays(1), "Meeting <b>& lunch</b>" });
		table.Rows.Add(new object[] { today.AddDays(-1), "Report" });
		string folder = Server.MapPath("~/DDLXmlFile");
		Directory.CreateDirectory(folder);
		foreach (UCCalendarView calendar in new UCCalendarView[] { calWeek, calMonth })
		{
			calendar.CurrentDate = today;
			calendar.XmlLocalDirectory = folder;
			calendar.XmlDirectory = ResolveUrl("~/DDLXmlFile");
			calendar.DataSource = table;
		}
		calDay.CurrentDate = today;
		calDay.DataSource = ResolveUrl("~/DDLXmlFile/calWeek.xml");
	}

	void Day_Click(object sender, EventArgs e)
	{
		lblClicked.Text = "DateTimeClick: " + calWeek.CurrentDate.ToLongDateString();
	}
</script>
<!DOCTYPE html>
<html>
<head><title>UCCalendarView</title>
<script src="/stubs/ActiveXObject.js"></script>
</head>
<body>
<form id="form1" runat="server">
<h3>Week: click a day heading to show that day; the arrows scroll a day's entries</h3>
<asp:Label id="lblClicked" runat="server" />
<wc:UCCalendarView id="calWeek" runat="server" CalendarType="Week" ColumnNumber="7" ShowDateType="MonthAndDay"
	Width="900px" Height="220px" EveryDateHeight="90px" DataDateField="EntryDate" DataTextField="Entry" OnDateTimeClick="Day_Click" />
<h3>Month, 7 columns</h3>
<wc:UCCalendarView id="calMonth" runat="server" CalendarType="Month" ColumnNumber="7" ShowDateType="Day"
	Width="900px" Height="560px" EveryDateHeight="60px" DataDateField="EntryDate" DataTextField="Entry" />
<h3>Day, its entries read from the URL of an XML file in the same form</h3>
<wc:UCCalendarView id="calDay" runat="server" CalendarType="Day" ShowDateType="YearAndMonthAndDay"
	Width="300px" Height="150px" EveryDateHeight="110px" DataDateField="EntryDate" DataTextField="Entry" />
</form>
</body>
</html>
