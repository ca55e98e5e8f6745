using System;

namespace WebCtrl.UI.Validator
{

	/// <summary>
	/// Validator枚举类型
	/// </summary>
	public enum ValidatorEnum
	{
		/// <summary>
		///  自定义验证
		/// </summary>
		Customer,
		/// <summary>
		/// 不为空验证
		/// </summary>
		NotNull,
		/// <summary>
		/// 整数格式验证
		/// </summary>
		Integer,
		/// <summary>
		/// 最少数量验证
		/// </summary>
		MinCount,
		/// <summary>
		/// 最大数量验证
		/// </summary>
		MaxCount,
		/// <summary>
		/// 表达式格式验证
		/// </summary>
		InputMask,
		/// <summary>
		/// 浮点型数据格式验证
		/// </summary>
		Decimal,
		/// <summary>
		/// 日期格式验证
		/// </summary>
		DateTime

	}

	/// <summary>
	/// 验证器使用类型
	/// </summary>
	public enum ValidatorUseType
	{
		/// <summary>
		/// 单字符串处理类型的验证方法
		/// </summary>
		String,
		/// <summary>
		/// 以集合为验证对象的验证方法
		/// </summary>
		Collection
	}
}
