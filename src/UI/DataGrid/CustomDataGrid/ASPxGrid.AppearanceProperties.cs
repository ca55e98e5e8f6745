/*
 * Exposes the grid's appearance and layout settings as designer-visible properties on the partial
 * ASPxGrid control. Most colors, styles and layout values are kept in ViewState under short keys,
 * so they survive postbacks, and an unset key means the built-in default. Each setter stores null
 * when given the default value, so only values that differ from it are written. Some setters also
 * clear childControlsCreated or call SyncGridToButtonBars, CalcWidth or CalcHeight. Background
 * image and grid lines are passed to the TableStyle behind ControlStyle, and the option groups and
 * templates are held in instance fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Hosting;
using System.Xml.Xsl;

namespace WebCtrl.UI.DataGrid.CustomDataGrid 
{
	#region ASPxGrid

    public partial class ASPxGrid : WebControl, IPostBackEventHandler, INamingContainer
    {
		#region Properties

		#region Defined in the class
		#region Appearance

#region BarBtnBorderColor

        /// <summary>
        /// The attributes drive the designer: DefaultValue tells the property grid which value
        /// counts as unchanged and is left out of the markup. The getter and setter below keep the
        /// same default in code, so the two places must change together.
        /// </summary>
        [
            Category("Appearance"),
			DefaultValue(typeof(System.Drawing.Color), "ControlDark"),
            Bindable(true),
			Description("行标题条按钮边框颜色。"),
        ]
        public Color BarBtnBorderColor
        {
            get
            {
                // StateBag returns null for a key that was never written or was last set to null,
                // so null is how a default shows up here.
                object _color = ViewState["BarBtnBorderColor"];
                // Unboxes the stored Color. A value written under this key that is not a boxed
                // Color would throw InvalidCastException here.
                return (_color == null) ? SystemColors.ControlDark : (Color) _color;
            }
            set
            {
                // The default counts only when it is the named system color. Color.FromArgb with
                // the same channels as ControlDark has IsKnownColor false, so it is stored.
                // Color.Empty is stored too, and the getter then returns Color.Empty rather than
                // ControlDark.
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDark)
                    ViewState["BarBtnBorderColor"] = null;
                else
                    ViewState["BarBtnBorderColor"] = value;
            }
        }

#endregion

#region BarBtnHotTrackBackColor

        /// <summary>
        /// The ViewState key is shortened to "BarBtnHTBackColor" rather than the property name.
        /// Renaming a key makes values saved on an earlier request unreadable, and they fall back
        /// to the default.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "ControlDark"),
        Bindable(true),
		Description("。")
        ]
        public Color BarBtnHotTrackBackColor
        {
            get
            {
                object _color = ViewState["BarBtnHTBackColor"];
                return (_color == null) ? SystemColors.ControlDark : (Color)_color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDark)
                    ViewState["BarBtnHTBackColor"] = null;
                else
                    ViewState["BarBtnHTBackColor"] = value;

				// The hot-track, dragging-header, search-position and preview-length setters clear
				// childControlsCreated after storing. The plain back and border color setters
				// (bar, expand, search, row buttons, focus, selection) do not.
				childControlsCreated= false;
            }
        }

#endregion

#region BarBtnHotTrackBorderColor

        /// <summary>
        /// Hot-track border colors default to ControlDarkDark, one shade darker than the
        /// ControlDark hot-track back colors. The getter fallback and the IsKnownColor test both
        /// use ControlDarkDark.
        /// </summary>
        [
        Category("Appearance"),
		DefaultValue(typeof(System.Drawing.Color), "ControlDarkDark"),
		Bindable(true),
		Description("。")
        ]
        public Color BarBtnHotTrackBorderColor
        {
            get
            {
                object _color = ViewState["BarBtnHTBorderColor"];
                return (_color == null) ? SystemColors.ControlDarkDark : (Color)_color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDarkDark)
                    ViewState["BarBtnHTBorderColor"] = null;
                else
                    ViewState["BarBtnHTBorderColor"] = value;

				childControlsCreated= false;
            }
        }

#endregion

#region BackImageUrl

        /// <summary>
        /// Unlike the colors, the background image URL is not kept under its own ViewState key. It
        /// lives on the TableStyle behind ControlStyle, which persists its own state.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue(""),
        Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)),
        Bindable(true),
		Description("背景图片路径。")
        ]
		public virtual string BackImageUrl
		{
			get
			{
				// Reading does not force ControlStyle into existence. Before the style is created
				// the getter returns String.Empty. The cast assumes ControlStyle is a TableStyle,
				// and any other style type throws InvalidCastException.
				return (ControlStyleCreated == false ?
						String.Empty :
						((TableStyle)ControlStyle).BackImageUrl);
			}
			// Writing goes through ControlStyle, which creates the style on first access, so even
			// assigning an empty string leaves ControlStyleCreated true.
			set
			{
				((TableStyle)ControlStyle).BackImageUrl = value;
			}
		}

#endregion
    
#region Border Collapse        

		/// <summary>
		/// BorderCollapse is an enum of this namespace, not a System.Web type. Collapse is the
		/// default, so it is the one value never stored.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(BorderCollapse.Collapse),
		Bindable(true),
		Description("边框样式。")
		]
		public virtual BorderCollapse BorderCollapse 
		{
			get 
			{
				object borderCollapse = ViewState["BorderCollapse"];
				return borderCollapse == null ? BorderCollapse.Collapse : (BorderCollapse) borderCollapse;    
			}
            set 
            {
                // The enum is named with its full namespace because the property has the same name
                // as the type.
                if (value != WebCtrl.UI.DataGrid.CustomDataGrid.BorderCollapse.Collapse)
                {
				    ViewState["BorderCollapse"] = value;                    
                }
                else
                {	
				    ViewState["BorderCollapse"] = null;                    
                }
			}
		}                                
#endregion
#region CssClassOptions

		/// <summary>
		/// The option group has no setter. Callers and the designer change its members in place,
		/// and the Content and InnerProperty attributes make the designer write those members as
		/// nested markup inside the grid's tag.
		/// </summary>
		[
		Category("Appearance"),
		Description("样式选项。"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public CssClassOptions CssClassOptions
		{
			get
			{
				// Created on first read with this grid as owner. The same instance is returned
				// afterwards, held in the cssClassOptions field rather than in ViewState.
				if (cssClassOptions == null)
					cssClassOptions = new CssClassOptions(this);
				return cssClassOptions;
			}
		}

#endregion

#region AppearanceOptions

		/// <summary>
		/// Same lazy pattern as CssClassOptions. The first read builds one AppearanceOptions bound
		/// to this grid, and every later read returns that instance.
		/// </summary>
		[
		Category("Appearance"),
		Description("外观选项。"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public AppearanceOptions AppearanceOptions
		{
			get
			{
				if (appearanceOptions == null)
					appearanceOptions = new AppearanceOptions( this );
				return appearanceOptions;
			}
		}

#endregion

#region Images

		/// <summary>
		/// Internal, so only code in this assembly can reach the image set, even though it carries
		/// designer persistence attributes.
		/// </summary>
		[
		Category("Appearance"),
		Description("。"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		internal Images Images
		{
			get
			{
				// The Images instance is built lazily, with this grid as its owner, and cached in
				// the images field.
				if (images == null)
					images = new Images(this);
				return images;
			}
		}
#endregion

#region ExpandBtnBackColor

        /// <summary>
        /// Expand-button back color defaults to Control, the plain face color. Its border and
        /// hot-track colors use the darker ControlDark and ControlDarkDark.
        /// </summary>
        [
            Category("Appearance"),
			DefaultValue(typeof(System.Drawing.Color), "Control"),
            Bindable(true),
			Description("展开按钮背景色。"),
        ]
        public Color ExpandBtnBackColor
        {
            get
            {
                object _color = ViewState["ExpBtnBackColor"];
                return (_color == null) ? SystemColors.Control : (Color) _color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.Control)
                    ViewState["ExpBtnBackColor"] = null;
                else
                    ViewState["ExpBtnBackColor"] = value;
            }
        }

#endregion

#region ExpandBtnBorderColor

        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "ControlDark"),
        Bindable(true),
        Description("展开按钮边框颜色。")
        ]
        public Color ExpandBtnBorderColor
        {
            get
            {
                object _color = ViewState["ExpBtnBorderColor"];
                return (_color == null) ? SystemColors.ControlDark : (Color) _color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDark)
                    ViewState["ExpBtnBorderColor"] = null;
                else
                    ViewState["ExpBtnBorderColor"] = value;
            }
        }

#endregion

#region ExpandBtnHotTrackBackColor

        /// <summary>
        /// Same store-null-for-default rule under "ExpBtnHTBackColor", and like the other hot-track
        /// colors it clears childControlsCreated on every assignment, including a reset to default.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "ControlDark"),
        Bindable(true),
        Description("。")
        ]
        public Color ExpandBtnHotTrackBackColor
        {
            get
            {
                object _color = ViewState["ExpBtnHTBackColor"];
                return (_color == null) ? SystemColors.ControlDark : (Color)_color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDark)
                    ViewState["ExpBtnHTBackColor"] = null;
                else
                    ViewState["ExpBtnHTBackColor"] = value;

				childControlsCreated= false;
            }
        }

#endregion

#region ExpandBtnHotTrackBorderColor

        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "ControlDarkDark"),
        Bindable(true),
        Description("。")
        ]
        public Color ExpandBtnHotTrackBorderColor
        {
            get
            {
                object _color = ViewState["ExpBtnHTBorderColor"];
                return (_color == null) ? SystemColors.ControlDarkDark : (Color)_color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDarkDark)
                    ViewState["ExpBtnHTBorderColor"] = null;
                else
                    ViewState["ExpBtnHTBorderColor"] = value;

				childControlsCreated= false;
            }
        }

#endregion

#region FocusedBorderColor

        /// <summary>
        /// Color of the border drawn around the focused element. It defaults to Highlight, and only
        /// a non-Highlight value or a non-known color with Highlight's channels is stored.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "Highlight"),
        Bindable(true),
        Description("获得焦点边框颜色。")
        ]
        public Color FocusedBorderColor
        {
            get
            {
                object _color = ViewState["FocusBrdColor"];
                return (_color == null) ? SystemColors.Highlight : (Color) _color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.Highlight)
                    ViewState["FocusBrdColor"] = null;
                else
                    ViewState["FocusBrdColor"] = value;
            }
        }

#endregion

#region FocusedBorderStyle

        /// <summary>
        /// Stored under "FocusBrdStyle", and Dashed is the value left out of ViewState.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue(BorderStyle.Dashed),
        Bindable(true),
        Description("获得焦点边框样式。")
		]
		public BorderStyle FocusedBorderStyle
		{
			get
            {
				object s = ViewState["FocusBrdStyle"];
                return (s == null) ? BorderStyle.Dashed : (BorderStyle) s;
            }            
            set
            {
                // An enum has no known-color distinction, so a plain comparison decides. Every
                // style other than Dashed, BorderStyle.NotSet included, is written.
                if (value != BorderStyle.Dashed)
                    ViewState["FocusBrdStyle"] = value;
                else
                    ViewState["FocusBrdStyle"] = null;
            }
		}


#endregion

#region DragHeaderBackColor

        /// <summary>
        /// The region label and ViewState key say "DragHdr" while the property is
        /// DraggingHeaderBackColor. Only the key "DragHdrBackColor" ties the saved value to this
        /// property.
        /// </summary>
        [
            Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "ControlDark"),
        Bindable(true),
        Description("正在拖拽的标题背景色。")
        ]
        public Color DraggingHeaderBackColor
        {
            get
            {
                object _color = ViewState["DragHdrBackColor"];
                return (_color == null) ? SystemColors.ControlDark : (Color) _color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDark)
                    ViewState["DragHdrBackColor"] = null;
                else
                    ViewState["DragHdrBackColor"] = value;

				childControlsCreated= false;
            }
        }

#endregion

#region DraggingHeaderBorderColor

        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "ControlDarkDark"),
        Bindable(true),
        Description("正在拖拽的标题边框颜色。")
        ]
        public Color DraggingHeaderBorderColor
        {
            get
            {
                object _color = ViewState["DragHdrBrdrColor"];
                return (_color == null) ? SystemColors.ControlDarkDark : (Color) _color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDarkDark)
                    ViewState["DragHdrBrdrColor"] = null;
                else
                    ViewState["DragHdrBrdrColor"] = value;

				childControlsCreated= false;
            }
        }

#endregion

#region ScrollBars

        /// <summary>
        /// Both scroll-bar directions are held in one enum value. Changing it can trigger a width
        /// or height recalculation as well as clearing childControlsCreated.
        /// </summary>
        [
        Category("Layout"),
        Bindable(true),
        DefaultValue(ScrollBars.None),
        Description("滚动条。")
        ]
        public ScrollBars ScrollBars
        {
            get
            {
                object _scrollBars = ViewState["ScrollBars"];
				return (_scrollBars == null) ? ScrollBars.None : (ScrollBars) _scrollBars;   
            }
            set
            {
                // The previous value must be read before ViewState is overwritten. Otherwise both
                // comparisons below would see the new value and never detect a scroll bar being
                // removed.
                ScrollBars __sb = this.ScrollBars;
                if (value != WebCtrl.UI.DataGrid.CustomDataGrid.ScrollBars.None)
                {
                    ViewState["ScrollBars"] = value;                    
                }
                else
                {	
                    ViewState["ScrollBars"] = null;                    
                }

                // CalcWidth runs only when a horizontal scroll bar goes away. A new value with a
                // horizontal bar (Both or Horizontal) skips it. Any other new value skips it too
                // unless the old value had one. Example: Both to Vertical calls CalcWidth,
                // Vertical to None does not.
                switch (value)
                {
                    case ScrollBars.Both:
                    case ScrollBars.Horizontal:
                        break;
                    default:
                        // CalcWidth runs after the new value is already stored, so it sees the
                        // updated ScrollBars.
                        if (__sb == ScrollBars.Both || __sb == ScrollBars.Horizontal)
                            CalcWidth();
                        break;
                }

                // The vertical case mirrors the horizontal one. Example: Both to Horizontal calls
                // CalcHeight, and None to Horizontal does not, because nothing vertical was
                // removed.
                if (value != ScrollBars.Both && value != ScrollBars.Vertical)
                {
                    if (__sb == ScrollBars.Both || __sb == ScrollBars.Vertical)
                        CalcHeight();
                }

                // Cleared on every assignment, even when the value is unchanged and no
                // recalculation ran.
                childControlsCreated = false;
            }
        }                                                        
#endregion

#region SearchBtnBackColor

        /// <summary>
        /// The search-button colors repeat the expand-button rules under "SrchBtn" keys: Control
        /// back, ControlDark border, and hot-track colors that also clear childControlsCreated.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "Control"),
        Bindable(true),
        Description("查询按钮背景色。")
        ]
        public Color SearchBtnBackColor
        {
            get
            {
                object _color = ViewState["SrchBtnBackColor"];
                return (_color == null) ? SystemColors.Control : (Color) _color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.Control)
                    ViewState["SrchBtnBackColor"] = null;
                else
                    ViewState["SrchBtnBackColor"] = value;
            }
        }

#endregion

#region SearchBtnBorderColor

        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "ControlDark"),
        Bindable(true),
        Description("查询按钮边框颜色。")
        ]
        public Color SearchBtnBorderColor
        {
            get
            {
                object _color = ViewState["SrchBtnBorderColor"];
                return (_color == null) ? SystemColors.ControlDark : (Color) _color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDark)
                    ViewState["SrchBtnBorderColor"] = null;
                else
                    ViewState["SrchBtnBorderColor"] = value;
            }
        }

#endregion

#region SearchBtnHotTrackBackColor

        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "ControlDark"),
        Bindable(true),
        Description("。")
        ]
        public Color SearchBtnHotTrackBackColor
        {
            get
            {
                object _color = ViewState["SrchBtnHTBackColor"];
                return (_color == null) ? SystemColors.ControlDark : (Color)_color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDark)
                    ViewState["SrchBtnHTBackColor"] = null;
                else
                    ViewState["SrchBtnHTBackColor"] = value;

				childControlsCreated= false;
            }
        }

#endregion

#region SearchBtnHotTrackBorderColor

        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "ControlDarkDark"),
        Bindable(true),
        Description("。")
        ]
        public Color SearchBtnHotTrackBorderColor
        {
            get
            {
                object _color = ViewState["SrchBtnHTBorderColor"];
                return (_color == null) ? SystemColors.ControlDarkDark : (Color)_color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDarkDark)
                    ViewState["SrchBtnHTBorderColor"] = null;
                else
                    ViewState["SrchBtnHTBorderColor"] = value;

				childControlsCreated= false;
            }
        }
#endregion

#region NavigatorBtnBackColor

        /// <summary>
        /// After storing, the setter calls SyncGridToButtonBars instead of clearing
        /// childControlsCreated. This happens on every assignment, including a reset to Control.
        /// </summary>
        [
            Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "Control"),
        Bindable(true),
        Description("导航按钮背景色。")
        ]
        public Color NavigatorBtnBackColor
        {
            get
            {
                object _color = ViewState["NavBtnBackColor"];
                return (_color == null) ? SystemColors.Control : (Color) _color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.Control)
                    ViewState["NavBtnBackColor"] = null;
                else
                    ViewState["NavBtnBackColor"] = value;

				SyncGridToButtonBars();
            }
        }

#endregion

#region PagerBtnBackColor

        /// <summary>
        /// The getter falls back to SystemColors.Control, and the setter treats a known Control as
        /// the value to drop. Any other color, Transparent included, is written to
        /// "PgrBtnBackColor".
        /// </summary>
        [
            Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "Transparent"),
        Bindable(true),
        Description("页码按钮背景色。")
        ]
        public Color PagerBtnBackColor
        {
            get
            {
                object _color = ViewState["PgrBtnBackColor"];
                return (_color == null) ? SystemColors.Control : (Color) _color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.Control)
                    ViewState["PgrBtnBackColor"] = null;
                else
                    ViewState["PgrBtnBackColor"] = value;

				// As with NavigatorBtnBackColor, every assignment ends with SyncGridToButtonBars.
				SyncGridToButtonBars();
            }
        }

#endregion

#region RowBtnBackColor

        /// <summary>
        /// Row-button colors follow the expand and search buttons: Control back, ControlDark
        /// border, ControlDark and ControlDarkDark hot-track colors under "RowBtn" keys.
        /// </summary>
        [
            Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "Control"),
        Bindable(true),
        Description("行按钮背景色。")
        ]
        public Color RowBtnBackColor
        {
            get
            {
                object _color = ViewState["RowBtnBackColor"];
                return (_color == null) ? SystemColors.Control : (Color) _color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.Control)
                    ViewState["RowBtnBackColor"] = null;
                else
                    ViewState["RowBtnBackColor"] = value;
            }
        }

#endregion

#region RowBtnBorderColor

        [
            Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "ControlDark"),
        Bindable(true),
        Description("行按钮边框颜色。")
        ]
        public Color RowBtnBorderColor
        {
            get
            {
                object _color = ViewState["RowBtnBorderColor"];
                return (_color == null) ? SystemColors.ControlDark : (Color) _color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDark)
                    ViewState["RowBtnBorderColor"] = null;
                else
                    ViewState["RowBtnBorderColor"] = value;
            }
        }

#endregion

#region RowBtnHotTrackBackColor

        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "ControlDark"),
        Bindable(true),
        Description("。")
        ]
        public Color RowBtnHotTrackBackColor
        {
            get
            {
                object _color = ViewState["RowBtnHTBackColor"];
                return (_color == null) ? SystemColors.ControlDark : (Color)_color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDark)
                    ViewState["RowBtnHTBackColor"] = null;
                else
                    ViewState["RowBtnHTBackColor"] = value;

				// The row-button hot-track setters clear childControlsCreated. The plain
				// RowBtnBackColor and RowBtnBorderColor setters above do not.
				childControlsCreated= false;
            }
        }

#endregion

#region RowBtnHotTrackBorderColor

        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "ControlDarkDark"),
        Bindable(true),
        Description("。")
        ]
        public Color RowBtnHotTrackBorderColor
        {
            get
            {
                object _color = ViewState["RowBtnHTBorderColor"];
                return (_color == null) ? SystemColors.ControlDarkDark : (Color)_color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDarkDark)
                    ViewState["RowBtnHTBorderColor"] = null;
                else
                    ViewState["RowBtnHTBorderColor"] = value;

				childControlsCreated= false;
            }
        }

#endregion

#region HeaderHotTrackBorderColor

        /// <summary>
        /// HeaderHotTrackBorderColor is the only header hot-track color here. It defaults to
        /// ControlDarkDark and, like the other hot-track colors, clears childControlsCreated.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "ControlDarkDark"),
        Bindable(true),
        Description("。")
        ]
        public Color HeaderHotTrackBorderColor
        {
            get
            {
                object _color = ViewState["HdrHTBorderColor"];
                return (_color == null) ? SystemColors.ControlDarkDark : (Color)_color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.ControlDarkDark)
                    ViewState["HdrHTBorderColor"] = null;
                else
                    ViewState["HdrHTBorderColor"] = value;

				childControlsCreated= false;
            }
        }

#endregion

#region SelectedBackColor

        /// <summary>
        /// Selection colors default to the system pair Highlight and HighlightText. Each is dropped
        /// from ViewState only when it is that named color.
        /// </summary>
        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "Highlight"),
        Bindable(true),
        Description("被选择背景色。")
        ]
        public Color SelectedBackColor
        {
            get
            {
                object _color = ViewState["SelBackColor"];
                return (_color == null) ? SystemColors.Highlight : (Color) _color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.Highlight)
                    ViewState["SelBackColor"] = null;
                else
                    ViewState["SelBackColor"] = value;
            }
        }

#endregion

#region SelectedForeColor

        [
        Category("Appearance"),
        DefaultValue(typeof(System.Drawing.Color), "HighlightText"),
        Bindable(true),
        Description("被选择前景色。")
        ]
        public Color SelectedForeColor
        {
            get
            {
                object _color = ViewState["SelForeColor"];
                return (_color == null) ? SystemColors.HighlightText : (Color) _color;
            }
            set
            {
                if (value.IsKnownColor == true && value.ToKnownColor() == KnownColor.HighlightText)
                    ViewState["SelForeColor"] = null;
                else
                    ViewState["SelForeColor"] = value;
            }
        }


#endregion

#region SearchItemPosition

        /// <summary>
        /// Search-item placement is stored under "SearchPos", with Top as the default that is not
        /// stored. Every assignment clears childControlsCreated.
        /// </summary>
        [
		Category("Layout"),
        DefaultValue(VerticalPosition.Top),
        Bindable(true),
        Description("查询项位置。")
        ]
        public VerticalPosition SearchItemPosition
        {
            get
            {
				object _position = ViewState["SearchPos"];
                return (_position == null) ? VerticalPosition.Top : (VerticalPosition) _position;
            }
            set
            {
                if(value != VerticalPosition.Top)
                    ViewState["SearchPos"] = value;
                else
                    ViewState["SearchPos"] = null;

				childControlsCreated= false;
            }
        }

#endregion

#region PreviewMaxLength

        /// <summary>
        /// Zero is the default, kept as an absent "PvMaxLength" entry. Negative values are not
        /// rejected and are stored as given.
        /// </summary>
        [
            Category("Layout"),
        DefaultValue(0),
        Bindable(true),
        Description("。")
        ]
        public int PreviewMaxLength
        {
            get
            {
                object length = ViewState["PvMaxLength"];
                return (length == null) ? 0 : (int) length;
            }
            set
            {
                // Only zero maps to null. Assigning 50 stores 50, and assigning 0 afterward
                // removes it, so the getter returns 0 again.
                if (value != 0)
                    ViewState["PvMaxLength"] = value;
                else
                    ViewState["PvMaxLength"] = null;

				childControlsCreated= false;
            }
        }

#endregion

#region GridLines

		/// <summary>
		/// Grid lines live on the TableStyle rather than in ViewState, like BackImageUrl.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(GridLines.Both),
		Bindable(true),
		Description("表格结构中显示项的控件指定网格线样式。")
		]
		public virtual GridLines GridLines
		{
			get
			{
				// Before ControlStyle exists the getter returns GridLines.None without creating
				// the style. Once the style exists, it returns whatever the TableStyle holds.
				return (ControlStyleCreated == false ?
						GridLines.None :
						((TableStyle)ControlStyle).GridLines);
			}
			// Assigning creates ControlStyle if needed and writes straight to
			// TableStyle.GridLines. Nothing here clears childControlsCreated.
			set
			{
				((TableStyle)ControlStyle).GridLines = value;
			}
		}

#endregion
		
#endregion

#region Templates

#region ItemTemplate

		/// <summary>
		/// TemplateContainer names ASPxGridCell as the container type, so data-binding expressions
		/// inside the template are typed against that cell. The template is held in a field, not in
		/// ViewState.
		/// </summary>
		[
		Browsable(false),
		Description("项模板。"),
		TemplateContainer(typeof(ASPxGridCell)),
		PersistenceMode(PersistenceMode.InnerProperty),
		DefaultValue(null)
		]
		public virtual ITemplate ItemTemplate
		{
			// Returns the field unchanged. It stays null unless a template was assigned or parsed
			// from markup.
			get { return itemTemplate; }
			set { itemTemplate = value; }
		}

#endregion

#region EditItemTemplate

		/// <summary>
		/// Same field-backed pattern as ItemTemplate, and ASPxGridCell is again the container.
		/// </summary>
		[
		Browsable(false),
		Description("修改项模板。"),
		TemplateContainer(typeof(ASPxGridCell)),
		PersistenceMode(PersistenceMode.InnerProperty),
		DefaultValue(null)
		]
		public virtual ITemplate EditItemTemplate
		{
			get { return editItemTemplate; }
			set { editItemTemplate = value; }
		}

#endregion

#region GroupItemTemplate

		/// <summary>
		/// The group item template is field-backed with ASPxGridCell as container. Browsable(false)
		/// hides it from the property grid, though it can still be written as inner markup.
		/// </summary>
		[
		Browsable(false),
		Description("组项模板。"),
		TemplateContainer(typeof(ASPxGridCell)),
		PersistenceMode(PersistenceMode.InnerProperty),
		DefaultValue(null)
		]
		public virtual ITemplate GroupItemTemplate
		{
			get { return groupItemTemplate; }
			set { groupItemTemplate = value; }
		}

#endregion

#region HeaderTemplate

		/// <summary>
		/// The header template follows the same pattern. Assigning it changes only the
		/// headerTemplate field, with no flag cleared.
		/// </summary>
		[
		Browsable(false),
		Description("标题模板。"),
		TemplateContainer(typeof(ASPxGridCell)),
		PersistenceMode(PersistenceMode.InnerProperty),
		DefaultValue(null)
		]
		public virtual ITemplate HeaderTemplate
		{
			get { return headerTemplate; }
			set { headerTemplate = value; }
		}

#endregion

#region FooterTemplate

		/// <summary>
		/// The footer template is the last field-backed template. Like the others it is not
		/// persisted in ViewState, so it must be supplied again on every request.
		/// </summary>
		[
		Browsable(false),
		Description("脚注模板。"),
		TemplateContainer(typeof(ASPxGridCell)),
		PersistenceMode(PersistenceMode.InnerProperty),
		DefaultValue(null)
		]
		public virtual ITemplate FooterTemplate
		{
			get { return footerTemplate; }
			set { footerTemplate = value; }
		}

#endregion

#endregion
		#endregion
		#endregion
	}

	#endregion
}
