using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;

namespace WebCtrl.UI.DataGrid.CustomDataGrid.Design
{
	/// <summary>
	/// BarItem collection editor. It actually works at design time 
	/// to show the CollectionEditorForm.
	/// </summary>
	internal class BarItemCollectionEditor : UITypeEditor
	{
		private IWindowsFormsEditorService edSvc = null;
		private ITypeDescriptorContext descriptorContext = null;

		private bool isStatusBar = false;
		private BarItemCollection barItemCollection;

		private CollectionEditorForm editorForm = null;

		private bool inValueChanged = false;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object objValue)
		{
			if ((context != null) && (context.Instance != null) && (provider != null))
			{
				descriptorContext = context;
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null)
				{
					barItemCollection = (BarItemCollection)objValue;
					isStatusBar = barItemCollection.Owner is StatusBar;
					// The dialog edits the live collection directly. This snapshot is the only way
					// to undo those edits on cancel, so it must be taken before any handler can
					// run.
					BarItemCollection barItemClone = isStatusBar ? (BarItemCollection)new StatusBarItemCollection() : new ButtonBarItemCollection();
					barItemClone.Assign(barItemCollection);

					// create the dialog to present the collection members
					editorForm = new CollectionEditorForm(provider);
					// Handlers are attached before the list is filled, so selecting index 0 below
					// already loads that item into the property grid and enables Remove, Up and
					// Down.
					editorForm.ButtonAdd.Click += new EventHandler(buttonAdd_Click);
					editorForm.ButtonRemove.Click += new EventHandler(buttonRemove_Click);
					editorForm.ButtonDown.Click += new EventHandler(buttonDown_Click);
					editorForm.ButtonUp.Click += new EventHandler(buttonUp_Click);
					editorForm.ListBox.SelectedIndexChanged += new EventHandler(columnList_SelectedIndexChanged);
					editorForm.PropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid_ValueChanged);

					for (int i = 0; i < barItemCollection.Count; i++)
						editorForm.ListBox.Items.Add(GetViewObject(GetBarItemCollectionItem(i)));

					if (barItemCollection.Count > 0)
						editorForm.ListBox.SelectedIndex = 0;

					// configure the item selector as appropiate
					editorForm.TypesList.Visible = false;
					editorForm.LabelTypes.Visible = false;
					editorForm.ButtonRetrieve.Visible = false;
					// Hiding the type selector frees its space. The list grows from 225 to 295
					// pixels tall, and Add and Remove move from 319 to 339.
					editorForm.ListBox.Height += 70;
					editorForm.ButtonAdd.Top += 20;
					editorForm.ButtonRemove.Top += 20;

					// setup form texts according to bar type
					editorForm.Text = "Bar Item Collection Editor";
					editorForm.LabelItems.Text = isStatusBar ? "Status Bar Sections" : "Bar Buttons:";
					editorForm.LabelObjectType.Text = isStatusBar ? typeof(StatusBarSection).ToString() : typeof(BarButton).ToString();

					// show the dialog
					if (edSvc.ShowDialog(editorForm) != DialogResult.OK)
						barItemCollection.Assign(barItemClone);
					// This is raised for OK and for cancel alike, because the live collection
					// changed while the dialog was open and, on cancel, was assigned back.
					descriptorContext.OnComponentChanged();
				}
			}
			// The same instance is returned, since all edits were made in place.
			return objValue;
		}
		
		/// <summary>
		/// Helper method that returns a collection item as BarItem
		/// </summary>
		/// <param name="index">Index of the collection item</param>
		/// <returns>BarItem collection item</returns>
		private BarItem GetBarItemCollectionItem(int index)
		{
			// Any other collection type yields null, which leaves the property grid empty.
			if (barItemCollection is ButtonBarItemCollection)
				return ((ButtonBarItemCollection)barItemCollection)[index];
			else if (barItemCollection is StatusBarItemCollection)
				return ((StatusBarItemCollection)barItemCollection)[index];
			else
				return null;
		}
		
		/// <summary>
		/// Helper method that returns view object. This is the object that
		/// is displayed in the listbox.
		/// </summary>
		/// <param name="barItem">BarItem instance</param>
		/// <returns>View object</returns>
		private object GetViewObject(BarItem barItem)
		{
			// The list shows the item's type value rather than the item, so the entry's text
			// changes when that property is edited.
			if (barItem is BarButton)
				return ((BarButton)barItem).BarButtonType;
			else if (barItem is StatusBarSection)
				return ((StatusBarSection)barItem).StatusBarSectionType;
			return barItem;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if ((context != null) && (context.Instance != null))
				return UITypeEditorEditStyle.Modal;
			
			return base.GetEditStyle(context);
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			BarItem barItem = isStatusBar ? (BarItem)new StatusBarSection() : new BarButton();
			barItemCollection.Add(barItem);
			editorForm.ListBox.Items.Add(GetViewObject(barItem));
			// Setting the selection raises SelectedIndexChanged, which puts the new item into the
			// property grid.
			editorForm.ListBox.SelectedIndex = editorForm.ListBox.Items.Count - 1;
			editorForm.PropertyGrid.Refresh();
			descriptorContext.OnComponentChanged();
		}

		/// <summary>
		/// Removes the current selected subitem in the items list. Updates the UI.
		/// </summary>
		private void buttonRemove_Click(object sender, EventArgs e)
		{
			int index = editorForm.ListBox.SelectedIndex;

			// remove item from collection
			if ((index >= 0) && (index < barItemCollection.Count))
			{
				BarItem barItem = GetBarItemCollectionItem(editorForm.ListBox.SelectedIndex);
				// The grid is cleared first so it no longer shows the item being removed.
				editorForm.PropertyGrid.SelectedObject = null;
				barItemCollection.Remove(barItem);
				// update listbox
				DisableSelectedIndexChanged();
				editorForm.ListBox.Items.RemoveAt(index);
				EnableSelectedIndexChanged();
				// find index of next element, if no more elements left then don't change index
				if (editorForm.ListBox.Items.Count > 0)
				{
					// The item that moved into the freed slot is selected, or the new last item
					// when the last one was removed. For example, removing index 2 of 3 selects
					// index 1.
					if (index < editorForm.ListBox.Items.Count)
						editorForm.ListBox.SelectedIndex = index;
					else
						editorForm.ListBox.SelectedIndex = editorForm.ListBox.Items.Count - 1;
				}
				editorForm.PropertyGrid.Refresh();
				descriptorContext.OnComponentChanged();
			}
		}

		private void buttonDown_Click(object sender, EventArgs e)
		{
			int index = editorForm.ListBox.SelectedIndex;
			// The last item cannot move down.
			if (index < (editorForm.ListBox.Items.Count - 1))
			{
				BarItem barItem = GetBarItemCollectionItem(index);
				// remove the current item
				barItemCollection.Remove(barItem);
				// The handler stays off between remove and insert and is re-attached before the
				// final selection, so only that selection reloads the grid.
				DisableSelectedIndexChanged();
				editorForm.ListBox.Items.RemoveAt(index);
				// reinsert item in desired place
				barItemCollection.AddAt(index + 1, barItem);
				editorForm.ListBox.Items.Insert(index + 1, GetViewObject(barItem));
				EnableSelectedIndexChanged();
				editorForm.ListBox.SelectedIndex = index + 1;
			}
		}

		private void buttonUp_Click(object sender, EventArgs e)
		{
			int index = editorForm.ListBox.SelectedIndex;
			// The first item cannot move up.
			if (index > 0)
			{
				BarItem barItem = GetBarItemCollectionItem(index);
				// remove the current item
				barItemCollection.Remove(barItem);
				DisableSelectedIndexChanged();
				editorForm.ListBox.Items.RemoveAt(index);
				// reinsert item in desired place
				barItemCollection.AddAt(index - 1, barItem);
				editorForm.ListBox.Items.Insert(index - 1, GetViewObject(barItem));
				EnableSelectedIndexChanged();
				editorForm.ListBox.SelectedIndex = index - 1;
			}
		}

		private void propertyGrid_ValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Replacing the list entry below can raise SelectedIndexChanged. This flag stops that
			// handler from resetting the grid's object while the grid's own event is still
			// running.
			inValueChanged = true;
			// the subitem was changed, make changes to the sublist
			editorForm.PropertyGrid.Refresh();
			descriptorContext.OnComponentChanged();
			editorForm.ListBox.Items[editorForm.ListBox.SelectedIndex] = GetViewObject(GetBarItemCollectionItem(editorForm.ListBox.SelectedIndex));
			inValueChanged = false;
		}

		/// <summary>
		/// Displays the currently selected item's properties in the property grid
		/// </summary>
		private void columnList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!inValueChanged)
			{
				editorForm.PropertyGrid.SelectedObject = GetBarItemCollectionItem(editorForm.ListBox.SelectedIndex);
				editorForm.UpdateForm(editorForm.PropertyGrid.SelectedObject);
			}
		}

		private void EnableSelectedIndexChanged()
		{
			// Delegates compare by target and method, so a fresh delegate here and in the remove
			// pairs with the one attached earlier.
			editorForm.ListBox.SelectedIndexChanged += new EventHandler(columnList_SelectedIndexChanged);
		}
		private void DisableSelectedIndexChanged()
		{
			editorForm.ListBox.SelectedIndexChanged -= new EventHandler(columnList_SelectedIndexChanged);
		}
	}
}
