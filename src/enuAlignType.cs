namespace WebCtrl
{
	/// <summary>
	/// 对齐类型枚举
	/// </summary>
	public enum enuAlignType
	{
		//	中 左 右
		center = 0, // 中
		/// <summary>
		/// Values are fixed; keep them if they are stored.
		/// </summary>
		left =1 ,
		right = 2
	}
}
