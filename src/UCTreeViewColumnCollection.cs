/*
 * Typed list of ColumnAttribute objects built on CollectionBase, so any derived column settings
 * can be stored and are handed back as the base type. Add appends and returns the new index, AddAt
 * inserts and shifts later items up, and the other members pass straight through to the inner
 * list.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Security.Permissions;

namespace WebCtrl
{
	/// <summary>
	/// UCTreeView.cs 的参数。
	/// </summary>
	public sealed class UCTreeViewColumnCollection : System.Collections.CollectionBase 
	{
		/// <summary>
		/// 索引。
		///</summary> 
		[ 
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("索引。")
		] 
		public ColumnAttribute this[int Index] 
		{
			get 
			{
				// The cast yields ColumnAttribute; callers cast again to reach subclass properties
				// such as CommandName.
				return (ColumnAttribute) (List[Index]);
			}
			set 
			{
				List[Index] = value;
			}
		}

		public int Add(ColumnAttribute value) // Add
		{
			return List.Add(value);
		}

		public void AddAt(int Index, ColumnAttribute value) // Add
		{
			List.Insert(Index, value);
		}

		public void CopyTo(Array array, int Index) 
		{
			((ICollection)List).CopyTo(array, Index);
		}

		public int IndexOf(ColumnAttribute value) 
		{
			// Matching uses Equals, which these column classes do not override, so only the same
			// instance is found; otherwise -1.
			return (List.IndexOf (value));
		}

		public void Remove(ColumnAttribute value) 
		{
			List.Remove (value);
		}
	}
}
