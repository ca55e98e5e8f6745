/*
 * A base ASP.NET web control that holds the settings and shared helpers for a tree view. These
 * cover the data-binding field names, colors, XML cache folders, title options, and checkbox and
 * selection state. The DataSource setter keeps a private copy of a DataTable or XML string in
 * objDataSourceCopy, and GetTransferNode and sGetParentImage read that copy, so DataSource must be
 * set before either runs. The enuGetTreeImagesType overloads turn a node's position among its
 * siblings, whether it has children and whether it is expanded into an enuTreeImages value, and
 * sGetTreeImages turns that value into a .gif path. nOutputCommonValue renders three hidden
 * inputs, and nReceiveCommonValue reads the same names back from a postback.
 */
using System;
using System.Data;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Collections.Specialized;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using System.Text.RegularExpressions;
using System.Security.Principal; 
using System.Xml.Xsl;
using System.IO.Compression;

namespace WebCtrl 
{
	/// <summary>
	/// Most properties simply store values in private fields for one request. CheckedValues and
	/// SelectItemValue are kept in view state instead, so they survive postbacks.
	/// </summary>
	[ToolboxData("<{0}:UCTreeViewBase runat=server></{0}:UCTreeViewBase>")]
	[DefaultProperty("DataSource")]
	public class UCTreeViewBase : WebControl
	{
		#region 公共属性
		/// <summary>
		/// 数据源。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("用来填充列表中各个项的数据源。")
		]
		public object DataSource
		{
			// Returns the object exactly as it was assigned. The helpers in this class work on
			// objDataSourceCopy instead.
			get{return objDataSource;}
			set
			{
				// A copy is made only when the value is non-null and its runtime type is named
				// DataTable or String. For null or any other type, objDataSourceCopy keeps
				// whatever it held before.
				objDataSource = value;
				if (value != null)
				{
					// Matches on Type.Name, so a type derived from DataTable, which has its own
					// name, falls into neither case.
					switch (value.GetType().Name)
					{
						case "DataTable":
							objDataSourceCopy = Activator.CreateInstance(GetDataSourceType(value));
							// DataTable.Copy clones both schema and rows, so later edits to the
							// caller's table do not reach the table that sGetParentImage searches.
							objDataSourceCopy = ((DataTable)objDataSource).Copy();
							break;
						case "String":
							// Strings are immutable, so the same reference serves as the copy.
							// GetTransferNode sees the String type and forces the XmlNode mode.
							objDataSourceCopy = (string)objDataSource;
							break;
					}
				}
			}
		}

		/// <summary>
		/// 用于绑定节点Value值的字段。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("用于绑定节点Value值的字段。")
		]
		public string DataValueField
		{
			get{return sDataValueField;}
			set
			{
				// ITraceDebugTree is non-null only when the DebugLevel app setting is present or a
				// logger was assigned, so without either no logging happens.
				if (this.ITraceDebugTree!=null)
				{
					this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,属性DataValueField","DataValueField="+value);
				}
				sDataValueField = value;
				// When no display field has been chosen, the value field doubles as the display
				// field. For example, setting DataValueField to "ID" with ReturnTextField empty
				// makes ReturnTextField "ID", while an earlier ReturnTextField of "Name" is kept.
				if (ReturnTextField == null || ReturnTextField == "")
				{
					// This runs through the ReturnTextField setter. Its empty-value branch reads
					// DataValueField, which is why the field is assigned first.
					ReturnTextField = value;
				}
			}
		}

		/// <summary>
		/// 用于绑定节点的父节点value值。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("用于绑定节点的父节点value值。")
		]
		public string DataParentValueField
		{
			get{return sDataParentValueField;}
			set
			{
				if (this.ITraceDebugTree!=null)
				{
					this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,属性DataParentValueField","DataTextField="+value);
				}
				sDataParentValueField = value;
			}
		}

		/// <summary>
		/// 用于绑定节点的树级别value值。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("用于绑定节点的树级别value值。")
		]
		public string DataLevelValueField
		{
			get{return sDataLevelValueField;}
			set
			{
				if (this.ITraceDebugTree!=null)
				{
					this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,属性DataLevelValueField","DataTextField="+value);
				}
				sDataLevelValueField = value;
			}
		}

		/// <summary>
		/// 展开类型
		/// </summary>
		[
		Bindable(true),
		Category("Behavior"),
		DefaultValue("MultiItem"),
		Description("展开类型。")
		]
        public enuExpandType ExpandType
		{
			get{
				return enuexpandtype;}
			set{
				enuexpandtype=value;}
		}

		/// <summary>
		/// 子节点调用方式
		/// </summary>
		[
		Bindable(true),
		Category("Behavior"),
		DefaultValue("DatabaseNode"),
		Description("子节点调用方式。")
		]
		public enuTransferNode TransferNode
		{
			get{
				return enutransfernode;}
			set
			{
				if (this.ITraceDebugTree!=null)
				{
					// Uses the logging overload that takes the value together with its type.
					this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,属性TransferNode=",value,typeof(enuTransferNode));
				}
				enutransfernode=value;
			}
		}

		/// <summary>
		/// 保存xml文件的文件夹的本地路径
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("保存xml文件的文件夹本地路径。")
		]
		public string XmlLocalDirectory
		{
			get{
				if (sXmlLocalDirectory == null || sXmlLocalDirectory =="")
				{
					// The default is the RootLocalPath app setting, then \DDLXmlFile\, then the
					// page's runtime type name. For example, "D:\Site" and a page type named
					// "orders_aspx" give "D:\Site\DDLXmlFile\orders_aspx". Building the default
					// needs Page, so the control must be on a page.
					sXmlLocalDirectory = System.Configuration.ConfigurationSettings.AppSettings["RootLocalPath"] + "\\DDLXmlFile\\" + Page.GetType().Name;
				}
				// Checked on every read, so a folder removed after the path was cached is created
				// again the next time the property is read.
				if (!Directory.Exists(sXmlLocalDirectory))
				{
					Directory.CreateDirectory(sXmlLocalDirectory);
				}
				return sXmlLocalDirectory;}
			set
			{
				// Null or empty input falls back to the same default as the getter. Exactly one
				// trailing backslash is removed, so "C:\Xml\" is stored as "C:\Xml".
				if (value == null || value == "")
				{
					sXmlLocalDirectory = System.Configuration.ConfigurationSettings.AppSettings["RootLocalPath"] + "\\DDLXmlFile\\" + Page.GetType().Name;
				}
				else if (value.EndsWith("\\"))
				{
					sXmlLocalDirectory = value.Substring(0, value.Length - 1);
				}
				else
				{
					sXmlLocalDirectory = value;
				}
				// The setter creates the folder right away rather than waiting for the first read.
				if (!Directory.Exists(sXmlLocalDirectory))
				{
					Directory.CreateDirectory(sXmlLocalDirectory);
				}
			}
		}

		/// <summary>
		/// 保存Xml文件的相对路径
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("保存Xml文件的文件夹相对路径。")
		]
		public string XmlDirectory
		{
			get
			{
				// Only null triggers the default here, so an empty string is kept as is, unlike in
				// XmlLocalDirectory. This path uses the RootPath setting with forward slashes.
				if(sXmlDirectory == null)
				{
					sXmlDirectory = System.Configuration.ConfigurationSettings.AppSettings["RootPath"] + "/DDLXmlFile/" + Page.GetType().Name;
				}
				return sXmlDirectory;
			}
			set
			{
				if (value == null)
				{
					sXmlDirectory = System.Configuration.ConfigurationSettings.AppSettings["RootPath"] + "/DDLXmlFile/" + Page.GetType().Name;
				}
				else if (value.EndsWith("/"))
				{
					// One trailing slash is trimmed, so "/Site/Xml/" becomes "/Site/Xml".
					sXmlDirectory = value.Substring(0, value.Length - 1);
				}
				else
				{
					sXmlDirectory = value;
				}
			}
		}

		/// <summary>
		/// 区别不同用户Xml文件的标识
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("区别不同用户xml文件的标识。")
		]
		public string XmlDifferentUser
		{
			get
			{
				// While the field is null or empty, it is built from the page type name plus
				// Session["nUserID"] and then cached. For example, "orders_aspx" and user 42 give
				// "orders_aspx42". Without that session entry, the page type name alone is used.
				// This needs both Page and Session.
				sXmlDifferentUser = (sXmlDifferentUser == null || sXmlDifferentUser == "") ? 
					Page.GetType().Name + ((Page.Session["nUserID"]!=null) ? Page.Session["nUserID"].ToString() : ""):
					sXmlDifferentUser;
				return sXmlDifferentUser;
			}
			set
			{
				sXmlDifferentUser = value;
			}
		}
		/// <summary>
		/// 是否显示CheckBox。
		/// </summary>
		[
		Bindable(true),
		Category("Behavior"),
		DefaultValue("false"),
		Description("显示CheckBox。")
		]
		public bool IsShowCheckBox
		{
			get{return bIsShowCheckBox;}
			set{bIsShowCheckBox = value;}
		}

		/// <summary>
		/// 选择CheckBox时附加的命令。
		/// </summary>
		[
		Bindable(true),
		Category("Behavior"),
		DefaultValue(""),
		Description("选择CheckBox时附加的命令。")
		]
		public string CheckBoxCommandName
		{
			get{return sCheckBoxCommandName;}
			set{sCheckBoxCommandName = value;}
		}

        /// <summary>
        /// 被选择的节点的value值(通过CheckBox选择的节点)。
        /// </summary>
        [
        Bindable(true),
        Category("Data"),
        DefaultValue(""),
        Description("被选择的节点的value值。")
        ]
        public string[] CheckedValues
        {
            // Kept in view state, so a postback can tell whether the ticks changed.
            get { return (string[])ViewState["CheckedValues"]; }
            // Storing null means nothing is ticked. TransformArray(string) returns null for blank
            // input, so a blank postback lands here as null.
            set { ViewState["CheckedValues"] = value; }
        }

		/// <summary>
		/// 树形图片所在文件夹相对路径
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue(""),
		Description("树形图片所在文件夹相对路径。")
		]
		public string ImageDirectory
		{
			get 
			{
				string p_sImageDirectory="";
				// Always built from the RootPath app setting plus "/Images/WebCtrl".
				// sGetTreeImages appends "/" and an image name to this.
				p_sImageDirectory= System.Configuration.ConfigurationSettings.AppSettings["RootPath"] + "/Images/WebCtrl";
				return p_sImageDirectory;
			}
			set 
			{
				if (value != null && value.EndsWith("/"))
				{
					sImageDirectory = value.Substring(0, value.Length - 1);
				}
				else
				{
					sImageDirectory = value;
				}
				if (sImageDirectory != null)
				{
					sImageDirectory = sImageDirectory.Replace("\\", "/");
				}
			}
		}

		/// <summary>
		/// 被选择的节点的背景色
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue("Blue"),
		Description("被选择的节点的背景颜色。")
		]
		public Color SelectedNodeBgColor
		{
			get{return colorSelectedNodeBgColor;}
			set{colorSelectedNodeBgColor = value;}
		}

		/// <summary>
		/// 当鼠标移动到节点上方时，节点的背景颜色。
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue("SteelBlue"),
		Description("当鼠标移动到节点上方时，节点的背景颜色。")
		]
		public Color HoverNodeBgColor
		{
			get{return colorHoverNodeBgColor;}
			set{colorHoverNodeBgColor = value;}
		}

		/// <summary>
		/// 节点文字的颜色。
		/// </summary>
		[
		Bindable(true),
		Category("Appearance"),
		DefaultValue("Black"),
		Description("节点文字的颜色。")
		]
		public Color NodeForeColor
		{
			get{return colorNodeForeColor;}
			set{colorNodeForeColor = value;}
		}	

		/// <summary>
		/// 实现错误处理的接口。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("实现错误处理的接口。")
		]
		public ITraceDebug ITraceDebugTree
		{
			get
				{
					// The logger is created lazily, and only when the DebugLevel setting is
					// non-empty. Int32.Parse throws if that setting is not a whole number. While
					// the logger stays null, every read repeats the config lookup.
					if (itracedebugTree==null)
					{ 
						string p_sDebugLevel=System.Configuration.ConfigurationSettings.AppSettings["DebugLevel"];
						string p_sLogFilePath=System.Configuration.ConfigurationSettings.AppSettings["LogFilePath"];
						if (!string.IsNullOrEmpty(p_sDebugLevel))
						{
							itracedebugTree=new UCTraceDebug(Int32.Parse(p_sDebugLevel),p_sLogFilePath);
						}
					}
					return itracedebugTree;
				}
			set{itracedebugTree = value;}
		}

		/// <summary>
		/// 节点操作方式(是导航还是回调)。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("节点操作方式。")
		]
		public enuNodeOperation NodeOperation
		{
			get{return enunodeoperation;}
			set{enunodeoperation = value;}
		}

		/// <summary>
		/// 选中父节点时，全选CheckBox。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue("ParentAndChildren"),
		Description("选择CheckedBox方式。")
		]
		public enuSelectCheckedBoxType SelectCheckedBoxType
		{
			get{return enuSelChkType;}
			set{enuSelChkType = value;}
		}

		/// <summary>
		/// 选择的值。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("选择的值。")
		]
		public string SelectItemValue
		{
			// A missing view-state entry reads as an empty string, never null.
			get{return ViewState["SelectItemValue"] == null ? "" : (string)ViewState["SelectItemValue"];}
			set{ViewState["SelectItemValue"] = value;}
		}

		/// <summary>
		/// 被选择的节点的导航。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("被选择节点的导航。")
		]
		public string SelectedNavigateUrl
		{
			get{return sSelectedNavigateUrl;}
			set{sSelectedNavigateUrl = value;}
		}

		/// <summary>
		/// 1级节点的ParentValue值。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("1级节点的ParentValue值。")
		]
		public string TopParentValue
		{
			get{return sTopParentValue;}
			set{sTopParentValue = value;}
		}

        /// <summary>
        /// 用于返回绑定节点的显示值。
        /// </summary>
        [
        Bindable(true),
        Category("Data"),
        DefaultValue(""),
        Description("用于返回绑定节点的显示值。")
        ]
        public string ReturnTextField
        {
            get{return sReturnTextField;}
            set 
            {
				// Null or empty input falls back to DataValueField, which may itself still be null
				// if it has not been set yet.
				if (value!=null && value !="")
				{
					sReturnTextField = value;
				}
				else
				{
					sReturnTextField = DataValueField;
				}

            }
        }

		/// <summary>
		/// 树展开到的级别。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue("0"),
		Description("树展开到的级别。")
		]
		public int ExpandLevel
		{
			get{return nExpandLevel;}
			set{nExpandLevel = value;}
		}

		/// <summary>
		/// 是否缓存。
		/// 不缓存： 
		/// 1.表明xml文件的方式调用来生成树状图。
		/// 2.操作数据如删除、修改、添加，使树状图改变
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue("true"),
		Description("是否需要缓存。")
		]
		public bool NeedRelax
		{
			get{return bNeedRelax;}
			set{bNeedRelax = value;}
		}

		/// <summary>
		/// 定位字段，在显示树的时候显示出来。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue("false"),
		Description("定位字段——显示选定（针对控件Control）。")
		]
		public string PositionField
		{
			get{return sPositionField;}
			set{sPositionField = value;}
		}

		/// <summary>
		/// 是否显示标题名称。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue("true"),
		Description("显示标题名称。")
		]
		public bool IsShowTitleName
		{
			get{return bIsShowTitleName;}
			set{bIsShowTitleName = value;}
		}

		/// <summary>
		/// 是否固定标题名称。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue("true"),
		Description("固定标题名称。")
		]
		public bool IsFixTitleName
		{
			get{return bIsFixTitleName;}
			set{bIsFixTitleName = value;}
		}

		/// <summary>
		/// 是否显示标题数据。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue("false"),
		Description("显示数据标题。")
		]
		public bool IsShowTitleData
		{
			get{return bIsShowTitleData;}
			set{bIsShowTitleData = value;}
		}

		/// <summary>
		/// 是否固定标题数据。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue("false"),
		Description("固定数据标题。")
		]
		public bool IsFixTitleData
		{
			get{return bIsFixTitleData;}
			set{bIsFixTitleData = value;}
		}

        /// <summary>
        /// 数据标题样式。
        /// </summary>
        [
        Bindable(true),
        Category("Data"),
        DefaultValue("false"),
        Description("数据标题样式。")
        ]
        public string[] TitleDataClass
        {
            get { return sTitleDataClass; }
            set { sTitleDataClass = value; }
        }

		/// <summary>
		/// 格式标题文件路径。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue("false"),
		Description("格式标题文件路径。")
		]
		public string TitleFormatFilePath
		{
			get{return sTitleFormatFilePath;}
			set{sTitleFormatFilePath = value;}
		}

		/// <summary>
		/// 是否显示格式标题。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue("false"),
		Description("显示格式标题。")
		]
		public bool IsShowTitleFormat
		{
			get{return bIsShowTitleFormat;}
			set{bIsShowTitleFormat = value;}
		}

		/// <summary>
		/// 是否固定格式标题。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue("true"),
		Description("固定格式标题。")
		]
		public bool IsFixTitleFormat
		{
			get{return bIsFixTitleFormat;}
			set{bIsFixTitleFormat = value;}
		}

		/// <summary>
		/// 是否返回最后节点的值到SelectItemValue。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue("false"),
		Description("返回末级节点选定值。")
		]
		public bool EndCheckedValue
		{
			get{return bEndCheckedValue;}
			set{bEndCheckedValue = value;}
		}

		/// <summary>
		/// 格式标题高度。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("标题高度。")
		]
		public Unit TitleHeight
		{
			get{return unitTitleHeight;}
			set{unitTitleHeight = value;}
		}

		/// <summary>
		/// 格式不固定标题高度。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("不固定标题高度。")
		]
		public Unit TitleNoFixHeight
		{
			get{return unitTitleNoFixHeight;}
			set{unitTitleNoFixHeight = value;}
		}

		/// <summary>
		/// 是否控制checkedbox控件可选，如果不可选则CheckedBox为Disable状态。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("控制CheckedBox控件是否可选的字段。0不控制，1控制。")
		]
		public string ControlCheckedBoxField
		{
			get{return sControlCheckedBoxField;}
			set{sControlCheckedBoxField = value;}
		}

		/// <summary>
		/// DataTable中图片列的列名称。
		/// 根据这个字段值是否有图片，如果没有图片则显示默认图片。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("图片列名称。")
		]
		protected string TreeTextField
		{
			get{return sTreeTextField;}
			set{sTreeTextField = value;}
		}

		/// <summary>
		/// 下一兄弟节点标示列。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("下一兄弟节点标示列名称。")
		]
		protected string NextNodeFlag
		{
			get{return sTreeNextNodeFlagField;}
			set{sTreeNextNodeFlagField = value;}
		}
		
		/// <summary>
		/// 层的宽度。
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("层的宽度。")
		]
		public string DivWidth
		{
			get{return sDivWidth;}
			set{sDivWidth = value;}
		}

		/// <summary>
		/// 是否显示调试信息
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(false),
		Description("显示调试信息。")
		]
		protected bool ShowJSDebugInfo
		{
			get{
				string p_sShowJSDebugInfo = System.Configuration.ConfigurationSettings.AppSettings["ShowJSDebug"];
				// bool.Parse accepts only "true" or "false", ignoring case and surrounding spaces.
				// Any other non-null setting throws a FormatException. A missing setting yields
				// false.
				return (p_sShowJSDebugInfo!=null && bool.Parse(p_sShowJSDebugInfo));
				}
		}

		/// <summary>
		/// 是否发送调试信息
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(false),
		Description("发送调试信息。")
		]
		protected bool SendXmlHttp
		{
			get{
				string p_sSendXmlHttp = System.Configuration.ConfigurationSettings.AppSettings["SendXmlHttp"];
				// Parsed the same way as ShowJSDebug, so a missing setting yields false and an
				// unparsable one throws.
				return (p_sSendXmlHttp!=null && bool.Parse(p_sSendXmlHttp));
			}
		}

		/// <summary>
		/// 内容样式表路径
		/// </summary>
		[
		Bindable(true),
		Category("Data"),
		DefaultValue(""),
		Description("内容样式表路径。")
		]
		internal virtual string StyleXslPath
		{
			get{
				// Being internal virtual, this path can be overridden only by subclasses in the
				// same assembly.
				string p_sRootPath = System.Configuration.ConfigurationSettings.AppSettings["RootPath"];
				return p_sRootPath + "/PublicPage/XmlFile/UCTreeViewLayerStyle.xsl";
			}
		}
		#endregion

		#region 局部变量
		/// <summary>
		/// 调用方式
		/// </summary>
		private enuExpandType enuexpandtype = enuExpandType.MultiItem;
		/// <summary>
		/// 子节点表示方式
		/// </summary>
		private enuTransferNode enutransfernode	= enuTransferNode.DatabaseNode;
		/// <summary>
		/// 是否显示复选框
		/// </summary>
		private	bool bIsShowCheckBox = false;
		/// <summary>
		/// 选择CheckBox时附加的命令。
		/// </summary>
		private string sCheckBoxCommandName = "";
		/// <summary>
		/// 被选择的Node的背景颜色
		/// </summary>
		private Color colorSelectedNodeBgColor = Color.Blue;
		/// <summary>
		/// 当鼠标移动到节点上方时，节点的背景颜色
		/// </summary>
		private Color colorHoverNodeBgColor	= Color.SteelBlue;
		/// <summary>
		/// 节点文字的颜色
		/// </summary>
		private Color colorNodeForeColor = Color.Black;
		/// <summary>
		/// 数据源。
		/// </summary>
		private object objDataSource;
		/// <summary>
		/// 数据源的拷贝。
		/// </summary>
		protected object objDataSourceCopy;
		/// <summary>
		/// 用于当字段设置。
		/// </summary>
		private string sDataValueField;
		/// <summary>
		/// 数据源的父节点的字段。
		/// </summary>
		private string sDataParentValueField;
		/// <summary>
		/// 数据源的层次的字段。
		/// </summary>
		private string sDataLevelValueField;
		/// <summary>
		/// 显示字段。只有xml方式时，必须设置显示字段，
		/// </summary>
		private string sReturnTextField;
		/// <summary>
		/// 记录错误信息的接口
		/// </summary>
		private ITraceDebug itracedebugTree;
		/// <summary>
		/// 节点操作方式(是导航还是回调)。
		/// </summary>
		private enuNodeOperation enunodeoperation = enuNodeOperation.Navigate;

		/// <summary>
		/// 选中父节点时，全选CheckBox。
		/// </summary>
		private enuSelectCheckedBoxType enuSelChkType = enuSelectCheckedBoxType.ParentAndChildren;

		/// <summary>
		/// 1级节点的ParentValue值。
		/// </summary>
		private string sTopParentValue = "0";

		/// <summary>
		/// 展开的级数
		/// </summary>
		private int	nExpandLevel = 0;

		/// <summary>
		/// 是否需要缓存
		/// </summary>
		private	bool bNeedRelax = true;

		/// <summary>
		/// 被选择的节点的导航
		/// </summary>
		private string sSelectedNavigateUrl = "";

		/// <summary>
		/// 定位字段。
		/// </summary>
		private string sPositionField = "";

        /// <summary>
        /// 返回最后节点的值到SelectItemValue。
        /// </summary>
        private bool bEndCheckedValue = false;

		/// <summary>
		/// 是否固定标题名称
		/// </summary>
		private bool bIsFixTitleName = true;

		/// <summary>
		/// 是否显示标题名称。
		/// </summary>
		private bool bIsShowTitleName = true;

		/// <summary>
		/// 是否需要显示固定数据的标题。
		/// </summary>
		private bool bIsShowTitleData = false;

		/// <summary>
		/// 是否固定数据的标题。
		/// </summary>
		private bool bIsFixTitleData = true;

        /// <summary>
        /// 数据标题样式。
        /// </summary>
        private string[] sTitleDataClass = null;

		/// <summary>
		/// 格式文件路径。
		/// </summary>
		private string sTitleFormatFilePath = "";

		/// <summary>
		/// 格式标题是否固定。
		/// </summary>
		private bool bIsFixTitleFormat = true;

		/// <summary>
		/// 显示格式标题。
		/// </summary>
		private bool bIsShowTitleFormat = false;

		/// <summary>
		/// 输出格式标题的高度。
		/// </summary>
		private Unit unitTitleHeight = Unit.Pixel(23);

		/// <summary>
		/// 输出格式不固定标题的高度。
		/// </summary>
		private Unit unitTitleNoFixHeight = Unit.Pixel(23);

		/// <summary>
		/// 是否控制CheckBox是否可选
		/// </summary>
		private string sControlCheckedBoxField = "";

		/// <summary>
		/// div的宽度
		/// </summary>
		private string sDivWidth = "100%";

		/// <summary>
		/// 节点图片列。
		/// </summary>
		private string sTreeTextField = "ImageType";

		/// <summary>
		/// 下一兄弟节点标示列。
		/// </summary>
		private string sTreeNextNodeFlagField = "NextNodeFlag";


		/// <summary>
		/// Xml文件所在的文件夹地址。
		/// </summary>
		private string sXmlDirectory = null;

		/// <summary>
		/// 本地Xml文件所在的文件夹地址。
		/// </summary>
		private string sXmlLocalDirectory = null;

		/// <summary>
		/// 区分不同用户的Xml文件。
		/// </summary>
		string sXmlDifferentUser = null;

		/// <summary>
		/// 文件所在文件夹。
		/// </summary>
		private string sImageDirectory = null;
		#endregion

		#region 构造函数
		/// <summary>
		/// Does nothing itself; every default comes from the field initializers.
		/// </summary>
		public UCTreeViewBase()
		{
		}
		#endregion

		#region 共用方法

		#region private 取得DataSource类型；如果是数据库，则返回DataTable; 如果是xml字符串，则返回string类型
		/// <summary>
		/// The parameter hides the field of the same name. A null argument throws a
		/// NullReferenceException at GetType, in the log call or the return.
		/// </summary>
		protected Type GetDataSourceType(object objDataSource)
		{
			if (this.ITraceDebugTree!=null)
			{
				this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,GetDataSourceType objDataSource=",objDataSource,objDataSource.GetType());
			}
			return objDataSource.GetType();
		}//GetDataSourceType(object objDataSource)
		#endregion

		#region private 取得TransferNode值。如果数据源是xml字符串，则返回XmlNode；如果是XmlNode方式但文件夹不存在，则返回DatabaseNode，否则返回设置值。
		/// <summary>
		/// objDataSourceCopy must already be non-null, since GetDataSourceType calls GetType on it.
		/// A string source always forces XmlNode; otherwise an XmlNode request falls back to
		/// DatabaseNode when the folder is not there.
		/// </summary>
		protected enuTransferNode GetTransferNode()
		{
			enuTransferNode p_enutransfernode;
			if(this.GetDataSourceType(objDataSourceCopy).Name=="String")
			{
				p_enutransfernode= enuTransferNode.XmlNode;
				return p_enutransfernode;
			}
			else
			{
				// Reading XmlLocalDirectory runs its getter, which fills in the default path and
				// may create the folder before Exists is checked.
				if(enutransfernode ==enuTransferNode.XmlNode && !Directory.Exists(XmlLocalDirectory))
				{
					p_enutransfernode= enuTransferNode.DatabaseNode;
					return p_enutransfernode;
				}
				return enutransfernode;
			}
		}
		#endregion

		#region protected 取得节点的展开图片名称。
		protected string sGetTreeImages(enuTreeImages enuTreeImg)
		{
			string imVal = "";
			if(this.ImageDirectory !=null && this.ImageDirectory !="")
			{
				// For example, enuTreeImages.LPlus gives "<RootPath>/Images/WebCtrl/LPlus.gif".
				// With an empty ImageDirectory, the result is an empty string.
				imVal = this.ImageDirectory +"/"+ enuTreeImg.ToString() + ".gif";
			}
			return imVal;
		}//sGetTreeImages(enuTreeImages enuTreeImg)
		#endregion

		#region protected 根据节点的位置，是否存在子节点等信息确定图片。
		/// <summary>
		/// nCurrentValue is the node's 1-based position among its nTotalNumber siblings, and nLayer
		/// 0 marks the top level. The base letter comes from position: R for a lone top node, F for
		/// the first, L for the last and T otherwise. Plus is appended when bIsExistChild is true.
		/// </summary>
		protected enuTreeImages enuGetTreeImagesType(int nCurrentValue,int nTotalNumber,bool bIsExistChild,int nLayer)
		{
			enuTreeImages p_enuTreeImagesType;
			if (this.ITraceDebugTree!=null)
			{
				this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,enuGetTreeImagesType","nCurrentValue="+nCurrentValue.ToString() +",bIsExistChild="+bIsExistChild.ToString()+",nLayer"+nLayer);
			}
			p_enuTreeImagesType = enuTreeImages.T;
			if(nLayer==0) //根节点
			{
				// At the top level, three nodes without children get F, T and L. If the middle one
				// has children it gets TPlus instead.
				switch(nTotalNumber) //判断同层相邻节点的个数。
				{
					case 1: //只有一个节点
						if (bIsExistChild)  //如果有子节点
						{
							p_enuTreeImagesType= enuTreeImages.RPlus;
						}
						else
						{
							p_enuTreeImagesType = enuTreeImages.R;
						}
						break;
					// With two top nodes, any position other than 1 is treated as the last, so
					// position 2 gives L or LPlus.
					case 2:
						if (nCurrentValue==1 && bIsExistChild) //如果第一个
						{
							p_enuTreeImagesType= enuTreeImages.FPlus;
						}
						else if (nCurrentValue==1)
						{
							p_enuTreeImagesType= enuTreeImages.F;
						}
						else
						{
							if (bIsExistChild)
							{
								p_enuTreeImagesType= enuTreeImages.LPlus;
							}
							else
							{
								p_enuTreeImagesType = enuTreeImages.L;
							}
						}
						break;
					// Three or more top nodes: first is tested before last, so a position equal to
					// both (only possible if nTotalNumber is 1, which case 1 already took) never
					// reaches the L branch here.
					default:
						if (nCurrentValue==1 && bIsExistChild) //如果第一个
						{
							p_enuTreeImagesType= enuTreeImages.FPlus;
						}
						else if (nCurrentValue==1)
						{
							p_enuTreeImagesType= enuTreeImages.F;
						}
						else
						{
							if (nCurrentValue==nTotalNumber && bIsExistChild) //如果最后一个
							{
								p_enuTreeImagesType= enuTreeImages.LPlus;
							}
							else if (nCurrentValue==nTotalNumber)
							{
								p_enuTreeImagesType= enuTreeImages.L;
							}
							else
							{
								if (bIsExistChild)
								{
									p_enuTreeImagesType= enuTreeImages.TPlus;
								}
								else
								{
									p_enuTreeImagesType= enuTreeImages.T;
								}
							}
						}
						break;
				}
			}
				else //非根节点
			{
				// Below the top level there is no F image. A lone child gets L or LPlus, and with
				// three children the positions give T, T and L.
				switch(nTotalNumber)
				{
					case 1: //只有一个节点
						if (bIsExistChild)  //如果有子节点
						{
							p_enuTreeImagesType= enuTreeImages.LPlus;
						}
						else
						{
							p_enuTreeImagesType = enuTreeImages.L;
						}
						break;
					default:
						if (nCurrentValue==nTotalNumber && bIsExistChild==true) //如果最后一个
						{
							p_enuTreeImagesType= enuTreeImages.LPlus;
						}
						else if (nCurrentValue==nTotalNumber)
						{
							p_enuTreeImagesType= enuTreeImages.L;
						}
						else
						{
							if (bIsExistChild)
							{
								p_enuTreeImagesType= enuTreeImages.TPlus;
							}
							else
							{
								p_enuTreeImagesType= enuTreeImages.T;
							}
						}
						break;
				}
			}
			return p_enuTreeImagesType;
		}//Function enuGetTreeImagesType(long nCurrentValue,long nTotalNumber,bool bIsExistChild) End.
		#endregion

		#region protected 根据节点的位置，是否存在子节点等信息确定图片。
		/// <summary>
		/// Uses the same decision table as the four-argument overload. When IsExpanded is true,
		/// Minus replaces Plus; when it is false, the call is handed to that overload unchanged.
		/// </summary>
		protected enuTreeImages enuGetTreeImagesType(int nCurrentValue,int nTotalNumber,bool bIsExistChild,int nLayer,bool IsExpanded)
		{
			enuTreeImages p_enuTreeImagesType;
			if (this.ITraceDebugTree!=null)
			{
				this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,enuGetTreeImagesType","nCurrentValue="+nCurrentValue.ToString() +",bIsExistChild="+bIsExistChild.ToString()+",nLayer"+nLayer);
			}
			p_enuTreeImagesType =enuTreeImages.T;
			if(IsExpanded==false) //节点没有展开。与上述Function重载
			{
				p_enuTreeImagesType = this.enuGetTreeImagesType(nCurrentValue,nTotalNumber,bIsExistChild,nLayer);
			}
			else //节点展开
			{
				if(nLayer==0) //根节点
				{
					switch(nTotalNumber)
					{
						case 1: //只有一个节点
							if (bIsExistChild)  //如果有子节点
							{
								p_enuTreeImagesType= enuTreeImages.RMinus;
							}
							else
							{
								p_enuTreeImagesType = enuTreeImages.R;
							}
							break;
						case 2:
							if (nCurrentValue==1 && bIsExistChild) //如果第一个
							{
								p_enuTreeImagesType= enuTreeImages.FMinus;
							}
							else if (nCurrentValue==1)
							{
								p_enuTreeImagesType= enuTreeImages.F;
							}
							else
							{
								if (bIsExistChild)
								{
									p_enuTreeImagesType= enuTreeImages.LMinus;
								}
								else
								{
									p_enuTreeImagesType = enuTreeImages.L;
								}
							}
							break;
						default:
							if (nCurrentValue==1 && bIsExistChild) //如果第一个
							{
								p_enuTreeImagesType= enuTreeImages.FMinus;
							}
							else if (nCurrentValue==1)
							{
								p_enuTreeImagesType= enuTreeImages.F;
							}
							else
							{
								if (nCurrentValue==nTotalNumber && bIsExistChild) //如果最后一个
								{
									p_enuTreeImagesType= enuTreeImages.LMinus;
								}
								else if (nCurrentValue==nTotalNumber)
								{
									p_enuTreeImagesType= enuTreeImages.L;
								}
								else
								{
									if (bIsExistChild)
									{
										p_enuTreeImagesType= enuTreeImages.TMinus;
									}
									else
									{
										p_enuTreeImagesType= enuTreeImages.T;
									}
								}
							}
							break;
					}
				}
				else //非根节点
				{
					// An expanded child level mirrors the collapsed one. A lone child gets LMinus
					// when it has children, and the last of several gets LMinus or L.
					switch(nTotalNumber)
					{
						case 1: //只有一个节点
							if (bIsExistChild)  //如果有子节点
							{
								p_enuTreeImagesType= enuTreeImages.LMinus;
							}
							else
							{
								p_enuTreeImagesType = enuTreeImages.L;
							}
							break;
						default:
							if (nCurrentValue==nTotalNumber && bIsExistChild==true) //如果最后一个
							{
								p_enuTreeImagesType= enuTreeImages.LMinus;
							}
							else if (nCurrentValue==nTotalNumber)
							{
								p_enuTreeImagesType= enuTreeImages.L;
							}
							else
							{
								if (bIsExistChild)
								{
									p_enuTreeImagesType= enuTreeImages.TMinus;
								}
								else
								{
									p_enuTreeImagesType= enuTreeImages.T;
								}
							}
							break;
					}
				}
			}
			return p_enuTreeImagesType;
		}//Function enuGetTreeImagesType(long nCurrentValue,long nTotalNumber,bool bIsExistChild) End.
		#endregion

		#region protected 根据上次图片和是否展开结点，得到当前图片
		/// <summary>
		/// Toggles Plus and Minus for F, L and T, so FPlus becomes FMinus and back. Any value
		/// outside those six cases, including RPlus and RMinus, is returned unchanged.
		/// </summary>
		protected enuTreeImages enuGetTreeImagesType(enuTreeImages enuoldTreeImages)
		{
			if (this.ITraceDebugTree!=null)
			{
				this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,sGetChildNode,  enuoldTreeImages=",enuoldTreeImages,typeof( enuTreeImages));
			}
			enuTreeImages p_enuNewTreeImages=enuoldTreeImages;
			switch(enuoldTreeImages)
			{
				case enuTreeImages.FPlus:
					p_enuNewTreeImages = enuTreeImages.FMinus;
					break;
				case enuTreeImages.LPlus:
					p_enuNewTreeImages = enuTreeImages.LMinus;
					break;
				case enuTreeImages.TPlus:
					p_enuNewTreeImages = enuTreeImages.TMinus;
					break;
				case enuTreeImages.FMinus:
					p_enuNewTreeImages = enuTreeImages.FPlus;
					break;
				case enuTreeImages.LMinus:
					p_enuNewTreeImages = enuTreeImages.LPlus;
					break;
				case enuTreeImages.TMinus:
					p_enuNewTreeImages = enuTreeImages.TPlus;
					break;
				case enuTreeImages.I:
					break;
				case enuTreeImages.L:
					break;
				default:
					break;
			}
			return p_enuNewTreeImages;
		}//Function enuGetTreeImagesType(enuTreeImages enuoldTreeImages) End.
		#endregion

		#region protected 根据上次图片和是否展开结点，得到当前图片
		/// <summary>
		/// Same toggle keyed by enum name, with case-sensitive matching. Unlike the enum overload,
		/// an unrecognized name, including "L", "RPlus" or null, yields T. For example, "TPlus"
		/// gives TMinus.
		/// </summary>
		protected enuTreeImages enuGetTreeImagesType(string senuoldTreeImages)
		{
			enuTreeImages p_enuNewTreeImages=enuTreeImages.T;
			switch(senuoldTreeImages)
			{
				case "FPlus":
					p_enuNewTreeImages = enuTreeImages.FMinus;
					break;
				case "LPlus":
					p_enuNewTreeImages = enuTreeImages.LMinus;
					break;
				case "TPlus":
					p_enuNewTreeImages = enuTreeImages.TMinus;
					break;
				case "FMinus":
					p_enuNewTreeImages = enuTreeImages.FPlus;
					break;
				case "LMinus":
					p_enuNewTreeImages = enuTreeImages.LPlus;
					break;
				case "TMinus":
					p_enuNewTreeImages = enuTreeImages.TPlus;
					break;
				default:
					break;
			}
			return p_enuNewTreeImages;
		}//Function enuGetTreeImagesType(enuTreeImages enuoldTreeImages) End.
		#endregion

		#region protected 将string[]的数组转换为string
		/// <summary>
		/// Joins the items with commas and no spaces, so {"3","7"} gives "3,7". A null or empty
		/// array gives "". Items must not contain commas if the string is to split back into the
		/// same array.
		/// </summary>
		protected string TransformArray(string[] sTransforms)
		{
			if (this.ITraceDebugTree!=null)
			{
				this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,sGetChildNode,  sTransforms=",sTransforms,typeof( string[]));
			}
			string p_Transforms="";
			// The null test sits in the loop condition, so a null array just skips the loop.
			for(int i=0;sTransforms!=null && i<sTransforms.Length;i++)
			{
				if(i==0)
				{
					p_Transforms+=sTransforms[i];
				}
				else
				{
					p_Transforms+=","+sTransforms[i];
				}
			}
			return p_Transforms;
		}//Function TransformArray(string[] sTransforms) End.
		#endregion

		#region protected 将string的以逗号分割的字符串转换为string[]
		/// <summary>
		/// Reverses the join. Null or whitespace-only input returns null, not an empty array. Items
		/// are not trimmed and empty pieces are kept, so "3,,7" gives {"3","","7"}.
		/// </summary>
		protected string[] TransformArray(string sTransforms)
		{
			if (this.ITraceDebugTree!=null)
			{
				this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,TransformArray","sTransforms="+sTransforms);
			}
			string[] values =null;
			if(sTransforms !=null && sTransforms.Trim() !="")
			{
				values = sTransforms.Split(',');
			}
			return values;
		}

		#endregion

		#region protected 将Color对象转换成16进制格式
		/// <summary>
		/// Returns the color as "#rrggbb". The alpha byte is cut off by keeping only the last six
		/// hex digits. An argument whose ARGB value is 0, such as Color.Empty, is returned as
		/// "transparent".
		/// </summary>
		public string sGetColorHex(Color color)
		{
			// ToArgb is a signed int, and "x" formatting of a negative value gives all eight
			// two's-complement digits. Color.Blue is ff0000ff, so the last six digits give
			// "#0000ff".
			string p_sHex = color.ToArgb().ToString("x");
			
			int nLen = p_sHex.Length;
			// Pads short results, which come from colors with a small alpha. An ARGB of 0x000000FF
			// formats as "ff" and is padded to "0000ff".
			for(int i=nLen;i<6;i++)
			{
				p_sHex="0"+p_sHex;
			}

			if(p_sHex.Length>6)
			{
				p_sHex=p_sHex.Substring(p_sHex.Length-6,6);
			}

			p_sHex="#"+p_sHex;

			// Tested on the raw ARGB, not on alpha. Color.Transparent is 0x00FFFFFF, so it comes
			// out as "#ffffff" rather than "transparent".
			if(color.ToArgb()==0)
			{
				p_sHex="transparent";
			}
			return p_sHex;
		}

		#endregion

		#region 返回输出共公信息,CommonValue.只作为private OutputCommonValue的补充
		/// <summary>
		/// 返回输出所有控件都需要的信息。
		/// </summary>
		/// <param name="output"></param>
		/// <returns></returns>
		protected int nOutputCommonValue(HtmlTextWriter output)
		{
			//选中的CheckBox值
			output.Write("<input id ='" + this.ClientID + "' " + "type = hidden name ='" + this.UniqueID + "' " + "value ='" + sEncodeAttributeValue(TransformArray(this.CheckedValues)) + "'>");
			//选中的Option值
			output.Write("<input id ='" + this.ClientID + "_SelectedValue' " + "type = hidden name ='" + this.UniqueID + "_SelectedValue' " + "value ='" + sEncodeAttributeValue(this.SelectItemValue) + "'>");
			//导航-用于传值。以便获得上次选中的结果
			output.Write("<input id ='" + this.ClientID + "_SelectedNavigateUrl' " + "type = hidden name ='" + this.UniqueID + "_SelectedNavigateUrl' " + "value =''>");

			// Always returns 0. The three hidden inputs take the control's UniqueID, plain and
			// with the suffixes _SelectedValue and _SelectedNavigateUrl, as their names, and
			// nReceiveCommonValue reads back those same names. The navigate-URL input is rendered
			// with an empty value each time.
			return 0;
		}//OutputCommonValue(HtmlTextWriter output) End.

		/// <summary>
		/// 对写入单引号属性中的值进行HTML编码。
		/// </summary>
		private string sEncodeAttributeValue(string sValue)
		{
			// Null becomes an empty attribute value, so a null CheckedValues, joined to "", and a
			// null selection both render as value=''.
			if (sValue == null)
			{
				return "";
			}
			// HtmlEncode is followed by replacing ' with &#39;, so the value cannot break out of
			// the single-quoted attribute.
			return HttpUtility.HtmlEncode(sValue).Replace("'", "&#39;");
		}
		#endregion

		#region 接收CommonValue
		/// <summary>
		/// 返回接收所有控件都需要的信息。
		/// </summary>
		/// <param name="postCollection"></param>
		/// <returns>The number of posted values (ticks, selection) that differ from those shown.</returns>
		protected int nReceiveCommonValue(NameValueCollection postCollection)
		{
			// A key missing from the post, read as null, leaves its property untouched and adds
			// nothing to the count.
			int nChanged = 0;
			// 读取复选框的值
			string sChecked = postCollection[this.UniqueID];
			if (sChecked != null)
			{
				// Compares the raw posted string with the current array joined by commas, so order
				// matters. With CheckedValues {"3","7"}, a post of "3,7" counts nothing, while
				// "7,3" counts one.
				if (sChecked != TransformArray(this.CheckedValues)) nChanged++;
				// A blank post stores null. Because null joins to "", a later blank post compares
				// equal and is not counted.
				this.CheckedValues =TransformArray(sChecked);
			}

			// 读取SelectItemValue的值
			string sSelectedItem = (string)postCollection[this.UniqueID + "_SelectedValue"];
			if (sSelectedItem != null)
			{
				// Compared against the view-state value, which reads as "" when unset, so an empty
				// post on a fresh control is not counted.
				if (sSelectedItem != this.SelectItemValue) nChanged++;
				this.SelectItemValue = sSelectedItem;
			}

			// 读取SelectedNavigateUrl的值
			string sNavigateUrl = (string)postCollection[this.UniqueID + "_SelectedNavigateUrl"];
			if (sNavigateUrl != null)
			{
				// The navigate URL is stored but never adds to the returned count.
				this.SelectedNavigateUrl = sNavigateUrl;
			}
			return nChanged;
		}//nReceiveCommonValue(NameValueCollection postCollection) End.
		#endregion

		#region 格式化数字数据
		/// <summary>
		/// Separators are stripped first, but bIsNum tests the original input. Input already
		/// containing commas fails the test and is returned exactly as given.
		/// </summary>
		protected string sGetDividOfThousand(string sNum)
		{
			string newMoney = sNum;
			newMoney =sGetNoDividOfThousand(sNum);
			if(this.bIsNum(sNum))
			{
				string str = newMoney;
				// Splits on every dot. bIsNum allows several dots, and each piece after the first
				// is grouped like a fraction.
				string[] arrnum = str.Split('.');

				// Each regex1 pass puts a comma before the last three digits of a digit run of
				// four or more. For "1234567", the first pass gives "1234,567", the second gives
				// "1,234,567", and then no run of four digits remains.
				Regex regex1 = new Regex(@"(-?\d+)(\d{3})"); //'整數的正規表示式
				// regex2 puts a comma after the first three digits of a run of four or more. For
				// "1234567", the passes give "123,4567" and then "123,456,7".
				Regex regex2 = new Regex(@"(-?\d{3})(\d+)"); //'小數的正規表示式

				for(int i = 0;i < arrnum.Length;i++)
				{
					arrnum[i] = arrnum[i] + "";
					if(i != 0)
					{
						while(regex2.IsMatch(arrnum[i]))
						{
							arrnum[i] = regex2.Replace(arrnum[i],"$1,$2");
						}
					}
					else
					{
						while(regex1.IsMatch(arrnum[i]))
						{
							arrnum[i] = regex1.Replace(arrnum[i],"$1,$2");
						}
					}
				}

				newMoney = "";

				// Rejoins the pieces with dots and drops the trailing one. For example, "1 234.5"
				// has its space removed, then becomes "1,234" and "5", and is rejoined as
				// "1,234.5".
				for(int i = 0;i < arrnum.Length;i++)
				{
					newMoney += arrnum[i] + ".";
				}

				if(newMoney.EndsWith("."))
				{
					newMoney = newMoney.Substring(0, newMoney.Length-1);
				}

				return newMoney;
			}
			return sNum;
		}

		protected bool bIsNum(string sNum)
		{
			bool bMatch =false;
			// Accepts any run of whitespace and digits, where each digit may be followed by one
			// dot. The empty string matches, while a leading dot as in ".5" or a minus sign fails.
			// A null argument throws.
			Regex regex =new Regex(@"^(?:\s|\d\.?)*$");
			bMatch = regex.IsMatch(sNum,0);
			return bMatch;
		}

		/// <summary>
		/// Removes only commas and plain spaces; tabs and other whitespace stay in place.
		/// </summary>
		protected string sGetNoDividOfThousand(string sNum)
		{
			string newMoney = sNum;
			newMoney = newMoney.Replace(",", "");
			newMoney = newMoney.Replace(" ", "");
			return newMoney;
		}
		#endregion

		#region 得到父节点
		/// <summary>
		/// objDataSourceCopy must be a DataTable. The method walks up from the row whose value
		/// field equals sValue, collecting each row's NextNodeFlag, and stops when a parent field
		/// is empty, no row matches, or a row is its own parent. The first entry, the starting row
		/// itself, is dropped. For a chain C→B→A, where A's parent "0" has no row, it returns the
		/// flags of B and A.
		/// </summary>
		protected string[] sGetParentImage(string sValue)
		{
            ArrayList arryValue = new ArrayList();
			DataTable dtTreeValue =(DataTable)objDataSourceCopy;
			DataRow[] dtrTemp=null;
			// Converting the key column to System.String makes the match text-based, so a numeric
			// key column still compares against the string sValue.
			dtrTemp=dtTreeValue.Select(" Convert(["
				+this.DataValueField
				+"],'System.String')= '"
				+sEscapeFilterValue(sValue)+"' ");
			while(dtrTemp != null && dtrTemp.Length>0 && dtrTemp[0][this.DataParentValueField].ToString() != "")
			{
				arryValue.Add(dtrTemp[0][NextNodeFlag].ToString());
				// A row whose parent equals its own value ends the walk, instead of selecting the
				// same row again.
				if(dtrTemp[0][this.DataParentValueField].ToString()!=sValue)
				{
					sValue=dtrTemp[0][this.DataParentValueField].ToString();
					dtrTemp=dtTreeValue.Select("Convert(["
												+this.DataValueField
												+"],'System.String')= '"
												+sEscapeFilterValue(sValue)
												+"' ");
				}
				else
				{
					dtrTemp =null;
				}
			}
			string[] images=null;
			if(arryValue.Count>0)
			{
				// Sized one short so the starting row's flag is left out. When only that row was
				// found, the result is an empty array.
				images = new string[arryValue.Count-1];
				for(int i=1;i<arryValue.Count;i++)
				{
					images[i-1]=arryValue[i].ToString();
				}
			}
			else
			{
				images =new string[0];
			}
			return images;
		}

		/// <summary>
		/// 转义筛选表达式中的单引号。
		/// </summary>
		private string sEscapeFilterValue(string sValue)
		{
			// DataTable.Select literals are quoted with single quotes, so each quote is doubled:
			// "O'Brien" becomes "O''Brien". Null is returned unchanged.
			return sValue == null ? sValue : sValue.Replace("'", "''");
		}
		#endregion

		#region 修改level值从0开始
		/// <summary>
		/// Shifts every level in the given table in place so the smallest level becomes 0. Levels
		/// 2, 3, 2 become 0, 1, 0. The method always returns 0. A null or empty table is left
		/// alone, and a non-numeric level throws a FormatException.
		/// </summary>
		protected int nReSetLevel(System.Data.DataTable dtTemp)
		{
			int nCode=0;
			int nMinLevel=-1;
			for(int i=0;dtTemp!=null && i<dtTemp.Rows.Count;i++)
			{
				string sLevel=dtTemp.Rows[i][this.DataLevelValueField].ToString();
				if (nMinLevel<0)
				{
					nMinLevel=Int32.Parse(sLevel);
				}
				else
				{
					// The first row's level is taken as the starting minimum whatever its sign.
					// Later values of zero or below never lower it, so levels 1, 0 become 0, -1.
					if (Int32.Parse(sLevel)<nMinLevel && Int32.Parse(sLevel)>0)
					{
						nMinLevel=Int32.Parse(sLevel);
					}
				}
			}
			for(int i=0;dtTemp!=null && i<dtTemp.Rows.Count;i++)
			{
				// The cell receives an int, so the level column must accept integer values.
				dtTemp.Rows[i][this.DataLevelValueField]=Int32.Parse(dtTemp.Rows[i][this.DataLevelValueField].ToString())-nMinLevel;
			}
			return nCode;
		}
		#endregion
		#endregion
	}
}
