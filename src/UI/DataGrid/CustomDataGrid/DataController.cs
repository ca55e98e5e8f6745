/*
 * Turns an enumerable data source into columns and rows that the grid can read, write and sort.
 * CreateRows resets all state and builds the columns through CreateColumns. The columns come from
 * a typed list, an indexer's element type, the first item or a plain-value type. Each source item
 * is then wrapped in a DataControllerRow. A row reads values from its source item until it has a
 * local value buffer, writes either straight to the item (when AutoDataSourceChanging is on) or
 * into that buffer, and then notifies the grid through DataChanged. A column joins SortedColumns
 * when its sorting order leaves None, and ApplySorting fills sortedRows with row indexes ordered
 * by those columns, which the controller's indexer reads through.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Web;
using System.Web.UI;

namespace WebCtrl.UI.DataGrid.CustomDataGrid
{
	/// <summary>
	/// Holds the controller's columns in a list. Every add, insert and removal by index renumbers
	/// the whole list, so each column's Index matches its position.
	/// </summary>
	public class DataControllerColumnCollection: ICollection
	{
		DataControllerColumns columns = new DataControllerColumns();
		DataController owner;
		internal DataControllerColumnCollection(DataController owner)
		{
			this.owner = owner;
		}
		internal void Add(DataControllerColumn column)
		{
			AddAt(-1, column);
		}
		/// <summary>
		/// An index of -1 appends; any other value inserts at that position and shifts later
		/// columns up by one.
		/// </summary>
		internal void AddAt(int index, DataControllerColumn column)
		{
			if (index == -1) 
			{
				columns.Add(column);
			} 
			else 
			{
				columns.Insert(index, column);
			}
			// Renumbering keeps Index in step with position, e.g. inserting C at 0 into [A,B]
			// gives [C,A,B] with indexes 0,1,2; row value arrays are addressed by these indexes.
			ResetColumnImndexes();
		}
		internal void Clear()
		{
			columns.Clear();
		}
		/// <summary>
		/// Copies the columns in list order into array, starting at index; the array needs room for
		/// Count items from that point or SetValue throws.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			IEnumerator enumer = GetEnumerator();
			while(enumer.MoveNext())
				array.SetValue(enumer.Current, index++);
		}
		public int Count
		{
			get
			{
				return columns.Count;
			}
		}
		public IEnumerator GetEnumerator()
		{
			return columns.GetEnumerator();
		}
		public int IndexOf(DataControllerColumn column)
		{
			// A null column gives -1 without searching the list.
			if (column != null) 
			{
				return columns.IndexOf(column);
			}
			return -1;
		}
		internal void Remove(DataControllerColumn column)
		{
			int index = IndexOf(column);
			if (index >= 0) 
			{
				RemoveAt(index);
			}
		}
		/// <summary>
		/// Out-of-range indexes throw, unlike Remove, which ignores a column that is not in the
		/// list.
		/// </summary>
		internal void RemoveAt(int index)
		{
			if (index < 0 || index >= columns.Count)
				throw new ArgumentOutOfRangeException();
			columns.RemoveAt(index);
			ResetColumnImndexes();
		}
		internal void ResetColumnImndexes()
		{
			for (int i = 0, count = columns.Count; i < count; i++) 
			{
				columns[i].SetIndex(i);
			}
		}
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}
		public object SyncRoot
		{
			get
			{
				return this;
			}
		}
		public DataControllerColumn this[int index]
		{
			get
			{ 
				return columns[index]; 
			}
		}
		/// <summary>
		/// Returns the first column whose Name matches exactly, or null when none does.
		/// </summary>
		public DataControllerColumn this[string fieldName]
		{
			get 
			{ 
				return columns[fieldName];
			}
		}
	}
	/// <summary>
	/// Typed wrapper over ArrayList; the name lookup is a linear scan from the first column.
	/// </summary>
	internal class DataControllerColumns: ArrayList
	{
		public DataControllerColumns(): base()
		{
		}
		internal DataControllerColumn this[int index]
		{ 
			get{return (DataControllerColumn)(base[index]);} 
			set{base[index] = value;}
		}
		internal DataControllerColumn this[string name]
		{
			get
			{
				for (int i = 0; i < Count; i++) 
				{
					if (this[i].Name == name) 
					{
						return this[i];
					}
				}
				return null;
			}
		}
	}
	/// <summary>
	/// Describes one field of the data source items, backed by a PropertyDescriptor or, when the
	/// descriptor is null, by a plain name such as thisExpr.
	/// </summary>
	public class DataControllerColumn
	{
		SortingOrder sortingOrder = SortingOrder.None;
		/// <summary>
		/// A column with this name stands for the whole data source item rather than one of its
		/// properties; CreateColumns gives it to sources of plain values.
		/// </summary>
		internal static string thisExpr = "!";
		DataController owner;
		PropertyDescriptor propDesc;
		string name = "";
		string caption = "";
		/// <summary>
		/// Stays -1 until the owning collection renumbers the column.
		/// </summary>
		int index = -1;

		internal DataControllerColumn(DataController owner, PropertyDescriptor propDesc) 
		{
			this.owner = owner;
			this.propDesc = propDesc;
		}
		public string Name
		{
			get
			{ 
				if (propDesc != null)
				{
					return propDesc.Name;
				}
				return name; 
			}
		}
		public string Caption
		{
			get{return caption;}
		}
		public bool ReadOnly
		{
			get{ return (propDesc != null) && (propDesc.IsReadOnly); }
		}
		public Type DataType
		{
			get 
			{ 
				if (propDesc != null)
				{
					return propDesc.PropertyType;
				}
				return Type.GetType("System.Object"); 
			}
		}
		public int Index
		{
			get{return index;}
		}
		internal SortingOrder SortingOrder
		{
			get{return sortingOrder;}
			set
			{
				SetSortingOrder(value); 
			}
		}
		internal PropertyDescriptor PropDesc
		{
			get { return propDesc; }
		}
		/// <summary>
		/// Keeps the owner's SortedColumns in step. Leaving None appends this column, so the list
		/// order is the order in which columns became sorted, and CompareRows uses that order as
		/// the sort priority. Returning to None removes the column. Switching between Ascending and
		/// Descending keeps its place.
		/// </summary>
		private void SetSortingOrder(SortingOrder value)
		{
			if (value != this.sortingOrder) 
			{
				if (this.sortingOrder == SortingOrder.None) 
				{
					owner.SortedColumns.Add(this);
				}
				if (value == SortingOrder.None)
				{
					owner.SortedColumns.Remove(this);
				}
				sortingOrder = value;
			}
		}
		internal void SetName(string value)
		{
			this.name = value;
		}
		internal void SetCaption(string value)
		{
			this.caption = value;
		}
		internal void SetIndex(int value)
		{
			this.index = value;
		}
	}

	/// <summary>
	/// One row of data: it wraps a source item, or holds only local values when NewRow creates it
	/// with no item.
	/// </summary>
	public class DataControllerRow
	{
		/// <summary>
		/// A lazily built local copy of all column values; once it exists, reads come from it
		/// instead of the source item.
		/// </summary>
		object[] values = null;
		bool[] valuesChanged = null;
		/// <summary>
		/// Filled only while sorting, and only with the sorted columns' values, at their column
		/// indexes.
		/// </summary>
		object[] bufferedValues = null;
		object enumeratorItem;
		DataController owner;
		public object this[int index]
		{ 
			get
			{ 
				// Reads go to the source item only while no local value has been written; after
				// that the local copy wins, and a row with neither returns null.
				if (values == null && enumeratorItem != null) 
				{
					return owner.GetRowValue(enumeratorItem, index);
				}
				else 
				{
					return owner.GetRowValue(this, index);
				}
			} 
			set
			{
				// With automatic data source changing, writes go straight into the source item;
				// otherwise they land in the local copy and leave the item as it was.
				if (enumeratorItem != null && owner.AutoDataSourceChanging) 
				{
					owner.SetRowValue(enumeratorItem, index, value);
				}
				else 
				{
					owner.SetRowValue(this, index, value);
				}
				// The grid is notified after every write, whichever target took it.
				owner.DataChanged();
			}
		}
		public object this[string columnName]
		{
			get
			{ 
				if (values == null && enumeratorItem != null) 
				{
					return owner.GetRowValue(enumeratorItem, columnName);
				}
				else 
				{
					return owner.GetRowValue(this, columnName);
				}

			}
			set
			{
				if (enumeratorItem != null && owner.AutoDataSourceChanging) 
				{
					owner.SetRowValue(enumeratorItem, columnName, value);
				}
				else 
				{
					owner.SetRowValue(this, columnName, value);
				}
				owner.DataChanged();
			}
		}
		internal DataControllerRow(DataController owner, object enumeratorItem)
		{
			this.owner = owner;
			this.enumeratorItem = enumeratorItem;
		}
		private object[] Values
		{
			get 
			{
				// Sized to the column count at first use and seeded from the source item, so a
				// later write to one column keeps the item's values for the others.
				if (values == null) 
				{
					values = new object[owner.Columns.Count];
					if (enumeratorItem != null) 
					{
						for (int i = 0; i < owner.Columns.Count; i++) 
						{
							values[i] = owner.GetRowValue(enumeratorItem, i);
						}
					}
				}
				return values;
			}
		}
		internal bool[] ValuesChanged
		{
			get 
			{
				if (valuesChanged == null) 
				{
					valuesChanged = new bool[owner.Columns.Count];
					for (int i = 0; i < owner.Columns.Count; i++) 
					{
						valuesChanged[i] = false;
					}
				}
				return valuesChanged;
			}
		}
		internal object GetValue(int valueIndex)
		{
			if (values != null) 
			{
				return values[valueIndex];
			}
			return null;
		}
		/// <summary>
		/// Writing one value first creates the full local copy, then flags that column as changed.
		/// </summary>
		internal void SetValue(int valueIndex, object value)
		{
			Values[valueIndex] = value;
			ValuesChanged[valueIndex] = true;
		}
		/// <summary>
		/// Drops the local values and flags, so the row reads from its source item again.
		/// </summary>
		internal void ClearValues()
		{
			values = null;
			valuesChanged = null;
		}
		internal void SetBufferedValues(object[] value)
		{
			this.bufferedValues = value;
		}
		/// <summary>
		/// SetBufferedValues must be called first; this fills only the slot for the given column
		/// index, from the item when there is one, otherwise from the local values.
		/// </summary>
		internal void LoadBufferedValues(int index)
		{
			if (enumeratorItem != null) 
			{
				bufferedValues[index] = owner.GetRowValue(enumeratorItem, index);
			}
			else 
			{
				bufferedValues[index] = owner.GetRowValue(this, index);
			}
		}
		internal object GetBufferedValue(int index)
		{
			return bufferedValues[index];
		}
		internal void SetDataSourceItem(object value)
		{
			enumeratorItem = value;
		}
		public object DataSourceItem
		{
			get{return enumeratorItem;}
		}
	}
	/// <summary>
	/// Keeps rows in source order and sorts them through IComparer by index, so the rows list
	/// itself is never reordered.
	/// </summary>
	public class DataController: IComparer
	{
		DataControllerColumnCollection columns;
		DataControllerColumns sortedColumns = new DataControllerColumns();
		ArrayList rows = new ArrayList();
		/// <summary>
		/// Indexes into rows in sorted order; empty when no sorting is applied, and the indexer
		/// then uses source order.
		/// </summary>
		ArrayList sortedRows = new ArrayList();
		IEnumerable dataSource;
		ASPxGrid owner;
		bool autoDataSourceChanging;
		/// <summary>
		/// The first item read from the source while building columns, kept so that a data reader
		/// does not lose it.
		/// </summary>
		object firstItem;

		public DataControllerRow this[int index] 
		{ 
			get
			{
				// Example: with sortedRows [2,0,1], this[0] returns rows[2].
				return (DataControllerRow)(sortedRows.Count > 0 ? rows[(int)sortedRows[index]] : rows[index]); 
			}
		}
		public int Count
		{
			get{return rows.Count;}
		}
		public DataControllerColumnCollection Columns
		{
			get{return columns;}
		}
		internal DataControllerColumns SortedColumns
		{
			get{return sortedColumns;}
		}
		internal IEnumerable DataSource
		{
			get{return dataSource;}
		}
		internal bool AutoDataSourceChanging
		{
			get{return autoDataSourceChanging;}
			set {autoDataSourceChanging = value;}
		}
		internal DataController(ASPxGrid owner, bool autoDataSourceChanging)
		{
			this.owner = owner;
			this.autoDataSourceChanging = autoDataSourceChanging;
			columns = new DataControllerColumnCollection(this);
		}
		internal void DataChanged()
		{
			owner.DataChanged();
		}
		/// <summary>
		/// Set to Comparer.Default only between BeforeSorting and AfterSorting; CompareRows depends
		/// on it being set.
		/// </summary>
		System.Collections.Comparer comparer = null;

		private object GetRowValue(object enumeratorItem, DataControllerColumn column)
		{
			if (column != null) 
			{
				// The item-itself column returns the item unchanged; other columns read their
				// property through the descriptor.
				if (column.Name == DataControllerColumn.thisExpr) 
				{
					return enumeratorItem;
				}
				else 
				{
					return column.PropDesc.GetValue(enumeratorItem);
				}
			}
			return null;
		}
		internal object GetRowValue(object enumeratorItem, int valueIndex)
		{
			if (columns != null) 
			{
				// Out-of-range indexes give null rather than throwing.
				if (valueIndex >= 0 && valueIndex < columns.Count) 
				{
					return GetRowValue(enumeratorItem, columns[valueIndex]);
				}

			}
			else 
			{
				return enumeratorItem;
			}
			return null;
		}
		internal object GetRowValue(object enumeratorItem, string columnName)
		{
			if (columns != null) 
			{
				DataControllerColumn column = columns[columnName];
				if (column != null) 
				{
					return GetRowValue(enumeratorItem, column);
				}
			}
			else 
			{
				return enumeratorItem;
			}
			return null;
		}
		internal object GetRowValue(DataControllerRow row, int valueIndex)
		{
			// Reads only the row's local copy, which gives null until a value has been written to
			// the row.
			if (columns != null && valueIndex >= 0 && valueIndex < columns.Count) 
			{
				return row.GetValue(valueIndex);
			}
			return null;
		}
		internal object GetRowValue(DataControllerRow row, string columnName)
		{
			if (columns != null) 
			{
				DataControllerColumn column = columns[columnName];
				if (column != null) 
				{
					return row.GetValue(column.Index);
				}
			}
			return null;
		}
		private void SetRowValue(object enumeratorItem, DataControllerColumn column, object value)
		{
			if (column != null) 
			{
				if (column.Name == DataControllerColumn.thisExpr) 
				{
					// A plain value cannot change in place, so it is replaced, converted to the
					// item's type, in the list and in the row that holds it.
					for (int i = 0; dataSource is IList && i < rows.Count; i++) 
					{
						if (((DataControllerRow)rows[i]).DataSourceItem != enumeratorItem) continue;
						if (value != null && value.GetType() != enumeratorItem.GetType())
							value = TypeDescriptor.GetConverter(enumeratorItem).ConvertFrom(value);
						((IList)dataSource)[i] = value;
						((DataControllerRow)rows[i]).SetDataSourceItem(value);
						break;
					}
				}
				else 
				{
					// Null, DBNull and values of the exact property type are set as they are.
					// Other values go through the property's type converter, e.g. the string "42"
					// for an int property becomes 42. A value the converter cannot take is dropped
					// without an error.
					if (value == null || value == System.DBNull.Value || value.GetType() == column.PropDesc.PropertyType) 
					{
						column.PropDesc.SetValue(enumeratorItem, value);
					}
					else if (column.PropDesc.Converter.CanConvertFrom(value.GetType())) 
					{
						column.PropDesc.SetValue(enumeratorItem, column.PropDesc.Converter.ConvertFrom(value));
					}
				}
			}
		}
		internal void SetRowValue(object enumeratorItem, int valueIndex, object value)
		{
			if (columns != null) 
			{
				if (valueIndex >= 0 && valueIndex < columns.Count) 
				{
					SetRowValue(enumeratorItem, columns[valueIndex], value);
				}

			}
			else 
			{
				enumeratorItem = value;
			}
		}
		internal void SetRowValue(object enumeratorItem, string columnName, object value)
		{
			if (columns != null) 
			{
				DataControllerColumn column = columns[columnName];
				if (column != null) 
				{
					SetRowValue(enumeratorItem, column, value);
				}
			}
			else 
			{
				enumeratorItem = value;
			}
		}
		private void SetRowValue(DataControllerRow row, DataControllerColumn column, object value)
		{
			if (column != null) 
			{
				// Same conversion rules as for source items, except that the item-itself column
				// stores any value unconverted.
				if (column.Name == DataControllerColumn.thisExpr || value == null || value == System.DBNull.Value || value.GetType() == column.PropDesc.PropertyType) 
				{
					row.SetValue(column.Index, value);
				}
				else if (column.PropDesc.Converter.CanConvertFrom(value.GetType())) 
				{
					row.SetValue(column.Index, column.PropDesc.Converter.ConvertFrom(value));
				}
			}
		}
		internal void SetRowValue(DataControllerRow row, int valueIndex, object value)
		{
			if (columns != null && valueIndex >= 0 && valueIndex < columns.Count) 
			{
				SetRowValue(row, columns[valueIndex], value);
			}

		}
		internal void SetRowValue(DataControllerRow row, string columnName, object value)
		{
			if (columns != null) 
			{
				DataControllerColumn column = columns[columnName];
				if (column != null) 
				{
					SetRowValue(row, column, value);
				}
			}
		}
		/// <summary>
		/// Items of these types are treated as single values, so their source gets one item-itself
		/// column instead of one column per property.
		/// </summary>
		internal static bool IsBindableType(Type type)
		{
			return 
				type.IsPrimitive ||
				type.IsEnum ||
				type == typeof(string) ||
				type == typeof(DateTime) ||
				type == typeof(decimal) ||
				type == typeof(Guid);
		}
		private void CreateColumns()
		{
			PropertyDescriptorCollection propValues = null;
			if (dataSource is ITypedList) 
			{
				// An empty accessor array asks for the properties of the list's own items.
				propValues = ((ITypedList)dataSource).GetItemProperties(new PropertyDescriptor[0]);
			}

			if (propValues == null) 
			{
				Type listType = null;
				Type dsType = dataSource.GetType();
				// The element type comes from a public indexer that takes an int; passing the
				// parameter types lets GetProperty pick that indexer even when a string indexer
				// also exists.
				PropertyInfo itemProp = dsType.GetProperty("Item", BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static, null, null, new Type[]{typeof(int)}, null);
				PropertyInfo[] props = dsType.GetProperties();
				if (itemProp != null) 
				{
					listType = itemProp.PropertyType;
				}
				// With an untyped indexer, or none, only the first item is left to go by; an empty
				// source leaves the type as it was.
				if (listType == null || listType == Type.GetType("System.Object")) 
				{
					IEnumerator enumer = dataSource.GetEnumerator();
					if (enumer.MoveNext()) 
					{
						firstItem = enumer.Current;
					}
					if (firstItem != null) 
					{
						listType = firstItem.GetType();
					}
				}
				
				// Items with their own type descriptor report properties per instance, so the
				// first item is asked instead of its type.
				if (firstItem != null && firstItem is ICustomTypeDescriptor) 
				{
					propValues = TypeDescriptor.GetProperties(firstItem);
				}
				else if (listType != null) 
				{
					if (IsBindableType(listType)) 
					{
						DataControllerColumn column = new DataControllerColumn(this, null);
						column.SetCaption("Item");
						column.SetName(DataControllerColumn.thisExpr);
						columns.Add(column);
					}
					else 
					{
						propValues = TypeDescriptor.GetProperties(listType);
					}
				}
			}
			if (propValues != null && propValues.Count > 0) 
			{
				IEnumerator enumer = propValues.GetEnumerator();
				while(enumer.MoveNext()) 
				{
					PropertyDescriptor propDesc = (PropertyDescriptor)enumer.Current;
					DataControllerColumn column = new DataControllerColumn(this, propDesc);
					columns.Add(column);
				}
			}

			// Example: an empty ArrayList yields only the object type, which has no properties, so
			// this throws.
			if (columns.Count == 0) 
			{
				throw new HttpException(
					string.Format(
					"Can not retrieve data columns from the Data Source specified for the {0}.",
					((Control)owner).UniqueID));
			}
		}
		/// <summary>
		/// Rebuilds everything from scratch. When useDataSource is false, the columns cleared here
		/// are not rebuilt and stay empty; a null source leaves the controller with no rows.
		/// </summary>
		internal void CreateRows(IEnumerable dataSource, bool useDataSource)
		{
			columns.Clear();
			sortedColumns.Clear();
			rows.Clear();
			sortedRows.Clear();
			firstItem = null;
			this.dataSource = dataSource;
			if (dataSource != null) 
			{
				if (useDataSource) 
				{
					CreateColumns();
				}
				IEnumerator enumer = dataSource.GetEnumerator();
				// A data reader cannot be read again. When CreateColumns has moved past its first
				// record, that record is added from firstItem before the loop goes on. Other
				// sources are read from the start by the new enumerator.
				if (dataSource is IDataReader && firstItem != null) 
				{
					rows.Add(new DataControllerRow(this, firstItem));
				} 
				while(enumer.MoveNext()) 
				{
					rows.Add(new DataControllerRow(this, enumer.Current));
				}
			}
		}
		internal void ClearSorting()
		{
			// Setting a column's order to None removes it from sortedColumns, so index 0 always
			// holds the next one, and the loop ends once the list is empty.
			while(sortedColumns.Count > 0) 
			{
				sortedColumns[0].SortingOrder = SortingOrder.None;
			}
		}
		internal void ApplySorting()
		{
			// Cleared first so that, with no sorted columns, the indexer falls back to source
			// order.
			sortedRows.Clear();
			if (sortedColumns.Count > 0) 
			{
				BeforeSorting();
				// ArrayList.Sort is not stable, so rows that are equal on every sort column can
				// come out in any relative order.
				sortedRows.Sort(this);
				AfterSorting();
			}
		}
		private void BeforeSorting()
		{
			int rowsCount = rows.Count;
			int columnsCount = columns.Count;
			int sortedColumnsCount = sortedColumns.Count;
			// Each row gets a buffer as wide as all columns, but only the sorted columns are
			// loaded, so comparisons read arrays instead of calling property descriptors again.
			for (int i0 = 0; i0 < rowsCount; i0++) 
			{
				sortedRows.Add(i0);
				((DataControllerRow)rows[i0]).SetBufferedValues(new object[columnsCount]);
				for (int i1 = 0; i1 < sortedColumnsCount; i1++) 
				{
					((DataControllerRow)rows[i0]).LoadBufferedValues(sortedColumns[i1].Index);
				}
			}
			comparer = Comparer.Default;
		}
		private void AfterSorting()
		{
			int rowsCount = rows.Count;
			for (int i0 = 0; i0 < rowsCount; i0++) 
			{
				((DataControllerRow)rows[i0]).SetBufferedValues(null);
			}
			comparer = null;
		}
		public int Compare(object x, object y)
		{
			// x and y are boxed indexes into rows, taken from sortedRows.
			return CompareRows((DataControllerRow)rows[(int)x], (DataControllerRow)rows[(int)y]);
		}
		private int CompareRows(DataControllerRow row1, DataControllerRow row2)
		{
			int sortedColumnsCount = sortedColumns.Count;
			// Columns are compared in SortedColumns order, and the first difference decides.
			// Example: sorting by Name ascending, then Age descending, (Ann,30) and (Ann,40) tie
			// on Name; Age gives -1, which is negated to 1, so (Ann,40) comes first.
			for (int i = 0; i < sortedColumnsCount; i++) 
			{
				DataControllerColumn column = sortedColumns[i];
				int valueIndex = column.Index;
				object value1 = row1.GetBufferedValue(valueIndex);
				object value2 = row2.GetBufferedValue(valueIndex);
				int result;
				// DBNull ranks below every other value, so it comes first ascending and last
				// descending.
				if (value1 is System.DBNull) 
				{
					if (value2 is System.DBNull) 
					{
						result = 0;
					}
					else 
					{
						result = -1;
					}
				} 
				else if (value2 is System.DBNull)
				{
					result = 1;
				}
				else 
				{
					result = comparer.Compare(value1, value2);
				}
				if (result != 0) 
				{
					if (column.SortingOrder != SortingOrder.Descending) 
					{
						return result;
					} 
					else 
					{
						return -1 * result;
					}
				}
			}
			return 0;
		}
		internal DataControllerRow NewRow()
		{
			// ArrayList.Add returns the new index, which fetches the row back. The row has no
			// source item, so its values live only in its local copy. It is added to rows only,
			// and sortedRows is left unchanged.
			DataControllerRow lastRow = (DataControllerRow)rows[rows.Add(new DataControllerRow(this, null))];
			return lastRow;
		}
		internal void RemoveRow(DataControllerRow row)
		{
			// A row not in the list is ignored.
			if (rows.IndexOf(row) >= 0) 
			{
				rows.Remove(row);
			}
		}
	}
}
