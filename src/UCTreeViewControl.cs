/*
 * An ASP.NET server control that turns a tree-shaped DataTable into XML files and an HTML shell,
 * and a client-side UCTreeView object then builds the tree from those files. Render first checks
 * that every configured field is a column of the source table. It then writes the common settings,
 * the main node list, the layered node files and the dropdown files, and emits the table, a hidden
 * root row and the start-up script. On postback, LoadPostData stores the posted collection, and
 * nReceiveData later copies the values posted for each cell back into DataSource. Every file name
 * is built from ClientID plus XmlDifferentUser.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Collections.Specialized;
using System.Xml;

namespace WebCtrl
{
	/// <summary>
	///		UCTreeViewControl 的摘要说明。
	/// </summary>
	[System.Web.UI.ToolboxDataAttribute("<{0}:UCTreeViewControl runat=server></{0}:UCTreeViewControl>")]
	[System.ComponentModel.DefaultPropertyAttribute("DataSource")]
	public class UCTreeViewControl : WebCtrl.UCTreeViewBase , IPostBackDataHandler
	{

		/// <summary>
		/// 是否显示
		/// </summary>
		bool bShowTitle = false;
		
		/// <summary>
		/// 节点数据列集合
		/// </summary>
		UCTreeViewColumnCollection	ucTreeViewColumns = null;

		/// <summary>
		/// 获取前台传过来的的节点,列的数据集合
		/// </summary>
		NameValueCollection  receiveNameValue = null;



		/// <summary>
		/// Backing delegate for TextChanged; OnTextChanged invokes it when
		/// RaisePostDataChangedEvent runs after a postback.
		/// </summary>
		private EventHandler TextChangedEvent;
		/// <summary>
		/// 回发数据改变时触发
		/// </summary>
		public event EventHandler TextChanged 
		{
			add{ TextChangedEvent += value; } remove{ TextChangedEvent -= value; }
		} 




		#region  层级属性
		
		/// <summary>
		/// 第一层节点属性
		/// </summary>
		private LevelRelationAttribute [] recLevelNodeAttribute ;

		/// <summary>
		/// 第一层节点属性
		/// </summary>
		[
			Category("Data"),			
			Bindable(true),
			Description("节点中与级别有关的属性数组。"),
			DefaultValue("")
		] 
		public LevelRelationAttribute [] LevelNodeAttribute
		{
			get 
			{
				return recLevelNodeAttribute;
			}
			set 
			{
				// A null assignment is replaced by a one-element default array, so the XML writers
				// that read Length and index into this array get a level-0 entry.
				if( value != null )
				{
					recLevelNodeAttribute = value;
				}
				else
				{
					// Default level: Level 0, white background, no images, empty command and URL,
					// and target "_blank".
					recLevelNodeAttribute = new LevelRelationAttribute[1];
					recLevelNodeAttribute[0] = new LevelRelationAttribute();
					recLevelNodeAttribute[0].Level = 0 ;
					recLevelNodeAttribute[0].BgColor = Color.White;
					recLevelNodeAttribute[0].ImageUrl = "" ;
					recLevelNodeAttribute[0].ExpandImageUrl = "";
					recLevelNodeAttribute[0].CommandName = "";
					recLevelNodeAttribute[0].NavigateUrl = "";
					recLevelNodeAttribute[0].Target = "_blank";
				}
			}
		}
		#endregion

		#region    树的列属性
		/// <summary>
		/// 树中的列属性
		/// </summary>
		[
			Category("Data"),			
			Bindable(true),
			Description("列集合。"),
			DefaultValue("")
		] 
		public UCTreeViewColumnCollection TreeViewColumns
		{
			get 
			{
				return ucTreeViewColumns;
			}
			set 
			{
				ucTreeViewColumns = value;
			}	
		}
		#endregion  树的列属性

		#region    是否显示标题
		/// <summary>
		/// 是否显示标题
		/// </summary>
		[
			Category("Data") ,			
			Bindable(true) ,
			Description("显示标题。"),
			DefaultValue("false")
		] 
		public bool ShowTitle
		{
			get 
			{
				return bShowTitle;
			}
			set 
			{
				bShowTitle = value;
			}
		}
		#endregion    是否显示标题



		#region 判断表中字段是否存在

		/// <summary>
		/// 判断表中字段是否存在
		/// </summary>
		/// <param name="tabDataSource">待检查的表</param>
		/// <param name="sDataValueField">树中Value栏位</param>
		/// <param name="sDataParentValueField">树中父级栏位</param>
		/// <param name="sColumnField">树中显示的栏位</param>
		/// <returns>0 表示存在 -1 表示不存在</returns>
		private int nExistMemberField( DataTable tabDataSource , string sDataValueField , UCTreeViewColumnCollection ucTreeViewColumns , 
			string sDataParentValueField ,string sDataLevelValueField)
		{
			// Validation runs in two passes. The first pass checks only that the required field
			// names are non-empty and returns -1 at once if any is empty. The second pass checks
			// that each named field exists as a column of the table. The method returns 0 only
			// when both passes find nothing; warnings are logged but never change the result.
			if (ITraceDebugTree != null)
			{
				ITraceDebugTree.nWriteLog(1, "工具库", "UCTreeViewControl.cs/UCTreeViewControl,nExistMemberField,  tabDataSource=" , tabDataSource , tabDataSource.GetType())  ;
				ITraceDebugTree.nWriteLog(1, "工具库", "UCTreeViewControl.cs/UCTreeViewControl,nExistMemberField" , "sDataValueField=" + sDataValueField + ",sDataParentValueField="+sDataParentValueField)  ;
				ITraceDebugTree.nWriteLog(1, "工具库", "UCTreeViewControl.cs/UCTreeViewControl,nExixtMemberField",ucTreeViewColumns,typeof(UCTreeViewColumnCollection) ) ;
			}

			// sWarning collects problems that are only logged, while sErr collects problems that
			// make the method return -1; each entry ends with a comma.
			string sWarning = "" ;
			string sErr = "";

			// The level, parent and value field names are all required; each empty name adds its
			// own message, so several can appear in one error text.
			if ( sDataLevelValueField == null || sDataLevelValueField == "")
			{
				sErr = sErr + "树级别字段为空,";
			}

			if (sDataParentValueField == null || sDataParentValueField == "")
			{
				sErr = sErr + "树父级字段为空,";
			}

			if (sDataValueField == null || sDataValueField == "")
			{
				sErr = sErr + "树Value字段为空,";
			}

			// The null guard lets a missing column collection pass this loop. An empty TextField
			// is an error, but an empty AssistantTextField is only a warning.
			for (int i = 0; ucTreeViewColumns != null && i < ucTreeViewColumns.Count ; i++)
			{
				if (ucTreeViewColumns[i].TextField == null || ucTreeViewColumns[i].TextField == "" )
				{
					sErr = sErr + "显示列中第" + i.ToString() + "列为空,"  ;
				}

                if (ucTreeViewColumns[i].AssistantTextField == null || ucTreeViewColumns[i].AssistantTextField == "")
                {
                    sWarning = sWarning + "第" + i.ToString() + "列的辅助列为空,";
                }

				// Column kinds are told apart by their exact runtime type name, so a class with
				// another name never matches these cases. In this pass only navigate columns get a
				// further check, and an empty parameter field there is only a warning.
				switch (ucTreeViewColumns[i].GetType().Name)
				{
					case "NavigateColumnAttribute"  :
						NavigateColumnAttribute navColumnAttribute = (NavigateColumnAttribute)(ucTreeViewColumns[i]) ;

						for( int j = 0 ; navColumnAttribute.ParamField != null &&  j < navColumnAttribute.ParamField.Length ; j ++)
						{
							if ( navColumnAttribute.ParamField[j] == null || navColumnAttribute.ParamField[j] == "")
							{
								sWarning = sWarning + "第" + i.ToString() + "列(导航列)的第"+ j.ToString() + "参数列为空,"  ;
							}
						}

						break ;

				}

			}

			if (ITraceDebugTree != null)
			{
				ITraceDebugTree.nWriteLog(1, "工具库", "UCTreeViewControl.cs/UCTreeViewControl,nExistMemberField",
					"树节点中为空的字段："+ sWarning) ;
			}

			// 该字段为空 ，则不检擦存在不存在权限 警误赏置为必须存在的字段
			if ( sErr.Length != 0 )
			{
				if (ITraceDebugTree != null)
				{
					ITraceDebugTree.nWriteLog(1, "工具库", "UCTreeViewControl.cs/UCTreeViewControl,nExistMemberField",
						"树节点中为空的字段："+ sErr) ;
				}

				// Returning here keeps the Columns.Contains lookups below from running with empty
				// field names.
				return -1;
			}

			// Second pass: every non-empty name must be a column of the table, and each missing
			// one is appended to sErr.
			if ( !tabDataSource.Columns.Contains(sDataValueField))
			{
				sErr = sErr + "树Value字段" + sDataValueField + ",";
			}

			if ( !tabDataSource.Columns.Contains( sDataParentValueField))
			{
				sErr = sErr + "树父级字段"+ sDataParentValueField + ",";
			}

			if ( !tabDataSource.Columns.Contains( sDataLevelValueField))
			{
				sErr = sErr + "树级别字段" + sDataLevelValueField + ",";
			}

			// Each display column's TextField must exist. Extra checks depend on the column type:
			// a navigate column's assistant field is checked only when it is set, and its empty
			// parameter fields are skipped.
			for (int i = 0; ucTreeViewColumns != null && i < ucTreeViewColumns.Count; i ++)
			{
				if ( !tabDataSource.Columns.Contains( ucTreeViewColumns[i].TextField ))
				{
					sErr = sErr + "显示列中第" + i.ToString() + "列字段" + ucTreeViewColumns[i].TextField + "," ;
				}

				switch( ucTreeViewColumns[i].GetType().Name )
				{
					case "NavigateColumnAttribute"  :

						NavigateColumnAttribute navColumnAttribute = (NavigateColumnAttribute)(ucTreeViewColumns[i]) ;

						if (navColumnAttribute.AssistantTextField != null && navColumnAttribute.AssistantTextField != "" && !tabDataSource.Columns.Contains( navColumnAttribute.AssistantTextField))
						{
							sErr = sErr + "第" + i.ToString() + "列(导航列)的辅助列字段" + navColumnAttribute.AssistantTextField + ","  ;		
						}

						for( int j = 0 ; navColumnAttribute.ParamField != null &&  j < navColumnAttribute.ParamField.Length ; j ++)
						{
							if ( navColumnAttribute.ParamField[j] == null || navColumnAttribute.ParamField[j] == "")
							{
								continue ;
							}

							if ( !tabDataSource.Columns.Contains( navColumnAttribute.ParamField[j] ) )
							{
								sErr = sErr + "第" + i.ToString() + "列(导航列)的第"+ j.ToString() + "参数列字段" + navColumnAttribute.ParamField[j] + ","  ;
							}
						}

						break ;

					case "DropDownListColumnAttribute"  :

						DropDownListColumnAttribute ddlColumnAttribute = (DropDownListColumnAttribute)(ucTreeViewColumns[i]) ;

						// For dropdown columns the assistant field is looked up whether or not it
						// is set, unlike the navigate case.
						if ( !tabDataSource.Columns.Contains( ddlColumnAttribute.AssistantTextField))
						{
							sErr = sErr + "第" + i.ToString() + "列(下拉列)的辅助列字段" + ddlColumnAttribute.AssistantTextField + ","  ;
						}
						break ;

					case "RelationDDLColumnAttribute" :

						RelationDDLColumnAttribute reDDLColumnAttribute = (RelationDDLColumnAttribute)(ucTreeViewColumns[i]) ;

						if ( !tabDataSource.Columns.Contains( reDDLColumnAttribute.AssistantTextField))
						{
							sErr = sErr + "第" + i.ToString() + "列(关联列)的辅助列字段" + reDDLColumnAttribute.AssistantTextField + ","  ;
						}

						// The child and parent fields of a relation column are looked up only when
						// they are not "".
						if (reDDLColumnAttribute.ChildColumnTextField != "" && !tabDataSource.Columns.Contains( reDDLColumnAttribute.ChildColumnTextField))
						{
							sErr = sErr + "第" + i.ToString() + "列(关联列)的子级字段" + reDDLColumnAttribute.ChildColumnTextField + ","  ;
						}

						if (reDDLColumnAttribute.ParentColumnTextField != "" && !tabDataSource.Columns.Contains( reDDLColumnAttribute.ParentColumnTextField))
						{
							sErr = sErr + "第" + i.ToString() + "列(关联列)的父级字段" + reDDLColumnAttribute.ParentColumnTextField + ","  ;
						}

						break ;
				}

			}

			// Any missing column gives -1, and Render then writes no XML and no HTML.
			if ( sErr.Length != 0)
			{
				if (ITraceDebugTree != null)
				{
					ITraceDebugTree.nWriteLog(1, "工具库", "UCTreeViewControl.cs/UCTreeViewControl,nExistMemberField",
						"表中不存在的字段有：" + sErr);
				}

				return -1 ;
			}

			return 0 ;
		}

	

		#endregion

		#region 保存Xml文件

		/// <summary>
		/// Render calls this overload. It makes a copy of the table with a 1-based sort column,
		/// then writes the common settings file, the main node file (from the unmodified table),
		/// the layer files (from the copy), and one data file for each dropdown column.
		/// </summary>
		private int nSaveXml(DataTable tabDataSource , int nStartLevel )
		{
		
			int nRes = 0 ;

			// 增加在节点中的排序字段

			if ( tabDataSource != null )
			{
				// nSaveXmlOfLayer removes rows from the table it is given, so it works on this
				// copy, and the caller's table keeps all its rows and gets no extra column.
				DataTable dtDataSourceCopy = tabDataSource.Copy();

				dtDataSourceCopy.TableName = "DataSourceCopy";

				// UCTreeViewSortId records the original row order: rows 0, 1, 2 get 1, 2, 3.
				// nSaveXmlOfLayer sorts each Select result on it, so the order within a layer
				// matches the source table.
				dtDataSourceCopy.Columns.Add("UCTreeViewSortId", typeof(int) );

				for (int i = 0 ; i < dtDataSourceCopy.Rows.Count ; i ++)
				{
					dtDataSourceCopy.Rows[i]["UCTreeViewSortId"] =  i + 1 ;
				}

				// Each of these calls writes its own file, so their order only decides which file
				// is written first.
				nSaveXmlOfCommon();

				nSaveXmlOfMain(tabDataSource );
			
				nSaveXmlOfLayer(dtDataSourceCopy );

				// 保存下拉列的数据
				for (int i = 0 ; i < TreeViewColumns.Count ; i ++)
				{
					// The `is` test also accepts subclasses of DropDownListColumnAttribute, unlike
					// the exact type-name comparisons used elsewhere.
					if ( TreeViewColumns[i] is DropDownListColumnAttribute )
					{
						nSaveDDLXml((DropDownListColumnAttribute)TreeViewColumns[i], TreeViewColumns[i].TextField);
					}
				}
			}


			return nRes;
		}


		/// <summary>
		/// 存储主树xml文件
		/// </summary>
		/// <param name="tabDataSource"></param>
		/// <returns></returns>
		private int nSaveXmlOfMain(DataTable tabDataSource)
		{
			// One TreeNode per row under a TreeTable root carrying ExpandLevel. The attribute
			// names are the configured field names, so with DataValueField "Id" each node gets
			// Id="…".
			int nRes = 0 ;

			XmlDocument xmlTreeDoc = new XmlDocument() ;
			xmlTreeDoc.PreserveWhitespace = false ;

			// 创建根节点
			XmlElement root = xmlTreeDoc.CreateElement("TreeTable");
			xmlTreeDoc.AppendChild(root) ;

			// 放到根节点中
			XmlAttribute xmlElementAtt = xmlTreeDoc.CreateAttribute("ExpandLevel");
			xmlElementAtt.Value = ExpandLevel.ToString();
			root.Attributes.Append(xmlElementAtt);


			for (int i = 0 ; tabDataSource != null && i < tabDataSource.Rows.Count ; i ++)
			{
				
				XmlElement xmlElement = xmlTreeDoc.CreateElement("TreeNode");
				root.AppendChild(xmlElement) ;

				XmlAttribute xmlAttr = xmlTreeDoc.CreateAttribute(DataValueField);
				xmlAttr.Value = tabDataSource.Rows[i][DataValueField].ToString();			
				xmlElement.Attributes.Append(xmlAttr);

				xmlAttr = xmlTreeDoc.CreateAttribute(DataParentValueField);
				xmlAttr.Value = tabDataSource.Rows[i][DataParentValueField].ToString();
				xmlElement.Attributes.Append(xmlAttr);

				xmlAttr = xmlTreeDoc.CreateAttribute(ReturnTextField);
				xmlAttr.Value = tabDataSource.Rows[i][ReturnTextField].ToString();
				xmlElement.Attributes.Append(xmlAttr);

				// The NextNodeFlag attribute is always added. Its value is "" when the field is
				// not set or the table has no such column.
				xmlAttr = xmlTreeDoc.CreateAttribute(NextNodeFlag);
				if ( NextNodeFlag != "" &&  tabDataSource.Columns.Contains(NextNodeFlag) )
				{
					xmlAttr.Value = tabDataSource.Rows[i][NextNodeFlag].ToString();
				}
				else
				{
					xmlAttr.Value = "";
				}

				xmlElement.Attributes.Append(xmlAttr);

				xmlAttr = xmlTreeDoc.CreateAttribute("ControlChecked");
				// ControlChecked is "1" only when the checkbox field is set and the row value is
				// neither "" nor "0". For example "2" gives "1", while "0" and DBNull (whose
				// ToString is "") give "0".
				if ( ControlCheckedBoxField != "" && tabDataSource.Rows[i][ControlCheckedBoxField].ToString() != "" 
					&& tabDataSource.Rows[i][ControlCheckedBoxField].ToString() != "0" )
				{
					xmlAttr.Value = "1";
				}
				else
				{
					xmlAttr.Value = "0";
				}

				xmlElement.Attributes.Append(xmlAttr);

				xmlAttr = xmlTreeDoc.CreateAttribute("CheckBoxCommandName");
				xmlAttr.Value = CheckBoxCommandName;
				xmlElement.Attributes.Append(xmlAttr);

				// UCLayer holds the row's level value as text, so the client can match it against
				// the LayerTotal entries in the common file.
				xmlAttr = xmlTreeDoc.CreateAttribute("UCLayer");
				xmlAttr.Value = tabDataSource.Rows[i][DataLevelValueField].ToString();
				xmlElement.Attributes.Append(xmlAttr);
					
			}

			// 存储xml文件

			if ( !System.IO.Directory.Exists( XmlLocalDirectory ))
			{
				// When XmlLocalDirectory does not exist, the file goes into the folder that
				// Request.ApplicationPath maps to. With ClientID "tv1" and XmlDifferentUser "_u"
				// the name is "tv1_u_Main.xml".
				if (ITraceDebugTree != null)
				{
					ITraceDebugTree.nWriteLog(1, "工具库", "UCTreeView.cs/UCTreeView,nSaveXml" , "不存在xml文件的文件夹本地路径");
				}

				string strPath = this.Page.Server.MapPath(this.Page.Request.ApplicationPath);
				xmlTreeDoc.Save(strPath +  "\\" + this.ClientID + XmlDifferentUser + "_Main.xml");	
			}
			else
			{
				xmlTreeDoc.Save( XmlLocalDirectory + "\\" + this.ClientID + XmlDifferentUser + "_Main.xml");	
			}


			return nRes ;
		}

		/// <summary>
		/// 存储公共树的树
		/// </summary>
		/// <returns></returns>
		private int nSaveXmlOfCommon()
		{
		
			// Settings shared by all nodes: the hover and selected colours on the root, a
			// ColumnNode with one child per display column, and a ColumnLayer with one LayerTotal
			// per configured level. The result is saved as ClientID + XmlDifferentUser +
			// "_Common.xml".
			int nRes = 0 ;

			XmlDocument xmlTreeDoc = new XmlDocument() ;
			xmlTreeDoc.PreserveWhitespace = false ;

			// 创建根节点
			XmlElement root = xmlTreeDoc.CreateElement("TreeTable");
			xmlTreeDoc.AppendChild(root) ;

			// 放鼠标悬停颜色到根节点中
			XmlAttribute xmlElementAtt = xmlTreeDoc.CreateAttribute("HoverBgColor");
			xmlElementAtt.Value = sGetColorHex(HoverNodeBgColor);
			root.Attributes.Append(xmlElementAtt);

			// 放选中时颜色到根节点中
			xmlElementAtt = xmlTreeDoc.CreateAttribute("SelectedBgColor");
			xmlElementAtt.Value = sGetColorHex(SelectedNodeBgColor);
			root.Attributes.Append(xmlElementAtt);

			// 树列的节点
			XmlElement treeColumnElement = xmlTreeDoc.CreateElement("ColumnNode");
			root.AppendChild(treeColumnElement) ;

			// 保存列
			for (int i = 0 ; i < TreeViewColumns.Count ; i ++)
			{
				// Each column's element is named after its TextField, the same name the layer
				// files use for that column's value element, so the two files can be matched by
				// field name.
				XmlElement xmlElement = xmlTreeDoc.CreateElement(TreeViewColumns[i].TextField);
				treeColumnElement.AppendChild(xmlElement) ;
			
				XmlAttribute xmlAttr = xmlTreeDoc.CreateAttribute("Visible");
				xmlAttr.Value = TreeViewColumns[i].Visible.ToString();			
				xmlElement.Attributes.Append(xmlAttr);
			
				// 是否显示树添加入Xml文件中
				xmlAttr = xmlTreeDoc.CreateAttribute("ShowTree");
				xmlAttr.Value = TreeViewColumns[i].IsShowTree.ToString(); 
				xmlElement.Attributes.Append(xmlAttr);

				// 是否可以编辑
				xmlAttr = xmlTreeDoc.CreateAttribute("IsEdit");
				// Only a column whose type name is exactly TextColumnAttribute can be editable;
				// every other column writes False.
				bool bIsEdit = TreeViewColumns[i].GetType().Name =="TextColumnAttribute"? 
					((TextColumnAttribute)TreeViewColumns[i]).IsEdit : false;
				xmlAttr.Value = bIsEdit.ToString(); 
				xmlElement.Attributes.Append(xmlAttr);

				// 增加复选框
				xmlAttr = xmlTreeDoc.CreateAttribute("ShowCheckBox");
				xmlAttr.Value = TreeViewColumns[i].IsShowCheckBox.ToString(); 
				xmlElement.Attributes.Append(xmlAttr);

				// 增加status
				xmlAttr = xmlTreeDoc.CreateAttribute("SpecialFlagField");
				xmlAttr.Value = TreeViewColumns[i].SpecialFlagField; 
				xmlElement.Attributes.Append(xmlAttr);

				xmlAttr = xmlTreeDoc.CreateAttribute("ForeColorField");
				xmlAttr.Value = TreeViewColumns[i].ForeColorField; 
				xmlElement.Attributes.Append(xmlAttr);

				// 增加操作的类型
				xmlAttr = xmlTreeDoc.CreateAttribute("NodeOperation");
				// NodeOperation is Navigate or ClickCommand when the type name matches, and None
				// otherwise.
				enuNodeOperation enuOperationType = enuNodeOperation.None ;

				if ( TreeViewColumns[i].GetType().Name == "NavigateColumnAttribute" )
				{
					enuOperationType = enuNodeOperation.Navigate;
				}

				if ( TreeViewColumns[i].GetType().Name == "ClickCommandColumnAttribute" )
				{
					enuOperationType = enuNodeOperation.ClickCommand;
				}

				xmlAttr.Value = enuOperationType.ToString() ; 
				xmlElement.Attributes.Append(xmlAttr);

				// 增加操作类型的显示位置
				XmlAttribute opPositionAttr = xmlTreeDoc.CreateAttribute("OpPosition");
                // These attributes are appended with default values before the type switch runs.
                // The switch keeps references to them and only reassigns Value, so the appended
                // attributes change in place.
                opPositionAttr.Value = "AllNode";
				xmlElement.Attributes.Append(opPositionAttr);

				// 复选框的命令名称
				xmlAttr = xmlTreeDoc.CreateAttribute("CheckBoxCommandName");
				xmlAttr.Value = CheckBoxCommandName;
				xmlElement.Attributes.Append(xmlAttr);

				// 导航列的共有属性
				XmlAttribute navigateUrlAttr = xmlTreeDoc.CreateAttribute("NavigateUrl");
				navigateUrlAttr.Value = "";
				xmlElement.Attributes.Append(navigateUrlAttr);

				XmlAttribute targetAttr = xmlTreeDoc.CreateAttribute("Target");
				targetAttr.Value = "";
				xmlElement.Attributes.Append(targetAttr);

				// 单击命令列的共有属性
				XmlAttribute commandNameAttr = xmlTreeDoc.CreateAttribute("CommandName");
				commandNameAttr.Value = "";
				xmlElement.Attributes.Append(commandNameAttr);

				XmlAttribute paraNavigateAttr = xmlTreeDoc.CreateAttribute("ParaNavigate");
				paraNavigateAttr.Value = "";
				xmlElement.Attributes.Append(paraNavigateAttr);


				// 显示的列的宽度
				xmlAttr = xmlTreeDoc.CreateAttribute("ColumnWidth");
				xmlAttr.Value = TreeViewColumns[i].ColumnWidth;
				xmlElement.Attributes.Append(xmlAttr);

				// 显示列的控件宽度
				xmlAttr = xmlTreeDoc.CreateAttribute("ControlWidth");
				xmlAttr.Value = TreeViewColumns[i].ControlWidth;
				xmlElement.Attributes.Append(xmlAttr);

				// 显示列的对齐方式
				xmlAttr = xmlTreeDoc.CreateAttribute("ColumnAlign");
				xmlAttr.Value = TreeViewColumns[i].ColumnAlign.ToString();
				xmlElement.Attributes.Append(xmlAttr);

				// 显示否显示列是否显示千分位
				xmlAttr = xmlTreeDoc.CreateAttribute("IsDivideOfThousand");
				xmlAttr.Value = TreeViewColumns[i].IsDivideOfShousand.ToString();
				xmlElement.Attributes.Append(xmlAttr);

				// 列的标志
				xmlAttr = xmlTreeDoc.CreateAttribute("ColumnFlag");
				xmlAttr.Value = "Column";
				xmlElement.Attributes.Append(xmlAttr);

				// 增加是否加载
				xmlAttr = xmlTreeDoc.CreateAttribute("IsLoad");
				xmlAttr.Value = TreeViewColumns[i].IsLoad.ToString() ;
				xmlElement.Attributes.Append(xmlAttr);

				// 辅助列
				xmlAttr = xmlTreeDoc.CreateAttribute("AssistantText");
				xmlAttr.Value = TreeViewColumns[i].AssistantTextField ;
				xmlElement.Attributes.Append(xmlAttr);

				// 控件文本列
				xmlAttr = xmlTreeDoc.CreateAttribute("ControlText");
				xmlAttr.Value = TreeViewColumns[i].ControlTextField  ;
				xmlElement.Attributes.Append(xmlAttr);

				// 列的类型
				xmlAttr = xmlTreeDoc.CreateAttribute("ColumnType");
				xmlAttr.Value = TreeViewColumns[i].GetType().Name;
				xmlElement.Attributes.Append(xmlAttr);


				// Column-type-specific settings go on the same column element; types not listed
				// keep the defaults set above.
				switch( TreeViewColumns[i].GetType().Name )
				{
					case "NavigateColumnAttribute" :
			
						NavigateColumnAttribute nav = (NavigateColumnAttribute)(TreeViewColumns[i]);

						opPositionAttr.Value = nav.ColumnOperationPosition.ToString();
						navigateUrlAttr.Value = nav.NavigateUrl;
						targetAttr.Value = nav.Target;

						string sValue = "";
						// Parameter fields are joined with commas and the leading comma is
						// dropped: ["a","b"] becomes ",a,b" and then "a,b". A null array gives "".
						for (int j = 0 ; nav.ParamField != null && j < nav.ParamField.Length ; j ++)
						{
							sValue = sValue + "," + nav.ParamField[j] ;
						}
					
						sValue  = sValue.StartsWith(",")? sValue.Substring(1) : sValue ;

						paraNavigateAttr.Value = sValue;
						break ;
					case "ClickCommandColumnAttribute":

						ClickCommandColumnAttribute col = (ClickCommandColumnAttribute)(TreeViewColumns[i]);

						opPositionAttr.Value = col.ColumnOperationPosition.ToString();
						commandNameAttr.Value = col.CommandName ;
						
						break;
					case "DropDownListColumnAttribute":

						DropDownListColumnAttribute  ddlColumnAttribute =(DropDownListColumnAttribute )TreeViewColumns[i];
						// Dropdown columns add the command name that is raised when the selection
						// changes.
						XmlAttribute  ddlChangedCommandNameAttribute = xmlTreeDoc.CreateAttribute("ChangeCommandName");
						ddlChangedCommandNameAttribute.Value = ddlColumnAttribute.ChangedCommandName;
						xmlElement.Attributes.Append(ddlChangedCommandNameAttribute);

						
						break ;

					case "RelationDDLColumnAttribute":
												
						RelationDDLColumnAttribute	  relationColumnAttribute =(RelationDDLColumnAttribute )TreeViewColumns[i];
						XmlAttribute		changedCommandNameAttribute = xmlTreeDoc.CreateAttribute("ChangeCommandName");
						changedCommandNameAttribute.Value = relationColumnAttribute.ChangedCommandName;
						xmlElement.Attributes.Append(changedCommandNameAttribute);

						// 关联的父级列：其选定值筛选本列的下拉数据
						XmlAttribute parentColumnAttribute = xmlTreeDoc.CreateAttribute("ParentColumn");
						parentColumnAttribute.Value = relationColumnAttribute.ParentColumnTextField;
						xmlElement.Attributes.Append(parentColumnAttribute);
						
						break ;

					case "ButtonColumnAttribute":
						ButtonColumnAttribute btnColumnAttribute = (ButtonColumnAttribute)TreeViewColumns[i] ;
						// In this file a button column writes its CommandName into the
						// ChangeCommandName attribute.
						XmlAttribute  buttonCommandNameAttribute = xmlTreeDoc.CreateAttribute("ChangeCommandName");
						buttonCommandNameAttribute.Value = btnColumnAttribute.CommandName ;

						xmlElement.Attributes.Append(buttonCommandNameAttribute);

						break ;

				}


			}

			// 树的层次设置
			XmlElement treeLayerElement = xmlTreeDoc.CreateElement("ColumnLayer");
			root.AppendChild(treeLayerElement) ;
			// One LayerTotal per LevelNodeAttribute entry, keyed by the Level value in UCLayer.
			for (int i = 0 ; i < LevelNodeAttribute.Length ; i ++)
			{
				XmlElement totalLayerElement = xmlTreeDoc.CreateElement("LayerTotal");
				treeLayerElement.AppendChild(totalLayerElement) ;
			
				XmlAttribute xmlAttr = xmlTreeDoc.CreateAttribute("UCLayer");
				xmlAttr.Value =  LevelNodeAttribute[i].Level.ToString(); 
				totalLayerElement.Attributes.Append(xmlAttr);
			
				xmlAttr = xmlTreeDoc.CreateAttribute("ForeColor");
				xmlAttr.Value =  sGetColorHex(LevelNodeAttribute[i].BgColor); 
				totalLayerElement.Attributes.Append(xmlAttr);

				xmlAttr = xmlTreeDoc.CreateAttribute("BgColor");
				xmlAttr.Value =  sGetColorHex(LevelNodeAttribute[i].BgColor); ; 
				totalLayerElement.Attributes.Append(xmlAttr);

				// 增加图片
				xmlAttr = xmlTreeDoc.CreateAttribute("ImageUrl");
				xmlAttr.Value = LevelNodeAttribute[i].ImageUrl ;
				totalLayerElement.Attributes.Append(xmlAttr);

				// 增加图片
				xmlAttr = xmlTreeDoc.CreateAttribute("ShowImageUrl");

				// ShowImageUrl is "true" only for a non-null ImageUrl that is not blank after
				// trimming, so "  " gives "false".
				if ( LevelNodeAttribute[i].ImageUrl !=null && LevelNodeAttribute[i].ImageUrl.Trim() != "" )
				{
					xmlAttr.Value = "true" ;
				}
				else
				{
					xmlAttr.Value = "false";
				}
				totalLayerElement.Attributes.Append(xmlAttr);

				xmlAttr = xmlTreeDoc.CreateAttribute("ExpandImageUrl");
				xmlAttr.Value = LevelNodeAttribute[i].ExpandImageUrl ;
				totalLayerElement.Attributes.Append(xmlAttr);

				xmlAttr = xmlTreeDoc.CreateAttribute("NavigateUrl");
				xmlAttr.Value = LevelNodeAttribute[i].NavigateUrl;
				totalLayerElement.Attributes.Append(xmlAttr);

				xmlAttr = xmlTreeDoc.CreateAttribute("Target");
				xmlAttr.Value = LevelNodeAttribute[i].Target;
				totalLayerElement.Attributes.Append(xmlAttr);

				xmlAttr = xmlTreeDoc.CreateAttribute("CommandName");
				xmlAttr.Value = LevelNodeAttribute[i].CommandName; 
				totalLayerElement.Attributes.Append(xmlAttr);
			}

		

			// 存储xml文件

			if ( !System.IO.Directory.Exists( XmlLocalDirectory ))
			{
				// Same fallback to the application root as for the main file.
				string strPath = this.Page.Server.MapPath(this.Page.Request.ApplicationPath);
				xmlTreeDoc.Save(strPath +  "\\" + this.ClientID + XmlDifferentUser + "_Common.xml");	
			}
			else
			{
				xmlTreeDoc.Save( XmlLocalDirectory + "\\" + this.ClientID + XmlDifferentUser + "_Common.xml");	
			}


			return nRes ;
		}


        /// <summary>
        /// Splits the copied table into layer files breadth-first. The first pass takes the root
        /// rows. Each later pass also takes rows whose parent is one of the values taken in the
        /// pass before. There are at most three passes, and any rows left over become one final
        /// table. Example: A (parent ""), B under A, C under B, D under C gives A, B, C in Layer1–3
        /// and D in Layer4.
        /// </summary>
        protected int nSaveXmlOfLayer(DataTable dtDataSourceCopy)
        {
            int nRes = 0;

            // 存储林一层树 -1节点数,0层目录,1层目录，2层目录，将这些子表放于集合中
            int nNewLayerCount = 0;
            ArrayList otherLayerList = new ArrayList();
            // A row counts as a root when its value equals its own parent, or its parent is
            // TopParentValue, or its parent is "". Both sides are converted to string so numeric
            // and text keys compare the same way in the DataTable filter expression.
            string sDataParentValueFields = " Convert([" + DataValueField + "],'System.String') = Convert([" + DataParentValueField
                + "],'System.String') or Convert([" + DataParentValueField + "],'System.String')='" + TopParentValue + "' ";
            sDataParentValueFields = sDataParentValueFields + " or Convert([" + DataParentValueField + "], 'System.String')='' ";

            string sParent = "";

            while (dtDataSourceCopy.Rows.Count > 0 && nNewLayerCount < 3)
            {
                DataTable tabChild = new DataTable("TreeNode");
                tabChild = dtDataSourceCopy.Clone();
                // Rows already taken were removed from the copy, so the root clause matches
                // nothing after the first pass, and the appended "in (…)" clause picks the
                // children of the last pass.
                DataRow[] drs = dtDataSourceCopy.Select(sDataParentValueFields + sParent, "UCTreeViewSortId asc ");

                nNewLayerCount++;
                sParent = "";

                // 保存ValueField
                if (drs != null && drs.Length > 0)
                {
                    for (int i = 0; i < drs.Length; i++)
                    {
                        // Single quotes are doubled for the filter literal, so a value O'Neil is
                        // written as 'O''Neil'.
                        sParent = sParent + ",'" + drs[i][DataValueField].ToString().Replace("'", "''") + "' ";
                        // The row's values are copied into the layer table before the row is
                        // removed from the copy, so each row lands in exactly one layer and later
                        // passes never see it again.
                        tabChild.Rows.Add(drs[i].ItemArray);
                        dtDataSourceCopy.Rows.Remove(drs[i]);
                    }

                    if (sParent.StartsWith(","))
                    {
                        sParent = sParent.Substring(1);
                    }

                    sParent = " or Convert([" + DataParentValueField + "], 'System.String') in (" + sParent + ")";

                    if (tabChild.Rows.Count > 0)
                    {
                        otherLayerList.Add(tabChild);
                    }
                }
                else
                {
                    //往下继续查找无结果
                    nNewLayerCount = 10;
                }

            }

            // Leftover rows (deeper than the third layer, or never reached) are written together
            // as the last layer file.
            if (dtDataSourceCopy.Rows.Count > 0)
            {
                dtDataSourceCopy.TableName = "TreeNode";
                otherLayerList.Add(dtDataSourceCopy);
            }


            for (int i = 0; i < otherLayerList.Count; i++)
            {

                // 保存数据源到xml文件

                DataTable dtOfTree = (DataTable)otherLayerList[i];

                XmlDocument xmlTreeDoc = new XmlDocument();
                xmlTreeDoc.PreserveWhitespace = false;

                // 创建根节点
                XmlElement root = xmlTreeDoc.CreateElement("TreeTable");
                xmlTreeDoc.AppendChild(root);

                for (int j = 0; j < dtOfTree.Rows.Count; j++)
                {
                    XmlElement xmlElement = xmlTreeDoc.CreateElement("TreeNode");
                    root.AppendChild(xmlElement);

                    // 添加ValueField
                    XmlAttribute xmlAttr = xmlTreeDoc.CreateAttribute(DataValueField);
                    xmlAttr.Value = dtOfTree.Rows[j][DataValueField].ToString();
                    xmlElement.Attributes.Append(xmlAttr);

                    // 添加父级字段
                    xmlAttr = xmlTreeDoc.CreateAttribute(DataParentValueField);
                    xmlAttr.Value = dtOfTree.Rows[j][DataParentValueField].ToString();
                    xmlElement.Attributes.Append(xmlAttr);

                    // Each node gets one child element per display column. If the table lacks that
                    // column, TextFieldValue is "". IsLoad is written in lower case here, while
                    // the common file uses bool.ToString() ("True"/"False").
                    for (int k = 0; k < TreeViewColumns.Count; k++)
                    {
                        XmlElement colXmlElement = xmlTreeDoc.CreateElement(TreeViewColumns[k].TextField);
                        xmlElement.AppendChild(colXmlElement);

                        // 添加文本
                        XmlAttribute colXmlAttr = xmlTreeDoc.CreateAttribute("TextFieldValue");


                        if (dtOfTree.Columns.Contains(TreeViewColumns[k].TextField))
                        {
                            colXmlAttr.Value = dtOfTree.Rows[j][TreeViewColumns[k].TextField].ToString();
                        }
                        else
                        {
                            colXmlAttr.Value = "";
                        }

                        colXmlElement.Attributes.Append(colXmlAttr);

                        // 添加是否装载
                        XmlAttribute colXmlIsLoadAttr = xmlTreeDoc.CreateAttribute("IsLoad");

                        if (TreeViewColumns[k].IsLoad)
                        {
                            colXmlIsLoadAttr.Value = "true";
                        }
                        else
                        {
                            colXmlIsLoadAttr.Value = "false";
                        }

                        colXmlElement.Attributes.Append(colXmlIsLoadAttr);

                    }

                }

                // 保存XML文件

                if (!System.IO.Directory.Exists(XmlLocalDirectory))
                {
                    string strPath = this.Page.Server.MapPath(this.Page.Request.ApplicationPath);
                    // Layer files are numbered by their position in the list, starting at 1:
                    // _Layer1.xml, _Layer2.xml and so on.
                    xmlTreeDoc.Save(strPath + "\\" + this.ClientID + XmlDifferentUser + "_Layer" + Convert.ToString(i + 1) + ".xml");

                }
                else
                {
                    xmlTreeDoc.Save(XmlLocalDirectory + "\\" + this.ClientID + XmlDifferentUser + "_Layer" + Convert.ToString(i + 1) + ".xml");
                }

            }

            return nRes;
        }


        /// <summary>
        /// 保存Xml为文件
        /// </summary>
        /// <param name="tabDataSource">数据表</param>
        /// <returns>0 表示成功</returns>
        private int nSaveXml(DataTable tabDataSource)
		{
			// Writes a single ClientID + XmlDifferentUser + ".xml" file, the same name that
			// sGetOutUCTreeViewScript puts in its XML URL. Each node carries its own level colours
			// and images and a full copy of every column's settings. The file is saved only when
			// XmlLocalDirectory exists, with no fallback to the application root.
			if (ITraceDebugTree != null)
			{
				ITraceDebugTree.nWriteLog(1, "工具库", "UCTreeViewControl.cs/UCTreeViewControl,nSaveXml,  tabDataSource=" , tabDataSource , typeof(DataTable))  ;
				ITraceDebugTree.nWriteLog(1, "工具类", "UCTreeViewControl.cs/UCTreeViewControl, Render" , "开始保存树形文件Xml：time=" + System.DateTime.Now.ToString() + ";毫秒:" + System.DateTime.Now.Millisecond.ToString() );
			}

			// 保存数据源到xml文件
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.PreserveWhitespace = false;

			// 创建根节点
			XmlElement root = xmlDoc.CreateElement("TreeTable");
			xmlDoc.AppendChild(root) ;

			// 放到根节点中
			XmlAttribute xmlElementAtt = xmlDoc.CreateAttribute("ExpandLevel");
			xmlElementAtt.Value =  ExpandLevel.ToString();
			root.Attributes.Append(xmlElementAtt);

			for (int i = 0 ; tabDataSource != null && i < tabDataSource.Rows.Count ; i ++)
			{
				// nLayer is the index of the first LevelNodeAttribute whose Level equals the row's
				// level. With levels [0,1,2], a row at level "2" gets index 2 and a row at "5"
				// falls back to 0. A level that is not an integer makes int.Parse throw.
				int nLayer=0;

				for (int j = 0 ; j < LevelNodeAttribute.Length ; j ++)
				{
					if ( LevelNodeAttribute[j].Level == int.Parse( tabDataSource.Rows[i][DataLevelValueField].ToString()))
					{
						nLayer = j ;
						break;
					}
				}

				XmlElement xmlElement = xmlDoc.CreateElement("TreeNode");
				root.AppendChild(xmlElement);

				XmlAttribute xmlAttr = xmlDoc.CreateAttribute(DataValueField);
				xmlAttr.Value =  tabDataSource.Rows[i][DataValueField].ToString();			
				xmlElement.Attributes.Append(xmlAttr);

				XmlAttribute xmlAttrValue = xmlDoc.CreateAttribute(DataParentValueField);
				xmlAttrValue.Value =  tabDataSource.Rows[i][DataParentValueField].ToString();
				xmlElement.Attributes.Append(xmlAttrValue);

				xmlAttr  = xmlDoc.CreateAttribute(ReturnTextField);
				xmlAttr.Value =  tabDataSource.Rows[i][ReturnTextField].ToString();
				xmlElement.Attributes.Append(xmlAttr);

				xmlAttr  = xmlDoc.CreateAttribute(NextNodeFlag);
				if ( NextNodeFlag != "" &&  tabDataSource.Columns.Contains(NextNodeFlag) )
				{
					xmlAttr.Value =  tabDataSource.Rows[i][NextNodeFlag].ToString(); 
				}
				else
				{
					xmlAttr.Value = "";
				}

				xmlElement.Attributes.Append(xmlAttr);

				xmlAttr  = xmlDoc.CreateAttribute(TreeTextField);
                xmlAttr.Value = tabDataSource.Rows[i][TreeTextField].ToString();
				xmlElement.Attributes.Append(xmlAttr);


				// 树、列的背景颜色
				xmlAttr = xmlDoc.CreateAttribute("ForeColor");
				xmlAttr.Value =  sGetColorHex(LevelNodeAttribute[nLayer].BgColor); 
				xmlElement.Attributes.Append(xmlAttr);

				xmlAttr = xmlDoc.CreateAttribute("BgColor");
				xmlAttr.Value =  sGetColorHex(LevelNodeAttribute[nLayer].BgColor); ; 
				xmlElement.Attributes.Append(xmlAttr);

				xmlAttr = xmlDoc.CreateAttribute("HoverBgColor");
				xmlAttr.Value =  sGetColorHex(HoverNodeBgColor); 
				xmlElement.Attributes.Append(xmlAttr);

				xmlAttr = xmlDoc.CreateAttribute("SelectedBgColor");
				xmlAttr.Value =  sGetColorHex(SelectedNodeBgColor); 
				xmlElement.Attributes.Append(xmlAttr);

				// The level image is a child element, and its ShowImageUrl flag is an attribute of
				// that element, not of the node.
				XmlElement imageUrlElement = xmlDoc.CreateElement("ImageUrl");
				imageUrlElement.InnerText = LevelNodeAttribute[nLayer].ImageUrl ;
				xmlElement.AppendChild(imageUrlElement);

				// 增加图片
				xmlAttr = xmlDoc.CreateAttribute("ShowImageUrl");

				if ( LevelNodeAttribute[nLayer].ImageUrl !=null && LevelNodeAttribute[nLayer].ImageUrl.Trim() != "" )
				{
					xmlAttr.Value = "true" ;
				}
				else
				{
					xmlAttr.Value = "false";
				}
				imageUrlElement.Attributes.Append(xmlAttr);
		
				XmlElement expandImageUrlElement = xmlDoc.CreateElement("ExpandImageUrl");
				expandImageUrlElement.InnerText = LevelNodeAttribute[nLayer].ExpandImageUrl ;
				xmlElement.AppendChild(expandImageUrlElement);
				
				xmlAttr = xmlDoc.CreateAttribute("ControlChecked");
				if ( ControlCheckedBoxField != "" && tabDataSource.Rows[i][ControlCheckedBoxField].ToString() != "" 
					&& tabDataSource.Rows[i][ControlCheckedBoxField].ToString() != "0" )
				{
					xmlAttr.Value = "1";
				}
				else
				{
					xmlAttr.Value = "0";
				}

				xmlElement.Attributes.Append(xmlAttr);
				

				// 保存列
				for (int j = 0 ; j < TreeViewColumns.Count ; j ++)
				{
					XmlElement colXmlElement = xmlDoc.CreateElement(TreeViewColumns[j].TextField);
					xmlElement.AppendChild(colXmlElement);
		

					// 增加是否显示属性
					xmlAttr = xmlDoc.CreateAttribute("Visible");
					xmlAttr.Value = TreeViewColumns[j].Visible.ToString(); ; 
					colXmlElement.Attributes.Append(xmlAttr);

					// 是否显示树添加入Xml文件中
					xmlAttr = xmlDoc.CreateAttribute("ShowTree");
					xmlAttr.Value = TreeViewColumns[j].IsShowTree.ToString(); 
					colXmlElement.Attributes.Append(xmlAttr);

					// 增加文本
					xmlAttr = xmlDoc.CreateAttribute("TextFieldValue");
					// The cell value is read directly, so the column must exist in the table,
					// which nExistMemberField checks before Render saves.
					xmlAttr.Value = tabDataSource.Rows[i][TreeViewColumns[j].TextField].ToString();
					colXmlElement.Attributes.Append(xmlAttr);



					// 是否可以编辑
					xmlAttr = xmlDoc.CreateAttribute("IsEdit");
					bool bIsEdit = TreeViewColumns[j].GetType().Name =="TextColumnAttribute"? 
						((TextColumnAttribute)TreeViewColumns[j]).IsEdit : false;
					xmlAttr.Value = bIsEdit.ToString(); 
					colXmlElement.Attributes.Append(xmlAttr);

					// 增加复选框
					xmlAttr = xmlDoc.CreateAttribute("ShowCheckBox");
					xmlAttr.Value = TreeViewColumns[j].IsShowCheckBox.ToString(); 
					colXmlElement.Attributes.Append(xmlAttr);

					// 增加status
					xmlAttr = xmlDoc.CreateAttribute("SpecialFlagField");
					xmlAttr.Value = TreeViewColumns[j].SpecialFlagField; 
					colXmlElement.Attributes.Append(xmlAttr);

					// 增加操作的类型
					xmlAttr = xmlDoc.CreateAttribute("NodeOperation");
					enuNodeOperation enuOperationType = enuNodeOperation.None ;

					if ( TreeViewColumns[j].GetType().Name == "NavigateColumnAttribute" )
					{
						enuOperationType = enuNodeOperation.Navigate;
					}

					if ( TreeViewColumns[j].GetType().Name == "ClickCommandColumnAttribute" )
					{
						enuOperationType = enuNodeOperation.ClickCommand;
					}

					xmlAttr.Value = enuOperationType.ToString() ; 
					colXmlElement.Attributes.Append(xmlAttr);

					// 增加操作类型的显示位置
					XmlAttribute opPositionAttr = xmlDoc.CreateAttribute("OpPosition");
                    opPositionAttr.Value = "AllNode";
					colXmlElement.Attributes.Append(opPositionAttr);
		

					// 导航列的共有属性
					XmlAttribute navigateUrlAttr = xmlDoc.CreateAttribute("NavigateUrl");
					navigateUrlAttr.Value = "";
					colXmlElement.Attributes.Append(navigateUrlAttr);

					XmlAttribute targetAttr = xmlDoc.CreateAttribute("Target");
					targetAttr.Value = "";
					colXmlElement.Attributes.Append(targetAttr);

					// 单击命令列的共有属性
					XmlAttribute commandNameAttr = xmlDoc.CreateAttribute("CommandName");
					commandNameAttr.Value = "";
					colXmlElement.Attributes.Append(commandNameAttr);


					// 复选框的命令名称
					xmlAttr = xmlDoc.CreateAttribute("CheckBoxCommandName");
					xmlAttr.Value = CheckBoxCommandName;
					colXmlElement.Attributes.Append(xmlAttr);

					XmlAttribute paraNavigateAttr = xmlDoc.CreateAttribute("ParaNavigate");
					paraNavigateAttr.Value = "";
					colXmlElement.Attributes.Append(paraNavigateAttr);
				
					// 显示的列的宽度
					xmlAttr = xmlDoc.CreateAttribute("ColumnWidth");
					xmlAttr.Value = TreeViewColumns[j].ColumnWidth;
					colXmlElement.Attributes.Append(xmlAttr);

					// 显示列的控件宽度
					xmlAttr = xmlDoc.CreateAttribute("ControlWidth");
					xmlAttr.Value = TreeViewColumns[j].ControlWidth;
					colXmlElement.Attributes.Append(xmlAttr);

					// 显示列的对齐方式
					xmlAttr = xmlDoc.CreateAttribute("ColumnAlign");
					xmlAttr.Value = TreeViewColumns[j].ColumnAlign.ToString();
					colXmlElement.Attributes.Append(xmlAttr);

					// 显示否显示列是否显示千分位
					xmlAttr = xmlDoc.CreateAttribute("IsDivideOfThousand");
					xmlAttr.Value = TreeViewColumns[j].IsDivideOfShousand.ToString();
					colXmlElement.Attributes.Append(xmlAttr);

					// 列的标志
					xmlAttr = xmlDoc.CreateAttribute("ColumnFlag");
					xmlAttr.Value = "Column";
					colXmlElement.Attributes.Append(xmlAttr);

					// 增加是否加载
					xmlAttr = xmlDoc.CreateAttribute("IsLoad");
					xmlAttr.Value = TreeViewColumns[j].IsLoad.ToString() ;
					colXmlElement.Attributes.Append(xmlAttr);

					// 辅助列
					xmlAttr = xmlDoc.CreateAttribute("AssistantText");
					xmlAttr.Value = TreeViewColumns[j].AssistantTextField ;
					colXmlElement.Attributes.Append(xmlAttr);

					// 控件文本列
					xmlAttr = xmlDoc.CreateAttribute("ControlText");
					xmlAttr.Value = TreeViewColumns[j].ControlTextField  ;
					colXmlElement.Attributes.Append(xmlAttr);

					// 列的类型
					xmlAttr = xmlDoc.CreateAttribute("ColumnType");
					xmlAttr.Value = TreeViewColumns[j].GetType().Name;
					colXmlElement.Attributes.Append(xmlAttr);

					switch( TreeViewColumns[j].GetType().Name )
					{
						case "NavigateColumnAttribute" :
			
							NavigateColumnAttribute nav = (NavigateColumnAttribute)(TreeViewColumns[j]);

							opPositionAttr.Value = nav.ColumnOperationPosition.ToString();
							navigateUrlAttr.Value = nav.NavigateUrl;
							targetAttr.Value = nav.Target;

							string sValue = "";

							for (int k = 0 ; nav.ParamField != null && k < nav.ParamField.Length ; k ++)
							{
								sValue = sValue + "," + nav.ParamField[k] ;
							}
					
							sValue  = sValue.StartsWith(",")? sValue.Substring(1) : sValue ;

							paraNavigateAttr.Value = sValue;
							break ;
							
						case "ClickCommandColumnAttribute":

							ClickCommandColumnAttribute col = (ClickCommandColumnAttribute)(TreeViewColumns[j]);

							opPositionAttr.Value = col.ColumnOperationPosition.ToString();
							commandNameAttr.Value = col.CommandName ;
			
							break;
						case "DropDownListColumnAttribute":

							DropDownListColumnAttribute  ddlColumnAttribute =(DropDownListColumnAttribute )TreeViewColumns[j];
							XmlAttribute  ddlChangedCommandNameAttribute = xmlDoc.CreateAttribute("ChangeCommandName");
							ddlChangedCommandNameAttribute.Value = ddlColumnAttribute.ChangedCommandName;
							colXmlElement.Attributes.Append(ddlChangedCommandNameAttribute);

							break ;

						case "RelationDDLColumnAttribute":
												
							RelationDDLColumnAttribute	  relationColumnAttribute =(RelationDDLColumnAttribute )TreeViewColumns[j];
							XmlAttribute		changedCommandNameAttribute = xmlDoc.CreateAttribute("ChangeCommandName");
							changedCommandNameAttribute.Value = relationColumnAttribute.ChangedCommandName;
							colXmlElement.Attributes.Append(changedCommandNameAttribute);
						
							break ;

						case "ButtonColumnAttribute":
							ButtonColumnAttribute btnColumnAttribute = (ButtonColumnAttribute)TreeViewColumns[j] ;
							// Appending an attribute whose name is already present replaces it in
							// an XmlAttributeCollection, so the button's command name takes the
							// place of the empty CommandName added above.
							XmlAttribute  buttonCommandNameAttribute = xmlDoc.CreateAttribute("CommandName");
							buttonCommandNameAttribute.Value = btnColumnAttribute.CommandName ;
							colXmlElement.Attributes.Append(buttonCommandNameAttribute);

							break ;

					}
				}
			}

			if ( !System.IO.Directory.Exists( XmlLocalDirectory ))
			{
				if (ITraceDebugTree != null)
				{
					ITraceDebugTree.nWriteLog(1, "工具库", "UCTreeViewControl.cs/UCTreeViewControl,nSaveXml" , "不存在xml文件的文件夹本地路径");
				}
			}
			else
			{
				// When the directory is missing, only a log entry is written and no file is
				// created.
				xmlDoc.Save( XmlLocalDirectory + "\\" + this.ClientID + XmlDifferentUser + ".xml");				
			}

			if (ITraceDebugTree != null)
			{
				ITraceDebugTree.nWriteLog(1, "工具类", "UCTreeViewControl.cs/UCTreeViewControl, Render" , "树形Xml文件保存完毕：time=" + System.DateTime.Now.ToString() + ";毫秒:" + System.DateTime.Now.Millisecond.ToString() );
			}

			if (ITraceDebugTree != null)
			{
				ITraceDebugTree.nWriteLog(1, "工具类", "UCTreeViewControl.cs/UCTreeViewControl, Render" , "开始保存下拉框：time=" + System.DateTime.Now.ToString() + ";毫秒:" + System.DateTime.Now.Millisecond.ToString() );
			}

			if (ITraceDebugTree != null)
			{
				ITraceDebugTree.nWriteLog(1, "工具类", "UCTreeViewControl.cs/UCTreeViewControl, Render" , "保存下拉框完毕：time=" + System.DateTime.Now.ToString() + ";毫秒:" + System.DateTime.Now.Millisecond.ToString() );
			}
			return 0;

		}

		/// <summary>
		/// 保存下拉列表数据为Xml文件
		/// </summary>
		/// <param name="ddlcolatt"></param>
		/// <param name="sTextField"></param>
		/// <returns></returns>
		private int nSaveDDLXml(DropDownListColumnAttribute ddlcolatt , string sTextField)
		{
			// Writes a dropdown column's own data source as DataRow elements, each with one child
			// element per column, to a file named ClientID + XmlDifferentUser + "DDL_" + the
			// column's TextField.
			DataTable tabDataSource = (DataTable)ddlcolatt.DataSource ;

			if (ITraceDebugTree != null)
			{
				ITraceDebugTree.nWriteLog(1, "工具库", "UCTreeViewControl.cs/UCTreeViewControl,nSaveDDLXml,  tabDataSource=" , tabDataSource , typeof(DataTable))  ;
				ITraceDebugTree.nWriteLog(1, "工具库", "UCTreeViewControl.cs/UCTreeViewControl,nSaveDDLXml,sTextField=" , sTextField);
			}
			// 保存数据源到xml文件
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.PreserveWhitespace = false;

			// 创建根节点
			XmlElement root = xmlDoc.CreateElement("DataTable");
			xmlDoc.AppendChild(root) ;

			if (tabDataSource != null)
			{
				// 对表中数据进行修改
				tabDataSource.Columns[ddlcolatt.DataValueField].ColumnName = "DataValueField" ;
				tabDataSource.Columns[ddlcolatt.DataTextField].ColumnName = "DataTextField" ;

				for ( int i = 0 ; i < tabDataSource.Rows.Count ; i ++)
				{
					
					XmlElement xmlElement = xmlDoc.CreateElement("DataRow");
					root.AppendChild(xmlElement);

					// 循环查看各个列
					for (int j = 0 ; j < tabDataSource.Columns.Count ; j ++)
					{
						// Element names come from the column names after the rename, and each
						// cell's ToString() becomes the element's inner text.
						XmlElement colXmlElement = xmlDoc.CreateElement( tabDataSource.Columns[j].ColumnName );
						colXmlElement.InnerText = tabDataSource.Rows[i][j].ToString() ;
						xmlElement.AppendChild(colXmlElement) ;
					}
				}
			}

			// C#里面Save方法不区分大小写，所以在文件名只能做加下划下
			if ( !System.IO.Directory.Exists( XmlLocalDirectory ))
			{
				if (ITraceDebugTree != null)
				{
					ITraceDebugTree.nWriteLog(1, "工具库", "UCTreeViewControl.cs/UCTreeViewControl,nSaveXml" , "不存在xml文件的文件夹本地路径");
				}
			}
			else
			{
				xmlDoc.Save( XmlLocalDirectory + "\\" + this.ClientID + XmlDifferentUser + "DDL_" + sTextField + ".xml");				
			}

			return 0 ;
		}

		#endregion

		#region 产生树的Javascript代码

		/// <summary>
		/// 产生树的Javascript代码
		/// </summary>
		/// <returns>结果为空 表示成功 其他为错误信息</returns>
		private string sGetOutUCTreeViewScript()
		{
		
			// Only columns that are both visible and loaded count toward nLoadColumn. Three loaded
			// columns with one hidden give 2.
			int nLoadColumn = 0 ;

			for (int i = 0 ; i < ucTreeViewColumns.Count ; i ++)
			{
				nLoadColumn = ucTreeViewColumns[i].Visible && ucTreeViewColumns[i].IsLoad ? nLoadColumn + 1 : nLoadColumn ;
			}

			// The time query string makes the XML URL differ from one render to the next (to the
			// second), so a cached copy of the file is not reused.
			string strXmlPath = XmlDirectory + "/" + this.ClientID + XmlDifferentUser + ".xml?time="  + System.DateTime.Now.ToLongTimeString() ;
			string strLocalXmlPath = XmlDirectory + "/" + this.ClientID + XmlDifferentUser ;

			string strScript= "" ;
			string strColumn = "" ;
			string strTreeColumn = "";

			for (int i = 0 ; i < ucTreeViewColumns.Count ; i ++)
			{
				if ( ucTreeViewColumns[i].IsLoad )
				{
					// strTreeColumn ends as the last loaded column with IsShowTree set; if several
					// are marked, the later one wins.
					strTreeColumn = ucTreeViewColumns[i].IsShowTree ? ucTreeViewColumns[i].TextField : strTreeColumn ;
					strColumn = strColumn + ",'" + ucTreeViewColumns[i].TextField + "'" ;
				}

			}

			// Loaded field names are quoted and joined into a script array literal, for example
			// 'Name','Amount'.
			strColumn = strColumn.StartsWith(",")? strColumn.Substring(1) : strColumn ;

			strScript += "<script language = 'javascript' type = 'text/javascript'>\n";
            // The constructor arguments are positional and assembled into one statement; the
            // object is then registered with addUCTreeView.
            strScript = strScript + "\t " + this.ClientID + " = new UCTreeView('" + this.ClientID + "', '" + this.UniqueID + "', '" + this.ID + "', '', null, false, 'UCTreeViewControl', '" + strXmlPath + "','" + strLocalXmlPath +"', '" +
				ImageDirectory +   "', '" +  DataValueField + "', '" + DataParentValueField + "'," + ((int)SelectCheckedBoxType).ToString() + ",'" + ExpandType + "', '" + sGetColorHex(BackColor) + "', '" +
                sGetColorHex(HoverNodeBgColor) + "', '" + sGetColorHex(SelectedNodeBgColor) + "', " +
                nLoadColumn.ToString() + ", '" + strTreeColumn + "','" + StyleXslPath + "' );\n";


			strScript = strScript +  "\taddUCTreeView(" + this.ClientID + ");\n";

			if ( strColumn != "" )
			{
				strScript = strScript + "\t" + this.ClientID + ".ColumnCollection = ["+strColumn+"];\n";
			}
			
			// LoadChildNode starts from the hidden root row that Render writes with id ClientID +
			// "_htmltabrow".
			strScript = strScript + "\t" + this.ClientID + ".LoadChildNode('" + this.ClientID + "_htmltabrow', true );\n" ;
			
			if ( SendXmlHttp )
			{
				// SendXmlHttp only switches on a script flag; this overload writes it, and the
				// overload taking a start layer does not.
				strScript = strScript + "\tbSendXmlHttp = true;\n";
			}
			
			strScript = strScript + "\t" + this.ClientID + ".LoadValue();\n";

            strScript += "</script>\n";
			return strScript ; 
		}


		/// <summary>
		/// 产生树的Javascript代码
		/// </summary>
		/// <returns>结果为空 表示成功 其他为错误信息</returns>
		string sGetOutUCTreeViewScript(string sStartLayer)
		{
		
			// Same script as the overload without arguments, with sStartLayer inserted unquoted
			// before the style sheet path (Render passes "-1", matching the root row's layer
			// attribute), and without the bSendXmlHttp line.
			int nLoadColumn = 0 ;

			for (int i = 0 ; i < ucTreeViewColumns.Count ; i ++)
			{
				nLoadColumn = ucTreeViewColumns[i].Visible && ucTreeViewColumns[i].IsLoad ? nLoadColumn + 1 : nLoadColumn ;
			}

			string strXmlPath = XmlDirectory + "/" + this.ClientID + XmlDifferentUser + ".xml?time="  + System.DateTime.Now.ToLongTimeString() ;
			string strLocalXmlPath = XmlDirectory + "/" + this.ClientID + XmlDifferentUser ;

			string strScript= "" ;
			string strColumn = "" ;
			string strTreeColumn = "";

			for (int i = 0 ; i < ucTreeViewColumns.Count ; i ++)
			{
				if ( ucTreeViewColumns[i].IsLoad )
				{
					strTreeColumn = ucTreeViewColumns[i].IsShowTree ? ucTreeViewColumns[i].TextField : strTreeColumn ;
					strColumn = strColumn + ",'" + ucTreeViewColumns[i].TextField + "'" ;
				}

			}

			strColumn = strColumn.StartsWith(",")? strColumn.Substring(1) : strColumn ;

			strScript += "<script language = 'javascript' type = 'text/javascript'>\n";
            strScript = strScript + "\t " + this.ClientID + " = new UCTreeView('" + this.ClientID + "', '" + this.UniqueID + "', '" + this.ID + "', '', null, false, 'UCTreeViewControl', '" + strXmlPath + "','" + strLocalXmlPath + "', '" +
				ImageDirectory +   "', '" +  DataValueField + "', '" + DataParentValueField + "'," + ((int)SelectCheckedBoxType).ToString() + ",'" + ExpandType + "', '" + sGetColorHex(BackColor) + "', '" +
                sGetColorHex(HoverNodeBgColor) + "', '" + sGetColorHex(SelectedNodeBgColor) + "', " +
                nLoadColumn.ToString() + ", '" + strTreeColumn + "', " + sStartLayer + " ,'" +StyleXslPath + "');\n";

			strScript = strScript +  "\taddUCTreeView(" + this.ClientID + ");\n";

			if ( strColumn != "" )
			{
				strScript = strScript + "\t" + this.ClientID + ".ColumnCollection = ["+strColumn+"];\n";
			}
			
			strScript = strScript + "\t" + this.ClientID + ".LoadChildNode('" + this.ClientID + "_htmltabrow', true );\n" ;
			
			strScript = strScript + "\t" + this.ClientID + ".LoadValue();\n";

            strScript += "</script>\n";
			return strScript ; 
		}

		#endregion 
		
		#region 获取回返值

		/// <summary>
		///  获取回返值
		/// </summary>
		/// <param name="dtClone">树对应的数据表</param>
		/// <param name="sColumnName">数据表中列名</param>
		/// <param name="sValue">获取前台传过来的值</param>
		/// <returns>返回强制类型化的值</returns>
		private object objGetReturnValue(DataTable dtClone , string sColumnName , string sValue)
		{
			// Turns a posted string into a value for the named column, chosen by the column type's
			// .NET name. Integer types parse as int after removing commas ("1,234" gives 1234),
			// and a value outside the int range throws. Floating and decimal types become double.
			// String, DateTime and Boolean columns keep the text. Null, "" or an unlisted type
			// gives DBNull.
			object oValue = System.DBNull.Value ;

			if ( dtClone.Columns.Contains(sColumnName) )
			{
				switch( dtClone.Columns[sColumnName].DataType.Name )
				{
					case "Int" :
					case "BigInt" :
					case "TinyInt" :
					case "SmallInt" :
					case "Int32" :
					case "Int64" :
					{
						if ( sValue != null && sValue!= "" )
						{
							oValue = int.Parse(sValue.Replace(",", ""));
						}
						break;
					}
					case "Decimal" :
					case "Double" :
					case "Single" :
					case "Float" :
					case "Money" :
					case "SmallMoney" :
					{
						if ( sValue != null && sValue != "" )
						{
							oValue = double.Parse(sValue.Replace(",", "")) ;
						}
						break ;
					}
					case "VarChar" :
					case "NVarChar" :
					case "Char" :
					case "NChar" :
					case "NText" :
					case "DateTime" :
					case "Boolean" :
					case "String" :	
					{
						if ( sValue != null && sValue!= "" )
						{
							oValue = sValue ;
						}
						break;
					}
				}
			}
			
			return oValue;
		}

		#endregion

		#region   对树的数据集进行修改

		/// <summary>
		/// 对树的数据集进行修改
		/// </summary>
		/// <returns></returns>
		public int nReceiveData() 
		{
			// Works only after LoadPostData has stored the posted collection; before that,
			// receiveNameValue is null and nothing changes.
			NameValueCollection nvc = receiveNameValue;

			if ( nvc != null )
			{
				DataTable dt = (DataTable)DataSource;
				string sValue ;
                for (int j = 0; TreeViewColumns != null && j < TreeViewColumns.Count; j++)
                {
                    for (int i = 0; dt != null && i < dt.Rows.Count; i++)
                    {
                        // Posted cell keys have the form UniqueID_TextField_rowValue: UniqueID
                        // "tv1", field "Amount" and row value 7 give "tv1_Amount_7". Cells with no
                        // posted key keep their value.
                        string key = this.UniqueID + "_" + TreeViewColumns[j].TextField + "_" + dt.Rows[i][DataValueField].ToString();
                        sValue = nvc[key];

                        if (sValue != null)
                        {
                            dt.Rows[i][TreeViewColumns[j].TextField] = objGetReturnValue(dt.Clone() , TreeViewColumns[j].TextField , sValue) ;
                        }

                    }
                }

				// The edited table is assigned back so DataSource holds the posted values.
				this.DataSource = dt ;

				string sCheckedValue = "";

                if (CheckedValues != null)
                {
                    sCheckedValue = TransformArray(CheckedValues);
                }            

                sValue = nvc[this.UniqueID];

                // The current checked values, converted to a string by TransformArray, are
                // compared with the value posted under UniqueID, and CheckedValues is replaced
                // only when the two differ.
                if (!sCheckedValue.Equals(sValue))
                {
                    CheckedValues = TransformArray(sValue);
                }

			}
            
            return 0 ;
		}
		#endregion


		#region   定义相应接口
		

		/// <summary>
		/// 加载方法
		/// </summary>
		/// <param name="postDataKey"></param>
		/// <param name="postCollection"></param>
		public virtual bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// The collection is kept for nReceiveData. A true result makes ASP.NET call
			// RaisePostDataChangedEvent, which raises TextChanged.
			receiveNameValue = postCollection ;

			return nReceiveCommonValue(postCollection) > 0;
		}
	
		// 实现了IpostBackDataHandler
		/// <summary>
		/// RaisePostDataChangedEvent
		/// </summary>
		
		public virtual void RaisePostDataChangedEvent() 
		{
            OnTextChanged(EventArgs.Empty);
		}
		// 我们的控件特意添上了OnTextChanged方法。
		/// <summary>
		/// 重载TextChangedEvent事件
		/// </summary>
		protected virtual void OnTextChanged(EventArgs e) 
		{
			if (TextChangedEvent != null)
				TextChangedEvent(this, e);
		}

		#endregion

		#region 输出控件预览

		/// <summary>
		///  输出控件预览
		/// </summary>
		/// <param name="output">内含为了生成树的输入流</param>
		protected override void Render(HtmlTextWriter output)
		{	
			// Nothing is rendered unless there is a data source. A DataTable must pass
			// nExistMemberField, and a string source is accepted without checks. Any other type
			// leaves nBack at -1 and produces no output beyond the log lines.
			if (ITraceDebugTree != null)
			{
				ITraceDebugTree.nWriteLog(2, "工具类", "UCTreeViewControl.cs/UCTreeViewControl, Render" , "开始时间：time=" + System.DateTime.Now.ToString() + ";毫秒:" + System.DateTime.Now.Millisecond.ToString() );
			}

			Unit uWidth = this.Width ;
			string sWidth = "100%" ;

			// An unset Width leaves the table at 100%; otherwise the Unit's own text, such as
			// "300px", is used.
			if ( uWidth != Unit.Empty )
			{
				sWidth = uWidth.ToString() ;
			}
			else
			{
				sWidth = "100%" ;
			}

			if (objDataSourceCopy != null)
			{
				Type t = GetDataSourceType(objDataSourceCopy);
				int nBack = -1;
				switch( t.Name )
				{
					case "DataTable" :
						nBack = nExistMemberField((DataTable)objDataSourceCopy, DataValueField, TreeViewColumns, DataParentValueField, DataLevelValueField);
						break;

					case "String" :
						nBack = 0; 
						break;
				}

				if (nBack == 0)
				{
					// Resources and scripts are saved and registered before any markup is written,
					// so the emitted start-up script can call them.
					ToolUtils.SaveAllResource("UCTreeView","Image");

					ToolUtils.SaveResource("XmlFile", "XmlFile", "UCTreeViewLayerStyle.xsl");

					ToolUtils.RegisterScritp(this.Page, "XmlHttp", output, "JSFile.JSCommon");

					ToolUtils.RegisterScritp(this.Page, "UCTreeViewLayerScript", output, "JSFile.JSUCTreeView.JSLayer");

					ToolUtils.RegisterScritp(this.Page, "UCTreeViewRowLayerScript", output, "JSFile.JSUCTreeView.JSLayer");

					ToolUtils.RegisterScritp(this.Page, "UCTreeViewNodeLayerScript", output, "JSFile.JSUCTreeView.JSLayer");

					ToolUtils.RegisterScritp(this.Page, "UCTreeViewCommonLayerScript", output, "JSFile.JSUCTreeView.JSLayer");

					ToolUtils.RegisterScritp(this.Page, "UCTreeViewOtherLayer", output, "JSFile.JSUCTreeView.JSLayer");

					if (ITraceDebugTree != null)
					{
						ITraceDebugTree.nWriteLog(2, "工具类", "UCTreeViewControl.cs/UCTreeViewControl, Render" , "开始保存数据表时间：time=" + System.DateTime.Now.ToString() + ";毫秒:" + System.DateTime.Now.Millisecond.ToString() );
					}

                    // Levels are reset before the XML is written, so the files carry the adjusted
                    // values. Only table sources are reset.
					if (t.Name == "DataTable")
					{
						nReSetLevel((DataTable)objDataSourceCopy);

						nSaveXml((DataTable)objDataSourceCopy, 1);
					}

					if (ITraceDebugTree != null)
					{
						ITraceDebugTree.nWriteLog(2, "工具类", "UCTreeViewControl.cs/UCTreeViewControl, Render" , "结束保存数据表时间：time=" + System.DateTime.Now.ToString() + ";毫秒:" + System.DateTime.Now.Millisecond.ToString() );
					}

					if (ShowJSDebugInfo)
					{
						output.Write("<input value='显示调试信息' onclick = 'OutWriteInfo();' type = 'button'>");
					}

					// The outer div carries the id ClientID + "_DivContain", which the fixed title
					// reads for its scroll offset.
					output.Write("<div style='width:" + DivWidth + ";height:100%;overflow:auto'  id='" + this.ClientID + "_DivContain'>\n");

					output.Write("<Table cellpadding =0 cellspacing = 0 style = 'width:" + sWidth + ";backgrond-color:red' height=100 class ='" + CssClass+"'>\n");

					// 增加标题栏
					if ( ShowTitle )
					{
						output.Write(sGetTitleTr());
					}

				
					// The hidden row is the tree's root: layer -1, value and inputValue set to
					// TopParentValue, and marked as expanded. The client loads the first nodes
					// beneath it.
					output.Write("<tr id = '" + this.ClientID + "_htmltabrow' style = 'display:none' " +
						" inputValue ='" + TopParentValue + "' inputText = '' ParentValue = '' layer = '-1' isExpanded = 'true' " +
						" number = '0' checkedNumber = '0' imageType = '' value ='" + TopParentValue + "' uctv_ClientID = '" + this.ClientID + "'>" + 
						"<td>");

					// nOutputCommonValue writes its output inside the root row's cell, before the
					// row is closed.
					nOutputCommonValue(output);

					output.Write("</td></tr>");

				

					output.WriteLine("</Table>\n");

					output.Write("</div>");

					output.Write( sGetOutUCTreeViewScript("-1") );
				}
			}
			else
			{
				if (ITraceDebugTree != null)
				{
					ITraceDebugTree.nWriteLog(2, "工具库", "UCTreeViewControl.cs/UCTreeViewControl, Render", "不存在数据源");
				}
			}
			
			if (ITraceDebugTree != null)
			{
				ITraceDebugTree.nWriteLog(2, "工具类", "UCTreeViewControl.cs/UCTreeViewControl, Render" , "结束时间：time=" + System.DateTime.Now.ToString() + ";毫秒:" + System.DateTime.Now.Millisecond.ToString() );
			}
		}

		#endregion

		#region 标题栏函数
		/// <summary>
		/// 获取标题栏Tr字符串
		/// </summary>
		/// <returns></returns>
		string sGetTitleTr()
		{
			// Title parts marked as fixed go in a first row inside a div whose top follows the
			// container's scrollTop through a CSS expression, so they stay visible while
			// scrolling. Parts shown but not fixed go in a second row, written only when at least
			// one such part exists.
			string strResult = "";

			strResult = strResult + "<tr height = '" + TitleHeight + "' >\n";
			strResult = strResult + "<td width= '" + "100%" + "'>\n";

			strResult = strResult + @"<div style=""LEFT: 0px; POSITION: relative; TOP: expression(document.getElementById('" + 
				this.ClientID  + "_DivContain').scrollTop);" + @"width:100%;z-index:999;overflow:visible;"
				   + @""" id= '" + this.ClientID + "_divTitle'>\n";

			strResult = strResult + "<table cellpadding = 0 cellspacing = 0   width = '" + "100%" + "' >";

			if ( IsShowTitleName  && IsFixTitleName)
			{
				strResult = strResult + sGetTitleName() ;
			}

			if ( IsShowTitleFormat && IsFixTitleFormat )
			{
				strResult = strResult + sGetTitleFormat() ;
			}

			if ( IsShowTitleData && IsFixTitleData)
			{
				strResult = strResult + sGetTitleData() ;
			}


			strResult = strResult + "</table>\n";
			strResult = strResult + "</div>\n";
			strResult = strResult + "</td>\n";
			strResult = strResult + "</tr>\n";


			// 放到表的第二行  Fix为false
			bool bOk = false ;

			// bOk is true when any shown title part is not fixed, and only then is the second row
			// written.
			if ( IsShowTitleName && !IsFixTitleName )
			{
				bOk = true ;
			}

			if ( IsShowTitleFormat && !IsFixTitleFormat )
			{
				bOk = true ;
			}

			if ( IsShowTitleData && !IsFixTitleData)
			{
				bOk = true ;
			}


			if ( bOk )
			{
				strResult = strResult + "<tr height = '" + TitleNoFixHeight + "' >\n";
				strResult = strResult + "<td width= '" + "100%" + "'>\n";
				strResult = strResult + "<table cellpadding = 0 cellspacing = 0   width = '" + "100%" + "' >";

				if ( IsShowTitleName  && !IsFixTitleName )
				{
					strResult = strResult + sGetTitleName() ;
				}

				if ( IsShowTitleFormat && !IsFixTitleFormat )
				{
					strResult = strResult + sGetTitleFormat() ;
				}

				if ( IsShowTitleData && !IsFixTitleData)
				{
					strResult = strResult + sGetTitleData() ;
				}


				strResult = strResult + "</table>\n";
				strResult = strResult + "</td>\n";
				strResult = strResult + "</tr>\n";
			}

			return strResult ;
		}

		string sGetTitleName()
		{
			string strResult = "";
			// One header cell per visible, loaded column. The "-End" class goes only to the
			// collection's final column, so if that column is hidden or not loaded, no cell gets
			// it.
			strResult = strResult + "<tr style='height:23px'>" ;
			for (int i = 0 ; i < ucTreeViewColumns.Count ; i ++)
			{
				if ( ucTreeViewColumns[i].Visible && ucTreeViewColumns[i].IsLoad )
				{
					if ( i != ucTreeViewColumns.Count - 1 )
					{
						strResult = strResult + "<td   style= 'overflow:visible'  nowrap align = center   class = '"  + CssClass + "' ";
					}
					else
					{
						strResult = strResult + "<td   style= 'overflow:visible'  nowrap align = center  class = '" + CssClass + "-End'  ";
					}

					if ( ucTreeViewColumns[i].ColumnWidth != "" )
					{
						strResult = strResult + " width = " + ucTreeViewColumns[i].ColumnWidth ;
					}

					strResult = strResult + " bgColor ='" + sGetColorHex(ucTreeViewColumns[i].TitleBgColor) + "'" ;
					strResult = strResult + ">\n" ;


					strResult = strResult + ucTreeViewColumns[i].TitleName ;

					if ( ucTreeViewColumns[i].IsShowLayerInTitle )
					{
						// Writes ShowMaxLayerNumber clickable numbers: with 3, it shows 1, 2, 3
						// calling ClientID_ExpandLayer(0), (1), (2).
						for (int j = 0 ; j < ucTreeViewColumns[i].ShowMaxLayerNumber ; j ++)
						{
							strResult = strResult + "<font onclick='javascript:" + this.ClientID + "_ExpandLayer(" + j.ToString() + ")' style = 'width:20px;cursor:hand'>" +  Convert.ToString(j+1) + "</font>";
						}
					}

					strResult = strResult + "&nbsp;" ;
					strResult = strResult + "</td>\n" ;
				}

			}

			strResult = strResult + "</tr>\n";
			return strResult ;
		}

		string sGetTitleFormat()
		{
			string strResult = "";

			// The format file's HTML is inserted as is, in a row spanning all columns; a missing
			// file gives "".
			string strPath = TitleFormatFilePath;

			if ( File.Exists(strPath))
			{

				StreamReader sr = new StreamReader(strPath);

				string strHtml = sr.ReadToEnd();

				sr.Close();

				strResult = strResult + "<tr style='height:23px'>" ;
				strResult = strResult + "\t<td colspan = '" + ucTreeViewColumns.Count.ToString() + "'>\n";
				strResult = strResult + strHtml ;
				strResult = strResult + "\t</td>";
				strResult = strResult + "</tr>\n";
			}

			return strResult ;
		}

		string sGetTitleData()
		{
			string strResult = "";
			// The number of data rows is the longest TitleData array. If column A has 2 entries
			// and B has 3, there are three rows, and A's third cell is "&nbsp;".
			int nMaxColLength = 0 ;
			for (int i = 0 ; i <ucTreeViewColumns.Count ; i ++)
			{
				if (ucTreeViewColumns[i].TitleData != null && ucTreeViewColumns[i].TitleData.Length > nMaxColLength)
				{
					nMaxColLength = ucTreeViewColumns[i].TitleData.Length ;
				}
			}


			for (int i = 0 ; i < nMaxColLength ; i ++)
			{
				strResult = strResult + "<tr style='height:23px'>" ;

				for (int j = 0 ; j < ucTreeViewColumns.Count ; j ++)
				{
					if ( ucTreeViewColumns[j].Visible && ucTreeViewColumns[j].IsLoad )
					{
						string sClass = "";

						// Row i uses TitleDataClass[i] as its CSS class, or "" when the array is
						// shorter.
						if (TitleDataClass != null && TitleDataClass.Length > i )
						{
							sClass = TitleDataClass[i] ;
						}

						if ( j != ucTreeViewColumns.Count - 1 )
						{
							strResult = strResult + "<td   style= 'overflow:visible'  nowrap   class = '"  + sClass + "' ";
						}
						else
						{
							strResult = strResult + "<td   style= 'overflow:visible'  nowrap   class = '" + sClass + "-End'  ";
						}

						if ( ucTreeViewColumns[j].ColumnWidth != "" )
						{
							strResult = strResult + " width = " + ucTreeViewColumns[j].ColumnWidth ;
						}

						// Only right alignment is carried into the cell and input; every other
						// alignment is written as center.
						if ( ucTreeViewColumns[j].ColumnAlign == enuAlignType.right )
						{
							strResult = strResult + " align = '" + ucTreeViewColumns[j].ColumnAlign.ToString() + "' ";
						}
						else
						{
							strResult = strResult + " align = 'center' " ;
						}

						strResult = strResult + ">\n" ;

						string strData = "";

						if (ucTreeViewColumns[j].TitleData != null && ucTreeViewColumns[j].TitleData.Length > i )
						{
							strData = "<input  type=text value ='" + ucTreeViewColumns[j].TitleData[i] + "' " ;

							if ( ucTreeViewColumns[j].ColumnAlign == enuAlignType.right )
							{
								strData = strData + " style = 'text-align:" + ucTreeViewColumns[j].ColumnAlign.ToString() +"; ";
							}
							else
							{
								strData = strData + " style = 'text-align:center; " ;
							}
						
							strData = strData + "border:none 0px;background-color:transparent;width:" + ucTreeViewColumns[j].ControlWidth + "'" ;
							strData = strData + ">" ;
						}

						if (strData == "" )
						{
							strData = "&nbsp;";
						}

						strResult = strResult + strData ;
						strResult = strResult + "</td>\n" ;
					}
				}

				strResult = strResult + "</tr>\n";
			}

			return strResult ;
		}
		#endregion
	}
}
