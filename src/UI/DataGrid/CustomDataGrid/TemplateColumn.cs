/*
 * Defines a grid column whose cells are filled from four optional templates: header, item, edit
 * item and footer. Each setter asks an attached owner to reset its created controls, and each
 * Get*Template lookup prefers the column's own template before the base class's. During cell
 * setup, item and alternating rows receive the row's data item and instantiate the item template,
 * and the edit row instantiates the edit template. All other row kinds go to the base behaviour.
 * View state stores the base state together with a four-slot array of template entries, which
 * LoadViewState rebinds by method name on the template target control.
 */
namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.ComponentModel;
	
	public class TemplateColumn : Column {
		protected override string ColumnType { get { return "TemplateColumn"; } }

		/// <summary>
		/// A null slot means the base column's template is used in its place.
		/// </summary>
		ITemplate headerTemplate;
		ITemplate itemTemplate;
		ITemplate editItemTemplate;
		ITemplate footerTemplate;
		
		[
		TemplateContainer(typeof(ASPxGridCell)),
		Browsable(false),
		DefaultValue(null),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public ITemplate HeaderTemplate {
			get { return headerTemplate; }
			set { 
				headerTemplate = value; 
				// A column with no owner only stores the value; an attached column also asks its
				// owner to reset controls that were built from the old template.
				if(owner != null) owner.ResetControlsCreated();
			}
		}
		[
		TemplateContainer(typeof(ASPxGridCell)),
		Browsable(false),
		DefaultValue(null),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public ITemplate ItemTemplate {
			get { return itemTemplate; }
			set { 
				itemTemplate = value; 
				if(owner != null) owner.ResetControlsCreated();
			}
		}
		[
		TemplateContainer(typeof(ASPxGridCell)),
		Browsable(false),
		DefaultValue(null),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public ITemplate EditItemTemplate {
			get { return editItemTemplate; }
			set { 
				editItemTemplate = value; 
				if(owner != null) owner.ResetControlsCreated();
			}
		}
		[
		TemplateContainer(typeof(ASPxGridCell)),
		Browsable(false),
		DefaultValue(null),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public ITemplate FooterTemplate {
			get { return footerTemplate; }
			set { 
				footerTemplate = value; 
				if(owner != null) owner.ResetControlsCreated();
			}
		}
		public override void Assign(Column source) {
			base.Assign(source);
			
			// Templates are copied only from another TemplateColumn. The instances are shared
			// rather than cloned, and a null slot in the source clears the matching slot here.
			if(source != null && source is TemplateColumn)
			{ 
				TemplateColumn col = (TemplateColumn)source;
				headerTemplate = col.headerTemplate;
				itemTemplate = col.ItemTemplate;
				editItemTemplate = col.EditItemTemplate;
				footerTemplate = col.FooterTemplate;
			}
		}

		//Core	
		protected override ITemplate GetHeaderTemplate() {
			// For example, when headerTemplate is null, the header comes from
			// base.GetHeaderTemplate(), and the other three lookups work the same way.
			if(headerTemplate != null) return headerTemplate;
			else return base.GetHeaderTemplate();
		}
		protected override ITemplate GetItemTemplate() {
			if(itemTemplate != null) return itemTemplate;
			else return base.GetItemTemplate();
		}
		protected override ITemplate GetEditItemTemplate() {
			if(editItemTemplate != null) return editItemTemplate;
			else return base.GetEditItemTemplate();
		}
		protected override ITemplate GetFooterTemplate() {
			if(footerTemplate != null) return footerTemplate;
			else return base.GetFooterTemplate();
		}
		//Render
		protected override void InitializeTemplateCell(ASPxGridCell cell, ASPxGridItem item) {
			// Only item, alternating and edit rows hand their data item to the template cell;
			// header, footer and other row types leave cell.DataItem as it was.
			switch (item.ItemType) {
				case ItemType.Item:
				case ItemType.AlternatingItem:
				case ItemType.EditItem:
					cell.DataItem = item.DataItem;
					break;
			}
		}
		protected override void CreateCellControl(TableCell cell, int columnIndex, ASPxGridItem item) {
			// This local shadows the field and comes from GetItemTemplate, so the base template is
			// used when none is set here; if neither exists, the cell stays empty.
			ITemplate itemTemplate = GetItemTemplate();
			if(itemTemplate != null) itemTemplate.InstantiateIn(cell);
		}
		protected override void CreateEditCellControl(TableCell cell, int columnIndex, ASPxGridItem item) {
			ITemplate editItemTemplate = GetEditItemTemplate();
			if(editItemTemplate != null) editItemTemplate.InstantiateIn(cell);
		}
		protected override bool InitializeCell(TableCell cell, int columnIndex, ASPxGridItem item) {
			// Alternating rows share the item template with ordinary rows, because this column has
			// no separate alternating template.
			switch (item.ItemType) {
				case ItemType.Item:
				case ItemType.AlternatingItem:
					CreateCellControl(cell, columnIndex, item);
					break;
				case ItemType.EditItem:
					CreateEditCellControl(cell, columnIndex, item);
					break;
				default:
					// Header, footer and any other row type fall through to the base column's cell
					// setup.
					base.InitializeCell(cell, columnIndex, item);
					break;
			}
			// Reports true for every row type, including the types handled by the base, whose own
			// result is discarded.
			return true;
		}
		//Mechanizm State
		protected override void LoadViewState(object savedState) {
			// Reads the layout written by SaveViewState: slot 0 holds the base state, and slot 1
			// is either null or the entries in the order header, item, edit, footer.
			if(savedState != null) {
				object[] state = (object[])savedState;
				if(state[0] != null) base.LoadViewState(state[0]);
				if(state[1] != null) {
					object[] values = (object[])state[1];
					// Each non-null entry is used as a method name on this control, and
					// Delegate.CreateDelegate throws if no matching BuildTemplateMethod is found.
					// A null entry keeps the current template.
					Control templateMethodTarget = GetTemplateMethodTarget();
					if(values[0] != null) {
						BuildTemplateMethod templateDelegate = (BuildTemplateMethod)Delegate.CreateDelegate(typeof(BuildTemplateMethod), templateMethodTarget, (string)values[0]);
						headerTemplate = new CompiledTemplateBuilder(templateDelegate);
					}
					if(values[1] != null) {
						BuildTemplateMethod templateDelegate = (BuildTemplateMethod)Delegate.CreateDelegate(typeof(BuildTemplateMethod), templateMethodTarget, (string)values[1]);
						itemTemplate = new CompiledTemplateBuilder(templateDelegate);
					}
					if(values[2] != null) {
						BuildTemplateMethod templateDelegate = (BuildTemplateMethod)Delegate.CreateDelegate(typeof(BuildTemplateMethod), templateMethodTarget, (string)values[2]);
						editItemTemplate = new CompiledTemplateBuilder(templateDelegate);
					}
					// The footer sits at index 3 here, while BoundTemplateColumn uses a five-slot
					// layout, so state saved by one class is not read correctly by the other.
					if(values[3] != null) {
						BuildTemplateMethod templateDelegate = (BuildTemplateMethod)Delegate.CreateDelegate(typeof(BuildTemplateMethod), templateMethodTarget, (string)values[3]);
						footerTemplate = new CompiledTemplateBuilder(templateDelegate);
					}
				}
			}
		}
		protected override object SaveViewState() {
			// Always returns two slots, so LoadViewState can index both even when no template is
			// set.
			object[] state = new object[2];
			state[0] = base.SaveViewState();
			// The template array is written only when at least one template is set; otherwise slot
			// 1 stays null.
			if(headerTemplate != null || itemTemplate != null || 
				editItemTemplate != null || footerTemplate != null) {
				object[] values = new object[4];
				// Only compiled templates are saved, so any other ITemplate leaves its slot null
				// and is not restored on the next load.
				if(headerTemplate != null && headerTemplate is CompiledTemplateBuilder) 
					values[0] = SaveTemplateState(headerTemplate as CompiledTemplateBuilder);
				if(itemTemplate != null && itemTemplate is CompiledTemplateBuilder) 
					values[1] = SaveTemplateState(itemTemplate as CompiledTemplateBuilder);
				if(editItemTemplate != null && editItemTemplate is CompiledTemplateBuilder) 
					values[2] = SaveTemplateState(editItemTemplate as CompiledTemplateBuilder);
				if(footerTemplate != null && footerTemplate is CompiledTemplateBuilder) 
					values[3] = SaveTemplateState(footerTemplate as CompiledTemplateBuilder);
				state[1] = values;
			}
			return state;
		}
	}
}
