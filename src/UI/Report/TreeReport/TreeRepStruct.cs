/*
 * Defines one report column's display settings and an ordered collection of them, both able to
 * save and restore themselves in view state. Each column packs its ten fields into a
 * fixed-position object array and reads them back by the same positions. The collection saves
 * every column's array together with its type name, and on load it rebuilds the whole list as new
 * column objects. Turning on tracking for the collection also turns it on for the columns it holds
 * and for columns it later loads.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using WebCtrl.UI.Pager;
namespace WebCtrl.UI.Report.TreeReport


{
	/// <summary>
	/// 列属性定义。
	/// </summary>
	public class TreeRepColAtt : IStateManager
	{
		private bool bIsShowTree = false;	//是否树形列
		private bool bFixed = false;		// 是否固定列
		private bool bIsDivideOfShousand=false; // 是否有千分位
		private string sForeColorField = "";	// 颜色字段
		private string sTitleName = "";	// 标题名称
		private Unit unitColumnWidth = 0;	// 列宽
		private Color colorTitleBgColor = Color.White;	// 标题背景色
		private string sTextField= "";	// 显示列名称
		private enuAlignType enuColumnAlign = enuAlignType.left;	// 列中文字位置
		private	string[]	sTitleData = null; // 数据标题

		/// <summary>
		/// 是否树形列。
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Description("是否树形列。")]
		public bool IsShowTree
		{
			get {return bIsShowTree;}
			set {bIsShowTree  = value;}
		}

		/// <summary>
		/// 是否固定列。
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Description("是否固定列。")]
		public bool Fixed
		{
			get {return bFixed;}
			set {bFixed  = value;}
		}

		/// <summary>
		/// 是否有千分位。
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Description("是否有千分位。")]
		public bool IsDivideOfShousand
		{
			get {return bIsDivideOfShousand;}
			set {bIsDivideOfShousand  = value;}
		}

		/// <summary>
		/// 颜色字段列。
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Description("颜色字段列。")]
		public string ForeColorField
		{
			get {return sForeColorField;}
			set {sForeColorField  = value;}
		}

		/// <summary>
		/// 标题名称。
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Description("标题名称。")]
		public string TitleName
		{
			get {return sTitleName;}
			set {sTitleName  = value;}
		}

		/// <summary>
		/// 列宽。
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValue(0)]
		[System.ComponentModel.Description("列宽。")]
		public Unit ColumnWidth
		{
			get {return unitColumnWidth;}
			set {unitColumnWidth  = value;}
		}

		/// <summary>
		/// 标题背景色。
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), "White")]
		[System.ComponentModel.Description("标题背景色。")]
		public Color TitleBgColor
		{
			get {return colorTitleBgColor;}
			set {colorTitleBgColor  = value;}
		}

		/// <summary>
		/// 显示列名称。
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.Description("显示列名称。")]
		public string TextField
		{
			get {return sTextField;}
			set {sTextField  = value;}
		}

		/// <summary>
		/// 列中文字位置。
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValue(enuAlignType.left)]
		[System.ComponentModel.Description("列中文字位置。")]
		public enuAlignType ColumnAlign
		{
			get {return enuColumnAlign;}
			set {enuColumnAlign  = value;}
		}

		/// <summary>
		/// 数据标题。
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValue((string)null)]
		[System.ComponentModel.Description("数据标题。")]
		public string[] TitleData
		{
			get {return sTitleData;}
			set {sTitleData  = value;}
		}

		/// <summary>
		/// Only reported through IsTrackingViewState; saving always writes every field whether or
		/// not tracking is on.
		/// </summary>
		private bool bTracking = false;

		bool IStateManager.IsTrackingViewState
		{
			get { return bTracking; }
		}

		void IStateManager.TrackViewState()
		{
			bTracking = true;
		}

		object IStateManager.SaveViewState()
		{
			// The order of slots is the contract with LoadViewState; adding a field or reordering
			// one means changing both methods in step.
			return new object[] { bIsShowTree, bFixed, bIsDivideOfShousand, sForeColorField, sTitleName,
				unitColumnWidth, colorTitleBgColor, sTextField, enuColumnAlign, sTitleData };
		}

		void IStateManager.LoadViewState(object savedState)
		{
			// Reads by the same positions that SaveViewState wrote. A null or differently shaped
			// state makes the cast or the indexing throw.
			object[] s = (object[]) savedState;
			bIsShowTree = (bool) s[0];
			bFixed = (bool) s[1];
			bIsDivideOfShousand = (bool) s[2];
			sForeColorField = (string) s[3];
			sTitleName = (string) s[4];
			unitColumnWidth = (Unit) s[5];
			colorTitleBgColor = (Color) s[6];
			sTextField = (string) s[7];
			enuColumnAlign = (enuAlignType) s[8];
			sTitleData = (string[]) s[9];
		}
	}

	/// <summary>
	/// 列集合属性定义。
	/// </summary>
	public sealed class TreeRepColAttCollection : CollectionBase, IStateManager
	{
		/// <summary>
		/// 索引。
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.Description("索引。")]
		public TreeRepColAtt this[int Index]
		{
			// Casts the stored item, so an entry that is not a TreeRepColAtt fails here.
			get { return (TreeRepColAtt) List[Index]; }
			set { List[Index] = value; }
		}
			
		public int Add(TreeRepColAtt value)
		{
			return List.Add(value);
		}

		public void AddAt(int Index, TreeRepColAtt value)
		{
			List.Insert(Index, value);
		}

		public void CopyTo(Array array, int Index)
		{
			((ICollection) List).CopyTo(array, Index);
		}

		public int IndexOf(TreeRepColAtt value)
		{
			return List.IndexOf(value);
		}

		public void Remove(TreeRepColAtt value)
		{
			List.Remove(value);
		}
		
		#region IStateManager Implementation

		bool System.Web.UI.IStateManager.IsTrackingViewState 
		{
			get { return marked; }
		}

		void System.Web.UI.IStateManager.LoadViewState(object savedState) 
		{
			if (savedState != null) 
			{
				// The state is a two-slot array from SaveViewState: slot 0 holds type names and
				// slot 1 holds each column's saved array, in list order.
				object[] templateStates = (object[])((object[]) savedState)[0];
				object[] itemStates = (object[])((object[]) savedState)[1];
			
				// Existing columns are discarded, so after loading, the collection holds exactly
				// the saved columns, in their saved order.
				Clear();
				for (int i = 0; i < itemStates.Length; i++) 
				{
					// Every entry is recreated as a TreeRepColAtt. Tracking starts before loading,
					// to match the collection's state, and a null item state leaves that column at
					// its defaults.
					object att = new TreeRepColAtt();
					if (marked) ((IStateManager)att).TrackViewState();
					if (itemStates[i] != null) ((IStateManager)att).LoadViewState(itemStates[i]);
					List.Add(att);
				}				
			}
		}

		object System.Web.UI.IStateManager.SaveViewState() 
		{
			// Both arrays have Count slots, so an empty collection saves two empty arrays rather
			// than null, and loading that state leaves the collection empty.
			object[] itemStates = new object[Count];
			object[] templateStates = new object[Count];
			int i;
			for (i = 0; i < Count; i++) 
			{
				// Every item must implement IStateManager; the typed Add and AddAt methods only
				// accept TreeRepColAtt, which does.
				itemStates[i] = ((IStateManager) List[i]).SaveViewState();
				templateStates[i] = List[i].GetType().Name;
			}

			object[] state = new object[2];
			state[0] = templateStates;
			state[1] = itemStates;
			return state;
		}

		void System.Web.UI.IStateManager.TrackViewState() 
		{
			// Sets the flag first so that columns loaded later also track, then tells the columns
			// already present to start tracking.
			marked = true;

			for (int i = 0; i < Count; i++)
				((IStateManager) List[i]).TrackViewState();
		}

		private bool marked = false;

		#endregion

	}
}
