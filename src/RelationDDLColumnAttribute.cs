/*
 * Settings for a drop-down column tied to other columns: on top of DropDownListColumnAttribute and
 * ColumnAttribute it records a child column field, a parent column field and the kind of parent
 * column. All values are stored without checks.
 */
using System.ComponentModel;

namespace WebCtrl
{
	/// <summary>
	/// DataColAttribute 的参数。
	/// </summary>
	public class RelationDDLColumnAttribute:DropDownListColumnAttribute
	{
		/// <summary>
		/// ChildColumnTextField and ParentColumnTextField start empty.
		/// </summary>
		private string sChildColumnTextField = "";
		private string sParentColumnTextField = "";
		/// <summary>
		/// Starts as enuParentColumnType.RelationDDLColumn unless a caller sets ParentColumnType.
		/// </summary>
		private enuParentColumnType enuParentColType = enuParentColumnType.RelationDDLColumn;

		/// <summary>
		/// 获取或设置子级列字段。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("子级列字段。")
		]
		public string ChildColumnTextField
		{
			get
			{
				   return  this.sChildColumnTextField;
			}			
			set
			{
				this.sChildColumnTextField = value;
			}
		}
		/// <summary>
		/// 获取或设置父级列字段。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("父级列字段。")
		]
		public string ParentColumnTextField
		{
			get
			{
				   return  this.sParentColumnTextField;
			}			
			set
			{
				this.sParentColumnTextField = value;
			}
		}
		/// <summary>
		/// 获取或设置父级列类型。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue("RelationDDLColumn"),
		Bindable(true), 
		Description("父级列类型。")
		]
		public enuParentColumnType ParentColumnType
		{
			get
			{
				   return  this.enuParentColType;
			}			
			set
			{
				this.enuParentColType = value;
			}
		}
	}
}
