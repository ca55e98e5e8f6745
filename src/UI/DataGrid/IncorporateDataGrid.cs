/*
 * Merges cells of consecutive DataGrid data rows at render time when the rows have the same text
 * in a key column. The key column is the first BoundColumn or ButtonColumn whose field equals
 * PrimaryDataField. IncorpDataField lists columns by field name, and IncorpType decides whether
 * those listed columns or all the other columns are merged. For each run of equal keys, the first
 * row's cells get a growing RowSpan and the matching cells of later rows are hidden; the base
 * class then renders the changed rows. All three settings are kept in ViewState.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebCtrl.UI.List;

namespace WebCtrl.UI.DataGrid
{
	/// <summary>
	/// <c>IncorporateDataGrid</c>: 合并行控件。
	/// 当DataGrid中存在某字段数据相同时，将该行合并起来。
	/// </summary>
	public class IncorporateDataGrid : System.Web.UI.WebControls.DataGrid
	{
		#region Control Define


		/// <summary>
		/// <c>PrimaryDataField</c>: 判断是否合并行的字段名称。
		/// </summary>
		[Category("Data")]
		[Bindable(true)]
		[DefaultValue("")] 
		[Description("判断是否合并行的字段名称。")]
		public string PrimaryDataField
		{
			// Returns null when unset. Null never equals a column's field name, so IncorpIndex
			// stays -1 and the grid renders without merging.
			get{				
				if (ViewState["PrimaryDataField"] == null)
					return null;
				else		
					return (string)ViewState["PrimaryDataField"];
			}
			set{
				ViewState["PrimaryDataField"] = value;
				
			}	
		}

		/// <summary>
		/// <c>IncorpType</c>: 合并方式
		/// true: 按照合并字段合并，其它字段不合并；
		/// false: 按照合并字段不合并，其它字段合并。
		/// </summary>
		[Category("Data")]
		[DefaultValue(false)]
		[Bindable(true)]
		[Description("合并方式。true：按照合并字段合并，其它字段不合并；false：按照合并字段不合并，其它字段合并。")]
		public bool IncorpType
		{
			get
			{
				// When unset this is false, so by default the listed columns stay separate and
				// every other column is merged.
				if (ViewState["IncorpType"] == null)
					return false;
				else
					return (bool)ViewState["IncorpType"];
			}

			set
			{
				ViewState["IncorpType"] = value;
			}
		}



		/// <summary>
		/// <c>IncorpDataField</c>: 合并字段。字段以逗号分割。
		/// </summary>
		[Category("Data")]
		[DefaultValue("")] 
		[Bindable(true)]
		[Description("合并字段。以逗号分割。")]
		public string IncorpDataField
		{
			get{				
				// Null means no columns are listed, and arrIncorpDataFieldIndex then returns an
				// empty list.
				if (ViewState["IncorpDataField"] == null)
					return null;
				else		
					return (string)ViewState["IncorpDataField"];
			}
			set{
				ViewState["IncorpDataField"] = value;				
			}	
		}


		/// <summary>
		/// <c>IncorpIndex</c>: 获取合并字段的列索引
		/// （暂时只考虑BoundColumn和ButtonColumn列中的合并
		///  合并字段不可以为模板列）
		/// </summary>
		private int IncorpIndex
		{
			get
			{
				// The columns are scanned again on every read. The first matching column wins, and
				// -1 means there was no match.
				int nIncorpIndex = -1;
				for (int i = 0 ; Columns != null && i < Columns.Count; i ++)
				{
					string sName = "";
					// The test is on the exact runtime type name. Template columns and subclasses
					// of these two column types get an empty name and are never matched.
					switch (Columns[i].GetType().Name)
					{
						case "BoundColumn":
							sName = ((BoundColumn)Columns[i]).DataField;
							break;
						case "ButtonColumn":
							sName = ((ButtonColumn)Columns[i]).DataTextField;
							break;
					}
					if (sName != "" && sName == PrimaryDataField)
					{
						nIncorpIndex = i;
						break;
					}

				}
				return nIncorpIndex;

			}
			
		}

		/// <summary>
		/// <c>arrIncorpDataFieldIndex</c>: 获取合并字段索引（动态数组形式）
		/// </summary>
		private ArrayList arrIncorpDataFieldIndex
		{
			get
			{
				ArrayList arrIncorpField = new ArrayList();
				ArrayList arrIndex = new ArrayList();
				if (IncorpDataField != null) 
				{
					// Entries that are exactly empty are dropped and the rest are trimmed, so "A,
					// B,,C" gives A, B and C.
					string[] sIncorpField = IncorpDataField.Split(',');
					for (int i = 0 ; sIncorpField != null && i < sIncorpField.Length; i ++)
					{
						if (sIncorpField[i] != "")
							arrIncorpField.Add(sIncorpField[i].Trim());
					}
					

					// Gives boxed column indexes in column order, one per column whose field name
					// is in the list. A name listed twice still adds each matching column only
					// once.
					for (int i = 0 ; Columns != null && i < Columns.Count; i ++)
					{
						string sName = "";
						switch (Columns[i].GetType().Name)
						{
							case "BoundColumn":
								sName = ((BoundColumn)Columns[i]).DataField;
								break;
							case "ButtonColumn":
								sName = ((ButtonColumn)Columns[i]).DataTextField;
								break;
						}
						if (sName != "")
						{
							if (arrIncorpField.Contains(sName) == true)
								arrIndex.Add(i);
						}

					}
				}
				return arrIndex;

			}
			
		}

		#endregion


		protected override void RenderContents(HtmlTextWriter writer)
		{
			
			// 1.已经比较过的字段
			string sCompared = "";
			// 2.已经相同的行字段的开始行
			int nSamedRow = -1;
			// Read once before the loop because the property rebuilds its list on every access.
			ArrayList arr = arrIncorpDataFieldIndex;

			if (IncorpIndex < 0)
			{
				base.RenderContents(writer);
				return;
			}

			// nSamedRow is the index of the first row in the current group, and sCompared holds
			// that row's key text.
			for(int m = 0 ; m < Items.Count ; m ++)
			{
				// 不是数据行的情况
				switch(Items[m].ItemType)
				{
					case ListItemType.Header:
					case ListItemType.Footer:
					case ListItemType.Pager:
					case ListItemType.Separator:
						continue;
				}

				// 合并字段列
				string sIncorpStr = Items[m].Cells[IncorpIndex].Text;
				// A ButtonColumn keeps its text in the child button control
				if (sIncorpStr == "" && Items[m].Cells[IncorpIndex].Controls.Count > 0 && Items[m].Cells[IncorpIndex].Controls[0] is IButtonControl)
					sIncorpStr = ((IButtonControl)Items[m].Cells[IncorpIndex].Controls[0]).Text;
				
				// 1.非空行，则重新设开始行和已经相同的行字段
				if (sIncorpStr != "" && sIncorpStr != "&nbsp;" )
				{
					// 1.1 如果不重复，开始新行
					if (sIncorpStr != sCompared)
					{
						sCompared = sIncorpStr;
						nSamedRow = m;
					}
						// 1.2 如果重复
					else
					{
						// A按照合并字段合并，其它字段不合并
						if (IncorpType == true)
						{
							// Only the listed columns merge here, so the key column merges only if
							// it is also listed.
							for (int i = 0 ; i < Columns.Count; i ++)
							{
								if(arr.Contains(i) == true)
								{
									// Example with keys X, X, X, Y: row 0 starts the group. Row 1
									// raises row 0's RowSpan from its default to 2 and hides its
									// own cell. Row 2 finds RowSpan 2, raises it to 3 and hides
									// its cell. Row 3 starts a new group.
									if(((TableRow)Items[nSamedRow]).Cells[i].RowSpan < 2)
									{
										((TableRow)Items[nSamedRow]).Cells[i].RowSpan = 2;
									}
									else
									{
										((TableRow)Items[nSamedRow]).Cells[i].RowSpan += 1;
									}
									Items[m].Cells[i].Visible= false;		
								}
							}
						}
						else//B按照合并字段不合并，其它字段合并
						{
							// Every column that is not listed merges here, including the key
							// column unless it is listed.
							for (int i = 0 ; i < Columns.Count; i ++)
							{
								if(arr.Contains(i) == false)
								{
									if(((TableRow)Items[nSamedRow]).Cells[i].RowSpan < 2)
									{
										((TableRow)Items[nSamedRow]).Cells[i].RowSpan = 2;
									}
									else
									{
										((TableRow)Items[nSamedRow]).Cells[i].RowSpan += 1;
									}
									Items[m].Cells[i].Visible= false;		
								}
							}
						}

					}

				}
					// 2.空行则清空
				else
				{
					// A blank or "&nbsp;" key ends the current group, so equal values on either
					// side of a blank row are not merged. nSamedRow is not reset here, but a
					// non-blank row always sets it before it is used again.
					sCompared = "";					
				}
				
			}

			// Called after the loop so the base output carries the changed RowSpan and Visible
			// values.
			base.RenderContents(writer);
			
		}


	}
}
