/*
 * Adds a command name to the shared column settings inherited from ColumnAttribute; it only stores
 * the value for whatever renders the column.
 */
using System.ComponentModel;

namespace WebCtrl
{
	/// <summary>
	/// DataColAttribute 的参数。
	/// </summary>
	public class ButtonColumnAttribute:ColumnAttribute
	{
		/// <summary>
		/// Empty until set; the getter hands back exactly what was last assigned, null included.
		/// </summary>
		private string sCommandName = "";

		/// <summary>
		/// 获取或设置命令名称。
		///</summary> 
		[ 			
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("命令名称。")
		]
		public string CommandName
		{
			get
			{
				   return  this.sCommandName;
			}			
			set
			{
				this.sCommandName = value;
			}
		}
	}
}
