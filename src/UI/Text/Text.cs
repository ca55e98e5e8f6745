using System;

namespace WebCtrl.UI.Text
{
	/// <summary>
	/// 数据类型
	/// </summary>
	public enum enuTextType
	{
		/// <summary>
		/// 整数
		/// </summary>
		Integer,
		/// <summary>
		/// 小数
		/// </summary>
		Decimal
	}
	/// <summary>
	/// 时间类型
	/// </summary>
	public enum enuTimeType
	{
		/// <summary>
		/// 天
		/// </summary>
		Day,
		/// <summary>
		/// 月
		/// </summary>
		Month,
		/// <summary>
		/// 年
		/// </summary>
		Year
	}

}
