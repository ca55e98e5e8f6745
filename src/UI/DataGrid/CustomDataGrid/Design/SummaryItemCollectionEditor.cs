/*
 * Design-time modal editor for a grid's summary item collection. It uses the same
 * CollectionEditorForm as the column editor, but the list holds the SummaryItem objects
 * themselves. It hides the type list and the retrieve button and reports changes through the
 * descriptor context. The edit only happens when the context, its instance, a provider and a
 * Windows Forms editor service are all present; otherwise the value comes back untouched. On OK
 * the grid's OnSummaryChanged runs, and otherwise a snapshot taken before editing is assigned
 * back.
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
	class SummaryItemCollectionEditor : UITypeEditor {
		/// <summary>
		/// These fields are set by EditValue and read by every handler below, so the handlers only
		/// work while the dialog is open.
		/// </summary>
		IWindowsFormsEditorService edSvc = null;
		ITypeDescriptorContext descriptorContext = null;

		ASPxGrid grid;
		SummaryItemCollection itemsCollection;
		CollectionEditorForm editorForm;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object objValue) {
			if((context != null) && (context.Instance != null) && (provider != null)) {
				descriptorContext = context;
				this.edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if(edSvc != null) {
					itemsCollection = (SummaryItemCollection)objValue;
					grid = itemsCollection.Owner;
					
					SummaryItemCollection assignMap = new SummaryItemCollection();
					assignMap.Assign(itemsCollection);

					editorForm = new CollectionEditorForm(provider);

					editorForm.ButtonAdd.Click += new EventHandler(buttonAdd_Click);
					editorForm.ButtonRemove.Click += new EventHandler(buttonRemove_Click);
					editorForm.ButtonDown.Click += new EventHandler(buttonDown_Click);
					editorForm.ButtonUp.Click += new EventHandler(buttonUp_Click);
					editorForm.ListBox.SelectedIndexChanged += new EventHandler(columnList_SelectedIndexChanged);
					editorForm.PropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid_ValueChanged);

					// Populate summary in Summary collection.
					for(int count = 0; count < itemsCollection.Count; count++)
						editorForm.ListBox.Items.Add(itemsCollection[count]);
					// - End populate summary...
					if(itemsCollection.Count > 0)
						editorForm.ListBox.SelectedIndex = 0;

					// Summary items have a single type, so the type picker and the retrieve button
					// are hidden. The list grows by 70 pixels and the add and remove buttons move
					// down 20 to use the freed space.
					editorForm.TypesList.Visible = false;
					editorForm.LabelTypes.Visible = false;
					editorForm.ButtonRetrieve.Visible = false;
					editorForm.ListBox.Height += 70;
					editorForm.ButtonAdd.Top += 20;
					editorForm.ButtonRemove.Top += 20;

					editorForm.Text = "Summary Item Collection Editor";
					editorForm.LabelItems.Text = "Summary Items:";
					editorForm.LabelObjectType.Text = typeof(SummaryItem).ToString();

					if(edSvc.ShowDialog(editorForm) == DialogResult.OK) {
						grid.OnSummaryChanged();
					}
					else
						itemsCollection.Assign(assignMap);

					// Runs after both OK and cancel.
					descriptorContext.OnComponentChanged();
				}
			}

			return objValue;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			if((context != null) && (context.Instance != null))
				return UITypeEditorEditStyle.Modal;
			else
				return base.GetEditStyle(context);
		}

		void buttonAdd_Click(object sender, EventArgs e) {
			SummaryItem newItem = new SummaryItem();
			itemsCollection.Add(newItem);
			editorForm.ListBox.Items.Add(newItem);
			editorForm.ListBox.SelectedIndex = editorForm.ListBox.Items.Count - 1;
			editorForm.PropertyGrid.Refresh();

			descriptorContext.OnComponentChanged();
		}

		/// <summary>
		/// Works on the selected object rather than on an index. The index is read before the list
		/// changes, so the next selection can stay at the same position or fall back to the new
		/// last entry.
		/// </summary>
		void buttonRemove_Click(object sender, EventArgs e) {
			SummaryItem summItem = (SummaryItem)editorForm.ListBox.SelectedItem;
			if(summItem != null) {
				editorForm.PropertyGrid.SelectedObject = null;
				
				itemsCollection.Remove(summItem);
				int index = editorForm.ListBox.SelectedIndex;
				// The selection handler is detached so that removing the entry does not push the
				// property grid to a half-updated state.
				DisableSelectedIndexChanged();
				editorForm.ListBox.Items.Remove(summItem);
				EnableSelectedIndexChanged();

				if(editorForm.ListBox.Items.Count > 0) {
					if(index < editorForm.ListBox.Items.Count)
						editorForm.ListBox.SelectedIndex = index;
					else
						editorForm.ListBox.SelectedIndex = editorForm.ListBox.Items.Count - 1;
				}
				editorForm.PropertyGrid.Refresh();

				descriptorContext.OnComponentChanged();
			}
		}

		void buttonDown_Click(object sender, EventArgs e) {
			int index = editorForm.ListBox.SelectedIndex;

			// Moves the selected item one place down in both the collection and the list, for
			// example from index 0 to 1. The final SelectedIndex assignment, made after the
			// handler is reattached, shows the item in the property grid again.
			if(index < editorForm.ListBox.Items.Count - 1) {
				SummaryItem summItem = (SummaryItem)editorForm.ListBox.SelectedItem;
				itemsCollection.Remove(summItem);
				DisableSelectedIndexChanged();
				editorForm.ListBox.Items.Remove(summItem);
				itemsCollection.AddAt(index + 1, summItem);
				editorForm.ListBox.Items.Insert(index + 1, summItem);
				EnableSelectedIndexChanged();
				editorForm.ListBox.SelectedIndex = index + 1;
			}
		}

		void buttonUp_Click(object sender, EventArgs e) {
			int i = editorForm.ListBox.SelectedIndex;
			// Mirrors buttonDown_Click: it only acts when the item is not already first, and
			// reinserts it at i - 1.
			if(i > 0) {
				SummaryItem summItem = (SummaryItem)editorForm.ListBox.SelectedItem;
				itemsCollection.Remove(summItem);
				DisableSelectedIndexChanged();
				editorForm.ListBox.Items.Remove(summItem);
				itemsCollection.AddAt(i - 1, summItem);
				editorForm.ListBox.Items.Insert(i - 1, summItem);
				EnableSelectedIndexChanged();
				editorForm.ListBox.SelectedIndex = i - 1;
			}
		}

		/// <summary>
		/// Items are shown by object, so no list label needs rebuilding here, unlike in the column
		/// editor.
		/// </summary>
		void propertyGrid_ValueChanged(object s, PropertyValueChangedEventArgs e) {
			editorForm.PropertyGrid.Refresh();
			descriptorContext.OnComponentChanged();
		}

		void columnList_SelectedIndexChanged(object sender, EventArgs e) {
			editorForm.PropertyGrid.SelectedObject = editorForm.ListBox.SelectedItem;
			editorForm.UpdateForm(editorForm.ListBox.SelectedItem);
		}

		void EnableSelectedIndexChanged() {
			editorForm.ListBox.SelectedIndexChanged +=
				new EventHandler(this.columnList_SelectedIndexChanged);
		}

		void DisableSelectedIndexChanged() {
			editorForm.ListBox.SelectedIndexChanged -=
				new EventHandler(this.columnList_SelectedIndexChanged);
		}
	}
}
