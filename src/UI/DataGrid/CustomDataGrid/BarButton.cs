/*
 * Describes one button of a button bar: its settings live in ViewState, and the values used to
 * render it are resolved by falling back from the button's own settings to its owners. Each setter
 * stores a value only when it differs from the default, then calls Changed(). The Get* methods
 * combine an explicit setting with defaults from Owner.Owner, cast to ButtonBar, and from the
 * fourth owner up the chain, which supplies images, titles, the render ID and a fallback template.
 * The button type drives a set of switches that pick the image, title, client handler name and
 * editor details. SaveViewState and LoadViewState carry a compiled button template across
 * postbacks by the name of its build method.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI.HtmlControls;
using System.Data;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	public class BarButton: BarItem {
		[
		Bindable(true),
		DefaultValue(BarButtonType.Custom)
		]
		public BarButtonType BarButtonType {
			get {
				object obj = ViewState["BarBtnType"];
				return (obj == null) ? BarButtonType.Custom : (BarButtonType) obj;
			}
			// Changed() runs on every assignment, even when the new value equals the old one.
			set {
				if(value != BarButtonType.Custom)
					ViewState["BarBtnType"] = value;
				else
					ViewState["BarBtnType"] = null;
				Changed();
			}
		}
		[
		Bindable(true),
		DefaultValue(typeof(Unit), "")
		]
		public Unit Height {
			get {
				object obj = ViewState["Height"];
				return (obj == null) ? Unit.Empty : (Unit) obj;
			}
			set {
				if(!value.IsEmpty)
					ViewState["Height"] = value;
				else
					ViewState["Height"] = null;
				Changed();
			}
		}
		[
		Bindable(true),
		DefaultValue(typeof(Unit), "")
		]
		public Unit Width {
			get {
				object obj = ViewState["Width"];
				return (obj == null) ? Unit.Empty : (Unit) obj;
			}
			set {
				if(!value.IsEmpty)
					ViewState["Width"] = value;
				else
					ViewState["Width"] = null;
				Changed();
			}
		}
		[
		Bindable(true),
		DefaultValue(typeof(Unit), "")
		]
		public Unit EditorWidth {
			get {
				object obj = ViewState["EdWidth"];
				return (obj == null) ? Unit.Empty : (Unit) obj;
			}
			set {
				if(!value.IsEmpty)
					ViewState["EdWidth"] = value;
				else
					ViewState["EdWidth"] = null;
				Changed();
			}
		}
		[
		Bindable(true),
		DefaultValue(typeof(Unit), ""),
		]
		public Unit HorizontalIndent {
			get {
				object obj = ViewState["Indent"];
				return (obj == null) ? Unit.Empty : (Unit) obj;
			}
			set {
				if(!value.IsEmpty)
					ViewState["Indent"] = value;
				else
					ViewState["Indent"] = null;
				Changed();
			}
		}
		[
		Bindable(true),
		DefaultValue(""),
		Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor", typeof(UITypeEditor))
		]
		public string ImageUrl {
			get {
				object obj = ViewState["ImageUrl"];
				return (obj == null) ? "" : (string) obj;
			}
			set {
				if(value != "")
					ViewState["ImageUrl"] = value;
				else
					ViewState["ImageUrl"] = null;
				Changed();
			}
		}
		[
		Bindable(true),
		DefaultValue(""),
		Editor("WebCtrl.UI.DataGrid.CustomDataGrid.Design.ImageUrlEditor", typeof(UITypeEditor))
		]
		public string ImageUrlNS4 {
			get {
				object obj = ViewState["ImageUrlNS4"];
				return (obj == null) ? "" : (string) obj;
			}
			set {
				if(value != "")
					ViewState["ImageUrlNS4"] = value;
				else
					ViewState["ImageUrlNS4"] = null;
				Changed();
			}
		}
		[
		Bindable(true),
		DefaultValue("")
		]
		public string Text {
			get {
				object obj = ViewState["Text"];
				return (obj == null) ? "" : (string) obj;
			}
			set {
				if(value != "")
					ViewState["Text"] = value;
				else
					ViewState["Text"] = null;
				Changed();
			}
		}
		[
		Bindable(true),
		DefaultValue("")
		]
		public string Title {
			get {
				object obj = ViewState["Title"];
				return (obj == null) ? "" : (string) obj;
			}
			set {
				if(value != "")
					ViewState["Title"] = value;
				else
					ViewState["Title"] = null;
				Changed();
			}
		}
		[
		Bindable(true),
		DefaultValue("")
		]
		public string EditorTitle {
			get {
				object obj = ViewState["EdTitle"];
				return (obj == null) ? "" : (string) obj;
			}
			set {
				if(value != "")
					ViewState["EdTitle"] = value;
				else
					ViewState["EdTitle"] = null;
				Changed();
			}
		}
		
		[TemplateContainer(typeof(ASPxGridBarBtnCell)), 
		PersistenceMode(PersistenceMode.InnerProperty),
		DefaultValue(null),
		Browsable(false)]
		public virtual ITemplate ButtonTemplate {
			get { return buttonTemplate; }
			set { buttonTemplate = value; }
		}
		private ITemplate buttonTemplate = null;

		public BarButton() {
		}
		/// <summary>
		/// Goes through the property setter, so passing Custom leaves ViewState empty and still
		/// calls Changed().
		/// </summary>
		public BarButton(BarButtonType type) {
			BarButtonType = type;
		}
		/// <summary>
		/// Each scalar is copied through its setter, so Changed() fires once per property. The
		/// template is copied by reference straight into the field. base.Assign runs even when the
		/// source is not a BarButton, in which case only the base part is copied.
		/// </summary>
		public override void Assign(BarItem source) {
			BarButton button = source as BarButton;
			if(button != null) {
				BarButtonType = button.BarButtonType;
				ImageUrl = button.ImageUrl;
				ImageUrlNS4 = button.ImageUrlNS4;
				HorizontalIndent = button.HorizontalIndent;
				Text = button.Text;
				Title = button.Title;
				EditorTitle = button.EditorTitle;
				Height = button.Height;
				Width = button.Width;
				EditorWidth = button.EditorWidth;
				this.buttonTemplate = button.ButtonTemplate;
			}
			base.Assign(source);
		}
		/// <summary>
		/// Precedence is the button's own template, then the ButtonBar's ButtonTemplate, then
		/// BarBtnTemplate on the fourth owner up the chain; null when none of them is set.
		/// </summary>
		internal ITemplate GetBtnTemplate() {
			if(buttonTemplate != null)
				return buttonTemplate;
			if((Owner.Owner as ButtonBar).ButtonTemplate != null)
				return (Owner.Owner as ButtonBar).ButtonTemplate;
			if((Owner.Owner.Owner.Owner).BarBtnTemplate != null)
				return (Owner.Owner.Owner.Owner).BarBtnTemplate;
			return null;
		}		
		internal Unit GetBtnHeight() {
			if(!Height.IsEmpty) return Height;
			return (Owner.Owner as ButtonBar).BtnHeight;
		}
		internal Unit GetBtnWidth() {
			if(!Width.IsEmpty) return Width;
			return (Owner.Owner as ButtonBar).BtnWidth;
		}
		/// <summary>
		/// An explicit EditorWidth wins; otherwise the resolved button width is doubled and keeps
		/// its unit. For example, 20px gives 40px and 10% gives 20%.
		/// </summary>
		internal Unit GetEditorWidth() {
			if(!EditorWidth.IsEmpty) return EditorWidth;
			Unit btnWidth = GetBtnWidth();
			return new Unit(btnWidth.Value * 2, btnWidth.Type);
		}
		/// <summary>
		/// Maps a button type to its image on the fourth owner's Images. PageIndexes, SelectPage
		/// and Custom have no case here and reach the default, which returns Img1x1 when Text is
		/// empty and "" when Text is set.
		/// </summary>
		private string GetImgUrlByType(BarButtonType type) { 			
			switch(type) {
				case BarButtonType.MoveFirst: return Owner.Owner.Owner.Owner.Images.ImgBBFirst;
				case BarButtonType.MovePrevPage: return Owner.Owner.Owner.Owner.Images.ImgBBPrevPage;
				case BarButtonType.MovePrev: return Owner.Owner.Owner.Owner.Images.ImgBBPrev;
				case BarButtonType.ChangePageSize: return Owner.Owner.Owner.Owner.Images.ImgBBChPS;
				case BarButtonType.MoveNext: return Owner.Owner.Owner.Owner.Images.ImgBBNext;
				case BarButtonType.MoveNextPage: return Owner.Owner.Owner.Owner.Images.ImgBBNextPage;
				case BarButtonType.MoveLast: return Owner.Owner.Owner.Owner.Images.ImgBBLast;
				case BarButtonType.GoToPage: return Owner.Owner.Owner.Owner.Images.ImgBBGoToPage;
				case BarButtonType.InsertRow: return Owner.Owner.Owner.Owner.Images.ImgBBIns;
				case BarButtonType.AppendRow: return Owner.Owner.Owner.Owner.Images.ImgBBAppend;
				case BarButtonType.EditRow: return Owner.Owner.Owner.Owner.Images.ImgBBEdit;
				case BarButtonType.DeleteRow: return Owner.Owner.Owner.Owner.Images.ImgBBDel;
				case BarButtonType.Refresh: return Owner.Owner.Owner.Owner.Images.ImgBBRefresh;
				case BarButtonType.Ok: return Owner.Owner.Owner.Owner.Images.ImgBBOk;
				case BarButtonType.Cancel: return Owner.Owner.Owner.Owner.Images.ImgBBCancel;
				case BarButtonType.Search: return Owner.Owner.Owner.Owner.Images.ImgBBSearch;				
				default: return (Text == "") ? Owner.Owner.Owner.Owner.Img1x1 : "";
			}
		}
		/// <summary>
		/// Same mapping as GetImgUrlByType, but it returns the NS4 variant of each image; the
		/// default branch is identical.
		/// </summary>
		private string GetImgUrlNS4ByType(BarButtonType type) {
			switch(type) {
				case BarButtonType.MoveFirst: return Owner.Owner.Owner.Owner.Images.ImgBBFirstNS4;
				case BarButtonType.MovePrevPage: return Owner.Owner.Owner.Owner.Images.ImgBBPrevPageNS4;
				case BarButtonType.MovePrev: return Owner.Owner.Owner.Owner.Images.ImgBBPrevNS4;
				case BarButtonType.ChangePageSize: return Owner.Owner.Owner.Owner.Images.ImgBBChPSNS4;
				case BarButtonType.MoveNext: return Owner.Owner.Owner.Owner.Images.ImgBBNextNS4;
				case BarButtonType.MoveNextPage: return Owner.Owner.Owner.Owner.Images.ImgBBNextPageNS4;
				case BarButtonType.MoveLast: return Owner.Owner.Owner.Owner.Images.ImgBBLastNS4;
				case BarButtonType.GoToPage: return Owner.Owner.Owner.Owner.Images.ImgBBGoToPageNS4;
				case BarButtonType.InsertRow: return Owner.Owner.Owner.Owner.Images.ImgBBInsNS4;
				case BarButtonType.AppendRow: return Owner.Owner.Owner.Owner.Images.ImgBBAppendNS4;
				case BarButtonType.EditRow: return Owner.Owner.Owner.Owner.Images.ImgBBEditNS4;
				case BarButtonType.DeleteRow: return Owner.Owner.Owner.Owner.Images.ImgBBDelNS4;
				case BarButtonType.Refresh: return Owner.Owner.Owner.Owner.Images.ImgBBRefreshNS4;
				case BarButtonType.Ok: return Owner.Owner.Owner.Owner.Images.ImgBBOkNS4;
				case BarButtonType.Cancel: return Owner.Owner.Owner.Owner.Images.ImgBBCancelNS4;
				case BarButtonType.Search: return Owner.Owner.Owner.Owner.Images.ImgBBSearchNS4;
				default: return (Text == "") ? Owner.Owner.Owner.Owner.Img1x1 : "";
			}
		}
		/// <summary>
		/// The flag picks one of two parallel chains. Each chain checks its explicit URL first,
		/// then falls back to the type-based image. For example, isNetscape4 false with an empty
		/// ImageUrl and type MoveNext yields Images.ImgBBNext.
		/// </summary>
		internal string GetBtnImgUrl(bool isNetscape4) {
			if(isNetscape4) {
				if(ImageUrlNS4 != "")
					return ImageUrlNS4;
				return GetImgUrlNS4ByType(BarButtonType);
			}
			else {
				if(ImageUrl != "")
					return ImageUrl;
				return GetImgUrlByType(BarButtonType);
			}
		}
		
		/// <summary>
		/// Unlike the image switches, this one has a case for PageIndexes. SelectPage and Custom
		/// get an empty title.
		/// </summary>
		private string GetTitleByType(BarButtonType type) {
			switch(type) {
				case BarButtonType.MoveFirst: return Owner.Owner.Owner.Owner.ButtonTitles.TitleFirstRow;
				case BarButtonType.MovePrevPage: return Owner.Owner.Owner.Owner.ButtonTitles.TitlePreviousPage;
				case BarButtonType.MovePrev: return Owner.Owner.Owner.Owner.ButtonTitles.TitlePreviousRow;
				case BarButtonType.ChangePageSize: return Owner.Owner.Owner.Owner.ButtonTitles.TitleChangePageSize;
				case BarButtonType.MoveNext: return Owner.Owner.Owner.Owner.ButtonTitles.TitleNextRow;
				case BarButtonType.MoveNextPage: return Owner.Owner.Owner.Owner.ButtonTitles.TitleNextPage;
				case BarButtonType.MoveLast: return Owner.Owner.Owner.Owner.ButtonTitles.TitleLastRow;
				case BarButtonType.GoToPage: return Owner.Owner.Owner.Owner.ButtonTitles.TitleGoToPage;
				case BarButtonType.PageIndexes: return Owner.Owner.Owner.Owner.ButtonTitles.TitlePageIndex;
				case BarButtonType.InsertRow: return Owner.Owner.Owner.Owner.ButtonTitles.TitleInsertRow;
				case BarButtonType.AppendRow: return Owner.Owner.Owner.Owner.ButtonTitles.TitleAppendRow;
				case BarButtonType.EditRow: return Owner.Owner.Owner.Owner.ButtonTitles.TitleEditRow;
				case BarButtonType.DeleteRow: return Owner.Owner.Owner.Owner.ButtonTitles.TitleDeleteRow;
				case BarButtonType.Refresh: return Owner.Owner.Owner.Owner.ButtonTitles.TitleRefresh;
				case BarButtonType.Ok: return Owner.Owner.Owner.Owner.ButtonTitles.TitleSaveChanges;
				case BarButtonType.Cancel: return Owner.Owner.Owner.Owner.ButtonTitles.TitleCancelChanges;
				case BarButtonType.Search: return Owner.Owner.Owner.Owner.ButtonTitles.TitleSearch;
				default: return "";
			}
		}
		internal string GetBtnTitle() {
			if(Title != "") return Title;
			return GetTitleByType(BarButtonType);
		}
		internal Color GetBtnBackColor() { return (Owner.Owner as ButtonBar).BtnBackColor; }
		/// <summary>
		/// Returns the name of the ASPxGrid handler procedure for the type. Custom has its own
		/// entry here, so only types outside these cases yield "".
		/// </summary>
		private string GetHandlerNameByType(BarButtonType type) {
			switch(type) {
				case BarButtonType.MoveFirst: return ASPxGrid.ProcNameBBFirst;
				case BarButtonType.MovePrevPage: return ASPxGrid.ProcNameBBPrevPage;
				case BarButtonType.MovePrev: return ASPxGrid.ProcNameBBPrev;
				case BarButtonType.ChangePageSize: return ASPxGrid.ProcNameBBChangePageSize;
				case BarButtonType.MoveNext: return ASPxGrid.ProcNameBBNext;
				case BarButtonType.MoveNextPage: return ASPxGrid.ProcNameBBNextPage;
				case BarButtonType.MoveLast: return ASPxGrid.ProcNameBBLast;
				case BarButtonType.GoToPage: return ASPxGrid.ProcNameBBGoToPage;
				case BarButtonType.PageIndexes: return ASPxGrid.ProcNameBBPageIndex;
				case BarButtonType.InsertRow: return ASPxGrid.ProcNameBBIns;
				case BarButtonType.AppendRow: return ASPxGrid.ProcNameBBAppend;
				case BarButtonType.EditRow: return ASPxGrid.ProcNameBBEdit;
				case BarButtonType.DeleteRow: return ASPxGrid.ProcNameBBDel;
				case BarButtonType.Refresh: return ASPxGrid.ProcNameBBRefresh;
				case BarButtonType.Ok: return ASPxGrid.ProcNameBBOk;
				case BarButtonType.Cancel: return ASPxGrid.ProcNameBBCancel;
				case BarButtonType.SelectPage: return ASPxGrid.ProcNameBBSelectPage;
				case BarButtonType.Search: return ASPxGrid.ProcNameBBSearch;
				case BarButtonType.Custom: return ASPxGrid.ProcNameBBCustom;
				default: return "";
			}
		}
		internal string GetBtnHandlerName() {
			return GetHandlerNameByType(BarButtonType);
		}
		/// <summary>
		/// Exactly three types have an editor: ChangePageSize, GoToPage and Search. The editor-ID,
		/// key-press handler and editor-title switches all use this same set, so adding an editor
		/// type means updating all three.
		/// </summary>
		private string GetEditorIdByType(BarButtonType type) {
			switch(type) {
				case BarButtonType.ChangePageSize: return "PageSizeEdit";
				case BarButtonType.GoToPage: return "GoToPageEdit";				
				case BarButtonType.Search: return "SearchEdit";				
				default: return "";
			}
		}
		/// <summary>
		/// The ID is RenderID, then the editor suffix, then CreateBarButtonID(this). For example, a
		/// Search button gives RenderID + "SearchEdit" + its button ID. Types without an editor get
		/// "" and never touch the owner chain.
		/// </summary>
		internal string GetEditorId() {
			string editorId = GetEditorIdByType(BarButtonType);
			if(editorId != "") return Owner.Owner.Owner.Owner.RenderID + editorId + Owner.Owner.Owner.Owner.CreateBarButtonID(this);
			return "";
		}
		private string GetEditKeyPressHandlerNameByType(BarButtonType type) {
			switch(type) {
				case BarButtonType.ChangePageSize: return ASPxGrid.ProcNameBBChangePageSizeEditKeyPress;
				case BarButtonType.GoToPage: return ASPxGrid.ProcNameBBGoToPageEditKeyPress;
				case BarButtonType.Search: return ASPxGrid.ProcNameBBSearchEditKeyPress;
				default: return "";
			}
		}
		internal string GetEditKeyPressHandlerName() {
			return GetEditKeyPressHandlerNameByType(BarButtonType);
		}
		private string GetEditorTitleByType(BarButtonType type) {
			switch(type) {
				case BarButtonType.ChangePageSize: return Owner.Owner.Owner.Owner.ButtonTitles.TitleChangePageSizeEdit;
				case BarButtonType.GoToPage: return Owner.Owner.Owner.Owner.ButtonTitles.TitleGoToPageEdit;
				case BarButtonType.Search: return Owner.Owner.Owner.Owner.ButtonTitles.TitleSearchEdit;
				default: return "";
			}
		}
		/// <summary>
		/// An explicit EditorTitle wins; otherwise the type's editor title from ButtonTitles is
		/// used, and it is empty for types without an editor.
		/// </summary>
		internal string GetEditorTitle() {
			if(EditorTitle != "") return EditorTitle;
			return GetEditorTitleByType(BarButtonType);
		}
		/// <summary>
		/// The button style comes from Owner.Owner without a ButtonBar cast, while the editor style
		/// needs the cast for EditorStyleInternal.
		/// </summary>
		internal TableItemStyle GetBtnStyle() { return Owner.Owner.StyleInternal; }
		internal TableItemStyle GetEditorStyle() { return (Owner.Owner as ButtonBar).EditorStyleInternal; }
		/// <summary>
		/// Expects the two-slot array written by SaveViewState: slot 0 holds the base state and
		/// slot 1 holds the template build-method name. The template is rebuilt by binding a
		/// BuildTemplateMethod delegate to the method of that name on the fourth owner's
		/// NamingContainer, so that method must exist there by the same name.
		/// </summary>
		protected override void LoadViewState(object savedState) {
			if(savedState != null) {
				object[] myState = (object[])savedState;
				if(myState[0] != null)
					base.LoadViewState(myState[0]);
				if(myState[1] != null) {
					BuildTemplateMethod templateMethod = (BuildTemplateMethod)
						Delegate.CreateDelegate(
						typeof(BuildTemplateMethod),
						((Control) Owner.Owner.Owner.Owner).NamingContainer,
						(string) myState[1]);
					buttonTemplate = new CompiledTemplateBuilder(templateMethod);
				}
				// Called after any non-null state is restored, even when both slots were null.
				Changed();
			}
		}
		/// <summary>
		/// Only the build-method name is saved, not the template itself. Templates of any other
		/// ITemplate type produce no name, so they are not restored by LoadViewState.
		/// </summary>
		protected override object SaveViewState() {
			object baseState = base.SaveViewState();
			object templateMethodName = null;
			if(buttonTemplate != null && buttonTemplate is CompiledTemplateBuilder) {
				// The build method is read from the private build method field of
				// CompiledTemplateBuilder through reflection.
				System.Reflection.FieldInfo field = Column.BuildTemplateMethodField(buttonTemplate);
				BuildTemplateMethod method = field.GetValue(buttonTemplate) as BuildTemplateMethod;
				System.Reflection.MethodInfo info = method.Method;
				// Reads MethodInfo.Name through reflection on the runtime type of info, so the
				// name is stored as a plain object in slot 1.
				templateMethodName = info.GetType().GetProperty(
					"Name",
					System.Reflection.BindingFlags.Public |
					System.Reflection.BindingFlags.Instance).GetValue(
					info, 
					null);
			}
			// Returns null when neither part has content, which LoadViewState treats as nothing to
			// restore. Otherwise the slot order must match the reads in LoadViewState.
			if(baseState == null &&	templateMethodName == null)	return null;
			object[] myState = new object[2];
			myState[0] = baseState;
			myState[1] = templateMethodName;
			return myState;
		}
	}
}
