/*
 * A bar of buttons. Its layout and button appearance are kept in ViewState under keys that are
 * removed when set to the default, and each setter calls Changed. It also holds an editor style
 * and a button template outside the StateBag. SaveViewState packs [base state, style state,
 * template build-method name], or null when all three are empty, and LoadViewState rebuilds the
 * template by binding a delegate to the method of that name. Assign copies settings, style,
 * template and items from another ButtonBar, then calls the base.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Reflection;
using System.Web.UI.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	public class ButtonBar : Bar {
		private TableItemStyle editorStyle;
		private ITemplate buttonTemplate;
		#region Hidden Properties

		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.BarItemCollectionEditor", typeof(UITypeEditor))]
		public ButtonBarItemCollection BarItems {
			get { return barItemCollection as ButtonBarItemCollection; }
		}
		internal TableItemStyle EditorStyleInternal {
			get { return editorStyle; }
			set { editorStyle = value; }
		}
		internal ButtonBarType ButtonBarTypeInternal {
			get {
				object val = ViewState["BtnBarType"];
				// A missing key means Custom; setting Custom removes the key, so the default takes
				// no view state.
				return val == null ? ButtonBarType.Custom : (ButtonBarType)val;
			}
			set {
				if (value != ButtonBarType.Custom)
					ViewState["BtnBarType"] = value;
				else
					ViewState["BtnBarType"] = null;
			}
		}

		#endregion
		#region Properties
		[
		DefaultValue(ButtonBarType.Custom),
		Bindable(true)
		]
		public ButtonBarType ButtonBarType {
			get { return ButtonBarTypeInternal; }
			set { SetButtonBarType(value); }
		}
		[
		DefaultValue(typeof(Unit), "15px"),
		Bindable(true)
		]
		public Unit VerticalIndent {
			get {
				object val = ViewState["VertIndent"];
				// The int 15 converts implicitly to a 15-pixel Unit.
				return val == null ? 15 : (Unit)val;
			}
			set {
				// Only exactly 15px counts as the default: "15pt" is stored, because its unit type
				// differs.
				if (value != System.Web.UI.WebControls.Unit.Pixel(15))
					ViewState["VertIndent"] = value;
				else
					ViewState["VertIndent"] = null;
				Changed();
			}
		}
		[
		DefaultValue(VerticalPosition.Bottom),
		Bindable(true)
		]
		public VerticalPosition VerticalPosition {
			get {
				object val = ViewState["VertPos"];
				return val == null ? VerticalPosition.Bottom : (VerticalPosition)val;
			}
			set {
				if (value != VerticalPosition.Bottom)
					ViewState["VertPos"] = value;
				else
					ViewState["VertPos"] = null;
				Changed();
			}
		}
		[
		DefaultValue(HorizontalAlign.Left),
		Bindable(true)
		]
		public HorizontalAlign HorizontalPosition {
			get {
				object val = ViewState["HorPos"];
				return val == null ? HorizontalAlign.Left : (HorizontalAlign)val;
			}
			set {
				if (value != System.Web.UI.WebControls.HorizontalAlign.Left)
					ViewState["HorPos"] = value;
				else
					ViewState["HorPos"] = null;
				Changed();
			}
		}
		[
		DefaultValue(typeof(Unit), "24px"),
		Bindable(true)
		]
		public Unit BtnHeight {
			get {
				object val = ViewState["BtnHeight"];
				return val == null ? 24 : (Unit)val;
			}
			set {
				if (value != System.Web.UI.WebControls.Unit.Pixel(24))
					ViewState["BtnHeight"] = value;
				else
					ViewState["BtnHeight"] = null;
				Changed();
			}
		}
		[
		DefaultValue(typeof(Unit), "24px"),
		Bindable(true)
		]
		public Unit BtnWidth {
			get {
				object val = ViewState["BtnWidth"];
				return val == null ? 24 : (Unit)val;
			}
			set {
				if (value != System.Web.UI.WebControls.Unit.Pixel(24))
					ViewState["BtnWidth"] = value;
				else
					ViewState["BtnWidth"] = null;
				Changed();
			}
		}
		[
		DefaultValue(typeof(Color), "Control"),
		Bindable(true)
		]
		public Color BtnBackColor {
			get {
				object val = ViewState["BtnBackColor"];
				return val == null ? Color.FromKnownColor(KnownColor.Control) : (Color)val;
			}
			set {
				// Only the known color Control is treated as default; a custom color with the same
				// RGB values is stored, because its IsKnownColor is false.
				if (!value.IsKnownColor || value.ToKnownColor() != KnownColor.Control)
					ViewState["BtnBackColor"] = value;
				else
					ViewState["BtnBackColor"] = null;
				Changed();
			}
		}
		[
		DefaultValue(typeof(Unit), ""),
		Bindable(true)
		]
		public override Unit Height {
			get {
				object val = ViewState["Height"];
				return val == null ? Unit.Empty : (Unit)val;
			}
			set {
				if (value != Unit.Empty)
					ViewState["Height"] = value;
				else
					ViewState["Height"] = null;
				Changed();
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public TableItemStyle EditorStyle {
			get {
				// Created on first read; if the bar is already tracking, the new style tracks too,
				// so its later edits are saved.
				if (editorStyle == null) {
					editorStyle = new TableItemStyle();
					if (IsTrackingViewState)
						((IStateManager)editorStyle).TrackViewState();
				}
				return editorStyle;
			}
		}
		/// <summary>
		/// The template is not in the StateBag; SaveViewState keeps it only when it is a
		/// CompiledTemplateBuilder.
		/// </summary>
		[
		Browsable(false),
		DefaultValue((string)null),
		PersistenceMode(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(ASPxGridBarBtnCell))
		]
		public virtual ITemplate ButtonTemplate {
			get { return buttonTemplate; }
			set { buttonTemplate = value; }
		}
		#endregion
		public ButtonBar() {
			barType = BarType.ButtonBar;
		}
		public ButtonBar(ButtonBarType buttonBarType) {
			barType = BarType.ButtonBar;
			// Set through the internal property, so the owner check in SetButtonBarType is skipped
			// and no change notice is sent.
			ButtonBarTypeInternal = buttonBarType;
		}
		protected override void CreateItemCollection() {
			barItemCollection = new ButtonBarItemCollection(this);
		}
		public override void Assign(Bar source) {
			ButtonBar buttonBar = source as ButtonBar;
			if (buttonBar != null) {
				// Set through the public property, so the owner's CheckButtonBarType is consulted.
				this.ButtonBarType = buttonBar.ButtonBarType;
				this.VerticalIndent = buttonBar.VerticalIndent;
				this.VerticalPosition = buttonBar.VerticalPosition;
				this.HorizontalPosition = buttonBar.HorizontalPosition;
				this.BtnHeight = buttonBar.BtnHeight;
				this.BtnWidth = buttonBar.BtnWidth;
				this.BtnBackColor = buttonBar.BtnBackColor;
				// The style is copied into a new instance rather than shared; reading
				// buttonBar.EditorStyle creates the source's style if it has none yet.
				this.editorStyle = new TableItemStyle();
				this.editorStyle.CopyFrom(buttonBar.EditorStyle);
				this.buttonTemplate = buttonBar.ButtonTemplate;
				// Items are rebuilt as new copies by BarItemCollection.Assign, not shared with the
				// source.
				this.barItemCollection.Assign((ButtonBarItemCollection)buttonBar.BarItems);
			}
			base.Assign(source);
		}
		private void SetButtonBarType(ButtonBarType value) {
			// The owner is consulted before the new type is stored.
			if (Owner != null)
				Owner.CheckButtonBarType(this, value);
			ButtonBarTypeInternal = value;
			Changed();
		}
		/// <summary>
		/// An explicit Height wins; otherwise the button height is used. With Height empty and
		/// BtnHeight at its default, the result is 24px.
		/// </summary>
		internal Unit GetHeight() {
			if (!Height.IsEmpty)
				return Height;
			return BtnHeight;
		}

		#region StateManagement
		protected override void LoadViewState(object savedState) {
			// Layout matches SaveViewState: [0] base state, [1] style state, [2] template method
			// name.
			if (savedState != null) {
				object[] viewState = (object[])savedState;
				if (viewState[0] != null)
					base.LoadViewState(viewState[0]);
				if (viewState[1] != null)
					((IStateManager)EditorStyle).LoadViewState(viewState[1]);
				if (viewState[2] != null) {
					// Binds to the instance method with the saved name on the naming container of
					// Owner.Owner; CreateDelegate throws if no such method with a matching
					// signature exists.
					BuildTemplateMethod buildTemplateMethod = (BuildTemplateMethod)Delegate.CreateDelegate(
						typeof(BuildTemplateMethod), ((Control)this.Owner.Owner).NamingContainer, (string)viewState[2]);
					this.buttonTemplate = new CompiledTemplateBuilder(buildTemplateMethod);
				}
				// A single notice after all parts are restored.
				Changed();
			}
		}
		protected override object SaveViewState() {
			object bItem = base.SaveViewState();
			object buttonStyle = null;
			object buttonTemplateObj = null;
			if (editorStyle != null)
				buttonStyle = ((IStateManager)editorStyle).SaveViewState();
			// Only compiled templates can be saved; the build method's name is read through the
			// private build method field by reflection.
			if (this.buttonTemplate != null && this.buttonTemplate is CompiledTemplateBuilder) {
				FieldInfo methodFieldInfo = Column.BuildTemplateMethodField(this.buttonTemplate);
				BuildTemplateMethod buildTemplateMethod = methodFieldInfo.GetValue(this.buttonTemplate) as BuildTemplateMethod;
				MethodInfo buildTemplateMethodInfo = buildTemplateMethod.Method;
				PropertyInfo propnameInfo = buildTemplateMethodInfo.GetType().GetProperty("Name",
					BindingFlags.Public | BindingFlags.Instance);
				buttonTemplateObj = propnameInfo.GetValue(buildTemplateMethodInfo, null);
			}
			// Returning null when nothing changed keeps view state empty for this bar.
			if (bItem == null && buttonStyle == null && buttonTemplateObj == null)
				return null;
			object[] viewState = new object[3];
			viewState[0] = bItem;
			viewState[1] = buttonStyle;
			viewState[2] = buttonTemplateObj;
			return viewState;
		}
		protected override void TrackViewState() {
			base.TrackViewState();
			// Only an existing style is told to track; one created later starts tracking in the
			// EditorStyle getter.
			if (editorStyle != null)
				((IStateManager)editorStyle).TrackViewState();
		}
		#endregion
	}
}
