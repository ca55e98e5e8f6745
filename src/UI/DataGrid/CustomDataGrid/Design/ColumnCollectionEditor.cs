/*
 * Design-time modal editor for a grid's column collection. EditValue snapshots the collection,
 * builds a CollectionEditorForm and wires its buttons and list to handlers. Those handlers change
 * grid.Columns and the list box together, so list entry i always stands for column i. Closing with
 * OK calls grid.OnColumnsChanged. Any other result restores the snapshot. The grid, change service
 * and form fields are set by EditValue and shared by every handler, so the handlers only make
 * sense while that dialog is open.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;

namespace WebCtrl.UI.DataGrid.CustomDataGrid.Design {
	class ColumnCollectionEditor : UITypeEditor {
		ASPxGrid grid;
		IComponentChangeService componentChangeService = null;
		CollectionEditorForm editorForm;

		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object objValue) {
			IWindowsFormsEditorService eSvc = null;
			if(provider != null)
				eSvc = (IWindowsFormsEditorService)
					provider.GetService(typeof(IWindowsFormsEditorService));

			ColumnCollection map = (ColumnCollection)objValue;

			// The collection's Owner must be the grid; the handlers below edit this grid's
			// Columns, which is the same collection as map.
			grid = (ASPxGrid)map.Owner;

			componentChangeService = (IComponentChangeService)((IServiceProvider)grid.Site).
				GetService(typeof(IComponentChangeService));

			// Copy taken before any edit; on cancel it is assigned back into map, undoing adds,
			// removals and moves.
			ColumnCollection assignMap = new ColumnCollection();
			assignMap.Assign(map);

			editorForm = new CollectionEditorForm(provider);

			editorForm.ButtonAdd.Click += new EventHandler(buttonAdd_Click);
			editorForm.ButtonRemove.Click += new EventHandler(buttonRemove_Click);
			editorForm.ButtonRetrieve.Click += new EventHandler(buttonRetrieve_Click);
			editorForm.ButtonDown.Click += new EventHandler(buttonDown_Click);
			editorForm.ButtonUp.Click += new EventHandler(buttonUp_Click);
			editorForm.ListBox.SelectedIndexChanged += new EventHandler(columnList_SelectedIndexChanged);
			editorForm.PropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid_ValueChanged);

			// Populate columns in Grid Columns collection.
			for(int count = 0; count < map.Count; count++)
				editorForm.ListBox.Items.Add(GetViewObject(map[count]));
			// - End populate columns...
			if(map.Count > 0)
				editorForm.ListBox.SelectedIndex = 0;

			editorForm.TypesList.Items.Add(typeof(BoundColumn).Name);
			editorForm.TypesList.Items.Add(typeof(BoundTemplateColumn).Name);
			editorForm.TypesList.Items.Add(typeof(TemplateColumn).Name);
			editorForm.TypesList.Items.Add(typeof(RowBtnColumn).Name);
			editorForm.TypesList.SelectedIndex = 0;

			editorForm.Text = "列集合";
			editorForm.LabelItems.Text = "列项：";

			// Without a Windows Forms editor service, the form is shown as an ordinary modal
			// dialog.
			DialogResult result = DialogResult.OK;
			if(eSvc != null)
				result = eSvc.ShowDialog(editorForm);
			else
				result = editorForm.ShowDialog();

			if(result == DialogResult.OK) {
				grid.OnColumnsChanged();
			}
			else
				map.Assign(assignMap);

			// Runs after both OK and cancel, so the designer records the Columns property as
			// changed either way.
			componentChangeService.OnComponentChanged(grid, TypeDescriptor.GetProperties(grid)["Columns"], null, null);

			return objValue;
		}

		/// <summary>
		/// Modal only when there is an instance to edit; otherwise the base class decides.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			if((context != null) && (context.Instance != null))
				return UITypeEditorEditStyle.Modal;
			else
				return base.GetEditStyle(context);
		}

		void buttonAdd_Click(object sender, EventArgs e) {
			// The chosen type name maps back to a type through GetColumnType, and the column is
			// built with its parameterless constructor.
			Column newColumn = (Column)Activator.CreateInstance(GetColumnType(editorForm.TypesList.SelectedItem.ToString()));
			grid.Columns.Add(newColumn);
			editorForm.ListBox.Items.Add(GetViewObject(newColumn));
			// Selecting the new last entry raises SelectedIndexChanged, which shows the new column
			// in the property grid.
			editorForm.ListBox.SelectedIndex = editorForm.ListBox.Items.Count - 1;
			editorForm.PropertyGrid.Refresh();

			componentChangeService.OnComponentChanged(grid, TypeDescriptor.GetProperties(grid)["Columns"], null, null);
		}

		void buttonRemove_Click(object sender, EventArgs e) {
			int index = editorForm.ListBox.SelectedIndex;
			if((index >= 0) && (index < grid.Columns.Count)) {
				// The property grid is cleared first so it no longer shows the column being
				// removed.
				editorForm.PropertyGrid.SelectedObject = null;

				grid.Columns.RemoveAt(index);
				// The selection handler is detached while the list entry is removed, so the
				// selection change this causes does not run while the grid and the list are being
				// updated.
				DisableSelectedIndexChanged();
				editorForm.ListBox.Items.RemoveAt(index);
				EnableSelectedIndexChanged();

				// Keeps the same position if possible, else the new last entry: removing index 2
				// of 3 selects index 1. An emptied list is left with no selection.
				if(editorForm.ListBox.Items.Count > 0) {
					if(index < editorForm.ListBox.Items.Count)
						editorForm.ListBox.SelectedIndex = index;
					else
						editorForm.ListBox.SelectedIndex = editorForm.ListBox.Items.Count - 1;
				}
				editorForm.PropertyGrid.Refresh();

				componentChangeService.OnComponentChanged(grid, TypeDescriptor.GetProperties(grid)["Columns"], null, null);
			}
		}

		void buttonRetrieve_Click(object sender, EventArgs e) {
			// RetrieveColumns returns how many columns it appended at the end, so only those are
			// added to the list: with 2 existing and 3 retrieved, i runs from 2 to 4.
			int count = grid.RetrieveColumns(ProcessExistingColumns.Skip);
			for(int i = grid.Columns.Count - count; i < grid.Columns.Count; i++)
				editorForm.ListBox.Items.Add(GetViewObject(grid.Columns[i]));

			if(editorForm.ListBox.SelectedIndex < 0 && editorForm.ListBox.Items.Count > 0)
				editorForm.ListBox.SelectedIndex = 0;

			componentChangeService.OnComponentChanged(grid, TypeDescriptor.GetProperties(grid)["Columns"], null, null);
		}

		void buttonDown_Click(object sender, EventArgs e) {
			int index = editorForm.ListBox.SelectedIndex;

			// Moves the selected column one place down in both the grid and the list, for example
			// index 1 of 4 to index 2. The handler is detached during the remove and insert, and
			// the final SelectedIndex assignment refreshes the property grid.
			if(index < editorForm.ListBox.Items.Count - 1) {
				Column column = grid.Columns[editorForm.ListBox.SelectedIndex];
				grid.Columns.Remove(column);
				DisableSelectedIndexChanged();
				editorForm.ListBox.Items.RemoveAt(index);
				grid.Columns.AddAt(index + 1, column);
				editorForm.ListBox.Items.Insert(index + 1, GetViewObject(column));
				EnableSelectedIndexChanged();
				editorForm.ListBox.SelectedIndex = index + 1;
			}
		}

		void buttonUp_Click(object sender, EventArgs e) {
			int i = editorForm.ListBox.SelectedIndex;
			// Mirrors buttonDown_Click: it only acts when the entry is not already first, and
			// moves it to i - 1.
			if(i > 0) {
				Column column = grid.Columns[editorForm.ListBox.SelectedIndex];
				grid.Columns.Remove(column);
				DisableSelectedIndexChanged();
				editorForm.ListBox.Items.RemoveAt(i);
				grid.Columns.AddAt(i - 1, column);
				editorForm.ListBox.Items.Insert(i - 1, GetViewObject(column));
				EnableSelectedIndexChanged();
				editorForm.ListBox.SelectedIndex = i - 1;
			}
		}

		void propertyGrid_ValueChanged(object s, PropertyValueChangedEventArgs e) {
			editorForm.PropertyGrid.Refresh();
			componentChangeService.OnComponentChanged(grid, TypeDescriptor.GetProperties(grid)["Columns"], null, null);

			// The label is rebuilt because an edited HeaderText or DataField changes the text
			// GetViewObject returns.
			editorForm.ListBox.Items[editorForm.ListBox.SelectedIndex] =
				GetViewObject(grid.Columns[editorForm.ListBox.SelectedIndex]);
		}

		/// <summary>
		/// Label precedence is header text, then the data field of a bound column, then the type
		/// name. A BoundColumn with an empty header and DataField "Price" shows as "Price".
		/// </summary>
		object GetViewObject(Column column) {
			if(column.HeaderText != "")
				return column.HeaderText;
			
			if((column is BoundColumn) && ((column as BoundColumn).DataField != ""))
				return (column as BoundColumn).DataField;

			return column.GetType().Name;
		}

		void columnList_SelectedIndexChanged(object sender, EventArgs e) {
			int index = editorForm.ListBox.SelectedIndex;
			// The bounds check skips the case where nothing is selected (index -1).
			if((index >= 0) && (index < grid.Columns.Count)) {
				Column column = grid.Columns[index];

				editorForm.PropertyGrid.SelectedObject = column;
				editorForm.LabelObjectType.Text = column.GetType().ToString();
				editorForm.UpdateForm(column);
			}
		}

		/// <summary>
		/// Enable and Disable are used in pairs. Removal works because delegates to the same target
		/// and method compare equal.
		/// </summary>
		void EnableSelectedIndexChanged() {
			editorForm.ListBox.SelectedIndexChanged +=
				new EventHandler(this.columnList_SelectedIndexChanged);
		}

		void DisableSelectedIndexChanged() {
			editorForm.ListBox.SelectedIndexChanged -=
				new EventHandler(this.columnList_SelectedIndexChanged);
		}

		/// <summary>
		/// Maps back the four names that EditValue put in TypesList from typeof(...).Name. Any
		/// other name gives null.
		/// </summary>
		Type GetColumnType(string sColumnName) {
			Type columnType = null;

			switch(sColumnName){
				case "BoundColumn":
					columnType = typeof(BoundColumn);
					break;
				case "BoundTemplateColumn":
					columnType = typeof(BoundTemplateColumn);
					break;
				case "TemplateColumn":
					columnType = typeof(TemplateColumn);
					break;
				case "RowBtnColumn":
					columnType = typeof(RowBtnColumn);
					break;
			}

			return columnType;
		}
	}
}
