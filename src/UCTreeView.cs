/*
 * Builds a hierarchical tree control for ASP.NET pages from a DataTable, writing its node data to
 * XML files and emitting markup plus a startup script that loads those files in the browser.
 * Render checks that the value, text and parent fields exist in the table and passes the table to
 * TreeControl.dtTreeListProcess, which sets DataSource. It then calls nSaveXml, which writes a
 * shared-settings file and a per-row file whose names share the same ClientID and XmlDifferentUser
 * stem. Next it writes a hidden anchor row carrying TopParentValue, the base class's posted-value
 * fields, and the script from sGetOutUCTreeViewScript, which creates a client object pointing at
 * those files. On postback, LoadPostData and RaisePostDataChangedEvent raise TextChanged, and the
 * appearance and navigation properties feed the attributes of the shared-settings file.
 */
namespace WebCtrl
{
	using System;
	using System.Data;
	using System.Xml;
	using System.Drawing;
	using System.ComponentModel;
	using System.Resources;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.SessionState;
	using System.Web.Services;

	/// <summary>
	///	UCTreeView 的摘要说明。
	/// </summary>
	[ToolboxData("<{0}:UCTreeView runat=server></{0}:UCTreeView>"),
		DefaultProperty("DataSource")
		]
	public class UCTreeView:UCTreeViewBase,IPostBackDataHandler
	{
		#region TextChanged 事件
		/// <summary>
		/// Backing delegate for TextChanged; OnTextChanged invokes it only when at least one
		/// handler is attached.
		/// </summary>
		private EventHandler textChanged;
		public event EventHandler TextChanged
		{
			add
			{
				// Subscribing and unsubscribing both lock on the control instance, so concurrent
				// adds and removes do not lose handlers.
				lock(this){textChanged += value;}
			}
			remove
			{
				lock(this){textChanged -= value;}
			}
		}

		#endregion

		#region DataTextField 属性

		private string sDataTextField;//用于绑定节点Text值的字段。
		/// <summary>
		/// 用于绑定节点Text值的字段。
		/// </summary>
		[DefaultValue(""),
			Description("用于绑定节点Text值的字段。"),
			Bindable(true),
			Category("Data")]
		public string DataTextField
		{
			get
			{
				return this.sDataTextField;
			}
			// Like the other logged setters, this writes a level-1 trace entry only when
			// ITraceDebugTree is set, then stores the value.
			set
			{
				//本类调试信息输出区 开始
				if(ITraceDebugTree!=null)
					ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,属性DataTextField","DataTextField="+value);
				//本类调试信息输出区 结束
				sDataTextField=value;
			}
		}
		#endregion

		#region ImageUrl 属性
		/// <summary>
		/// 当没有选择时显示的图像。
		/// </summary>
		private string sImageUrl;
		[Bindable(true),
			Description("当没有选择时显示的图像。"),
			DefaultValue(""),
			Category("Appearance")]
		public string ImageUrl
		{
			get
			{
				return this.sImageUrl;
			}
			set
			{
				//本类调试信息输出区 开始
				if(ITraceDebugTree!=null)
					ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,属性ImageUrl","ImageUrl="+value);
				//本类调试信息输出区 结束
				sImageUrl=value;
			}
		}
		#endregion

		#region ExpandedImageUrl 属性
		/// <summary>
		/// 当被选择时显示的图像。
		/// </summary>
		private string sExpandedImageUrl;
		[Description("当被选择时显示的图像。"),
			DefaultValue(""),
			Bindable(true),
			Category("Appearance")]
		public string ExpandedImageUrl
		{
			get
			{
				return this.sExpandedImageUrl;
			}
			set
			{
				//本类调试信息输出区 开始
				if(ITraceDebugTree!=null)
					ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,属性ExpandedImageUrl","ExpandedImageUrl="+value);
				//本类调试信息输出区 结束
				sExpandedImageUrl=value;
			}
		}
		#endregion

		#region NavigateURL 属性
		/// <summary>
		/// 当节点被选择时要导航的页面。
		/// </summary>
		private string sNavigateUrl;
		[Category("Behavior"),
			Description("当节点被选择时要导航的页面。"),
			DefaultValue(""),
			Bindable(true)]
		public string NavigateUrl
		{
			get
			{
				return sNavigateUrl;
			}
			set
			{
				//本类调试信息输出区 开始
				if(ITraceDebugTree!=null)
					ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,属性NavigateUrl","NavigateUrl="+value);
				//本类调试信息输出区 结束
				sNavigateUrl=value;
			}
		}
		#endregion

		#region Target 属性
		/// <summary>
		/// 目标导航视窗的ID。
		/// </summary>
		private string sTarget="_blank";
		/// <summary>
		/// Unlike most of the other properties, this one starts as "_blank"; nSaveCommon writes it
		/// to the Target attribute of the shared settings node.
		/// </summary>
		[DefaultValue(""),
			Description("到目标导航视窗的ID。"),
			Bindable(true),
			Category("Behavior")]
		public string Target
		{
			get
			{
				return this.sTarget;
			}
			set
			{
				//本类调试信息输出区 开始
				if(ITraceDebugTree!=null)
					ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,属性Target","Target="+value);
				//本类调试信息输出区 结束
				sTarget=value;
			}
		}
		#endregion 

		#region NavigateType 属性
		/// <summary>
		/// Starts as true; nSaveCommon maps true to OpPosition "AllNode" and false to "EndNode".
		/// </summary>
		private bool bIsNavigateParent=true;
		[Bindable(true),
			Description("父节点导航。"),
			DefaultValue("false"),
			Category("Behavior")]
		public bool IsNavigateParent
		{
			get
			{
				return this.bIsNavigateParent;
			}
			set
			{
				//本类调试信息输出区 开始
				if(ITraceDebugTree!=null)
					ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,属性IsNavigateParent=",value,typeof(bool));
				//本类调试信息输出区 结束
				bIsNavigateParent=value;
			}
		}
		#endregion 

		#region CommandName 属性
		/// <summary>
		/// 命令名称。
		/// </summary>
		private string sCommandName="";
		[Bindable(true),
			Description("命令名称。"),
			DefaultValue("false"),
			Category("Behavior")]
		public string CommandName
		{
			get
			{
				return this.sCommandName;
			}
			set
			{
				this.sCommandName=value;
			}
		}
		#endregion 

		#region NavigateParam 属性
		/// <summary>
		/// 导航参数名称。
		/// </summary>
		private string[] sNavigateParam=null;//导航参数名称。
		/// <summary>
		/// Names of extra columns whose per-row values nSaveXmlOfMain joins into each node's
		/// ParaNavigate query string; null means no parameters.
		/// </summary>
		[Bindable(true),
			Description("导航参数名称。"),
			DefaultValue(""),
			Category("Behavior")]
		public string[] NavigateParam
		{
			get
			{
				return this.sNavigateParam;
			}
			set
			{
				this.sNavigateParam=value;
			}
		}
		#endregion 
	
		#region ForeColorField 属性
		/// <summary>
		/// Optional column holding a per-row node colour; empty means no per-node ForeColor
		/// attribute is written.
		/// </summary>
		private string sForeColorField="";
		[DefaultValue(""),
			Description("节点颜色。"),
			Category("Behavior"),
			Bindable(true)]
		public string ForeColorField
		{
			get
			{
				return this.sForeColorField;
			}
			set
			{
				this.sForeColorField=value;
			}
		}
		#endregion 

		#region StyleXslPath 属性
		/// <summary>
		/// 内容样式表路径。
		/// </summary>
		[DefaultValue(""),
			Description("内容样式表路径。"),
			Bindable(true),
			Category("Data")]
		internal override string StyleXslPath
		{
			get
			{
				// If the RootPath key is missing, the lookup returns null and the concatenation
				// yields "/PublicPage/XmlFile/UCTreeView.xsl".
				string RootPath=System.Configuration.ConfigurationSettings.AppSettings["RootPath"];
				// The client script receives this path as its last constructor argument.
				return RootPath+"/PublicPage/XmlFile/UCTreeView.xsl";
			}
		}
		#endregion

		#region 检查数据源中是否存在所有的字段
		/// <summary>
		/// 检查数据源中是否存在所有的字段。
		/// </summary>
		/// <returns></returns>
		private int nExistMemberField(System.Data.DataTable tabDataSource,
			string sDataValueField,string sDataTextField,string sDataParentValueField)
		{
			//本类调试信息输出区 开始
			if(ITraceDebugTree!=null)
			{
				// GetType is called on the table here, so logging assumes a non-null table.
				ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,nExistMemberField,  tabDataSource=",tabDataSource,tabDataSource.GetType());
				ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,nExistMemberField",
					"sDataValueField=" + sDataValueField
					+",sDataTextField="+sDataTextField+",sDataParentValueField="+sDataParentValueField);
			}
			//本类调试信息输出区 结束

			if( true == tabDataSource.Columns.Contains(sDataValueField) 
				&& true ==tabDataSource.Columns.Contains(sDataTextField)
				&& true == tabDataSource.Columns.Contains(sDataParentValueField))
				return 0;
			else
				return -1;

		}
		/// <summary>
		/// 检查数据源中是否存在所有的字段。
		/// </summary>
		/// <returns></returns>
		private int nExistMemberField(System.Data.DataTable tabDataSource	,
			string sDataValueField,string sDataTextField,string sDataParentValueField,
			string[] sNavigateParam)
		{
			// 0 means every required column is present and -1 means at least one is missing, the
			// same convention as the three-field overload.
			int nIndex=0;
			//本类调试信息输出区 开始
			if(ITraceDebugTree!=null)
			{
				ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,nExistMemberField,  tabDataSource=",tabDataSource,tabDataSource.GetType());
				ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,nExistMemberField",
					"sDataValueField=" + sDataValueField
					+",sDataTextField="+sDataTextField+",sDataParentValueField="+sDataParentValueField);
                ITraceDebugTree.nWriteLog(1, "工具库", "UCTreeView.cs/UCTreeView,nExistMemberField", sNavigateParam, typeof(string[]));
			}
			//本类调试信息输出区 结束

			if(true == tabDataSource.Columns.Contains(sDataValueField) 
				&& true ==tabDataSource.Columns.Contains(sDataTextField)
				&& true == tabDataSource.Columns.Contains(sDataParentValueField))
				nIndex=0;
			else
				nIndex=-1;

			// The loop runs only while the three base fields were found. For example, with columns
			// ID, Name and PID and sNavigateParam {"Code"}, the base check gives 0, the loop
			// misses Code, and the result is -1.
			for(int i=0;nIndex==0 && i<sNavigateParam.Length;i++)
			{
				if(!tabDataSource.Columns.Contains(sNavigateParam[i]))
				{
					nIndex=-1;
					break;
				}
			}
			// An empty sNavigateParam array leaves the result of the base-field check unchanged.
			return nIndex;
		}
		#endregion

		#region 输出树形XML至文件
        /// <summary>
        /// 输出树形列表数据表的XML 至文件。
        /// </summary>
        public int nSaveXml(System.Data.DataTable tabDataSource)
        {
            System.Xml.XmlDocument objXmlDoc = new XmlDocument();
            objXmlDoc.PreserveWhitespace = false;

            // The shared settings are saved before the row data; the two calls write separate
            // files.
            this.nSaveCommon();

            // Each call overwrites the previous _Main.xml for this control and user stem.
            this.nSaveXmlOfMain(tabDataSource);

            return 0;
        }

        /// <summary>
        /// 输出树形的公共XML 至文件。
        /// </summary>
        private int nSaveCommon()
        {
            int nIndex = 0;
            System.Xml.XmlDocument objXmlDoc = new XmlDocument();
            objXmlDoc.PreserveWhitespace = false;

            // The root element is TreeTable, the same root the row file uses.
            System.Xml.XmlElement objXmlTree = objXmlDoc.CreateElement("TreeTable");
            objXmlDoc.AppendChild(objXmlTree);

            //公共节点属性
            System.Xml.XmlElement objXmlNode = objXmlDoc.CreateElement("TreeNode");
            // A single TreeNode element carries every shared setting as attributes, not as child
            // elements.
            objXmlTree.AppendChild(objXmlNode);
            //节点字体颜色
            System.Xml.XmlAttribute objXmlAttribute = objXmlDoc.CreateAttribute("ForeColor");//节点字体颜色
            // ColorTranslator.ToHtml returns a colour name for named colours and "#RRGGBB"
            // otherwise, so Color.FromArgb(255,0,0) is written as "#FF0000".
            objXmlAttribute.Value = System.Drawing.ColorTranslator.ToHtml(NodeForeColor);
            objXmlNode.Attributes.Append(objXmlAttribute);

            //背景色
            objXmlAttribute = objXmlDoc.CreateAttribute("BgColor");
            objXmlAttribute.Value = System.Drawing.ColorTranslator.ToHtml(this.BackColor);
            objXmlNode.Attributes.Append(objXmlAttribute);

            //浮动背景色
            objXmlAttribute = objXmlDoc.CreateAttribute("HoverBgColor");
            objXmlAttribute.Value = System.Drawing.ColorTranslator.ToHtml(HoverNodeBgColor);
            objXmlNode.Attributes.Append(objXmlAttribute);

            //选中节点的背景色
            objXmlAttribute = objXmlDoc.CreateAttribute("SelectedBgColor");
            objXmlAttribute.Value = System.Drawing.ColorTranslator.ToHtml(SelectedNodeBgColor);
            objXmlNode.Attributes.Append(objXmlAttribute);

            //图片路径
            objXmlAttribute = objXmlDoc.CreateAttribute("ImageUrl");
            objXmlAttribute.Value = ImageUrl;
            objXmlNode.Attributes.Append(objXmlAttribute);

            //扩充节点时的图片路径
            objXmlAttribute = objXmlDoc.CreateAttribute("ExpandImageUrl");
            objXmlAttribute.Value = this.ExpandedImageUrl;
            objXmlNode.Attributes.Append(objXmlAttribute);

            //检查框命令
            objXmlAttribute = objXmlDoc.CreateAttribute("CheckBoxCommandName");
            objXmlAttribute.Value = CheckBoxCommandName;
            objXmlNode.Attributes.Append(objXmlAttribute);

            //是否显示检查框
            objXmlAttribute = objXmlDoc.CreateAttribute("ShowCheckBox");
            // bool.ToString gives "True" or "False", so it is lowercased to "true" or "false".
            objXmlAttribute.Value = IsShowCheckBox.ToString().ToLower();
            objXmlNode.Attributes.Append(objXmlAttribute);

            //节点作用
            objXmlAttribute = objXmlDoc.CreateAttribute("NodeOperation");
            // Writes the enum member's name, not its numeric value.
            objXmlAttribute.Value = this.NodeOperation.ToString();
            objXmlNode.Attributes.Append(objXmlAttribute);

            //是否父节点都做前台处理
            objXmlAttribute = objXmlDoc.CreateAttribute("OpPosition");
            objXmlAttribute.Value = IsNavigateParent? "AllNode":"EndNode";
            objXmlNode.Attributes.Append(objXmlAttribute);

            //导航路径
            objXmlAttribute = objXmlDoc.CreateAttribute("NavigateUrl");
            objXmlAttribute.Value = NavigateUrl;
            objXmlNode.Attributes.Append(objXmlAttribute);

            //在指定目标导航
            objXmlAttribute = objXmlDoc.CreateAttribute("Target");
            objXmlAttribute.Value = Target;
            objXmlNode.Attributes.Append(objXmlAttribute);

            //导航命令
            objXmlAttribute = objXmlDoc.CreateAttribute("CommandName");
            objXmlAttribute.Value = CommandName;
            objXmlNode.Attributes.Append(objXmlAttribute);

            // The file path is XmlLocalDirectory, a backslash, then ClientID + XmlDifferentUser +
            // "_Common.xml". For example, ClientID "tv1" and XmlDifferentUser "_u" give
            // tv1_u_Common.xml.
            objXmlDoc.Save(XmlLocalDirectory + "\\" + this.ClientID + XmlDifferentUser + "_Common.xml");
            return nIndex;
        }

        /// <summary>
        /// 输出树形列表数据表的XML 至文件。
        /// </summary>
        private int nSaveXmlOfMain(System.Data.DataTable tabDataSource)
        {
            int nIndex = 0;
            System.Xml.XmlDocument objXmlDoc = new XmlDocument();
            objXmlDoc.PreserveWhitespace = false;

            // Rows become TreeNode children of this root in table order; no nesting is built here.
            System.Xml.XmlElement objXmlTree = objXmlDoc.CreateElement("TreeTable");
            objXmlDoc.AppendChild(objXmlTree);
            /////树形展开层数
            System.Xml.XmlAttribute objXmlAttribute = objXmlDoc.CreateAttribute("ExpandLevel");
            // The expansion depth sits on the root element, not on each node.
            objXmlAttribute.Value = this.ExpandLevel.ToString();
            objXmlTree.Attributes.Append(objXmlAttribute);

            // Zero rows still produce a file holding only the root and its ExpandLevel attribute.
            for (int i = 0; i < tabDataSource.Rows.Count; i++)
            {
                System.Xml.XmlElement objXmlNode = objXmlDoc.CreateElement("TreeNode");
                objXmlTree.AppendChild(objXmlNode);
                //value 字段
                objXmlAttribute = objXmlDoc.CreateAttribute(DataValueField);
                // The attribute is named after the value column itself, so the XML attribute names
                // change with DataValueField and DataParentValueField.
                objXmlAttribute.Value = tabDataSource.Rows[i][DataValueField].ToString();
                objXmlNode.Attributes.Append(objXmlAttribute);
                //上级value值
                objXmlAttribute = objXmlDoc.CreateAttribute(DataParentValueField);
                // DBNull values become empty strings through ToString.
                objXmlAttribute.Value = tabDataSource.Rows[i][DataParentValueField].ToString();
                objXmlNode.Attributes.Append(objXmlAttribute);
                //text字段
                objXmlAttribute = objXmlDoc.CreateAttribute("TextFieldValue");
                // Unlike the value and parent attributes, the text always goes under the fixed
                // name TextFieldValue.
                objXmlAttribute.Value = tabDataSource.Rows[i][DataTextField].ToString();
                objXmlNode.Attributes.Append(objXmlAttribute);
                //节点字体颜色
                objXmlAttribute = objXmlDoc.CreateAttribute("ForeColor");
                // ForeColor is appended only when the colour field is set, exists as a column, and
                // holds a non-empty value in this row; otherwise the node has no ForeColor
                // attribute.
                if (this.sForeColorField != "" && true == tabDataSource.Columns.Contains(this.sForeColorField)
                    && tabDataSource.Rows[i][this.sForeColorField].ToString() != "")
                {
                    objXmlAttribute.Value = tabDataSource.Rows[i][this.sForeColorField].ToString();
                    objXmlNode.Attributes.Append(objXmlAttribute);
                }
                //导航参数
                string sParaNavigate = "";
                // Every NavigateParam name must be a column of the table, because the DataRow
                // indexer throws for an unknown column.
                for (int j = 0; NavigateParam != null && j < NavigateParam.Length; j++)
                {
                    sParaNavigate = sParaNavigate + "&" 
                                + NavigateParam[j] + "=" + tabDataSource.Rows[i][NavigateParam[j]].ToString();
                }
                // Each pair is prefixed with "&", so the leading one is trimmed. For example,
                // {"Id","Type"} with row values 5 and A builds "&Id=5&Type=A", which becomes
                // "Id=5&Type=A".
                sParaNavigate = sParaNavigate.TrimStart(new char[] { '&' });

                // Nodes with no navigation parameters get no ParaNavigate attribute.
                if (sParaNavigate != "")
                {
                    objXmlAttribute = objXmlDoc.CreateAttribute("ParaNavigate");
                    objXmlAttribute.Value = sParaNavigate;
                    objXmlNode.Attributes.Append(objXmlAttribute);
                }

                //路径内容
                objXmlAttribute = objXmlDoc.CreateAttribute(NextNodeFlag);
                // The attribute is appended only when NextNodeFlag is set and names an existing
                // column.
                if( NextNodeFlag !="" && true ==tabDataSource.Columns.Contains(NextNodeFlag))
                {
                    objXmlAttribute.Value = tabDataSource.Rows[i][NextNodeFlag].ToString();
                    objXmlNode.Attributes.Append(objXmlAttribute);
                }
            }
            // Same naming stem as the common file, ending in "_Main.xml".
            objXmlDoc.Save(XmlLocalDirectory + "\\" + this.ClientID + XmlDifferentUser + "_Main.xml");
            return nIndex;
        }
        #endregion

        #region 输出树形所用的脚本
        /// <summary>
        /// 输出树形所用的脚本。
        /// </summary>
        private string sGetOutUCTreeViewScript()
        {
            // The current time is appended as a query string, so each render produces a different
            // URL for the XML.
            string sXmlUrl = XmlDirectory + "/" + this.ClientID + XmlDifferentUser + ".xml?time=" + System.DateTime.Now.ToLongTimeString();
            // This prefix has no extension; it is the stem shared by the _Common.xml and _Main.xml
            // files.
            string sXmlLocalUrl = XmlDirectory + "/" + this.ClientID + XmlDifferentUser;
            string outString = "";
            outString += "<script language = 'javascript' type = 'text/javascript'>\n";
            outString +=  "\tfunction " + ClientID + "_StartTree(){\n"
                + "\t " + this.ClientID + " = new UCTreeView('" + ClientID + "', '" + UniqueID + "', '"
                        + ID + "', '', null,  '"+sXmlUrl+"','"+sXmlLocalUrl+"', '" + ImageDirectory + "', '" + DataValueField
                        + "', '" + DataParentValueField + "'," + ((int)SelectCheckedBoxType).ToString() + ",'" + ExpandType
                        + "', '" + System.Drawing.ColorTranslator.ToHtml(BackColor)
                        + "', '" + System.Drawing.ColorTranslator.ToHtml(HoverNodeBgColor)
                        + "', '" + System.Drawing.ColorTranslator.ToHtml(SelectedNodeBgColor)
                        + "', '" + StyleXslPath + "');\n";
            // The client object is registered right after it is constructed and before any nodes
            // are loaded.
            outString += "\taddUCTreeView(" + this.ClientID + ");\n";
            // Child nodes and values are loaded on start only when a value field is set and
            // DataSource holds at least one row; otherwise only the empty tree object is created.
            if (DataValueField != null && DataValueField != "" 
                && null != DataSource && ((System.Data.DataTable)DataSource).Rows.Count > 0)
            {
                outString += "\t" + ClientID + ".LoadChildNode('" + ClientID + "_htmltabrow', true );\n";
                outString += "\t" + ClientID + ".LoadValue();\n";
            }
            outString += "\t}\n";
            // The flag assignment is emitted after the function body but before the call on the
            // next line, so it is already set when the tree starts.
            if (this.SendXmlHttp)
            {
                outString += "\tbSendXmlHttp = true;\n";
            }
            // The start function runs as soon as the browser parses this script block.
            outString += "\t" + this.ClientID + "_StartTree();\n";
            outString += "</script>\n";
            return outString;
        }
        #endregion

        #region  后台接收数据
        /// <summary>
        /// 后台接收数据。
        /// </summary>
        public virtual bool LoadPostData(string postDataKey,System.Collections.Specialized.NameValueCollection postCollection)
        {
            // TextChanged fires when a posted tick or selection differs from the one shown.
            return this.nReceiveCommonValue(postCollection) > 0;
        }

        //数据已发送
        public virtual void RaisePostDataChangedEvent()
        {
            // ASP.NET calls this after LoadPostData has returned true for this control.
            OnTextChanged(EventArgs.Empty);
        }

        protected virtual void OnTextChanged(EventArgs e)
        {
            if (textChanged != null) 
            {
                textChanged(this, e);
            }
        }
        #endregion

        #region Render 重载

        /// <summary>
        /// 将控件内容呈现到指定的输出 writer 中。
        /// </summary>
        /// <param name="output"></param>
        protected override void Render(HtmlTextWriter output) 			
        {
            //本类调试信息输出区 开始
            if(ITraceDebugTree!=null)
                ITraceDebugTree.nWriteLog(2,"工具类", "UCTreeView.cs/UCTreeView, Render", "加载树开始时间：time="+System.DateTime.Now.ToString()+";毫秒:"+System.DateTime.Now.Millisecond.ToString());
            //本类调试信息输出区 结束


            //分配树形框大小
            System.Web.UI.WebControls.Unit cWidth=this.Width;
            // An empty Width means the table fills its container at "100%"; otherwise
            // Unit.ToString gives values such as "200px".
            string sWidth="100%";
            if (cWidth != System.Web.UI.WebControls.Unit.Empty)
                sWidth = cWidth.ToString();
            else
                sWidth = "100%";

            // Image and XSL resources are saved before any data is processed, so they exist even
            // when there is no data source.
            ToolUtils.SaveAllResource("UCTreeView","Image");
            ToolUtils.SaveResource("XmlFile","XmlFile","UCTreeView.xsl");
            // Several script keys point at the same JS resource; each key is registered
            // separately.
            ToolUtils.RegisterScritp(this.Page, "XmlHttp", output, "JSFile.JSCommon");
            ToolUtils.RegisterScritp(this.Page, "UCTreeViewScript", output, "JSFile.JSUCTreeView.JS");
            ToolUtils.RegisterScritp(this.Page, "UCTreeViewRowScript", output, "JSFile.JSUCTreeView.JS");
            ToolUtils.RegisterScritp(this.Page, "UCTreeViewNodeScript", output, "JSFile.JSUCTreeView.JS");
            ToolUtils.RegisterScritp(this.Page, "UCTreeViewCommonScript", output, "JSFile.JSUCTreeView.JS");
            ToolUtils.RegisterScritp(this.Page, "UCTreeViewOther", output, "JSFile.JSUCTreeView.JS");
            
            //若处理方式为直接后台方式
            if (null != objDataSourceCopy)
            {
                // Only "DataTable" and "String" type names are handled; any other type leaves
                // nResult at -1 and falls through to the missing-fields trace entry.
                Type objType = GetDataSourceType(objDataSourceCopy);//得到数据源类型
                int nResult = -1;
                switch (objType.Name)
                {
                    case "DataTable":
                        nResult = nExistMemberField((DataTable)objDataSourceCopy, this.DataValueField,
                            this.DataTextField, this.DataParentValueField);
                        break;
                    // A string source skips the field check and counts as valid, but only
                    // DataTable sources reach nSaveXml.
                    case "String":
                        nResult = 0;
                        break;
                }
                if (nResult == 0)
                {
                    if (objType.Name == "DataTable")
                    {//数据表
                        //本类调试信息输出区 开始
                        if(ITraceDebugTree!=null)
                            ITraceDebugTree.nWriteLog(2,"工具类", "UCTreeView.cs/UCTreeView, Render", "开始得到树形图片和下级图片时间：time="+System.DateTime.Now.ToString()+";毫秒:"+System.DateTime.Now.Millisecond.ToString());
                        //本类调试信息输出区 结束

                        TreeControl objTreeControl = new TreeControl();

                        // DataSource receives the processed table, while nSaveXml below is given
                        // objDataSourceCopy.
                        this.DataSource = objTreeControl.dtTreeListProcess((System.Data.DataTable)objDataSourceCopy, this.DataValueField,this.DataParentValueField,this.TopParentValue);
                        
                        //本类调试信息输出区 开始
                        if(ITraceDebugTree!=null)
                            ITraceDebugTree.nWriteLog(2,"工具类", "UCTreeView.cs/UCTreeView, Render", "结束得到树形图片和下级图片时间：time="+System.DateTime.Now.ToString()+";毫秒:"+System.DateTime.Now.Millisecond.ToString());
                        //本类调试信息输出区 结束
                    }
                    
                    //本类调试信息输出区 开始
                    if(ITraceDebugTree!=null)
                        ITraceDebugTree.nWriteLog(2,"工具类", "UCTreeView.cs/UCTreeView, Render", "开始保存数据表时间：time="+System.DateTime.Now.ToString()+";毫秒:"+System.DateTime.Now.Millisecond.ToString());
                    //本类调试信息输出区 结束
                    
                    switch(objType.Name)
                    {
                        // This switch has no String branch, so string sources write no XML files
                        // here.
                        case "DataTable":
                            nSaveXml((DataTable)objDataSourceCopy);
                            break;
                    }
                
                    //本类调试信息输出区 开始
                    if(ITraceDebugTree!=null)
                        ITraceDebugTree.nWriteLog(2,"工具类", "UCTreeView.cs/UCTreeView, Render", "结束保存数据表时间：time="+System.DateTime.Now.ToString()+";毫秒:"+System.DateTime.Now.Millisecond.ToString());
                    //本类调试信息输出区 结束
                }
                else
                {
                    //本类调试信息输出区 开始
                    if(ITraceDebugTree!=null)
                        ITraceDebugTree.nWriteLog(3,"工具库","UCTreeView.cs/UCTreeView, Render","数据源中没有同时存在DataValueField = "
                            +this.DataValueField+",DataTextField = "+this.DataTextField
                            +",DataParentValueField=" +this.DataParentValueField
                            +"  字段 ");
                    //本类调试信息输出区 结束
                }
            }
            else
            {//没有数据源
                //本类调试信息输出区 开始
                if(ITraceDebugTree!=null)
                    ITraceDebugTree.nWriteLog(3,"工具库","UCTreeView.cs/UCTreeView, Render","不存在数据源");
                //本类调试信息输出区 结束
            }
            
            // Renders a button that calls OutWriteInfo in the browser when ShowJSDebugInfo is
            // enabled.
            if(ShowJSDebugInfo)
                output.Write("<input value='显示调试信息' onclick = 'OutWriteInfo();' type = 'button'>");
 
            // The table uses the width computed above.
            output.Write("<Table cellpadding =0 cellspacing = 0  style = 'width:" + sWidth + "' >\n");
            // This hidden row is the anchor the script finds by ClientID + "_htmltabrow"; it
            // stores TopParentValue as both inputValue and value, at layer -1.
            output.Write(     "<tr id = '" + this.ClientID + "_htmltabrow' style = 'display:none' inputValue ='"
                + sEncodeAttribute(TopParentValue) + "' inputText = '' ParentValue = '' layer = '-1'" 
                    + " isExpanded = 'true' number = '0' checkedNumber = '0' imageType = '' value ='"
                        +sEncodeAttribute(TopParentValue)+"' uctv_ClientID = '"+this.ClientID
                            +"'><td valign = top>");

            ////写 NameValueCollection
            base.nOutputCommonValue(output);

            output.Write("</td></tr>");
            output.WriteLine("</Table>\n");

            // The script follows the table so the anchor row already exists when _StartTree runs.
            output.Write(sGetOutUCTreeViewScript());
     
            //本类调试信息输出区 开始
            if(ITraceDebugTree!=null)
                ITraceDebugTree.nWriteLog(2,"工具类", "UCTreeView.cs/UCTreeView, Render", "加载树结束时间：time="+System.DateTime.Now.ToString()+";毫秒:"+System.DateTime.Now.Millisecond.ToString());
            //本类调试信息输出区 结束
        }


        /// <summary>
        /// 得到树形控件的输出内容。
        /// 
        /// </summary>
        /// <returns></returns>
        public string sGetOutputString()
        {
            //分配树形框大小
            System.Web.UI.WebControls.Unit cWidth=this.Width;
            // Same width rule as Render: empty Width becomes "100%".
            string sWidth="100%";
            if (cWidth != System.Web.UI.WebControls.Unit.Empty)
                sWidth = cWidth.ToString();
            else
                sWidth = "100%";
            
            // Builds the same anchor markup as Render, but does not save XML files or register
            // scripts, and returns a string instead of writing to a writer.
            string outString="";
            outString += "<Table cellpadding =0 cellspacing = 0  style = 'width:" + sWidth + "' >\n";
            outString += "<tr id = '" + this.ClientID + "_htmltabrow' style = 'display:none' inputValue ='"
                    + sEncodeAttribute(TopParentValue) + "' inputText = '' ParentValue = '' layer = '-1'"
                    + " isExpanded = 'true' number = '0' checkedNumber = '0' imageType = '' value ='"
                        + sEncodeAttribute(TopParentValue) + "' uctv_ClientID = '" + this.ClientID
                            + "'><td valign = top>";
            // The checked values go in a hidden input named with UniqueID, the key under which
            // they are posted back.
            outString += "<input id ='"+this.ClientID+"' type = hidden name ='"+this.UniqueID
                +"' value ='"+sEncodeAttribute(TransformArray(CheckedValues))+"'>";
            // The selected value uses the UniqueID + "_SelectedValue" name, encoded for the
            // single-quoted attribute.
            outString += "<input id ='"+this.ClientID+"_SelectedValue' type = hidden name ='"+this.UniqueID
                +"_SelectedValue' value ='"+sEncodeAttribute(SelectItemValue)+"'>";
            // The selected navigation URL starts empty.
            outString += "<input id ='"+this.ClientID+"_SelectedNavigateUrl' type = hidden name ='"+this.UniqueID
                +"_SelectedNavigateUrl' value =''>";
  
            outString += "</td></tr>";
            outString += "</Table>\n";

            // The startup script is appended after the markup, as in Render.
            outString += sGetOutUCTreeViewScript();        
            
            return outString;
        }

        /// <summary>
        /// 对写入单引号属性的值进行编码。
        /// </summary>
        private static string sEncodeAttribute(object oValue)
        {
            // Convert.ToString turns a null object into an empty string, so null input comes out
            // as "".
            string sValue = Convert.ToString(oValue);
            // For example, "it's a&b" comes out as "it&#39;s a&amp;b".
            if (sValue == null)
                return "";
            // HtmlAttributeEncode leaves single quotes as they are, so they are replaced with
            // &#39; here; the markup this feeds quotes its attributes with ', and a raw quote in a
            // value would end the attribute early.
            return HttpUtility.HtmlAttributeEncode(sValue).Replace("'", "&#39;");
        }
        #endregion
    }
}
