/*
 * ArrayList of rules whose indexer casts each item to ValidatorEntity when it is read.
 */
using System.Collections;

namespace WebCtrl.UI.Validator
{
	/// <summary>
	/// 验证对象列表。
	/// </summary>
	internal class ValidatorEntityArray : ArrayList
	{
		public new ValidatorEntity this[int index] 
		{
			get { return (ValidatorEntity) base[index]; }
			set { base[index] = value; }
		}

		public ValidatorEntityArray() : base() 
		{
		}
	}
}
