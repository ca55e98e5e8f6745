namespace WebCtrl
{
	/// <summary>
	/// 父栏位类型枚举
	/// </summary>
	public enum enuParentColumnType
	{
		//	文本框、下拉列表、与主栏位有关系的下拉列表
		TextColumn = 0,
		/// <summary>
		/// Explicit values; don't reorder.
		/// </summary>
		DropDownListColumn = 1,
		RelationDDLColumn = 2
	}
}
