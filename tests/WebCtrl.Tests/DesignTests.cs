using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI.Design;
using System.Windows.Forms;
using DesignHost;
using WebCtrl.UI.DataGrid.CustomDataGrid;
using WebCtrl.UI.List;
using WebCtrl.UI.Pager;
using WebCtrl.UI.Text;
using Xunit;

namespace WebCtrl.Tests
{
	/// <summary>
	/// The design-time classes on the stand-in designer host, as a page author uses them in the
	/// designer. The collection editor's dialog needs a display (CI runs the tests under Xvfb).
	/// </summary>
	public class DesignTests
	{
		// Made before any test method is compiled, as it fills in the design-time base members.
		DesignerHost host = new DesignerHost("/site/Default.aspx");
		/// <summary>
		/// xUnit makes a new instance for each test, so every test starts from this grid with its
		/// single bound column.
		/// </summary>
		ASPxGrid grid = new ASPxGrid();
		BoundColumn name = new BoundColumn();

		public DesignTests()
		{
			DataTable products = new DataTable();
			products.Columns.Add("Price", typeof(decimal));
			products.Columns.Add("Name", typeof(string));
			products.Columns.Add("ID", typeof(int));
			host.Add(products, "products");
			grid.AutoGenerateColumns = false;
			grid.Columns.Add(name);
			name.DataField = "Name";
			name.VisibleIndex = 0;
			host.Add(grid, "grid");
			// DataSource is set on the designer, not on the grid. The string names the component
			// added above.
			TypeDescriptor.GetProperties(Designer(grid))["DataSource"].SetValue(Designer(grid), "products");
		}

		/// <summary>
		/// The cast holds only for controls whose designer is a TemplatedControlDesigner, as the
		/// grid's is.
		/// </summary>
		TemplatedControlDesigner Designer(object control)
		{
			return (TemplatedControlDesigner)host.GetDesigner((IComponent)control);
		}

		[Fact]
		public void GridDesignerShowsSampleRowsOfTheBoundSource()
		{
			string html = Designer(grid).GetDesignTimeHtml();

			Assert.Matches("~CH~0\"[^<]*<div[^>]*>\\s*Name\\s*<", html);
			Assert.Equal(12, Regex.Matches(html, ">\\s*abc\\s*<").Count);
		}

		[Fact]
		public void GridTemplateVerbsSaveTheTemplateMarkup()
		{
			TemplatedControlDesigner designer = Designer(grid);
			grid.Columns.Add(new TemplateColumn());
			// Reporting the Columns change lets the designer build its verbs again, so the new
			// template column gets one.
			host.OnComponentChanged(grid, TypeDescriptor.GetProperties(grid)["Columns"], null, null);
			TemplateEditingVerb[] verbs = designer.GetTemplateEditingVerbs();
			// Column[&1] is the template column at index 1, after the bound column, and verbs[2]
			// opens it.
			Assert.Equal(new[] { "&Item Templates", "&Control Templates", "Column[&1]", "ButtonBar[0]", "StatusBar[0]" },
				verbs.Select(verb => verb.Text));

			verbs[2].Invoke();
			((TemplateFrame)designer.ActiveTemplateEditingFrame).Content["ItemTemplate"] = "<b>buy</b>";
			// The last argument is the save flag, so ItemTemplate is kept. Reopening the column's
			// template then shows it.
			designer.ExitTemplateMode(false, false, true);
			verbs[2].Invoke();

			Assert.Equal("<b>buy</b>", ((TemplateFrame)designer.ActiveTemplateEditingFrame).Content["ItemTemplate"]);
			// A template that was never edited reads back as an empty string.
			Assert.Equal("", ((TemplateFrame)designer.ActiveTemplateEditingFrame).Content["HeaderTemplate"]);
			// Leaves template mode without saving, after which the grid's design-time HTML must
			// include the saved template.
			designer.ExitTemplateMode(false, false, false);
			Assert.Contains("<b>buy</b>", designer.GetDesignTimeHtml());
		}

		[Fact]
		public void OtherDesignersShowTheirControls()
		{
			PageBrowse pager = new PageBrowse();
			TimeTextBox time = new TimeTextBox();
			PopTextBox pop = new PopTextBox();
			RelationDocument documents = new RelationDocument();
			host.Add(pager, "pager");
			host.Add(time, "time");
			host.Add(pop, "pop");
			host.Add(documents, "documents");

			Assert.Contains("[首页]", ((ControlDesigner)host.GetDesigner(pager)).GetDesignTimeHtml());
			Assert.Contains("value = '...'", ((ControlDesigner)host.GetDesigner(time)).GetDesignTimeHtml());
			Assert.Contains("value = '...'", ((ControlDesigner)host.GetDesigner(pop)).GetDesignTimeHtml());
			Assert.Contains("type='file'", ((ControlDesigner)host.GetDesigner(documents)).GetDesignTimeHtml());
		}

		/// <summary>Clicks through the next dialog shown, once it is up.</summary>
		static void WhenShown(Action<Form> act)
		{
			// The handler removes itself from Application.Idle, so the variable must exist before
			// the delegate refers to it.
			EventHandler idle = null;
			idle = delegate
			{
				// Idle can fire before the dialog opens, so the handler waits until a form is
				// open.
				if (Application.OpenForms.Count == 0)
					return;
				Application.Idle -= idle;
				act(Application.OpenForms[0]);
			};
			Application.Idle += idle;
		}

		static void Click(Form form, string button)
		{
			((Button)form.Controls[button]).PerformClick();
		}

		[Fact]
		public void ColumnEditorAddsAndRemovesColumnsOnOkOnly()
		{
			WhenShown(form =>
			{
				((ComboBox)form.Controls["typesList"]).SelectedItem = "TemplateColumn";
				Click(form, "buttonAdd");
				((ListBox)form.Controls["listBox"]).SelectedIndex = 0;
				Click(form, "buttonRemove");
				Click(form, "buttonOK");
			});
			EditorContext.Edit(host, grid, "Columns");

			// The first pass adds a TemplateColumn, removes entry 0 (the bound Name column) and
			// presses OK. That leaves the TemplateColumn alone.
			Assert.IsType<TemplateColumn>(Assert.Single(grid.Columns.Cast<Column>()));

			WhenShown(form =>
			{
				Click(form, "buttonAdd");
				Click(form, "buttonCancel");
			});
			// Add followed by Cancel must leave the single TemplateColumn as it was.
			EditorContext.Edit(host, grid, "Columns");

			Assert.IsType<TemplateColumn>(Assert.Single(grid.Columns.Cast<Column>()));
		}

		[Fact]
		public void DataFieldConverterListsTheBoundSourceFields()
		{
			PropertyDescriptor dataField = TypeDescriptor.GetProperties(name)["DataField"];

			// The source's columns are Price, Name and ID, but the converter lists them as ID,
			// Name, Price.
			Assert.Equal(new object[] { "ID", "Name", "Price" },
				dataField.Converter.GetStandardValues(new EditorContext(host, name, dataField)).Cast<object>());
		}
	}
}
