/*
 * Holds the data for one tree node as get/set properties: value, text, parent value, level, ID,
 * child and expanded flags, three image paths, a source row, and references to column and level
 * settings. No property checks or derives anything, because each setter only stores its value.
 * Every property carries designer attributes that make it bindable and place it in the Data
 * category.
 */
using System.ComponentModel;
using System.Data;

namespace WebCtrl
{
	/// <summary>
	/// NodeColumnAttribute 的摘要说明。
	/// </summary>
	public class NodeColumnAttribute
	{
        /// <summary>
        /// The string properties start as the empty string, not null, so callers can compare or
        /// concatenate them without a null check.
        /// </summary>
        private string sValue="";
        [Description("节点的Value值。"),Category("Data"),DefaultValue(""),Bindable(true)]
        public string Value
        {
            get{return sValue;}
            set{sValue = value;}
        }

		private string sText="";
        [Description("节点显示Text的值。"),Bindable(true),DefaultValue(""),Category("Data")]
        public string Text
        {
            get{return sText;}
            set{sText = value;}
        }

        private string sParentValue = "";
        [Description("节点的ParentValue值。"),Category("Data"),DefaultValue(""),Bindable(true)]
        public string ParentValue
        {
            get{return sParentValue;}
            set{sParentValue = value;}
        }

        /// <summary>
        /// Level starts at 0, and nothing in this class keeps it in step with ParentValue.
        /// </summary>
        private int nLevel=0;
        [Description("级别（节点所在的层次）。"),Category("Data"),DefaultValue("0"),Bindable(true)]
        public int Level
        {
            get{return nLevel;}
            set{nLevel = value;}
        }

        /// <summary>
        /// Stays null until a caller assigns it, because nothing in this class creates a
        /// ColumnAttribute.
        /// </summary>
        private ColumnAttribute rColumnAtt = null;
        [Description("节点所在列的属性。"),Bindable(true),DefaultValue(""),Category("Data")]
        public ColumnAttribute ColumnAtt
        {
            get{return rColumnAtt;}
            set{rColumnAtt = value;}
        }

        /// <summary>
        /// Also null by default, and is set only from outside this class.
        /// </summary>
        private LevelRelationAttribute rLevelRelationAtt=null;
        [DefaultValue(""),Category("Data"),Bindable(true),Description("节点所在层次的属性。")]
        public LevelRelationAttribute LevelRelationAtt
        {
            get{return rLevelRelationAtt;}
            set{rLevelRelationAtt = value;}
        }       

        private string sNotExistChildImageUrl = "";
        [Category("Data"),Description("不存在节点时的树图片路径。"),Bindable(true),DefaultValue("")]
        public string NotExistChildImageUrl
        {
            get{return sNotExistChildImageUrl;}
            set{sNotExistChildImageUrl = value;}
        }

        private string sExistChildExpandImageUrl = "";
        [Bindable(true),Category("Data"),DefaultValue(""),Description("存在子节点时的展开图片路径。")]
        public string ExistChildExpandImageUrl
        {
            get{return sExistChildExpandImageUrl;}
            set{sExistChildExpandImageUrl = value;}
        }

        private string sExistChildUnExpandImageUrl="";
        [Bindable(true),Description("存在子节点不展开时图片路径。"),Category("Data"),DefaultValue("")]
        public string ExistChildUnExpandImageUrl
        {
            get{return sExistChildUnExpandImageUrl;}
            set{sExistChildUnExpandImageUrl = value;}
        }

        private string sID="";
        [Description("节点的ID。"),Category("Data"),DefaultValue(""),Bindable(true)]
        public string ID
        {
            get{return sID;}
            set{sID = value;}
        }

        /// <summary>
        /// IsExistChild and IsExpand are stored separately, so the object does not stop a node from
        /// being marked expanded when it has no children.
        /// </summary>
        private bool bIsExistChild = false;
        [Bindable(true),Category("Data"),DefaultValue("false"),Description("存在子节点。")]
        public bool IsExistChild
        {
            get{return bIsExistChild;}
            set{bIsExistChild = value;}
        }

        private bool bIsExpand=false;
        [Bindable(true),Category("Data"),DefaultValue("false"),Description("展开节点。")]
        public bool IsExpand
        {
            get{return bIsExpand;}
            set{bIsExpand = value;}
        }

        /// <summary>
        /// Holds a reference to the caller's DataRow rather than a copy, so later edits to that row
        /// show through this property.
        /// </summary>
        private DataRow drSource = null;
        [Bindable(true),Category("Data"),DefaultValue(""),Description("行信息。")]
        public DataRow DataRowSource
        {
            get{return drSource;}
            set{drSource = value;}
        }

        /// <summary>
        /// Defaults to false like the other flags.
        /// </summary>
        private bool bControlChecked = false;
        [Category("Data"),DefaultValue("false"),Bindable(true),Description("是否控制CheckBox。")]
        public bool IsControlChecked
        {
            get{return bControlChecked;}
            set{bControlChecked = value;}
        }
	}
}
