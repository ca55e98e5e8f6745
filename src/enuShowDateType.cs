namespace WebCtrl
{
	/// <summary>
	/// 显示类型枚举
	/// </summary>
	public enum enuShowDateType
	{
		/// <summary>
		/// Explicit values; keep them stable.
		/// </summary>
		Day = 0, // 日
		Month = 1, // 月
		Year = 2, // 年
		MonthAndDay = 3, // 月日
		YearAndMonthAndDay = 4 // 年月日
	}
}
