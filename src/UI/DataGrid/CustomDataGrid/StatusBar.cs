/*
 * A bar of status sections. StatusBarType, Height and CellSpacing live in ViewState under keys
 * that are removed when set to the default, and the Height and CellSpacing setters call Changed. A
 * section template is held outside the StateBag and saved only as the name of its compiled build
 * method. SaveViewState packs [base state, template name], or null when both are empty, and
 * LoadViewState rebinds the template to that method. Assign copies type, spacing, template and
 * items from another StatusBar, then calls the base.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	public class StatusBar : Bar {
		private ITemplate sectionTemplate;
		#region Hidden properties
		internal StatusBarType StatusBarTypeInternal {
			get {
				object val = ViewState["StatusBarType"];
				// A missing key means Custom; setting Custom removes the key.
				return (val != null) ? (StatusBarType)val : StatusBarType.Custom;
			}
			set {
				if (value != StatusBarType.Custom)
					ViewState["StatusBarType"] = value;
				else
					ViewState["StatusBarType"] = null;
			}
		}
		#endregion
		#region Properties
		[
		Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.BarItemCollectionEditor", typeof(UITypeEditor)),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public StatusBarItemCollection BarItems {
			get { return barItemCollection as StatusBarItemCollection; }
		}
		[
		DefaultValue(ButtonBarType.Custom),
		Bindable(true)
		]
		public StatusBarType StatusBarType {
			get { return StatusBarTypeInternal; }
			set { SetStatusBarType(value); }
		}
		[
		Bindable(true),
		DefaultValue(typeof(Unit), "24px")
		]
		public override Unit Height {
			get {
				object val = ViewState["Height"];
				// Defaults to 24 pixels here, unlike ButtonBar, whose Height defaults to empty.
				return val == null ? 24 : (Unit)val;
			}
			set {
				if (value != System.Web.UI.WebControls.Unit.Pixel(24))
					ViewState["Height"] = value;
				else
					ViewState["Height"] = null;
				Changed();
			}
		}
		[
		Bindable(true),
		DefaultValue(1)
		]
		public int CellSpacing {
			get {
				object val = ViewState["CellSpacing"];
				return val == null ? 1 : (int)val;
			}
			set {
				// Only 1 is treated as default; any other value, including 0 or a negative one, is
				// stored as given.
				if (value != 1)
					ViewState["CellSpacing"] = value;
				else
					ViewState["CellSpacing"] = null;
				Changed();
			}
		}

		[
		Browsable(false),
		DefaultValue((string)null),
		PersistenceMode(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(ASPxGridStatusBarSectionCell))
		]
		public virtual ITemplate SectionTemplate {
			get { return sectionTemplate; }
			set { sectionTemplate = value; }
		}

		#endregion
		public StatusBar() {
			barType = BarType.StatusBar;
		}
		public StatusBar(StatusBarType statusBarType) {
			barType = BarType.StatusBar;
			// Set through the internal property, so the owner check and the change notice are
			// skipped.
			StatusBarTypeInternal = statusBarType;
		}
		protected override void CreateItemCollection() {
			barItemCollection = new StatusBarItemCollection(this);
		}
		public override void Assign(Bar source) {
			StatusBar statusBar = source as StatusBar;
			if (statusBar != null) {
				// Set through the public property, so the owner's CheckStatusBarType runs.
				this.StatusBarType = statusBar.StatusBarType;
				this.CellSpacing = statusBar.CellSpacing;
				this.sectionTemplate = statusBar.SectionTemplate;
				// Items are rebuilt as new copies by BarItemCollection.Assign.
				this.barItemCollection.Assign((StatusBarItemCollection)statusBar.BarItems);
			}
			base.Assign(source);
		}
		private void SetStatusBarType(StatusBarType value) {
			if (Owner != null)
				Owner.CheckStatusBarType(this, value);
			StatusBarTypeInternal = value;
			Changed();
		}
		#region StateManagement
		protected override void LoadViewState(object savedState) {
			if (savedState != null) {
				// Layout matches SaveViewState: [0] base state, [1] template method name.
				object[] viewState = (object[])savedState;
				if (viewState[0] != null)
					base.LoadViewState(viewState[0]);
				if (viewState[1] != null) {
					// Binds to the method with the saved name on the naming container of
					// Owner.Owner; CreateDelegate throws if no matching method exists.
					BuildTemplateMethod buildTemplateMethod = (BuildTemplateMethod)Delegate.CreateDelegate(
						typeof(BuildTemplateMethod), ((Control)this.Owner.Owner).NamingContainer, (string)viewState[1]);
					this.sectionTemplate = new CompiledTemplateBuilder(buildTemplateMethod);
				}
				Changed();
			}
		}
		protected override object SaveViewState() {
			object bItem = base.SaveViewState();
			object templateObj = null;
			// Only a compiled template can be saved, as the name of its build method.
			if (this.sectionTemplate != null && this.sectionTemplate is CompiledTemplateBuilder) {
				FieldInfo methodFieldInfo = Column.BuildTemplateMethodField(this.sectionTemplate);
				BuildTemplateMethod buildTemplateMethod = methodFieldInfo.GetValue(this.sectionTemplate) as BuildTemplateMethod;
				MethodInfo buildTemplateMethodInfo = buildTemplateMethod.Method;
				PropertyInfo propnameInfo = buildTemplateMethodInfo.GetType().GetProperty("Name",
					BindingFlags.Public | BindingFlags.Instance);
				templateObj = propnameInfo.GetValue(buildTemplateMethodInfo, null);
			}
			// Nothing is saved when both parts are empty.
			if (bItem == null && templateObj == null)
				return null;

			object[] viewState = new object[2];
			viewState[0] = bItem;
			viewState[1] = templateObj;
			return viewState;
		}
		#endregion
	}
}
