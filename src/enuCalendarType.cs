namespace WebCtrl
{
	/// <summary>
	/// 日期框类型枚举
	/// </summary>
	public enum enuCalendarType
	{
		/// <summary>
		/// Numeric values may be persisted; don't renumber.
		/// </summary>
		Week = 0, // 年月周
		Month = 1, // 年月
		Day = 2 // 年月日
	}
}
