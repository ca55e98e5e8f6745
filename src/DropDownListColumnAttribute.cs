/*
 * Settings for a drop-down column: besides the inherited ColumnAttribute values it keeps a data
 * source, the names of the fields that supply each item's display text and value, and a command
 * name for a selection change. Each property just stores and returns its field.
 */
using System.ComponentModel;

namespace WebCtrl
{
	/// <summary>
	/// DataColAttribute 的参数。
	/// </summary>
	public class DropDownListColumnAttribute:ColumnAttribute
	{
		/// <summary>
		/// Typed as object so any value can be assigned; it is null until set and nothing here
		/// checks its type.
		/// </summary>
		private object objDataSource = null;
		/// <summary>
		/// DataTextField and DataValueField start empty and name fields in the source; they do not
		/// hold item text themselves.
		/// </summary>
		private string sDataTextField = "";
		private string sDataValueField = "";
		/// <summary>
		/// Empty until set, meaning no command name is recorded for a change of the selected item.
		/// </summary>
		private string sChangedCommandName = "";

		/// <summary>
		/// 获取或设置数据源。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("数据源。")
		]
		public object DataSource
		{
			get
			{
				   return  this.objDataSource;
			}			
			set
			{
				this.objDataSource = value;
			}
		}
		/// <summary>
		/// 获取或设置显示字段。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("显示字段。")
		]
		public string DataTextField
		{
			get
			{
				   return  this.sDataTextField;
			}			
			set
			{
				this.sDataTextField = value;
			}
		}
		/// <summary>
		/// 获取或设置值字段。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("值字段。")
		]
		public string DataValueField
		{
			get
			{
				   return  this.sDataValueField;
			}			
			set
			{
				this.sDataValueField = value;
			}
		}
		/// <summary>
		/// 获取或设置修改选择项的命令。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("修改选择项的命令。")
		]
		public string ChangedCommandName
		{
			get
			{
				   return  this.sChangedCommandName;
			}			
			set
			{
				this.sChangedCommandName = value;
			}
		}
	}
}
