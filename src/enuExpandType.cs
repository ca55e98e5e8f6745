namespace WebCtrl
{
	/// <summary>
	/// 多选单选枚举
	/// </summary>
	public enum enuExpandType
	{
		/// <summary>
		/// UCTreeViewRad always reports MultiItem.
		/// </summary>
		OneItem = 0, // 单选
		MultiItem = 1 // 多选
	}
}
