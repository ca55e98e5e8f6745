using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
namespace WebCtrl
{
	/// <summary>
	/// Summary description for UCCalendarView.
	/// </summary>
	[DefaultProperty("DataSource"), ToolboxData("<{0}:UCCalendarView runat=server></{0}:UCCalendarView>")]
	public class UCCalendarView : System.Web.UI.WebControls.WebControl, IPostBackDataHandler, IPostBackEventHandler
	{
		#region 成员变量


		/// <summary>
		/// Number of day cells per grid row. The ColumnNumber setter keeps this away from zero,
		/// because sGetCalendar divides by it.
		/// </summary>
		private int nColumnNumber = 1;
		private enuCalendarType enuCalType = enuCalendarType.Week;
		private Unit unitHeight = 100;
		private Unit unitWidth = 100;
		private Unit unitEveryDateHeight = 100;
		private string sTableCssClass = "";
		private Color colorTitleBackGroundColor = Color.Gainsboro;
		private Color colorCurrentDateBackGroundColor = Color.Gainsboro;
		private string sTitleBackGroundImage = "";
		private string sCurrentDateBackGroundImage = "";
		private int nMillisecond = 20;
		private enuShowDateType eShowDateType = enuShowDateType.Day;
		/// <summary>
		/// Anchor date that Render passes to dtGetCurrentDate. RaisePostBackEvent replaces it with
		/// the clicked day.
		/// </summary>
		private DateTime dtCurrentDate = DateTime.Today;
		/// <summary>
		/// Render writes this to XML only when its runtime type is named DataTable. A string value
		/// is instead written into the client script as the XML path.
		/// </summary>
		private System.Object objDataSource = null;
		private string sDataDateField = "";
		private string sDataTextField = "";

		#endregion

		/// <summary>
		/// Raised through RaisePostDataChangedEvent. ASP.NET calls that only after LoadPostData
		/// returns true.
		/// </summary>
		public event EventHandler TextChanged;

		/// <summary>
		/// When this has subscribers and the view is not a single day, each date header is rendered
		/// as a postback link.
		/// </summary>
		public event EventHandler DateTimeClick;
		/// <summary>
		/// Optional logging sink. Every logging call checks it for null first, so leaving it unset
		/// only skips the log entries.
		/// </summary>
		private ITraceDebug itracedebugTree;
		/// <summary>
		/// Server-side folder that nSaveXml writes into. XmlDirectory is the client-side
		/// counterpart that the browser fetches from.
		/// </summary>
		private string sXmlLocalDirectory;
		private string sXmlDirectory;
		private string sXmlDifferentUser;

		#region 属性

		/// <summary>
		/// 列数。
		/// </summary>
		[DefaultValue(""), Category("Appearance"),Bindable(true),Description("列数。")]
		public int ColumnNumber
		{
			get
			{
				return nColumnNumber;
			}
			set
			{
				// Zero is mapped to one so that the Percentage(1/ColumnNumber), division and
				// modulo in sGetCalendar have a divisor.
				if (value == 0)
				{
					nColumnNumber = 1;
					return;
				}
				nColumnNumber = value;
			}
		}
		/// <summary>
		/// 显示日历类型。
		/// </summary>
		[DefaultValue(""), Category("Appearance"),Bindable(true),Description("显示日历类型。")]
		public enuCalendarType CalendarType
		{
			get
			{
				return enuCalType;
			}
			set
			{
				enuCalType = value;
			}
		}
		/// <summary>
		/// 日历高度。
		/// </summary>
		[DefaultValue(""), Category("Appearance"),Bindable(true),Description("日历高度。")]
		public override System.Web.UI.WebControls.Unit Height
		{
			// Height and Width are held in private fields rather than the base style. sGetCalendar
			// writes them into the outer div's style.
			get
			{
				return unitHeight;
			}
			set
			{
				unitHeight = value;
			}
		}
		/// <summary>
		/// 日历宽度。
		/// </summary>
		[DefaultValue(""), Category("Appearance"),Bindable(true),Description("日历宽度。")]
		public override System.Web.UI.WebControls.Unit Width
		{
			get
			{
				return unitWidth;
			}
			set
			{
				unitWidth = value;
			}
		}
		/// <summary>
		/// 每天显示高度。
		/// </summary>
		[DefaultValue(""), Category("Appearance"),Bindable(true),Description("每天显示高度。")]
		public Unit EveryDateHeight
		{
			get
			{
				return unitEveryDateHeight;
			}
			set
			{
				unitEveryDateHeight = value;
			}
		}
		/// <summary>
		/// 表格样式表。
		/// </summary>
		[DefaultValue(""), Category("Appearance"),Bindable(true),Description("表格样式表。")]
		public string TableCssClass
		{
			get
			{
				return sTableCssClass;
			}
			set
			{
				sTableCssClass = value;
			}
		}
		/// <summary>
		/// 日历标题背景颜色。
		/// </summary>
		[DefaultValue(""), Category("Appearance"),Bindable(true),Description("日历标题背景颜色。")]
		public Color TitleBackGroundColor
		{
			get
			{
				return colorTitleBackGroundColor;
			}
			set
			{
				colorTitleBackGroundColor = value;
			}

		}
		/// <summary>
		/// 标题背景图片。
		/// </summary>
		[DefaultValue(""), Category("Appearance"),Bindable(true),Description("标题背景图片。")]
		public string TitleBackGroundImage
		{
			get
			{
				return sTitleBackGroundImage;
			}
			set
			{
				sTitleBackGroundImage = value;
			}
		}
		/// <summary>
		/// 当天日历背景颜色。
		/// </summary>
		[DefaultValue(""), Category("Appearance"),Bindable(true),Description("当天日历背景颜色。")]
		public Color CurrentDateBackGroundColor
		{
			get
			{
				return colorCurrentDateBackGroundColor;
			}
			set
			{
				colorCurrentDateBackGroundColor = value;
			}

		}
		/// <summary>
		/// 当天日历背景图片。
		/// </summary>
		[DefaultValue(""), Category("Appearance"),Bindable(true),Description("当天日历背景图片。")]
		public string CurrentDateBackGroundImage
		{
			get
			{
				return sCurrentDateBackGroundImage;
			}
			set
			{
				sCurrentDateBackGroundImage = value;
			}
		}
		/// <summary>
		/// 滚动速度：滚动1像素的时间（毫秒数）。
		/// </summary>
		[DefaultValue(""), Category("Appearance"),Bindable(true),Description("滚动速度：滚动1像素的时间（毫秒数）。")]
		public int Millisecond
		{
			// Interval in milliseconds handed to window.setInterval by the scroll scripts. Each
			// tick moves the content one pixel, so the default 20 gives about 50 pixels per
			// second.
			get
			{
				return nMillisecond;
			}
			set
			{
				nMillisecond = value;
			}
		}
		/// <summary>
		/// 日期显示方式。
		/// </summary>
		[DefaultValue(""), Category("Appearance"),Bindable(true),Description("日期显示方式。")]
		public enuShowDateType ShowDateType
		{
			get
			{
				return eShowDateType;
			}
			set
			{
				eShowDateType = value;
			}
		}

		/// <summary>
		/// 当前日历时间。
		/// </summary>
		[DefaultValue(""), Category("Data"), Bindable(true),Description("当前日历时间。")]
		public DateTime CurrentDate
		{
			get
			{
				return dtCurrentDate;
			}
			set
			{
				dtCurrentDate = value;
			}
		}
		/// <summary>
		/// 数据源。
		/// </summary>
		[DefaultValue(""), Category("Data"), Bindable(true),Description("数据源。")]
		public object DataSource
		{
			get
			{
				return objDataSource;
			}
			set
			{
				objDataSource = value;
			}
		}
		/// <summary>
		/// 日期列。
		/// </summary>
		[DefaultValue(""), Category("Data"), Bindable(true),Description("日期列。")]
		public String DataDateField
		{
			get{return sDataDateField;}
			set{sDataDateField=value;}
		}
		/// <summary>
		/// 显示列。
		/// </summary>
		[DefaultValue(""), Category("Data"), Bindable(true),Description("显示列。")]
		public String DataTextField
		{
			get{return sDataTextField;}
			set{sDataTextField=value;}		
			
		}
		/// <summary>
		/// 保存xml文件的文件夹本地路径。
		/// </summary>
		[DefaultValue(""), Category("Data"), Bindable(true),Description("保存xml文件的文件夹本地路径。")]
		public string XmlLocalDirectory
		{
			get 
			{
				return sXmlLocalDirectory;
			}
			set
			{
				// A single trailing backslash is removed because nSaveXml adds its own separator.
				// For example, a folder path ending in a backslash plus a file name would
				// otherwise contain a doubled separator.
				if( value.EndsWith("\\") )
				{
					sXmlLocalDirectory = value.Substring( 0, value.Length - 1);
				}
				else
				{
					sXmlLocalDirectory = value;
				}
				if (ITraceDebugTree != null)
					ITraceDebugTree.nWriteLog(TraceLevel.Info, "工具库", "UCTreeView.cs/UCTreeView,属性XmlLocalDirectory", "XmlLocalDirectory=" + sXmlLocalDirectory);

			}
		}
		/// <summary>
		/// 保存Xml文件的文件夹相对路径。
		/// </summary>
		[DefaultValue(""), Category("Data"), Bindable(true),Description("保存Xml文件的文件夹相对路径。")]
		public string XmlDirectory
		{
			get
			{
				return sXmlDirectory;
			}
			set
			{
				// A single trailing slash is trimmed because sRegisterWholeVariableScript inserts
				// "/" before the file name when it builds the URL.
				if( value.EndsWith("/") )
				{
					sXmlDirectory = value.Substring( 0, value.Length - 1 );
				}
				else
				{
					sXmlDirectory = value;
				}
				if (ITraceDebugTree != null)
					ITraceDebugTree.nWriteLog(TraceLevel.Info, "工具库", "UCTreeView.cs/UCTreeView,属性XmlDirectory", "XmlDirectory=" + sXmlDirectory);

			}
		}

		/// <summary>
		/// 区别不同用户xml文件的标识。
		/// </summary>
		[DefaultValue(""), Category("Data"), Bindable(true),Description("区别不同用户xml文件的标识。")]
		public string XmlDifferentUser
		{
			get
			{
				return sXmlDifferentUser;
			}
			set
			{
				// Appended to ClientID to form the file name, both when saving on the server and
				// when loading in the browser. This lets separate users get separate files.
				sXmlDifferentUser = value;
				if (ITraceDebugTree != null)
					ITraceDebugTree.nWriteLog(TraceLevel.Info, "工具库", "UCTreeView.cs/UCTreeView,属性XmlDifferentUser", "XmlDifferentUser=" + sXmlDifferentUser);
			}
		}
		/// <summary>
		/// 实现错误处理的接口。
		/// </summary>
		[DefaultValue(""), Category("Data"), Bindable(true), Description("实现错误处理的接口。")]
		public ITraceDebug ITraceDebugTree
		{
			get
			{
				return itracedebugTree;
			}
			set
			{
				itracedebugTree = value;
			}
		}

		#endregion

		#region 方法

		/// <summary>
		/// Converts a Color to a CSS "#rrggbb" string. ToArgb packs alpha into the top byte, so an
		/// opaque colour formats as eight hex digits and only the last six are kept. For example,
		/// Gainsboro gives "ffdcdcdc", which becomes "#dcdcdc". Short values are left-padded, so 0
		/// becomes "#000000".
		/// </summary>
		protected string sGetColorHex(Color color)
		{

			if (ITraceDebugTree != null)
				ITraceDebugTree.nWriteLog(TraceLevel.Info, "工具库", "UCTreeView.cs/UCTreeView,sGetChildNode,  color=", color, typeof(Color));
			string sReturnColor;
			sReturnColor = color.ToArgb().ToString("x");
			int nLen = sReturnColor.Length;
			for (int i = nLen; i < 6; i++)
			{
				sReturnColor = "0" + sReturnColor;
			}
			if (sReturnColor.Length > 6)
			{
				sReturnColor = sReturnColor.Substring(sReturnColor.Length - 6, 6);
			}
			sReturnColor = "#" + sReturnColor;
			return sReturnColor;
		}
		/// <summary>
		/// Formats a Unit for inline CSS. Percentage values are multiplied by 100 because
		/// sGetCalendar builds them as fractions: Unit.Percentage(0.25) gives "25%". Pixel gives
		/// "100px" and Point gives "12pt". Any other unit type yields an empty string.
		/// </summary>
		protected string sGetUnit(Unit unitTemp)
		{
			string sUnit="";
			switch (unitTemp.Type)
			{
				case UnitType.Percentage:
				{
					sUnit=Convert.ToString(unitTemp.Value*100)+"%";
					break;
				}
				case UnitType.Pixel:
				{
					sUnit=unitTemp.Value.ToString()+"px";
					break;
				}
				case UnitType.Point:
				{
					sUnit=unitTemp.Value+"pt";
					break;
				}
			}
			return sUnit;
		}
		/// <summary>
		/// Builds the date caption according to ShowDateType. For example, 5 March gives "5日" for
		/// Day and "3月5日" for MonthAndDay. YearAndMonthAndDay uses the culture's long date format.
		/// An unlisted value returns an empty string.
		/// </summary>
		public string sGetShowDate(DateTime dtimeCurrent)
		{
			string sDate = "";
			switch (ShowDateType)
			{
				case enuShowDateType.Day:
				{
					sDate = dtimeCurrent.Day.ToString() + "日";
					break;
				}
				case enuShowDateType.Month:
				{
					sDate = dtimeCurrent.Month.ToString();
					break;
				}
				case enuShowDateType.Year:
				{
					sDate = dtimeCurrent.Year.ToString();
					break;
				}
				case enuShowDateType.MonthAndDay:
				{
					sDate = dtimeCurrent.Month.ToString() + "月" + dtimeCurrent.Day.ToString() +"日";
					break;
				}
				case enuShowDateType.YearAndMonthAndDay:
				{
					sDate = dtimeCurrent.ToLongDateString();
					break;
				}

			}
			return sDate;
		}
		/// <summary>
		/// Builds the header text of one day cell: the date caption, then the weekday. The postback
		/// argument is ToLongDateString, which RaisePostBackEvent parses back with DateTime.Parse,
		/// so both must run under the same culture.
		/// </summary>
		public string sGetShowDateTime(DateTime dtimeCurrent)
		{
			string sDateTime = "";
			if (this.DateTimeClick != null && CalendarType != enuCalendarType.Day)
			{
				sDateTime = "<a href=\"javascript:" + Page.GetPostBackEventReference(this, dtimeCurrent.ToLongDateString()) + "\" style='text-decoration:none;'>";
				sDateTime += sGetShowDate(dtimeCurrent);
				sDateTime += "&nbsp;";
				sDateTime += sGetDayOfWeek(dtimeCurrent.DayOfWeek);
				sDateTime += "</a>";
			}
			else
			{
				sDateTime += sGetShowDate(dtimeCurrent);
				sDateTime += "&nbsp;&nbsp;";
				sDateTime += sGetDayOfWeek(dtimeCurrent.DayOfWeek);
			}
			return sDateTime;
		}
		/// <summary>
		/// Returns 0 when the table has both the date column and the text column, and -1 otherwise.
		/// Render saves XML only on a non-negative result.
		/// </summary>
		private int nExistMemberField(DataTable tabDataSource, String sDateField, String sTextField)
		{
			if (ITraceDebugTree != null)
			{
				ITraceDebugTree.nWriteLog(TraceLevel.Info, "工具库", "UCCalendarView.cs/UCCalendarView,nExistMemberField,  tabDataSource=", tabDataSource, tabDataSource.GetType());
				ITraceDebugTree.nWriteLog(TraceLevel.Info, "工具库", "UCCalendarView.cs/UCCalendarView,nExistMemberField", "sTextField=" + sTextField + ",sDateField=" + sDateField);
			}
			if (tabDataSource.Columns.Contains(sDateField) && tabDataSource.Columns.Contains(sTextField))
			{
				return 0;
			}
			return -1;
		}
		/// <summary>
		/// Calls GetType on its argument, so callers test DataSource for null before calling it.
		/// </summary>
		protected Type GetDataSourceType(Object objDataSource)
		{
			if (ITraceDebugTree != null)
				ITraceDebugTree.nWriteLog(TraceLevel.Info, "工具库", "UCTreeView.cs/UCTreeView,GetDataSourceType objDataSource=", objDataSource, objDataSource.GetType());
			return objDataSource.GetType();
		}
		/// <summary>
		/// Number of days in the month of the given date; February 2024 gives 29.
		/// </summary>
		protected int nGetMonthLength(DateTime dtimeCurrentDate)
		{
			int nDays = 0;
			nDays =  DateTime.DaysInMonth(dtimeCurrentDate.Year, dtimeCurrentDate.Month);
			return nDays;
		}
		/// <summary>
		/// Maps DayOfWeek to the Chinese weekday label shown after the date caption.
		/// </summary>
		protected string sGetDayOfWeek(DayOfWeek dowCurrent)
		{
			string sReturn = "";
			switch (dowCurrent)
			{
				case DayOfWeek.Monday :
				{
					sReturn = "星期一";
					break;
				}
				case DayOfWeek.Sunday :
				{
					sReturn = "星期日";
					break;
				}
				case DayOfWeek.Thursday  :
				{
					sReturn = "星期四";
					break;
				}
				case DayOfWeek.Tuesday  :
				{
					sReturn = "星期二";
					break;
				}
				case DayOfWeek.Wednesday  :
				{
					sReturn = "星期三";
					break;
				}
				case DayOfWeek.Saturday  :
				{
					sReturn = "星期六";
					break;
				}
				case DayOfWeek.Friday  :
				{
					sReturn = "星期五";
					break;
				}

			}
			return sReturn;
		}
		/// <summary>
		/// Builds a one-column table holding the dates to display. sGetCalendar walks it row-major.
		/// </summary>
		protected DataTable dtGetCurrentDate(DateTime dtimeCurrent)
		{
			DataTable tabReturn = new DataTable();
			tabReturn.Columns.Add("dtShowDate", typeof(System.DateTime));
			DateTime dtimeBegin = dtimeCurrent;
			int nDayNumber = 0;
			switch (enuCalType)
			{
				case enuCalendarType.Week:
				{
					// Weeks start on Monday. DayOfWeek numbers Sunday as 0, so a Wednesday (3)
					// steps back 1-3 = -2 days to Monday, while a Sunday steps back 6 days.
					int nDayOfWeek = (int)dtimeCurrent.DayOfWeek;
					if (nDayOfWeek == 0)
					{
						dtimeBegin = dtimeCurrent.AddDays(-6);
					}
					else
					{
						dtimeBegin = dtimeCurrent.AddDays(1-nDayOfWeek);
					}
					nDayNumber = 7;
					break;
				}
				case enuCalendarType.Month:
				{
					int nDayOfMonth = dtimeCurrent.Day;
					// Steps back to day 1. For example, the 17th goes back 16 days, and then every
					// day of that month is listed.
					dtimeBegin = dtimeCurrent.AddDays(1-nDayOfMonth);
					nDayNumber = nGetMonthLength(dtimeCurrent);
					break;
				}
				case enuCalendarType.Day:
				{
					dtimeBegin = dtimeCurrent;
					nDayNumber = 1;
					break;
				}
			}
			// If CalendarType matched no case, nDayNumber stays 0, and the table and the rendered
			// grid are empty. The time-of-day of dtimeCurrent carries into every row.
			for( int i = 0; i < nDayNumber; i++)
			{
				DataRow row;
				row = tabReturn.NewRow();
				row["dtShowDate"] = dtimeBegin.AddDays(i);
				tabReturn.Rows.Add(row);
			}
			return tabReturn;
		}
		/// <summary>
		/// Emits the button that scrolls a day's content down. Mousedown starts a repeating scroll
		/// and mouseup stops it. The button id ends in the long date string so the client scripts
		/// can find it next to the matching "_div" element.
		/// </summary>
		protected string sGetButtonDown(DateTime dtimeCurrent)
		{
			string sDlls="";
			sDlls = sDlls + "<INPUT  style=\"cursor:hand;BORDER-RIGHT: transparent 0px;BORDER-TOP: transparent 0px;BORDER-LEFT: transparent 0px;BORDER-BOTTOM: transparent 0px;FONT-FAMILY: 'webdings';BACKGROUND-COLOR: transparent;\" \ttype='button' value='6' onmouseup=\"" + this.ClientID + "_EndScroll()\" onmousedown=\""+ this.ClientID+"_StartScrollDown('"+dtimeCurrent.ToLongDateString()+"')\""+"  onmouseout =\"" + this.ClientID + "_UpdateCmdStatus(this)\" id='" + this.ClientID + "_cmdDown" + dtimeCurrent.ToLongDateString() +"'" + ">";
			return sDlls;
		}
		/// <summary>
		/// Counterpart of sGetButtonDown that starts an upward scroll. Its id uses the "_cmdUp"
		/// prefix that the scroll functions look up.
		/// </summary>
		protected string sGetButtonUp(DateTime dtimeCurrent)
		{
			string sDlls="";
			sDlls = sDlls + "<INPUT  style=\"cursor:hand;BORDER-RIGHT:  transparent 0px;BORDER-TOP:  transparent 0px;BORDER-LEFT:  transparent 0px;BORDER-BOTTOM: transparent 0px;FONT-FAMILY: 'webdings';BACKGROUND-COLOR: transparent;\""+" \ttype='button' value='5'  onmouseup=\"" + this.ClientID + "_EndScroll()\" onmousedown=\"" + this.ClientID + "_StartScrollUp('"+dtimeCurrent.ToLongDateString() +"')\"" +" onmouseout =\"" + this.ClientID + "_UpdateCmdStatus(this)\" " + " id='" + this.ClientID + "_cmdUp" + dtimeCurrent.ToLongDateString() +"'" + ">";
			return sDlls;
		}

		/// <summary>
		/// Emits the page-level client state shared by the other scripts: the interval handle and
		/// the XML document. The document is loaded synchronously so it is ready before the inline
		/// cell scripts call LoadContentByXml.
		/// </summary>
		protected string sRegisterWholeVariableScript()
		{
			string sScript = "";
			sScript += "<script language = javascript type = text/javascript>\n";
			sScript += "	var " + this.ClientID + "_objScroll = null;\n" + ";";
			if (this.DataSource != null)
			{
				if (this.GetDataSourceType(this.DataSource).Name == "String")
				{
					sScript += this.ClientID + "_SelectXmlPath = \"" + (String)this.DataSource + "\";\n";
				}
				else
				{
					// Points the browser at the file that nSaveXml writes for this ClientID and
					// XmlDifferentUser. The time query string makes each render request a distinct
					// URL so a cached copy is not reused.
					sScript += this.ClientID + "_SelectXmlPath = \"" + XmlDirectory +"/" + this.ClientID + XmlDifferentUser +".xml" + "?time=" + DateTime.Now.ToLongTimeString() + "\";\n";
				}
			}
			// If the XML path was never assigned because DataSource was null, the load fails
			// inside this try and the cells stay empty.
			sScript += "	try{\n";
			sScript += "		var " + this.ClientID + "_xmlDoc = new ActiveXObject(\"Microsoft.XMLDOM\");\n";
			sScript += "		" + this.ClientID + "_xmlDoc.async = false;\n";
			sScript += "		if(" + this.ClientID + "_xmlDoc.readyState!=4)\n";
			sScript += "			" + this.ClientID + "_xmlDoc.onreadystatechange= false;\n";
			sScript += "		" + this.ClientID + "_xmlDoc.load("+ this.ClientID + "_SelectXmlPath);\n";
			sScript += "	}catch(e){}\n";

			sScript += "</script>\n";
			return sScript;
		}
		/// <summary>
		/// Emits the onmouseout handler that the scroll buttons reference, so that calling it does
		/// not raise a script error.
		/// </summary>
		protected string sRegisterUpdateCmdStatusScript()
		{
			string sScript = "";
			sScript += "<script language = javascript type = text/javascript>\n";
			sScript += " function " + this.ClientID + "_UpdateCmdStatus(objCmd)\n";
			sScript += "{\n";
			sScript += "	if(objCmd != undefined && objCmd != null && objCmd.disabled == true ){\n";
			sScript += "		//objCmd.disabled = false;\n";
			sScript += "		//objCmd.disabled = true;\n";
			sScript += "	}\n";
			sScript += "}\n";
			sScript += "</script>\n";
			return sScript;
		}
		/// <summary>
		/// One scroll tick: moves the day's div down one pixel. When scrollTop does not change, the
		/// content is at its end and the timer is cleared.
		/// </summary>
		protected string sRegisterScrollDownScript()
		{
			string sScript = "";
			sScript += "<script language = javascript type = text/javascript>\n";
			sScript += " function " + this.ClientID + "_ScrollDown(sDateCurrent)\n";
			sScript += "{\n";
			sScript += "	var objDiv =document.getElementById('" + this.ClientID + "_div' + sDateCurrent);\n";
			sScript += "	var objDown = document.getElementById('" + this.ClientID + "_cmdDown' + sDateCurrent);\n";
			sScript += "	var objUp = document.getElementById('" + this.ClientID + "_cmdUp' + sDateCurrent);\n";
			sScript += "	var nStartTop = objDiv.scrollTop;\n";
			sScript += "	objDiv.scrollTop += 1;\n";
			sScript += "	if(nStartTop == objDiv.scrollTop ){\n";
			sScript += "	//	objDown.disabled = true;\n";
			sScript += "		" + this.ClientID + "_EndScroll();\n";	
			sScript += "	}\n";
			sScript += "	//else{\n";
			sScript += "		//objUp.disabled = false;\n";
			sScript += "	//}\n";
			sScript += "}\n";
			sScript += "</script>\n";
			return sScript;
		}
		/// <summary>
		/// Same as the downward tick but decreases scrollTop. It stops once the div is back at the
		/// top.
		/// </summary>
		protected string sRegisterScrollUpScript()
		{
			string sScript = "";
			sScript += "<script language = javascript type = text/javascript>\n";
			sScript += " function " + this.ClientID + "_ScrollUp(sDateCurrent)\n";
			sScript += "{\n";
			sScript += "	var objDiv =document.getElementById('" + this.ClientID + "_div' + sDateCurrent);\n";
			sScript += "	var objDown = document.getElementById('" + this.ClientID + "_cmdDown' + sDateCurrent);\n";
			sScript += "	var objUp = document.getElementById('" + this.ClientID + "_cmdUp' + sDateCurrent);\n";
			sScript += "	var nStartTop = objDiv.scrollTop;\n";
			sScript += "	objDiv.scrollTop -= 1;\n";
			sScript += "	if(nStartTop == objDiv.scrollTop ){\n";
			sScript += "	//	objUp.disabled = true;\n";
			sScript += "		" + this.ClientID + "_EndScroll();\n";	
			sScript += "	}\n";
			sScript += "	//else{\n";
			sScript += "	//	objDown.disabled = false;\n";
			sScript += "	//}\n";
			sScript += "}\n";
			sScript += "</script>\n";
			return sScript;
		}
		/// <summary>
		/// EndScroll is called first so that only one interval is ever stored in the shared handle.
		/// Without it, a second press would leak a running timer. The date is embedded into the
		/// code string that setInterval re-evaluates each tick.
		/// </summary>
		protected string sRegisterStartScrollDownScript()
		{
			string sScript = "";
			sScript += "<script language = javascript type = text/javascript>\n";
			sScript += " function " + this.ClientID + "_StartScrollDown(sDateCurrent)\n";
			sScript += "{\n";
			sScript += this.ClientID + "_EndScroll();\n";
			sScript += this.ClientID + "_objScroll = window.setInterval(\"" + this.ClientID + "_ScrollDown('\" + sDateCurrent + \"')\", " + this.Millisecond + ");\n";
			sScript += "}\n";
			sScript += "</script>\n";
			return sScript;
		}
		protected string sRegisterStartScrollUpScript()
		{
			string sScript = "";
			sScript += "<script language = javascript type = text/javascript>\n";
			sScript += " function " + this.ClientID + "_StartScrollUp(sDateCurrent)\n";
			sScript += "{\n";
			sScript += this.ClientID + "_EndScroll();\n";
			sScript += this.ClientID + "_objScroll = window.setInterval(\"" + this.ClientID + "_ScrollUp('\" + sDateCurrent + \"')\", " + this.Millisecond + ");\n";
			sScript += "}\n";
			sScript += "</script>\n";
			return sScript;
		}
		/// <summary>
		/// Clears the shared interval. The try keeps a call made before any timer exists from
		/// surfacing an error.
		/// </summary>
		protected string sRegisterEndScrollScript()
		{
			string sScript = "";
			sScript += "<script language = javascript type = text/javascript>\n";
			sScript += " function " + this.ClientID + "_EndScroll()\n";
			sScript += "{\n";
			sScript += "try{\n";
			sScript += "window.clearInterval(" + this.ClientID + "_objScroll );\n";
			sScript += "}catch(e){}\n";
			sScript += "}\n";
			sScript += "</script>\n";
			return sScript;
		}

		/// <summary>
		/// Writes every scroll-related client function before the calendar markup that references
		/// them. It returns 0.
		/// </summary>
		protected int nOutPutScroll(HtmlTextWriter output)
		{
			output.Write(this.sRegisterScrollDownScript());
			output.Write(this.sRegisterScrollUpScript());
			output.Write(this.sRegisterStartScrollDownScript());
			output.Write(this.sRegisterStartScrollUpScript());
			output.Write(this.sRegisterEndScrollScript());
			output.Write(this.sRegisterUpdateCmdStatusScript());
			return 0;
		}
		/// <summary>
		/// Serialises the table to a file of CalendarTable/CalendarNode elements. Each node has a
		/// child named after DataDateField and another named after DataTextField, so both column
		/// names must be valid XML element names.
		/// </summary>
		private int nSaveXml(DataTable tabDataSource)
		{
			if (ITraceDebugTree != null)
				ITraceDebugTree.nWriteLog(TraceLevel.Info, "工具库", "UCCalendarView.cs/UCCalendarView,nSaveXml,  tabDataSource=", tabDataSource, typeof(DataTable));
			XmlDocument xmlDoc;
			xmlDoc = new XmlDocument();
			xmlDoc.PreserveWhitespace = false;
			XmlElement nodeRoot = xmlDoc.CreateElement("CalendarTable");
			xmlDoc.AppendChild(nodeRoot);
			for( int i = 0; tabDataSource != null && i < tabDataSource.Rows.Count; i++ )
			{
				XmlElement nodeChild = xmlDoc.CreateElement("CalendarNode");
				nodeRoot.AppendChild(nodeChild);
				XmlElement nodeTime = xmlDoc.CreateElement(DataDateField);
				// The date column must hold DateTime values. It is stored as ToLongDateString,
				// which is the exact string the client XPath compares with the cell's date.
				// Several rows with the same date all appear in that day's cell.
				nodeTime.InnerText = ((DateTime)tabDataSource.Rows[i][DataDateField]).ToLongDateString();
				nodeChild.AppendChild(nodeTime);
				XmlElement nodeDesc = xmlDoc.CreateElement(DataTextField);
				nodeDesc.InnerText = tabDataSource.Rows[i][DataTextField].ToString();
				nodeChild.AppendChild(nodeDesc);
			}
			// When the folder is missing, only an error is logged and no file is written. The
			// method returns 0 in both branches.
			if (!Directory.Exists(XmlLocalDirectory))
			{
				if (ITraceDebugTree != null)
					ITraceDebugTree.nWriteLog(TraceLevel.Error, "工具库", "UCCalendarView.cs/UCCalendarView,nSaveXml", "不存在xml文件的文件夹本地路径");
			}
			else
			{
				xmlDoc.Save(XmlLocalDirectory + "\\" + this.ClientID + XmlDifferentUser +".xml");
			}
			return 0;
		}
		/// <summary>
		/// Emits the function that fills a day cell. It selects every CalendarNode whose date child
		/// equals the given long date string, then writes a one-column table of their texts with
		/// HTML special characters escaped. Because it uses document.write, it must run while the
		/// page is still being parsed.
		/// </summary>
		protected string sRegisterLoadContentByXmlScript()
		{
			string sScript = "";
			sScript += "<script language = javascript type = text/javascript>\n";
			sScript += " function " + this.ClientID + "_LoadContentByXml(sDateCurrent)\n";
			sScript += "{\n";
			sScript += "	try{\n";
			sScript += "		var nodesChild = " + this.ClientID + "_xmlDoc.documentElement.selectNodes(\"//CalendarNode["+ this.DataDateField +"='\" + sDateCurrent + \"']\");\n";
			sScript += "		if(nodesChild != null && nodesChild != undefined ){\n";
			sScript += "			var sTable = \"<table style='width:100%;' cellpadding = 2; cellspacing = 0 >\";\n";
			sScript += "			for(var i = 0; i < nodesChild.length; i++){\n";
			sScript += "				sTable += \"<tr><td style='width:100%'>\";\n";
			sScript += "				sTable += nodesChild[i].selectSingleNode(\"" + DataTextField + "\").text.replace(/&/g, \"&amp;\").replace(/</g, \"&lt;\").replace(/>/g, \"&gt;\").replace(/\"/g, \"&quot;\").replace(/'/g, \"&#39;\") + \"&nbsp;\";\n";
			sScript += "				sTable += \"</td></tr>\";\n";
			sScript += "			}\n";
			sScript += "			sTable += \"</table>\";\n";
			sScript += "			document.write(sTable);\n";
			sScript += "		}\n";
			sScript += "	}catch(e){}\n";
			sScript += "}\n";
			sScript += "</script>\n";
			return sScript;
		}

		/// <summary>
		/// Lays the dates out as a grid in which each logical row is a pair of tr elements: a
		/// header row with the buttons and caption, then a content row with a scrollable div. For
		/// example, a 31-day month with 7 columns gives nRows 4, covering 28 days, plus a final
		/// pair with 3 real cells and 4 fillers.
		/// </summary>
		private string sGetCalendar(DataTable dtCalendar)
		{
			string sCalendar="";
			// With 4 columns this is Unit.Percentage(0.25), which sGetUnit renders as "25%".
			Unit unitWidthOfEachDay = Unit.Percentage((double)1/ColumnNumber);
			int nRows = dtCalendar.Rows.Count / ColumnNumber;

			// The outer div takes the control's ClientID and UniqueID. Height and Width are
			// written through Unit.ToString, so the default 100 appears as "100px".
			sCalendar += "			<div " +  "style='height:" + this.Height + ";width:" + this.Width +";overflow:auto' "+ "id = '" + this.ClientID + "' " + "name = '" + this.UniqueID + "'" + ">\n";
			sCalendar += "				<table " + "style='width:100%;' " + "class =" + "'"  + this.TableCssClass + "'" + ">\n";
			for( int i = 0; i < nRows; i++ )
			{
				sCalendar += "				<tr>\n";
				for( int j = 0; j < ColumnNumber; j++ )
				{
					DateTime dtCurrent = (DateTime)dtCalendar.Rows[i * ColumnNumber +j]["dtShowDate"];
					// The highlight compares with the machine's current date, not with
					// CurrentDate. Only today's cell gets the CurrentDate colours and image.
					if (dtCurrent.ToString("yyyy-MM-dd") == DateTime.Now.ToString("yyyy-MM-dd"))
					{
						sCalendar += "			<td " + "style='width:" + sGetUnit(unitWidthOfEachDay) + ";background-color:" + sGetColorHex(this.CurrentDateBackGroundColor) + ";' " + "align = center  " + "class =" + "'"  + this.TableCssClass + "'" + " ";
						if (this.CurrentDateBackGroundImage != "")
						{
							sCalendar += " background = '" + this.CurrentDateBackGroundImage + "'"; 
						}
					}
					else
					{
						sCalendar += "			<td " + "style='width:" + sGetUnit(unitWidthOfEachDay) + ";background-color:" + sGetColorHex(this.TitleBackGroundColor) + ";' " + "align = center  " + "class =" + "'"  + this.TableCssClass + "'" + " ";
						if (this.TitleBackGroundImage != "")
						{
							sCalendar += " background = '" + this.TitleBackGroundImage + "'"; 
						}
					}
					sCalendar += "					>\n";
					sCalendar += "					" + sGetButtonUp(dtCurrent);
                    sCalendar += "					" + this.sGetShowDateTime(dtCurrent) + "\n";
					sCalendar += "					" + this.sGetButtonDown(dtCurrent);
					sCalendar += "				</td>\n";
				}
				sCalendar += "				</tr>\n";
				sCalendar += "				<tr>\n";
				for( int j = 0; j < ColumnNumber; j++ )
				{
					DateTime dtCurrent = (DateTime)dtCalendar.Rows[i * ColumnNumber +j]["dtShowDate"];
					sCalendar += "				<td " + "style='width:" + sGetUnit(unitWidthOfEachDay) + ";height:" + sGetUnit(this.EveryDateHeight) + ";'  "  + "class =" + "'"  + this.TableCssClass + "'" + ">\n";
                    // The div id must match the "_div" lookup in the scroll scripts. Fixed height
                    // with hidden overflow means longer content is reached only through the scroll
                    // buttons.
                    sCalendar += "					<div " + "style='width:100%;height:" + sGetUnit(this.EveryDateHeight) + ";overflow:hidden' " + "id = '" + this.ClientID + "_div" + dtCurrent.ToLongDateString() + "'" + " >\n";
                    // Runs during parsing and writes that day's entries into this div via
                    // LoadContentByXml.
                    sCalendar += "						<script>" + this.ClientID + "_LoadContentByXml('" + dtCurrent.ToLongDateString() + "');</script>\n";
					sCalendar += "					</div>\n";
					sCalendar += "				</td>\n";
				}
				sCalendar += "				</tr>\n";
			}
			// Days left over after the full rows. When non-zero, one more row pair is emitted and
			// the remaining columns are padded with blank cells.
			int nYU = dtCalendar.Rows.Count % ColumnNumber;
			if (nYU != 0)
			{
				sCalendar += "				<tr>\n";
				for( int j = 0; j < (ColumnNumber); j++)
				{
					if (j < nYU)
					{
						DateTime dtCurrent = (DateTime)dtCalendar.Rows[nRows * ColumnNumber + j]["dtShowDate"];
						if (dtCurrent.ToString("yyyy-MM-dd") == DateTime.Now.ToString("yyyy-MM-dd"))
						{
							sCalendar += "			<td " + "style='width:" + sGetUnit(unitWidthOfEachDay) + ";background-color:" + sGetColorHex(this.CurrentDateBackGroundColor) + ";' " + "align = center  " + "class =" + "'"  + this.TableCssClass + "'" + " \n"  ;
							if (this.CurrentDateBackGroundImage != "")
							{
								sCalendar += " background = '" + this.CurrentDateBackGroundImage + "'"; 
							}
						}
						else
						{
							sCalendar += "			<td " + "style='width:" + sGetUnit(unitWidthOfEachDay) + ";background-color:" + sGetColorHex(this.TitleBackGroundColor) + ";' " + "align = center  " + "class =" + "'"  + this.TableCssClass + "'" + " \n" ;
							if (this.TitleBackGroundImage != "")
							{
								sCalendar += " background = '" + this.TitleBackGroundImage + "'"; 
							}
						}
						sCalendar += "				>\n";
						sCalendar += "				" + sGetButtonUp(dtCurrent);
                        sCalendar += "				" + this.sGetShowDateTime(dtCurrent) + "\n";
						sCalendar += "				" + this.sGetButtonDown(dtCurrent);
						sCalendar += "			</td>\n";
					}
					else
					{
						// Blank header cells reuse the title styling so the last row keeps a
						// uniform look, but they get no buttons or caption.
						sCalendar += "			<td " + "style='width:" + sGetUnit(unitWidthOfEachDay) + ";background-color:" + sGetColorHex(this.TitleBackGroundColor) + ";' " + "align = center  " + "class =" + "'"  + this.TableCssClass + "'" + " \n" ;
						if (this.TitleBackGroundImage != "")
						{
							sCalendar += " background = '" + this.TitleBackGroundImage + "'"; 
						}
						sCalendar += "			>\n";
						sCalendar += "				&nbsp;\n";
						sCalendar += "			</td>\n";
					}
				}
				sCalendar += "				</tr>\n";
				sCalendar += "				<tr>\n";

				for( int j = 0; j < ColumnNumber; j++ )
				{
					if (j < nYU)
					{
						sCalendar += "			<td " + "style='width:" + sGetUnit(unitWidthOfEachDay) + ";height:" + sGetUnit(this.EveryDateHeight) + ";' " + "align = center  " + "class =" + "'"  + this.TableCssClass + "'" + ">\n";
						DateTime dtCurrent = (DateTime)dtCalendar.Rows[nRows * ColumnNumber + j]["dtShowDate"];
                        sCalendar += "					<div " + "style='width:100%;height:" + sGetUnit(this.EveryDateHeight) + ";overflow:hidden' " + "id = '" + this.ClientID + "_div" + dtCurrent.ToLongDateString() + "'" + " >\n";
                        sCalendar += "						<script>" + this.ClientID + "_LoadContentByXml('" + dtCurrent.ToLongDateString() + "');</script>\n";
						sCalendar += "					</div>\n";
						sCalendar += "			</td>\n";
					}
					else
					{
						// Blank content cells carry only width, so the final row's height comes
						// from the real day cells.
						sCalendar += "			<td " + "style='width:" + sGetUnit(unitWidthOfEachDay) + ";' " + "align = center  " + "class =" + "'"  + this.TableCssClass + "'" + "\n";
						sCalendar += "			>";
						sCalendar += "				&nbsp;\n";
						sCalendar += "			</td>\n";
					}
				}
				sCalendar += "				</tr>\n";
			}
			sCalendar += "				</table>\n";
			sCalendar += "			</div>\n";
			return sCalendar;
		}

		#endregion

		#region IPostBackEventHandler 成员

		/// <summary>
		/// The argument is the long date string produced by sGetShowDateTime. The control switches
		/// to a single-day view with the full date caption and one column, then notifies
		/// DateTimeClick subscribers. These settings live in plain fields, so they shape the
		/// rendering of the current request.
		/// </summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			DateTime dtSelect = DateTime.Parse(eventArgument);
			this.CurrentDate = dtSelect;
			this.ShowDateType = enuShowDateType.YearAndMonthAndDay;
			this.CalendarType = enuCalendarType.Day;
			this.ColumnNumber = 1;
			this.OnDateTimeClick(new System.EventArgs());
		}

		#endregion

		#region IPostBackDataHandler 成员

		/// <summary>
		/// Returning false means ASP.NET does not follow up with RaisePostDataChangedEvent for this
		/// control.
		/// </summary>
		public virtual bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			return false;
		}

		public virtual void RaisePostDataChangedEvent()
		{
			OnTextChanged(EventArgs.Empty);
		}

		#endregion
		protected virtual void OnTextChanged(EventArgs e)
		{
			if (TextChanged != null)
			{
				TextChanged(this, e);
			}
		}
		protected virtual void OnDateTimeClick(EventArgs e)
		{
			if (DateTimeClick != null)
			{
				DateTimeClick(this, e);
			}
		}

		/// <summary>
		/// The order matters: the shared variables and client functions are written first, then the
		/// XML file is refreshed, then the grid, whose inline scripts call those functions while
		/// the page is parsed. base.Render is not called, so the outer div from sGetCalendar is the
		/// control's only wrapper.
		/// </summary>
		protected override void Render(HtmlTextWriter output)
		{
			output.Write(sRegisterWholeVariableScript());
			nOutPutScroll(output);
			output.Write(sRegisterLoadContentByXmlScript());
			// Only a source whose runtime type is named DataTable and that has both configured
			// columns is saved. Any other source leaves an existing file on disk unchanged.
			if (this.DataSource != null && GetDataSourceType(DataSource).Name == "DataTable")
			{
				if (nExistMemberField((DataTable)this.DataSource, DataDateField, DataTextField) >= 0)
				{
					nSaveXml((DataTable)this.DataSource);
				}
			}
			output.Write(sGetCalendar(dtGetCurrentDate(this.dtCurrentDate)));
		}
	}
}
