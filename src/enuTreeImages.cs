/*
 * Numbers sixteen tree image names from 0 to 15, each value distinct and in order.
 */
namespace WebCtrl
{
	/// <summary>
	/// 树形图片枚举
	/// </summary>
	public enum enuTreeImages
	{
		F = 0,
		FMinus = 1,
		FPlus = 2,
		I = 3,
		L = 4,
		LMinus = 5,
		LPlus = 6,
		Minus = 7,
		Plus = 8,
		R = 9,
		RMinus = 10,
		RPlus = 11,
		T = 12,
		TMinus = 13,
		TPlus = 14,
		White = 15
	}
}
