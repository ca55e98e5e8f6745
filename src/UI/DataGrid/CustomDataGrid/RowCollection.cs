/*
 * Gives outside code a read-only, indexed view of Row objects held in a RowArray, which is an
 * ArrayList whose hiding indexer casts items back to Row. Only code in this assembly can add,
 * insert or remove rows.
 */
using System;
using System.Collections;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	public class RowCollection : ICollection, IEnumerable
	{
		private ASPxGrid owner;


		private RowArray rows = new RowArray();
		internal RowCollection(ASPxGrid owner)
		{
			this.owner = owner;
		}


		public Row this[int index] { get { return rows[index]; } }


		/// <summary>
		/// There is no bounds check: the target array needs room for Count items starting at index,
		/// or Array.SetValue throws partway through the copy.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			IEnumerator e = GetEnumerator();
			while (e.MoveNext())
				array.SetValue(e.Current, index++);
		}

		public IEnumerator GetEnumerator()
        {
            return rows.GetEnumerator();
		}

		public int IndexOf(Row row)
		{
			// Null returns -1 without searching. With duplicates the first match wins, so Remove
			// drops only that occurrence.
			return row != null ? rows.IndexOf(row) : -1;
		}

		internal void Add(Row row)
		{
			AddAt(-1, row);
		}

		internal void AddAt(int index, Row row)
		{
			if (index == -1)
				rows.Add(row);
			else
				rows.Insert(index, row);
		}

		internal void Remove(Row row)
		{
			int index = IndexOf(row);
			if (index >= 0)
				RemoveAt(index);
		}

		internal void RemoveAt(int index)
		{
			if (index < 0 || index >= rows.Count)
				throw new ArgumentOutOfRangeException();
			rows.RemoveAt(index);
		}

		public int Count { get { return rows.Count; } }
		public bool IsSynchronized { get { return rows.IsSynchronized; } }
		public object SyncRoot { get { return this; } }
	}

	internal class RowArray :  ArrayList
	{
		public RowArray(): base() {}
		internal new Row this[int index]
		{
			get { return (Row)(base[index]); }
			set { base[index] = value;  }
		}
	}
}
