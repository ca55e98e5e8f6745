/*
 * Extends a bound column with five optional templates: header, item, edit item, group item and
 * footer. A template that is set replaces what the bound column would supply for that part of the
 * grid. Setting a template asks an attached owner to reset its created controls, and Assign copies
 * all five templates from another column of the same type. Each Get*Template override prefers the
 * column's own template and falls back to the base when that slot is empty. View state wraps the
 * base column's state together with a five-slot array of template entries, and LoadViewState
 * rebuilds each entry by binding a method of that name on the template target control.
 */
namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.ComponentModel;

	public class BoundTemplateColumn: BoundColumn {
		/// <summary>
		/// Each template slot stays null until it is set, and null means the base column's template
		/// is used.
		/// </summary>
		ITemplate headerTemplate;
		ITemplate itemTemplate;
		ITemplate editItemTemplate;
		ITemplate groupItemTemplate;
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
		public ITemplate GroupItemTemplate {
			get { return groupItemTemplate; }
			set { 
				groupItemTemplate = value; 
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
			
			// The base copy runs for any source, but templates are copied only from another
			// BoundTemplateColumn. The same template instances are shared rather than cloned, and
			// a null slot in the source clears the matching slot here.
			if(source != null && source is BoundTemplateColumn)
			{ 
				BoundTemplateColumn col = (BoundTemplateColumn)source;
				headerTemplate = col.headerTemplate;
				itemTemplate = col.ItemTemplate;
				editItemTemplate = col.EditItemTemplate;
				groupItemTemplate = col.GroupItemTemplate;
				footerTemplate = col.FooterTemplate;
			}
		}

		//Core	
		protected override bool IsColumnSizingEnabled() {
			// Column sizing is decided by GetEnableColumnSizing instead of the base rule.
			return GetEnableColumnSizing();
		}
		protected override ITemplate GetHeaderTemplate() {
			// For example, when headerTemplate is null, the header comes from
			// base.GetHeaderTemplate(), and the other four lookups work the same way.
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
		protected override ITemplate GetGroupItemTemplate() {
			if(groupItemTemplate != null) return groupItemTemplate;
			else return base.GetGroupItemTemplate();
		}
		protected override ITemplate GetFooterTemplate() {
			if(footerTemplate != null) return footerTemplate;
			else return base.GetFooterTemplate();
		}

		//Mechanizm State
		protected override void LoadViewState(object savedState) {
			// Reads the layout written by SaveViewState: slot 0 holds the base column's state, and
			// slot 1 is either null or the template entries in the order header, item, edit,
			// group, footer.
			if(savedState != null) {
				object[] state = (object[])savedState;
				if(state[0] != null) base.LoadViewState(state[0]);
				if(state[1] != null) {
					object[] values = (object[])state[1];
					// Each saved entry is cast to a string and used as a method name on this
					// control. Delegate.CreateDelegate binds that instance method and throws if no
					// matching BuildTemplateMethod exists, so loading fails if the method has been
					// renamed.
					Control templateMethodTarget = GetTemplateMethodTarget();
					if(values[0] != null) {
						BuildTemplateMethod templateDelegate = (BuildTemplateMethod)Delegate.CreateDelegate(typeof(BuildTemplateMethod), templateMethodTarget, (string)values[0]);
						headerTemplate = new CompiledTemplateBuilder(templateDelegate);
					}
					// A null entry leaves the current template unchanged; for example, a saved
					// array with only slot 1 set rebuilds just the item template.
					if(values[1] != null) {
						BuildTemplateMethod templateDelegate = (BuildTemplateMethod)Delegate.CreateDelegate(typeof(BuildTemplateMethod), templateMethodTarget, (string)values[1]);
						itemTemplate = new CompiledTemplateBuilder(templateDelegate);
					}
					if(values[2] != null) {
						BuildTemplateMethod templateDelegate = (BuildTemplateMethod)Delegate.CreateDelegate(typeof(BuildTemplateMethod), templateMethodTarget, (string)values[2]);
						editItemTemplate = new CompiledTemplateBuilder(templateDelegate);
					}
					if(values[3] != null) {
						BuildTemplateMethod templateDelegate = (BuildTemplateMethod)Delegate.CreateDelegate(typeof(BuildTemplateMethod), templateMethodTarget, (string)values[3]);
						groupItemTemplate = new CompiledTemplateBuilder(templateDelegate);
					}
					if(values[4] != null) {
						BuildTemplateMethod templateDelegate = (BuildTemplateMethod)Delegate.CreateDelegate(typeof(BuildTemplateMethod), templateMethodTarget, (string)values[4]);
						footerTemplate = new CompiledTemplateBuilder(templateDelegate);
					}
				}
			}
		}
		protected override object SaveViewState() {
			// Always returns a two-slot array, even when nothing is stored, so LoadViewState can
			// index both slots.
			object[] state = new object[2];
			state[0] = base.SaveViewState();
			// The template array is written only when at least one template is set; otherwise slot
			// 1 stays null and loading skips templates entirely.
			if(headerTemplate != null || itemTemplate != null || editItemTemplate != null || 
				groupItemTemplate != null || footerTemplate != null) {
				object[] values = new object[5];
				// Only compiled templates are saved, so any other ITemplate leaves its slot null
				// and is not rebuilt on the next load. Each index must match the one LoadViewState
				// reads.
				if(headerTemplate != null && headerTemplate is CompiledTemplateBuilder) 
					values[0] = SaveTemplateState(headerTemplate as CompiledTemplateBuilder);
				if(itemTemplate != null && itemTemplate is CompiledTemplateBuilder) 
					values[1] = SaveTemplateState(itemTemplate as CompiledTemplateBuilder);
				if(editItemTemplate != null && editItemTemplate is CompiledTemplateBuilder) 
					values[2] = SaveTemplateState(editItemTemplate as CompiledTemplateBuilder);
				if(groupItemTemplate != null && groupItemTemplate is CompiledTemplateBuilder) 
					values[3] = SaveTemplateState(groupItemTemplate as CompiledTemplateBuilder);
				if(footerTemplate != null && footerTemplate is CompiledTemplateBuilder) 
					values[4] = SaveTemplateState(footerTemplate as CompiledTemplateBuilder);
				state[1] = values;
			}
			return state;
		}
	}
}
