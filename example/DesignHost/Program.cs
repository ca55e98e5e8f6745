// Does the designer host's part for WebCtrl's design-time classes: puts the controls on a design
// surface, where each gets its designer through its Designer attribute, prints each designer's
// design-time HTML and the grid's template editing, then runs the grid's verbs, which open the
// collection editor dialog on its columns and on its button bars, and edits a bar button's image
// URL as the property grid would.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.UI.Design;
using DesignHost;
using WebCtrl.UI.DataGrid.CustomDataGrid;
using WebCtrl.UI.List;
using WebCtrl.UI.Pager;
using WebCtrl.UI.Text;

class Program
{
	[STAThread]
	static void Main()
	{
		// Made first, as it fills in the design-time base members the rest of the program calls.
		Run(new DesignerHost(Path.GetFullPath("../Default.aspx")));
	}

	static void Run(DesignerHost host)
	{
		DataTable products = new DataTable("Products");
		products.Columns.Add("ID", typeof(int));
		products.Columns.Add("Name", typeof(string));
		products.Columns.Add("Price", typeof(decimal));
		products.Rows.Add(1, "Tea", 12.5m);
		host.Add(products, "products");

		ASPxGrid grid = new ASPxGrid();
		grid.AutoGenerateColumns = false;
		BoundColumn name = new BoundColumn();
		grid.Columns.Add(name);
		name.DataField = "Name";
		name.VisibleIndex = 0;
		TemplateColumn buy = new TemplateColumn();
		grid.Columns.Add(buy);
		buy.HeaderText = "Buy";
		buy.VisibleIndex = 1;
		host.Add(grid, "ASPxGrid1");
		host.Add(new PageBrowse(), "PageBrowse1");
		host.Add(new TimeTextBox(), "TimeTextBox1");
		host.Add(new PopTextBox(), "PopTextBox1");
		host.Add(new RelationDocument(), "RelationDocument1");

		TemplatedControlDesigner gridDesigner = (TemplatedControlDesigner)host.GetDesigner(grid);
		TypeDescriptor.GetProperties(gridDesigner)["DataSource"].SetValue(gridDesigner, "products");

		foreach (IComponent component in host.Components)
		{
			ControlDesigner designer = host.GetDesigner(component) as ControlDesigner;
			if (designer != null)
				Console.WriteLine("== " + component.Site.Name + " (" + designer.GetType().Name + ")\n" + designer.GetDesignTimeHtml() + "\n");
		}

		PropertyDescriptor dataField = TypeDescriptor.GetProperties(name)["DataField"];
		Console.WriteLine("== DataField choices: " + string.Join(", ",
			dataField.Converter.GetStandardValues(new EditorContext(host, name, dataField)).Cast<object>()));

		foreach (TemplateEditingVerb verb in gridDesigner.GetTemplateEditingVerbs())
		{
			verb.Invoke();
			TemplateFrame frame = (TemplateFrame)gridDesigner.ActiveTemplateEditingFrame;
			Console.WriteLine("== Template verb " + verb.Text + ": " + string.Join(", ", frame.TemplateNames));
			if (verb.Index == 0)
				frame.Content["HeaderTemplate"] = "<b>Products</b>";
			gridDesigner.ExitTemplateMode(false, false, true);
		}
		gridDesigner.GetTemplateEditingVerbs()[0].Invoke();
		Console.WriteLine("== HeaderTemplate saved: " + ((TemplateFrame)gridDesigner.ActiveTemplateEditingFrame).Content["HeaderTemplate"]);
		gridDesigner.ExitTemplateMode(false, false, false);
		Console.WriteLine("== ASPxGrid1 with the edited template\n" + gridDesigner.GetDesignTimeHtml() + "\n");

		foreach (DesignerVerb verb in gridDesigner.Verbs)
		{
			Console.WriteLine("== Verb " + verb.Text + ": close the dialog to go on");
			verb.Invoke();
		}
		Console.WriteLine("== Columns now: " + grid.Columns.Count + ", button bars: " + grid.ButtonBars.Count);

		BarButton first = grid.ButtonBars[0].BarItems[0];
		Console.WriteLine("== ImageUrl of " + first.BarButtonType + ": pick an image");
		Console.WriteLine("== ImageUrl now: " + EditorContext.Edit(host, first, "ImageUrl"));
	}
}
