using System;
using System.ComponentModel;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	public class StatusBarSection : BarItem {

		[ 
#if !DESIGN
		DefaultValue(StatusBarSectionType.Custom), Bindable(true)
#endif
		]
		public StatusBarSectionType StatusBarSectionType {
			get { 
				object result = ViewState["SBSectType"];
				return result != null ? (StatusBarSectionType)result : StatusBarSectionType.Custom;
			}
			set {
				if(value != StatusBarSectionType.Custom)
					ViewState["SBSectType"] = value;
				else
					ViewState["SBSectType"] = null;
				Changed();
			}
		}

		[ 
#if !DESIGN
		Bindable(true), DefaultValue("")
#endif
		]
		public string Caption {
			get { 
				object result = ViewState["Caption"];
				return result != null ? (string)result : "";
			}
			set {
				if(value != "")
					ViewState["Caption"] = value;
				else
					ViewState["Caption"] = null;
				Changed();
			}
		}

		[ 
#if !DESIGN
		DefaultValue(""), Bindable(true)
#endif
		]
		public string Text {
			get { 
				object result = ViewState["Text"];
				return result != null ? (string)result : "";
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
#if !DESIGN
		Bindable(true), DefaultValue(typeof(Unit), "")
#endif
		]
		public Unit Width {
			get { 
				object result = ViewState["Width"];
				return result != null ? (Unit)result : Unit.Empty;
			}
			set {
				if(!value.IsEmpty)
					ViewState["Width"] = value;
				else
					ViewState["Width"] = null;
				Changed();
			}
		}

		private ITemplate sectionTemplate = null;

		[
#if !DESIGN
		PersistenceMode(PersistenceMode.InnerProperty),
		DefaultValue(null),
		TemplateContainer(typeof(ASPxGridStatusBarSectionCell)),
		Browsable(false)
#endif
		]
		public virtual ITemplate SectionTemplate {
			get { return sectionTemplate; }
			set { sectionTemplate = value; }
		}

		public StatusBarSection() {}
		public StatusBarSection(StatusBarSectionType type) {
			StatusBarSectionType = type;
		}

		public override void Assign(BarItem source) {
			StatusBarSection src = source as StatusBarSection;
			if(src != null) {
				StatusBarSectionType = src.StatusBarSectionType;
				Caption = src.Caption;
				Text = src.Text;
				Width = src.Width;
				sectionTemplate = src.SectionTemplate;
			}
			base.Assign(source);
		}

		#region Implementation

		private string GetCaptionByType(StatusBarSectionType type) {
			switch(type) {
				case StatusBarSectionType.Status:
					return Owner.Owner.Owner.Owner.StatusBarSectionCaptions.StatusBarStatusSectionCaption;
				case StatusBarSectionType.PageIndex:
					return Owner.Owner.Owner.Owner.StatusBarSectionCaptions.StatusBarPageIndexSectionCaption;
				case StatusBarSectionType.VisibleInterval:
					return Owner.Owner.Owner.Owner.StatusBarSectionCaptions.StatusBarVisibleIntervalSectionCaption;
				case StatusBarSectionType.PageCount:
					return Owner.Owner.Owner.Owner.StatusBarSectionCaptions.StatusBarPageCountSectionCaption;
				case StatusBarSectionType.TotalVisible:
					return Owner.Owner.Owner.Owner.StatusBarSectionCaptions.StatusBarTotalVisibleSectionCaption;
				case StatusBarSectionType.TotalRows:
					return Owner.Owner.Owner.Owner.StatusBarSectionCaptions.StatusBarTotalRowsSectionCaption;
				case StatusBarSectionType.RecordCount:
					return Owner.Owner.Owner.Owner.StatusBarSectionCaptions.StatusBarRecordCountSectionCaption;
			}
			return "";
		}
		internal string GetSectionCaption() {
			if(Caption != "")
				return Caption;
			return GetCaptionByType(StatusBarSectionType);
		}

		private string GetTextByType(StatusBarSectionType type) {
			switch(type) {
				case StatusBarSectionType.Status:
					return Owner.Owner.Owner.Owner.GetStatusSectionText();
				case StatusBarSectionType.PageIndex:
					return Owner.Owner.Owner.Owner.GetPageIndexSectionText();
				case StatusBarSectionType.VisibleInterval:
					return Owner.Owner.Owner.Owner.GetVisibleIntervalSectionText();
				case StatusBarSectionType.PageCount:
					return Owner.Owner.Owner.Owner.GetPageCountSectionText();
				case StatusBarSectionType.TotalVisible:
					return Owner.Owner.Owner.Owner.GetTotalVisibleSectionText();
				case StatusBarSectionType.TotalRows:
					return Owner.Owner.Owner.Owner.GetTotalRowsSectionText();
				case StatusBarSectionType.RecordCount:
					return Owner.Owner.Owner.Owner.GetRecordCountSectionText();
			}
			return "";
		}
		internal string GetSectionText() {
			if(this.Text != "")
				return this.Text;
			return GetTextByType(this.StatusBarSectionType);
		}

		internal ITemplate GetSectionTemplate() {
			if(sectionTemplate != null)
				return sectionTemplate;
			if(((StatusBar)Owner.Owner).SectionTemplate != null)
				return ((StatusBar)Owner.Owner).SectionTemplate;
			if(Owner.Owner.Owner.Owner.StatusBarSectionTemplate != null)
				return Owner.Owner.Owner.Owner.StatusBarSectionTemplate;
			return null;
		}

		protected override void LoadViewState(object savedState) {
			if(savedState != null) {
				object[] state = (object[])savedState;
				if(state[0] != null)
					base.LoadViewState(state[0]);
				if(state[1] != null) {
					BuildTemplateMethod m;
					m = (BuildTemplateMethod)Delegate.CreateDelegate
						(typeof(BuildTemplateMethod), Owner.Owner.Owner.Owner.NamingContainer, (string)state[1]);
					sectionTemplate = new CompiledTemplateBuilder(m);
				}
				Changed();
			}
		}

		protected override object SaveViewState() {
			object state1 = base.SaveViewState();
			object state2 = null;
			if(sectionTemplate != null && sectionTemplate is CompiledTemplateBuilder) {
				MethodInfo info = (Column.BuildTemplateMethodField(sectionTemplate).GetValue(sectionTemplate)
					as BuildTemplateMethod).Method;
				state2 = info.GetType().GetProperty("Name", BindingFlags.Instance|BindingFlags.Public).GetValue(info, null);
			}
			if((state1 == null) && (state2 == null))
				return null;
			object[] state = new object[] { state1, state2 };
			return state;
		}

		#endregion
	}
}
