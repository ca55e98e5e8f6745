/*
 * Renders a one-row table of numbered page links for a pager and turns a posted-back "go to page"
 * request into a page change. Paging values live in ViewState, and every setter marks the table
 * stale so that OnLoad, OnPreRender or Render rebuilds it from the current values. Each link cell
 * calls a client script function with the control's RenderID and a 1-based page number.
 * RaisePostBackEvent splits the returned four-part argument, raises PageIndexChanged, and stores
 * the new zero-based CurrentPageIndex unless a handler marks the click as handled.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using WebCtrl.UI.Report;
using WebCtrl.UI.Common;

namespace WebCtrl.UI.Pager
{
	/// <summary>
	/// Pager 的摘要说明。
	/// </summary>
	public class UCPager : WebControl , IPostBackEventHandler , INamingContainer
	{
		/// <summary>
		/// Name of the client function written into every link cell's onclick; it is given the
		/// RenderID and the 1-based target page.
		/// </summary>
		internal static readonly string    ProcNameBBPageIndex     = "UCPager_OnGoToPageIndex";

		/// <summary>
		/// Key for this control's PageIndexChanged entry in Events. It is static, so all pager
		/// instances use the same key, but each instance keeps its own handler list.
		/// </summary>
		private static readonly object EventPageIndexChanged = new object();
		/// <summary>
		/// Set true once the table is built. It is reset by each paging setter, so the next build
		/// in OnLoad, OnPreRender or Render uses the new values.
		/// </summary>
		private bool childControlsCreated = false;	//控件没绘制过
		private Table	pagerTable;

		public UCPager()
		{
			
		}

		#region Properties

		/// <summary>
		/// Gets the RenderID of the user control
		/// </summary>
		internal string RenderID 
		{
			get 
			{
				// Doubles every colon, so "Pg:P1" becomes "Pg::P1"; ParseEventArgument reads "::"
				// as an escaped colon, not as a field separator.
				return ReplaceColon(this.UniqueID);
			}
		}
		/// <summary>
		/// 重写控件集合。
		/// </summary>
		[System.ComponentModel.Description("重写控件集合。")]
		public override ControlCollection Controls
		{
			get 
			{
				EnsureChildControls();
				return base.Controls;
			}
		}

		/// <summary>
		/// 单页上显示的项数。
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValue(10)]
		[System.ComponentModel.Description("单页上显示的项数。")]
		public int PageSize
		{
			get 
			{
				object pagesize = ViewState["PageSize"];
				if (pagesize == null)
					return 10;
				return (int)pagesize;
			}
			set 
			{
				ViewState["PageSize"] = value;
				// All four paging setters do this same reset, so changing any paging value after a
				// build forces a rebuild.
				childControlsCreated = false;
			}
		}

		/// <summary>
		/// 总的记录数。
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValue(0)]
		[System.ComponentModel.Description("总的记录数。")]
		public int TotalRecordNum 
		{
			get 
			{

				object num = ViewState["TotalRecordNum"];
				if (num == null)
					return 0;
				return (int)num;
			}
			set 
			{
				ViewState["TotalRecordNum"] = value;
				childControlsCreated = false;
			}
		}

		/// <summary>
		/// 当前页码。
		/// </summary>
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValue(0)]
		[System.ComponentModel.Description("当前页码。")]
		public int CurrentPageIndex 
		{
			get 
			{
				object index = ViewState["CurrentPageIndex"];
				if (index == null)
					return 0;
				return (int)index;			

			}
			set 
			{
				ViewState["CurrentPageIndex"] = value;
				childControlsCreated = false;
			}
		}

		/// <summary>
		/// 页码个数。
		/// </summary>
		[System.ComponentModel.BindableAttribute(true)]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValueAttribute(10)]
		[System.ComponentModel.DescriptionAttribute("页码个数。")]
		public int PageCount
		{
			get 
			{
				// Size of the window of links shown at once, not the total number of pages; it
				// defaults to 10 when unset.
				object count = ViewState["pageCount"];
				if (count == null)
					return 10;
				return (int)count;
			}
			set 
			{
				ViewState["pageCount"] = value;				
				childControlsCreated = false;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// 页码改变事件。
		/// </summary>
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.Description("页码改变事件。")]
		public event PageIndexEventHandler PageIndexChanged 
		{
			add 
			{
				Events.AddHandler(EventPageIndexChanged, value);
			}
			remove 
			{
				Events.RemoveHandler(EventPageIndexChanged , value);
			}
		}

		protected virtual void OnPageIndexChanged(PageIndexButtonClickEventArgs e)
		{
			// The combined delegate is null when nothing has subscribed, so raising the event with
			// no subscribers does nothing.
			PageIndexEventHandler handler = (PageIndexEventHandler) Events[EventPageIndexChanged];
			if (handler != null)
			{
				handler(this,e);
			}
		}

		#endregion

		#region Public Methods
		// 重写各种方法
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (!childControlsCreated)
			{
				// Clearing first drops any table from an earlier build, so a rebuild never leaves
				// two tables in the control.
				this.Controls.Clear();
				CreateControlHierarchy();
			}
		}
		/// <summary>
		/// implementing the postback event handler
		/// </summary>
		/// <param name="eventArgument"></param>
		public void RaisePostBackEvent(string eventArgument)
		{
			string actionID,sourceType,activeElement,assistElement;
			// Expects "action:sourceType:active:assist", such as "GOTOPAGE:Index:5:x".
			ParseEventArgument(eventArgument,out actionID,out sourceType,out activeElement,out assistElement);
			// ParseEventArgument returns non-null values only when there are exactly four tokens,
			// so any other shape of argument is silently ignored. The assist token must be
			// present, but its value is not read.
			if( actionID != null && activeElement != null && assistElement != null )
			{				
				switch(actionID)			// In Actions
				{
					// 跳转到某一页
					case "GOTOPAGE": 					
					{
						if( activeElement != null && activeElement != "")
						{
							// The client sends a 1-based number, so "3" becomes index 2 and "0" is
							// dropped by the check below. Text that is not numeric makes
							// Convert.ToInt32 throw.
							int newPageIndex = Convert.ToInt32( activeElement )-1;
							//0：表示第一页!
							if(newPageIndex < 0)
								break;

                            ControlElementEventArgs PageIndexButtonClickArgs = null;
						
							// Only the source type "Index" raises PageIndexChanged. Any other
							// source leaves the args null, and the index is then set without
							// notifying anyone.
							switch( sourceType )
							{			
								case "Index":
								{
									PageIndexButtonClickEventArgs args = new PageIndexButtonClickEventArgs(newPageIndex);
									OnPageIndexChanged(args);
									PageIndexButtonClickArgs=args;
									break;
								}
							}
							// The index is written when no handler marked the click as
							// handled.
							if(PageIndexButtonClickArgs == null || !PageIndexButtonClickArgs.Handled)
								this.CurrentPageIndex = newPageIndex;
						}
						break;
					}

				}

			
			}

		}
		/// <summary>
		/// 分析新的EventArgument的参数
		/// </summary>
		/// <param name="eventArgument"></param>
		/// <param name="actionID"></param>
		/// <param name="sourceType"></param>
		/// <param name="activeElement"></param>
		/// <param name="assistElement"></param>
		private void ParseEventArgument(string eventArgument, out string actionID, out string sourceType, out string activeElement, out string assistElement)
		{
			// Escaped colons are hidden as "@#" before splitting on single colons, then restored
			// only in the third token. For example, "A:B:c::d:e" yields activeElement "c:d".
			eventArgument = eventArgument.Replace("::", "@#");
			char[] seperator = new Char[1] {':'};
			string[] tokens = eventArgument.Split(seperator);
			if(tokens.Length == 4)
			{
				actionID = tokens[0];
				sourceType = tokens[1];
				activeElement = tokens[2].Replace("@#", ":");
				assistElement = tokens[3];
			}
			else
			{
				actionID = null;
				sourceType = null;
				activeElement = null;
				assistElement = null;
			}
		}
		protected override void OnPreRender(EventArgs e)
		{
			if (!childControlsCreated)
			{
				this.Controls.Clear();
				CreateControlHierarchy();
			}

			base.OnPreRender(e);
			// Asking for a postback reference makes the page emit its postback script; the
			// returned string is discarded.
			this.Page.GetPostBackEventReference(this,"");
		}

		protected override void Render(HtmlTextWriter writer)
		{
			

			// 先注册脚本
			ToolUtils.RegisterScritp(this.Page,"WebCtrlCommon",writer,"JSFile.JSCommon");
			ToolUtils.RegisterScritp(this.Page,"UCPager",writer,"JSFile.JSPager");
			// Usually does nothing, because OnPreRender already built the table; it builds only if
			// a property changed after PreRender.
			CreateControlHierarchy();

			// Write all contents 
			RenderContents(writer);
		}
		
		#endregion

		private string ReplaceColon(string str)
		{
			string strTmp = str;
			if (strTmp != null)
			{
				strTmp = strTmp.Replace(":", "::");
			}

			return strTmp;
		}
		/// <summary>
		/// 创建控件
		/// </summary>
		private void CreateControlHierarchy()
		{
			if (!childControlsCreated)
			{
				pagerTable = new Table();
				this.Controls.Add(pagerTable);

				//产生页面下标
				TableRow rowPageIndex = new TableRow();
				pagerTable.Rows.Add(rowPageIndex);
				CreatePagerIndex(rowPageIndex);

			

				childControlsCreated = true;
			}
		}

		/// <summary>
		/// 产生页码。
		/// </summary>
		/// <param name="row">表格行。</param>
		private void CreatePagerIndex(TableRow row)
		{
			int nCurrenPageIndex = this.CurrentPageIndex;	//当前页码
			// Total pages is the record count divided by PageSize, rounded up: 95 records at 10
			// per page gives 9 + 1 = 10. A PageSize or PageCount of zero makes the integer
			// division throw.
			int nTotalPageIndex = this.TotalRecordNum/this.PageSize; //全部页码数

			if (this.TotalRecordNum%this.PageSize !=0)
				nTotalPageIndex ++;
			
			// Rounds the current index down to the start of its window: index 13 with PageCount 10
			// starts at 10, showing links 11 to 20.
			int nStartIndex = nCurrenPageIndex / this.PageCount * this.PageCount;
			// If the window would start at or past the last page, for example after the record
			// count shrank, it falls back to the first window.
			nStartIndex = nTotalPageIndex > nStartIndex ? nStartIndex : 0;
			
			// Shortens the last window: with 25 pages and a start of 20, only 5 links are made.
			int nPageCount = Math.Min(this.PageCount ,nTotalPageIndex - nStartIndex);
			for (int i=0 ;i<nPageCount ;i++)
			{
				if (i+nStartIndex == this.CurrentPageIndex)
					CreatePageIndexButton(row,nStartIndex+i,true);
				else
					CreatePageIndexButton(row,nStartIndex+i,false);

			}

			//左边的点
			if (nStartIndex > 0)
				CreatePagePointsButton(row,nStartIndex-this.PageCount,true);

			//右边的点
			if (nTotalPageIndex > nStartIndex + this.PageCount)
				CreatePagePointsButton(row,nStartIndex+this.PageCount,false);
		}

		/// <summary>
		/// 创建页码链接。
		/// </summary>
		/// <param name="row">表格行。</param>
		/// <param name="pageIndex">页码。</param>
		/// <param name="bCurrentIndex">是否当前页。</param>
		private void CreatePageIndexButton(TableRow row,int pageIndex,bool bCurrentIndex)
		{
			TableCell cellButton = new TableCell();		//产生跳转按钮

			ImgButtonControl btnPageIndex = new ImgButtonControl(false);
			btnPageIndex.Text = (pageIndex+1).ToString();
			btnPageIndex.ForeColor = Color.Blue;
			if (bCurrentIndex)
			{
				// The current page is drawn black and gets no hover handlers.
				btnPageIndex.ForeColor = Color.Black;
			}
			else
			{
				btnPageIndex.OnMouseMove = "this.style.cursor=\"hand\";this.style.color='"+ColorTranslator.ToHtml(Color.Purple)+"'";
				// This restores blue, because ForeColor is still blue when the string is built.
				btnPageIndex.OnMouseOut = "this.style.color='"+ColorTranslator.ToHtml(btnPageIndex.ForeColor)+"';" ;
			}
			cellButton.Controls.Add(btnPageIndex);
			// The click is on the cell, not the button, and passes the 1-based number: index 4
			// sends 5.
			cellButton.Attributes.Add("onclick", ProcNameBBPageIndex + @"( """ + this.RenderID + @""", " +(pageIndex+1).ToString()+@")");			
			cellButton.Attributes.Add("language",	"javascript");
			cellButton.Attributes.Add("title","页" + (pageIndex+1).ToString());
			row.Cells.Add(cellButton);	//把button加到TableRow中去
		}

		/// <summary>
		/// 创建左右省略点。
		/// </summary>
		/// <param name="row">表格行。</param>
		/// <param name="pageIndex">页码数。</param>
		/// <param name="bFirst">是否表示最左边的点。</param>
		private void CreatePagePointsButton(TableRow row,int pageIndex,bool bFirst)
		{
			TableCell cellButton = new TableCell();		//产生跳转按钮
			
			ImgButtonControl btnPageIndex = new ImgButtonControl(false);
			btnPageIndex.Text = "...";
			btnPageIndex.ForeColor = Color.Blue;
			btnPageIndex.OnMouseMove = "this.style.cursor=\"hand\";this.style.color='"+ColorTranslator.ToHtml(Color.Purple)+"'";
			btnPageIndex.OnMouseOut = "this.style.color='"+ColorTranslator.ToHtml(btnPageIndex.ForeColor)+"';" ;

			cellButton.Controls.Add(btnPageIndex);
			cellButton.Attributes.Add("onclick", ProcNameBBPageIndex + @"( """ + this.RenderID + @""", " + (pageIndex+1).ToString()+@")");																															
			cellButton.Attributes.Add("language",	"javascript");
			if (bFirst)
				row.Cells.AddAt(0,cellButton);	//把button加到TableRow中去
			else
				row.Cells.Add(cellButton);	//把button加到TableRow中去
		}
		#region 重画

		protected override void RenderContents(HtmlTextWriter writer)
		{
			base.RenderContents(writer);
		}

		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
		}

		protected override object SaveViewState()
		{
			return base.SaveViewState();
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
		}
		#endregion
	}
}
