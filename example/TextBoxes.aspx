<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl.UI.Text" Assembly="WebCtrl" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="webCtrl" %>
<script runat="server">
	// BaseEdit's markup for each InputUiType, and for each data type of Text. It is shown, not
	// put live on the page: its handlers (focusMe, blurMe, ...) belong to an IE behaviour file.
	string Edits()
	{
		DataTable list = new DataTable();
		list.Columns.Add("Code");
		list.Columns.Add("Name");
		list.Rows.Add(new object[] { "1", "One" });
		list.Rows.Add(new object[] { "2", "Two" });
		BaseEdit edit = new BaseEdit();
		string html = "";
		foreach (eInputUiType ui in Enum.GetValues(typeof(eInputUiType)))
			foreach (eInputDataType type in Enum.GetValues(typeof(eInputDataType)))
			{
				if (ui != eInputUiType.Text && type != eInputDataType.String) continue;
				edit.Reset();
				edit.InputId = "edit" + ui + type;
				edit.InputUiType = ui;
				edit.InputDataType = type;
				edit.Text = type == eInputDataType.Number ? "12.5" : type == eInputDataType.Date ? "2024-05-17" : "abc";
				edit.Scale = 2;
				edit.Min = "0";
				edit.Max = "100";
				edit.Value = "2";
				edit.SetListData(list);
				html += "<tr><td>" + ui + " " + type + "</td><td><code>" + Server.HtmlEncode(edit.GenOutput()) + "</code></td></tr>";
			}
		return html;
	}

	void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack)
			lblResult.Text = Server.HtmlEncode("Posted: numAmount.Text=" + numAmount.Text + "; numCount.Text=" + numCount.Text + "; numRate.Text=" + numRate.Text
				+ "; dateDay.Text=" + dateDay.Text + "; dateMonth.Text=" + dateMonth.Text + "; dateYear.Text=" + dateYear.Text
				+ "; popPerson.Text=" + popPerson.Text + "; popPerson.Value=" + popPerson.Value);
		else
			numAmount.Text = "1234567.5";
	}
</script>
<html>
<head><title>Text boxes</title></head>
<body>
<form id="form1" runat="server">
<h3>NumTextBox</h3>
<table>
<tr><td>Amount (Decimal, Digit 2, thousands separators)</td><td><wc:NumTextBox id="numAmount" runat="server" /></td></tr>
<tr><td>Count (Integer, thousands separators)</td><td><wc:NumTextBox id="numCount" runat="server" TextType="Integer" EnabledDigit="false" /></td></tr>
<tr><td>Rate (Decimal, Digit 3, no separators)</td><td><wc:NumTextBox id="numRate" runat="server" Digit="3" IsDivideOfThousand="false" /></td></tr>
</table>
<h3>TimeTextBox: the button opens a calendar; a wrong date is refused on leaving the box</h3>
<table>
<tr><td>Day (IsPrompt: says why)</td><td><wc:TimeTextBox id="dateDay" runat="server" IsPrompt="true" /></td></tr>
<tr><td>Month</td><td><wc:TimeTextBox id="dateMonth" runat="server" TimeType="Month" Text="2024-05-17" /></td></tr>
<tr><td>Year</td><td><wc:TimeTextBox id="dateYear" runat="server" TimeType="Year" /></td></tr>
</table>
<h3>PopTextBox: the button opens PopPick.htm, which fills the text and the hidden value</h3>
<wc:PopTextBox id="popPerson" runat="server" Width="200" Url="PopPick.htm" PopPara="dept=Sales" PopWidth="300" PopHeight="200" onPopClose="popPicked()" />
<span id="popNote"></span>
<script>function popPicked() { document.getElementById("popNote").innerHTML = "picked"; }</script>
<br />
<h3>BaseEdit.GenOutput(): the markup for each InputUiType</h3>
<table border="1"><%= Edits() %></table>
<asp:Button id="btnPost" runat="server" Text="Post" />
<p><asp:Label id="lblResult" runat="server" /></p>
</form>
</body>
</html>
