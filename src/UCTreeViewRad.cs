/*
 * Extends the Telerik RadTreeView to build its nodes from a flat DataTable whose rows give a
 * value, a text and a parent value. The table is kept in session state and many settings are kept
 * in ViewState, where a default is stored as no entry. OnPreRender builds the tree on the first
 * request and whenever LoadStatus is false, linking rows through a DataSet relation named
 * NodeRelation. CreateNode turns rows into nodes whose Category carries the click action, and
 * RecursivelyPopulate descends from the roots. With LoadOnDemand, unexpanded parents load through
 * the NodeExpand handler; otherwise Render drops the session table and expands around the
 * selection.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.WebControls;

namespace WebCtrl
{
	[ToolboxData("<{0}:UCTreeViewRad runat=server></{0}:UCTreeViewRad>")]
	public class UCTreeViewRad : Telerik.WebControls.RadTreeView
	{
        #region 属性
        /// <summary>
        /// 是否加载大量数据
        /// </summary>
        [System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(false), System.ComponentModel.Description("是否加载大量数据。"), System.ComponentModel.Bindable(true)]
        public bool LoadOnDemand
        {
            get
            {
                object loadOnDemand = this.ViewState["LoadOnDemand"];
                if (loadOnDemand == null)
                {
                    return false;
                }
                return (bool)loadOnDemand;
            }
            // Only true is stored; false clears the entry so the getter's fallback supplies it and
            // ViewState carries nothing for the default. Many properties below follow the same
            // pattern of storing only non-default values.
            set
            {
                if (value)
                    this.ViewState["LoadOnDemand"] = value;
                else
                    this.ViewState["LoadOnDemand"] = null;
            }
        }
        /// <summary>
        /// 加载状态
        /// </summary>
        [System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(false), System.ComponentModel.Description("加载状态。"), System.ComponentModel.Bindable(true)]
        public bool LoadStatus
        {
            // OnPreRender sets this after building the tree. While it is true on a postback,
            // OnPreRender skips the rebuild and Render keeps the session table.
            get
            {
                object loadStatus = this.ViewState["LoadStatus"];
                if (loadStatus == null)
                {
                    return false;
                }
                return (bool)loadStatus;
            }
            set
            {
                if (value)
                    this.ViewState["LoadStatus"] = value;
                else
                    this.ViewState["LoadStatus"] = null;
            }
        }
		/// <summary>
		/// 用来填充列表中各个项的数据源 
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(null), System.ComponentModel.Description("用来填充列表中各个项的数据源。"), System.ComponentModel.Bindable(true)]
		public object DataSource
		{
			// The table is kept in the user's session under a key for this control, so each user
			// and each control has its own entry.
			get
			{
				object oDataSource = this.Page.Session["DataSource_" + this.UniqueID];
				if (oDataSource == null)
				{
					return null;
				}
				return oDataSource;
			}
			set
			{
				this.Page.Session["DataSource_" + this.UniqueID] = value;
            }
		}
		/// <summary>
		/// 用于绑定节点Value值的字段
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("用于绑定节点Value值的字段。"), System.ComponentModel.Bindable(true)]
		public string DataValueField
		{
			get
			{
				object dataValueField = this.ViewState["DataValueField"];
				if (dataValueField == null)
				{
					return "";
				}
				return (string)dataValueField;
			}
			set
			{
                // Null and empty both clear the entry, so the getter returns an empty string.
                // OnPreRender, RadTree_NodeExpand and CreateNode use this as a column name, so it
                // must name a column of the DataSource table before the tree is built.
                this.ViewState["DataValueField"] = (value == null || value == "") ? null : value;
            }
		}

		/// <summary>
		/// 用于绑定节点Text值的字段
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("用于绑定节点Text值的字段。"), System.ComponentModel.Bindable(true)]
		public string DataTextField
		{
			get
			{
				object dataTextField = this.ViewState["DataTextField"];
				if (dataTextField == null)
				{
					return "";
				}
				return (string)dataTextField;
			}
			set
			{
                // Read by both CreateNode overloads as the column that supplies each node's text.
                this.ViewState["DataTextField"] = (value == null || value == "") ? null : value;
            }
		}

		/// <summary>
		/// 用于绑定节点的父节点value值
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("用于绑定节点的父节点value值。"), System.ComponentModel.Bindable(true)]
		public string DataParentValueField
		{
			get
			{
				object dataParentValueField = this.ViewState["DataParentValueField"];
				if (dataParentValueField == null)
				{
					return "";
				}
				return (string)dataParentValueField;
			}
			set
			{
                // Used as the child column of NodeRelation and compared with TopParentValue to
                // find roots, so it must name a column of the same table.
                this.ViewState["DataParentValueField"] = (value == null || value == "") ? null : value;
            }
		}

		/// <summary>
        ///  导航参数名称。
		/// </summary>
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("导航参数名称。"), System.ComponentModel.Bindable(true)]
		public string[] NavigateParam
		{
			get
			{
				object navigateParam = this.ViewState["NavigateParam"];
                // Stored as one comma-joined string. An absent entry splits into a single empty
                // piece and is returned as null. "A,B" comes back as {A, B}, so a name that itself
                // contains a comma splits in two.
                string[] sTemp = (navigateParam == null ? "" : (string)navigateParam).Split(',');
                if (sTemp.Length == 1 && sTemp[0] == "")
                    return null;
                return sTemp;
			}
			set
			{
                // Null and empty entries are dropped before joining, so {A, "", null, B} is stored
                // as A,B. The leading comma from the first append is cut off, and a result with no
                // names clears the entry.
                string sTemp = "";
                for (int i = 0; value != null && i < value.Length; i ++)
                    if (value[i] != null && value[i] != "")
                        sTemp = sTemp + "," + value[i];
                if (sTemp.StartsWith(","))
                    sTemp = sTemp.Substring(1);
                this.ViewState["NavigateParam"] = (sTemp == "") ? null : sTemp;
            }
		}

		/// <summary>
		/// 命令名称
		/// </summary>
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("命令名称。"), System.ComponentModel.Bindable(true)]
		public string CommandName
		{
			get
			{
				object commandName = this.ViewState["CommandName"];
				if (commandName == null)
				{
					return "";
				}
				return (string)commandName;
			}
			set
			{
                // Copied into each node's Category when NodeOperation is ClickCommand.
                this.ViewState["CommandName"] = (value == null || value == "") ? null : value;
            }
		}

		/// <summary>
		/// 当节点被选择时要导航的页面
		/// </summary>
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("当节点被选择时要导航的页面。"), System.ComponentModel.Bindable(true)]
		public string NavigateUrl
		{
			get
			{
				object navigateUrl = this.ViewState["NavigateUrl"];
				if (navigateUrl == null)
				{
					return "";
				}
				return (string)navigateUrl;
			}
			set
			{
                // Base URL for Navigate nodes; CreateNode appends the row's key and NavigateParam
                // values as query parameters.
                this.ViewState["NavigateUrl"] = (value == null || value == "") ? null : value;
            }
		}

		/// <summary>
		/// 到目标导航视窗的ID
		/// </summary>
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("到目标导航视窗的ID。"), System.ComponentModel.Bindable(true)]
		public string Target
		{
			get
			{
				object target = this.ViewState["Target"];
				if (target == null)
				{
					return "";
				}
				return (string)target;
			}
			set
			{
                // Prefixed to the URL in each Navigate node's Category, separated by |||.
                this.ViewState["Target"] = (value == null || value == "") ? null : value;
            }
		}
		/// <summary>
		/// 父节点导航
		/// </summary>
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.DefaultValue(true), System.ComponentModel.Description("父节点导航。"), System.ComponentModel.Bindable(true)]
		public bool IsNavigateParent
		{
			get
			{
				object isNavigateParent = this.ViewState["IsNavigateParent"];
				if (isNavigateParent == null)
				{
					return true;
				}
				return (bool)isNavigateParent;
			}
			set
			{
				// The default is true, so only false is stored. When false, CreateNode blanks the
				// Category of any node that has children.
				if(!value)
					this.ViewState["IsNavigateParent"] = value;
				else
                    this.ViewState["IsNavigateParent"] = null;
            }
		}
		/// <summary>
		/// 被选择的节点的背景颜色
		/// </summary>
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(typeof(Color), "Blue"), System.ComponentModel.Description("被选择的节点的背景颜色。"), System.ComponentModel.Bindable(true)]
		public Color SelectedNodeBgColor
		{
			get
			{
				object selectedNodeBgColor = this.ViewState["SelectedNodeBgColor"];
				if (selectedNodeBgColor == null)
				{
					return Color.Blue;
				}
				return (Color)selectedNodeBgColor;
			}
			set
			{
				// Blue is the default, so it is stored as null and restored by the getter; the two
				// colors below do the same with their own defaults.
				if(value != Color.Blue)
					this.ViewState["SelectedNodeBgColor"] = value;
				else
                    this.ViewState["SelectedNodeBgColor"] = null;
            }
		}

		/// <summary>
		/// 当鼠标移动到节点上方时，节点的背景颜色
		/// </summary>
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(typeof(Color), "SteelBlue"), System.ComponentModel.Description("当鼠标移动到节点上方时，节点的背景颜色。"), System.ComponentModel.Bindable(true)]
		public Color HoverNodeBgColor
		{
			get
			{
				object hoverNodeBgColor = this.ViewState["HoverNodeBgColor"];
				if (hoverNodeBgColor == null)
				{
					return Color.SteelBlue;
				}
				return (Color)hoverNodeBgColor;
			}
			set
			{
				if(value != Color.SteelBlue)
					this.ViewState["HoverNodeBgColor"] = value;
				else
                    this.ViewState["HoverNodeBgColor"] = null;
            }
		}

		/// <summary>
		///节点文字的颜色
		/// </summary>
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(typeof(Color), "Black"), System.ComponentModel.Description("节点文字的颜色。"), System.ComponentModel.Bindable(true)]
		public Color NodeForeColor
		{
			get
			{
				object hoverNodeForeColor = this.ViewState["NodeForeColor"];
				if (hoverNodeForeColor == null)
				{
					return Color.Black;
				}
				return (Color)hoverNodeForeColor;
			}
			set
			{
				if(value != Color.Black)
					this.ViewState["NodeForeColor"] = value;
				else
                    this.ViewState["NodeForeColor"] = null;
            }
		}
		/// <summary>
		/// 节点操作方式
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(enuNodeOperation.Navigate), System.ComponentModel.Description("节点操作方式。"), System.ComponentModel.Bindable(true)]
		public enuNodeOperation NodeOperation
		{
			get
			{
				object nodeOperation = this.ViewState["NodeOperation"];
				if (nodeOperation == null)
				{
					return enuNodeOperation.Navigate;
				}
				return (enuNodeOperation)nodeOperation;
			}
			set
			{
				// OnInit compares this with None to decide whether a client click hook is set, and
				// CreateNode switches on it to fill Category.
				if(value != enuNodeOperation.Navigate)
					this.ViewState["NodeOperation"] = value;
				else
                    this.ViewState["NodeOperation"] = null;
            }
		}
		/// <summary>
		/// 选择的值
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("选择的值。"), System.ComponentModel.Bindable(true)]
		public string SelectItemValue
		{
			get
			{
				object selectItemValue = this.ViewState["SelectItemValue"];
				if (selectItemValue == null)
				{
					return "";
				}
				return (string)selectItemValue;
			}
			set
			{
                // The conditional yields value itself, so null clears the entry and an empty
                // string is stored as is. OnPreRender refreshes it from the selected node, and
                // Render uses it to select the matching node and expand its ancestors.
                this.ViewState["SelectItemValue"] = ((value != null) ? value : null);
            }
		}
		
		/// <summary>
		/// 1级节点的ParentValue值
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("1级节点的ParentValue值。"), System.ComponentModel.Bindable(true)]
		public string TopParentValue
		{
			get
			{
				object topParentValue = this.ViewState["TopParentValue"];
				if (topParentValue == null)
				{
					return "0";
				}
				return (string)topParentValue;
			}
			set
			{
                // Null restores the default "0". An empty string is stored, so rows with an empty
                // parent value, and rows whose parent is DBNull and thus reads as empty, become
                // roots in OnPreRender.
                this.ViewState["TopParentValue"] = (value != null) ? value : null;
            }
		}
		/// <summary>
		/// 树展开到的级别
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(1), System.ComponentModel.Description("树展开到的级别。"), System.ComponentModel.Bindable(true)]
		public int ExpandLevel
		{
			get
			{
				object nExpandLevel = this.ViewState["ExpandLevel"];
				if (nExpandLevel == null)
				{
					return 1;
				}
				return (int)nExpandLevel;
			}
			set
			{
                // Zero is turned into 1; every other value is stored as given. Depth counts from 0
                // at the roots, so 1 opens only roots and 3 opens roots and the next two levels,
                // for nodes that have children.
                this.ViewState["ExpandLevel"] = (value != 0) ? value : 1;
            }
		}
		/// <summary>
		/// 层的宽度
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("层的宽度。"), System.ComponentModel.Bindable(true)]
		public string DivWidth
		{
			get
			{
                // Reads the Width unit as its value followed by the unit-type name with no
                // separator, so a width of 200px reads back as 200Pixel.
                return Width.Value.ToString() + Width.Type.ToString();
			}
			set
			{				
				// An empty string leaves Width unchanged; other text goes through Unit.Parse,
				// which throws on text it cannot read.
				if (value != "")
                {
					// 分解Width
					Width = System.Web.UI.WebControls.Unit.Parse(value);
				}
			}
		}
        /// <summary>
		/// 选中默认项标志。true：产生选择效应；false：不产生选择效应。
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(true), System.ComponentModel.Description("选中默认项标志。true：产生选择效应；false：不产生选择效应。"), System.ComponentModel.Bindable(true)]
		public bool SelectValueFlag
		{
			get
			{
				object selectValueFlag = this.ViewState["SelectValueFlag"];
				if (selectValueFlag == null)
				{
					return true;
				}
				return (bool)selectValueFlag;
			}
			set
			{
				// Both values are stored explicitly; the getter's fallback of true covers a flag
				// that was never set. Render emits the default-selection script only while this is
				// true.
				if(!value)
					this.ViewState["SelectValueFlag"] = value;
				else
                    this.ViewState["SelectValueFlag"] = true;
            }
		}

		/// <summary>
		/// 展开的父级节点值
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(null), System.ComponentModel.Description("展开的父级节点值。"), System.ComponentModel.Bindable(true)]
		public string[] ExpandParentValues
		{
			get
			{
				object sExpandParentValues = this.ViewState["ExpandParentValues"];
				if (sExpandParentValues == null)
				{
					return null;
				}
				return (string[])sExpandParentValues;
			}
			set
			{
				// In on-demand mode OnPreRender expands each listed node and, for root rows, adds
				// descendants up to ExpandParentLevel. Otherwise Render expands every descendant
				// already built under each listed node.
				if(value != null)
					this.ViewState["ExpandParentValues"] = value;
				else
                    this.ViewState["ExpandParentValues"] = null;
            }
		}
		/// <summary>
		/// 展开的父级节点的展开层次
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(null), System.ComponentModel.Description("展开的父级节点的展开层次。"), System.ComponentModel.Bindable(true)]
		public int ExpandParentLevel
		{
			get
			{
				object nExpandParentLevel = this.ViewState["ExpandParentLevel"];
				if (nExpandParentLevel == null)
					return 0;
				return (int)nExpandParentLevel;
			}
			set
			{
				// Zero, the default, clears the entry. The value bounds how many levels
				// vExpandAllChildNode creates expanded below each listed root.
				if(value != 0)
					this.ViewState["ExpandParentLevel"] = value;
				else
                    this.ViewState["ExpandParentLevel"] = null;
            }
		}
		/// <summary>
		/// 展开类型
		/// </summary>
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.DefaultValue(enuExpandType.MultiItem), System.ComponentModel.Description("展开类型。"), System.ComponentModel.Bindable(true)]
		public enuExpandType ExpandType
		{
			get
			{
				return enuExpandType.MultiItem;
			}
			set
			{
			}
		}
		
		/// <summary>
		/// 树形图片所在文件夹相对路径
		/// </summary>
		[System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("树形图片所在文件夹相对路径。"), System.ComponentModel.Bindable(true)]
		public string ImageDirectory
		{
			get
			{
				return "";
			}
			set
			{
			}
		}
		/// <summary>
		/// 子节点调用方式
		/// </summary>
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.DefaultValue("DatabaseNode"), System.ComponentModel.Description("子节点调用方式。"), System.ComponentModel.Bindable(true)]
		public enuTransferNode TransferNode
		{
			get
			{
				return enuTransferNode.DatabaseNode;
			}
			set
			{
			}
		}
		/// <summary>
		/// 保存xml文件的文件夹本地路径
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("保存xml文件的文件夹本地路径。"), System.ComponentModel.Bindable(true)]
		public string XmlLocalDirectory
		{
			get
			{
				return "";
			}
			set
			{
			}
		}
		/// <summary>
		/// 保存xml文件的文件名或相对路径
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("保存Xml文件的文件夹相对路径。"), System.ComponentModel.Bindable(true)]
		public string XmlDirectory
		{
			get
			{
				return "";
			}
			set
			{
			}
		}
		/// <summary>
		/// 区别不同用户xml文件的标识
		/// </summary>
		[System.ComponentModel.Category("Data"), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("区别不同用户xml文件的标识。"), System.ComponentModel.Bindable(true)]
		public string XmlDifferentUser
		{
			get
			{
				return "";
			}
			set
			{
			}
		}
        #endregion

        #region 方法
		/// <summary>
		/// Runs before the postback's ViewState is loaded, so LoadOnDemand and NodeOperation here
		/// reflect markup or values set before Init. Event handlers are not kept between requests,
		/// so the NodeExpand handler is attached on each one.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
            if (this.LoadOnDemand)
                this.NodeExpand += new RadTreeView.RadTreeViewEventHandler(RadTree_NodeExpand);
            // Any mode other than None names the client function RadTreeViewSelectNode to run
            // before a node click.
            if (this.NodeOperation != enuNodeOperation.None)
                this.BeforeClientClick = "RadTreeViewSelectNode";
            base.OnInit(e);
		}
		

		protected override void OnPreRender(EventArgs e)
		{
		    // Read before the rebuild below clears Nodes, so the current selection's value is kept
		    // for Render.
		    if (this.SelectedNode != null)
				this.SelectItemValue = this.SelectedNode.Value;
			// Builds on the first request and on any postback where LoadStatus is still false;
			// once built, later postbacks skip this block and leave Nodes as they are.
			if (!(this.Page.IsPostBack && this.LoadStatus))
			{
				this.LoadStatus = true;
				// 清空树
				this.Nodes.Clear();
				if (this.DataSource != null )
				{
					// A non-null DataSource must be a DataTable; the cast throws for any other
					// type.
					DataTable dtTree = (DataTable) this.DataSource;
					// A table with no columns is skipped, leaving the tree empty.
					if (dtTree.Columns.Count > 0)
					{
						// 重构关系
                        // 增加第一级节点
						for (int nCount = 0; nCount < dtTree.Rows.Count; nCount ++)
						{
							// Rows whose parent equals their own value, or equals TopParentValue,
							// become roots by getting a DBNull parent. With the default
							// TopParentValue of "0", rows (ID 1, parent 0) and (ID 5, parent 5)
							// both become roots, while (ID 2, parent 1) stays a child of 1.
							if (dtTree.Rows[nCount][this.DataParentValueField].ToString() == dtTree.Rows[nCount][this.DataValueField].ToString() ||
								dtTree.Rows[nCount][this.DataParentValueField].ToString() == this.TopParentValue)
							{
								// This writes into the table held in session, so the change
								// remains for later NodeExpand calls on the same table.
								dtTree.Rows[nCount][this.DataParentValueField] = System.DBNull.Value;
							}
						}
						DataSet dsTree = new DataSet();
						dsTree.Tables.Add(dtTree);
						// Adding the relation also adds constraints, so the value column must be
						// unique and every non-null parent value must match some row's value, or
						// this throws. DBNull parents are exempt, which is why roots were nulled
						// above. CreateNode and the recursive helpers look the relation up by the
						// name NodeRelation.
						dsTree.Relations.Add("NodeRelation",dsTree.Tables[0].Columns[this.DataValueField], dsTree.Tables[0].Columns[this.DataParentValueField]);
						foreach (DataRow dr in dsTree.Tables[0].Rows)
						{
							if(dr.IsNull(this.DataParentValueField))
							{
								// Roots are created at depth 0, so with the default ExpandLevel of
								// 1 a root with children starts expanded.
								RadTreeNode node = CreateNode(dr, 0);
								this.AddNode(node);
								// In on-demand mode only nodes that CreateNode marked expanded get
								// their children now; the rest carry ServerSide expand mode and
								// are filled by RadTree_NodeExpand.
								if (!this.LoadOnDemand || (this.LoadOnDemand && node.Expanded))
									RecursivelyPopulate(dr, node, 1);
							}
						}
		
						// Each listed value found in the tree is expanded, but only when its row
						// is a root are its descendants added up to ExpandParentLevel.
						if (this.LoadOnDemand && this.ExpandParentValues != null)
						{
							for (int i = 0; i < this.ExpandParentValues.Length; i ++)
							{
								RadTreeNode node = this.FindNodeByValue(this.ExpandParentValues[i]);
								if (node != null)
									node.Expanded = true;
								DataRow[] drTemp = dtTree.Select(this.DataValueField + "= '" + this.ExpandParentValues[i] + "'");
								if (node != null && drTemp != null && drTemp.Length > 0 && drTemp[0].IsNull(this.DataParentValueField))
								{
									vExpandAllChildNode(drTemp[0], node, 1);
								}
							}
						}
					}
				}
			}
			base.OnPreRender(e);
		}
        /// <summary>
        /// Handles a server-side expand in on-demand mode. It re-reads the session table, finds
        /// rows whose parent value equals the clicked node's value, and replaces the node's
        /// children with one level of new nodes.
        /// </summary>
        private void RadTree_NodeExpand(object o, RadTreeNodeEventArgs e )
        {
            DataTable dt = (DataTable)this.DataSource;
            // GetChildRows in CreateNode needs the NodeRelation relation, so a table not yet in a
            // DataSet is wrapped and linked the same way as in OnPreRender.
            if (dt.DataSet == null)
            {
                DataSet ds = new DataSet() ;
                ds.Tables.Add((DataTable)this.DataSource) ;
                ds.Relations.Add("NodeRelation",ds.Tables[0].Columns[this.DataValueField], ds.Tables[0].Columns[this.DataParentValueField]);
            }
            // The value is quoted, with embedded quotes doubled, so text and numeric keys both work.
            DataRow[] drChild = dt.Select(this.DataParentValueField + " = '" + e.NodeClicked.Value.Replace("'", "''") + "'") ;

            // Clearing first keeps a repeated expand of the same node from adding the children
            // twice.
            e.NodeClicked.Nodes.Clear();
            foreach (DataRow dr in drChild)
            {
                // The single-argument CreateNode gives any child that has children of its own
                // ServerSide expand mode, so deeper levels load one expand at a time.
                RadTreeNode node = CreateNode(dr);
                e.NodeClicked.Nodes.Add(node);
            }
            e.NodeClicked.Expanded = true ;
        }
		
        protected override void Render(HtmlTextWriter writer) 
        {
            ToolUtils.RegisterScritp(this.Page, "RadTreeViewOther", writer, "Import.RadTreeView.RadControls.TreeView.Scripts");
            // Without on-demand loading the table is read only while OnPreRender builds the tree,
            // so on a first request, or while the tree is unloaded, the session copy is dropped.
            // In on-demand mode it stays, because RadTree_NodeExpand reads it on later postbacks.
            if (!this.Page.IsPostBack || !this.LoadStatus)
            {
                if (!this.LoadOnDemand)
                    this.Page.Session.Remove("DataSource_" + this.UniqueID);
            }

            // Without on-demand loading the whole tree exists, so the node matching
            // SelectItemValue is selected and every ancestor is expanded to reveal it; each
            // ExpandParentValues node then has its full subtree expanded.
            if (!this.LoadOnDemand)
            {
                RadTreeNode node = this.FindNodeByValue(this.SelectItemValue);
                if (node != null)
                {
                    node.Selected = true;
                    RadTreeNode nodeTemp = node.Parent; 
                    while (nodeTemp != null)
                    {
                        nodeTemp.Expanded = true;
                        nodeTemp = nodeTemp.Parent;
                    }
                }
                if (this.ExpandParentValues != null)
                {
                    for (int i = 0; i < this.ExpandParentValues.Length; i ++)
                    {
                        RadTreeNode nodeTemp = this.FindNodeByValue(this.ExpandParentValues[i]);
                        // A lookup that finds nothing yields null, which vExpandAllChildNode
                        // ignores.
                        vExpandAllChildNode(nodeTemp);
                    }
                }
            }
            
            base.Render(writer);
            // Registered under a key per control, so one call is emitted per tree. The try/catch
            // keeps a missing RadTreeViewSelectDefault function from raising a script error, and
            // the value is escaped because it sits inside a single-quoted script literal.
            if (this.SelectValueFlag)
                this.Page.RegisterStartupScript(this.ClientID + "_Default", "<script>try{RadTreeViewSelectDefault(" + this.ClientID + ",'" + sJsString(SelectItemValue) + "');}catch(e){}</script>");
        }
        #region 专用
        /// <summary>
        /// 转换为脚本字符串内容
        /// </summary>
        /// <param name="s"></param>
        private static string sJsString(string s)
        {
            if (s == null)
                return "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length);
            foreach (char c in s)
            {
                if (c < 0x20 || c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Builds a node for one row at depth nExpandLevel, where roots are 0. Category carries the
        /// click action: the command name for ClickCommand, or Target, then |||, then the URL for
        /// Navigate; None leaves it unset. The row's table must hold the NodeRelation relation.
        /// </summary>
        internal RadTreeNode CreateNode(DataRow dbRow, int nExpandLevel)
        {
            RadTreeNode node = new RadTreeNode(dbRow[this.DataTextField].ToString());
            node.Value = dbRow[this.DataValueField].ToString();

            switch(this.NodeOperation)
            {
                case enuNodeOperation.ClickCommand:
                    node.Category = this.CommandName;
                    break;
                case enuNodeOperation.Navigate:
                    // NavigateUrl Edit.aspx, DataValueField ID, NavigateParam {Name}, Target main
                    // and a row with ID 7 and Name A give main|||Edit.aspx?ID=7&Name=A; a URL
                    // already containing ? gets & instead. Each NavigateParam entry must be a
                    // column of the row.
                    string sParam = this.DataValueField + "=" + dbRow[this.DataValueField].ToString();
                    for (int i = 0; this.NavigateParam != null && i < this.NavigateParam.Length; i ++)
                        sParam = sParam + "&" + this.NavigateParam[i] + "=" + dbRow[this.NavigateParam[i]].ToString();
                    string sNavigateUrl = this.NavigateUrl;
                    if (sNavigateUrl.IndexOf("?") > -1)
                        sNavigateUrl = sNavigateUrl + "&" + sParam;
                    else
                        sNavigateUrl = sNavigateUrl + "?" + sParam;
                    node.Category = this.Target + "|||" + sNavigateUrl;
                    break;
                case enuNodeOperation.None:
                    break;
            }
            int nCldCount = dbRow.GetChildRows("NodeRelation").Length;

            // A node with children starts expanded while ExpandLevel is above its depth; with
            // ExpandLevel 2, depths 0 and 1 open and depth 2 stays closed. A closed parent gets
            // ServerSide expand mode only in on-demand mode.
            if (this.ExpandLevel > nExpandLevel && nCldCount > 0)
                node.Expanded = true;
            else if (this.LoadOnDemand && nCldCount > 0) // 是否加载大量数据
                node.ExpandMode = ExpandMode.ServerSide;
            // With IsNavigateParent false, any node that has children loses its Category, so only
            // leaves keep an action.
            if (nCldCount > 0 && !this.IsNavigateParent)
                node.Category = "";
            return node;
        }
        /// <summary>
        /// One-level variant for nodes added after the initial build: it never pre-expands, and any
        /// node with children gets ServerSide expand mode whatever LoadOnDemand is.
        /// </summary>
        internal RadTreeNode CreateNode(DataRow dbRow)
        {
            RadTreeNode node = new RadTreeNode(dbRow[this.DataTextField].ToString());
            node.Value = dbRow[this.DataValueField].ToString();

            switch(this.NodeOperation)
            {
                case enuNodeOperation.ClickCommand:
                    node.Category = this.CommandName;
                    break;
                case enuNodeOperation.Navigate:
                    string sParam = this.DataValueField + "=" + dbRow[this.DataValueField].ToString();
                    for (int i = 0; this.NavigateParam != null && i < this.NavigateParam.Length; i ++)
                        sParam = sParam + "&" + this.NavigateParam[i] + "=" + dbRow[this.NavigateParam[i]].ToString();
                    string sNavigateUrl = this.NavigateUrl;
                    if (sNavigateUrl.IndexOf("?") > -1)
                        sNavigateUrl = sNavigateUrl + "&" + sParam;
                    else
                        sNavigateUrl = sNavigateUrl + "?" + sParam;
                    node.Category = this.Target + "|||" + sNavigateUrl;
                    break;
                case enuNodeOperation.None:
                    break;
            }
            int nCldCount = dbRow.GetChildRows("NodeRelation").Length;

            if (nCldCount > 0)
                node.ExpandMode = ExpandMode.ServerSide;
            if (nCldCount > 0 && !this.IsNavigateParent)
                node.Category = "";
            return node;
        }
        /// <summary>
        /// Adds nodes for every child row of dbRow under node, depth first. nExpandLevel is the
        /// depth of those children, grows by one per level, and drives CreateNode's expansion
        /// decision.
        /// </summary>
        internal void RecursivelyPopulate(DataRow dbRow, RadTreeNode node, int nExpandLevel)
        {
            foreach (DataRow dr in dbRow.GetChildRows("NodeRelation"))
            {
                RadTreeNode newNode = CreateNode(dr, nExpandLevel);
                node.AddNode(newNode);
                // Call this method recursively so all the children are
                // are recursively added underneath their parent nodes.
                if (!this.LoadOnDemand || (this.LoadOnDemand && newNode.Expanded))
                    RecursivelyPopulate(dr, newNode, nExpandLevel + 1);
            }
        }
        /// <summary>
        /// 递归展开节点
        /// </summary>
        /// <param name="node"></param>
        private void vExpandAllChildNode(RadTreeNode node)
        {
            // Null is ignored, so callers may pass an unchecked lookup result. Otherwise the node
            // and every descendant already in the tree are expanded; no nodes are created.
            if (node != null)
            {
                node.Expanded = true;
                for (int i = 0; node.Nodes != null && i < node.Nodes.Count; i ++)
				{
					if (node != node.Nodes[i])// 解决3.0.0版本的Bug
						vExpandAllChildNode(node.Nodes[i]);
				}
            }
        }
		/// <summary>
		/// 按数据行递归展开子节点
		/// </summary>
		/// <param name="drTemp"></param>
		/// <param name="nodeThis"></param>
		/// <param name="nExpandLevel"></param>
		private void vExpandAllChildNode(DataRow drTemp, RadTreeNode nodeThis, int nExpandLevel)
		{
			string sTemp;
			// Walks child rows of drTemp under nodeThis, reusing nodes already in the tree and
			// creating the missing ones. With ExpandParentLevel 2 and a start level of 1, the
			// root's children are created expanded and walked at level 2, where 2 > 2 fails, so
			// grandchildren are created collapsed and the walk stops; the default of 0 adds just
			// the children, collapsed.
			foreach (DataRow dr in drTemp.GetChildRows("NodeRelation"))
			{
				sTemp = dr[this.DataValueField].ToString();
				RadTreeNode nodeTemp = this.FindNodeByValue(sTemp);
				if (nodeTemp == null)
				{
					if (this.ExpandParentLevel > nExpandLevel)
					{
						// Depth -1000 lies below any ordinary ExpandLevel, and the next two lines
						// force the node expanded with ClientSide mode, since the recursion below
						// adds its children directly.
						nodeTemp = CreateNode(dr, -1000);
						nodeTemp.Expanded = true;
						nodeTemp.ExpandMode = ExpandMode.ClientSide;
					}
					else
						nodeTemp = CreateNode(dr);
					nodeThis.AddNode(nodeTemp);
					// The parent now holds these children locally, so it is switched to ClientSide
					// expand mode.
					nodeThis.ExpandMode = ExpandMode.ClientSide;
				}
				else
				{
					// A node already built, for example by RecursivelyPopulate within ExpandLevel,
					// is only expanded.
					nodeTemp.Expanded = true;
				}
				if (this.ExpandParentLevel > nExpandLevel)
					vExpandAllChildNode(dr, nodeTemp, nExpandLevel + 1);
			}
		}
		#endregion

		#endregion
	}
}
