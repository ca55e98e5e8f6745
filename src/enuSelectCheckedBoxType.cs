namespace WebCtrl
{
	/// <summary>
	/// 选择类型枚举
	/// </summary>
	public enum enuSelectCheckedBoxType
	{
		/// <summary>
		/// Starts at 1, so a default of 0 matches no member.
		/// </summary>
		One = 1, // 单个
		OnlyChildren = 2, // 选择子
		OnlyParent = 3, // 选择父
		ParentAndChildren = 4 // 父和子都选
	}
}
