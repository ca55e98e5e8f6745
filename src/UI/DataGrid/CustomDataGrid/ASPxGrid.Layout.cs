/*
 * Computes the inline CSS and class names for the grid's parts and writes the grid's client-side
 * support markup. RenderContents writes hidden inputs that carry focus, expansion, selection, key,
 * state and scroll values between page and server, then dragging-header elements, arrow images and
 * the column sizer, and then the base table content. Netscape4 gets a separate set of hidden
 * fields and header elements, written after the content. The Get...StyleAttributes methods each
 * return a new Hashtable of CSS property names and string values, built from the grid's and the
 * column's styles by layered CopyFrom calls. AddStyleAttributes and GetStyleHtml turn those tables
 * into styles, and the Get...StyleName methods return either the class name set in CssClassOptions
 * or one derived from the UniqueID.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	public partial class ASPxGrid : System.Web.UI.WebControls.WebControl, INamingContainer, IPostBackEventHandler
	{
		/// <summary>
		/// At design time only the base content is written. At run time the hidden inputs and
		/// dragging headers come first, then the base content, then the Netscape4 header elements.
		/// </summary>
		override protected void RenderContents(HtmlTextWriter writer)
		{
			if(!this.DesignTime)
			{
				writer.WriteLine("");
				// Stays empty when nothing is focused, so the FocusedRow input is still written,
				// with an empty value.
				string currentRowId = "";
				// After child controls are restored, the focused row comes from restoredFocusedRow
				// rather than from the rows list at focusedIndex.
				if(!childControlsRestored)
				{
					if(this.focusedIndex >= 0)
					{
						// A row whose Level equals the number of group columns gets the "TR"
						// suffix, and any shallower level gets "GTR". With two group columns, a
						// row at Level 2 gives "TR" and one at Level 1 gives "GTR".
						string rowIdSuffix = this.rows[this.focusedIndex].Level == this.GroupColumns.Count ? "TR" : "GTR";
						currentRowId = this.CreateRowID(this.rows[this.focusedIndex], rowIdSuffix);
					}
				}
				else
				{
					string rowIdSuffix = this.restoredFocusedRow.Level == this.GroupColumns.Count ? "TR" : "GTR";
					currentRowId = this.CreateRowID(this.restoredFocusedRow, rowIdSuffix);
				}
				RenderHiddenInput(writer , this.RenderID + "FocusedRow" , this.RenderID + "FocusedRow" , currentRowId);
				if(this.IsClientSideExpanding())
					RenderHiddenInput(writer , this.RenderID + "ExpandedRows" , this.RenderID + "ExpandedRows" , this.GetExpandedRows());
				if(this.BehaviorOptions.EnableMultiSelection && this.Browser.browserType !=  BrowserType.Netscape4)
					RenderHiddenInput(writer , this.RenderID + "SelectedRows" , this.RenderID + "SelectedRows" , "");
				if(this.Browser.browserType != BrowserType.Netscape4)
					RenderHiddenInput(writer , this.RenderID + "State" , "" , this.IsEditingMode() ? "Edit" : "");
				RenderHiddenInput(writer , this.RenderID + "ShiftPressed" , this.RenderID + "ShiftPressed" , "");
				RenderHiddenInput(writer , this.RenderID + "CtrlPressed" , this.RenderID + "CtrlPressed" , "");	
				if(this.Browser.browserType == BrowserType.Netscape4)
				{
					RenderHiddenInput(writer , this.RenderID + "ConfirmDelete" , this.RenderID + "ConfirmDelete" , this.BehaviorOptions.ConfirmDelete ? "true" : "false");				
					if(this.BehaviorOptions.ConfirmDelete)
						RenderHiddenInput(writer , this.RenderID + "ConfirmDeleteMessage" , this.RenderID + "ConfirmDeleteMessage" , this.ConfirmDeleteMessage);
				}							
				// The scroll offsets are read back from the posted form fields of the same name
				// and written out again, so they carry over a postback.
				if(IsHorzScrollBarShown())
					RenderHiddenInput(writer , this.RenderID + "ScrollLeft" , this.RenderID + "ScrollLeft" , this.Page.Request.Params[this.RenderID + "ScrollLeft"]);
				if(IsVertScrollBarShown())
					RenderHiddenInput(writer , this.RenderID + "ScrollTop" , this.RenderID + "ScrollTop" , this.Page.Request.Params[this.RenderID + "ScrollTop"]);
				// Dragging-header elements are built only for BoundColumn instances that have a
				// header shown, either a visible column with headers on or a grouped column with
				// the group panel on, and that allow header click or dragging.
				if(this.Browser.browserType != BrowserType.Netscape4 && (this.BehaviorOptions.EnableHeaderClick || this.IsHeaderDraggingEnabled()))
				{
					for(int i=0; i<this.Columns.Count; i++)
					{
						Column c = this.Columns[i];
						if(c is BoundColumn)
						{
							if((c.VisibleIndex >= 0 && this.AppearanceOptions.ShowHeaders) || (c.GroupIndex >= 0 && this.AppearanceOptions.ShowGroupPanel))
							{
								if(c.EnableHeaderClick || c.EnableHeaderDragging)
								{
									// The style cascade runs control style, then grid header
									// style, then column header style. Each CopyFrom overrides
									// what came before, so column settings win.
									TableItemStyle headerStyle = new TableItemStyle();
									headerStyle.CopyFrom(this.ControlStyle);
									if(this.headerStyle != null)
										headerStyle.CopyFrom(this.headerStyle);
									if(c.HeaderStyleInternal != null)
										headerStyle.CopyFrom(c.HeaderStyleInternal);
									// The background is always forced to DraggingHeaderBackColor.
									// Borders are cleared for every browser except Netscape5,
									// which keeps the inherited border.
									headerStyle.BackColor = this.DraggingHeaderBackColor;
									if(this.Browser.browserType != BrowserType.Netscape5)
									{
										headerStyle.BorderColor = Color.Empty;
										headerStyle.BorderStyle = BorderStyle.NotSet;
										headerStyle.BorderWidth = Unit.Empty;
									}
									RenderDraggingHeader(writer , c.Index , headerStyle);
								}
							}
						}
					}				
				}
				if(this.LayoutOptions.ShowArrowsOnHeaderDragging && this.Browser.browserType != BrowserType.Netscape4)
				{
					RenderHiddenImage(writer , this.RenderID + "arrowup" , this.imgArrowUp);
					RenderHiddenImage(writer , this.RenderID + "arrowdown" , this.imgArrowDown);
					// For IE4 the arrow width is passed in its own input. When arrows are off, IE4
					// gets a DisableArrows marker instead.
					if(this.Browser.browserType == BrowserType.IE4)
						RenderHiddenInput(writer , this.RenderID + "ArrowImgWidth" , "" , arrowImgWidth.ToString());
				}
				else if(this.Browser.browserType == BrowserType.IE4)
					RenderHiddenInput(writer , this.RenderID + "DisableArrows" , "" , "");
				if(IsColumnSizingEnabled() && this.Browser.browserType != BrowserType.Netscape4) 
					RenderColumnSizerImage(writer);
				base.RenderContents (writer);
				// For Netscape4 the header elements are written after the table content, using the
				// same column filter as the earlier loop.
				if(this.Browser.browserType == BrowserType.Netscape4 && (this.BehaviorOptions.EnableHeaderClick || this.IsHeaderDraggingEnabled()))
				{
					for(int i=0; i<this.Columns.Count; i++)
					{
						Column c = this.Columns[i];
						if(c is BoundColumn)
						{
							if((c.VisibleIndex >= 0 && this.AppearanceOptions.ShowHeaders) || (c.GroupIndex >= 0 && this.AppearanceOptions.ShowGroupPanel))
							{
								if(c.EnableHeaderClick || c.EnableHeaderDragging)
								{
									RenderDraggingHeaderNS4(writer , c);
									// A column is marked as click-disabled when either the column
									// or the grid disables header clicks. Dragging is handled the
									// same way with IsHeaderDraggingEnabled.
									if(!c.EnableHeaderClick || !this.BehaviorOptions.EnableHeaderClick)
										this.RenderHiddenInput(writer , "",  this.RenderID + "Column" + c.Index + "DisableHeaderClick" , "");
									if(!c.EnableHeaderDragging || !this.IsHeaderDraggingEnabled())
										this.RenderHiddenInput(writer , "",  this.RenderID + "Column" + c.Index + "DisableHeaderDragging" , "");
								}
							}
						}
					}
				}
			}
			else
				base.RenderContents (writer);
		}

		/// <summary>
		/// An explicit header border is used only in flat or hot-track mode, and only when a header
		/// style with a non-empty border color exists. Otherwise the button-border helper applies,
		/// and with an empty color it adds the beveled colors in non-flat mode and nothing in flat
		/// or hot-track mode.
		/// </summary>
		internal Hashtable GetColumnHeaderStyleAttributes()
		{
			Hashtable attributes = new Hashtable();
			if((this.LayoutOptions.FlatStyle || this.LayoutOptions.HotTrack) && this.headerStyle != null && !this.headerStyle.BorderColor.IsEmpty)
			{
				attributes.Add("border-style" , this.headerStyle.BorderStyle.ToString());							
				attributes.Add("border-width" , this.headerStyle.BorderWidth.ToString());
				attributes.Add("border-color" , ColorTranslator.ToHtml(this.headerStyle.BorderColor));				
			}
			else
				AddBtnBordersAttributes(attributes , Color.Empty);
			attributes.Add("cursor" , "default");
			return attributes;
		}				

		/// <summary>
		/// Always gives a raised bevel, bright on the left and top and dark on the right and
		/// bottom, whatever FlatStyle or HotTrack say.
		/// </summary>
		internal Hashtable GetDraggingHeaderStyleAttributes()
		{
			Hashtable attributes = new Hashtable();			
			attributes.Add("border-style" , "solid");							
			attributes.Add("border-width" , "1");
			attributes.Add("border-left-color" , ColorTranslator.ToHtml(brightBtnBorder));
			attributes.Add("border-top-color" , ColorTranslator.ToHtml(brightBtnBorder));
			attributes.Add("border-right-color" , ColorTranslator.ToHtml(darkBtnBorder));
			attributes.Add("border-bottom-color" , ColorTranslator.ToHtml(darkBtnBorder));				
			attributes.Add("cursor" , "default");
			return attributes;
		}

		internal Hashtable GetColumnCellsStyleAttributes(Column column)
		{			
			Hashtable attributes = new Hashtable();
			attributes.Add("overflow" , "hidden");
			attributes.Add("cursor" , "default");
			// Percentage widths and heights are left out, so only absolute sizes reach the cell
			// style.
			if(!column.Width.IsEmpty && column.Width.Type != UnitType.Percentage)
				attributes.Add("width" , column.Width.ToString());
			if(!this.ItemHeight.IsEmpty && this.ItemHeight.Type != UnitType.Percentage)
				attributes.Add("height" , this.ItemHeight.ToString());
			attributes.Add("padding-left" , "4");
			attributes.Add("padding-right" , "4");
			return attributes;
		}

		internal Hashtable GetGroupRowStyleAttributes()
		{
			Hashtable attributes = new Hashtable();			
			attributes.Add("padding-left" , "4");								
			attributes.Add("padding-right" , "4");								
			return attributes;
		}

		internal Hashtable GetGroupRowIndentStyleAttributes()
		{
			Hashtable attributes = new Hashtable();
			attributes.Add("text-align" , "center");
			// The top and bottom borders take the group row's back color, so only the left and
			// right ControlDark borders stand out.
			attributes.Add("background-color" , ColorTranslator.ToHtml(this.GroupItemStyle.BackColor));
			attributes.Add("border-top-color" , ColorTranslator.ToHtml(this.GroupItemStyle.BackColor));
			attributes.Add("border-bottom-color" , ColorTranslator.ToHtml(this.GroupItemStyle.BackColor));
			attributes.Add("border-left-color" , ColorTranslator.ToHtml(Color.FromKnownColor(KnownColor.ControlDark)));
			attributes.Add("border-right-color" , ColorTranslator.ToHtml(Color.FromKnownColor(KnownColor.ControlDark)));
			attributes.Add("width" , this.GroupRowIndent.ToString());
			return attributes;
		}

		internal Hashtable GetPreviewStyleAttributes()
		{
			Hashtable attributes = new Hashtable();						
			attributes.Add("cursor" , "default");										
			attributes.Add("overflow" , "hidden");				
			if(!this.PreviewHeight.IsEmpty && this.PreviewHeight.Type != UnitType.Percentage)
				attributes.Add("height" , this.PreviewHeight.ToString());
			// The width is always added. GetPreviewWidth may return an empty Unit, and that case
			// is not filtered here.
			Unit unit = this.GetPreviewWidth();
			attributes.Add("width" , unit.ToString());											
			attributes.Add("padding-left" , "4");								
			attributes.Add("padding-right" , "4");											
			return attributes;
		}

		internal Hashtable GetGroupingButtonStyleAttributes()
		{
			Hashtable attributes = new Hashtable();						
			// In flat mode no border attributes are added at all.
			if(!this.LayoutOptions.FlatStyle)
				this.AddBtnBordersAttributes(attributes , Color.Empty);
			attributes.Add("text-align" , "center");	
			attributes.Add("vertical-align" , "middle");															
			return attributes;
		}			

		internal Hashtable GetHeaderButtonStyleAttributes()
		{
			Hashtable attributes = new Hashtable();						
			AddBtnBordersAttributes(attributes , this.headerStyle != null ? this.headerStyle.BorderColor : Color.Empty);
			attributes.Add("overflow" , "hidden");											
			attributes.Add("text-align" , "center");	
			attributes.Add("vertical-align" , "middle");														
			return attributes;
		}

		internal Hashtable GetRowButtonStyleAttributes()
		{
			Hashtable attributes = new Hashtable();						
			AddBtnBordersAttributes(attributes , this.RowBtnBorderColor);
			attributes.Add("overflow" , "hidden");											
			attributes.Add("text-align" , "center");	
			attributes.Add("vertical-align" , "middle");														
			return attributes;
		}

		internal Hashtable GetExpandButtonStyleAttributes()
		{
			Hashtable attributes = new Hashtable();			
			AddBtnBordersAttributes(attributes , this.ExpandBtnBorderColor);
			attributes.Add("text-align" , "center");		
			attributes.Add("vertical-align" , "middle");							
			attributes.Add("background-color" , ColorTranslator.ToHtml(this.ExpandBtnBackColor));	
			attributes.Add("height" , this.ExpandBtnHeight.ToString());	
			attributes.Add("width" , this.ExpandBtnWidth.ToString());	
			return attributes;
		}

		/// <summary>
		/// A pixel height loses 4, so a 24px search item gives a 20px control. Any percentage
		/// becomes 100%, and other unit types pass through unchanged. new Unit(double) always
		/// yields a pixel unit.
		/// </summary>
		internal Unit GetSearchControlHeight()
		{
			Unit unit = this.GetSearchItemHeight();
			if(!unit.IsEmpty)
			{
				if(unit.Type == UnitType.Pixel)
					unit = new Unit(unit.Value - 4);
				if(unit.Type == UnitType.Percentage)
					unit = Unit.Percentage(100);
			}
			return unit;
		}

		internal Hashtable GetSearchEditorStyleAttributes()
		{
			Hashtable attributes = new Hashtable();
			attributes.Add("width" , "100%");
			Unit unit = this.GetSearchControlHeight();
			if(!unit.IsEmpty)
				attributes.Add("height" , unit.ToString());
			// The search item style is layered over the general item style. Colors are added only
			// when the merged value is not empty.
			TableItemStyle search = new TableItemStyle();			
			if(this.itemStyle != null)
				search.CopyFrom(this.itemStyle);	
			if(this.searchItemStyle != null)
				search.CopyFrom(this.searchItemStyle);							
			if(search.ForeColor != Color.Empty)
				attributes.Add("color" , ColorTranslator.ToHtml(search.ForeColor));
			if(search.BackColor != Color.Empty)
				attributes.Add("background-color" , ColorTranslator.ToHtml(search.BackColor));
			if(search.Font != null)
				this.AddFontAttributes(search.Font , attributes);
			return attributes;
		}

		internal Hashtable GetSearchButtonStyleAttributes()
		{
			Hashtable attributes = new Hashtable();			
			AddBtnBordersAttributes(attributes , this.SearchBtnBorderColor);
			attributes.Add("text-align" , "center");		
			attributes.Add("vertical-align" , "middle");							
			attributes.Add("background-color" , ColorTranslator.ToHtml(this.SearchBtnBackColor));	
			Unit unit = this.GetSearchControlHeight();			
			if(!unit.IsEmpty)
				attributes.Add("height" , unit.ToString());
			attributes.Add("width" , this.SearchBtnWidth.ToString());	
			return attributes;
		}

		/// <summary>
		/// In non-flat mode the footer gets a sunken bevel, dark on the left and top and bright on
		/// the right and bottom, which mirrors the header buttons. In flat mode the footer style's
		/// own border is used if a footer style exists.
		/// </summary>
		internal Hashtable GetFooterCellStyleAttributes()
		{
			Hashtable attributes = new Hashtable();
			attributes.Add("overflow" , "hidden");
			attributes.Add("cursor" , "default");
			if(!this.LayoutOptions.FlatStyle)
			{
				attributes.Add("border-style" , "solid");							
				attributes.Add("border-width" , "1");
				attributes.Add("border-left-color" , ColorTranslator.ToHtml(darkBtnBorder));
				attributes.Add("border-top-color" , ColorTranslator.ToHtml(darkBtnBorder));
				attributes.Add("border-right-color" , ColorTranslator.ToHtml(brightBtnBorder));
				attributes.Add("border-bottom-color" , ColorTranslator.ToHtml(brightBtnBorder));				
			}
			else if(this.footerStyle != null)
			{
				attributes.Add("border-style" , this.footerStyle.BorderStyle.ToString());							
				attributes.Add("border-width" , this.footerStyle.BorderWidth.ToString());
				attributes.Add("border-color" , ColorTranslator.ToHtml(this.footerStyle.BorderColor));								
			}
			Unit unit = GetFooterHeight();
			// Pixel heights are reduced by 4 to match the search control, so 30px becomes 26px.
			// Other unit types are used as they are.
			attributes.Add("height" , (unit.Type == UnitType.Pixel ? new Unit(unit.Value - 4 , unit.Type) : unit).ToString());
			attributes.Add("padding-left" , "4");								
			attributes.Add("padding-right" , "4");											
			return attributes;
		}			

		internal Hashtable GetBarButtonStyleAttributes()
		{
			Hashtable attributes = new Hashtable();						
			attributes.Add("cursor" , "hand");							
			attributes.Add("overflow" , "hidden");											
			attributes.Add("text-align" , "center");		
			attributes.Add("vertical-align" , "middle");							
			AddBtnBordersAttributes(attributes , this.BarBtnBorderColor);
			return attributes;
		}

		internal Hashtable GetGroupPanelNS4StyleAttributes()
		{
			Hashtable attributes = new Hashtable();						
			// With no group panel style, an empty table is returned.
			if(this.groupPanelStyle != null)
			{
				attributes.Add("color" , ColorTranslator.ToHtml(this.groupPanelStyle.ForeColor));	
				this.AddFontAttributes(this.groupPanelStyle.Font , attributes);
			}
			return attributes;
		}

		internal Hashtable GetHeaderCaptionNS4StyleAttributes(Column column)
		{
			Hashtable attributes = new Hashtable();						
			// Uses the same control, grid-header and column-header cascade as the dragging headers
			// in RenderContents, but only the text color and font are kept.
			TableItemStyle headerStyle = new TableItemStyle();
			headerStyle.CopyFrom(this.ControlStyle);
			if(this.headerStyle != null)
				headerStyle.CopyFrom(this.headerStyle);
			if(column.HeaderStyleInternal != null)
				headerStyle.CopyFrom(column.HeaderStyleInternal);			
			attributes.Add("color" , ColorTranslator.ToHtml(headerStyle.ForeColor));	
			this.AddFontAttributes(headerStyle.Font , attributes);
			return attributes;
		}

		/// <summary>
		/// Unlike GetColumnCellsStyleAttributes, width and height are added here without checking
		/// for empty or percentage units.
		/// </summary>
		internal Hashtable GetColumnCellsNS4StyleAttributes(Column column , bool alternating , bool edit , bool selected)
		{
			Hashtable attributes = new Hashtable();
			attributes.Add("overflow" , "hidden");
			attributes.Add("width" , column.Width.ToString());					
			attributes.Add("height" , this.ItemHeight.ToString());
			attributes.Add("padding-left" , "4");								
			attributes.Add("padding-right" , "4");									
			// The layers run grid item, alternating, edit, then the column's item, alternating and
			// edit styles, and each later non-null layer overrides the earlier ones. Selection
			// then replaces only ForeColor.
			TableItemStyle itemStyle = new TableItemStyle();
			if(this.itemStyle != null)
				itemStyle.CopyFrom(this.itemStyle);
			if(alternating && this.alternatingItemStyle != null)
				itemStyle.CopyFrom(this.alternatingItemStyle);
			if(edit && this.editItemStyle != null)
				itemStyle.CopyFrom(this.editItemStyle);
			if(column.ItemStyleInternal != null)
				itemStyle.CopyFrom(column.ItemStyleInternal);			
			if(alternating && column.AlternatingItemStyleInternal != null)
				itemStyle.CopyFrom(column.AlternatingItemStyleInternal);			
			if(edit && column.EditItemStyleInternal != null)
				itemStyle.CopyFrom(column.EditItemStyleInternal);			
			if(selected)
					itemStyle.ForeColor = this.SelectedForeColor;
			attributes.Add("color" , ColorTranslator.ToHtml(itemStyle.ForeColor));	
			this.AddFontAttributes(itemStyle.Font , attributes);
			return attributes;			
		}		

		internal Hashtable GetGroupRowNS4StyleAttributes(Column column , bool selected)
		{
			Hashtable attributes = new Hashtable();						
			TableItemStyle groupHeaderStyle = new TableItemStyle();
			// Only the color and font of the merged group-item style are used, with the column's
			// group style over the grid's and the selected color winning last.
			if(this.groupItemStyle != null)
				groupHeaderStyle.CopyFrom(this.groupItemStyle);
			if(column.GroupItemStyleInternal != null)
				groupHeaderStyle.CopyFrom(column.GroupItemStyleInternal);		
			if(selected)
				groupHeaderStyle.ForeColor = this.SelectedForeColor;
			attributes.Add("color" , ColorTranslator.ToHtml(groupHeaderStyle.ForeColor));	
			this.AddFontAttributes(groupHeaderStyle.Font , attributes);
			attributes.Add("padding-left" , "4");								
			attributes.Add("padding-right" , "4");											
			return attributes;
		}

		internal Hashtable GetPreviewNS4StyleAttributes()
		{
			Hashtable attributes = new Hashtable();						
			attributes.Add("cursor" , "default");										
			attributes.Add("overflow" , "hidden");				
			if(!this.PreviewHeight.IsEmpty && this.PreviewHeight.Type != UnitType.Percentage)
				attributes.Add("height" , this.PreviewHeight.ToString());
			// Preview colors are emitted only when they are set. The font is always merged when a
			// preview style exists.
			if(this.previewStyle != null)
			{
				if(!this.previewStyle.ForeColor.IsEmpty)
					attributes.Add("color" , ColorTranslator.ToHtml(this.previewStyle.ForeColor));	
				if(!this.previewStyle.BackColor.IsEmpty)
					attributes.Add("background-color" , ColorTranslator.ToHtml(this.previewStyle.BackColor));					
				this.AddFontAttributes(this.previewStyle.Font , attributes);
			}
			attributes.Add("padding-left" , "4");								
			attributes.Add("padding-right" , "4");											
			return attributes;
		}

		internal Hashtable GetFooterCellNS4StyleAttributes(Column column)
		{
			Hashtable attributes = new Hashtable();						
			TableItemStyle footerStyle = new TableItemStyle();
			if(this.footerStyle != null)
				footerStyle.CopyFrom(this.footerStyle);
			if(column.FooterStyleInternal != null)
				footerStyle.CopyFrom(column.FooterStyleInternal);			
			attributes.Add("color" , ColorTranslator.ToHtml(footerStyle.ForeColor));	
			this.AddFontAttributes(footerStyle.Font , attributes);
			return attributes;
		}	

		internal Hashtable GetStatusBarSectionNS4StyleAttributes(Bar bar)
		{
			Hashtable attributes = new Hashtable();						
			// StyleInternal is checked for null before anything is read, and with no bar style the
			// table stays empty.
			if(bar.StyleInternal != null)
			{
				attributes.Add("color" , ColorTranslator.ToHtml(bar.Style.ForeColor));	
				this.AddFontAttributes(bar.Style.Font , attributes);
			}
			return attributes;
		}

		internal Hashtable GetGroupRowIndentNS4StyleAttributes()
		{
			Hashtable attributes = new Hashtable();						
			attributes.Add("background-color" , ColorTranslator.ToHtml(this.GroupItemStyle.BackColor));	
			attributes.Add("width" , this.GroupRowIndent.ToString());
			return attributes;
		}

		internal Hashtable GetPageIndexButtonNS4StyleAttributes(Bar bar)
		{
			Hashtable attributes = new Hashtable();						
			if(bar.StyleInternal != null)
			{
				attributes.Add("color" , ColorTranslator.ToHtml(bar.Style.ForeColor));	
				attributes.Add("background-color" , ColorTranslator.ToHtml(bar.StyleInternal.BackColor));					
				this.AddFontAttributes(bar.StyleInternal.Font , attributes);
			}	
			return attributes;
		}

		/// <summary>
		/// Subtracts from the total width the width of each RowBtnBaseColumn that has the same unit
		/// type. With 600px total and two 20px row-button columns the result is 560px, while a
		/// percentage-width button column is not subtracted.
		/// </summary>
		private Unit GetPreviewWidth()
		{
			Unit unit = this.GetTotalWidth();
			if(!unit.IsEmpty)
			{
				for(int i=0; i<this.internalColumns.Count; i++)
					if(this.internalColumns[i] is RowBtnBaseColumn)
						if(this.internalColumns[i].Width.Type == unit.Type)
							unit = new Unit(unit.Value - this.internalColumns[i].Width.Value , unit.Type);					
			}
			return unit;			
		}

		/// <summary>
		/// Joins the entries as key:value; pairs, so {cursor: default} gives "cursor:default;".
		/// Hashtable order is not defined, so property order can vary. Every value must be a string
		/// or the cast throws.
		/// </summary>
		private string GetStyleHtml(Hashtable attributes)
		{
			string styleHtml = "";
			foreach(string key in attributes.Keys)
				styleHtml += key +":"+ (string)attributes[key] + ";";
			return styleHtml;
		}

		/// <summary>
		/// Hashtable.Add throws on a duplicate key, so the attributes table passed in must not
		/// already hold any font-family, font-size, font-weight, font-style or text-decoration
		/// entry.
		/// </summary>
		private void AddFontAttributes(FontInfo font , Hashtable attributes)
		{				
			if(font.Name != string.Empty)
				attributes.Add("font-family" , font.Name);
			if(!font.Size.IsEmpty)
				attributes.Add("font-size" , font.Size.ToString());
			if(font.Bold)
				attributes.Add("font-weight" , "bold");
			if(font.Italic)				
				attributes.Add("font-style" , "italic");
			// Decorations are joined with trailing spaces. Strikeout plus underline gives
			// "line-through underline ".
			string textDecor = "";
			if(font.Overline)
				textDecor += "overline ";
			if(font.Strikeout)
				textDecor += "line-through ";
			if(font.Underline)
				textDecor += "underline ";
			if(textDecor != "")
				attributes.Add("text-decoration" , textDecor);
		}

		private void AddBtnBordersAttributes(Hashtable attributes , Color borderColor)
		{
			// In normal mode the button looks raised, bright top-left and dark bottom-right, and
			// borderColor is ignored. In flat or hot-track mode a single border-color is added
			// only when borderColor is set.
			if(!this.LayoutOptions.FlatStyle && !this.LayoutOptions.HotTrack)
			{
				attributes.Add("border-left-color" , ColorTranslator.ToHtml(brightBtnBorder));
				attributes.Add("border-top-color" , ColorTranslator.ToHtml(brightBtnBorder));
				attributes.Add("border-right-color" , ColorTranslator.ToHtml(darkBtnBorder));
				attributes.Add("border-bottom-color" , ColorTranslator.ToHtml(darkBtnBorder));
			}					
			else if(!borderColor.IsEmpty)
				attributes.Add("border-color" , ColorTranslator.ToHtml(borderColor));
		}

		/// <summary>
		/// Copies every entry into the control's style collection. The values must be strings for
		/// the cast to succeed.
		/// </summary>
		internal void AddStyleAttributes(CssStyleCollection collection , Hashtable attributes)
		{
			foreach(string key in attributes.Keys)
				collection.Add(key , (string)attributes[key]);
		}

		/// <summary>
		/// A non-empty GroupPanelCssClass is returned as it is. Otherwise the name is built from
		/// the UniqueID, passed through RemoveColon and RemoveUnderline, with "GP" appended. The
		/// other style-name methods follow the same pattern with their own suffixes.
		/// </summary>
		internal string GetGroupPanelStyleName()
		{
			if(this.CssClassOptions.GroupPanelCssClass != "")
				return this.CssClassOptions.GroupPanelCssClass;
			return RemoveUnderline(RemoveColon(this.UniqueID)) + "GP";
		}

		internal string GetColumnHeaderStyleName()
		{
			if(this.CssClassOptions.ColumnHeaderCssClass != "")
				return this.CssClassOptions.ColumnHeaderCssClass;
			return RemoveUnderline(RemoveColon(this.UniqueID)) + "CH";
		}		

		internal string GetDraggingHeaderStyleName()
		{
			if(this.CssClassOptions.DraggingHeaderCssClass != "")
				return this.CssClassOptions.DraggingHeaderCssClass;
			return RemoveUnderline(RemoveColon(this.UniqueID)) + "DH";
		}		

		internal string GetHeaderCaptionNS4StyleName(Column column)
		{
			// A column found in internalColumns uses its position there. A column not in the list
			// is numbered past the end by its GroupIndex, so with 5 internal columns a column with
			// GroupIndex 1 gets index 6 and the name ends in "HCPTN6".
			int index = this.internalColumns.IndexOf(column) >= 0 ? this.internalColumns.IndexOf(column) : this.internalColumns.Count + column.GroupIndex;
			return RemoveUnderline(RemoveColon(this.UniqueID)) + "HCPTN" + index.ToString();
		}

		internal string GetColumnCellStyleName(int index)
		{
			// A custom cell class still gets the index appended, so "myCell" for column 3 becomes
			// "myCell3".
			if(this.CssClassOptions.ColumnCellCssClass != "")
				return this.CssClassOptions.ColumnCellCssClass + index.ToString();
			return RemoveUnderline(RemoveColon(this.UniqueID)) + "C" + index.ToString();
		}

		internal string GetColumnSearchEditorStyleName()
		{
			if(this.CssClassOptions.SearchEditCssClass != "")
				return this.CssClassOptions.SearchEditCssClass;
			return RemoveUnderline(RemoveColon(this.UniqueID)) + "SE";
		}

		/// <summary>
		/// Has no CssClassOptions override and always derives the name from the UniqueID with "CA"
		/// and the index.
		/// </summary>
		internal string GetColumnAlternatingCellNS4StyleName(int index)
		{
			return RemoveUnderline(RemoveColon(this.UniqueID)) + "CA" + index.ToString();
		}
	}
}
