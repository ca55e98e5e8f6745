/*
 * Settings for a text column: ColumnAttribute plus one flag for whether the column can be edited,
 * which starts false.
 */
using System.ComponentModel;

namespace WebCtrl
{
	/// <summary>
	/// DataColAttribute 的参数。
	/// </summary>
	public class TextColumnAttribute:ColumnAttribute
	{
		/// <summary>
		/// IsEdit is the only property filed under the Appearance category; the other column
		/// settings use Data.
		/// </summary>
		private bool bIsEdit = false;
		
		/// <summary>
		/// 获取或设置可以编辑。
		///</summary> 
		[ 			
		Category("Appearance"),
		DefaultValue("false"),
		Bindable(true), 
		Description("可以编辑。")
		]
		public bool IsEdit
		{
			get
			{
				   return  this.bIsEdit;
			}			
			set
			{
				this.bIsEdit = value;
			}
		}
	}
}
