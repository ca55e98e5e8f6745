namespace WebCtrl
{
	/// <summary>
	/// 节点操作方式枚举
	/// </summary>
	public enum enuNodeOperation
	{
		// 导航、命令、无
		Navigate = 0, // 导航
		/// <summary>
		/// Navigate (0) is the default and is never stored in ViewState.
		/// </summary>
		ClickCommand = 1,
		None=2
	}
}
