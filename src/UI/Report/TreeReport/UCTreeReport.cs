/*
 * Renders a tree-structured report as an ASP.NET control: the server writes an empty scrolling
 * table shell with its header rows, splits the bound DataTable into XML files on disk, and emits a
 * script that builds the tree in the browser from those files. OnPreRender runs before Render and
 * fills the fixed and non-fixed column lists and the cached format title that the header builders
 * read. In Render, the data table kept in Session is checked for the configured fields. If the
 * check passes, it is written as a common column file, a main node file and one file per tree
 * layer. The generated script points at these files through a shared URL prefix built from the
 * page type, ClientID and UniqueName.
 */
namespace WebCtrl.UI.Report.TreeReport
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.ComponentModel;
	using System.Web.UI.WebControls;
	using System.Collections;
	using System.IO;
	using System.Xml;
	using System.Configuration;
	using WebCtrl;

	/// <summary>
	/// UCTreeReport 的摘要说明。
	/// </summary>
	[DefaultProperty("DataSource"), 
	ToolboxData("<{0}:UCTreeReport runat=server></{0}:UCTreeReport>")]
	public class UCTreeReport : System.Web.UI.WebControls.WebControl
	{
		/// <summary>
		/// Columns as declared on the control, in declaration order; OnPreRender splits this list
		/// into the two lists below, and nCheckDataSource and the XML writers read it directly.
		/// </summary>
		private TreeRepColAttCollection ucTreeViewColumns = null;

		/// <summary>
		/// Subsets of the declared columns, split on the Fixed flag. They stay null until
		/// OnPreRender rebuilds them on each request, and the header builders guard against null,
		/// so they emit no cells if called earlier.
		/// </summary>
		private TreeRepColAttCollection ucFixTreeViewColumns = null;
		private TreeRepColAttCollection ucNoFixTreeViewColumns = null;

		/// <summary>
		/// Logger used by nCheckDataSource to record every missing-field message of one check in a
		/// single entry.
		/// </summary>
		private UCTraceDebug ucTraceDebugWrite = new UCTraceDebug();

		/// <summary>
		/// 用来填充列表中各个项的数据源。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(null), 
		Description("用来填充列表中各个项的数据源。")]
		public DataTable DataSource
		{
			get
			{
				// Stored in the user's session under a key for this control rather than in ViewState.
				if (this.Page.Session["DataSource_" + this.UniqueID] == null)
				{
					return null;
				}
				else
				{
					return (DataTable) this.Page.Session["DataSource_" + this.UniqueID];
				}
			}
			// The table lives in Session under "DataSource_" plus UniqueID, so it outlives the
			// request; assigning null clears it, and Render then writes only the empty shell and
			// no script.
			set
			{
				this.Page.Session["DataSource_" + this.UniqueID] = value;
			}
		}

		/// <summary>
		/// 用于绑定节点Value值的字段。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(""), 
		Description("用于绑定节点Value值的字段。")]
		public string DataValueField
		{
			get
			{
				if (this.ViewState["DataValueField"] == null)
				{
					return "";
				}
				else
				{
					return (string) this.ViewState["DataValueField"];
				}
			}
			set
			{
				// An empty string is stored as null so the key is absent and the getter falls back
				// to ""; several properties below follow the same rule of storing null for their
				// default.
				this.ViewState["DataValueField"] = (value != "" ? value : null);
			}
		}

		/// <summary>
		/// 用于绑定节点的父节点value值。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(""), 
		Description("用于绑定节点的父节点value值。")]
		public string DataParentValueField
		{
			get
			{
				if (this.ViewState["DataParentValueField"] == null)
				{
					return "";
				}
				else
				{
					return (string) this.ViewState["DataParentValueField"];
				}
			}
			set
			{
				this.ViewState["DataParentValueField"] = (value != "" ? value : null);
			}
		}

		/// <summary>
		/// 用于绑定节点的树级别Value值。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(""), 
		Description("用于绑定节点的树级别Value值。")]
		public string DataLevelValueField
		{
			get
			{
				if (this.ViewState["DataLevelValueField"] == null)
				{
					return "";
				}
				else
				{
					return (string) this.ViewState["DataLevelValueField"];
				}
			}
			set
			{
				this.ViewState["DataLevelValueField"] = (value != "" ? value : null);
			}
		}

		/// <summary>
		/// 唯一标示符。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(""), 
		Description("唯一标示符。")]
		public string UniqueName
		{
			get
			{
				if (this.ViewState["UniqueName"] == null)
				{
					return "";
				}
				else
				{
					return (string) this.ViewState["UniqueName"];
				}
			}
			set
			{
				this.ViewState["UniqueName"] = (value != "" ? value : null);
			}
		}

		/// <summary>
		/// 顶级节点的ParentValue值。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue("0"), 
		Description("顶级节点的ParentValue值。")]
		public string TopParentValue
		{
			// Compared as text against the parent field converted to string in nSaveXmlOfLayer;
			// with the default "0", rows whose parent value reads "0" (or is empty) form the first
			// layer.
			get
			{
				if (this.ViewState["TopParentValue"] == null)
				{
					return "0";
				}
				else
				{
					return (string) this.ViewState["TopParentValue"];
				}
			}
			set
			{
				this.ViewState["TopParentValue"] = (value != "0" ? value : null);
			}
		}

		/// <summary>
		/// 树展开到的级别。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(0), 
		Description("树展开到的级别。")]
		public int ExpandLevel
		{
			// Written as the ExpandLevel attribute of the _Main.xml root and passed as the last
			// argument of the client-side constructor.
			get
			{
				if (this.ViewState["ExpandLevel"] == null)
				{
					return 0;
				}
				else
				{
					return (int) this.ViewState["ExpandLevel"];
				}
			}
			set
			{
				if (value != 0)
				{
					this.ViewState["ExpandLevel"] = value;
				}
				else
				{
					this.ViewState["ExpandLevel"] = null;
				}
			}
		}

		/// <summary>
		/// 显示标题名称。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(true), 
		Description("显示标题名称。")]
		public bool IsShowTitleName
		{
			get
			{
				if (this.ViewState["IsShowTitleName"] == null)
				{
					return true;
				}
				else
				{
					return (bool) this.ViewState["IsShowTitleName"];
				}
			}
			// Only false is kept in ViewState, because true is the getter's default.
			set
			{
				if (value == false)
				{
					this.ViewState["IsShowTitleName"] = value;
				}
				else
				{
					this.ViewState["IsShowTitleName"] = null;
				}
			}
		}

		/// <summary>
		/// 显示数据标题。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(false), 
		Description("显示数据标题。")]
		public bool IsShowTitleData
		{
			get
			{
				if (this.ViewState["IsShowTitleData"] == null)
				{
					return false;
				}
				else
				{
					return (bool) this.ViewState["IsShowTitleData"];
				}
			}
			set
			{
				if (value == true)
				{
					this.ViewState["IsShowTitleData"] = value;
				}
				else
				{
					this.ViewState["IsShowTitleData"] = null;
				}
			}
		}

		/// <summary>
		/// 固定数据标题。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(false), 
		Description("固定数据标题。")]
		public bool IsFixTitleData
		{
			// When true, sGetTitleTr puts the data title rows inside the floating header div so
			// they stay visible while scrolling; when false they go into a separate row below it.
			get
			{
				if (this.ViewState["IsFixTitleData"] == null)
				{
					return false;
				}
				else
				{
					return (bool) this.ViewState["IsFixTitleData"];
				}
			}
			set
			{
				if (value == true)
				{
					this.ViewState["IsFixTitleData"] = value;
				}
				else
				{
					this.ViewState["IsFixTitleData"] = null;
				}
			}
		}

		/// <summary>
		/// 格式标题文件路径。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(""), 
		Description("格式标题文件路径。")]
		public string TitleFormatFilePath
		{
			// Used both as a local file path checked with File.Exists in sGetTitleFormat and as
			// part of the Page.Cache key "TitleFormatString" + path.
			get
			{
				if (this.ViewState["TitleFormatFilePath"] == null)
				{
					return "";
				}
				else
				{
					return (string) this.ViewState["TitleFormatFilePath"];
				}
			}
			set
			{
				this.ViewState["TitleFormatFilePath"] = (value != "" ? value : null);
			}
		}

		/// <summary>
		/// 显示格式标题。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(false), 
		Description("显示格式标题。")]
		public bool IsShowTitleFormat
		{
			get
			{
				if (this.ViewState["IsShowTitleFormat"] == null)
				{
					return false;
				}
				else
				{
					return (bool) this.ViewState["IsShowTitleFormat"];
				}
			}
			set
			{
				if (value == true)
				{
					this.ViewState["IsShowTitleFormat"] = value;
				}
				else
				{
					this.ViewState["IsShowTitleFormat"] = null;
				}
			}
		}

		/// <summary>
		/// 是否重新加载。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(true), 
		Description("是否重新加载。")]
		public bool IsLoad
		{
			// OnPreRender sets this to false after reading the format title; because false is kept
			// in ViewState, later postbacks skip the file read while the cache entry still exists.
			get
			{
				if (this.ViewState["IsLoad"] == null)
				{
					return true;
				}
				else
				{
					return (bool) this.ViewState["IsLoad"];
				}
			}
			set
			{
				if (value == false)
				{
					this.ViewState["IsLoad"] = value;
				}
				else
				{
					this.ViewState["IsLoad"] = null;
				}
			}
		}

		/// <summary>
		/// 列集合。
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty), 
		Description("列集合。")]
		public TreeRepColAttCollection Columns
		{
			// Created lazily so markup inner properties and code can add columns before any
			// explicit assignment.
			get
			{
				if (ucTreeViewColumns == null)
				{
					ucTreeViewColumns = new TreeRepColAttCollection();

					// If the control already tracks view state when the collection is first made,
					// the collection must start tracking too, or changes made later in the request
					// would not be saved.
					if (IsTrackingViewState == true)
					{
						((IStateManager) ucTreeViewColumns).TrackViewState();
					}
				}

				return ucTreeViewColumns;
			}
			set
			{
				ucTreeViewColumns = value;
			}
		}

		/// <summary>
		/// 标题高度。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(23), 
		Description("标题高度。")]
		public Unit TitleHeight
		{
			get
			{
				if (this.ViewState["TitleHeight"] == null)
				{
					return Unit.Pixel(23);
				}
				else
				{
					return (Unit) this.ViewState["TitleHeight"];
				}
			}
			set
			{
				this.ViewState["TitleHeight"] = (value != Unit.Pixel(23) ? value : Unit.Empty);
			}
		}

		/// <summary>
		/// 数据标题样式。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(""), 
		Description("数据标题样式。")]
		public string TitleDataClass
		{
			get
			{
				if (this.ViewState["TitleDataClass"] == null)
				{
					return "";
				}
				else
				{
					return (string) this.ViewState["TitleDataClass"];
				}
			}
			set
			{
				this.ViewState["TitleDataClass"] = (value != "" ? value : null);
			}
		}

		/// <summary>
		/// 保存xml文件的文件夹本地路径。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(""), 
		Description("保存xml文件的文件夹本地路径。")]
		internal string XmlLocalDirectory
		{
			get
			{
				// Builds RootLocalPath\DDLXmlFile\<page class name> and creates the folder on
				// every read if it is missing, so each page class gets its own folder and controls
				// inside it are told apart by the ClientID plus UniqueName file prefix.
				string sXmlLocalFilePath = ConfigurationSettings.AppSettings["RootLocalPath"] + "\\DDLXmlFile\\" + this.Page.GetType().Name;

				if (Directory.Exists(sXmlLocalFilePath) == false)
				{
					Directory.CreateDirectory(sXmlLocalFilePath);
				}

				return sXmlLocalFilePath;
			}
		}

		/// <summary>
		/// 保存Xml文件的文件夹相对路径。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(""), 
		Description("保存Xml文件的文件夹相对路径。")]
		internal string XmlDirectory
		{
			get
			{
				// URL form of XmlLocalDirectory under RootPath with forward slashes; the script
				// uses it to fetch the same files that nSaveXml writes locally.
				string sXmlFilePath = ConfigurationSettings.AppSettings["RootPath"] + "/DDLXmlFile/" + this.Page.GetType().Name;
				return sXmlFilePath;
			}
		}

		/// <summary>
		/// 最大层文件号。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(0), 
		Description("最大层文件号。")]
		internal int MaxLevelFile
		{
			// Set by nSaveXmlOfLayer to the number of _LayerN.xml files it wrote, for example 4
			// when three levels plus a remainder file exist.
			get
			{
				if (this.ViewState["MaxLevelFile"] == null)
				{
					return 0;
				}
				else
				{
					return (int) this.ViewState["MaxLevelFile"];
				}
			}
			set
			{
				this.ViewState["MaxLevelFile"] = value;
			}
		}

		/// <summary>
		/// 树形图片所在文件夹相对路径。
		/// </summary>
		[Bindable(true), 
		Category("Appearance"), 
		DefaultValue(""), 
		Description("树形图片所在文件夹相对路径。")]
		internal string ImageDirectory
		{
			get
			{
				// Base URL for sort placeholder images such as blank.gif and for the client
				// script's images.
				string sImgPath = ConfigurationSettings.AppSettings["RootPath"] + "/Images/WebCtrl";

				return sImgPath;
			}
		}

		/// <summary>
		/// 内容样式表路径。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(""), 
		Description("内容样式表路径。")]
		internal string StyleXslPath
		{
			get
			{
				// Style sheet URL handed to the client script; LayerStyleXmlPath below is built
				// the same way and passed alongside it.
				string sRoot = ConfigurationSettings.AppSettings["RootPath"];
				return sRoot + "/PublicPage/XmlFile/UCTreeReportStyle.xsl";
			}
		}

		/// <summary>
		/// 层次样式Xml文件路径。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(""), 
		Description("层次样式Xml文件路径。")]
		internal string LayerStyleXmlPath
		{
			get
			{
				string sRoot = ConfigurationSettings.AppSettings["RootPath"];
				return sRoot + "/PublicPage/XmlFile/UCTreeReportLayerStyle.xml";
			}
		}

		/// <summary>
		/// 层宽度。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(typeof(Unit), "100%"), 
		Description("层宽度。")]
		public Unit DivWidth
		{
			// Unlike the string properties, any value including 100% is stored as given, so the
			// getter default applies only when the property was never set.
			get
			{
				if (this.ViewState["DivWidth"] == null)
				{
					return Unit.Percentage(100);
				}
				else
				{
					return (Unit) this.ViewState["DivWidth"];
				}
			}
			set
			{
				this.ViewState["DivWidth"] = value;
			}
		}

		/// <summary>
		/// 表格宽度。
		/// </summary>
		[Bindable(true), 
		Category("Data"), 
		DefaultValue(typeof(Unit), "100%"), 
		Description("表格宽度。")]
		public Unit TableWidth
		{
			get
			{
				if (this.ViewState["TableWidth"] == null)
				{
					return Unit.Percentage(100);
				}
				else
				{
					return (Unit) this.ViewState["TableWidth"];
				}
			}
			set
			{
				this.ViewState["TableWidth"] = value;
			}
		}

		//**********************			函数				*******************************//
		/// <summary>
		/// 输出报表头。
		/// </summary>
		/// <returns></returns>
		private string sGetTitleTr()
		{
			// Builds the header row(s): report title cells, the cached format title and the data
			// title rows. Fixed data titles share the floating div with the title cells, while
			// non-fixed ones get their own row that scrolls with the content.
			string sHTML = "";

			sHTML += "<tr height = '" + TitleHeight + "' >\n";

			sHTML += "<td width= '100%'>\n";
			// The top uses an Internet Explorer CSS expression tied to the _DivContain element's
			// scrollTop, so the header div moves down by the scrolled amount and stays at the top
			// of the visible area.
			sHTML += "<div style=\"LEFT: 0px; POSITION: relative; TOP: expression(document.getElementById('" + this.ClientID + "_DivContain').scrollTop);width:100%;z-index:999;overflow:visible;\" id= '" + this.ClientID + "_divTitle'>\n";
			sHTML += "<table cellpadding = 0 cellspacing = 0   width = '100%' >";

			if (IsShowTitleName == true)
			{
				sHTML += sGetTitleName();
			}

			if (IsShowTitleFormat == true)
			{
				// Only reads the cache filled by OnPreRender; if the format file was missing no
				// entry exists and nothing is added.
				sHTML += (this.Page.Cache["TitleFormatString" + TitleFormatFilePath] != null ? (string) this.Page.Cache["TitleFormatString" + TitleFormatFilePath] : "");
			}

			if (IsShowTitleData == true)
			{
				if (IsFixTitleData == true)
				{
					sHTML += sGetTitleData();
				}
			}

			sHTML += "</table>\n";
			sHTML += "</div>\n";
			sHTML += "</td>\n";
			sHTML += "</tr>\n";

			// The same IsShowTitleData switch is tested twice so data titles appear exactly once:
			// inside the div when fixed, in this extra row when not.
			if (IsShowTitleData == true)
			{
				if (IsFixTitleData == false)
				{
					sHTML += "<tr height = '23px' >\n";
					sHTML += "<td width= '100%'>\n";
					sHTML += "<table cellpadding = 0 cellspacing = 0   width = '100%' >";
					sHTML += sGetTitleData();
					sHTML += "</table>\n";
					sHTML += "</td>\n";
					sHTML += "</tr>\n";
				}
			}

			return sHTML;
		}

		/// <summary>
		/// 输出报表名称。
		/// </summary>
		/// <returns></returns>
		private string sGetTitleName()
		{
			// Emits one title row, fixed columns first and then non-fixed ones, so header cells
			// line up with the two body containers written in Render.
			string sHTML = "";

			sHTML += "<tr style='height:23px'>";

			// Fixed cells get left: expression(... scrollLeft) so they shift right by the
			// horizontal scroll amount and stay in view, matching the _ContainFix body cell.
			for (int i = 0; ucFixTreeViewColumns != null && i < ucFixTreeViewColumns.Count; i++)
			{
				sHTML += "<td   style= \"overflow:visible;left:expression(document.getElementById('" + this.ClientID + "_DivContain').scrollLeft);position:relative;\"  nowrap align = center   class = '" + CssClass + "' ";
				if (ucFixTreeViewColumns[i].ColumnWidth != Unit.Empty)
				{
					sHTML += " width = " + ucFixTreeViewColumns[i].ColumnWidth;
				}

				sHTML += " bgColor ='" + ColorTranslator.ToHtml(ucFixTreeViewColumns[i].TitleBgColor) + "'";
				// Clicking a title calls the client function SortUCTreeViewReport with this
				// control's ClientID and the column's TextField.
				sHTML += " onclick = \"SortUCTreeViewReport('" + this.ClientID + "', '" + ucFixTreeViewColumns[i].TextField + "')\"";
				sHTML += ">\n";
				// Every sort image of this control shares the name ClientID + "ImgSort" and
				// carries its column in a fieldName attribute; blank.gif fills the spot until a
				// sort image is shown.
				sHTML += "<img src = '" + ImageDirectory + "/blank.gif' name = '" + this.ClientID + "ImgSort' fieldName = '" + ucFixTreeViewColumns[i].TextField + "' align = left>";
				sHTML += ucFixTreeViewColumns[i].TitleName;
				sHTML += "&nbsp;</td>\n";
			}

			for (int i = 0; ucNoFixTreeViewColumns != null && i < ucNoFixTreeViewColumns.Count; i++)
			{
				// The last non-fixed cell gets the CssClass + "-End" class, for example "rep-End"
				// when CssClass is "rep", so the closing column can be styled separately.
				if (i == ucNoFixTreeViewColumns.Count - 1)
				{
					sHTML += "<td   style= 'overflow:visible'  nowrap align = center   class = '" + CssClass + "-End' ";
				}
				else
				{
					sHTML += "<td   style= 'overflow:visible'  nowrap align = center   class = '" + CssClass + "' ";
				}

				if (ucNoFixTreeViewColumns[i].ColumnWidth != Unit.Empty)
				{
					sHTML += " width = " + ucNoFixTreeViewColumns[i].ColumnWidth;
				}

				sHTML += " bgColor ='" + ColorTranslator.ToHtml(ucNoFixTreeViewColumns[i].TitleBgColor) + "'";
				sHTML += " onclick = \"SortUCTreeViewReport('" + this.ClientID + "', '" + ucNoFixTreeViewColumns[i].TextField + "')\"";
				sHTML += ">\n";
				sHTML += "<img src = '" + ImageDirectory + "/blank.gif' name = '" + this.ClientID + "ImgSort' fieldName = '" + ucNoFixTreeViewColumns[i].TextField + "' align = left>";
				sHTML += ucNoFixTreeViewColumns[i].TitleName;
				sHTML += "&nbsp;</td>\n";
			}

			sHTML += "</tr>\n";

			return sHTML;
		}

		/// <summary>
		/// 输出格式标题内容。
		/// </summary>
		/// <returns></returns>
		private string sGetTitleFormat()
		{
			// Reads the whole format file into one row that spans all declared columns; returns ""
			// when the file does not exist, and OnPreRender then caches nothing.
			string sHTML = "";

			string sTitleFormatFilePath = this.TitleFormatFilePath;
			if (System.IO.File.Exists(sTitleFormatFilePath) == true)
			{
				StreamReader sr = new StreamReader (sTitleFormatFilePath);
				string sStreamReader = sr.ReadToEnd();
				sr.Close();

				sHTML += "<tr style='height:23px'>";
				// colspan is the count of all declared columns, fixed and non-fixed, so the
				// content stretches across the full header.
				sHTML += "\t<td colspan = '" + ucTreeViewColumns.Count + "'>\n";
				sHTML += sStreamReader;
				sHTML += "\t</td>";
				sHTML += "</tr>\n";
			}

			return sHTML;
		}

		/// <summary>
		/// 输出数据标题。
		/// </summary>
		/// <returns></returns>
		private string sGetTitleData()
		{
			// Writes one row for each entry of the longest TitleData array across all columns,
			// emitting fixed columns first and non-fixed ones after, as in sGetTitleName.
			string sHTML = "";

			int iMaxLength = 0;
			// Example: TitleData lengths 2, null and 3 give iMaxLength 3; in the third row (j = 2)
			// the first column has no entry and gets &nbsp;.
			for (int i = 0; i < ucTreeViewColumns.Count; i++)
			{
				if (ucTreeViewColumns[i].TitleData != null && ucTreeViewColumns[i].TitleData.Length > iMaxLength)
				{
					iMaxLength = ucTreeViewColumns[i].TitleData.Length;
				}
			}

			// Writes one row per entry of the longest TitleData array. Shorter or missing arrays
			// are padded with &nbsp; cells.
			for (int j = 0; j < iMaxLength; j++)
			{
				sHTML += "<tr style='height:23px'>";

				for (int i = 0; ucFixTreeViewColumns != null && i < ucFixTreeViewColumns.Count; i++)
				{
					sHTML += "<td   style= \"overflow:visible;left:expression(document.getElementById('" + this.ClientID + "_DivContain').scrollLeft);position:relative;\"  nowrap   class = '" + TitleDataClass + "' ";
					// The width attribute is left out only when ColumnWidth equals 0px; this
					// differs from sGetTitleName, which tests against Unit.Empty.
					if (ucFixTreeViewColumns[i].ColumnWidth != Unit.Pixel(0))
					{
						sHTML += " width = " + ucFixTreeViewColumns[i].ColumnWidth;
					}

					// Only right alignment is passed through; every other ColumnAlign value
					// renders as center.
					if (ucFixTreeViewColumns[i].ColumnAlign == enuAlignType.right)
					{
						sHTML += " align = '"+ ucFixTreeViewColumns[i].ColumnAlign+"' ";
					}
					else
					{
						sHTML += " align = " + "'" + "center" + "'" + " ";
					}

					sHTML += ">\n";

					string sColTitleData = "";
					if (ucFixTreeViewColumns[i].TitleData != null && ucFixTreeViewColumns[i].TitleData.Length > j)
					{
						sColTitleData = ucFixTreeViewColumns[i].TitleData[j];
					}

					// Empty text becomes &nbsp; so the cell keeps its height and borders.
					if (sColTitleData == "")
					{
						sColTitleData = "&nbsp;";
					}

					sHTML += sColTitleData;
					sHTML += "</td>\n";
				}

				// Same cell layout as the fixed loop, without the scrollLeft expression, and with
				// the "-End" class on the last cell.
				for (int i = 0; ucNoFixTreeViewColumns != null && i < ucNoFixTreeViewColumns.Count; i++)
				{
					if (i == ucNoFixTreeViewColumns.Count - 1)
					{
						sHTML += "<td   style= 'overflow:visible'  nowrap   class = '" + TitleDataClass + "-End' ";
					}
					else
					{
						sHTML += "<td   style= 'overflow:visible'  nowrap   class = '" + TitleDataClass + "' ";
					}

					if (ucNoFixTreeViewColumns[i].ColumnWidth != Unit.Pixel(0))
					{
						sHTML += " width = " + ucNoFixTreeViewColumns[i].ColumnWidth;
					}

					if (ucNoFixTreeViewColumns[i].ColumnAlign == enuAlignType.right)
					{
						sHTML += " align = '"+ ucNoFixTreeViewColumns[i].ColumnAlign+"' ";
					}
					else
					{
						sHTML += " align = " + "'" + "center" + "'" + " ";
					}

					sHTML += ">\n";

					string sColTitleData = "";
					if (ucNoFixTreeViewColumns[i].TitleData != null && ucNoFixTreeViewColumns[i].TitleData.Length > j)
					{
						sColTitleData = ucNoFixTreeViewColumns[i].TitleData[j];
					}

					if (sColTitleData == "")
					{
						sColTitleData = "&nbsp;";
					}

					sHTML += sColTitleData;
					sHTML += "</td>\n";
				}

				sHTML += "</tr>\n";
			}

			return sHTML;
		}

		/// <summary>
		/// 检验数据源。
		/// </summary>
		/// <param name="dtDataSource"></param>
		/// <returns></returns>
		private int nCheckDataSource(DataTable dtDataSource)
		{
			// Returns 0 when the table has all required fields and -1 otherwise; it does not stop
			// at the first problem, so one log entry lists every missing field. A null table
			// yields -1 with a single message.
			int iResult = 0;

			string sErr = "";

			if (dtDataSource != null)
			{
				// An unset field property is "", and a table has no column named "", so leaving
				// DataValueField or either other field unset fails the check.
				if(dtDataSource.Columns.Contains(DataValueField) == false)
				{
					iResult = -1;
					sErr += "表中不存在Value字段（" + DataValueField + "）；";
				}

				if(dtDataSource.Columns.Contains(DataParentValueField) == false)
				{
					iResult = -1;
					sErr += "表中不存在父级字段（" + DataParentValueField + "）；";
				}

				if(dtDataSource.Columns.Contains(DataLevelValueField) == false)
				{
					iResult = -1;
					sErr += "表中不存在层次字段（" + DataLevelValueField + "）；";
				}

				for (int i = 0; ucTreeViewColumns != null && i < ucTreeViewColumns.Count; i++)
				{
					if (dtDataSource.Columns.Contains(ucTreeViewColumns[i].TextField) == false)
					{
						iResult = -1;
						sErr += "表中不存在显示列字段（" + ucTreeViewColumns[i].TextField + "）；";
					}
					else if (ucTreeViewColumns[i].ForeColorField != "" && dtDataSource.Columns.Contains(ucTreeViewColumns[i].ForeColorField) == false)
					{
						iResult = -1;
						sErr += "表中不存在显示列字段（" + ucTreeViewColumns[i].TextField + "）的颜色字段（" + ucTreeViewColumns[i].ForeColorField + "）；";
					}
				}
			}
			else
			{
				iResult = -1;
				sErr +=  "数据源为空；";
			}

			// Logged at level 3 through UCTraceDebug; the caller decides what to do with the -1.
			if (iResult < 0)
			{
				this.ucTraceDebugWrite.nWriteLog(3,"树形报表", "UCTreeReport.cs/UCTreeReport, nCheckDataSource", "错误：" + sErr);

			}
			return iResult;
		}

		/// <summary>
		/// 保存xml
		/// </summary>
		/// <param name="dtDataSource"></param>
		/// <returns></returns>
		private int nSaveXml(DataTable dtDataSource)
		{
			// Returns 0 in every case, including a null table, and ignores the results of the
			// three writers it calls.
			int iResult = 0;

			if(dtDataSource != null)
			{
				// Adds an int column numbering rows 1..n in their current order, so
				// nSaveXmlOfLayer can restore the original order after Select. The numbering is
				// done in place on the table passed in.
				if (dtDataSource.Columns.Contains("UCTreeViewSortId") == false)
				{
					dtDataSource.Columns.Add("UCTreeViewSortId", typeof(int));
				}

				for (int i = 0; i < dtDataSource.Rows.Count; i++)
				{
					dtDataSource.Rows[i]["UCTreeViewSortId"] = i + 1;
				}

				// Common, main and layer files are written in this order on every render that
				// passes the check, overwriting the files of the previous render.
				nSaveXmlOfCommon();
				nSaveXmlOfMain(dtDataSource);
				nSaveXmlOfLayer(dtDataSource);
			}

			return iResult;
		}

		/// <summary>
		/// 保存公共xml。
		/// </summary>
		/// <returns></returns>
		private int nSaveXmlOfCommon()
		{
			// Writes one element per declared column under ColumnNode, holding the display
			// settings the client needs.
			int iResult = 0;

			XmlDocument objXmlDoc = new XmlDocument();
			objXmlDoc.PreserveWhitespace = false;

			XmlElement objXmlRoot = objXmlDoc.CreateElement("TreeReportTable");
			objXmlDoc.AppendChild(objXmlRoot);

			XmlElement objXmlColumns = objXmlDoc.CreateElement("ColumnNode");
			objXmlRoot.AppendChild(objXmlColumns);

			for (int i = 0; ucTreeViewColumns != null && i < ucTreeViewColumns.Count; i++)
			{
				// The element is named after TextField, so XmlDocument.CreateElement throws if a
				// field name is not a valid XML name, for example one containing a space.
				XmlElement objXmlCol = objXmlDoc.CreateElement(ucTreeViewColumns[i].TextField);
				objXmlColumns.AppendChild(objXmlCol);

				XmlAttribute objXmlColIsShowTree = objXmlDoc.CreateAttribute("ShowTree");
				objXmlColIsShowTree.Value = Convert.ToString(ucTreeViewColumns[i].IsShowTree);
				objXmlCol.Attributes.Append(objXmlColIsShowTree);

				XmlAttribute objXmlColWidth = objXmlDoc.CreateAttribute("ColumnWidth");
				objXmlColWidth.Value = Convert.ToString(ucTreeViewColumns[i].ColumnWidth);
				objXmlCol.Attributes.Append(objXmlColWidth);

				XmlAttribute objXmlColAlign = objXmlDoc.CreateAttribute("ColumnAlign");
				objXmlColAlign.Value = ucTreeViewColumns[i].ColumnAlign.ToString();
				objXmlCol.Attributes.Append(objXmlColAlign);

				XmlAttribute objXmlColIsDivideOfThousand = objXmlDoc.CreateAttribute("IsDivideOfThousand");
				objXmlColIsDivideOfThousand.Value = Convert.ToString(ucTreeViewColumns[i].IsDivideOfShousand);
				objXmlCol.Attributes.Append(objXmlColIsDivideOfThousand);

				XmlAttribute objXmlColIsFixed = objXmlDoc.CreateAttribute("Fixed");
				// Fixed is lowercased to "true"/"false", while ShowTree and IsDivideOfThousand
				// keep Convert.ToString's "True"/"False".
				objXmlColIsFixed.Value = Convert.ToString(ucTreeViewColumns[i].Fixed).ToLower();
				objXmlCol.Attributes.Append(objXmlColIsFixed);
			}

			// Example: ClientID "rep1" with UniqueName "A" saves
			// <XmlLocalDirectory>\rep1A_Common.xml; the _Main and _LayerN files use the same
			// prefix.
			objXmlDoc.Save(this.XmlLocalDirectory + "\\" + this.ClientID + UniqueName + "_Common.xml");

			return iResult;
		}

		/// <summary>
		/// 保存顶级节点xml。
		/// </summary>
		/// <param name="dtDataSource"></param>
		/// <returns></returns>
		private int nSaveXmlOfMain(DataTable dtDataSource)
		{
			// Writes every row, in table order, as a TreeNode carrying only its value, parent and
			// level, with ExpandLevel on the root.
			int iResult = 0;

			XmlDocument objXmlDoc = new XmlDocument();
			objXmlDoc.PreserveWhitespace = false;

			XmlElement objXmlRoot = objXmlDoc.CreateElement("TreeReportTable");
			objXmlDoc.AppendChild(objXmlRoot);

			XmlAttribute objXmlExpandLevelAttr = objXmlDoc.CreateAttribute("ExpandLevel");
			objXmlExpandLevelAttr.Value = ExpandLevel.ToString();
			objXmlRoot.Attributes.Append(objXmlExpandLevelAttr);

			for (int i = 0; dtDataSource != null && i < dtDataSource.Rows.Count; i++)
			{
				XmlElement objXmlNode = objXmlDoc.CreateElement("TreeNode");
				objXmlRoot.AppendChild(objXmlNode);

				// Attribute names are the configured field names themselves, so the client reads
				// them by the same names passed to its constructor.
				XmlAttribute objXmlValueAttr = objXmlDoc.CreateAttribute(DataValueField);
				objXmlValueAttr.Value = dtDataSource.Rows[i][DataValueField].ToString();
				objXmlNode.Attributes.Append(objXmlValueAttr);

				XmlAttribute objXmlParentAttr = objXmlDoc.CreateAttribute(DataParentValueField);
				objXmlParentAttr.Value = dtDataSource.Rows[i][DataParentValueField].ToString();
				objXmlNode.Attributes.Append(objXmlParentAttr);

				// The level comes from DataLevelValueField but is stored under the fixed name
				// UCLayer.
				XmlAttribute objXmlLayerAttr = objXmlDoc.CreateAttribute("UCLayer");
				objXmlLayerAttr.Value = dtDataSource.Rows[i][DataLevelValueField].ToString();
				objXmlNode.Attributes.Append(objXmlLayerAttr);
			}

			objXmlDoc.Save(this.XmlLocalDirectory + "\\" + this.ClientID + UniqueName + "_Main.xml");

			return iResult;
		}

		/// <summary>
		/// 保存各层节点xml。
		/// </summary>
		/// <param name="dtDataSource"></param>
		/// <returns></returns>
		protected int nSaveXmlOfLayer(DataTable dtDataSource)
		{
			// Splits the rows into up to three tree levels by repeated Select calls plus one
			// remainder table, then writes each table as _Layer1.xml, _Layer2.xml and so on, with
			// every column's text and fore color under each node.
			int iResult = 0;

			// Works on a copy because selected rows are removed as each level is taken; the
			// caller's table keeps all rows.
			DataTable dtTempDataSource = dtDataSource.Copy();

			//已经写xml层次数量
			int iCurLevel = 0;

			ArrayList arrModel = new ArrayList();

			// First-level filter: rows whose value equals their own parent, rows whose parent as
			// text equals TopParentValue, and rows with an empty parent.
			string sConnStr = this.DataValueField + "=" + this.DataParentValueField + 
				" or Convert([" + this.DataParentValueField + "],'System.String')='" +this.TopParentValue.Replace("'", "''")+ "' ";

			sConnStr += " or Convert([" + this.DataParentValueField + "], 'System.String')='' ";

			// Holds the IN clause for children of the level just taken; it is rebuilt each pass,
			// so each pass reaches only one level deeper. Rows already taken are gone, so the
			// first-level terms match nothing new later.
			string sConnLayer = "";

			//获取每次层的节点dataTable
			while(dtTempDataSource.Rows.Count > 0 && iCurLevel < 3)
			{
				DataTable dtLayer = new DataTable("TreeNode");
				dtLayer = dtTempDataSource.Clone();

				// Example: A (parent 0), B (parent A), C (parent B), D (parent C), E (parent D).
				// Pass 1 takes A, pass 2 takes B, pass 3 takes C; the loop stops after three
				// passes and D and E go to a fourth table.
				DataRow[] drLayer = dtTempDataSource.Select(sConnStr + sConnLayer, "UCTreeViewSortId asc ");
				iCurLevel += 1;
				sConnLayer = "";

				//将node添加到相应层的dt中。
				if (drLayer != null && drLayer.Length > 0)
				{
					for (int i = 0; drLayer != null && i < drLayer.Length; i++)
					{
						// Single quotes are doubled so a value containing ' stays inside the
						// DataTable expression string literal.
						sConnLayer += ",'" + drLayer[i][DataValueField].ToString().Replace("'", "''") + "'";
						dtLayer.Rows.Add(drLayer[i].ItemArray);
						// Removing during the loop works because drLayer is a separate array
						// returned by Select; removal keeps later passes from selecting a row
						// twice.
						dtTempDataSource.Rows.Remove(drLayer[i]);
					}

					if (sConnLayer.StartsWith(",") == true)
					{
						sConnLayer = sConnLayer.Substring(1);
					}

					// Example: level values A and B give " or Convert([Parent], 'System.String')
					// in ('A','B')", which selects their children on the next pass.
					sConnLayer = " or Convert([" + DataParentValueField + "], 'System.String') in (" + sConnLayer + ")";

					if (dtLayer.Rows.Count > 0)
					{
						arrModel.Add(dtLayer);
					}
				}
			}

			// Every row not reached in three passes, whether deeper nodes or rows with no
			// reachable parent, goes into one last layer table.
			if (dtTempDataSource.Rows.Count > 0)
			{
				dtDataSource.TableName = "TreeNode";
				arrModel.Add(dtTempDataSource);
			}

			// Counts the remainder table too, so it matches the number of layer files written
			// below.
			MaxLevelFile = arrModel.Count;

			for (int i = 0; i < arrModel.Count; i++)
			{
				DataTable dtNodeDataSource = (DataTable) arrModel[i];

				XmlDocument objXmlDoc = new XmlDocument();
				objXmlDoc.PreserveWhitespace = false;

				XmlElement objXmlRoot = objXmlDoc.CreateElement("TreeReportTable");
				objXmlDoc.AppendChild(objXmlRoot);

				for (int j = 0; j < dtNodeDataSource.Rows.Count; j++)
				{
					XmlElement objXmlNode = objXmlDoc.CreateElement("TreeNode");
					objXmlRoot.AppendChild(objXmlNode);

					XmlAttribute objXmlValueAttr = objXmlDoc.CreateAttribute(DataValueField);
					objXmlValueAttr.Value = dtNodeDataSource.Rows[j][DataValueField].ToString();
					objXmlNode.Attributes.Append(objXmlValueAttr);

					XmlAttribute objXmlParentAttr = objXmlDoc.CreateAttribute(DataParentValueField);
					objXmlParentAttr.Value = dtNodeDataSource.Rows[j][DataParentValueField].ToString();
					objXmlNode.Attributes.Append(objXmlParentAttr);
					
					// Each node gets one child element per declared column; a TextField missing
					// from the table gives an empty TextFieldValue.
					for (int k = 0; k < ucTreeViewColumns.Count; k++)
					{
						XmlElement objXmlCol = objXmlDoc.CreateElement(ucTreeViewColumns[k].TextField);
						objXmlNode.AppendChild(objXmlCol);

						XmlAttribute objXmlColValue = objXmlDoc.CreateAttribute("TextFieldValue");

						if (dtNodeDataSource.Columns.Contains(ucTreeViewColumns[k].TextField) == true)
						{
							objXmlColValue.Value = dtNodeDataSource.Rows[j][ucTreeViewColumns[k].TextField].ToString();
						}
						else
						{
							objXmlColValue.Value = "";
						}

						objXmlCol.Attributes.Append(objXmlColValue);

						XmlAttribute objXmlColForeColor = objXmlDoc.CreateAttribute("ForeColor");

						// A non-empty ForeColorField is read directly; nCheckDataSource has
						// already confirmed it exists on the checked table.
						if (ucTreeViewColumns[k].ForeColorField != "")
						{
							objXmlColForeColor.Value = dtNodeDataSource.Rows[j][ucTreeViewColumns[k].ForeColorField].ToString();
						}
						else
						{
							objXmlColForeColor.Value = "";
						}
						objXmlCol.Attributes.Append(objXmlColForeColor);
					}
				}
				
				// Layer files are numbered from 1 in the order the tables were collected, so
				// _Layer1.xml always holds the top level.
				objXmlDoc.Save(this.XmlLocalDirectory + "\\" + this.ClientID + UniqueName + "_Layer" + Convert.ToString(i+1) + ".xml");
			}

			return iResult;
		}

		/// <summary>
		/// 输出脚本。
		/// </summary>
		/// <returns></returns>
		private string sGetOutUCTreeViewScript()
		{
			// Builds the inline script that creates the client-side report object, names its fixed
			// and non-fixed columns, and starts loading.
			string sResult, sXmlFile, sXmlOperateFile, sOutBySortNameCollection, sOutByNoSortNameCollection;
			int i, j;

			// The current time is added as a query string so the URL differs from one render to
			// the next, at one-second resolution.
			sXmlFile = this.XmlDirectory + "/" + this.ClientID + UniqueName + ".xml?time=" + System.DateTime.Now.ToLongTimeString();
			// Base URL without a suffix; it matches the prefix of the _Common, _Main and _LayerN
			// files written by nSaveXml.
			sXmlOperateFile = this.XmlDirectory + "/" + this.ClientID + UniqueName;
			sResult = "";
			sOutBySortNameCollection = "";
			sOutByNoSortNameCollection = "";
			
			//根据排列的列。
			for (i = 0; ucFixTreeViewColumns != null && i < ucFixTreeViewColumns.Count; i++)
			{
				// Each name is added with a leading comma and the commas at both ends are trimmed
				// afterwards; fixed columns Name and Code give 'Name','Code'.
				sOutBySortNameCollection += ",'" + ucFixTreeViewColumns[i].TextField + "'";
			}

			//根据未排列的列。
			for (j = 0; ucNoFixTreeViewColumns != null && j < ucNoFixTreeViewColumns.Count; j++)
			{
				sOutByNoSortNameCollection += ",'" + ucNoFixTreeViewColumns[j].TextField + "'";
			}

			sOutBySortNameCollection = sOutBySortNameCollection.Trim(',');
			sOutByNoSortNameCollection = sOutByNoSortNameCollection.Trim(',');

			sResult += "<script language = 'javascript' type = 'text/javascript'>\n";
			// Creates a global script variable named after ClientID, so each control instance on
			// the page gets its own object, and then registers it.
			sResult += "\t " + this.ClientID + " = new UCTreeViewReport('" + this.ClientID + "', '" + this.UniqueID + "', '" + this.ID + "', '" + sXmlFile + "','"+ sXmlOperateFile + "', '" + ImageDirectory + "', '" + DataValueField + "', '" + DataParentValueField + "', '" + StyleXslPath + "', '" + LayerStyleXmlPath + "', '" + TopParentValue + "'," + ExpandLevel + "  );\n";
			sResult += "\taddUCTreeViewReport(" + this.ClientID + ");\n";


			// The arrays are assigned only when non-empty, so a report without fixed columns never
			// sets FixColumnCollection.
			if (sOutBySortNameCollection != "")
			{
				sResult +=	"\t" + this.ClientID + ".FixColumnCollection = [" + sOutBySortNameCollection + "];\n";
			}


			if(sOutByNoSortNameCollection != "")
			{
				sResult +=	"\t" + this.ClientID + ".NoFixColumnCollection = [" + sOutByNoSortNameCollection + "];\n";
			}

			// Loading starts last, after the column arrays are set.
			sResult += "\t" + this.ClientID + ".LoadTreeReport();\n";
			sResult += "</script>\n";

			return sResult;
		}
		//**********************			事件				*******************************//
		/// <summary>
		/// 预加载数据。
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			// Runs the format title read once per ViewState lifetime, or again if the cached entry
			// is gone. After the first render IsLoad is false, and later postbacks reuse the HTML held in Page.Cache.
			if (IsLoad == true || this.Page.Cache["TitleFormatString" + TitleFormatFilePath] == null)
			{
				string sTitleFormat = sGetTitleFormat();

				if (sTitleFormat != "")
				{
					// Page.Cache is shared across the whole application, so the entry is keyed by
					// the format file path.
					this.Page.Cache["TitleFormatString" + TitleFormatFilePath] = sTitleFormat;
				}

				//已经重新加载过
				IsLoad = false;
			}	
			
			// Rebuilt on every request from Columns, keeping declaration order within each group;
			// it must run before Render, because the header builders and the script read these
			// lists.
			ucFixTreeViewColumns = new TreeRepColAttCollection();
			ucNoFixTreeViewColumns = new TreeRepColAttCollection();
			for (int i = 0; ucTreeViewColumns != null && i < ucTreeViewColumns.Count; i++)
			{
				if (ucTreeViewColumns[i].Fixed == true)
				{
					ucFixTreeViewColumns.Add(ucTreeViewColumns[i]);
				}
				else
				{
					ucNoFixTreeViewColumns.Add(ucTreeViewColumns[i]);
				}
			}

			// Base PreRender runs after the lists are ready.
			base.OnPreRender (e);
		}

		/// <summary>
		/// 输出报表。
		/// </summary>
		/// <param name="output"></param>
		protected override void Render(HtmlTextWriter output)
		{
			// The ToolUtils calls come first; RegisterScritp is given the same writer, so anything
			// it writes lands before the container div.
			ToolUtils.SaveAllResource("UCTreeView", "Image");
			ToolUtils.SaveAllResource("Report", "Image");
			ToolUtils.SaveResource("XmlFile", "XmlFile", "UCTreeReportStyle.xsl");
			ToolUtils.SaveResource("XmlFile", "XmlFile", "UCTreeReportLayerStyle.xml");
			
			ToolUtils.RegisterScritp(this.Page,"WebCtrlCommon",output,"JSFile.JSCommon");
			ToolUtils.RegisterScritp(this.Page,"DivideOfThousand",output,"JSFile.JSCommon");
			ToolUtils.RegisterScritp(this.Page,"UCTreeReport",output,"JSFile.JSReport.JSTree");
			ToolUtils.RegisterScritp(this.Page,"UCTreeReportRow",output,"JSFile.JSReport.JSTree");
	   
			// Scrolling container whose id, ClientID + "_DivContain", is what the header CSS
			// expressions read scrollTop and scrollLeft from.
			output.Write("<div style='width:" + DivWidth + ";height:100%;overflow:auto;' id='" + this.ClientID + "_DivContain'>\n");
			output.Write("<Table cellpadding =0 cellspacing = 0 style = 'width:" + TableWidth + "' class ='" + CssClass + "'>\n");

			output.Write(sGetTitleTr());

			output.Write("<tr >");
			output.Write("<td valign = top>");
			output.Write("<table cellpadding = 0 cellspacing = 0 style = 'width:100%'><tr>\n");
			// The two body cells are left empty here; _ContainFix follows horizontal scroll like
			// the fixed title cells, and the report body is not written by the server.
			output.Write("<td id = '" + this.ClientID + "_ContainFix' style = \"position:relative;left:expression(document.getElementById('" + this.ClientID + "_DivContain').scrollLeft);\"></td>");
			output.Write("<td id = '" + this.ClientID + "_Contain'></td>");
			output.Write("</tr></table>\n");
			output.Write("</td>\n");
			output.Write("</tr>");

			output.Write("</Table>\n");
			output.Write("</div>\n");

			// With no DataSource only the empty shell is written and no script is emitted.
			if (DataSource != null)
			{
				DataTable dtDataSource = this.DataSource;

				//检查数据源。
				int iResult = 0;
				iResult = nCheckDataSource(dtDataSource);

				// Only the XML save depends on the check; the script below is written whenever a
				// DataSource exists, whether or not the check passed.
				if (iResult >= 0)
				{
					iResult = nSaveXml(dtDataSource);
				}

				output.Write(sGetOutUCTreeViewScript());
			}

			base.Render (output);
		}
	}

}
