/*
 * Turns a hierarchical DataTable into XML files on the server and emits the HTML frame and client
 * script that load those files into a multi-column tree. Render drives everything: it checks that
 * the configured columns exist, writes the shared resources, then calls nSaveXml, which writes a
 * common settings file, a main node file and several layer files named after ClientID plus
 * XmlDifferentUser. After that it writes a container div, an optional title block, a hidden root
 * row and the script that builds the client-side tree from those files. Postback handling passes
 * the posted values to nReceiveCommonValue and raises TextChanged when it reports a change.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
namespace WebCtrl 
{
    /// <summary>
    /// Designer metadata: DataSource is the property selected by default, and the toolbox inserts
    /// the control as an empty UCTreeViewAdvanced tag.
    /// </summary>
    [DefaultProperty("DataSource"), 
    ToolboxData("<{0}:UCTreeViewAdvanced runat=server></{0}:UCTreeViewAdvanced>")
	] 
    /// <summary>
    /// 一个树形层次码tree控件
    /// </summary>
    public class UCTreeViewAdvanced : UCTreeViewBase, IPostBackDataHandler
	{
		/// <summary>
		/// Backs ShowTitle; when true, Render writes the title rows built by sGetTitleTr above the
		/// tree body.
		/// </summary>
		private bool bShowTitle=false;
		/// <summary>
		/// Per-level display settings; every XML writer below loops over this array and looks
		/// entries up by their Level value.
		/// </summary>
		private LevelRelationAttribute[] recLevelNodeAttribute;
		/// <summary>
		/// Per-column settings; each entry's TextField names a data column and, in the XML files,
		/// the element written for that column.
		/// </summary>
		private ColumnAttribute[] recColumnAttribute;
		[ 
			Category("Data"),
			Bindable(true),
			DefaultValueAttribute(""), 
            Description("节点中与级别有关的属性数组。")
		]

		/// <summary>
		/// 节点中与级别有关的属性数组。
		/// </summary>
		public LevelRelationAttribute[] LevelNodeAttribute
		{
		    get
			{
			    // Returns the stored array itself, so callers that change its entries change the
			    // control's settings.
			    return recLevelNodeAttribute;
			}
		    set
			{ 
				// A null assignment is replaced by one default entry for level 0 (white
				// background, empty images, links and command, target "_blank"), so the loops that
				// read Length still find one entry.
				if ( value == null )
				{
	                recLevelNodeAttribute= new LevelRelationAttribute[1];
					recLevelNodeAttribute[0]=new LevelRelationAttribute();
					recLevelNodeAttribute[0].Level=0;
					recLevelNodeAttribute[0].BgColor=Color.White;
					recLevelNodeAttribute[0].ImageUrl="";
					recLevelNodeAttribute[0].ExpandImageUrl="";
					recLevelNodeAttribute[0].CommandName="";
					recLevelNodeAttribute[0].NavigateUrl="";
					recLevelNodeAttribute[0].Target="_blank";
				}
				else
				{
					recLevelNodeAttribute = value;
				}
			}
		}
		[ 
			Category("Data"),
			Bindable(true),
			DefaultValueAttribute(""), 
            Description("节点中与列有关的属性数组。")
		]

		/// <summary>
		/// 节点中与列有关的属性数组。
		/// </summary>
		public ColumnAttribute[] ColumnAttr
		{
		    get
			{
			    return recColumnAttribute;
			}
		    set
			{ 
				// Stored exactly as given; unlike LevelNodeAttribute, null gets no default array.
				recColumnAttribute = value;
			}
		}
		[ 
			Category("Data"),
			Bindable(true),
			DefaultValueAttribute("false"), 
            Description("显示标题。")
		]

		/// <summary>
		/// 显示标题。
		/// </summary>
		public bool ShowTitle
		{
			get
			{
				// Read by Render to decide whether sGetTitleTr output goes before the hidden root
				// row.
				return bShowTitle;
			}
			set
			{
				bShowTitle = value;
			}
		}
		/// <summary>
		/// 判断是否存在成员。
		/// </summary>
		/// <returns></returns>
		private int nExistMemberField(DataTable tabDataSource, string sDataValueField,ColumnAttribute[] sDataTextField,string sDataParentValueField,string sDataLevelValueField)
		{
			// Trace output only; the checks below do not depend on it.
			if(this.ITraceDebugTree !=null)
			{
				this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,nExistMemberField,  tabDataSource=",tabDataSource,tabDataSource.GetType());
				this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,nExistMemberField","sDataValueField="+sDataValueField+",sDataTextField="+sDataTextField+",sDataParentValueField="+sDataParentValueField);
			}
			// Collects every missing or null field name, each followed by a comma, so a single log
			// line lists them all.
			string sError = "";
			// The value, parent and level fields are required. A null name counts as missing and
			// adds only a comma to the list.
			if(sDataValueField == null || !tabDataSource.Columns.Contains(sDataValueField))
			{
				sError = sError + sDataValueField +",";
			}
			if(sDataParentValueField == null || !tabDataSource.Columns.Contains(sDataParentValueField))
			{
				sError = sError + sDataParentValueField +",";
			}
			if(sDataLevelValueField == null || !tabDataSource.Columns.Contains(sDataLevelValueField))
			{
				sError = sError + sDataLevelValueField +",";
			}
			// A null column array skips the column checks. Otherwise each TextField must be a
			// column of the table. For example, table columns Id, Pid, Lvl, Name with one
			// ColumnAttr whose TextField is "Title" gives sError "Title," and a result of -1.
			for(int j=0; sDataTextField !=null && j<sDataTextField.Length; j++)
			{
				if(sDataTextField[j].TextField == null || !tabDataSource.Columns.Contains(sDataTextField[j].TextField))
				{
					sError = sError + sDataTextField[j].TextField+",";
				}
			}
			if(sError.Length >0)
			{
				if(ITraceDebugTree !=null)
				{
					this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeViewAdvanced.cs/UCTreeViewAdvanced,nExistMemberField","表中不存在的字段有："+sError);
				}
				// -1 tells Render to write no XML, markup or script for this request; 0 lets
				// rendering go ahead.
				return -1;
			}
			return 0;
		}
		private int nSaveXml(DataTable tabDataSource,int nStartLevel) 
		{
			// Stays 0; the method reports no failure through its result.
			int nOut = 0;
			if(tabDataSource !=null)
			{
				// Works on a copy because nSaveXmlOfLayer removes rows as it sorts them into
				// layers. The caller's table stays whole for nSaveXmlOfMain.
				DataTable dtDataSourceCopy = tabDataSource.Copy();
				dtDataSourceCopy.TableName = "DataSourceCopy";
				//添加树节点排序编号
				dtDataSourceCopy.Columns.Add("UCTreeViewSortId", typeof(System.Int32));
				for(int i=0; i <dtDataSourceCopy.Rows.Count;i++)
				{
					// Numbers rows 1..N in their original order. The layer selects sort on this
					// column, so each layer file keeps the source row order.
					dtDataSourceCopy.Rows[i]["UCTreeViewSortId"] = i+1;
				}
				// Order: the common settings file, then the main file from the untouched table,
				// then the layer files from the numbered copy.
				nSaveXmlOfCommon();
				nSaveXmlOfMain(tabDataSource);
				nSaveXmlOfLayer(dtDataSourceCopy);
			}
			return nOut;
		}
		/// <summary>
		/// 保存定制的主文件信息
		/// </summary>
		/// <returns></returns>
		private int nSaveXmlOfMain(DataTable tabDataSource)
		{
			int nOut = 0;
			// Builds the per-node index file, ClientID + XmlDifferentUser + "_Main.xml": one
			// TreeNode per source row, with no column text.
			XmlDocument xDoc=new XmlDocument();
			xDoc.PreserveWhitespace = false;
			//树节点集合标记
			XmlElement xeTableElement=xDoc.CreateElement("TreeTable");
			xDoc.AppendChild(xeTableElement);
			XmlAttribute xaExpandLevel = xDoc.CreateAttribute("ExpandLevel");
			// The root element carries ExpandLevel for the client script.
			xaExpandLevel.Value = this.ExpandLevel.ToString();
			xeTableElement.Attributes.Append(xaExpandLevel);
			for(int i=0;tabDataSource !=null && i<tabDataSource.Rows.Count;i++)
			{
				// Scans for the entry whose Level equals the row's level. int.Parse throws a
				// FormatException if the level value does not read as an integer, for example an
				// empty value.
				for(int j=0; j <LevelNodeAttribute.Length;j++)
				{
					if(LevelNodeAttribute[j].Level == int.Parse(tabDataSource.Rows[i][this.DataLevelValueField].ToString()))
					{
						break;
					}
				}
				XmlElement xeTreeNode1=xDoc.CreateElement("TreeNode");
				xeTableElement.AppendChild(xeTreeNode1);
				// Attribute names are the configured field names themselves, so the client looks
				// values up by those same names.
				XmlAttribute xaValue = xDoc.CreateAttribute(this.DataValueField);
				xaValue.Value = tabDataSource.Rows[i][this.DataValueField].ToString();
				xeTreeNode1.Attributes.Append(xaValue);
				XmlAttribute xaParentValue = xDoc.CreateAttribute(this.DataParentValueField);
				xaParentValue.Value = tabDataSource.Rows[i][this.DataParentValueField].ToString();
				xeTreeNode1.Attributes.Append(xaParentValue);
				XmlAttribute xaReturnValue=xDoc.CreateAttribute(this.ReturnTextField);
				xaReturnValue.Value = tabDataSource.Rows[i][this.ReturnTextField].ToString();
				xeTreeNode1.Attributes.Append(xaReturnValue);
				XmlAttribute xaNextFlag= xDoc.CreateAttribute(this.NextNodeFlag);
				// NextNodeFlag is copied only when it is non-empty and is a column of the table;
				// otherwise the attribute is written empty.
				if(this.NextNodeFlag!= "" && tabDataSource.Columns.Contains(this.NextNodeFlag))
				{
					xaNextFlag.Value = tabDataSource.Rows[i][this.NextNodeFlag].ToString();
				}
				else
				{
					xaNextFlag.Value = "";
				}
				xeTreeNode1.Attributes.Append(xaNextFlag);
				XmlAttribute xaControlChecked= xDoc.CreateAttribute("ControlChecked");
				// Checked state is reduced to "0" or "1": "0" when no checked field is configured
				// or the row value is empty (as DBNull prints) or "0"; any other value, for
				// example "2" or "Y", gives "1".
				if(this.ControlCheckedBoxField=="" || tabDataSource.Rows[i][this.ControlCheckedBoxField].ToString()=="" || tabDataSource.Rows[i][this.ControlCheckedBoxField].ToString()=="0" )
				{
					xaControlChecked.Value = "0";
				}
				else
				{
					xaControlChecked.Value = "1";
				}
				xeTreeNode1.Attributes.Append(xaControlChecked);
				XmlAttribute xaCheckBoxCommandName=xDoc.CreateAttribute("CheckBoxCommandName");
				xaCheckBoxCommandName.Value = this.CheckBoxCommandName;
				xeTreeNode1.Attributes.Append(xaCheckBoxCommandName);
				// UCLayer repeats the row's level value as text.
				XmlAttribute xaUCLayer=xDoc.CreateAttribute("UCLayer");
				xaUCLayer.Value = tabDataSource.Rows[i][this.DataLevelValueField].ToString();
				xeTreeNode1.Attributes.Append(xaUCLayer);
			}
			// If the configured local folder does not exist, the file goes into the folder mapped
			// from the application root instead. The file name is the same in both cases.
			if(!System.IO.Directory.Exists(this.XmlLocalDirectory))
			{
				if(ITraceDebugTree !=null)
				{
					this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,nSaveXml","不存在xml文件的文件夹本地路径");
				}
				string sPath = this.Page.Server.MapPath(this.Page.Request.ApplicationPath);
				xDoc.Save(sPath+"\\"+this.ClientID + XmlDifferentUser +"_Main.xml");
			}
			else
			{
				xDoc.Save(this.XmlLocalDirectory +"\\"+this.ClientID + XmlDifferentUser +"_Main.xml");
			}
			return nOut;
		}
		/// <summary>
		/// 保存公共信息的定制文件
		/// </summary>
		/// <returns></returns>
		private int nSaveXmlOfCommon()
		{
			int nOut = 0;
			// Builds ClientID + XmlDifferentUser + "_Common.xml", which holds settings shared by
			// all rows: colours on the root, one element per column under ColumnNode, and one
			// LayerTotal element per level under ColumnLayer.
			XmlDocument xDoc=new XmlDocument();
			xDoc.PreserveWhitespace = false;
			//树节点集合标记
			XmlElement xeTableElement=xDoc.CreateElement("TreeTable");
			xDoc.AppendChild(xeTableElement);
			XmlAttribute xaHoverBgColor = xDoc.CreateAttribute("HoverBgColor");
			// Colours are stored as the text produced by sGetColorHex, which is the same form that
			// the script arguments in sGetOutUCTreeViewScript use.
			xaHoverBgColor.Value =this.sGetColorHex(this.HoverNodeBgColor);
			xeTableElement.Attributes.Append(xaHoverBgColor);
			XmlAttribute xaSelectedBgColor = xDoc.CreateAttribute("SelectedBgColor");
			xaSelectedBgColor.Value =this.sGetColorHex(this.SelectedNodeBgColor);
			xeTableElement.Attributes.Append(xaSelectedBgColor);
            XmlElement xeColumnNode=xDoc.CreateElement("ColumnNode");
			xeTableElement.AppendChild(xeColumnNode);
            for(int j=0; j <this.ColumnAttr.Length ;j++)
			{
				// The element name is the column's TextField, so each column's settings sit under
				// an element named after its data field.
				XmlElement xeColumn = xDoc.CreateElement(this.ColumnAttr[j].TextField);
				xeColumnNode.AppendChild(xeColumn); 
				XmlAttribute xaColumnVisible = xDoc.CreateAttribute("Visible");
				xaColumnVisible.Value = "true";
				xeColumn.Attributes.Append(xaColumnVisible); 
				XmlAttribute xaShowTree = xDoc.CreateAttribute("ShowTree");
				xaShowTree.Value = this.ColumnAttr[j].IsShowTree.ToString();
				xeColumn.Attributes.Append(xaShowTree); 
				XmlAttribute xaIsEdit = xDoc.CreateAttribute("IsEdit");
				xaIsEdit.Value = "false";
				xeColumn.Attributes.Append(xaIsEdit);
				XmlAttribute xaShowCheckBox = xDoc.CreateAttribute("ShowCheckBox");
				// Evaluates to "true" only when check boxes are enabled for the control and this
				// column is the tree column; every other column gets "false".
				xaShowCheckBox.Value = ((this.IsShowCheckBox && this.ColumnAttr[j].IsShowTree)?1:0)==1?"true":"false";
				xeColumn.Attributes.Append(xaShowCheckBox);
				XmlAttribute xaSpecialFlag = xDoc.CreateAttribute("SpecialFlagField");
				xaSpecialFlag.Value = "";
				xeColumn.Attributes.Append(xaSpecialFlag);		
				XmlAttribute xaForeColor = xDoc.CreateAttribute("ForeColorField");
				xaForeColor.Value = this.ColumnAttr[j].ForeColorField;
				xeColumn.Attributes.Append(xaForeColor);		
				XmlAttribute xaNodeOp = xDoc.CreateAttribute("NodeOperation");
				// Only tree columns carry the control's NodeOperation; other columns are written
				// as None.
				xaNodeOp.Value = (this.ColumnAttr[j].IsShowTree?this.NodeOperation:enuNodeOperation.None).ToString();
				xeColumn.Attributes.Append(xaNodeOp);
				XmlAttribute xaOpPosition = xDoc.CreateAttribute("OpPosition");
				xaOpPosition.Value = "AllNode";
				xeColumn.Attributes.Append(xaOpPosition);
				XmlAttribute xaCheckBoxCommandName=xDoc.CreateAttribute("CheckBoxCommandName");
				xaCheckBoxCommandName.Value = this.CheckBoxCommandName;
				xeColumn.Attributes.Append(xaCheckBoxCommandName);
				string sParaNavigate="";
				XmlAttribute xaParaNavigate = xDoc.CreateAttribute("ParaNavigate");
				xaParaNavigate.Value = sParaNavigate;
				xeColumn.Attributes.Append(xaParaNavigate);	
				XmlAttribute xaColumnWidth = xDoc.CreateAttribute("ColumnWidth");
				xaColumnWidth.Value = this.ColumnAttr[j].ColumnWidth;
				xeColumn.Attributes.Append(xaColumnWidth);	
				XmlAttribute xaControlWidth = xDoc.CreateAttribute("ControlWidth");
				xaControlWidth.Value = this.ColumnAttr[j].ControlWidth;
				xeColumn.Attributes.Append(xaControlWidth);	
				XmlAttribute xaColumnAlign = xDoc.CreateAttribute("ColumnAlign");
				xaColumnAlign.Value = this.ColumnAttr[j].ColumnAlign.ToString();
				xeColumn.Attributes.Append(xaColumnAlign);	
				XmlAttribute xaDivideOfThousand = xDoc.CreateAttribute("IsDivideOfThousand");
				xaDivideOfThousand.Value = this.ColumnAttr[j].IsDivideOfShousand.ToString();
				xeColumn.Attributes.Append(xaDivideOfThousand);	
			}
			XmlElement xeColumnLayer=xDoc.CreateElement("ColumnLayer");
			xeTableElement.AppendChild(xeColumnLayer);
			// Writes one LayerTotal per LevelNodeAttribute entry, in array order, keyed by
			// UCLayer.
			for(int j=0; j <this.LevelNodeAttribute.Length ;j++)
			{
				XmlElement xeLayer = xDoc.CreateElement("LayerTotal");
				xeColumnLayer.AppendChild(xeLayer); 
				XmlAttribute xaLayerLevel = xDoc.CreateAttribute("UCLayer");
				xaLayerLevel.Value = this.LevelNodeAttribute[j].Level.ToString();
				xeLayer.Attributes.Append(xaLayerLevel); 
				XmlAttribute xaForeColor = xDoc.CreateAttribute("ForeColor");
				xaForeColor.Value = this.sGetColorHex(this.LevelNodeAttribute[j].BgColor);
				xeLayer.Attributes.Append(xaForeColor); 
				XmlAttribute xaBgColor = xDoc.CreateAttribute("BgColor");
				xaBgColor.Value = this.sGetColorHex(this.LevelNodeAttribute[j].BgColor);
				xeLayer.Attributes.Append(xaBgColor);
				XmlAttribute xaImageUrl = xDoc.CreateAttribute("ImageUrl");
				xaImageUrl.Value = this.LevelNodeAttribute[j].ImageUrl;
				xeLayer.Attributes.Append(xaImageUrl);
				XmlAttribute xaShowImageUrl = xDoc.CreateAttribute("ShowImageUrl");
				// ShowImageUrl is "true" only for a non-null image URL that is not blank after
				// trimming, so "  " counts as no image.
				if(this.LevelNodeAttribute[j].ImageUrl != null && this.LevelNodeAttribute[j].ImageUrl.Trim()!="")
				{
					xaShowImageUrl.Value = "true";
				}
				else
				{
					xaShowImageUrl.Value = "false";
				}

				xeLayer.Attributes.Append(xaShowImageUrl);
				XmlAttribute xaExpandImageUrl = xDoc.CreateAttribute("ExpandImageUrl");
				xaExpandImageUrl.Value = this.LevelNodeAttribute[j].ExpandImageUrl;
				xeLayer.Attributes.Append(xaExpandImageUrl);
				XmlAttribute xaNavigateUrl = xDoc.CreateAttribute("NavigateUrl");
				xaNavigateUrl.Value = this.LevelNodeAttribute[j].NavigateUrl;
				xeLayer.Attributes.Append(xaNavigateUrl);
				XmlAttribute xaTarget = xDoc.CreateAttribute("Target");
				xaTarget.Value = this.LevelNodeAttribute[j].Target;
				xeLayer.Attributes.Append(xaTarget);
				XmlAttribute xaCommandName = xDoc.CreateAttribute("CommandName");
				xaCommandName.Value = this.LevelNodeAttribute[j].CommandName;
				xeLayer.Attributes.Append(xaCommandName);
			}
			// Uses the same folder fallback as the main file.
			if(!System.IO.Directory.Exists(this.XmlLocalDirectory))
			{
				string sPath = this.Page.Server.MapPath(this.Page.Request.ApplicationPath);
				xDoc.Save(sPath+"\\"+this.ClientID + XmlDifferentUser +"_Common.xml");
			}
			else
			{
				xDoc.Save(this.XmlLocalDirectory +"\\"+this.ClientID + XmlDifferentUser +"_Common.xml");
			}
			return nOut;
		}
		/// <summary>
		/// 保存层的xml文件
		/// </summary>
		/// <param name="dtDataSourceCopy"></param>
		/// <returns></returns>
		protected int nSaveXmlOfLayer (DataTable dtDataSourceCopy)
		{
			int nOut = 0;
			// Counts selection passes; the loop stops after three, whatever rows remain.
			int nLevel = 0;
			ArrayList alTable = new ArrayList();
			// The base filter picks root rows: rows whose value equals their parent, or whose
			// parent as text equals TopParentValue or is empty. It is applied again on every pass,
			// so root rows left over are still caught.
			string sWhere = this.DataValueField+"="+this.DataParentValueField + " or Convert(["+this.DataParentValueField +"],'System.String')='"+this.TopParentValue + "' ";
			sWhere = sWhere + " or Convert([" + this.DataParentValueField +"], 'System.String')='' ";
			string sValue = "";
			// Worked example with TopParentValue "0" and rows A(1,parent 0), B(2,parent 1),
			// C(3,parent 2), D(4,parent 3). Pass 1 takes A, pass 2 takes B through "in ('1')",
			// pass 3 takes C through "in ('2')". The loop then stops, and D is left for the
			// catch-all table below, which gives four layer files.
			while(dtDataSourceCopy.Rows.Count >0 && nLevel<3)
			{
				DataTable tabLayer = new DataTable("TreeNode");
				// Clone copies only the schema, so the rows of this layer are added one by one
				// below.
				tabLayer = dtDataSourceCopy.Clone();
				// The filter is the root condition plus the previous pass's child condition,
				// sorted by the numbering added in nSaveXml.
				DataRow[] drArray= dtDataSourceCopy.Select(sWhere + sValue,"UCTreeViewSortId asc ");
				nLevel++;
				// Cleared before collecting, so a pass that finds nothing leaves only the root
				// condition for the next pass.
				sValue = "";
				if(drArray !=null && drArray.Length>0)
				{
					for(int i=0; drArray !=null && i<drArray.Length ; i++)
					{
						// Single quotes inside ids are doubled so that each id stays one quoted
						// literal in the DataTable filter expression.
						sValue = sValue + ",'" + drArray[i][this.DataValueField].ToString().Replace("'","''") + "'";
						tabLayer.Rows.Add(drArray[i].ItemArray);
						// Removing the row means no later pass or the catch-all table can select
						// it again, so each row lands in exactly one layer file.
						dtDataSourceCopy.Rows.Remove(drArray[i]);
					}
					if(sValue.StartsWith(","))
					{
						sValue = sValue.Substring(1);
					}
					// Ids go into the IN list as quoted text, for example "in ('1','2','3')".
					sValue  = " or Convert([" + this.DataParentValueField +"], 'System.String') in (" + sValue+")";
					if(tabLayer.Rows.Count>0)
					{
						alTable.Add(tabLayer);
					}
				}
			}
			// Rows not reached in three passes, including rows whose parent never appeared, all go
			// into one final table.
			if(dtDataSourceCopy.Rows.Count>0)
			{
				dtDataSourceCopy.TableName = "TreeNode";
				alTable.Add(dtDataSourceCopy);
			}
			// File numbers start at 1 in list order, for example _Layer1.xml for the root layer.
			for(int n =0; n< alTable.Count; n++)
			{
				DataTable tabDataSource = (DataTable)alTable[n];
				XmlDocument xDoc=new XmlDocument();
				xDoc.PreserveWhitespace = false;
				//树节点集合标记
				XmlElement xeTableElement=xDoc.CreateElement("TreeTable");
				xDoc.AppendChild(xeTableElement);
				for(int i=0;i <tabDataSource.Rows.Count;i++)
				{
					XmlElement xeTreeNode1=xDoc.CreateElement("TreeNode");
					xeTableElement.AppendChild(xeTreeNode1);
					XmlAttribute xaValue = xDoc.CreateAttribute(this.DataValueField);
					xaValue.Value = tabDataSource.Rows[i][this.DataValueField].ToString();
					xeTreeNode1.Attributes.Append(xaValue);
					XmlAttribute xaParentValue = xDoc.CreateAttribute(this.DataParentValueField);
					xaParentValue.Value = tabDataSource.Rows[i][DataParentValueField].ToString();
					xeTreeNode1.Attributes.Append(xaParentValue);			
					// Every configured column gets a child element. A column missing from the
					// table is written with an empty TextFieldValue instead of failing.
					for(int j=0; j <ColumnAttr.Length;j++)
					{
						XmlElement xeText = xDoc.CreateElement(ColumnAttr[j].TextField);
						xeTreeNode1.AppendChild(xeText);
						XmlAttribute xaText = xDoc.CreateAttribute("TextFieldValue");
						if(tabDataSource.Columns.Contains(ColumnAttr[j].TextField))
						{
							xaText.Value = tabDataSource.Rows[i][ColumnAttr[j].TextField].ToString();
						}
						else
						{
							xaText.Value = "";
						}
						xeText.Attributes.Append(xaText);
						XmlAttribute xaIsLoad = xDoc.CreateAttribute("IsLoad");
						// IsLoad is written as lowercase "true" or "false".
						if(ColumnAttr[j].IsLoad)
						{
							xaIsLoad.Value = "true";
						}
						else
						{
							xaIsLoad.Value = "false";
						}
						xeText.Attributes.Append(xaIsLoad);
					}
				}
				// Uses the same folder fallback as the other XML files.
				if(!System.IO.Directory.Exists(this.XmlLocalDirectory))
				{
					string sPath = this.Page.Server.MapPath(this.Page.Request.ApplicationPath);
					xDoc.Save(sPath+"\\"+this.ClientID + XmlDifferentUser +"_Layer" + Convert.ToString(n+1) +".xml");
				}
				else
				{
					xDoc.Save(this.XmlLocalDirectory +"\\"+this.ClientID + XmlDifferentUser +"_Layer" + Convert.ToString(n+1) +".xml");
				}
			}
			return nOut;
		}
		/// <summary>
		/// 保存xml文件
		/// </summary>
		/// <param name="tabDataSource"></param>
		/// <returns></returns>
		private int nSaveXml(DataTable tabDataSource) 
		{
			// Writes the single-file form, ClientID + XmlDifferentUser + ".xml", with each node
			// carrying its own colours, images and column settings. This is the path the scripts
			// below put in their first XML argument.
			if(this.ITraceDebugTree !=null)
			{
				this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,nSaveXml,  tabDataSource=",tabDataSource,typeof(DataTable));
			}
			XmlDocument xDoc=new XmlDocument();
			xDoc.PreserveWhitespace = false;
			//树节点集合标记
			XmlElement xeTableElement=xDoc.CreateElement("TreeTable");
			xDoc.AppendChild(xeTableElement);
			XmlAttribute xaExpandLevel = xDoc.CreateAttribute("ExpandLevel");
			xaExpandLevel.Value = this.ExpandLevel.ToString();
			xeTableElement.Attributes.Append(xaExpandLevel);
			for(int i=0;tabDataSource !=null && i<tabDataSource.Rows.Count;i++)
			{
				// Defaults to the first LevelNodeAttribute entry. For example, with levels [0,1,2]
				// a row at level 2 uses index 2, while a row at level 5 matches nothing and uses
				// index 0.
				int nLevelNode = 0;
				for(int j=0; j <LevelNodeAttribute.Length;j++)
				{
					if(LevelNodeAttribute[j].Level == int.Parse(tabDataSource.Rows[i][this.DataLevelValueField].ToString()))
					{
						nLevelNode = j;
						break;
					}
				}
				XmlElement xeTreeNode1=xDoc.CreateElement("TreeNode");
				xeTableElement.AppendChild(xeTreeNode1);
				XmlAttribute xaValue = xDoc.CreateAttribute(this.DataValueField);
				xaValue.Value = tabDataSource.Rows[i][this.DataValueField].ToString();
				xeTreeNode1.Attributes.Append(xaValue);
				XmlAttribute xaParentValue = xDoc.CreateAttribute(this.DataParentValueField);
				xaParentValue.Value = tabDataSource.Rows[i][this.DataParentValueField].ToString();
				xeTreeNode1.Attributes.Append(xaParentValue);
				XmlAttribute xaReturnValue=xDoc.CreateAttribute(this.ReturnTextField);
				xaReturnValue.Value = tabDataSource.Rows[i][this.ReturnTextField].ToString();
				xeTreeNode1.Attributes.Append(xaReturnValue);
				XmlAttribute xaNextFlag= xDoc.CreateAttribute(this.NextNodeFlag);
				if(this.NextNodeFlag!= "" && tabDataSource.Columns.Contains(this.NextNodeFlag))
				{
					xaNextFlag.Value = tabDataSource.Rows[i][this.NextNodeFlag].ToString();
				}
				else
				{
					xaNextFlag.Value = "";
				}
				xeTreeNode1.Attributes.Append(xaNextFlag);
				XmlAttribute xaForeColor = xDoc.CreateAttribute("ForeColor");
				// Both ForeColor and BgColor are taken from the level's BgColor.
				xaForeColor.Value = this.sGetColorHex(this.LevelNodeAttribute[nLevelNode].BgColor);
				xeTreeNode1.Attributes.Append(xaForeColor);
				XmlAttribute xaBgColor = xDoc.CreateAttribute("BgColor");
				xaBgColor.Value = this.sGetColorHex(this.LevelNodeAttribute[nLevelNode].BgColor);
				xeTreeNode1.Attributes.Append(xaBgColor);
				XmlAttribute xaHoverBgColor = xDoc.CreateAttribute("HoverBgColor");
				xaHoverBgColor.Value =this.sGetColorHex(this.HoverNodeBgColor);
				xeTreeNode1.Attributes.Append(xaHoverBgColor);
				XmlAttribute xaSelectedBgColor = xDoc.CreateAttribute("SelectedBgColor");
				xaSelectedBgColor.Value =this.sGetColorHex(this.SelectedNodeBgColor);
				xeTreeNode1.Attributes.Append(xaSelectedBgColor);
				// Images go in child elements rather than attributes, and ShowImageUrl is attached
				// to the ImageUrl element.
				XmlElement xeImage=xDoc.CreateElement("ImageUrl");
				xeImage.InnerText = this.LevelNodeAttribute[nLevelNode].ImageUrl;
				xeTreeNode1.AppendChild(xeImage);
				XmlAttribute xaShowImageUrl = xDoc.CreateAttribute("ShowImageUrl");
				if(this.LevelNodeAttribute[nLevelNode].ImageUrl != null && this.LevelNodeAttribute[nLevelNode].ImageUrl.Trim()!="")
				{
					xaShowImageUrl.Value = "true";
				}
				else
				{
					xaShowImageUrl.Value = "false";
				}

				xeImage.Attributes.Append(xaShowImageUrl);
				XmlElement xeImageExpand=xDoc.CreateElement("ExpandImageUrl");
				xeImageExpand.InnerText = this.LevelNodeAttribute[nLevelNode].ExpandImageUrl;
				xeTreeNode1.AppendChild(xeImageExpand);
				XmlAttribute xaControlChecked= xDoc.CreateAttribute("ControlChecked");
				// Same "0"/"1" rule as in nSaveXmlOfMain.
				if(this.ControlCheckedBoxField=="" || tabDataSource.Rows[i][this.ControlCheckedBoxField].ToString()=="" || tabDataSource.Rows[i][this.ControlCheckedBoxField].ToString()=="0" )
				{
					xaControlChecked.Value = "0";
				}
				else
				{
					xaControlChecked.Value = "1";
				}
				xeTreeNode1.Attributes.Append(xaControlChecked);
				for(int j=0; j <this.ColumnAttr.Length ;j++)
				{
					XmlElement xeColumn = xDoc.CreateElement(ColumnAttr[j].TextField);
					xeTreeNode1.AppendChild(xeColumn); 
					XmlAttribute xaColumnVisible = xDoc.CreateAttribute("Visible");
					xaColumnVisible.Value = "true";
					xeColumn.Attributes.Append(xaColumnVisible); 
					XmlAttribute xaShowTree = xDoc.CreateAttribute("ShowTree");
					xaShowTree.Value = this.ColumnAttr[j].IsShowTree.ToString();
					xeColumn.Attributes.Append(xaShowTree); 
					XmlAttribute xaColumnValue = xDoc.CreateAttribute("TextFieldValue");
					// Reads the row value directly, so every TextField must be a table column;
					// nExistMemberField checks this before Render reaches here.
					xaColumnValue.Value = tabDataSource.Rows[i][ColumnAttr[j].TextField].ToString();
					xeColumn.Attributes.Append(xaColumnValue); 
					XmlAttribute xaIsEdit = xDoc.CreateAttribute("IsEdit");
					xaIsEdit.Value = "false";
					xeColumn.Attributes.Append(xaIsEdit);
					XmlAttribute xaShowCheckBox = xDoc.CreateAttribute("ShowCheckBox");
					xaShowCheckBox.Value = ((this.IsShowCheckBox && this.ColumnAttr[j].IsShowTree) ?1:0)==1?"true":"false";
					xeColumn.Attributes.Append(xaShowCheckBox);
					XmlAttribute xaSpecialFlag = xDoc.CreateAttribute("SpecialFlagField");
					xaSpecialFlag.Value = "";
					xeColumn.Attributes.Append(xaSpecialFlag);		
					XmlAttribute xaNodeOp = xDoc.CreateAttribute("NodeOperation");
					xaNodeOp.Value = (this.ColumnAttr[j].IsShowTree?this.NodeOperation:enuNodeOperation.None).ToString();
					xeColumn.Attributes.Append(xaNodeOp);
					XmlAttribute xaOpPosition = xDoc.CreateAttribute("OpPosition");
					xaOpPosition.Value = "AllNode";
					xeColumn.Attributes.Append(xaOpPosition);
					XmlAttribute xaNavigateUrl = xDoc.CreateAttribute("NavigateUrl");
					// Link, target and command come from the row's level entry and are repeated on
					// every column element.
					xaNavigateUrl.Value = this.LevelNodeAttribute[nLevelNode].NavigateUrl;
					xeColumn.Attributes.Append(xaNavigateUrl);
					XmlAttribute xaTarget = xDoc.CreateAttribute("Target");
					xaTarget.Value = this.LevelNodeAttribute[nLevelNode].Target;
					xeColumn.Attributes.Append(xaTarget);
					XmlAttribute xaCommandName = xDoc.CreateAttribute("CommandName");
					xaCommandName.Value = this.LevelNodeAttribute[nLevelNode].CommandName;
					xeColumn.Attributes.Append(xaCommandName);
					XmlAttribute xaCheckBoxCommandName=xDoc.CreateAttribute("CheckBoxCommandName");
					xaCheckBoxCommandName.Value = this.CheckBoxCommandName;
					xeColumn.Attributes.Append(xaCheckBoxCommandName);
					string sParaNavigate="";
					XmlAttribute xaParaNavigate = xDoc.CreateAttribute("ParaNavigate");
					xaParaNavigate.Value = sParaNavigate;
					xeColumn.Attributes.Append(xaParaNavigate);	
					XmlAttribute xaColumnWidth = xDoc.CreateAttribute("ColumnWidth");
					xaColumnWidth.Value = this.ColumnAttr[j].ColumnWidth;
					xeColumn.Attributes.Append(xaColumnWidth);	
					XmlAttribute xaControlWidth = xDoc.CreateAttribute("ControlWidth");
					xaControlWidth.Value = this.ColumnAttr[j].ControlWidth;
					xeColumn.Attributes.Append(xaControlWidth);	
					XmlAttribute xaColumnAlign = xDoc.CreateAttribute("ColumnAlign");
					xaColumnAlign.Value = this.ColumnAttr[j].ColumnAlign.ToString();
					xeColumn.Attributes.Append(xaColumnAlign);	
					XmlAttribute xaDivideOfThousand = xDoc.CreateAttribute("IsDivideOfThousand");
					xaDivideOfThousand.Value = this.ColumnAttr[j].IsDivideOfShousand.ToString();
					xeColumn.Attributes.Append(xaDivideOfThousand);	
				}
			}
			// Uses the same folder fallback as the other XML files.
			if(!System.IO.Directory.Exists(this.XmlLocalDirectory))
			{
				if(ITraceDebugTree !=null)
				{
					this.ITraceDebugTree.nWriteLog(1,"工具库","UCTreeView.cs/UCTreeView,nSaveXml","不存在xml文件的文件夹本地路径");
				}
				string sPath = this.Page.Server.MapPath(this.Page.Request.ApplicationPath);
				xDoc.Save(sPath+"\\"+this.ClientID + XmlDifferentUser +".xml");
			}
			else
			{
				xDoc.Save(this.XmlLocalDirectory +"\\"+this.ClientID + XmlDifferentUser +".xml");
			}
			return 0;
		}
		/// <summary>
		/// 得到标题列
		/// </summary>
		/// <returns></returns>
		private string sGetTitleTr()
		{
			string sOut="";
			// Builds up to two table rows: the first holds the fixed title parts, the second the
			// parts that are shown but not fixed.
			sOut = sOut + "<tr height = '" + this.TitleHeight + "' >\n";
			sOut = sOut + "<td width= '100%'>\n";
			// The CSS expression sets the div's top to the scrollTop of the _DivContain element
			// that Render writes, so the fixed titles move with the scroll position of the tree
			// body.
			sOut = sOut + "<div style=\"LEFT: 0px; POSITION: relative; TOP: expression(document.getElementById('" + this.ClientID +"_DivContain').scrollTop);width:100%;z-index:999;overflow:visible;\" id= '" + this.ClientID + "_divTitle'>\n";
			sOut = sOut + "<table cellpadding = 0 cellspacing = 0   width = '100%' >";
			// Within each row the parts always appear in the order name, format, data.
			if(this.IsShowTitleName && this.IsFixTitleName)
			{
				sOut = sOut + this.sGetTitleName();
			}
			if(this.IsShowTitleFormat && this.IsFixTitleFormat)
			{
				sOut = sOut + this.sGetTitleFormat();
			}
			if(this.IsShowTitleData && this.IsFixTitleData)
			{
				sOut = sOut + this.sGetTitleData();
			}
			sOut = sOut + "</table>\n";
			sOut = sOut + "</div>\n";
			sOut = sOut + "</td>\n";
			sOut = sOut + "</tr>\n";
			// The second row is written only if at least one shown part is not fixed. The first
			// row is always written, even when it ends up holding an empty table.
			bool bIsNoFix = false;
			if(this.IsShowTitleName && !this.IsFixTitleName)
			{
				bIsNoFix = true;
			}
			if(this.IsShowTitleFormat && !this.IsFixTitleFormat)
			{
				bIsNoFix = true;
			}
			if(this.IsShowTitleData && !this.IsFixTitleData)
			{
				bIsNoFix = true;
			}
			if(bIsNoFix)
			{
				sOut = sOut + "<tr height = '" + this.TitleNoFixHeight + "' >\n";
				sOut = sOut + "<td width= '100%'>\n";
				sOut = sOut + "<table cellpadding = 0 cellspacing = 0   width = '100%' >";
				if(this.IsShowTitleName && !this.IsFixTitleName)
				{
					sOut = sOut + this.sGetTitleName();
				}
				if(this.IsShowTitleFormat && !this.IsFixTitleFormat)
				{
					sOut = sOut + this.sGetTitleFormat();
				}
				if(this.IsShowTitleData && !this.IsFixTitleData)
				{
					sOut = sOut + this.sGetTitleData();
				}
				sOut = sOut + "</table>\n";
				sOut = sOut + "</td>\n";
				sOut = sOut + "</tr>\n";
			}
			return sOut;
		}
		/// <summary>
		/// 得到标题名称行
		/// </summary>
		/// <returns></returns>
		private string sGetTitleName()
		{
			string sOut="";
			sOut = sOut + "<tr style='height:23px'>";
			// Only columns that are both Visible and IsLoad get a cell.
			for(int i=0; i < this.ColumnAttr.Length ; i++)
			{
				if(this.ColumnAttr[i].Visible && this.ColumnAttr[i].IsLoad)
				{
					// The last column of the array gets CssClass + "-End". If that column is
					// hidden, no cell in the row gets the -End class.
					if(i != this.ColumnAttr.Length -1 )
					{
						sOut = sOut + "<td   style= 'overflow:visible'  nowrap align = center   class = '" + this.CssClass+"' ";
						if(this.ColumnAttr[i].ColumnWidth !="")
						{		
							sOut = sOut + " width = " + this.ColumnAttr[i].ColumnWidth;
						}
						sOut = sOut +" bgColor ='"+ this.sGetColorHex(this.ColumnAttr[i].TitleBgColor) + "'";
						sOut = sOut + ">\n";
					}
					else
					{
						sOut = sOut + "<td   style= 'overflow:visible'  nowrap align = center  class = '" + this.CssClass+"-End'  ";
						if(this.ColumnAttr[i].ColumnWidth !="")
						{		
							sOut = sOut + " width = " + this.ColumnAttr[i].ColumnWidth;
						}
						sOut = sOut +" bgColor ='"+ this.sGetColorHex(this.ColumnAttr[i].TitleBgColor) + "'";
						sOut = sOut + ">\n";
					}
					// TitleName is written as HTML markup, followed by a non-breaking space.
					sOut = sOut + this.ColumnAttr[i].TitleName;
					sOut = sOut + "&nbsp;</td>\n";
				}
			}
			sOut = sOut + "</tr>\n";
			return sOut;
		}
		/// <summary>
		/// 得到标题数据行
		/// </summary>
		/// <returns></returns>
		private string sGetTitleData()
		{
			string sOut="";
			int nCount =0;
			// The row count is the longest TitleData array among all columns, hidden ones
			// included. For example, column A ["x","y"] and column B ["z"] give two rows, and B's
			// second cell is "&nbsp;".
			for(int j=0; j <this.ColumnAttr.Length ; j++)
			{
				if(this.ColumnAttr[j].TitleData !=null && this.ColumnAttr[j].TitleData.Length>nCount)
				{
					nCount = this.ColumnAttr[j].TitleData.Length;
				}
			}
			for(int i=0; i < nCount; i++)
			{
				sOut = sOut + "<tr style='height:23px'>";
				for(int j=0; j <this.ColumnAttr.Length ; j++)
				{
					if(this.ColumnAttr[j].Visible && this.ColumnAttr[j].IsLoad)
					{
						string sDataClass="";
						// Row i takes its CSS class from TitleDataClass[i]. Rows beyond that array
						// get an empty class, and the last column gets that class plus "-End".
						if(this.TitleDataClass!=null && this.TitleDataClass.Length>i)
						{
							sDataClass=this.TitleDataClass[i];
						}
						if(j != this.ColumnAttr.Length -1 )
						{
							sOut = sOut + "<td   style= 'overflow:visible'  nowrap   class = '" + sDataClass+"' ";
							if(this.ColumnAttr[j].ColumnWidth !="")
							{		
								sOut = sOut + " width = " + this.ColumnAttr[j].ColumnWidth;
							}
							// Only right alignment is passed through; every other ColumnAlign
							// value is rendered as centre.
							if(this.ColumnAttr[j].ColumnAlign==enuAlignType.right)
							{
								sOut = sOut + " align = '" + this.ColumnAttr[j].ColumnAlign.ToString()+"' ";
							}else
							{
								sOut = sOut + " align = 'center' ";
							}
							sOut = sOut + ">\n";
						}
						else
						{
							sOut = sOut + "<td   style= 'overflow:visible'  nowrap   class = '" + sDataClass+"-End'  ";
							if(this.ColumnAttr[j].ColumnWidth !="")
							{		
								sOut = sOut + " width = " + this.ColumnAttr[j].ColumnWidth;
							}
							if(this.ColumnAttr[j].ColumnAlign==enuAlignType.right)
							{
								sOut = sOut + " align = '" + this.ColumnAttr[j].ColumnAlign.ToString()+"' ";
							}else
							{
								sOut = sOut + " align = 'center' ";
							}
							sOut = sOut + ">\n";
						}
						string sTitleData ="";
						if(this.ColumnAttr[j].TitleData !=null && this.ColumnAttr[j].TitleData.Length>i)
						{
							// Each value is shown in a borderless, transparent text input whose
							// width comes from ControlWidth.
							sTitleData = "<input  type=text value ='" + this.ColumnAttr[j].TitleData[i]+"' ";
							if(this.ColumnAttr[j].ColumnAlign==enuAlignType.right)
							{
								sTitleData = sTitleData + " style = 'text-align:" + this.ColumnAttr[j].ColumnAlign.ToString()+"; ";
							}else
							{
								sTitleData = sTitleData + " style = 'text-align:center; ";
							}
							sTitleData = sTitleData + "border:none 0px;background-color:transparent;width:"+this.ColumnAttr[j].ControlWidth+"'" ;
							sTitleData = sTitleData + ">";
						}
						// Cells with no value for this row get a non-breaking space so they keep
						// their height.
						if(sTitleData =="")
						{
							sTitleData = "&nbsp;";
						}
						sOut = sOut + sTitleData;
						sOut = sOut + "</td>\n";
					}
				}
				sOut = sOut + "</tr>\n";
			}
			return sOut;
		}
		/// <summary>
		/// 得到标题格式行
		/// </summary>
		/// <returns></returns>
		private string sGetTitleFormat()
		{
			string sOut = "";
			string sFilePath = this.TitleFormatFilePath;
			// A missing file gives an empty string, so no format row appears.
			if(System.IO.File.Exists(sFilePath))
			{
				System.IO.StreamReader strreader = new System.IO.StreamReader(sFilePath);
				string sFormat = strreader.ReadToEnd();
				strreader.Close();
				sOut = sOut +"<tr style='height:23px'>";
				// The colspan counts every configured column, hidden ones included.
				sOut = sOut + "\t<td colspan = '"+this.ColumnAttr.Length+"'>\n";
				sOut = sOut + sFormat;
				sOut = sOut + "\t</td>";
				sOut = sOut + "</tr>\n";
			}
			return sOut;
		}

		//获取加载树形的脚本
		private string sGetOutUCTreeViewScript(string sStartLayer)
		{
			// The appended time changes the URL each second, so requests made at different times
			// use different URLs. The second path is the file-name prefix that the client extends
			// for the other XML files.
			string sXmlPath = this.XmlDirectory +"/"+ this.ClientID + this.XmlDifferentUser +".xml?time="+DateTime.Now.ToLongTimeString();
			string sXmlPathDirectory = this.XmlDirectory +"/"+ this.ClientID + this.XmlDifferentUser;
			string sScript="";
			string columns="";
			string sSpecialFlag="";
			// Only Visible and IsLoad columns go into the client column list. sSpecialFlag ends as
			// the last such column with IsShowTree. For example, Name (tree) and Amount give
			// "'Name','Amount'" and "Name".
			for(int i=0; i <this.ColumnAttr.Length; i++)
			{
				if(this.ColumnAttr[i].Visible && this.ColumnAttr[i].IsLoad)
				{
					sSpecialFlag = this.ColumnAttr[i].IsShowTree?this.ColumnAttr[i].TextField:sSpecialFlag;
					columns = columns + ",'" +this.ColumnAttr[i].TextField + "'";
				}
			}
			// Removes the leading comma left by the loop.
			columns = columns.StartsWith(",")? columns.Substring(1):columns;
			sScript +="<script language = 'javascript' type = 'text/javascript'>\n";
			// The column count argument is ColumnAttr.Length, hidden columns included. sStartLayer
			// is inserted without quotes, so it must be a script literal such as "-1".
			sScript +="\t " + this.ClientID+ " = new UCTreeView('"+this.ClientID+"', '"+this.UniqueID+"', '"+this.ID + "', '', null, false, 'UCTreeViewAdvanced', '" + sXmlPath+"','" +sXmlPathDirectory+"', '"+this.ImageDirectory+"', '"+ this.DataValueField+ "', '" + this.DataParentValueField+"'," + Convert.ToString((int)this.SelectCheckedBoxType) +",'" + this.ExpandType+"', '" + this.sGetColorHex(this.BackColor) + "', '" + this.sGetColorHex(this.HoverNodeBgColor)+ "', '" + this.sGetColorHex(this.SelectedNodeBgColor) + "', " + this.ColumnAttr.Length + ",'" + sSpecialFlag +"', "+ sStartLayer +",'" + this.StyleXslPath + "'  );\n";
			sScript +="\taddUCTreeView("+this.ClientID+");\n";
			
			// ColumnCollection is set only when at least one column passed the filter.
			if(columns!="")
			{
				sScript +="\t"+this.ClientID+".ColumnCollection = ["+ columns+"];\n";
			}
			// Loads children under the hidden root row that Render writes with id ClientID +
			// "_htmltabrow".
			sScript +="\t"+this.ClientID+".LoadChildNode('" +this.ClientID+"_htmltabrow', true );\n";
			if(this.SendXmlHttp)
			{
				// Sets the bSendXmlHttp script variable only when SendXmlHttp is on.
				sScript +="\tbSendXmlHttp = true;\n";
			}
			sScript +="\t"+this.ClientID +".LoadValue();\n";
			sScript +="</script>\n";
			return sScript;
		}

		//获取加载树形的脚本
		private string sGetOutUCTreeViewLayerScript()
		{
			string sXmlPath = this.XmlDirectory +"/"+ this.ClientID + this.XmlDifferentUser +".xml?time="+DateTime.Now.ToLongTimeString();
			string sXmlPathDirectory = this.XmlDirectory +"/"+ this.ClientID + this.XmlDifferentUser;
			string sScript="";
			string columns="";
			string sSpecialFlag="";
			// Unlike sGetOutUCTreeViewScript, this version lists every column whatever its Visible
			// or IsLoad setting, passes no start layer and never sets bSendXmlHttp.
			for(int i=0; i <this.ColumnAttr.Length; i++)
			{
				sSpecialFlag = this.ColumnAttr[i].IsShowTree?this.ColumnAttr[i].TextField:sSpecialFlag;
				columns = columns + ",'" +this.ColumnAttr[i].TextField + "'";
			}
			columns = columns.StartsWith(",")? columns.Substring(1):columns;
			sScript +="<script language = 'javascript' type = 'text/javascript'>\n";
			sScript +="\t " + this.ClientID+ " = new UCTreeView('"+this.ClientID+"', '"+this.UniqueID+"', '"+this.ID + "', '', null, false, 'UCTreeViewAdvanced', '" + sXmlPath+"','" +sXmlPathDirectory+"', '"+this.ImageDirectory+"', '"+ this.DataValueField+ "', '" + this.DataParentValueField+"'," + Convert.ToString((int)this.SelectCheckedBoxType) +",'" + this.ExpandType+"', '" + this.sGetColorHex(this.BackColor) + "', '" + this.sGetColorHex(this.HoverNodeBgColor)+ "', '" + this.sGetColorHex(this.SelectedNodeBgColor) + "', " + this.ColumnAttr.Length + ",'" + sSpecialFlag +"','" + this.StyleXslPath + "'  );\n";
			sScript +="\taddUCTreeView("+this.ClientID+");\n";
			if(columns!="")
			{
				sScript +="\t"+this.ClientID+".ColumnCollection = ["+ columns+"];\n";
			}
			sScript +="\t"+this.ClientID+".LoadChildNode('" +this.ClientID+"_htmltabrow', true );\n";
			sScript +="\t" + this.ClientID+ ".LoadValue();\n";
			sScript +="</script>\n";
			return sScript;
		}
		/// <summary>
		/// 接收回发数据
		/// </summary>
		/// <returns>true when a posted tick or selection differs from the one shown</returns>
		public virtual bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// ASP.NET calls RaisePostDataChangedEvent afterwards only if this returns true.
			return this.nReceiveCommonValue(postCollection) > 0;
		}
		/// <summary>
		/// 控件有变化的事件触发
		/// </summary>
		/// <returns>无返回值</returns>
		public virtual void RaisePostDataChangedEvent()
		{
			// Runs during the page's change-event phase after LoadPostData reported a change.
			OnTextChanged(EventArgs.Empty);
		}
		/// <summary>
		/// Holds the combined TextChanged handlers; the event accessors below add and remove
		/// delegates here.
		/// </summary>
		private EventHandler h;
		public event EventHandler TextChanged
		{
			add { h = (EventHandler)Delegate.Combine(h, value); }
			remove { h = (EventHandler)Delegate.Remove(h, value); }
		}
		/// <summary>
		/// 控件的变化的事件的执行动作
		/// </summary>
		protected virtual void OnTextChanged(EventArgs e)
		{
			if (h != null)
			{
				// Handlers receive this control as sender.
				h(this,e);
			}
		}
		// 输出流
		protected override void Render(HtmlTextWriter output)
		{
			if(this.ITraceDebugTree !=null)
			{
				this.ITraceDebugTree.nWriteLog(2,"工具类","UCTreeViewAdvanced.cs/UCTreeViewAdvanced, Render","开始时间：time="+(System.DateTime.Now)+";毫秒:"+System.DateTime.Now.Millisecond.ToString());
			}
			// 获得宽度
			Unit uintWidth = this.Width;
			// Uses the Width property's text when it is set, otherwise "100%".
			string sWidth = "100%";
			if(uintWidth != Unit.Empty)
			{
				sWidth = uintWidth.ToString();
			}
			else
			{
				sWidth = "100%";
			}
			// The whole tree is emitted only when a data source copy exists; otherwise just a
			// trace line is written.
			if(this.objDataSourceCopy != null)
			{
				Type t = GetDataSourceType(objDataSourceCopy);
				int nMemberOut = -1;
				// A DataTable source is validated against the configured fields. A String source
				// skips validation. Any other type leaves -1, so nothing is rendered.
				switch(t.Name)
				{
					case "DataTable":
					{
						nMemberOut = this.nExistMemberField((System.Data.DataTable)this.DataSource,this.DataValueField,this.ColumnAttr,this.DataParentValueField,this.DataLevelValueField);
						break;
					}
					case "String":
					{
						nMemberOut=0;
						break;
					}
				}
				if(nMemberOut ==0)
				{
					// Writes the shared images and the XSL file and registers the script resources
					// before any tree markup. Four script keys point at the same layer script
					// resource.
					ToolUtils.SaveAllResource("UCTreeView","Image");
					ToolUtils.SaveResource("XmlFile","XmlFile","UCTreeViewLayerStyle.xsl");
					ToolUtils.RegisterScritp(this.Page,"XmlHttp",output,"JSFile.JSCommon");
					ToolUtils.RegisterScritp(this.Page,"UCTreeViewLayerScript",output,"JSFile.JSUCTreeView.JSLayer");
					ToolUtils.RegisterScritp(this.Page,"UCTreeViewRowLayerScript",output,"JSFile.JSUCTreeView.JSLayer");
					ToolUtils.RegisterScritp(this.Page,"UCTreeViewNodeLayerScript",output,"JSFile.JSUCTreeView.JSLayer");
					ToolUtils.RegisterScritp(this.Page,"UCTreeViewCommonLayerScript",output,"JSFile.JSUCTreeView.JSLayer");
					if(this.ITraceDebugTree !=null)
					{
						this.ITraceDebugTree.nWriteLog(2,"工具类","UCTreeViewAdvanced.cs/UCTreeViewAdvanced, Render","开始保存数据表时间：time="+System.DateTime.Now.ToString()+";毫秒:"+System.DateTime.Now.Millisecond.ToString());
					}
					if(this.ITraceDebugTree !=null)
					{
						this.ITraceDebugTree.nWriteLog(2,"工具类","UCTreeViewAdvanced.cs/UCTreeViewAdvanced, Render","开始保存数据表2时间：time="+System.DateTime.Now.ToString()+";毫秒:"+System.DateTime.Now.Millisecond.ToString());
					}
					// Casts DataSource to DataTable before the level reset and the XML writing.
					this.nReSetLevel((System.Data.DataTable)this.DataSource);
					switch(t.Name)
					{
						case "DataTable":
						{
							// The XML files are written before the markup and script, so the paths
							// that the script receives refer to files already saved for this
							// request.
							this.nSaveXml((System.Data.DataTable)this.DataSource,1);
							break;
						}
					}
					if(this.ITraceDebugTree !=null)
					{
						this.ITraceDebugTree.nWriteLog(2,"工具类","UCTreeViewAdvanced.cs/UCTreeViewAdvanced, Render","结束保存数据表2时间：time="+System.DateTime.Now.ToString()+";毫秒:"+System.DateTime.Now.Millisecond.ToString());
					}
					if(this.ShowJSDebugInfo)
					{
						output.Write("<input value='显示调试信息' onclick = 'OutWriteInfo();' type = 'button'>");
					}
					// The id _DivContain is what the title row's expression reads scrollTop from.
					output.Write("<div style='width:"+this.DivWidth+";height:100%;overflow:auto;'  id='" + ClientID + "_DivContain'>\n");
					output.Write("<Table cellpadding =0 cellspacing = 0 style = 'width:"+sWidth+"' class ='"+this.CssClass+"'>\n");
					if(this.ShowTitle)
					{
						output.Write(this.sGetTitleTr());
					}
					// The hidden root row: layer -1, value and inputValue set to TopParentValue,
					// and zero counts. The script loads the first level of nodes beneath it.
					output.Write("<tr id = '" + this.ClientID + "_htmltabrow' style = 'display:none' inputValue ='"+this.TopParentValue+"' inputText = '' ParentValue = '' layer = '-1' isExpanded = 'true' number = '0' checkedNumber = '0' imageType = '' value ='"+this.TopParentValue+"' uctv_ClientID = '"+this.ClientID+"'><td valign = top>");
					// The values written here are placed inside the root row's cell.
					this.nOutputCommonValue(output);
					output.Write("</td></tr>\n");
					
					output.Write("</Table>\n");
					output.Write("</div>\n");
					// The script is written after the markup it refers to by id. "-1" matches the
					// root row's layer attribute.
					output.Write(sGetOutUCTreeViewScript("-1"));

				}
			}
			else
			{
				if(this.ITraceDebugTree !=null)
				{
					this.ITraceDebugTree.nWriteLog(2,"工具库","UCTreeView.cs/UCTreeView, Render","不存在数据源");
				}
			}
			if(this.ITraceDebugTree !=null)
			{
				this.ITraceDebugTree.nWriteLog(2,"工具类","UCTreeViewAdvanced.cs/UCTreeViewAdvanced, Render","结束时间：time="+(System.DateTime.Now)+";毫秒:"+System.DateTime.Now.Millisecond.ToString());
			}
		}
	}
}
