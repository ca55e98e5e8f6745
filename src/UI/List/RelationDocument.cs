/*
 * Builds a web control for attaching documents to a record. It shows an upload row with a file
 * box, a manual-link box and two image buttons, a DataGrid of attached documents, and a hidden row
 * that carries script and the selected IDs. The document list is a DataTable kept in ViewState.
 * SetRelationDocList adds a TempID key and a status column, uploads add rows with status 2,
 * deleting a saved row marks it 3, and GetRelationDocList returns only rows with status 1 or 2.
 * Folder settings come from FilePostTemplate.xml under the RootLocalPath app setting;
 * nSetFilePostTemplate writes it and the sGet...Path helpers read it.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.IO;
using System.Configuration;

namespace WebCtrl.UI.List
{
	/// <summary>
	///RelationDocument 的摘要说明。
	/// </summary>
	[DefaultProperty("Text")]
	[ValidationProperty("Text")]
	[System.Web.UI.ToolboxData("<{0}:RelationDocument runat=server></{0}:RelationDocument>")]
	[Designer(typeof(WebCtrl.UI.List.RelationDocumentDesigner))]
	public class RelationDocument : WebControl
	{
		#region 私有变量
		/// <summary>
		/// Outer table that holds three rows: the upload controls, the document grid and the hidden
		/// message row.
		/// </summary>
		private HtmlTable tblFrame;
		/// <summary>
		/// Its Visible flag is the storage behind the ShowControl property.
		/// </summary>
		private HtmlTableRow trControl;								//装载上传文件控件的行
		private HtmlInputFile fileFilePost;							//文件上传控件
		private ImageButton ibtFilePost;							//上传按钮
		private ImageButton ibtDelete;								//删除按钮
		private Label lblCommandName;								//执行命令的标签
		private Label lblOsName;									//操作系统的标签
		private Label lblHand;										//手动输入地址的标签
		private System.Web.UI.WebControls.DataGrid dgdRelationDocument;						//关系文档展示列表
		private HtmlInputText txtHand;								//手动输入的地址框
		private CheckBox ckbHand;									//手动输入地址的复选框
		/// <summary>
		/// Hidden box that client script fills with the TempID values of the ticked rows, comma
		/// separated. ibtDelete_Click splits it, so an entry such as ",3,5," yields the IDs 3 and
		/// 5.
		/// </summary>
		private HtmlInputText txtSelectIDs;							//被选中项ID的集合
		#endregion

		#region 私有属性
		/// <summary>
		/// Working copy of the document list, carrying the TempID and status columns, kept across
		/// postbacks in ViewState.
		/// </summary>
		protected DataTable RelationDocList
		{
			get
			{
				if(ViewState["RelationDocList"] != null)
				{
					// Returns the same instance that ViewState holds, so rows added or removed
					// through this getter change the stored table without assigning the property
					// again.
					return (DataTable)ViewState["RelationDocList"];
				}
				return null;
			}
			set
			{
				ViewState["RelationDocList"] = value;
			}
		}
		#endregion

		#region 公共属性
		/// <summary>
		/// 列表选择样式设置
		/// </summary>
		[Category("New"),
		Description("列表选择样式"),
		DefaultValue(""),
		Bindable(true)]
		public string ListSelectedItemStyleCssClass
		{
			get
			{
				return dgdRelationDocument.SelectedItemStyle.CssClass;
			}
			set
			{
				dgdRelationDocument.SelectedItemStyle.CssClass = value;
			}
		}

		/// <summary>
		/// 列表交替项样式设置
		/// </summary>
		[Category("New"),
		Description("交替项样式"),
		DefaultValue(""),
		Bindable(true)]
		public string ListAlternatingItemStyleCssClass
		{
			get
			{
				return dgdRelationDocument.AlternatingItemStyle.CssClass;
			}
			set
			{
				dgdRelationDocument.AlternatingItemStyle.CssClass = value;
			}
		}

		/// <summary>
		/// 列表头样式设置
		/// </summary>
		[Category("New"),
		Description("列表头样式"),
		DefaultValue(""),
		Bindable(true)]
		public string ListHeaderStyleCssClass
		{
			get
			{
				return dgdRelationDocument.HeaderStyle.CssClass;
			}
			set
			{
				dgdRelationDocument.HeaderStyle.CssClass = value;
			}
		}

		/// <summary>
		/// 状态列的列名
		/// </summary>
		[Category("New"),
		Description("设置状态列名"),
		DefaultValue("NowStatus"),
		Bindable(true)]
		public string StatusColumnName
		{
			// Name of the status column. It is used in every Select filter, in bCheckTable and in
			// dtCreateNullTable, so it must be fixed before any table is built.
			get
			{
				if(ViewState["objStatusColumnName"] != null)
				{
					return (string)ViewState["objStatusColumnName"];
				}
				return "NowStatus";
			}
			set
			{
				// The setter writes only while nothing is stored or the stored value is still
				// "NowStatus". After one custom name is set, later assignments are ignored.
				if(ViewState["objStatusColumnName"] == null || (string)ViewState["objStatusColumnName"] == "NowStatus")
					ViewState["objStatusColumnName"] = value;
			}
		}

		/// <summary>
		/// 设置关系文档列表
		/// </summary>
		[Category("New"),
		Description("设置关系文档列表,表结构详细说明:文档id,RelationID,Int64；类型,RelationType,Int32；创建日期,CreateDate,DateTime；创建人,Creator,String；文档名称,DocumentName,String；文档所在路径,DocumentPath,String"),
		DefaultValue(null),
		Bindable(true)]
		public DataTable SetRelationDocList
		{
			set
			{
				// Stores a copy with TempID numbered 1..n and any missing or blank status set to
				// 1, so rows supplied by the host count as existing documents.
				RelationDocList = dtChangeRelationDocList(value,false,-1);
			}
		}

		/// <summary>
		/// 获取关系文档列表
		/// </summary>
		[Category("New"),
		Description("获取关系文档列表,表结构详细说明:文档id,RelationID,Int64；类型,RelationType,Int32；创建日期,CreateDate,DateTime；创建人,Creator,String；文档名称,DocumentName,String；文档所在路径,DocumentPath,String"),
		DefaultValue(null),
		Bindable(true)]
		public DataTable GetRelationDocList
		{
			get
			{
				// Status 4 filters to status 1 or 2, which leaves out rows marked deleted (3), and
				// drops the TempID column so the host gets back its own column layout.
				return dtChangeRelationDocList(RelationDocList,true,4);
			}
		}

		/// <summary>
		/// 是否显示操作按钮
		/// </summary>
		[Category("New"),
		Description("是否显示操作"),
		DefaultValue(true),
		Bindable(true)]
		public bool ShowControl
		{
			get
			{
				return trControl.Visible;
			}
			set
			{
				trControl.Visible = value;
			}
		}

		/// <summary>
		/// 选择用户的标志方法
		/// 哪个类型关系文档需要回复状态消息，应该配上相应参数
		/// </summary>
		[Category("New"),
		Description("选择用户的标志"),
		DefaultValue(""),
		Bindable(true)]
		public string SelectPersonFlag
		{
			// This value is written into the Creator column of each new row added by an upload or
			// a manual link.
			get
			{
				if(ViewState["SelectPersonFlag"] != null)
				{
					return (string)ViewState["SelectPersonFlag"];
				}
				return null;
			}
			set
			{
				ViewState["SelectPersonFlag"] = value;
			}
		}

		/// <summary>
		/// 设置执行命令名称
		/// </summary>
		[Category("New"),
		Description("脚本操作命令"),
		DefaultValue(""),
		Bindable(true)]
		public string ControlCommandName
		{
			get
			{
				if(ViewState["ControlCommandName"] != null)
				{
					return (string)ViewState["ControlCommandName"];
				}
				return null;
			}
			set
			{
				ViewState["ControlCommandName"] = value;
			}
		}

		/// <summary>
		/// 设置关系文档类型
		/// </summary>
		[Category("New"),
		Description("文档类型"),
		DefaultValue(0),
		Bindable(true)]
		public int RelationType
		{
			// Chooses the add element in FilePostTemplate.xml whose folder receives uploads, and
			// is stored as the RelationType of each new row.
			get
			{
				if(ViewState["RelationType"] != null)
				{
					return (int)ViewState["RelationType"];
				}
				return 0;
			}
			set
			{
				ViewState["RelationType"] = value;
			}
		}
		#endregion

		#region 公共方法
		/// <summary>
		/// 完成执行命令之前删除待删项目
		/// 返回：执行结果
		/// </summary>
		public virtual int nDeleteFile()
		{
			//如果没有关系文档，直接返回
			if(RelationDocList == null || RelationDocList.Rows.Count < 1)
				return 0;
			// Status 3 rows are saved documents that the user deleted in the grid; they stay
			// hidden until this call removes them for good.
			DataRow[] dtrSource = RelationDocList.Select(StatusColumnName + " = 3");
			if(dtrSource.Length < 1)
				return 0;
			// Removing rows is safe inside this loop because Select returned a separate array, not
			// a live view of the table.
			for(int i = 0;i < dtrSource.Length;i ++)
			{
				// A manual link stores the same URL as both name and path and has no file on disk,
				// so only the row is dropped.
				if(dtrSource[i]["DocumentName"].ToString() == dtrSource[i]["DocumentPath"].ToString() && dtrSource[i]["DocumentPath"].ToString().IndexOf("://") > - 1)
				{
					RelationDocList.Rows.Remove(dtrSource[i]);
				}
				else
				{
					//获取本地根路径
					string sFactPathRoot = sGetFactPathRoot();
					//获取保存文件夹路径
					string sSaveFilePath = sGetSaveFilePath(sFactPathRoot);
					//构建文件路径
					string sDocumentPath = sSaveFilePath + dtrSource[i]["DocumentPath"].ToString();
					//Unicode解码
					sDocumentPath = this.Page.Server.UrlDecode(sDocumentPath);
					if(File.Exists(sDocumentPath))
					{
						File.Delete(sDocumentPath);
					}
					RelationDocList.Rows.Remove(dtrSource[i]);
				}
			}
			// Returns 0 whether or not anything was deleted.
			return 0;
		}

		/// <summary>
		/// 获取某种状态的关系文档列表
		/// </summary>
		/// <param name="nStatus">文档状态</param>
		/// <returns>获取到的列表</returns>
		public virtual DataTable dtGetRelationDocumentByStatus(int nStatus)
		{
			// Same filter as GetRelationDocList but for one chosen status: 0 and any value outside
			// 1 to 4 return every row, and 4 returns status 1 or 2.
			return dtChangeRelationDocList(RelationDocList,true,nStatus);
		}

		/// <summary>
		/// 保存附件信息
		/// </summary>
		/// <param name="dtTemplateList">保存的表，key必须为数字且走下来必须是连续的</param>
		/// <param name="sRootLocalPath" platform="C#">本地根路径</param>
		/// <param name="sRootPath" platform="C#">服务器端根路径</param>
		/// <param name="nTimeType">时间文件夹的类型</param>
		/// <param name="bAdd">是否为追加数据，False为全部清除原数据重新重入，True为加入新纪录；key重复的对应项将被更改</param>
		/// <returns>执行结果</returns>
		public virtual int nSetFilePostTemplate(DataTable dtTemplateList,string sRootLocalPath,string sRootPath,int nTimeType,bool bAdd)
		{
			//获取保存文件的目录
			string sFilePostTemplatePath = sGetFactPathRoot();
			// This is the same file that sGetSaveFilePath, sGetVisualFilePath, sGetRelationPath
			// and sGetTimePath read, so anything written here changes where later uploads go.
			sFilePostTemplatePath += @"PublicPage\XmlFile\FilePostTemplate.xml";
			//feild
			string feildRelationType = "RelationType";
			// dtTemplateList must have RelationType, key, value and Description columns, read by
			// name in both branches below.
			string feildkey = "key";
			string feildvalue = "value";
			string feildDescription = "Description";
			string feildRootLocalPath = sRootLocalPath;
			string feildRootPath = sRootPath;
			// An nTimeType outside 1 to 4 keeps this default, so the file gets TimeType "Year".
			string feildTimeType = "Year";
			//时间文件夹类型，配置
			switch(nTimeType)
			{
				case 1:
					feildTimeType = "Year";
					break;
				case 2:
					feildTimeType = "Month";
					break;
				case 3:
					feildTimeType = "Day";
					break;
				case 4:
					feildTimeType = "Quarter";
					break;
			}
			// A full rewrite happens when bAdd is false or the file does not exist yet; otherwise
			// the existing file is merged.
			if(! bAdd || ! File.Exists(sFilePostTemplatePath))
			{
				//先删除原文件，再重建
				if(File.Exists(sFilePostTemplatePath))
				{
					File.Delete(sFilePostTemplatePath);
				}
				//创建新文件
				XmlTextWriter writer = new XmlTextWriter(sFilePostTemplatePath,null);
				writer.Formatting = Formatting.Indented;
				//开始
				writer.WriteStartDocument();
				writer.WriteComment("文档模版信息，TimeType:时间类型，分别为Day，Month，Quarter,Year");
				writer.WriteStartElement("RelDocTemplateInfo");
				writer.WriteAttributeString("RootLocalPath",feildRootLocalPath);
				writer.WriteAttributeString("RootPath",feildRootPath);
				writer.WriteAttributeString("TimeType",feildTimeType);
				writer.WriteComment("各种项目文档保存路径");
				writer.WriteStartElement("FactPath");
				for(int i = 0;i < dtTemplateList.Rows.Count;i ++)
				{
					// Each add element is preceded by an XML comment holding that row's
					// Description.
					writer.WriteComment(dtTemplateList.Rows[i][feildDescription].ToString());
					writer.WriteStartElement("add");
					writer.WriteAttributeString("RelationType",dtTemplateList.Rows[i][feildRelationType].ToString());
					writer.WriteAttributeString("key",dtTemplateList.Rows[i][feildkey].ToString());
					writer.WriteAttributeString("value",dtTemplateList.Rows[i][feildvalue].ToString());
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Flush();
				//保存并关闭
				writer.Close();
			}
			else
			{
				//读取原文件
				XmlDocument xmlDoc = new XmlDocument();
				// With the resolver set to null, the load does not fetch external DTDs or
				// entities.
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(sFilePostTemplatePath);
				XmlElement root = xmlDoc.DocumentElement;
				XmlNode RdtiNode = root.SelectSingleNode("//RelDocTemplateInfo");
				//赋值属性
				RdtiNode.Attributes["TimeType"].Value = feildTimeType;
				if(feildRootLocalPath != null && feildRootLocalPath.Trim() != "")
				{
					RdtiNode.Attributes["RootLocalPath"].Value = feildRootLocalPath;
				}
				if(feildRootPath != null && feildRootPath.Trim() != "")
				{
					RdtiNode.Attributes["RootPath"].Value = feildRootPath;
				}
				for(int i = 0 ;i < dtTemplateList.Rows.Count;i ++)
				{
					//先确定key值是否已经存在，在重建该项，不存在则添加
					XmlNode addNode = root.SelectSingleNode("//RelDocTemplateInfo/FactPath/add[@RelationType = '" + dtTemplateList.Rows[i][feildRelationType].ToString() + "']");
					if(addNode == null)
					{
						//添加新数据
						XmlNode newFactPathNode = root.SelectSingleNode("//RelDocTemplateInfo/FactPath");
						XmlComment Description = xmlDoc.CreateComment(dtTemplateList.Rows[i][feildDescription].ToString());
						newFactPathNode.AppendChild(Description);
						XmlElement newElem = xmlDoc.CreateElement("add");
						newElem.SetAttribute("RelationType",dtTemplateList.Rows[i][feildRelationType].ToString());
						newElem.SetAttribute("key",dtTemplateList.Rows[i][feildkey].ToString());
						newElem.SetAttribute("value",dtTemplateList.Rows[i][feildvalue].ToString());
						newFactPathNode.AppendChild(newElem);
					}
					else
					{
						//修改旧数据
						addNode.Attributes["RelationType"].Value = dtTemplateList.Rows[i][feildRelationType].ToString();
						addNode.Attributes["key"].Value = dtTemplateList.Rows[i][feildkey].ToString();
						addNode.Attributes["value"].Value = dtTemplateList.Rows[i][feildvalue].ToString();
					}
				}
				//保存并关闭
				xmlDoc.Save(sFilePostTemplatePath);
			}
			return 0;
		}
		#endregion

		#region 重写方法
		/// <summary>
		/// The child controls are created and their click handlers attached during Init, so they
		/// exist before postback data and events are processed and keep their ViewState. Every
		/// child ID is derived from this control's ID.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			tblFrame = new HtmlTable();
			tblFrame.Width = "100%";
			tblFrame.Attributes.Add("border","0");

			//创建上传控件行
			trControl = new HtmlTableRow();
			// trControl gets a fixed ID; other children get IDs built the same way, which the
			// Render scripts and ItemDataBound rely on to find them.
			trControl.ID = this.ID + "_trControl";
			//控件列表
			HtmlTable tblfileFilePostList = new HtmlTable();
			tblfileFilePostList.Width = "100%";
			tblfileFilePostList.Height = "100%";
			HtmlTableRow tr = new HtmlTableRow();
			//添加控制上传控件
			HtmlTableCell td = new HtmlTableCell();
			td.Width = "50%";
			td.Align = "Left";
			fileFilePost = new HtmlInputFile();
			fileFilePost.ID = this.ID + "_fileFilePost";
			fileFilePost.Style.Add("width","100%");
			td.Controls.Add(fileFilePost);
			txtHand = new HtmlInputText();
			txtHand.ID = this.ID + "_txtHand";
			// The text box starts hidden. Render and the checkbox's client script switch between
			// it and the file box.
			txtHand.Style.Add("display","none");
			txtHand.Style.Add("width","100%");
			td.Controls.Add(txtHand);
			tr.Cells.Add(td);
			//添加手动输入复选框
			td = new HtmlTableCell();
			td.Width = "8%";
			td.Align = "Right";
			ckbHand = new CheckBox();
			ckbHand.ID = this.ID + "_ckbHand";
			td.Controls.Add(ckbHand);
			tr.Cells.Add(td);
			//添加复选框描述
			td = new HtmlTableCell();
			td.Width = "17%";
			td.Align = "Left";
			lblHand = new Label();
			lblHand.ID = this.ID + "_lblHand";
			lblHand.Text = "手动填写链接地址";
			td.Controls.Add(lblHand);
			tr.Cells.Add(td);
			//添加上传按钮
			td = new HtmlTableCell();
			td.Width = "5%";
			td.Align = "Center";
			ibtFilePost = new ImageButton();
			ibtFilePost.ID = this.ID + "_ibtFilePost";
			ibtFilePost.Style.Add("height","22px");
			ibtFilePost.Style.Add("width","62px");
			ibtFilePost.Click += new ImageClickEventHandler(ibtFilePost_Click);
			td.Controls.Add(ibtFilePost);
			tr.Cells.Add(td);
			//添加删除按钮
			td = new HtmlTableCell();
			td.Width = "20%";
			td.Align = "Left";
			ibtDelete = new ImageButton();
			ibtDelete.ID = this.ID + "_ibtDelete";
			ibtDelete.Style.Add("height","22px");
			ibtDelete.Style.Add("width","62px");
			ibtDelete.Click += new ImageClickEventHandler(ibtDelete_Click);
			td.Controls.Add(ibtDelete);
			tr.Cells.Add(td);
			tblfileFilePostList.Rows.Add(tr);
			//添加控件列表
			td = new HtmlTableCell();
			td.Width = "100%";
			td.Controls.Add(tblfileFilePostList);
			trControl.Cells.Add(td);
			//创建文档列表行
			HtmlTableRow trRelationDocList = new HtmlTableRow();
			td = new HtmlTableCell();
			td.Width = "100%";
			dgdRelationDocument = new System.Web.UI.WebControls.DataGrid();
			dgdRelationDocument.ID = this.ID + "_dgdRelationDocument";
			dgdRelationDocument.AutoGenerateColumns = false;
			dgdRelationDocument.Width = Unit.Parse("100%");
			dgdRelationDocument.BorderStyle = BorderStyle.Solid;
			dgdRelationDocument.BorderColor = Color.White;
			this.BorderWidth = Unit.Parse("1px");
			//添加列
			//首先添加选择框
			TemplateColumn tcl = new TemplateColumn();
			tcl.HeaderStyle.Width = Unit.Parse("20%");
			tcl.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
			tcl.ItemStyle.HorizontalAlign=HorizontalAlign.Center;
			dgdRelationDocument.Columns.Add(tcl);
			//添加文档名称
			BoundColumn bcl = new BoundColumn();
			bcl.DataField = "DocumentName";
			bcl.HeaderText = "名称";
			bcl.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
			bcl.HeaderStyle.Width = Unit.Parse("40%");
			dgdRelationDocument.Columns.Add(bcl);
			//添加创建人
			bcl = new BoundColumn();
			bcl.DataField = "Creator";
			bcl.HeaderText = "创建人";
			bcl.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
			bcl.HeaderStyle.Width = Unit.Parse("20%");
			dgdRelationDocument.Columns.Add(bcl);
			//添加创建日期
			bcl = new BoundColumn();
			bcl.DataField = "CreateDate";
			bcl.HeaderText = "创建时间";
			bcl.HeaderStyle.HorizontalAlign = HorizontalAlign.Center;
			bcl.HeaderStyle.Width = Unit.Parse("20%");
			dgdRelationDocument.Columns.Add(bcl);
			//添加编号
			bcl = new BoundColumn();
			// Hidden, but its text becomes the checkbox value that client script copies into
			// txtSelectIDs.
			bcl.DataField = "TempID";
			bcl.HeaderText = "编号";
			bcl.Visible = false;
			dgdRelationDocument.Columns.Add(bcl);
			//添加路径
			bcl = new BoundColumn();
			// Hidden, but read in ItemDataBound to build each name's link.
			bcl.DataField = "DocumentPath";
			bcl.HeaderText = "链接地址";
			bcl.Visible = false;
			dgdRelationDocument.Columns.Add(bcl);
			dgdRelationDocument.ItemDataBound += new DataGridItemEventHandler(dgdRelationDocument_ItemDataBound);
			td.Controls.Add(dgdRelationDocument);
			trRelationDocList.Cells.Add(td);
			//添加通讯信息行
			HtmlTableRow trMessage = new HtmlTableRow();
			td = new HtmlTableCell();
			//生成执行命令的页面标签
			lblCommandName = new Label();
			lblCommandName.ID = this.ID + "_lblCommandName";
			lblCommandName.Text = "";
			// Hidden because it only carries script text set by the button handlers.
			lblCommandName.Style.Add("display","none");
			td.Controls.Add(lblCommandName);
			trMessage.Cells.Add(td);
			//生成被选中项ID集合框
			td = new HtmlTableCell();
			txtSelectIDs = new HtmlInputText();
			txtSelectIDs.ID = this.ID + "_txtSelectIDs";
			txtSelectIDs.Value = "";
			txtSelectIDs.Style.Add("display","none");
			td.Controls.Add(txtSelectIDs);
			trMessage.Cells.Add(td);
			//生成操作系统标签
			td = new HtmlTableCell();
			lblOsName = new Label();
			lblOsName.ID=this.ID + "_lblOsName";
			lblOsName.Style.Add("display","none");
			td.Controls.Add(lblOsName);
			trMessage.Cells.Add(td);
			//添加行
			tblFrame.Rows.Add(trControl);
			tblFrame.Rows.Add(trRelationDocList);
			tblFrame.Rows.Add(trMessage);
			this.Controls.Add(tblFrame);
			//去掉边框
			BorderWidth = 0;
			base.OnInit(e);
		}

		/// <summary>
		/// Runs on every request. It applies default grid colours only where no CSS class was set,
		/// points the buttons at images, binds the grid from RelationDocList and wires the
		/// client-side onclick handlers.
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			// A Label writes its Text without encoding, so this script reaches the page and runs
			// with the checkbox and label client IDs.
			lblOsName.Text = "<script language='javascript'>fSetckbHand('" + ckbHand.ClientID + "','" + lblHand.ClientID + "')</script>";
			//是否自定义了列表样式
			if(ListSelectedItemStyleCssClass.Trim() == "")
			{
				//生成系统样式
				dgdRelationDocument.SelectedItemStyle.BackColor = Color.FromName("#c6ff00");
			}
			else
			{
				//生成自定义样式
				dgdRelationDocument.SelectedItemStyle.CssClass = ListSelectedItemStyleCssClass;
			}
			//交替样式
			if(ListAlternatingItemStyleCssClass.Trim() == "")
			{
				//生成系统样式
				dgdRelationDocument.AlternatingItemStyle.BackColor = Color.FromName("#EEEEEE");
			}
			else
			{
				//生成自定义样式
				dgdRelationDocument.AlternatingItemStyle.CssClass = ListAlternatingItemStyleCssClass;
			}
			//列表头样式
			if(ListHeaderStyleCssClass.Trim() == "")
			{
				//生成系统样式
				dgdRelationDocument.HeaderStyle.BackColor = Color.FromName("#BED8FD");
			}
			else
			{
				//生成自定义样式
				dgdRelationDocument.HeaderStyle.CssClass = ListHeaderStyleCssClass;
			}
			//保存资源文件
			ToolUtils.SaveResource("Image",@"Images.RelationDocument","delete.gif");
			ToolUtils.SaveResource("Image",@"Images.RelationDocument","PutIn.gif");
			//在按钮上填加事件
			string strRootPath = sGetRootPath() + "Images" + "/" + "WebCtrl" + "/";
			ibtFilePost.ImageUrl = strRootPath + "PutIn.gif";
			ibtDelete.ImageUrl = strRootPath + "delete.gif";
			//保存配置文件
			ToolUtils.SaveResource("XmlFile","XmlFile","FilePostTemplate.xml");
			//注册脚本
			ToolUtils.RegisterScritp(this.Page, "jsRelationDoc", writer, "JSFile.JSList");
			//绑定列表
			vBindRelationDoc(RelationDocList);
			// Shows the file box or the text box to match the checkbox state posted back, so the
			// visible input survives a postback.
			if(ckbHand.Checked)
			{
				fileFilePost.Style.Add("display","none");
				txtHand.Style.Add("display","block");
			}
			else
			{
				txtHand.Style.Add("display","none");
				fileFilePost.Style.Add("display","block");
			}
			//是否显示
			if(! ShowControl)
			{
				trControl.Visible = false;
			}
			else
			{
				trControl.Visible = true;
			}
			//关联复选框的脚本
			ckbHand.Attributes.Add("onclick","fChangeEnterModel(" + ckbHand.ClientID + "," + fileFilePost.ClientID + "," + txtHand.ClientID + ")");
			// Prefix shared by the row checkboxes that ItemDataBound creates; the delete script
			// receives it to find them.
			string strCheckboxID = this.ID + "_ckbItem";
			//为删除按钮关联事件
			ibtDelete.Attributes.Add("onclick","return bCheckIsSelect('" + strCheckboxID + "');");
			//为上传按钮添加事件
			ibtFilePost.Attributes.Add("onclick","return bCheckSubmitString(" + ckbHand.ClientID + "," + fileFilePost.ClientID + "," + txtHand.ClientID + ")");

			// Renders the child table built in OnInit.
			base.Render(writer);
		}
		#endregion

		#region 私有方法
		/// <summary>
		/// 绑定列表
		/// 普通列表只有前六项有效：文档id,RelationID,Int64；类型,RelationType,Int32；创建日期,CreateDate,DateTime；创建人,Creator,String；文档名称,DocumentName,String；文档所在路径,DocumentPath,String
		/// </summary>
		/// <param name="dtRelationDoc">普通列表</param>
		protected virtual void vBindRelationDoc(DataTable dtRelationDoc)
		{
			// A null table or one that fails bCheckTable is replaced by an empty table with the
			// right columns, so the grid still shows its header.
			if(dtRelationDoc == null || ! bCheckTable(dtRelationDoc))
			{
				//创建列表结构
				dtRelationDoc = dtCreateNullTable();
			}
			//去掉删除过的列表项
			DataRow[] dtrSource = dtRelationDoc.Select(StatusColumnName + " <> 3");
			DataTable dtNow = dtRelationDoc.Clone();
			for(int i = 0;i < dtrSource.Length;i ++)
			{
				dtNow.ImportRow(dtrSource[i]);
			}
			//绑定列表
			dgdRelationDocument.DataSource = dtNow;
			dgdRelationDocument.DataBind();
		}

		/// <summary>
		/// 保存信息到列表
		/// </summary>
		/// <param name="nRelationType">关系文档类型</param>
		/// <param name="strCreator">创建人</param>
		/// <param name="strDocName">文档名称</param>
		/// <param name="strDocPath">文档路径</param>
		/// <returns>是否成功</returns>
		protected virtual int nSaveToDataTableOfRelDocDetail(int nRelationType,string strCreator,string strDocName,string strDocPath)
		{
			// When no list has been set yet, a new empty table is created so an upload can be the
			// first row.
			if(RelationDocList == null)
			{
				RelationDocList = dtCreateNullTable();
			}
			//检查列表
			if(! bCheckTable(RelationDocList))
			{
				// Returns -1 when the table lacks a required column or type; ibtFilePost_Click
				// then skips rebinding.
				return -1;
			}
			//创建新行
			DataRow dtrNew = RelationDocList.NewRow();
			//填充数据
			dtrNew["RelationType"] = nRelationType;
			dtrNew["Creator"] = strCreator;
			dtrNew["DocumentName"] = strDocName;
			dtrNew["DocumentPath"] = strDocPath;
			dtrNew["CreateDate"] = System.DateTime.Now;
			// Status 2 marks a document added in this session. GetRelationDocList still returns
			// it, and a delete removes it outright instead of marking it 3.
			dtrNew[StatusColumnName] = 2;
			//添加行
			RelationDocList.Rows.Add(dtrNew);
			return 0;
		}

		/// <summary>
		/// 获取根路径
		/// </summary>
		/// <returns>根路径</returns>
		protected virtual string sGetRootPath()
		{
			// Reads the RootPath app setting and ensures a trailing "/" so file names can be
			// appended directly.
			string sRootPath = ConfigurationSettings.AppSettings["RootPath"];
			//确保末尾有"/"
			if(! sRootPath.EndsWith("/"))
			{
				sRootPath += "/";
			}
			return sRootPath;
		}

		/// <summary>
		/// 获取本机根路径
		/// </summary>
		/// <returns>根路径字符串</returns>
		protected virtual string sGetFactPathRoot()
		{
			// The RootLocalPath app setting locates the folder under which
			// PublicPage\XmlFile\FilePostTemplate.xml is read and written.
			string sFactPathRoot = ConfigurationSettings.AppSettings["RootLocalPath"];
			//确保末尾有"\"
			if(! sFactPathRoot.EndsWith(@"\"))
			{
				sFactPathRoot += @"\";
			}
			return sFactPathRoot;
		}

		/// <summary>
		/// 获取本地配置中为视图定位目录的路径
		/// 这个路径是实际文件所在路径
		/// </summary>
		/// <param name="sFactPathRoot">现有的本地根路径</param>
		/// <returns>这个路径后文件保存的实际路径</returns>
		protected virtual string sGetVisualFilePath(string sFactPathRoot)
		{
			// Reads the RootPath attribute from the template file. ItemDataBound prefixes it to
			// stored relative paths to build browser links.
			string sSavedPath = "";
			//读取xml文档
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.PreserveWhitespace = false;
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(sFactPathRoot + @"PublicPage\XmlFile\FilePostTemplate.xml");

			XmlElement root = xmlDoc.DocumentElement;
			XmlNode RdtiNode = root.SelectSingleNode("//RelDocTemplateInfo");
			//取出视图路径
			sSavedPath = RdtiNode.Attributes["RootPath"].Value;
			//加斜杠
			if(! sSavedPath.EndsWith("/"))
			{
				sSavedPath += "/";
			}
			return sSavedPath;
		}

		/// <summary>
		/// 获取本地配置中的保存文件的路径
		/// 这个路径是实际文件所在路径
		/// </summary>
		/// <param name="sFactPathRoot">现有的本地根路径</param>
		/// <returns>这个路径后文件保存的实际路径</returns>
		protected virtual string sGetSaveFilePath(string sFactPathRoot)
		{
			//本目录
			string sSavedPath = "";
			//读取xml文档
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.PreserveWhitespace = false;
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(sFactPathRoot + @"PublicPage\XmlFile\FilePostTemplate.xml");

			XmlElement root = xmlDoc.DocumentElement;
			XmlNode RdtiNode = root.SelectSingleNode("//RelDocTemplateInfo");
			//取出文件夹路径
			sSavedPath = RdtiNode.Attributes["RootLocalPath"].Value;
			//加斜杠
			if(! sSavedPath.EndsWith(@"\"))
			{
				sSavedPath +=@"\";
			}
			return sSavedPath;
		}

		/// <summary>
		/// 获取本地配置为关系文档模版设计的事项目录
		/// </summary>
		/// <param name="sFactPathRoot">现有的视图文件所在文件夹，保证最后是"\"</param>
		/// <param name="nRelationType">关系文档类型代号</param>
		/// <returns>这个类型文档对应的文件目录</returns>
		protected virtual string sGetRelationPath(string sFactPathRoot,int nRelationType)
		{
			string sRelationPath = "";
			//读取xml文档
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.PreserveWhitespace = false;
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(sFactPathRoot + @"PublicPage\XmlFile\FilePostTemplate.xml");

			XmlElement root = xmlDoc.DocumentElement;
			// Expects an add element whose RelationType attribute equals the given type; its value
			// attribute is the subfolder for that type.
			XmlNode Node = root.SelectSingleNode("//RelDocTemplateInfo/FactPath/add[@RelationType = '" + nRelationType.ToString() + "']");
			//取出事项路径
			sRelationPath = Node.Attributes["value"].Value;
			return sRelationPath;
		}

		/// <summary>
		/// 获取时间文件夹的路径
		/// </summary>
		/// <param name="sFactPathRoot">现有的视图文件所在文件夹，保证最后是"\"</param>
		/// <param name="bVisualPath">是否返回显示路径，False返回系统路径，True返回显示路径</param>
		/// <returns>路径字符串</returns>
		protected virtual string sGetTimePath(string sFactPathRoot,bool bVisualPath)
		{
			string sVisualTimePath = "";
			//读取xml文档
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.PreserveWhitespace = false;
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(sFactPathRoot + @"PublicPage\XmlFile\FilePostTemplate.xml");

			XmlElement root = xmlDoc.DocumentElement;
			XmlNode RdtiNode = root.SelectSingleNode("//RelDocTemplateInfo");
			//取出时间文件夹类型
			string sTimeType = RdtiNode.Attributes["TimeType"].Value;
			System.DateTime now = System.DateTime.Now;
			// Builds the date folder name from the current time. For a date in August, "Quarter"
			// gives (8 - 1) / 3 + 1 = 3, so the folder is the year followed by "3季".
			switch(sTimeType)
			{
				case "Day":
					sVisualTimePath = now.ToString("yyyy年MM月dd日");
					break;
				case "Month":
					sVisualTimePath = now.ToString("yyyy年MM月");
					break;
				case "Year":
					sVisualTimePath =now.ToString("yyyy年");
					break;
				case "Quarter":
					sVisualTimePath = now.ToString("yyyy年") + ((now.Month - 1) / 3 + 1).ToString() + "季";
					break;
				// An unknown TimeType falls back to the quarter format.
				default:
					sVisualTimePath = now.ToString("yyyy年") + ((now.Month - 1) / 3 + 1).ToString() + "季";
					break;
			}
			if(bVisualPath)
				sVisualTimePath = sVisualTimePath.Replace(@"\","/");
			return sVisualTimePath;
		}


		/// <summary>
		/// 从列表中删除记录
		/// </summary>
		/// <param name="nID">项目ID</param>
		/// <returns>执行结果</returns>
		protected virtual int nDeleteRelDocDetailFromDataTable(int nID)
		{
			//如果没有关系文档，直接返回
			if(RelationDocList == null || RelationDocList.Rows.Count < 1)
				return 0;
			// TempID is the key the grid checkboxes carry. It is not the database RelationID.
			DataRow[] dtrSource = RelationDocList.Select("TempID =" + nID.ToString());
			if(dtrSource.Length < 1)
				return 0;
			for(int i = 0;i < dtrSource.Length;i ++)
			{
				// A row with no RelationID was added in this session and never saved by the host,
				// so it is removed now along with any uploaded file. A saved row is only marked 3
				// and left for nDeleteFile.
				if(dtrSource[i]["RelationID"] == null || dtrSource[i]["RelationID"].ToString().Trim() == "")
				{
					//如果存的是手动录入的路径
					if(dtrSource[i]["DocumentName"].ToString() == dtrSource[i]["DocumentPath"].ToString() && dtrSource[i]["DocumentPath"].ToString().IndexOf("://") > - 1)
					{
						RelationDocList.Rows.Remove(dtrSource[i]);
					}
					else
					{
						//获取本地根路径
						string sFactPathRoot = sGetFactPathRoot();
						//获取保存文件夹路径
						string sSaveFilePath = sGetSaveFilePath(sFactPathRoot);
						//构建文件路径
						string sDocumentPath = sSaveFilePath + dtrSource[i]["DocumentPath"].ToString();
						//Unicode解码
						sDocumentPath = this.Page.Server.UrlDecode(sDocumentPath);
						if(File.Exists(sDocumentPath))
						{
							File.Delete(sDocumentPath);
						}
						RelationDocList.Rows.Remove(dtrSource[i]);
					}
				}
				else
				{
					dtrSource[i][StatusColumnName] = 3;
				}
			}
			return 0;
		}

		/// <summary>
		/// 转换关系文档列表
		/// </summary>
		/// <param name="dtRelationDocList">源列表</param>
		/// <param name="bRemove">是否移除列</param>
		/// <param name="nStatus">文档状态</param>
		/// <returns>新生成的列表</returns>
		protected virtual DataTable dtChangeRelationDocList(DataTable dtRelationDocList,bool bRemove,int nStatus)
		{
			// With bRemove true, the copy loses TempID and keeps only rows matching nStatus. With
			// bRemove false, TempID and the status column are added where missing. In every case
			// the source table is left unchanged.
			if(dtRelationDocList == null)
				return null;
			DataTable newTable = new DataTable();
			newTable = dtRelationDocList.Copy();
			if(bRemove)
			{
				//要移除附加列
				if(newTable.Columns.Contains("TempID"))
				{
					newTable.Columns.Remove("TempID");
				}
				//检查是否要去掉删除状态的记录
				string strTemp = "";
				switch(nStatus)
				{
					case 0:
						strTemp = "";
						break;
					case 1:
						// For example, with the default column name this builds the filter
						// "NowStatus= 1".
						strTemp = StatusColumnName + "= 1";
						break;
					case 2:
						strTemp = StatusColumnName + "= 2";
						break;
					case 3:
						strTemp = StatusColumnName + "= 3";
						break;
					case 4:
						strTemp = StatusColumnName + "= 1 or " + StatusColumnName + "= 2";
						break;
					default:
						break;
				}
				// An empty filter string makes Select return every row.
				DataRow[] dtrSource = newTable.Select(strTemp);
				DataTable dtTemp = newTable.Clone();
				for(int i = 0;i < dtrSource.Length;i ++)
				{
					dtTemp.ImportRow(dtrSource[i]);
				}
				newTable = null;
				newTable = dtTemp;
			}
			else
			{
				//需要添加附加列
				if(! newTable.Columns.Contains("TempID"))
				{
					DataColumn tempRDoc = new DataColumn("TempID",System.Type.GetType("System.Int32"));
					tempRDoc.AutoIncrement = true;
					tempRDoc.AutoIncrementSeed = 1;
					tempRDoc.AutoIncrementStep = 1;
					newTable.Columns.Add(tempRDoc);
					for(int i = 0;i < newTable.Rows.Count;i ++)
					{
						newTable.Rows[i].BeginEdit();
						// Existing rows are numbered 1, 2, 3 in table order, so each grid row has
						// a distinct TempID for selection.
						newTable.Rows[i]["TempID"] = (i + 1).ToString();
						if(newTable.Columns.Contains(StatusColumnName))
						{
							// A DBNull status converts to an empty string, so rows without a
							// status are treated as existing documents (1). This runs only when
							// TempID was missing.
							if(newTable.Rows[i][StatusColumnName] == null || newTable.Rows[i][StatusColumnName].ToString().Trim() == "")
							{
								newTable.Rows[i][StatusColumnName] = 1;
							}
						}
						newTable.Rows[i].EndEdit();
					}
				}

				// A table supplied without any status column gets one, with every row set to 1.
				if(! newTable.Columns.Contains(StatusColumnName))
				{
					DataColumn tempStatus = new DataColumn(StatusColumnName,System.Type.GetType("System.Int32"));
					newTable.Columns.Add(tempStatus);
					for(int i = 0;i < newTable.Rows.Count;i ++)
					{
						newTable.Rows[i].BeginEdit();
						newTable.Rows[i][StatusColumnName] = 1;
						newTable.Rows[i].EndEdit();
					}
				}
			}
			return newTable;
		}

		/// <summary>
		/// 检查列表，关系列表必须有如下列：
		/// </summary>
		/// <param name="dtRelationDoc">被检查的列表</param>
		/// <returns>表是否通过检查，True通过检查，False没有通过检查</returns>
		protected virtual bool bCheckTable(DataTable dtRelationDoc)
		{
			// Passes only when all eight columns exist and each has the listed type: TempID Int32,
			// RelationID Int64, RelationType Int32, CreateDate DateTime, Creator, DocumentName and
			// DocumentPath String, and the status column Int32.
			bool bResult = true;
			//检查表是否存在
			if(dtRelationDoc == null)
			{
				bResult = false;
			}
			//检查列是否存在
			if(!dtRelationDoc.Columns.Contains("TempID") || !dtRelationDoc.Columns.Contains("RelationID") || !dtRelationDoc.Columns.Contains("RelationType"))
			{
				return false;
			}
			if(!dtRelationDoc.Columns.Contains("CreateDate") || !dtRelationDoc.Columns.Contains("Creator") || !dtRelationDoc.Columns.Contains("DocumentName"))
			{
				return false;
			}
			if(!dtRelationDoc.Columns.Contains("DocumentPath") || !dtRelationDoc.Columns.Contains(StatusColumnName))
			{
				return false;
			}
			//检查表结构是否匹配
			if(dtRelationDoc.Columns["TempID"].DataType != System.Type.GetType("System.Int32"))
			{
				bResult = false;
			}
			if(dtRelationDoc.Columns["RelationID"].DataType != System.Type.GetType("System.Int64"))
			{
				bResult = false;
			}
			if(dtRelationDoc.Columns["RelationType"].DataType != System.Type.GetType("System.Int32"))
			{
				bResult = false;
			}
			if(dtRelationDoc.Columns["CreateDate"].DataType != System.Type.GetType("System.DateTime"))
			{
				bResult = false;
			}
			if(dtRelationDoc.Columns["Creator"].DataType != System.Type.GetType("System.String"))
			{
				bResult = false;
			}
			if(dtRelationDoc.Columns["DocumentName"].DataType != System.Type.GetType("System.String"))
			{
				bResult = false;
			}
			if(dtRelationDoc.Columns["DocumentPath"].DataType != System.Type.GetType("System.String"))
			{
				bResult = false;
			}
			if(dtRelationDoc.Columns[StatusColumnName].DataType != System.Type.GetType("System.Int32"))
			{
				bResult = false;
			}
			return bResult;
		}

		/// <summary>
		/// 创建空表
		/// </summary>
		/// <returns>创建的表</returns>
		protected virtual DataTable dtCreateNullTable()
		{
			// Gives the same column layout that bCheckTable requires, so the result always passes
			// that check.
			DataTable dtr = new DataTable();
			//新建列，
			//文档id,RelationID,Int64；类型,RelationType,Int32；创建日期,CreateDate,DateTime；
			//创建人,Creator,String；文档名称,DocumentName,String；文档所在路径,DocumentPath,String
			DataColumn TempID = new DataColumn("TempID",Type.GetType("System.Int32"));
			// Auto-increment lets nSaveToDataTableOfRelDocDetail add rows without assigning TempID
			// itself.
			TempID.AutoIncrement = true;
			TempID.AutoIncrementSeed = 1;
			TempID.AutoIncrementStep = 1;
			DataColumn RelationID = new DataColumn("RelationID",Type.GetType("System.Int64"));
			DataColumn RelationType = new DataColumn("RelationType",Type.GetType("System.Int32"));
			DataColumn CreateDate = new DataColumn("CreateDate",Type.GetType("System.DateTime"));
			DataColumn Creator = new DataColumn("Creator",Type.GetType("System.String"));
			DataColumn DocumentName = new DataColumn("DocumentName",Type.GetType("System.String"));
			DataColumn DocumentPath = new DataColumn("DocumentPath",Type.GetType("System.String"));
			DataColumn NowStatus = new DataColumn(StatusColumnName,Type.GetType("System.Int32"));
			dtr.Columns.Add(TempID);
			dtr.Columns.Add(RelationID);
			dtr.Columns.Add(RelationType);
			dtr.Columns.Add(CreateDate);
			dtr.Columns.Add(Creator);
			dtr.Columns.Add(DocumentName);
			dtr.Columns.Add(DocumentPath);
			dtr.Columns.Add(NowStatus);
			return dtr;
		}

		/// <summary>
		/// 确定当前操作系统
		/// </summary>
		/// <returns>是否显示复选框</returns>
		protected virtual bool bDisplayCkbHand()
		{
			int nMajor = System.Environment.OSVersion.Version.Major;
			int nMinor = System.Environment.OSVersion.Version.Minor;
			// Returns true only on the NT platform with a version of exactly 5.1.
			if(System.Environment.OSVersion.Platform == PlatformID.Win32NT && nMajor == 5 && nMinor == 1)
			{
				//Windows XP系统，显示复选框
				return true;
			}
			return false;
		}

		/// <summary>
		/// 检查文件后缀是否允许保存
		/// </summary>
		/// <param name="sHousingType">文件后缀</param>
		/// <returns>是否允许</returns>
		private static bool bIsSafeHousingType(string sHousingType)
		{
			// The extension is lowercased and stripped of trailing dots and spaces before
			// matching. For example, ".ASPX. " becomes ".aspx" and is refused, and any value
			// containing a colon is refused outright.
			string sType = sHousingType.ToLower().TrimEnd('.', ' ');
			if(sType.IndexOf(":") > - 1)
				return false;
			string[] sBlocked = new string[]{".aspx",".asp",".asa",".asax",".ascx",".ashx",".asmx",".axd",".cer",".cdx",".config",".cshtml",".vbhtml",".master",".rem",".soap",".svc",".shtml",".shtm",".stm",".htr",".idc",".php",".jsp"};
			// Accepts the extension only when it is not in the list above.
			return Array.IndexOf(sBlocked, sType) < 0;
		}
		#endregion

		#region 事件处理
		/// <summary>
		/// Grid items come through here as they bind. The header (ItemIndex -1) gets a select-all
		/// checkbox. Each data row gets a selection checkbox whose value is its TempID, a link on
		/// its name, and a reformatted date.
		/// </summary>
		private void dgdRelationDocument_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			//列表头
			if(e.Item.ItemIndex == -1)
			{
				string strCkbSelectAllID = this.ID + "_ckbSelectAll";
				e.Item.Cells[0].Text = "<input type = 'checkbox' id = '" + strCkbSelectAllID + "' onclick = 'fRegisterSelectAll(" + strCkbSelectAllID + ",\"" + this.ID + "_ckbItem\",\"" + txtSelectIDs.ClientID + "\")' \\>全选";
			}
			else
			{
				//Item中绑定数据
				//生成实际路径
				string sFactPathRoot = sGetFactPathRoot();
				// Reads the template file again for every bound row to get the RootPath link
				// prefix.
				string sVisualFilePath = sGetVisualFilePath(sFactPathRoot);
				// Cell 5 holds the path and cell 1 the name. When they match and contain "://",
				// the row is a manual link and the URL is used as is, not appended to RootPath.
				if(e.Item.Cells[5].Text.Trim() == e.Item.Cells[1].Text.Trim() && e.Item.Cells[5].Text.Trim().IndexOf("://") > - 1)
				{
					sVisualFilePath = this.Page.Server.HtmlEncode(e.Item.Cells[5].Text.Trim());
				}
				else
				{
					sVisualFilePath += e.Item.Cells[5].Text.Trim();
				}
				string strName = this.ID + "_ckbItem";
				string strID = strName + e.Item.ItemIndex.ToString();
				// Each checkbox has a unique id (prefix plus row index) but a shared name, so
				// client script can find every row checkbox. Clicking it passes the TempID in cell
				// 4 to fSelectItem along with the hidden box's ID.
				e.Item.Cells[0].Text = "<input type = 'checkbox' id = '" + strID + "' name = '" + strName + "' onclick = 'fSelectItem(\"" + strID + "\",\"" + txtSelectIDs.ClientID + "\")' value = '" + e.Item.Cells[4].Text + "'>";
				//把链接里的文件名加上链接，格式化时间
				e.Item.Cells[1].Text = "<a href = '" + sVisualFilePath + "' target='_blank'>" + this.Page.Server.HtmlEncode(e.Item.Cells[1].Text) + "</a>";
				// Cell 3 holds the CreateDate text. It is parsed back to a DateTime and shown as a
				// day-precision date.
				e.Item.Cells[3].Text = System.Convert.ToDateTime(e.Item.Cells[3].Text).ToString("yyyy年MM月dd日");
			}
		}

		/// <summary>
		/// Deletes the ticked rows by their TempIDs from txtSelectIDs and rebinds the grid. The
		/// command name is written as a script so it runs when the page returns.
		/// </summary>
		private void ibtDelete_Click(object sender, ImageClickEventArgs e)
		{
			//记录执行命名
			lblCommandName.Text = "<script>" + ControlCommandName + "</script>";
			//获取被选中的记录
			string strTempIDs = txtSelectIDs.Value;
			strTempIDs = strTempIDs.Trim(',');
			string[] strID = strTempIDs.Split(',');
			for(int i = 0;i < strID.Length;i ++)
			{
				nDeleteRelDocDetailFromDataTable(System.Convert.ToInt32(strID[i]));
			}
			vBindRelationDoc(RelationDocList);
		}

		/// <summary>
		/// Adds one row to RelationDocList from the file box, a URL typed into the file box, or the
		/// manual box. Uploaded files are saved under RootLocalPath\date folder\type folder with a
		/// time-based name.
		/// </summary>
		private void ibtFilePost_Click(object sender, ImageClickEventArgs e)
		{
			//记录执行命名
			lblCommandName.Text = "<script>" + ControlCommandName + "</script>";
			// Stays 0 when nothing was added, so the grid is still rebound. Only -1 from
			// nSaveToDataTableOfRelDocDetail skips the rebind.
			int rdd = 0;
			if(!ckbHand.Checked)
			{
				//判读文件是否存在
				if(fileFilePost != null && fileFilePost.PostedFile != null && fileFilePost.PostedFile.ContentLength != 0)
				{
					//获取上传的路径
					string sPostedFilePath = fileFilePost.PostedFile.FileName;
					//本地根目录
					string sFactPathRoot = sGetFactPathRoot();
					//保存文件的根目录
					string sSaveFilePath = sGetSaveFilePath(sFactPathRoot);
					//时间文件夹
					string sTimePath = sGetTimePath(sFactPathRoot,false);
					//事项文件夹
					string sRelationPath = sGetRelationPath(sFactPathRoot,RelationType);
					//获取可保存的文件名
					string sSaveFileName;
					// The saved name is built from the current date, time and milliseconds, so the
					// file on disk does not use the uploaded name.
					sSaveFileName = System.DateTime.Now.ToString("yyyyMMdd_hhmmss") + System.DateTime.Now.Millisecond.ToString();
					//加后缀
					sSaveFileName += "";
					string sHousingType = "";
					if(sPostedFilePath.LastIndexOf(".") > - 1)
					{
						// Takes the text from the last dot on. This can be an empty string, or a
						// fragment of a folder name when only a directory contains a dot.
						sHousingType = sPostedFilePath.Substring(sPostedFilePath.LastIndexOf("."));
					}
					if(! bIsSafeHousingType(sHousingType))
					{
						// A refused extension ends the handler without saving the file, adding a
						// row or rebinding the grid.
						return;
					}
					sSaveFileName += sHousingType;
					//获取最终的保存地址
					string sSaveOKPath = sSaveFileName;
					string sAddPath = sSaveFilePath + sTimePath + @"\" + sRelationPath + @"\";
					//检查文件夹是否存在
					if(!Directory.Exists(sAddPath))
					{
						Directory.CreateDirectory(sAddPath);
					}
					//把文件上传到该地址
					fileFilePost.PostedFile.SaveAs(sAddPath + sSaveOKPath);
					//获取纯粹路径最后一个字符“\”的位置
					int nPostedFileLastIndex = sPostedFilePath.LastIndexOf(@"\");
					//获取最后一个“.”的位置
					int nLastPoint = sPostedFilePath.LastIndexOf(".");
					// For example, "C:\docs\plan.v2.doc" gives slash index 7 and dot index 15, so
					// the name is Substring(8, 7) = "plan.v2". When the only dot is in a folder
					// name, the dot index falls before the slash and the whole tail is taken.
					if(nLastPoint <= nPostedFileLastIndex)
					{
						nLastPoint = sPostedFilePath.Length;
					}
					//获取文件名
					sPostedFilePath = sPostedFilePath.Substring(nPostedFileLastIndex + 1,nLastPoint - nPostedFileLastIndex - 1);
					//生成相对路径
					string sRelativedPath = sTimePath + @"\" + sRelationPath + @"\" + sSaveOKPath;
					// The relative path is stored URL-encoded. ItemDataBound appends it to
					// RootPath for the link, and the delete methods decode it against the
					// RootLocalPath attribute from the template.
					sRelativedPath = this.Page.Server.UrlEncode(sRelativedPath);
					//保存到内存表中
					rdd = nSaveToDataTableOfRelDocDetail(RelationType,SelectPersonFlag,sPostedFilePath,sRelativedPath);
				}
				else if(fileFilePost.Value.IndexOf("://") > - 1)
				{
					//Web地址
					string sWebPath = fileFilePost.Value;
					rdd = nSaveToDataTableOfRelDocDetail(RelationType,SelectPersonFlag,fileFilePost.Value,sWebPath);
				}
			}
			else
			{
				// In manual mode, only text containing "://" is saved. Anything else leaves the
				// list unchanged.
				if(txtHand.Value.IndexOf("://") > - 1)
				{
					//Web地址
					string sWebPath = txtHand.Value;
					rdd = nSaveToDataTableOfRelDocDetail(RelationType,SelectPersonFlag,txtHand.Value,sWebPath);
				}
			}
			if(rdd >= 0)
			{
				vBindRelationDoc(RelationDocList);
			}
		}
		#endregion
	}
}
