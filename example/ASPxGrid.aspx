<%@ Page Language="C#" %>
<%@ Register TagPrefix="wc" Namespace="WebCtrl.UI.DataGrid.CustomDataGrid" Assembly="WebCtrl" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="WebCtrl.UI.DataGrid.CustomDataGrid" %>
<script runat="server">
	// The staff table lives in the session, so the grid's edits stay until the session ends.
	DataTable Table()
	{
		DataTable table = (DataTable)Session["ASPxGridTable"];
		if (table != null) return table;
		table = new DataTable("Staff");
		table.Columns.Add("ID", typeof(int));
		table.Columns.Add("Name");
		table.Columns.Add("Dept");
		table.Columns.Add("Salary", typeof(decimal));
		table.Columns.Add("Hired", typeof(DateTime));
		string[] names = { "Ann", "Bob", "Cid", "Dan", "Eve", "Fay", "Gus", "Hal", "Ivy", "Jon", "Kim", "Lea" };
		string[] depts = { "Sales", "Stock", "Admin" };
		for (int i = 0; i < names.Length; i++)
			table.Rows.Add(new object[] { i + 1, names[i], depts[i % 3], 1000 + 150 * i, new DateTime(2020, 1, 1).AddDays(40 * i) });
		Session["ASPxGridTable"] = table;
		return table;
	}

	void Page_Load(object sender, EventArgs e)
	{
		grid.DataSource = Table().DefaultView;
		grid.DataBind();
		// The second grid shows AutoGenerateColumns over each kind of data source.
		string source = Request.QueryString["source"];
		if (source == "table") auto.DataSource = Table();
		else if (source == "set")
		{
			DataSet set = new DataSet();
			set.Tables.Add(Table().Copy());
			auto.DataSource = set;
			auto.DataMember = "Staff";
		}
		else if (source == "list") auto.DataSource = new System.Collections.ArrayList(new object[] { new Item(7, "Mia"), new Item(8, "Ned") });
		else if (source == "iterator") auto.DataSource = Items();
		else auto.DataSource = Table().DefaultView;
		auto.DataKeyField = "ID";
		auto.DataBind();
		groups.DataSource = Table().DefaultView;
		groups.DataBind();
		names.DataSource = Names();
		names.DataBind();
	}

	System.Collections.Generic.IEnumerable<Item> Items() { yield return new Item(7, "Mia"); yield return new Item(8, "Ned"); }

	// A list of plain values shows in its one column, "!"; the grid writes its edits back into the list.
	System.Collections.Generic.List<string> Names()
	{
		if (Session["ASPxGridNames"] == null) Session["ASPxGridNames"] = new System.Collections.Generic.List<string> { "Mia", "Ned" };
		return (System.Collections.Generic.List<string>)Session["ASPxGridNames"];
	}

	public class Item
	{
		public Item(int id, string name) { ID = id; Name = name; }
		public int ID { get; set; }
		public string Name { get; set; }
	}

	// PagerMode Custom: the page binds only the rows of the page the pager selects.
	void Page_PreRender(object sender, EventArgs e)
	{
		DataTable page = Table().Clone();
		for (int i = paged.SelectPagerIndex * paged.PageSize; i < Table().Rows.Count && page.Rows.Count < paged.PageSize; i++)
			page.ImportRow(Table().Rows[i]);
		paged.TotalVisibleCountBySet = Table().Rows.Count;
		paged.DataSource = page;
		paged.DataBind();
	}

	// Only one page is bound, so the page turns it on the pager's next and previous page buttons.
	void OnPagedBarButtonClick(object sender, BarButtonClickEventArgs e)
	{
		int step = e.BarButton.BarButtonType == BarButtonType.MoveNextPage ? 1 : e.BarButton.BarButtonType == BarButtonType.MovePrevPage ? -1 : 0;
		if (step == 0) return;
		if (paged.SelectPagerIndex + step >= 0 && paged.SelectPagerIndex + step < paged.PageCount)
			paged.SelectPagerIndex += step;
		e.Handled = true;
	}

	void Log(string text) { log.Text += text + "; "; }
	void OnItemCommand(object sender, ItemCommandEventArgs e) { Log("ItemCommand " + e.CommandName + " " + e.CommandArgument); }
	void OnRowClick(object sender, RowClickEventArgs e) { Log("RowClick " + e.Row.KeyValue); }
	void OnRowButtonClick(object sender, RowButtonClickEventArgs e) { Log("RowButtonClick " + e.RowButton); }
	void OnBarButtonClick(object sender, BarButtonClickEventArgs e) { Log("BarButtonClick " + e.BarButton.BarButtonType); }
	void OnColumnSorting(object sender, ColumnSortingEventArgs e) { Log("ColumnSorting " + e.Column.HeaderText + " " + e.SortingOrder); }
	void OnHeaderClick(object sender, HeaderClickEventArgs e) { Log("HeaderClick " + e.Column.HeaderText); }
	void OnAfterSearch(object sender, AfterSearchEventArgs e) { Log("AfterSearch " + (e.FoundRow == null ? "none" : e.FoundRow.KeyValue)); }
	void OnValidate(object sender, ValidateColumnValueEventArgs e) { if (e.Column.HeaderText == "Name" && e.Text == "") e.Cancel = true; }
	void OnBeforeUpdate(object sender, BeforeRowCommandEventArgs e) { Log("BeforeUpdateCommand " + e.CommandName); }
	// The grid shows a posted new row once it binds the changed view again.
	void OnUpdate(object sender, RowCommandEventArgs e) { e.RebindingNeeded = true; Log("UpdateCommand " + e.CommandName); }
	void OnDelete(object sender, RowCommandEventArgs e) { Log("DeleteCommand"); }
	void OnCancel(object sender, RowCommandEventArgs e) { Log("CancelCommand"); }
	// A new row gets the next free key.
	int newKey;
	void OnNewItem(object sender, InitializeNewDataSourceItemEventArgs e)
	{
		newKey = (int)Table().Compute("MAX(ID)", "") + 1;
		((DataRowView)e.NewDataSourceItem)["ID"] = newKey;
		Log("InitializeNewDataSourceItem");
	}
	void OnNewKey(object sender, GetNewKeyValueEventArgs e) { e.KeyValue = newKey; Log("GetNewKeyValue " + newKey); }
	void OnNewRow(object sender, BeforeRowCommandEventArgs e) { Log("BeforeNewRowCommand"); }
	void OnCustomSummary(object sender, CustomSummaryEventArgs e) { e.TotalValue = Math.Max(e.TotalValue == null ? 0 : (int)e.TotalValue, ((string)e.FieldValue).Length); }
	void OnCompleteSummary(object sender, CompleteSummaryEventArgs e) { Log("CompleteSummary " + e.SummaryItem.SummaryType + "=" + e.SummaryValue); }
</script>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8" /><title>ASPxGrid</title>
<body>
<form id="form1" runat="server">
<p>Events: <asp:Label id="log" runat="server" EnableViewState="false" /></p>
<wc:ASPxGrid id="grid" runat="server" AutoGenerateColumns="false" DataKeyField="ID" PageSize="8" Width="760px"
	PreviewField="Dept" BehaviorOptions-EnableGroupingButtons="true" BehaviorOptions-EnableMultiSelection="true"
	AppearanceOptions-ShowFooter="true" AppearanceOptions-ShowSearchItem="true" AppearanceOptions-ShowPager="true"
	OnItemCommand="OnItemCommand" OnRowClick="OnRowClick" OnRowButtonClick="OnRowButtonClick" OnBarButtonClick="OnBarButtonClick"
	OnColumnSorting="OnColumnSorting" OnHeaderClick="OnHeaderClick" OnAfterSearch="OnAfterSearch" OnValidateColumnValue="OnValidate"
	OnBeforeUpdateCommand="OnBeforeUpdate" OnUpdateCommand="OnUpdate" OnDeleteCommand="OnDelete" OnCancelCommand="OnCancel"
	OnInitializeNewDataSourceItem="OnNewItem" OnGetNewKeyValue="OnNewKey" OnBeforeNewRowCommand="OnNewRow"
	OnCustomSummary="OnCustomSummary" OnCompleteSummary="OnCompleteSummary">
	<Columns>
		<wc:RowBtnColumn VisibleIndex="0" HeaderPanelButton="Insert" RowButton="Edit" EditRowButton="Ok" EditHeaderPanelButton="Empty" />
		<wc:RowBtnColumn VisibleIndex="1" HeaderPanelButton="Append" RowButton="Delete" EditRowButton="Cancel" EditHeaderPanelButton="Empty" />
		<wc:BoundColumn VisibleIndex="2" DataField="ID" HeaderText="ID" Width="60px" ReadOnly="true" SummaryItem-SummaryType="Count" />
		<wc:BoundColumn VisibleIndex="3" DataField="Name" HeaderText="Name" Width="120px" SummaryItem-SummaryType="Custom" />
		<wc:BoundColumn VisibleIndex="4" DataField="Dept" HeaderText="Dept" Width="100px" SummaryItem-SummaryType="Min" />
		<wc:BoundColumn VisibleIndex="5" DataField="Salary" HeaderText="Salary" Width="100px" DataFormatString="{0:N2}" SummaryItem-SummaryType="Sum" SummaryItem-DisplayFormat="Sum {0:N2}" />
		<wc:BoundColumn VisibleIndex="6" DataField="Hired" HeaderText="Hired" Width="100px" DataFormatString="{0:yyyy-MM-dd}" SummaryItem-SummaryType="Max" SummaryItem-DisplayFormat="{0:yyyy-MM-dd}" />
		<wc:TemplateColumn VisibleIndex="7" HeaderText="Pick" Width="60px">
			<ItemTemplate><asp:Button runat="server" Text="Pick" CommandName="Pick" CommandArgument='<%# DataBinder.Eval(Container, "DataItem.Name") %>' /></ItemTemplate>
		</wc:TemplateColumn>
	</Columns>
	<GroupSummary>
		<wc:SummaryItem FieldName="Salary" SummaryType="Average" DisplayFormat="avg {0:N0}" />
	</GroupSummary>
	<ButtonBars>
		<wc:ButtonBar ButtonBarType="Custom">
			<BarItems>
				<wc:BarButton BarButtonType="Search" />
				<wc:BarButton BarButtonType="Custom" Title="Custom button">
					<ButtonTemplate><b>Hello</b></ButtonTemplate>
				</wc:BarButton>
			</BarItems>
		</wc:ButtonBar>
	</ButtonBars>
	<StatusBars>
		<wc:StatusBar StatusBarType="Custom">
			<BarItems>
				<wc:StatusBarSection StatusBarSectionType="PageIndex" Caption="Page" />
				<wc:StatusBarSection StatusBarSectionType="PageCount" Caption="of" />
				<wc:StatusBarSection StatusBarSectionType="Custom" Caption="Note" Text="staff list" />
				<wc:StatusBarSection StatusBarSectionType="Custom">
					<SectionTemplate><i>made by a template</i></SectionTemplate>
				</wc:StatusBarSection>
			</BarItems>
		</wc:StatusBar>
	</StatusBars>
</wc:ASPxGrid>
<h3>AutoGenerateColumns (?source=table, view, set, list or iterator), preview rows</h3>
<wc:ASPxGrid id="auto" runat="server" AutoGenerateColumns="true" PageSize="3" AppearanceOptions-ShowNavigator="false"
	AppearanceOptions-ShowPreview="true" PreviewField="Name"
	BehaviorOptions-PostBackOnFocusedChanged="true" OnRowClick="OnRowClick" OnRowButtonClick="OnRowButtonClick" />
<h3>A list of plain values</h3>
<wc:ASPxGrid id="names" runat="server" AutoGenerateColumns="false">
	<Columns><wc:BoundColumn VisibleIndex="0" DataField="!" HeaderText="Name" /></Columns>
</wc:ASPxGrid>
<h3>PagerMode Custom</h3>
<wc:ASPxGrid id="paged" runat="server" AutoGenerateColumns="true" DataKeyField="ID" PageSize="4" PagerMode="Custom"
	AppearanceOptions-ShowPager="true" AppearanceOptions-ShowNavigator="false" OnBarButtonClick="OnPagedBarButtonClick" />
<h3>Client-side expanding</h3>
<wc:ASPxGrid id="groups" runat="server" AutoGenerateColumns="false" DataKeyField="ID" PageSize="0" BehaviorOptions-ClientSideExpanding="true">
	<Columns>
		<wc:BoundColumn VisibleIndex="0" DataField="ID" HeaderText="ID" />
		<wc:BoundColumn VisibleIndex="1" DataField="Name" HeaderText="Name" />
		<wc:BoundColumn GroupIndex="0" DataField="Dept" HeaderText="Dept" />
	</Columns>
</wc:ASPxGrid>
</form>
</body>
</html>
