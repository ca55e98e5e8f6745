/*
 * Wraps a ValidatorEntityArray as the rule list of a SubmitValidator and carries its view state.
 * Add, AddAt, Remove and RemoveAt edit the wrapped array directly, so the owner's array and this
 * collection always show the same items. Once TrackViewState has run, marked stays true, and every
 * rule added or rebuilt afterwards starts tracking immediately so that its later changes are
 * saved.
 */
using System;
using System.Collections;
using System.Web.UI;

namespace WebCtrl.UI.Validator
{
	/// <summary>
	/// 验证对象集合。
	/// </summary>
	public class ValidatorEntityCollection : ICollection, IStateManager
	{
		public ValidatorEntity this[int index] 
		{
			get { return validatorEntitys[index]; }
		}		

		internal ValidatorEntityArray ValidatorEntitys
		{			
			get{return validatorEntitys;}
		}

		// Owner
		private SubmitValidator owner;
		public SubmitValidator Owner
		{
			get{return owner;}
		}

		/// <summary>
		/// The internal constructor replaces this default array with the owner's array.
		/// </summary>
		private ValidatorEntityArray validatorEntitys=new ValidatorEntityArray();
		private bool marked;
		

		#region ICollection Implementation
		public int Count { get { return validatorEntitys.Count; } }
		public bool IsSynchronized { get{return false;}}
		public object SyncRoot { get{return this;}}
		#endregion

		public ValidatorEntityCollection()
		{
		}
		internal ValidatorEntityCollection(SubmitValidator owner, ValidatorEntityArray array)
		{
			this.owner=owner;
			this.validatorEntitys=array;
		}

		/// <summary>
		/// 过载 ，增加对象
		/// </summary>
		/// <param name="validatorEntity"></param>
		public void Add(ValidatorEntity validatorEntity)
		{
			// An index of -1 means append to the end.
			AddAt(-1,validatorEntity);
		}
		public void AddAt(int index, ValidatorEntity validatorEntity)
		{
			if (index == -1) 
			{ 
				validatorEntitys.Add(validatorEntity); 
			} 
			else 
			{ 
				validatorEntitys.Insert(index, validatorEntity); 
			}
			if(marked)
			{
				((IStateManager)validatorEntity).TrackViewState();
			}
		}

		/// <summary>
		/// 清除信息对象列表
		/// </summary>
		public void Clear()
		{
			// Clearing removes the rules but leaves the tracking flag unchanged.
			validatorEntitys.Clear();
		}

		//复制信息对象列表数据到数组
		public void CopyTo(Array array, int index)
		{
			System.Collections.IEnumerator myEnumerator = GetEnumerator();
			while(myEnumerator.MoveNext())
			{
				// Items are copied in list order starting at index. A target array that is too
				// small makes Array.SetValue throw.
				array.SetValue(myEnumerator.Current, index++);
			}
		}
		/// <summary>
		/// 过载，返回对象集合
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			return validatorEntitys.GetEnumerator();
		}

		/// <summary>
		/// 根据信息对象取得其在列表中序号
		/// </summary>
		/// <param name="validatorEntity"></param>
		/// <returns></returns>
		public int IndexOf(ValidatorEntity validatorEntity)
		{
			if (validatorEntity != null)
			{
				return validatorEntitys.IndexOf(validatorEntity);
			}
			return -1;
		}

		/// <summary>
		/// 根据信息对象删除对象
		/// </summary>
		/// <param name="validatorEntity"></param>
		public void Remove(ValidatorEntity validatorEntity)
		{
			int index = IndexOf(validatorEntity);
			if (index >= 0)
			{
				RemoveAt(index); 
			}
		}
		/// <summary>
		/// 根据信息对象序号删除对象
		/// </summary>
		/// <param name="index"></param>
		public void RemoveAt(int index)
		{
			if ((index < 0) || (index >= validatorEntitys.Count))
			{
				throw new ArgumentOutOfRangeException();
			}
			// Removal goes through ArrayList.Remove, which removes the first equal item. If the
			// same entity appears twice, the earlier copy is removed.
			ValidatorEntity validatorEntity = (ValidatorEntity) validatorEntitys[index];			
			validatorEntitys.Remove(validatorEntity);
		}

	

		#region IStateManager Implementation
		bool IStateManager.IsTrackingViewState 
		{ 
			get { return marked; } 
		}

		void IStateManager.LoadViewState(object savedState) 
		{
			if (savedState != null) 
			{
				// The saved state is a one-element array that wraps one slot per rule. Every rule
				// is rebuilt in that order, and a null slot leaves the rule at its defaults.
				object[] myState = (object[])((object[])savedState)[0];
				this.Clear();
				for (int i = 0; i < myState.Length; i++) 
				{
					ValidatorEntity add = new ValidatorEntity();
					if(marked)
					{
						((IStateManager)add).TrackViewState();
					}
					if (myState[i] != null) 
					{
						((IStateManager)add).LoadViewState(myState[i]);
					}
					validatorEntitys.Add(add);
				}
			}
		}

		object IStateManager.SaveViewState() 
		{
			// One slot is kept per rule in list order, so LoadViewState restores the rules in the
			// same order.
			object[] myState = new object[validatorEntitys.Count];
			for (int i = 0; i < validatorEntitys.Count; i++) 
			{
				myState[i] = ((IStateManager) validatorEntitys[i]).SaveViewState();
			}
			return new object[1] { myState};
		}

		void IStateManager.TrackViewState() 
		{
			// Every rule already in the list starts tracking now. Rules added later are handled by
			// AddAt and LoadViewState.
			marked = true;
			for (int i = 0; i < validatorEntitys.Count; i++) 
			{
				((IStateManager) validatorEntitys[i]).TrackViewState();
			}
		}
		#endregion
	}
}
