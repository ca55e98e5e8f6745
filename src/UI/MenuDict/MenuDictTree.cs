/*
 * Renders a tree menu as client script. The page supplies a DataTable and names the columns that
 * hold each node's value, parent value, text, level, has-children flag and page URL. Column names
 * and display options are kept in ViewState, while the table itself is held only in a field. At
 * render time the control writes an empty table with id ClientID_Table. When a table is assigned,
 * it then writes a script block that builds a MenuDictTree object, hands it the rows as a
 * JavaScript array, loads the menu and selects the default entry.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Data;
using System.Configuration;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.ComponentModel;

namespace WebCtrl.UI.MenuDict
{
	/// <summary>
	/// MenuDictTree 的摘要说明。
	/// </summary>
	[ 
		DefaultProperty("DataSource"),
		ToolboxData("<{0}:MenuDictTree runat=server></{0}:MenuDictTree>")
	]

	
	public class MenuDictTree : System.Web.UI.WebControls.WebControl
	{
		/// <summary>
		/// This field is not saved in ViewState. It must be assigned again on every postback before
		/// Render, or no menu script is written.
		/// </summary>
		private DataTable dtDataSource = null;

		#region 对外提供属性
		[ 
		Description("用来填充列表中各个项的数据源。"),
		Category("Data"),
		Bindable(true),
		DefaultValue(null)
		]
		public DataTable DataSource
		{
			get
			{
				// The table is kept by this control instance for the current request, so it is
				// not shared with other instances, pages or users.
				return this.dtDataSource;
			}
			set
			{
				// Assigning null stores null for this instance, which the getter then reports
				// as no data, and Render writes no menu script.
				this.dtDataSource = value;
			}
		}

		/// <summary>
		///节点Value字段。
		/// </summary>
		[
		Category("Data"),
		Description("用于绑定节点Value值的字段。"),
		Bindable(true),
		DefaultValue("")
		]
		public string DataValueField
		{
			get{ 
				return (this.ViewState["DataValueField"] == null) ? "": (string)this.ViewState["DataValueField"]; 
			}
			set{ 
				// An empty string is stored as null, so the getter reports "" again. The other
				// column-name properties follow the same pattern.
				this.ViewState["DataValueField"] = (value != "")?value :null;
			}
		}
		/// <summary>
		///父节点Key。
		/// </summary>
		[
		Category("Data"),
		Description("用于绑定节点的父节点value值。"),
		Bindable(true),
		DefaultValue("")
		]
		public string DataParentValueField
		{
			get{ 
				return (this.ViewState["DataParentValueField"] == null) ? "": (string)this.ViewState["DataParentValueField"]; 
			}
			set{ 
				this.ViewState["DataParentValueField"] = (value != "")?value :null;
			}
		}

		/// <summary>
		///节点级别字段。
		/// </summary>
		[
		Category("Data"),
		Description("用于绑定节点的树级别Value值。"),
		Bindable(true),
		DefaultValue("")
		]
		public string DataLevelValueField
		{
			get{ 
				return (this.ViewState["DataLevelValueField"] == null) ? "": (string)this.ViewState["DataLevelValueField"]; 
			}
			set{ 
				this.ViewState["DataLevelValueField"] = (value != "")?value :null;
			}
		}

		/// <summary>
		///节点显示文字字段。
		/// </summary>
		[
		Category("Data"),
		Description("用于绑定节点的树级别显示值。"),
		Bindable(true),
		DefaultValue("")
		]
		public string DataTextField
		{
			get{ 
				return (this.ViewState["DataTextField"] == null) ? "": (string)this.ViewState["DataTextField"]; 
			}
			set{ 
				this.ViewState["DataTextField"] = (value != "")?value :null;
			}
		}

		/// <summary>
		///节点页面路径字段。
		/// </summary>
		[
		Category("Data"),
		Description("用于绑定节点的树级别路径值。"),
		Bindable(true),
		DefaultValue("")
		]
		public string DataPageURLField
		{
			get{ 
				return (this.ViewState["DataPageURLField"] == null) ? "": (string)this.ViewState["DataPageURLField"]; 
			}
			set{ 
				this.ViewState["DataPageURLField"] = (value != "")?value :null;
			}
		}

		/// <summary>
		///是否存在子Key。
		/// </summary>
		[
		Category("Data"),
		Description("用于绑定节点的树级别是否存在子节点值。"),
		Bindable(true),
		DefaultValue("")
		]
		public string DataIsHaveSubField
		{
			get{ 
				return (this.ViewState["DataIsHaveSubField"] == null) ? "": (string)this.ViewState["DataIsHaveSubField"]; 
			}
			set{ 
				this.ViewState["DataIsHaveSubField"] = (value != "")?value :null;
			}
		}
		/// <summary>
		/// 目标页面
		/// </summary>
		[
		Category("Data"),
		Description("目标页面"),
		Bindable(true),
		DefaultValue("quavevo")
		]
		public String Target
		{
			get{ 
				// With no value set, pages open in the frame named "quavevo"; setting "" reverts
				// to that default.
				return (this.ViewState["Target"] == null) ? "quavevo": (string)this.ViewState["Target"]; 
			}
			set{ 
				this.ViewState["Target"] = (value != "")?value :null;
			}
		}	

		/// <summary>
		/// 默认菜单值
		/// </summary>
		[
		Category("Data"),
		Description("默认菜单值"),
		Bindable(true),
		DefaultValue("")
		]
		public String DefaultValue
		{
			get{ 
				return (this.ViewState["DefaultValue"] == null) ? "": (string)this.ViewState["DefaultValue"]; 
			}
			set{ 
				this.ViewState["DefaultValue"] = (value != "")?value :null;
			}
		}	

		/// <summary>
		/// 是否打开默认页面
		/// </summary>
		[
		Category("Data"),
		Description("是否打开默认页面"),
		Bindable(true),
		DefaultValue(false)
		]
		public bool IsOpenDefault
		{
			get{ 
				return (this.ViewState["IsOpenDefault"] == null) ? false : (bool)this.ViewState["IsOpenDefault"]; 
			}
			set{ 
				// This is the same as storing value itself, so false is stored as a real entry
				// rather than as null.
				this.ViewState["IsOpenDefault"] = value?value:false;
			}
		}	
		/// <summary>
		/// 悬浮的时候是否显示边框
		/// </summary>
		[
		Category("Data"),
		Description("悬浮的时候是否显示边框"),
		Bindable(true),
		DefaultValue(true)
		]
		public bool IsOverShowBorder
		{
			get{ 
				return (this.ViewState["IsOverShowBorder"] == null) ? true : (bool)this.ViewState["IsOverShowBorder"]; 
			}
			set{ 
				// This is the same as storing value itself. The getter falls back to true only
				// when nothing has been set.
				this.ViewState["IsOverShowBorder"] = !value?value:true;
			}
		}	
	
		/// <summary>
		/// 树形图片所在文件夹相对路径
		/// </summary>
		[
		Category("Appearance"),
		Description("树形图片所在文件夹相对路径。"),
		Bindable(true),
		DefaultValue("")
		]
		internal string ImageDirectory
		{
			get
			{ 
				// A missing RootPath setting joins as an empty string, giving "/Images/WebCtrl".
				// With RootPath "/App" the result is "/App/Images/WebCtrl".
				string sRelPath=ConfigurationSettings.AppSettings["RootPath"]+"/Images/WebCtrl";
				return sRelPath; 
			}
		}

		/// <summary>
		///内容样式表文件所在相对路径。
		/// </summary>
		[
		Category("Data"),
		Description("内容样式表路径。"),
		Bindable(true),
		DefaultValue("")
		]
		internal string StyleXslPath
		{
			get{
				string sRootPath=ConfigurationSettings.AppSettings["RootPath"];
				// This is built from the same RootPath setting as the image directory and is
				// passed to the client object as its XSL path.
				return sRootPath+"/PublicPage/XmlFile/MenuDictTreeStyle.xsl"; 
			}
		}

		
		/// <summary>
		///Css样式表文件所在相对路径。
		/// </summary>
		[
		Category("Data"),
		Description("Css样式表路径。"),
		Bindable(true),
		DefaultValue("")
		]
		internal string StylePath
		{
			get{
				string sRootPath=ConfigurationSettings.AppSettings["RootPath"];
				// This is written as the href of the stylesheet link that comes before the script
				// block.
				return sRootPath+"/PublicPage/Css/MenuDictTree.css";
			}
		}

		#endregion

		#region 渲染生成页面
		/// <summary>
		/// 检查数据源是否有错误 不依赖类属性
		/// </summary>
		private int nCheckDataSource(DataTable dtDataSource)
		{
			int nReTag=0;
			return nReTag;
		}

		/// <summary>
		///转换为JS字符串字面量内容。
		/// </summary>
		private static string sJsEncode(string s)
		{
			// A null value yields an empty string instead of throwing.
			if (s == null)
				return "";
			System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length);
			foreach (char c in s)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\'': sb.Append("\\'"); break;
					case '"': sb.Append("\\\""); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '<':
					case '>':
					case '&':
					case '\u2028':
					case '\u2029':
						sb.Append("\\u").Append(((int)c).ToString("x4"));
						break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			return sb.ToString();
		}

		/// <summary>
		///得到JS数组字符串。
		/// </summary>
		private string sGetContentString(DataTable dtDataSource)
		{
			string sResult="";

			// Each row becomes a six-item array in this order: value, parent value, text, level,
			// has-children flag, URL. Every named field must be a column of the table, because
			// DataRow's string indexer throws for an unknown or empty column name.
			for (int i=0;dtDataSource!=null && i<dtDataSource.Rows.Count;i++)
			{
				DataRow dr=dtDataSource.Rows[i];
				sResult+=",['"+sJsEncode(dr[DataValueField].ToString())+"','"+
					sJsEncode(dr[DataParentValueField].ToString())+"','"+
					sJsEncode(dr[DataTextField].ToString())+"','"+sJsEncode(dr[DataLevelValueField].ToString()) +"','"+
					sJsEncode(dr[DataIsHaveSubField].ToString()) +"','"+sJsEncode(dr[DataPageURLField].ToString().Replace("\n","").Replace("\r","")) +"']";
			}
			// Each item was written with a leading comma, and trimming removes the first one. For
			// example, two rows give
			// [['1','0','Home','1','1','a.aspx'],['2','1','Sub','2','0','b.aspx']]. A null or
			// empty table yields the script literal null.
			sResult=sResult.Trim(',');
			if(sResult!="")
				sResult="["+sResult+"]";
			else 
				sResult="null";

			return sResult;
		}

		/// <summary>
		/// Builds the stylesheet link and the inline script. The client object is stored in a
		/// global variable named after ClientID, and the boolean options are lowercased so they
		/// read as JavaScript true and false.
		/// </summary>
		private string sGetOutUCTreeViewScript()
		{
			string sResult="";			
						
			sResult+="<link href = '"+ StylePath+"' rel = 'stylesheet' type = 'text/css'>";
			sResult+="<script language = 'javascript' type = 'text/javascript'>\n";		
			    sResult+="	 "+ ClientID +" = new MenuDictTree('"+ClientID+"', '"+UniqueID+"', '"+ID+
				"',  '"+StyleXslPath+"','"+sJsEncode(Target)+"', '"+ImageDirectory+"', "+IsOverShowBorder.ToString().ToLower()+"  );\n";
		    sResult+="	addMenuDictTree("+this.ClientID+");\n";
			// The rows are assigned before LoadMenu, and the default entry is selected only after
			// the menu is loaded.
			sResult+="	"+ClientID+".DataSource = "+sGetContentString(DataSource)+";\n";
			sResult+="	"+ClientID+".LoadMenu();\n";
			sResult+="	"+ClientID+".SelectDefaultMenu('"+sJsEncode(DefaultValue) + "', "+IsOpenDefault.ToString().ToLower()+");\n";
			sResult+="</script>\n";
			return sResult;
		}
		/// <summary>
		/// ToolUtils is called with the resource names and script keys before any markup is
		/// written. The empty table with id ClientID_Table is written ahead of the script block, so
		/// it already exists in the page when the inline script runs.
		/// </summary>
		protected override void Render(HtmlTextWriter output)
		{
			ToolUtils.SaveAllResource("MenuDict","Image");
			ToolUtils.SaveResource("Css", "Style","MenuDictTree.css");
			ToolUtils.SaveResource("XmlFile", "XmlFile","MenuDictTreeStyle.xsl");

			ToolUtils.RegisterScritp(this.Page,"MenuDictTree",output,"JSFile.JSMenuDict");
			ToolUtils.RegisterScritp(this.Page, "MenuDictTreeRow", output, "JSFile.JSMenuDict");
			
			output.Write("<Table cellpadding =0 cellspacing = 0 style = 'width:100%' class ='MenuTable' id = '" + this.ClientID + "_Table'>\n");			
			output.Write("</Table>\n");
			
			//检查数据绑定是否正确
			if (this.DataSource != null)
			{
				DataTable dtSource=DataSource;
					int nReTag=0;
					nReTag=nCheckDataSource(dtSource);
					// The script is written only when the check result is zero or more.
					if (nReTag >=0 )
					{
						output.Write(sGetOutUCTreeViewScript());
					}
			}

			// The base WebControl then renders its own tag after the menu output.
			base.Render(output);
		}
		#endregion
	}
}
