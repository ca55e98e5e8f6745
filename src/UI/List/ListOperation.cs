/*
 * Keeps an editable list of rows in step between server and browser. On each request, OnInit
 * rebuilds dtListOperation from the posted form arrays named in FieldNameString and from the
 * posted comma-separated status list. During OnPreRender, rows set through OriginalDataTable
 * replace the posted rows, each with status "0". For every row it copies the template's
 * ContentStyle row, fills in the field values and saves a per-session XML file. Render writes a
 * hidden status field, an empty table whose attributes carry the XML and XSL paths, and AddDetail
 * script calls. GetOperationDataTable returns the rows filtered by status. FieldNameString must be
 * set before OnInit runs, because sGetFieldName throws when no name is given.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Configuration;


namespace WebCtrl.UI.List
{
	/// <summary>
	/// <c>ListOperation</c>: 列表操作控件。
	/// 动态表格，可以插入和删除，向上和向下移动。
	/// </summary>
	public class ListOperation : System.Web.UI.WebControls.WebControl, System.Web.UI.INamingContainer
	{
		#region Control Define

		/// <summary>
		/// <c>UniqueName</c>: 控件的标致，表格中各单元格引用时使用。
		/// </summary>
		[Category("Data")]
		[Bindable(true)]
		[DefaultValue("")] 
		[Description("唯一性名称。")]
		public string UniqueName
		{
			get{
				// Returns an empty string when unset. The value becomes part of the per-session
				// XML file name.
				object outString = ViewState["UniqueName"];
				if (outString == null)
					return "";
				else
					return (string)outString;
			}	
			set
			{
				ViewState["UniqueName"] = value;
			}
		

		}

		/// <summary>
		/// <c>TemplateXmlFilePath</c>: Xml模板文件虚拟路径。
		/// </summary>
		[DefaultValue("")] 
		[Bindable(true)]
		[Category("Data")]
		[Description("Xml模板文件虚拟路径。")]
		public string TemplateXmlFilePath
		{
			get{
				object outString = ViewState["TemplateXmlFilePath"];
				if (outString == null)
					return "";
				else
					return (string)outString;
			}	
			set
			{
				ViewState["TemplateXmlFilePath"] = value;
			}
		

		}

		/// <summary>
		/// <c>TemplateXmlFileFactPath</c>: Xml模板文件实际路径。
		/// </summary>
		[Category("Data")]
		[DefaultValue("")] 
		[Bindable(true)]
		[Description("Xml模板文件实际路径。")]
		public string TemplateXmlFileFactPath
		{
			get{
				// The setter rejects any non-null path for which File.Exists is false, which
				// includes the empty string. When the value is empty, OnPreRender skips building
				// the XML.
				object outString = ViewState["TemplateXmlFileFactPath"];
				if (outString == null)
					return "";
				else
					return (string)outString;
			}	
			set
			{
				if (value != null && File.Exists(value) == false)
					throw new HttpException("Xml模板文件不存在：" + value + "！" );	

				ViewState["TemplateXmlFileFactPath"] = value;
			
			}
		
		}

		/// <summary>
		/// <c>FieldNameString</c>: 需要处理的控件名称
		/// （支持多个值，通过“，”分开）
		/// </summary>
		[DefaultValue("")] 
		[Bindable(true)]
		[Category("Data")]
		[Description("需要处理的控件名称。以逗号分割。")]
		public string FieldNameString
		{
			get{
				object outString = ViewState["FieldNameString"];
				if (outString == null)
					return "";
				else
					return (string)outString;
			}	
			set
			{
				// Rejects null, empty and whitespace-only values. The getter returns "" when
				// unset, which makes sGetFieldName throw.
				if (value == null || value == "" || value.Trim() == "")
					throw new HttpException("控件名称FieldNameString不能为空！");
				else
					ViewState["FieldNameString"] = value;
			
			}
		
		}

		/// <summary>
		/// <c>OriginalDataTable</c>: 在第一次打开页面时，读取的初始的DataTable
		/// </summary>
		[Category("Data")]
		[DefaultValue((string)null)]
		[Bindable(true)]
		[Description("初始的DataTable。DataTable的列名对应控件名称。")]
		public System.Data.DataTable OriginalDataTable
		{
			set
			{
				// Stored in fields rather than ViewState, so it applies only to the request that
				// sets it. The next OnPreRender uses it once and then clears the flag.
				dtOriginal = value;
				bUseOriginal = true;
			}
		}

		
		/// <summary>
		/// <c>ITraceDebugUC</c>: 追踪调试接口。
		/// </summary>
		private ITraceDebug itracedebugUC;
		[Category("Data")]
		[DefaultValue((string)null)]
		[Bindable(true)]
		[Description("实现错误处理的接口。")]
		public ITraceDebug ITraceDebugUC
		{
			get{
				if (itracedebugUC == null)
				{
					// Created once per control instance on first read. With no DebugLevel setting
					// the logger stays null. A non-numeric level makes int.Parse throw.
					string sLevel = ConfigurationSettings.AppSettings["DebugLevel"];
					string sPath = ConfigurationSettings.AppSettings["LogFilePath"];
					// An empty or missing DebugLevel leaves the logger null.
					if (sLevel != null && sLevel != "")
						itracedebugUC = new UCTraceDebug(int.Parse(sLevel), sPath);
				}
				return itracedebugUC;
			}
			set
			{
				itracedebugUC = value;
			}
		}	

		
		/// <summary>
		/// <c>UserCommandName</c>: 用户脚本字段名
		/// </summary>
		[Category("Data")]
		[DefaultValue("")] 
		[Bindable(true)]
		[Description("用户脚本命令。")]
		public string UserCommandName
		{
			get{
				object outString = ViewState["UserCommandName"];
				if (outString == null)
					return "";
				else
					return (string)outString;
			}	
			set
			{
				ViewState["UserCommandName"] = value;
			}
			

		}

		/// <summary>
		/// <c>ShowLastRow</c>: 显示最末行，也就是增加行
		/// </summary>
		[Category("Data")]
		[DefaultValue(true)] 
		[Bindable(true)]
		[Description("显示最末行，也就是增加行。")]
		public bool ShowLastRow
		{
			get{
				object outString = ViewState["ShowLastRow"];
				if (outString == null)
					return true;
				else
					return (bool)outString;
			}	
			set
			{
				// Only false is stored. Setting true removes the entry so that the getter's
				// default of true applies.
				if (value == false)
					ViewState["ShowLastRow"] = value;
				else
					ViewState["ShowLastRow"] = null;
			}
			

		}


		/// <summary>
		/// <c>HtmlTableName</c>: 输出Html表名称
		/// </summary>
		[Category("Data")]
		[DefaultValue("")] 
		[Bindable(true)]
		[Description("用户Html表名称。")]
		public string HtmlTableName
		{
			get{
				object outString = ViewState["HtmlTableName"];
				// When unset this defaults to ClientID + "_HtmlTableName". The table id, the
				// onkeyup handler and the AddDetail calls all use this name.
				if (outString == null)
					return ClientID + "_HtmlTableName";
				else
					return (string)outString;
			}	
			set
			{
				ViewState["HtmlTableName"] = value;
			}
		}


		/// <summary>
		/// <c>TitleXslPath</c>: 标题样式表路径
		/// </summary>
		[Category("Data")]
		[DefaultValue("")] 
		[Bindable(true)]
		[Description("标题样式表路径。")]
		internal string TitleXslPath
		{
			get{
				// If RootPath is missing, the null setting joins as empty text and the path starts
				// at "/PublicPage".
				string rootPath = ConfigurationSettings.AppSettings["RootPath"];
				return rootPath + @"/PublicPage/XmlFile/ListOperationTitle.xsl";
			}
		}


		/// <summary>
		/// <c>StyleXslPath</c>: 内容样式表路径
		/// </summary>
		[Category("Data")]
		[DefaultValue("")] 
		[Bindable(true)]
		[Description("内容样式表路径。")]
		internal string StyleXslPath
		{
			get{
				string rootPath = ConfigurationSettings.AppSettings["RootPath"];
				return rootPath + @"/PublicPage/XmlFile/ListOperationStyle.xsl";
			}
		}

		/// <summary>
		/// <c>DirXmlPath</c>: 实际Xml文件所在的文件夹虚拟路径
		/// </summary>
		[Category("Data")]
		[DefaultValue("")] 
		[Bindable(true)]
		[Description("实际Xml文件所在的文件夹路径。")]
		internal string DirXmlPath
		{
			get{
				string rootPath = ConfigurationSettings.AppSettings["RootPath"];
				rootPath += @"/DDLXmlFile/ListOperation";
				return rootPath;
			}
		}


		/// <summary>
		/// <c>DirXmlFactPath</c>: 实际Xml文件所在的文件夹实际路径
		/// </summary>
		[Category("Data")]
		[DefaultValue("")] 
		[Bindable(true)]
		[Description("实际Xml文件所在的文件夹路径。")]
		internal string DirXmlFactPath
		{
			get{
				// Creates the folder on any read where it does not exist yet, so later saves into
				// it succeed.
				string rootPath = ConfigurationSettings.AppSettings["RootLocalPath"];
				rootPath += @"\DDLXmlFile\ListOperation";
				if (!Directory.Exists(rootPath))
				Directory.CreateDirectory(rootPath);
			
				return rootPath;
			}
		}


		/// <summary>
		/// <c>FactXmlPath</c>: 实际Xml文件虚拟路径
		/// </summary>
		[Category("Data")]
		[DefaultValue("")] 
		[Bindable(true)]
		[Description("实际Xml文件虚拟路径。")]
		internal string FactXmlPath
		{
			get{
				// The name joins ClientID, UniqueName and the session id, so each session and
				// control instance gets its own file. FactXmlFactPath builds the same file name
				// under the physical folder.
				return DirXmlPath + @"/" + ClientID + "_ListOperation_" + UniqueName + "_" + Page.Session.SessionID + ".xml";
			}
		}


		/// <summary>
		/// <c>FactXmlFactPath</c>: 实际Xml文件实际路径
		/// </summary>
		[Category("Data")]
		[DefaultValue("")] 
		[Bindable(true)]
		[Description("实际Xml文件实际路径。")]
		internal string FactXmlFactPath
		{
			get{
				return DirXmlFactPath + @"\" + ClientID + "_ListOperation_" + UniqueName + "_" + Page.Session.SessionID + ".xml";
			}
		}



		#endregion


		#region 只是初始化一个类对象
	
		public ListOperation() : base()
		{
			bUseOriginal = false;
			dtOriginal = null;
			dtListOperation = null;

			// View state tracking starts here, so property values set after construction are
			// recorded for saving.
			TrackViewState();
		}
		#endregion

		/// <summary>
		/// Name of the extra string column that holds each row's status code, such as "0" for
		/// initial or "3" for deleted.
		/// </summary>
		private const string sStatusFieldName = "StatusFieldName";
		/// <summary>
		/// Used as a script registration key in Render.
		/// </summary>
		private const string sFactXmlDir = "ListOperation";



		#region 成员变量
		/// <summary>
		/// <c>dtOriginal</c>: 在第一次打开页面时，读取的初始的DataTable
		/// </summary>
		private bool bUseOriginal;
		private System.Data.DataTable dtOriginal; 
		/// <summary>
		/// <c>dtListOperation</c>: 控件的核心DataTable
		/// </summary>
		private System.Data.DataTable dtListOperation; 
		#endregion

		#region 内部方法

		/// <summary>
		/// <c>sGetFieldName</c>: 获取需要处理的控件名称
		/// </summary>
		/// <returns></returns>
		internal string[] sGetFieldName()
		{
			// 输入参数定义
			ArrayList arrFieldName = new ArrayList();
			string sCheckString = FieldNameString;
			

			// 分割“，”之间的输入参数
			string[] arrTemps = sCheckString.Split(',');
			// Only entries that are exactly empty are skipped, and kept entries are not trimmed.
			// "a,,b" gives {"a","b"}, while "a, b" gives {"a"," b"}.
			for (int i = 0 ; i < arrTemps.Length; i ++)
			{
				if (arrTemps[i] != null && arrTemps[i] != "")
				{
					arrFieldName.Add(arrTemps[i]);
				}
					
			}

			// 定义数组
			string[] sFieldName = null;
			if (arrFieldName.Count > 0)
			{
				sFieldName = new string[arrFieldName.Count];
			}

			// 赋值
			for (int i = 0 ; i < arrFieldName.Count; i ++)
			{
				sFieldName[i] = arrFieldName[i].ToString();
			}

			// Throws instead of returning an empty array, so every caller can index the result
			// without a check.
			if (sFieldName == null)
				throw new HttpException("控件名称FieldNameString不能为空！" );	

			// 返回值 
			return sFieldName;


		}


		/// <summary>
		/// <c>bExistFieldName</c>: 这个控件所操作的列
		/// 必须是传入的DataTable的列名的子集，
		/// 否则抛出HttpException
		/// </summary>
		/// <param name="dtCheckDataTable"></param>
		internal bool bExistFieldName(System.Data.DataTable dtCheckDataTable)
		{
			// 返回值
			bool bResult = true;

			// 开始核对
			string[] arrFieldName = sGetFieldName();
			// Throws on the first field missing from the table. When it does not throw it returns
			// true, including for a null table.
			for (int i = 0 ; arrFieldName != null && dtCheckDataTable != null && i < arrFieldName.Length; i ++)
			{
				if (dtCheckDataTable.Columns.Contains(arrFieldName[i]) == false)
				{
					throw new HttpException(string.Format("校验表{0}不存在列名{1}", dtCheckDataTable.TableName, arrFieldName[i]));
				}
			}

			// 返回
			return bResult;
		
		}

		/// <summary>
		/// <c>nGetVisibleRowCount</c>: 当前页面可见的行数
		/// </summary>
		/// <returns></returns>
		internal int nGetVisibleRowCount(ArrayList arrRowSource)
		{
			// 返回值
			int nVisibleRowCount = 0;

			// 最终可见的数量：用每一列可见数量的最小值表示
			if (arrRowSource.Count > 0)
			{
				// Each entry holds one field's posted values, and it is null when that field was
				// not posted. The count is the shortest array, or 0 if any array is null.
				string[] arrTemp = (string[]) arrRowSource[0];
				nVisibleRowCount = (arrTemp != null) ? arrTemp.Length : 0;
			}
			for (int i = 1 ; i < arrRowSource.Count; i ++)
			{
				string[] arrTemp =(string[]) arrRowSource[i];
				
				if (arrTemp != null &&  arrTemp.Length < nVisibleRowCount)
				{
					nVisibleRowCount = arrTemp.Length;
				}
				else if (arrTemp == null)
				{
					nVisibleRowCount = 0;
				}
			}

			// 和状态数量做比较，获取两个中最少的那个
			int nStatusCount = nPostBackStatusCount();
			// The count is then capped by the number of non-empty statuses. Example: arrays of
			// lengths 3 and 2 with status "0,1,,2" give min(2, 3) = 2.
			if (nVisibleRowCount > nStatusCount)
			{
				nVisibleRowCount = nStatusCount;
			}
			return nVisibleRowCount;
		}

		/// <summary>
		/// <c>bVisibleRow</c>: 是否本行为可见有效行
		/// </summary>
		/// <param name="arrRowSource"></param>
		/// <param name="nVisibleIndex"></param>
		/// <returns></returns>
		internal bool bVisibleRow(ArrayList arrRowSource, int nVisibleIndex)
		{
			bool bResult = false;

			// An index is valid when any field has non-blank text there, so rows with every field
			// blank are dropped. It is called only for indexes below nGetVisibleRowCount, which is
			// 0 whenever an array is null.
			for (int i = 0 ; i < arrRowSource.Count; i ++)
			{
				string[] arrTemp =(string[]) arrRowSource[i];
				
				// 只要有一列值不为null和空字符串，则有效
				if (arrTemp.Length > nVisibleIndex 
					&& arrTemp[nVisibleIndex] != null 
					&& arrTemp[nVisibleIndex] != ""
					&& arrTemp[nVisibleIndex].Trim() != "")
				{
					bResult = true;
					break;
				}
			}

			return bResult;
		}

		/// <summary>
		/// <c>sGetVisibleValue</c>: 获取可见行的指定单元格的值
		/// </summary>
		/// <param name="arrRowSource"></param>
		/// <param name="nVisibleIndex"></param>
		/// <returns></returns>
		internal string sGetVisibleValue(ArrayList arrRowSource, int nVisibleIndex, int nColumnIndex)
		{
			string sResult = "";

			// nColumnIndex is the field's position in sGetFieldName's result. A null value becomes
			// "".
			string[] arrTemp =(string[]) arrRowSource[nColumnIndex];
			if (arrTemp != null  && arrTemp[nVisibleIndex] != null)
			{
				sResult = arrTemp[nVisibleIndex];
			}

			return sResult;
		}

		/// <summary>
		/// <c>sPostBackStatusValue</c>: 回送状态数组中指定索引位置的状态值
		/// </summary>
		/// <param name="nVisibleIndex"></param>
		/// <returns></returns>
		internal string sPostBackStatusValue(int nVisibleIndex)
		{
			string sResult = "-1";

			// 查询回送数组
			string sStatus = Page.Request.Form.Get(ClientID + "_Status");
			if (sStatus != null)
			{
				string[] arrStatus = sStatus.Split(',');
				// This indexes the raw split list, empty entries included. It returns "-1" when
				// the status field is absent or too short.
				if (arrStatus != null && arrStatus.Length > nVisibleIndex)
				{
					sResult = arrStatus[nVisibleIndex];
				}
			}

			return sResult;
		}

		/// <summary>
		/// <c>nPostBackStatusCount</c>: 回送状态数量
		/// </summary>
		/// <returns></returns>
		internal int nPostBackStatusCount()
		{
			int i = 0;

			// 查询回送数组
			string sStatus = Page.Request.Form.Get(ClientID + "_Status");
			if(sStatus != null)
			{
				string[] arrStatus = sStatus.Split(',');
				// Counts only the non-empty entries. For example, "1,,0" counts 2.
				for (int j = 0 ; arrStatus != null && j < arrStatus.Length; j ++)
				{
					if (arrStatus[j] != "")
						i ++;
				}
				
			}

			return i;
		}


		/// <summary>
		/// <c>sGetHtmlTableString</c>: 返回输出的表的Html代码
		/// </summary>
		/// <returns></returns>
		internal string sGetHtmlTableString()
		{
			string Result = "";
			// The table is written empty, and its attributes pass to the client script the
			// template XML, the per-session data XML and the two XSL paths.
			Result = Result + @"<TABLE id=" + "'" + HtmlTableName + "'" 
				+ @" listOperationId = '" + ClientID + "'"
				+ @" style='DISPLAY: block' borderColor='white' cellSpacing='1' cellPadding='0' width='100%'"
				+ @" sXmlFile = '" + TemplateXmlFilePath + "'"
				+ @" sXmlFactFile = '" + FactXmlPath + "'"
				+ @" sXslFile='" + StyleXslPath + "'"
				+ @" sXslTitleFile = '" + TitleXslPath + "'";

			// The disabledValue attribute is written only when the control is disabled.
			if (Enabled == false)
			{
				Result = Result + @" disabledValue = 'disabled'" ;
			}
			Result += "></TABLE>";
						
			return Result;
		}

		/// <summary>
		/// <c>sGetOutScriptString</c>: 输出脚本
		/// </summary>
		/// <returns></returns>
		internal string sGetOutScriptString()
		{
			string Result = "";
			Result += "<script language='javascript' type='text/javascript'>\n";
			Result = Result + "AddDetail(null,  '" + HtmlTableName + "', true, true );\n";
			Result = Result + "AddDetail(null,  '" + HtmlTableName + "',false, false );\n";
			// The third AddDetail call and the user command are written only while ShowLastRow is
			// true.
			if (ShowLastRow)
			{
				Result = Result + "AddDetail(null,  '" + HtmlTableName + "',true, false );\n";
				Result = Result + UserCommandName + ";\n";
			}
			Result += "</script>";

			return Result;
		}

		/// <summary>
		/// <c>sGetOutInputString</c>: 输出状态隐藏域
		/// </summary>
		/// <returns></returns>
		internal string sGetOutInputString()
		{
			string Result = "";
			string Status = "";
			// Joins the status column in row order, so rows with statuses 0, 1 and 3 give "0,1,3".
			// The value is read back on the next post as ClientID + "_Status".
			for (int i = 0 ; dtListOperation != null && i < dtListOperation.Rows.Count; i ++)
			{
				Status = Status + "," + dtListOperation.Rows[i][sStatusFieldName].ToString();
			}
			if (Status.StartsWith(","))
				Status = Status.Substring(1);

			// A trailing comma appears only when the last row's status is empty.
			if (Status.EndsWith(","))
				Status = Status.Substring(0, Status.Length - 1);

			// Apostrophes are encoded as well, because the value sits inside a single-quoted
			// attribute.
			Status = HttpUtility.HtmlEncode(Status).Replace("'", "&#39;");

			Result = Result + "<input id ='" + ClientID + @"_Status' type = hidden name ='" + ClientID + @"_Status' value ='" + Status + "'>";
		
			return Result;
		}

		/// <summary>
		/// <c>nodeCopyXmlNode</c>: 克隆节点
		/// </summary>
		/// <param name="nodeSource"></param>
		/// <param name="doc"></param>
		/// <returns></returns>
		internal XmlNode nodeCopyXmlNode(XmlNode nodeSource, XmlDocument doc)
		{
			// 返回值
			XmlNode nodeTemp = doc.CreateElement(nodeSource.Name);
			
			// 属性
			for (int i = 0 ; i < nodeSource.Attributes.Count; i ++)
			{
				XmlAttribute att = doc.CreateAttribute(nodeSource.Attributes[i].Name);
				att.Value = nodeSource.Attributes[i].Value;
				nodeTemp.Attributes.Append(att);
			}

			nodeTemp.InnerXml = nodeSource.InnerXml;

			return nodeTemp;
		}

		/// <summary>
		/// <c>nSetNodeValue</c>: 设置控件应有的值
		/// </summary>
		/// <param name="nodeSource"></param>
		/// <param name="sValue"></param>
		/// <returns></returns>
		internal int nSetNodeValue(XmlNode nodeSource, string sValue)
		{
			// 返回值
			int nResult = 0;

			// For a select element, "selected" and "Selected" are removed from every option below
			// it. The first option whose lowercase value attribute equals sValue is then marked
			// selected. Other elements get their value attribute, or their Value attribute, set;
			// if neither exists, a lowercase one is created. The method always returns 0.
			switch(nodeSource.Name.ToLower())
			{
				case "select":
				{
					// 清除原有select属性
					XmlNodeList xnl = nodeSource.SelectNodes(@".//option");
					for (int i = 0 ; i < xnl.Count; i ++)
					{
						if (xnl[i].Attributes["selected"] != null)
						{
							xnl[i].Attributes.Remove(xnl[i].Attributes["selected"]);
						}
						if (xnl[i].Attributes["Selected"] != null)
						{
							xnl[i].Attributes.Remove(xnl[i].Attributes["Selected"]);
						}
					}

					// 新选项
					XmlNode xn = null;
					for (int i = 0 ; i < xnl.Count; i ++)
					{
						XmlAttribute xaValue = xnl[i].Attributes["value"];
						if (xaValue != null && xaValue.Value == sValue)
						{
							xn = xnl[i];
							break;
						}
					}
					if (xn != null)
					{
						XmlAttribute xa = nodeSource.OwnerDocument.CreateAttribute("selected");
						xa.Value = "true";
						xn.Attributes.Append(xa);
					}
					else
					{
						// If no option value matches, the template's selection is cleared and the
						// value is only logged. The log is written only when DebugLevel is
						// configured; otherwise ITraceDebugUC stays null.
						if (ITraceDebugUC != null)
						{
							ITraceDebugUC.nWriteLog(3, "列表操作类", @"ListOperation.cs/ListOperation, nSetNodeValue", "不存在option节点(注：option及属性value度需要小写！)");
							ITraceDebugUC.nWriteLog(3, "列表操作类", @"ListOperation.cs/ListOperation, nSetNodeValue", "sValue=" + sValue);
						}
					}
				}
					break;
				default:
				{
					XmlAttribute xa = nodeSource.Attributes["value"];
					if (xa == null)
						xa = nodeSource.Attributes["Value"];
					if (xa == null)
					{
						xa = nodeSource.OwnerDocument.CreateAttribute("value");
						nodeSource.Attributes.Append(xa);
					}
					xa.Value = sValue;
				}
					break;
			}

			return nResult;
		}

		/// <summary>
		/// <c>nSetNodeAttribute</c>: 设置节点属性
		/// </summary>
		/// <param name="nodeSource"></param>
		/// <param name="sAttName"></param>
		/// <param name="sValue"></param>
		/// <returns></returns>
		internal int nSetNodeAttribute(XmlNode nodeSource, string sAttName, string sValue)
		{
			// 返回值
			int nResult = 0;

			// Looks the attribute up by its exact name. It overwrites an existing attribute or
			// appends a new one, and always returns 0.
			XmlAttribute xa = nodeSource.Attributes[sAttName];
			if (xa == null)
			{
				xa = nodeSource.OwnerDocument.CreateAttribute(sAttName);
				nodeSource.Attributes.Append(xa);
			}
			xa.Value = sValue;

			return nResult;
		}

		#endregion

		#region 公开方法


		/// <summary>
		/// <c>GetOperationDataTable</c>: 根据状态获取DataTable
		/// </summary>
		/// <returns></returns>
		/// <param name="nStatus">代表：-1，全部数据；-2,用户操作的数据
		/// 0：初始状态；1：新建数据；2：修改数据；3：删除数据；
		/// 4：上移；5：下移；
		/// </param>
		public DataTable GetOperationDataTable(int nStatus)
		{
			// Clone copies only the schema, including the status column, so the filtered tables
			// hold copies of the row values.
			DataTable dtResult = new DataTable();
			switch(nStatus)
			{
				case - 1:
					// Returns the live table itself, which is null before OnInit has run.
					dtResult = dtListOperation;
					break;
				case -2:
					if (dtListOperation != null)
					{
						dtResult = dtListOperation.Clone();
						for (int i = 0; i < dtListOperation.Rows.Count; i ++)
						{
							string sStatus = dtListOperation.Rows[i][sStatusFieldName].ToString();
							// Keeps rows with status 0, 1 or 2, which leaves out deleted rows (3),
							// moved rows (4, 5) and the "-1" fallback status.
							if (sStatus == "0" || sStatus == "1" || sStatus == "2")
							{
								dtResult.Rows.Add(dtListOperation.Rows[i].ItemArray);
							}
						}
					}
					else
					{
						dtResult = null;
					}
					break;
				default:
					if (dtListOperation != null)
					{
						dtResult = dtListOperation.Clone();
						for (int i = 0; i < dtListOperation.Rows.Count; i ++)
						{
							string sStatus = dtListOperation.Rows[i][sStatusFieldName].ToString();
							// Compares the status text, so passing 3 returns only the deleted
							// rows.
							if (sStatus == nStatus.ToString())
							{
								dtResult.Rows.Add(dtListOperation.Rows[i].ItemArray);
							}
						}
					}
					else
					{
						dtResult = null;
					}
					break;
			}

			return dtResult;
		}

		#endregion

		#region 重写基类的事件

		/// <summary>
		/// <c>OnInit</c>: 初始化控件，把回送数据写到DataTable中
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// 查看表的建立
			string[] arrFieldName = sGetFieldName();
			// Created once per instance, with every field as a string column plus the status
			// column.
			if(dtListOperation == null)
			{
				dtListOperation = new DataTable();
				for (int i = 0 ; arrFieldName != null && i < arrFieldName.Length; i ++)
				{
					dtListOperation.Columns.Add(arrFieldName[i], typeof(string));
				}
				dtListOperation.Columns.Add(sStatusFieldName, typeof(string));
			}

			// 提取指定名称的Request.Form中的数据 
			ArrayList arrRowSource = new ArrayList(); 
			for (int i = 0 ; i < arrFieldName.Length; i ++)
			{
				// GetValues returns null for a field that was not posted, as on a first request,
				// so the table stays empty.
				arrRowSource.Add(Page.Request.Form.GetValues(arrFieldName[i]));
			}

			int nVisibleCount = nGetVisibleRowCount(arrRowSource);
			// Example: fields "Name,Qty", posted Name=[a,""], Qty=[1,""], status "1,0". The count
			// is 2. Row 0 is added with status "1"; row 1 is all blank and is dropped. The status
			// is read by the posted position i, not by the added-row count.
			for (int i = 0 ; i < nVisibleCount; i ++)
			{
				if (bVisibleRow(arrRowSource, i) == true)
				{
					DataRow rowTemp = dtListOperation.NewRow();
					for (int j = 0 ; j < arrFieldName.Length; j ++)
					{
						rowTemp[arrFieldName[j]] = sGetVisibleValue(arrRowSource, i, j);
					}
					rowTemp[sStatusFieldName] = sPostBackStatusValue(i);
					dtListOperation.Rows.Add(rowTemp);
				}
			}


		}

		/// <summary>
		/// <c>OnLoad</c>: 本方法未启用。
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);			
		}

		/// <summary>
		/// <c>OnPreRender</c>: 页面输出阶段完成Xml的合并
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			// 0 未指定Xml文件，不执行操作
			if (TemplateXmlFileFactPath == "")
				return;
			
			// 1 核心数据准备
			string[] arrFieldName = sGetFieldName();
			
			// 2 判断使用哪张数据表
			if (bUseOriginal == true)
			{
				if (ITraceDebugUC != null)
					ITraceDebugUC.nWriteLog(2, "列表操作类", @"ListOperation.cs/ListOperation, OnLoad", "校验初始表中的控件名称");

				// Each posted row is replaced by an original row with status "0", and values are
				// copied through ToString. A missing field makes bExistFieldName throw.
				if (dtOriginal != null && bExistFieldName(dtOriginal))
				{
					// 清楚数据
					dtListOperation.Rows.Clear();
					for (int i = 0 ; dtOriginal != null && i < dtOriginal.Rows.Count; i ++)
					{
						DataRow rowTemp = dtListOperation.NewRow();
						rowTemp[sStatusFieldName] = "0";
						for (int j = 0 ; j < arrFieldName.Length; j ++)
						{
							rowTemp[arrFieldName[j]] = dtOriginal.Rows[i][arrFieldName[j]].ToString();
						}
						dtListOperation.Rows.Add(rowTemp);
					}
				}
				bUseOriginal = false;
			}

			// 1 初始化Xml文件结构
			XmlDocument TemplateXml = new XmlDocument();
			// The template must contain //CustomDetail/ContentStyle/tr or Tr, because that row is
			// copied for every data row.
			TemplateXml.Load(TemplateXmlFileFactPath);

			// 2 获取样式Xml的单元格节点
			XmlNode nodeStyle = TemplateXml.SelectSingleNode("//CustomDetail/ContentStyle/tr");
			if (nodeStyle == null)
				nodeStyle = TemplateXml.SelectSingleNode("//CustomDetail/ContentStyle/Tr");

			// 3 构建CustomDetail节点 
			XmlDocument newXmlDocument = new XmlDocument();
			XmlNode nodecustomDetail = newXmlDocument.CreateElement("CustomDetail");
			newXmlDocument.AppendChild(nodecustomDetail);

			// 4 构建ContentStyle节点 
			XmlNode nodeContentStyle = newXmlDocument.CreateElement("ContentStyle");
			nodecustomDetail.AppendChild(nodeContentStyle);
			
			// 5 构建数据部的节点 
			for (int i = 0 ; dtListOperation != null && i < dtListOperation.Rows.Count; i ++)
			{
				// 如果是删除字段
				XmlNode nodeNewStyle = nodeCopyXmlNode(nodeStyle, newXmlDocument);
				nodeContentStyle.AppendChild(nodeNewStyle);
				if (dtListOperation.Rows[i][sStatusFieldName].ToString() == "3")
				{
					nSetNodeAttribute(nodeNewStyle, "style", "display:none;");
				}

				nSetNodeAttribute(nodeNewStyle, "isEnd", "false");
				nSetNodeAttribute(nodeNewStyle, "bgcolor", "transparent");
				nSetNodeAttribute(nodeNewStyle, "listOperationId", this.ClientID);
				// Every key press inside the row calls ChangeListOperationStatus with this table's
				// name.
				nSetNodeAttribute(nodeNewStyle, "onkeyup", @"ChangeListOperationStatus(this,'" + HtmlTableName + "');");
				
				for(int j = 0 ; j < arrFieldName.Length; j ++)
				{
					// Each field name must match a name attribute inside the template row, because
					// the node found here is passed to nSetNodeValue.
					XmlNode nodeTemp = nodeNewStyle.SelectSingleNode(@".//*[@name = '" + arrFieldName[j] + "']");
					nSetNodeValue(nodeTemp, dtListOperation.Rows[i][arrFieldName[j]].ToString());
				}
			}

			// 5 输出临时Xml
			newXmlDocument.Save(FactXmlFactPath);
		}


		/// <summary>
		/// <c>Render</c>: 把内部信息注册到页面上
		/// </summary>
		/// <param name="writer"></param>
		protected override void Render(HtmlTextWriter writer)
		{		
			// Resources and scripts are set up first. The output order is then the hidden status
			// field, the table, and last the script, whose AddDetail calls name the table written
			// before it.
			ToolUtils.SaveResource("XmlFile", "XmlFile", "ListOperationStyle.xsl"); 
			ToolUtils.SaveResource("XmlFile", "XmlFile", "ListOperationTitle.xsl"); 
			ToolUtils.RegisterScritp(this.Page, sFactXmlDir, writer, @"JSFile.JSList");
			ToolUtils.RegisterScritp(this.Page, @"IListOperation", writer, @"JSFile.JSList");


			writer.Write(sGetOutInputString());
			writer.WriteLine(sGetHtmlTableString());
			writer.Write(sGetOutScriptString());
			writer.WriteLine();
		}

		#endregion
	}
}
