/*
 * Adds two values to ColumnAttribute for a clickable command column: a position inside the tree
 * and a command name. Both live in plain fields and are stored without checks.
 */
using System.ComponentModel;

namespace WebCtrl
{
	/// <summary>
	/// UCTreeView.cs 的参数。
	/// </summary>
	public class ClickCommandColumnAttribute:ColumnAttribute
	{
		/// <summary>
		/// Starts as AllNode and stays so unless a caller sets ColumnOperationPosition.
		/// </summary>
		private enuColumnOperationPosition enuColOpPosition = enuColumnOperationPosition.AllNode;
		/// <summary>
		/// Empty until set; a null assignment is stored as is.
		/// </summary>
		private string sCommandName = "";
		/// <summary>
		/// 获取或设置命令位置。 
		/// </summary>
		[
		Category("Data"),
		DefaultValue("AllNode"),
		Bindable(true),
		Description("命令位置。")
		]
		public enuColumnOperationPosition ColumnOperationPosition
		{
			get
			{
				  return this.enuColOpPosition;
			}
			set
			{
				this.enuColOpPosition=value;
			}
		}	
		/// <summary>
		/// 获取或设置命令名称。 
		/// </summary>
		[
		Category("Data"),
		DefaultValue("AllNode"),
		Bindable(true),
		Description("命令名称。")
		]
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
	}
}
