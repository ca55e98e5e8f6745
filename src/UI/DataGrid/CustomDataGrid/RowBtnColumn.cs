/*
 * Builds a grid column that shows one command button per row (insert, append, edit, delete, ok,
 * cancel or blank), plus a fixed-width indent column used when rows are grouped. Button choices,
 * width and colors live in ViewState only when they differ from their fallback, and each setter
 * asks the owning grid to rebuild its controls when an owner is attached. CreateCell and
 * InitializeCell choose the button from the item type and the grid's editing mode, then either
 * instantiate a row-button template or build an image button. That button's image, client click
 * handler and tooltip come from the GetImgSrc, GetProcName and GetTitle lookups. SetVisibleIndex
 * keeps button columns at the edges of the visible columns, and the view-state overrides store
 * base state next to a reference to a compiled template.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	public class RowBtnColumn : RowBtnBaseColumn
	{
		/// <summary>
		/// Per-column template; when null, GetRowBtnTemplate falls back to the grid-wide template.
		/// Base ViewState does not hold it, so SaveViewState and LoadViewState persist it in their
		/// own slot.
		/// </summary>
		private ITemplate rowBtnTemplate;

		[
        TemplateContainer(typeof(ASPxGridRowBtnCell)), 
        PersistenceMode(PersistenceMode.InnerProperty), 
        DefaultValue(null), 
        Browsable(false)
		]
		public virtual ITemplate RowBtnTemplate
		{
			get { return this.rowBtnTemplate; }
			// Resetting the owner's created controls makes the grid rebuild its cells, so the new
			// template takes effect on the next render.
			set
			{
				this.rowBtnTemplate = value;
				if(this.owner != null)
					this.owner.ResetControlsCreated();
			}
		}

		// buttons ==========================================

		[
        DefaultValue(RowButton.Insert), 
        Category("Buttons")
		]
		public RowButton HeaderPanelButton 
		{
			get
			{
				object obj = this.ViewState["HdrPanelBtn"];
				return (obj == null) ? RowButton.Insert : (RowButton)obj;
			}			
			// Indicator is ignored and the old value stays. Assigning the default (Insert) clears
			// the ViewState entry rather than storing it, so the getter's fallback supplies it.
			// The other three button properties follow the same pattern with their own defaults.
			set
			{
				if((value != RowButton.Indicator))
				{
          if(value == RowButton.Insert)
            this.ViewState["HdrPanelBtn"] = null;
          else this.ViewState["HdrPanelBtn"] = value;
					if(owner != null)
						owner.ResetControlsCreated();
				}
			}
		}
		/// <summary>
		/// Button shown on ordinary and alternating data rows.
		/// </summary>
		[
        DefaultValue(RowButton.Delete), 
        Category("Buttons")
		]
		public RowButton RowButton 
		{
			get
			{
				object obj = this.ViewState["RowButton"];
				return (obj == null) ? RowButton.Delete : (RowButton)obj;
			}			
			set
			{
				if((value != RowButton.Indicator))
				{
          if(value == RowButton.Delete)
            this.ViewState["RowButton"] = null;
          else this.ViewState["RowButton"] = value;
					if(owner != null)
						owner.ResetControlsCreated();
				}
			}
		}

		/// <summary>
		/// Header button used while the grid is in editing mode, in place of HeaderPanelButton.
		/// </summary>
		[
        DefaultValue(RowButton.Cancel), 
        Category("Buttons")
		]
		public RowButton EditHeaderPanelButton 
		{
			get
			{
				object obj = this.ViewState["EditHdrPanelBtn"];
				return (obj == null) ? RowButton.Cancel : (RowButton)obj;
			}			
			set
			{
				if((value != RowButton.Indicator))
				{
          if(value == RowButton.Cancel)
            this.ViewState["EditHdrPanelBtn"] = null;
          else this.ViewState["EditHdrPanelBtn"] = value;
					if(owner != null)
						owner.ResetControlsCreated();
				}
			}
		}
		/// <summary>
		/// Button shown on the row being edited.
		/// </summary>
		[
        DefaultValue(RowButton.Ok), 
        Category("Buttons")
		]
		public RowButton EditRowButton 
		{
			get
			{
				object obj = this.ViewState["EditRowButton"];
				return (obj == null) ? RowButton.Ok : (RowButton)obj;
			}			
			set
			{
				if((value != RowButton.Indicator))
				{
          if(value == RowButton.Ok)
            this.ViewState["EditRowButton"] = null;
          else this.ViewState["EditRowButton"] = value;
					if(owner != null)
						owner.ResetControlsCreated();
				}
			}
		}

		// appearance
		public override Unit Width
		{
			// Resolution order: an explicit ViewState value, then the grid's RowBtnWidth, then 15
			// pixels when the column has no owner.
			get
			{
				object obj = this.ViewState["Width"];
				if(obj != null) return (Unit)obj;
				if(owner != null) return owner.RowBtnWidth;
				return new Unit(15);
			}
			// Stores only a value that differs from what the getter would fall back to. With an
			// owner RowBtnWidth of 20, setting 20 clears the entry so later changes to the grid
			// width flow through, while setting 25 is kept.
			set
			{
				if(owner != null && value != owner.RowBtnWidth ||
					owner == null && value != new Unit(15))
					this.ViewState["Width"] = value;
				else
          this.ViewState["Width"] = null;

				if(this.owner != null)
					this.owner.ResetControlsCreated();
			}
		}
		/// <summary>
		/// Same store-only-if-different rule as Width, falling back to the grid's RowBtnBackColor
		/// and then to the system Control color.
		/// </summary>
		public override Color BackColor 
		{
			get
			{
				object obj = this.ViewState["BackColor"];
				if(obj != null) return (Color)obj;
				if(owner != null) return owner.RowBtnBackColor;
				return Color.FromKnownColor(KnownColor.Control);
			}			
			set
			{
				if(owner != null && value != owner.RowBtnBackColor ||
					owner == null && value != Color.FromKnownColor(KnownColor.Control))
					this.ViewState["BackColor"] = value;
				else
          this.ViewState["BackColor"] = null;

				if(this.owner != null)
					this.owner.ResetControlsCreated();
			}
		}
		/// <summary>
		/// Falls back to the owner's header style back color, so header buttons match the header
		/// unless set explicitly.
		/// </summary>
		public override Color HeaderBtnBackColor
		{
			get
			{
				object obj = this.ViewState["HeaderBtnBackColor"];
				if(obj != null) return (Color)obj;
				if(owner != null) return owner.HeaderStyle.BackColor;
				return Color.FromKnownColor(KnownColor.Control);
			}			
			set
			{
				if(owner != null && value != owner.HeaderStyle.BackColor ||
					owner == null && value != Color.FromKnownColor(KnownColor.Control))
					this.ViewState["HeaderBtnBackColor"] = value;
				else
          this.ViewState["HeaderBtnBackColor"] = null;

				if(this.owner != null)
					this.owner.ResetControlsCreated();
			}
		}

		/// <summary>
		/// The template is copied straight into the field, skipping the setter's owner reset. The
		/// button properties go through their setters, which reapply the default-clearing rule and
		/// reset the owner when one is attached.
		/// </summary>
		public override void Assign(Column source)
		{
			base.Assign(source);
			RowBtnColumn rbcSource = source as RowBtnColumn;
			if(rbcSource != null)
			{
				this.rowBtnTemplate = rbcSource.RowBtnTemplate;

				this.RowButton = rbcSource.RowButton;
				this.HeaderPanelButton = rbcSource.HeaderPanelButton;
				this.EditRowButton = rbcSource.EditRowButton;
				this.EditHeaderPanelButton = rbcSource.EditHeaderPanelButton;
			}
		}

		protected override string ColumnType { get { return "RowBtnColumn"; } }

		/// <summary>
		/// Without an owner, or before its columns are initialized, the index is only recorded.
		/// Otherwise a requested index that would land among the data columns is moved to the
		/// nearer edge of the block of non-button columns.
		/// </summary>
		protected override void SetVisibleIndex(int newVisibleIndex)
		{
			if(owner != null && owner.ColumnsInitialized)
			{
				if(owner.VisibleColumns.Count > 0)
				{
					int firstDetailButtonIndex = 0;
					int lastDatailButtonIndex = owner.VisibleColumns.Count - 1;
					bool thisButtonIncluded1 = false;
					bool thisButtonIncluded2 = false;
					// Counts the leading run of button columns, stopping at the last index at the
					// latest, and notes whether this column is part of that run.
					while(firstDetailButtonIndex < owner.VisibleColumns.Count - 1 &&
						owner.VisibleColumns[firstDetailButtonIndex] is RowBtnColumn)
					{
						if(owner.VisibleColumns[firstDetailButtonIndex] == this)
							thisButtonIncluded1 = true;
						firstDetailButtonIndex ++;
					}
					// When the forward scan already reached the last index, the trailing scan is
					// skipped.
					if(firstDetailButtonIndex != lastDatailButtonIndex)
						while(lastDatailButtonIndex >= 0 &&
							owner.VisibleColumns[lastDatailButtonIndex] is RowBtnColumn)
						{
							if(owner.VisibleColumns[lastDatailButtonIndex] == this)
								thisButtonIncluded2 = true;
							lastDatailButtonIndex --;
						}
					// Moving this column frees its own slot, so the boundary of the run that
					// contains it shifts by one.
					if(thisButtonIncluded1) firstDetailButtonIndex --;
					if(thisButtonIncluded2) lastDatailButtonIndex ++;

					// Example: visible [this, B, D, D, D, B] gives first = 1 and last = 4. A
					// request for 3 (distance 2 left, 1 right) becomes 5, and a request for 2
					// becomes 1. Ties go to the left edge.
					if(newVisibleIndex > firstDetailButtonIndex && newVisibleIndex < lastDatailButtonIndex)
					{
						if(newVisibleIndex - firstDetailButtonIndex <= lastDatailButtonIndex - newVisibleIndex)
							newVisibleIndex = firstDetailButtonIndex;
						else
							newVisibleIndex = lastDatailButtonIndex + 1;
					}
				}
				base.SetVisibleIndex(newVisibleIndex);
				return;
			}
			
			this.VisibleIndexInternal = newVisibleIndex;
		}
		/// <summary>
		/// The column's own template wins over the grid's template.
		/// </summary>
		protected override ITemplate GetRowBtnTemplate()
		{
			if(this.rowBtnTemplate == null)
				return this.owner.RowBtnTemplate;
			return this.rowBtnTemplate;
		}
		/// <summary>
		/// With a template, returns an ASPxGridRowBtnCell carrying the button, image, width and
		/// height for the item type. Without a template, or for item types not listed, returns a
		/// plain TableCell for InitializeCell to fill.
		/// </summary>
		protected override TableCell CreateCell(int columnIndex, ASPxGridItem item)
		{
			if(GetRowBtnTemplate() != null)
			{
				switch(item.ItemType)
				{
					case ItemType.Header:
						if(owner.IsEditingMode())
							return new ASPxGridRowBtnCell(owner, item, EditHeaderPanelButton, 
								GetImgSrc(EditHeaderPanelButton, false), Width, owner.GetHeaderHeight());
						return new ASPxGridRowBtnCell(owner, item, HeaderPanelButton, 
							GetImgSrc(HeaderPanelButton, false), Width, owner.GetHeaderHeight());

					case ItemType.Item:
					case ItemType.AlternatingItem:		
						// With previews shown, the button cell also covers the preview row, so the
						// heights are added when their units match. For example, 20px plus a 40px
						// preview gives 60px. Empty, percentage or mismatched units leave the item
						// height as it is.
						Unit rowHeight = owner.ItemHeight;
						if(owner.AppearanceOptions.ShowPreview && !rowHeight.IsEmpty && rowHeight.Type != UnitType.Percentage)
							if(!owner.PreviewHeight.IsEmpty)
								if(owner.PreviewHeight.Type == rowHeight.Type)
									rowHeight = new Unit(rowHeight.Value + owner.PreviewHeight.Value, rowHeight.Type);
						return new ASPxGridRowBtnCell(owner, item, RowButton, GetImgSrc(RowButton, false), Width, rowHeight);
	
					case ItemType.EditItem:
						// Edit rows use EditItemHeight unless it is empty, then the same preview
						// adjustment applies.
						Unit editRowHeight = owner.EditItemHeight.IsEmpty ? owner.ItemHeight : owner.EditItemHeight;
						if(owner.AppearanceOptions.ShowPreview && !editRowHeight.IsEmpty && editRowHeight.Type != UnitType.Percentage)
							if(!owner.PreviewHeight.IsEmpty)
								if(owner.PreviewHeight.Type == editRowHeight.Type)
									editRowHeight = new Unit(editRowHeight.Value + owner.PreviewHeight.Value, editRowHeight.Type);
						return new ASPxGridRowBtnCell(owner, item, EditRowButton, GetImgSrc(EditRowButton, false), Width, editRowHeight);

					// Group rows get a blank button at item height.
					case ItemType.GroupItem:
						return new ASPxGridRowBtnCell(owner, item, RowButton.Empty, 
							GetImgSrc(RowButton.Empty, false), Width, owner.ItemHeight);
				}
			}
			return new TableCell();
		}

		/// <summary>
		/// ns4 selects the Netscape 4 image variant. Empty maps to the 1x1 spacer, and any unlisted
		/// value, such as Indicator, gives an empty string.
		/// </summary>
		private string GetImgSrc(RowButton button, bool ns4)
		{
			switch(button)
			{
				case RowButton.Insert:
					return (!ns4) ? owner.Images.ImgRBIns : owner.Images.ImgRBInsNS4;
				case RowButton.Append:
					return (!ns4) ? owner.Images.ImgRBAppend : owner.Images.ImgRBInsNS4;
				case RowButton.Edit:
					return (!ns4) ? owner.Images.ImgRBEdit : owner.Images.ImgRBEditNS4;
				case RowButton.Delete:
					return (!ns4) ? owner.Images.ImgRBDel : owner.Images.ImgRBDelNS4;
				case RowButton.Ok:
					return (!ns4) ? owner.Images.ImgRBOk : owner.Images.ImgRBOkNS4;
				case RowButton.Cancel:
					return (!ns4) ? owner.Images.ImgRBCancel : owner.Images.ImgRBCancelNS4;
				case RowButton.Empty:
					return owner.Img1x1;
			}
			return "";
		}	
		/// <summary>
		/// Maps the button to the client-side script function name that handles its click.
		/// </summary>
		private string GetProcName(RowButton button)
		{
			switch(button)
			{
				case RowButton.Insert:
					return ASPxGrid.ProcNameRBIns;
				case RowButton.Append:
					return ASPxGrid.ProcNameRBAppend;
				case RowButton.Edit:
					return ASPxGrid.ProcNameRBEdit;
				case RowButton.Delete:
					return ASPxGrid.ProcNameRBDel;
				case RowButton.Ok:
					return ASPxGrid.ProcNameRBOk;
				case RowButton.Cancel:
					return ASPxGrid.ProcNameRBCancel;
				case RowButton.Empty:
					return ASPxGrid.ProcNameRBNone;
			}
			return "";
		}
		/// <summary>
		/// Tooltip text for the button; Empty and unlisted values give an empty title.
		/// </summary>
		private string GetTitle(RowButton button)
		{
			switch(button)
			{
				case RowButton.Insert:
					return owner.ButtonTitles.TitleInsertRow;
				case RowButton.Append:
					return owner.ButtonTitles.TitleAppendRow;
				case RowButton.Edit:
					return owner.ButtonTitles.TitleEditRow;
				case RowButton.Delete:
					return owner.ButtonTitles.TitleDeleteRow;
				case RowButton.Ok:
					return owner.ButtonTitles.TitleSaveChanges;
				case RowButton.Cancel:
					return owner.ButtonTitles.TitleCancelChanges;
			}
			return "";
		}

		/// <summary>
		/// The onclick handler is added only when the grid is enabled and passes the event object
		/// only for Netscape5 browsers. The row id, suffixed "RB", is written whether or not the
		/// grid is enabled.
		/// </summary>
		private void SetId(TableCell cell, ASPxGridItem item, RowButton button)
		{
			if(owner.Enabled)
				cell.Attributes.Add("onclick", GetProcName(button) + "(" + (owner.Browser.browserType == BrowserType.Netscape5 ? "event" : "") + ")");
			cell.Attributes.Add("id", owner.CreateRowID(item.Row, "RB"));
		}
		/// <summary>
		/// Unless a template is used, each branch builds an image button and leaves it in img. The
		/// code after the switch sets its width and adds it to the cell. Netscape 4 gets an
		/// ImgButtonControlNS4 with an inline click script; other browsers get an ImgButtonControl,
		/// with click, id and title placed on the cell.
		/// </summary>
		protected override bool InitializeCell(TableCell cell, int columnIndex, ASPxGridItem item)
		{
			WebControl img = null;
			switch(item.ItemType)
			{
				case ItemType.Header:
					if(GetRowBtnTemplate() == null)
					{
            Unit headerHeight = owner.GetHeaderHeight();

						// The header button belongs to no row, so its Netscape 4 click script
						// passes the grid's render ID and an empty row ID.
						if(this.owner.Browser.browserType == BrowserType.Netscape4)
						{
							ImgButtonControlNS4 img1 = new ImgButtonControlNS4(owner.LayoutOptions.FlatStyle);
						
							if(owner.IsEditingMode())
							{
								img1.ImgSrc = GetImgSrc(EditHeaderPanelButton, true);
								if(owner.Enabled)
									img1.OnClick = GetProcName(EditHeaderPanelButton) + "(\"" + owner.RenderID + "\", \"\")";
							}
							else
							{
								img1.ImgSrc = GetImgSrc(HeaderPanelButton, true);
								if(owner.Enabled)
									img1.OnClick = GetProcName(HeaderPanelButton) + "(\"" + owner.RenderID + "\",\"\")";
							}

							img1.Img1x1 = this.owner.Img1x1;

							img1.Height = (headerHeight.Type != UnitType.Percentage) ? headerHeight : new Unit(100, UnitType.Percentage);
							img1.Width = (Width.Type != UnitType.Percentage) ? Width : new Unit(100, UnitType.Percentage);

							img = img1;
						}
						else
						{
							ImgButtonControl img2 = new ImgButtonControl(true);

							// Flat or hot-track layouts give the header button the header button
							// style, otherwise the row button style. At design time the same
							// attributes are written inline rather than by class name.
							if(!owner.DesignTime)
								img2.CssClass = owner.LayoutOptions.FlatStyle || owner.LayoutOptions.HotTrack ?
									owner.GetHeaderButtonStyleName() : owner.GetRowButtonStyleName();
							else
								owner.AddStyleAttributes(img2.Style, owner.LayoutOptions.FlatStyle || owner.LayoutOptions.HotTrack ? 
									                                   owner.GetHeaderButtonStyleAttributes() : owner.GetRowButtonStyleAttributes());
							if(owner.IsEditingMode())
							{
								img2.ImgSrc = GetImgSrc(EditHeaderPanelButton, false);
								if(owner.Enabled)
									SetId(cell, item, EditHeaderPanelButton);
								cell.Attributes.Add("title", GetTitle(EditHeaderPanelButton));
							}
							else
							{
								img2.ImgSrc = GetImgSrc(HeaderPanelButton, false);
								if(owner.Enabled)
									SetId(cell, item, HeaderPanelButton);
								cell.Attributes.Add("title", GetTitle(HeaderPanelButton));
							}

							// Hover script is added only when the button for the current mode
							// (browse or editing) is not Empty.
							if(owner.LayoutOptions.HotTrack && owner.Enabled && this.owner.Browser.browserType != BrowserType.Netscape4 &&
								(HeaderPanelButton != RowButton.Empty && owner.ControlMode == ControlMode.Browse ||
								EditHeaderPanelButton != RowButton.Empty && owner.IsEditingMode()))
							{
								Color bkColor = owner.LayoutOptions.FlatStyle ? owner.RowBtnHotTrackBackColor : owner.BrightBtnBorder;
								Color bdColor = owner.LayoutOptions.FlatStyle ? owner.RowBtnHotTrackBorderColor : owner.DarkBtnBorder;
								
								// Flat style uses the hot-track colors and the other style uses
								// the bright and dark border colors, both written as HTML color
								// strings. Netscape5 also passes the element as the first
								// argument.
								img2.OnMouseMove = "OnBMMove(" + (owner.Browser.browserType == BrowserType.Netscape5 ? "this," : "") + 
									(owner.LayoutOptions.FlatStyle ? "true," : "false,") + "\"" + 
									ColorTranslator.ToHtml(bkColor) + "\",\"" + 
									ColorTranslator.ToHtml(bdColor) + "\")";
								img2.OnMouseOut = "OnBMOut()";
							}
							
							img2.Height = (headerHeight.Type != UnitType.Percentage)  ? headerHeight : new Unit(100, UnitType.Percentage);
							img = img2;
						}

						// Percentage header heights are not set on the cell; the image uses 100%
						// instead.
						if(headerHeight.Type != UnitType.Percentage) cell.Height = headerHeight;
					}
					else GetRowBtnTemplate().InstantiateIn(cell);
						
					// Netscape 4 header cells are left-aligned on both the template and
					// non-template paths.
					if(owner.Browser.browserType == BrowserType.Netscape4) 
						cell.Attributes.Add("align", "left");
					break;

				case ItemType.Item:
				case ItemType.AlternatingItem:
				case ItemType.EditItem:
					if(GetRowBtnTemplate() == null)
					{
						// Same height rule as CreateCell: edit height when set, plus preview
						// height when units match.
						Unit rowHeight = (item.ItemType == ItemType.EditItem && !owner.EditItemHeight.IsEmpty) ?
							owner.EditItemHeight : owner.ItemHeight;
						if(owner.AppearanceOptions.ShowPreview && !rowHeight.IsEmpty && rowHeight.Type != UnitType.Percentage)
							if(!owner.PreviewHeight.IsEmpty)
								if(owner.PreviewHeight.Type == rowHeight.Type)
									rowHeight = new Unit(rowHeight.Value + owner.PreviewHeight.Value, rowHeight.Type);

						// The Netscape 4 click script passes both the grid's render ID and the row
						// ID, so the handler knows which row was clicked.
						if(this.owner.Browser.browserType == BrowserType.Netscape4)
						{
							ImgButtonControlNS4 img1 = new ImgButtonControlNS4(owner.LayoutOptions.FlatStyle);
							if(item.ItemType == ItemType.EditItem)
							{
								img1.ImgSrc = GetImgSrc(EditRowButton, true);
								if(owner.Enabled)
									img1.OnClick = GetProcName(EditRowButton) + "(\"" + owner.RenderID + "\",\"" + owner.CreateRowID(item.Row) + "\")";
							}
							else
							{
								img1.ImgSrc = GetImgSrc(RowButton, true);
								if(owner.Enabled)
									img1.OnClick = GetProcName(RowButton) + "(\"" + owner.RenderID + "\",\"" + owner.CreateRowID(item.Row) + "\")";
							}
							img1.Img1x1 = this.owner.Img1x1;
						
							img1.Height = (rowHeight.Type != UnitType.Percentage)  ? rowHeight : new Unit(100, UnitType.Percentage);
							img1.Width = (Width.Type != UnitType.Percentage) ? Width : new Unit(100, UnitType.Percentage);

							img = img1;
						}
						else
						{
							ImgButtonControl img2 = new ImgButtonControl(true);

							if(!owner.DesignTime)
								img2.CssClass = owner.GetRowButtonStyleName();
							else
								owner.AddStyleAttributes(img2.Style, owner.GetRowButtonStyleAttributes());
							if(item.ItemType == ItemType.EditItem)
							{
								img2.ImgSrc = GetImgSrc(EditRowButton, false);
								if(owner.Enabled)
									SetId(cell, item, EditRowButton);
								cell.Attributes.Add("title", GetTitle(EditRowButton));
							}
							else
							{
								img2.ImgSrc = GetImgSrc(RowButton, false);
								if(owner.Enabled)
									SetId(cell, item, RowButton);
								cell.Attributes.Add("title", GetTitle(RowButton));
							}

							// Data rows add hover script whenever hot tracking is on and the grid
							// is enabled, with no check for Empty buttons.
							if(owner.LayoutOptions.HotTrack && owner.Enabled && this.owner.Browser.browserType != BrowserType.Netscape4)
							{
								Color bkColor = owner.LayoutOptions.FlatStyle ? owner.RowBtnHotTrackBackColor : owner.BrightBtnBorder;
								Color bdColor = owner.LayoutOptions.FlatStyle ? owner.RowBtnHotTrackBorderColor : owner.DarkBtnBorder;
								img2.OnMouseMove = "OnBMMove(" + (owner.Browser.browserType == BrowserType.Netscape5 ? "this," : "") + 
									(owner.LayoutOptions.FlatStyle ? "true," : "false,") + "\"" + 
									ColorTranslator.ToHtml(bkColor) + "\",\"" + 
									ColorTranslator.ToHtml(bdColor) + "\")";
								img2.OnMouseOut = "OnBMOut()";
							}

							img2.Height = (rowHeight.Type != UnitType.Percentage) ? rowHeight : new Unit(100, UnitType.Percentage);
							img = img2;
						}

						if(owner.ItemHeight.Type != UnitType.Percentage) 
							cell.Height = rowHeight;
					}
					else GetRowBtnTemplate().InstantiateIn(cell);

         // When previews are shown, the cell spans the data row and its preview row, on both the
         // template and non-template paths.
         if(this.owner.AppearanceOptions.ShowPreview) cell.RowSpan = 2;
					break;
            
				// Group and search rows show only the 1x1 spacer image. SetId still writes the row
				// id and, when the grid is enabled, the click handler mapped to Empty.
				case ItemType.GroupItem:
				case ItemType.Search:
					if(GetRowBtnTemplate() == null)
					{
						// Search rows take their height from the grid's search item height; group
						// rows use the item height.
						Unit rowHeight = (item.ItemType == ItemType.Search) ? owner.GetSearchItemHeight() : owner.ItemHeight;
					if(this.owner.Browser.browserType == BrowserType.Netscape4)
						{
							ImgButtonControlNS4 img1 = new ImgButtonControlNS4(owner.LayoutOptions.FlatStyle);
							img1.ImgSrc = owner.Img1x1;
							img1.Img1x1 = this.owner.Img1x1;
							
							img1.Height = (rowHeight.Type != UnitType.Percentage)  ? rowHeight : new Unit(100, UnitType.Percentage);
							img1.Width = (Width.Type != UnitType.Percentage) ? Width : new Unit(100, UnitType.Percentage);

							img = img1;
						}
						else
						{
							ImgButtonControl img2 = new ImgButtonControl(true);
							
							if(!owner.DesignTime)
								img2.CssClass = owner.GetRowButtonStyleName();
							else
								owner.AddStyleAttributes(img2.Style, owner.GetRowButtonStyleAttributes());
							
							if(owner.Enabled)
								SetId(cell, item, RowButton.Empty); 
							SetId(cell, item, RowButton.Empty); 

							img2.ImgSrc = owner.Img1x1;
							img2.Height = (rowHeight.Type != UnitType.Percentage) ? rowHeight : new Unit(100, UnitType.Percentage);

							img = img2;
						}

						if(rowHeight.Type != UnitType.Percentage) cell.Height = rowHeight;
					}
					else GetRowBtnTemplate().InstantiateIn(cell);
					break;

				// Other item types, such as footers, get the base column's initialization.
				default:
					base.InitializeCell(cell, columnIndex, item);
					break;
			}
			
			// Cell width is set for every item type, including the default branch.
			cell.Width = Width;
			if(img != null)
			{
				// A percentage width becomes 100% on the image so that it fills the cell.
				img.Width = (Width.Type != UnitType.Percentage) ? Width : new Unit(100, UnitType.Percentage);
				cell.Controls.Add(img);
			}

			return true;
		}

		// view state

		protected override void LoadViewState(object savedState)
		{
			// The state is the two-slot array written by SaveViewState: slot 0 holds base state
			// and slot 1 holds a template method name. The template is rebuilt by binding a
			// BuildTemplateMethod delegate to that method on GetTemplateMethodTarget. A null state
			// changes nothing.
			if(savedState != null)
			{
				object[] stateArray = (object[])savedState;
				if (stateArray[0] != null)
				{
					base.LoadViewState(stateArray[0]);
				}
				Control target = this.GetTemplateMethodTarget();
				if (stateArray[1] != null)
				{
					BuildTemplateMethod buildTemplateMethod = (BuildTemplateMethod)Delegate.CreateDelegate(
            typeof(BuildTemplateMethod), target, (string)stateArray[1]);
					this.rowBtnTemplate = new CompiledTemplateBuilder(buildTemplateMethod);
				}
			}
		}
		/// <summary>
		/// Slot 1 is filled only when the template is a CompiledTemplateBuilder; other template
		/// kinds are not written to state.
		/// </summary>
		protected override object SaveViewState()
		{
			object[] stateArray = new object[2];
			stateArray[0] = base.SaveViewState();
			if(this.rowBtnTemplate != null && (this.rowBtnTemplate is CompiledTemplateBuilder))
				stateArray[1] = this.SaveTemplateState(this.rowBtnTemplate as CompiledTemplateBuilder);
			return stateArray;
		}
	}


	/// <summary>
	/// Column whose width always follows the grid's group row indent, or 20 pixels without an
	/// owner; the Width setter discards any value.
	/// </summary>
	internal class GroupingIndentColumn : Column
	{
		protected override string ColumnType { get {return "IndentColumn"; } }
		public override Unit Width
		{
			get
			{
				if(owner == null) return new Unit(20);
				return owner.GroupRowIndent;
			}
			set 
			{}
		}

		/// <summary>
		/// Returns false for the header without touching the cell; every other path returns true.
		/// Row-like items get the indent style class. For Netscape 4 and 5, row-like and footer
		/// cells also get a 1x1 spacer image.
		/// </summary>
		protected override bool InitializeCell(TableCell cell, int columnIndex, ASPxGridItem item)
		{
			switch(item.ItemType)
			{
				case ItemType.Header:
					return false;
					
				case ItemType.Item:
				case ItemType.AlternatingItem:
				case ItemType.GroupItem:
				case ItemType.EditItem:
				case ItemType.Search:
    		case ItemType.Preview:
					cell.Attributes.Add("class", owner.GetGroupRowIndentStyleName());
					if(owner.Browser.browserType == BrowserType.Netscape5 ||
						owner.Browser.browserType == BrowserType.Netscape4)
					{
						HtmlImage img = new HtmlImage();
						img.Src = owner.Img1x1;
						cell.Controls.Add(img);
					}
					break;

				// Footer cells get the spacer image for Netscape browsers but no indent style
				// class.
				case ItemType.Footer:
					if(owner.Browser.browserType == BrowserType.Netscape5 ||
						owner.Browser.browserType == BrowserType.Netscape4)
					{
						HtmlImage img = new HtmlImage();
						img.Src = owner.Img1x1;
						cell.Controls.Add(img);
					}
					break;

				default:
					base.InitializeCell(cell, columnIndex, item);
					break;
			}
			return true;
		}
	}
}
