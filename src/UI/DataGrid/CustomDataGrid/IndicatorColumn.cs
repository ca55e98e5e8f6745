/*
 * Renders a grid column whose cells mark the focused row with an indicator image and carry the
 * click handler that moves focus to a row. When a row-button template exists, CreateCell builds
 * ASPxGridRowBtnCell instances for header, data and search rows and InitializeCell instantiates
 * the template into the cell. Otherwise CreateCell returns a plain TableCell and InitializeCell
 * adds an image button sized for the item type, styled for the detected browser and wired to
 * client script. Both methods compute data-row height the same way, adding the preview height when
 * previews are shown.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace WebCtrl.UI.DataGrid.CustomDataGrid {
	internal class IndicatorColumn : RowBtnBaseColumn {
		protected override string ColumnType { get { return "IndicatorColumn"; } }
		/// <summary>
		/// Item types other than header, data rows and search fall through to a plain TableCell
		/// even when a template exists.
		/// </summary>
		protected override TableCell CreateCell(int columnIndex, ASPxGridItem item) {
			if(GetRowBtnTemplate()!=null) {
				switch(item.ItemType) {
					case ItemType.Header:
						return new ASPxGridRowBtnCell(owner, item, RowButton.Indicator, owner.Img1x1,
							Width, owner.GetHeaderHeight());
					case ItemType.Item:
					case ItemType.AlternatingItem:
					case ItemType.GroupItem:
					case ItemType.EditItem:
						// Edit rows take EditItemHeight only when it is set; otherwise every data
						// row uses ItemHeight.
						Unit rowHeight = item.ItemType==ItemType.EditItem && !owner.EditItemHeight.IsEmpty ?
							owner.EditItemHeight : owner.ItemHeight;
						// The preview height is added only for non-group rows with a fixed-unit
						// height. For example, ItemHeight 20px plus PreviewHeight 15px gives 35px.
						// A preview measured in a different unit leaves the row at 20px.
						if(owner.AppearanceOptions.ShowPreview && item.ItemType!=ItemType.GroupItem &&
							!rowHeight.IsEmpty && rowHeight.Type!=UnitType.Percentage) {
							if(!owner.PreviewHeight.IsEmpty) {
								if(owner.PreviewHeight.Type==rowHeight.Type) {
									rowHeight = new Unit(rowHeight.Value + owner.PreviewHeight.Value, rowHeight.Type);
								}
							}
						}
						// Only the focused row shows the indicator image; other rows get the 1x1
						// spacer image so the column keeps its width.
						return owner.IsItemFocused(item) ?
							new ASPxGridRowBtnCell(owner, item, RowButton.Indicator, owner.Images.ImgIndicator, Width, rowHeight) :
							new ASPxGridRowBtnCell(owner, item, RowButton.Indicator, owner.Img1x1, Width, rowHeight);
					case ItemType.Search:
						// The search row gets an empty button with no indicator.
						return new ASPxGridRowBtnCell(owner, item, RowButton.Empty, owner.Img1x1, Width, owner.GetSearchItemHeight());
				}
			}
			return new TableCell();
		}
		protected override bool InitializeCell(TableCell cell, int columnIndex, ASPxGridItem item) {
			// control stays null when a template is instantiated or the base class handles the
			// item, so later only the cell width is set.
			WebControl control = null;
			switch(item.ItemType) {
				case ItemType.Header:
					if(GetRowBtnTemplate()==null) {
						Unit height = owner.GetHeaderHeight();
						// Netscape 4 gets ImgButtonControlNS4 with an explicit width. Other
						// browsers get ImgButtonControl, styled by CSS class at run time or by
						// inline style attributes at design time.
						if(owner.Browser.browserType == BrowserType.Netscape4) {
							ImgButtonControlNS4 btn = new ImgButtonControlNS4(owner.LayoutOptions.FlatStyle);
							btn.ImgSrc = owner.Img1x1;
							btn.Img1x1 = owner.Img1x1;
							// A percentage height becomes 100% so the button fills the cell, and
							// the cell height is then left unset.
							btn.Height = height.Type != UnitType.Percentage ? height : Unit.Percentage(100);
							btn.Width = Width.Type!=UnitType.Percentage ? Width : Unit.Percentage(100);
							control = btn;
						}
						else {
							ImgButtonControl btn = new ImgButtonControl(true);
							if(!owner.DesignTime)
								btn.CssClass = owner.LayoutOptions.FlatStyle || owner.LayoutOptions.HotTrack ? 
									owner.GetHeaderButtonStyleName() : owner.GetRowButtonStyleName();
							else
								owner.AddStyleAttributes(btn.Style, owner.LayoutOptions.FlatStyle || owner.LayoutOptions.HotTrack ?
									owner.GetHeaderButtonStyleAttributes() : owner.GetRowButtonStyleAttributes());
							if(owner.Enabled) {
								// On IE4 and IE5 the header cell's click goes to OnRBNoneCl, and
								// only while the grid is enabled.
								if(owner.Browser.browserType == BrowserType.IE5 || 
									owner.Browser.browserType == BrowserType.IE4) {
									cell.Attributes.Add("onclick", "OnRBNoneCl()");
								}
							}
							btn.ImgSrc = owner.Img1x1;
							btn.Height = height.Type != UnitType.Percentage ? height : Unit.Percentage(100);
							control = btn;
						}
						if(height.Type!=UnitType.Percentage) cell.Height = height;
					}
					else
						GetRowBtnTemplate().InstantiateIn(cell);
					if(owner.Browser.browserType==BrowserType.Netscape4) cell.Attributes.Add("align", "left");
					break;
				case ItemType.Search:
					// This mirrors the header case, but the button always uses the row-button
					// style and the search item height.
					if(GetRowBtnTemplate()==null) {
						Unit height = owner.GetSearchItemHeight();
						if(owner.Browser.browserType == BrowserType.Netscape4) {
							ImgButtonControlNS4 btn = new ImgButtonControlNS4(owner.LayoutOptions.FlatStyle);
							btn.ImgSrc = owner.Img1x1;
							btn.Img1x1 = owner.Img1x1;
							btn.Height = height.Type != UnitType.Percentage ? height : Unit.Percentage(100);
							btn.Width = Width.Type!=UnitType.Percentage ? Width : Unit.Percentage(100);
							control = btn;
						}
						else {
							ImgButtonControl btn = new ImgButtonControl(true);
							if(!owner.DesignTime)
								btn.CssClass = owner.GetRowButtonStyleName();
							else
								owner.AddStyleAttributes(btn.Style, owner.GetRowButtonStyleAttributes());
							if(owner.Enabled) {
								if(owner.Browser.browserType == BrowserType.IE5 || 
									owner.Browser.browserType == BrowserType.IE4) {
									cell.Attributes.Add("onclick", "OnRBNoneCl()");
								}
							}
							btn.ImgSrc = owner.Img1x1;
							btn.Height = height.Type != UnitType.Percentage ? height : Unit.Percentage(100);
							control = btn;
						}
						if(height.Type!=UnitType.Percentage) cell.Height = height;
					}
					else
						GetRowBtnTemplate().InstantiateIn(cell);
					if(owner.Browser.browserType==BrowserType.Netscape4) cell.Attributes.Add("align", "left");
					break;
				case ItemType.Item:
				case ItemType.AlternatingItem:
				case ItemType.GroupItem:
				case ItemType.EditItem:
					if(GetRowBtnTemplate()==null) {
						// This repeats the height rule in CreateCell, so a change to one should be
						// made in the other.
						Unit rowHeight = item.ItemType==ItemType.EditItem &&
							!owner.EditItemHeight.IsEmpty ? owner.EditItemHeight : owner.ItemHeight;
						if(owner.AppearanceOptions.ShowPreview && item.ItemType!=ItemType.GroupItem &&
							!rowHeight.IsEmpty && rowHeight.Type!=UnitType.Percentage) {
							if(!owner.PreviewHeight.IsEmpty) {
								if(owner.PreviewHeight.Type==rowHeight.Type) {
									rowHeight = new Unit(rowHeight.Value + owner.PreviewHeight.Value, rowHeight.Type);
								}
							}
						}
						if(owner.Browser.browserType == BrowserType.Netscape4) {
							ImgButtonControlNS4 btn = new ImgButtonControlNS4(owner.LayoutOptions.FlatStyle);
							btn.ImgSrc = owner.IsItemFocused(item) ? owner.Images.ImgIndicatorNS4 : owner.Img1x1;
							btn.Img1x1 = owner.Img1x1;
							btn.Height = rowHeight.Type != UnitType.Percentage ? rowHeight : Unit.Percentage(100);
							btn.Width = Width.Type!=UnitType.Percentage ? Width : Unit.Percentage(100);
							// Netscape 4 attaches the click handler to the button and passes the
							// render ID and row ID as strings. Other browsers attach it to the
							// cell instead.
							if(owner.Enabled) btn.OnClick = "OnRBMoveToCl(event, \"" + owner.RenderID + "\",\"" +
								owner.CreateRowID(item.Row) + "\")";
							control = btn;
						}
						else {
							ImgButtonControl btn = new ImgButtonControl(true);
							if(!owner.DesignTime)
								btn.CssClass = owner.GetRowButtonStyleName();
							else
								owner.AddStyleAttributes(btn.Style, owner.GetRowButtonStyleAttributes());
							if(owner.Enabled) {
								// Only Netscape 5 passes the event object to OnRBMoveToCl.
								cell.Attributes.Add("onclick", "OnRBMoveToCl(" + (owner.Browser.browserType == BrowserType.Netscape5 ? "event" : "") + ")");
							}
							// Hot tracking sends colors to the client as HTML color strings. Flat
							// style uses the hot-track back and border colors; otherwise the
							// bright and dark button border colors are used.
							if(owner.LayoutOptions.HotTrack && owner.Enabled && owner.Browser.browserType != BrowserType.Netscape4) {
								Color brightColor = owner.LayoutOptions.FlatStyle ? owner.RowBtnHotTrackBackColor : owner.BrightBtnBorder;
								Color darkColor = owner.LayoutOptions.FlatStyle ? owner.RowBtnHotTrackBorderColor : owner.DarkBtnBorder;
								btn.OnMouseMove = "OnBMMove(" + (owner.Browser.browserType == BrowserType.Netscape5 ? "this," : "") + (owner.LayoutOptions.FlatStyle ? "true," : "false,")
									+ "\"" + ColorTranslator.ToHtml(brightColor) + "\",\"" + ColorTranslator.ToHtml(darkColor) + "\")";
								btn.OnMouseOut = "OnBMOut()";
							}
							btn.ImgSrc = owner.Img1x1;
							btn.Height = rowHeight.Type != UnitType.Percentage ? rowHeight : Unit.Percentage(100);
							control = btn;
							// The cell id comes from CreateRowID with the "LI" argument for this
							// row.
							cell.Attributes.Add("id", owner.CreateRowID(item.Row, "LI"));
						}
						if(rowHeight.Type!=UnitType.Percentage) cell.Height = rowHeight;
					}
					else
						GetRowBtnTemplate().InstantiateIn(cell);
					// With previews shown, the indicator spans two rows, matching the preview
					// height added above.
					if(owner.AppearanceOptions.ShowPreview && item.ItemType!=ItemType.GroupItem) cell.RowSpan = 2;
					break;
				default:
					base.InitializeCell(cell, columnIndex, item);
					break;
			}
			// The column width is applied to every cell. A percentage width makes the button 100%
			// of the cell instead.
			cell.Width = Width;
			if(control != null) {
				control.Width = Width.Type!=UnitType.Percentage ? Width : Unit.Percentage(100);
				cell.Controls.Add(control);
			}
			// The method returns true on every path.
			return true;
		}
	}
}
