/*
 * Holds the settings shared by the column-settings classes: text, button, command, navigate,
 * drop-down and related drop-down columns all derive from it. Each property reads or writes one
 * private field with no validation or side effects, so values come back exactly as given,
 * including null strings or negative numbers. Widths are kept as strings rather than numbers, and
 * the field initializers below set the values a new instance starts with. The Category,
 * DefaultValue, Bindable and Description attributes describe the properties to designers and
 * tools; they never change what a getter returns.
 */
using System.Drawing;
using System.ComponentModel;

namespace WebCtrl
{
	/// <summary>
	/// DataColAttribute 的参数。
	/// </summary>
	public class ColumnAttribute
	{
		/// <summary>
		/// Heading text for the column; empty means no title has been set.
		/// </summary>
		private string sTitleName = "";
		/// <summary>
		/// Kept as text, so a value such as "120" or "20%" is stored unparsed; empty means no width
		/// was given.
		/// </summary>
		private string sColumnWidth = "";
		/// <summary>
		/// A new column starts with a white title background.
		/// </summary>
		private Color colorTitleBgColor = Color.White;
		/// <summary>
		/// TextField, AssistantTextField and ControlTextField hold field names as plain strings and
		/// start empty.
		/// </summary>
		private string sTextField="";
		private string sAssistantTextField="";
		private string sControlTextField="";
		private bool bIsShowTree = false;
		private bool bIsShowLayerInTitle = false;
		/// <summary>
		/// Zero until set; because it is a plain int, negative values are accepted unchanged.
		/// </summary>
		private int nShowMaxLayerNumber = 0;
		/// <summary>
		/// The only width with a non-empty starting value: a new column's ControlWidth is "100".
		/// </summary>
		private string sControlWidth = "100";		
		private bool bIsShowCheckBox = false;
		/// <summary>
		/// Visible starts true.
		/// </summary>
		private bool bIsVisible = true;
		private string sSpecialFlagField = "";
		private string sForeColorField = "";
		/// <summary>
		/// IsLoad starts true, unlike the other flags here, which start false.
		/// </summary>
		private bool bIsLoad = true;
		/// <summary>
		/// Text alignment starts as left.
		/// </summary>
		private enuAlignType enuColumnAlign = enuAlignType.left;
		private bool bIsDivideOfShousand = false;
		/// <summary>
		/// Null until set, not an empty array, so readers must check for null before using its
		/// length; the property stores and returns the same array reference, so changing its
		/// elements changes this column's data.
		/// </summary>
		private string[] sTitleData = null;

		/// <summary>
		/// 获取或设置标题的名称。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("标题名称。")
		]
		public string TitleName
		{
			get
			{
				   return  this.sTitleName;
			}			
			set
			{
				this.sTitleName = value;
			}
		}
		/// <summary>
		/// 获取或设置数据标题。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("数据标题。")		]
		public string[] TitleData
		{
			get
			{
				   return  this.sTitleData;
			}			
			set
			{
				this.sTitleData = value;
			}
		}
		/// <summary>
		/// 获取或设置列表的宽度。 
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Bindable(true),
		Description("列的宽度。")
		]
		public string ColumnWidth
		{
			get
			{
				   return  this.sColumnWidth;
			}			
			set
			{
				this.sColumnWidth = value;
			}
		}	
		/// <summary>
		/// 获取或设置标题的背景色。 
		/// </summary>
		[
		Category("Data"),
		DefaultValue("White"),
		Bindable(true),
		Description("标题的背景色。")
		]
		public Color TitleBgColor
		{
			get
			{
				   return  this.colorTitleBgColor;
			}			
			set
			{
				this.colorTitleBgColor = value;
			}
		}
		/// <summary>
		/// 获取或设置显示的列名称。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue("0"),
		Bindable(true), 
		Description("显示的列名称。")
		]
		public string TextField
		{
			get
			{
				   return  this.sTextField;
			}			
			set
			{
				this.sTextField = value;
			}
		}
		/// <summary>
		/// 获取或设置显示树型图片。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue("false"),
		Bindable(true), 
		Description("显示树型图片。")
		]
		public bool IsShowTree
		{
			get
			{
				   return  this.bIsShowTree;
			}			
			set
			{
				this.bIsShowTree = value;
			}
		}
		/// <summary>
		/// 获取或设置显示CheckBox。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue("false"),
		Bindable(true), 
		Description("显示CheckBox。")
		]
		public bool IsShowCheckBox
		{
			get
			{
				   return  this.bIsShowCheckBox;
			}			
			set
			{
				this.bIsShowCheckBox = value;
			}
		}
		/// <summary>
		/// 获取或设置标题中显示层次。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue("false"),
		Bindable(true), 
		Description("标题中显示层次。")
		]
		public bool IsShowLayerInTitle
		{
			get
			{
				   return  this.bIsShowLayerInTitle;
			}			
			set
			{
				this.bIsShowLayerInTitle = value;
			}
		}
		/// <summary>
		/// 获取或设置显示的最大层次数字。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue("false"),
		Bindable(true), 
		Description("显示的最大层次数字。")
		]
		public int ShowMaxLayerNumber
		{
			get
			{
				   return  this.nShowMaxLayerNumber;
			}			
			set
			{
				this.nShowMaxLayerNumber = value;
			}
		}
		/// <summary>
		/// 获取或设置控件宽度。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("控件宽度。")
		]
		public string ControlWidth
		{
			get
			{
				   return  this.sControlWidth;
			}			
			set
			{
				this.sControlWidth = value;
			}
		}
		/// <summary>
		/// 获取或设置辅助列。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("辅助列。")
		]
		public string AssistantTextField
		{
			get
			{
				   return  this.sAssistantTextField;
			}			
			set
			{
				this.sAssistantTextField = value;
			}
		}
		/// <summary>
		/// 获取或设置控制列。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("控制列。")
		]
		public string ControlTextField
		{
			get
			{
				   return  this.sControlTextField;
			}			
			set
			{
				this.sControlTextField = value;
			}
		}
		/// <summary>
		/// 获取或设置是否可见。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue("true"),
		Bindable(true), 
		Description("是否可见。")
		]
		public bool Visible
		{
			get
			{
				   return  this.bIsVisible;
			}			
			set
			{
				this.bIsVisible = value;
			}
		}
		/// <summary>
		/// 获取或设置特殊标记列。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue("true"),
		Bindable(true), 
		Description("特殊标记列。")
		]
		public string SpecialFlagField
		{
			get
			{
				   return  this.sSpecialFlagField;
			}			
			set
			{
				this.sSpecialFlagField = value;
			}
		}
		/// <summary>
		/// 获取或设置颜色列。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue("true"),
		Bindable(true), 
		Description("颜色列。")
		]
		public string ForeColorField
		{
			get
			{
				   return  this.sForeColorField;
			}			
			set
			{
				this.sForeColorField = value;
			}
		}
		/// <summary>
		/// 获取或设置是否加载列。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue("true"),
		Bindable(true), 
		Description("是否加载列。")
		]
		public bool IsLoad
		{
			get
			{
				   return  this.bIsLoad;
			}			
			set
			{
				this.bIsLoad = value;
			}
		}
		/// <summary>
		/// 获取或设置列中文字的位置。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue("true"),
		Bindable(true), 
		Description("列中文字的位置。")
		]
		public enuAlignType ColumnAlign
		{
			get
			{
				   return  this.enuColumnAlign;
			}			
			set
			{
				this.enuColumnAlign = value;
			}
		}
		/// <summary>
		/// 获取或设置是否需要千分位。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue("true"),
		Bindable(true), 
		Description("是否需要千分位。")
		]
		public bool IsDivideOfShousand
		{
			get
			{
				   return  this.bIsDivideOfShousand;
			}			
			set
			{
				this.bIsDivideOfShousand = value;
			}
		}
	}
}
