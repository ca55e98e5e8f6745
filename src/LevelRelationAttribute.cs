/*
 * Per-level display settings for a tree: a level number together with the background color,
 * command, navigation page, target and two image paths that go with it. Unlike the column classes
 * it does not derive from ColumnAttribute, and its properties only store and return private
 * fields.
 */
using System.Drawing;
using System.ComponentModel;

namespace WebCtrl
{
	/// <summary>
	/// DataColAttribute 的参数。
	/// </summary>
	public class LevelRelationAttribute
	{
		/// <summary>
		/// Level starts at 0; any int, including negatives, is accepted.
		/// </summary>
		private int nLevel = 0;
		/// <summary>
		/// White background unless a caller sets BgColor.
		/// </summary>
		private Color colorBgColor = Color.White;
		/// <summary>
		/// Empty until set; the text is kept as one string and is not parsed here.
		/// </summary>
		private string sCommandName = "";
		private string sNavigateUrl = "";
		/// <summary>
		/// Target is the one string here that starts non-empty, with "_blank".
		/// </summary>
		private string sTarget = "_blank";
		/// <summary>
		/// ImageUrl and ExpandImageUrl are independent, so setting one leaves the other empty.
		/// </summary>
		private string sImageUrl = "";
		private string sExpandImageUrl = "";
		/// <summary>
		/// Nothing to initialize beyond the field initializers above.
		/// </summary>
		public LevelRelationAttribute()
		{
		}
		
		/// <summary>
		/// 获取或设置级别。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue("0"),
		Bindable(true), 
		Description("级别。")
		]
		public int Level
		{
			get
			{
				   return  this.nLevel;
			}			
			set
			{
				this.nLevel = value;
			}
		}
		/// <summary>
		/// 获取或设置背景色。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("背景色。")
		]
		public Color BgColor
		{
			get
			{
				   return  this.colorBgColor;
			}			
			set
			{
				this.colorBgColor = value;
			}
		}
		/// <summary>
		/// 获取或设置命令对应的函数，包含参数。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("命令对应的函数，包含参数。")
		]
		public string CommandName
		{
			get
			{
				   return  this.sCommandName;
			}			
			set
			{
				this.sCommandName = value;
			}
		}
		/// <summary>
		/// 获取或设置导航页面。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("导航页面。")
		]
		public string NavigateUrl
		{
			get
			{
				   return  this.sNavigateUrl;
			}			
			set
			{
				this.sNavigateUrl = value;
			}
		}
		/// <summary>
		/// 获取或设置导航页面ID。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("导航页面ID。")
		]
		public string Target
		{
			get
			{
				   return  this.sTarget;
			}			
			set
			{
				this.sTarget = value;
			}
		}
		/// <summary>
		/// 获取或设置没有展开时的图片。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("没有展开时的图片。")
		]
		public string ImageUrl
		{
			get
			{
				   return  this.sImageUrl;
			}			
			set
			{
				this.sImageUrl = value;
			}
		}
		/// <summary>
		/// 获取或设置展开时的图片。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("展开时的图片。")
		]
		public string ExpandImageUrl
		{
			get
			{
				   return  this.sExpandImageUrl;
			}			
			set
			{
				this.sExpandImageUrl = value;
			}
		}
	}
}
