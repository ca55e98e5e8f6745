/*
 * Renders a paging bar as a one-row table of first, previous, next and last links, a current/total
 * page label, page-number and page-size boxes and a go image, and turns postbacks into a
 * PageBrowseClick event. PageSize, TotalRecordNum, CurrentPageIndex and PageCount are kept in
 * ViewState. The first three setters recompute the page count or check the current index, then
 * rewrite the label and boxes, so they need the child controls. Render sets each link's state and
 * index#size argument and wires the go image to client script. RaisePostBackEvent parses
 * index#size, applies size then index, and raises the event.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;
using WebCtrl;
using WebCtrl.UI.Common;

namespace WebCtrl.UI.Pager
{
	/// <summary>
    /// 页码方式
	/// </summary>
	[
	ToolboxData("<{0}:PageBrowse runat=server></{0}:PageBrowse>"),
	Designer(typeof(PageBrowseDesigner)),
	ValidationProperty("Text"),
	DefaultProperty("Text")
	]
	public class PageBrowse : WebControl, IPostBackEventHandler
	{
		private static readonly object EventPageBrowseClick = new object();

		/// <summary>
		/// Handlers live in the control's Events list under EventPageBrowseClick rather than in a
		/// delegate field, and OnPageBrowseClick reads them back by that same key object.
		/// </summary>
		public event PageBrowseEventHandler PageBrowseClick 
		{
			add
			{
				Events.AddHandler(EventPageBrowseClick, value);
			}
			
			remove
			{
				Events.RemoveHandler(EventPageBrowseClick, value);
			}
		}

		//页码按钮点击时激发事件

		protected void OnPageBrowseClick(PageBorwseButtonClickEventArgs e) 
		{ 
			// The fetched delegate is null when nobody has subscribed, and raising the event then
			// does nothing.
			PageBrowseEventHandler handler = (PageBrowseEventHandler) Events[EventPageBrowseClick];
			if( handler != null) 
			{
				handler( this, e);
			}
		} 

		//子控件的定义

		//最外框架
		private Table		tblFrame;
		//首页按钮
		private LinkButtonControl lbcPageStart;
		//上一页按钮
		private LinkButtonControl lbcPageUp;
		//下一页按钮
		private LinkButtonControl lbcPageDown;
		//末页按钮
		private LinkButtonControl lbcPageEnd;
		//当前页码/总页码显示
		private Label		lblCurrentAndTotalPage;
		//转到第几页输入框
		private HtmlInputText txtGoToPageIndex;
		//每页显示条数输入框
		private HtmlInputText  txtPageSize;
		//页码按钮
		private HtmlImage   imgPageBrowse;


		/// <summary>
		/// 单页上显示的项数
		/// </summary>
		[
			Category("New"),
			Bindable(true),
			Description("单页上显示的项数"),
			DefaultValue(10)
		]
		public int PageSize
		{
			get 
			{
				EnsureChildControls();
				// When nothing is stored yet, the getter returns the default of 10, which matches
				// the DefaultValue attribute.
				Object o = ViewState["PageSize"];
				if( o == null)
					return 10;
				return (int)o;
			}
			
			set 
			{
				// Child controls are ensured first because this setter writes into txtPageSize,
				// txtGoToPageIndex and the label, which exist only after CreateChildControls.
				EnsureChildControls();
				ViewState["PageSize"] = value;
				
				// A negative size is replaced by recursively assigning 10, which runs this whole
				// setter again; the outer call then goes on and reads the corrected 10 back from
				// ViewState.
				Object o = ViewState["PageSize"];
				//检查指定的值
				if( (int)o < 0 )
					this.PageSize = 10;
				
				txtPageSize.Value = ViewState["PageSize"].ToString();
				// The page count is the ceiling of the record total divided by the new size, e.g.
				// 25 records at 10 per page give 3 pages.
				int nPageCount = nGetPageCount(TotalRecordNum, (int)ViewState["PageSize"]);
				//更新总页码数

				PageCount = nPageCount;
		
				//更新当前页码
				int nCurrentPageIndex = 0;
				// With no records the shown page is 0, giving 0/0. Otherwise an index past the new
				// last page falls back to 0, and the page is shown one-based, e.g. index 2 of 3
				// pages shows 3/3.
				if( TotalRecordNum > 0 )
				{
					//判断当前页码是否有效
					if( CurrentPageIndex >= PageCount) CurrentPageIndex = 0;

					//当前页码
					nCurrentPageIndex = CurrentPageIndex + 1;
				}

				txtGoToPageIndex.Value = nCurrentPageIndex.ToString();
				lblCurrentAndTotalPage.Text = nCurrentPageIndex.ToString() + "/" + nPageCount.ToString();
			}
		} 
		

		/// <summary>
		/// 总的记录数。
		/// </summary>
		[
			Category("New"),
			Bindable(true),
			Description("总的记录数。"),
			DefaultValue(0)
		]
		public int TotalRecordNum
		{
			get 
			{
				EnsureChildControls();
				Object o = ViewState["TotalRecordNum"];
				if( o == null)
					return 0;
				return (int)o;
			}
			
			set 
			{
				EnsureChildControls();
				ViewState["TotalRecordNum"] = value;

				Object o = ViewState["TotalRecordNum"];
				// A negative total is replaced by recursively assigning 0, so the recursive call
				// does the full update and the outer call repeats it with the stored 0.
				if( (int)o < 0 )
					TotalRecordNum = 0;
				
				//计算页码数
				int nPageCount = nGetPageCount((int)ViewState["TotalRecordNum"], PageSize);
				//保存页码数

				PageCount = nPageCount;
		
				//更新当前页码
				int nCurrentPageIndex = 0;
				if( TotalRecordNum > 0 )
				{
					//判断当前页码是否有效
					if( CurrentPageIndex >= PageCount) CurrentPageIndex = 0;

					//当前页码
					nCurrentPageIndex = CurrentPageIndex + 1;
				}

				txtGoToPageIndex.Value = nCurrentPageIndex.ToString();
				lblCurrentAndTotalPage.Text = nCurrentPageIndex.ToString() + "/" + nPageCount.ToString();
			}
		} 
		
		/// <summary>
		/// 当前页码
		/// </summary>
		[
			Category("New"),
			Bindable(true),
			DefaultValue(0),
			Description("当前页码")
		]
		public int CurrentPageIndex
		{
			get 
			{
				EnsureChildControls();
				Object o = ViewState["CurrentPageIndex"];
				if( o == null)
					return 0;
				return (int)o;
			}
			
			set 
			{
				EnsureChildControls();
				// Unlike the PageSize and TotalRecordNum setters, this one does not recompute
				// PageCount, so the range check uses whatever PageCount is stored; set size and
				// total before the index.
				ViewState["CurrentPageIndex"] = value;

				Object o = ViewState["CurrentPageIndex"];
				if( (int)o < 0 )
					CurrentPageIndex = 0;
				
				//更新当前页码
				int nCurrentPageIndex = 0;
				// Resetting an out-of-range index goes through this setter recursively, which
				// stores 0 and refreshes the boxes before the outer call writes them once more.
				if( TotalRecordNum > 0 )
				{
					//判断当前页码是否有效
					if( CurrentPageIndex >= PageCount) CurrentPageIndex = 0;

					//当前页码
					nCurrentPageIndex = CurrentPageIndex + 1;
				}

				txtGoToPageIndex.Value = nCurrentPageIndex.ToString();
				lblCurrentAndTotalPage.Text = nCurrentPageIndex.ToString() + "/" + PageCount.ToString();
			}
		}

		/// <summary>
		/// 页码个数
		/// </summary>
		[
			Category("New"),
			Bindable(true),
			DefaultValue(0),
			Description("页码个数")
		]
		public int PageCount
		{
			get 
			{
				EnsureChildControls();

				// Returns 0 until a count has been stored; the PageSize and TotalRecordNum setters
				// store one, taken from nGetPageCount, through the setter below, which applies no
				// range check.
				Object o = ViewState["pageCount"];
				if( o == null)
					return 0;
				return (int)o;
			}
			
			set 
			{
				EnsureChildControls();
				ViewState["pageCount"] = value;
			}
		}

		public PageBrowse()
		{

		}

		/// <summary>
		/// Builds one table row of eight 9pt cells. Each child's ID is this control's ID plus a
		/// fixed suffix, and the label and boxes are seeded from the ViewState-backed properties.
		/// </summary>
		protected override void CreateChildControls() 
		{
			//最外层框架
			tblFrame = new Table();
			tblFrame.CellPadding = 0;
			tblFrame.CellSpacing = 0;
			TableRow trFrameRow;		//行
			trFrameRow = new TableRow();
			//列定义
			TableCell[] tclFrameCellArray = new TableCell[8];

			// 第一列添加首页按钮
			tclFrameCellArray[0] = new TableCell();
			// Each link button receives this control in its constructor; vChangeControlStatus
			// later assigns its colour, IsLink flag and index#size PageIndex during Render.
			lbcPageStart = new LinkButtonControl(this);
			lbcPageStart.Text = "&nbsp[首页]";
			lbcPageStart.Font.Size = FontUnit.Point(9);
			lbcPageStart.ID = this.ID + "_lbcPageStart";
			tclFrameCellArray[0].Controls.Add(lbcPageStart);

			// 第二列添加上一页按钮
			tclFrameCellArray[1] = new TableCell();
			lbcPageUp = new LinkButtonControl(this);
			lbcPageUp.Text = "[上页]";
			lbcPageUp.Font.Size = FontUnit.Point(9);
			lbcPageUp.ID = this.ID + "_lbcPageUp";
			tclFrameCellArray[1].Controls.Add(lbcPageUp);

			// 第三列添加下一页按钮
			tclFrameCellArray[2] = new TableCell();
			lbcPageDown = new LinkButtonControl(this);
			lbcPageDown.Text = "[下页]";
			lbcPageDown.Font.Size = FontUnit.Point(9);
			lbcPageDown.ID = this.ID + "_lbcPageDown";
			tclFrameCellArray[2].Controls.Add(lbcPageDown);

			// 第四列添加尾页按钮
			tclFrameCellArray[3] = new TableCell();
			lbcPageEnd = new LinkButtonControl(this);
			lbcPageEnd.Text = "[尾页]";
			lbcPageEnd.Font.Size = FontUnit.Point(9);
			lbcPageEnd.ID = this.ID + "_lbcPageEnd";
			tclFrameCellArray[3].Controls.Add(lbcPageEnd);
			
			//第五列添加当前页/总页数显示
			tclFrameCellArray[4] = new TableCell();
			tclFrameCellArray[4].Attributes["align"] = "center";
			lblCurrentAndTotalPage = new Label();
			int nCurrentPageIndex = 0;
			// The shown page number is one-based, and it is 0 when there are no records.
			if(TotalRecordNum > 0) nCurrentPageIndex = CurrentPageIndex + 1;
			lblCurrentAndTotalPage.Text = nCurrentPageIndex.ToString() +"/"+TotalRecordNum.ToString();
			lblCurrentAndTotalPage.Font.Size = FontUnit.Point(9);
			lblCurrentAndTotalPage.ID = this.ID + "_lblCurrentAndTotalPage";
			tclFrameCellArray[4].Controls.Add(lblCurrentAndTotalPage);

			//第六列添加当前页显示
			tclFrameCellArray[5] = new TableCell();
			Literal lPageIndexTitle = new Literal();
			lPageIndexTitle.Text = "转到第";
			tclFrameCellArray[5].Controls.Add(lPageIndexTitle);
			txtGoToPageIndex = new HtmlInputText();
			txtGoToPageIndex.ID = this.ID+"_txtGoToPageIndex";
			txtGoToPageIndex.Value = nCurrentPageIndex.ToString();
			txtGoToPageIndex.Style.Add("border-color","gray");
			txtGoToPageIndex.Style.Add("border-width","1px");
			txtGoToPageIndex.Style.Add("border-style","Groove");
			txtGoToPageIndex.Style.Add("width","25px");
			txtGoToPageIndex.Style.Add("height","16px");
			txtGoToPageIndex.Style.Add("font-size","9pt");
			tclFrameCellArray[5].Controls.Add(txtGoToPageIndex);
			Literal lPageTitle = new Literal();
			lPageTitle.Text = "页";
			tclFrameCellArray[5].Controls.Add(lPageTitle);

			//第七列添加每页尺寸
			tclFrameCellArray[6] = new TableCell();
			Literal lPageSizeTitle = new Literal();
			lPageSizeTitle.Text = "&nbsp每页显示";
			tclFrameCellArray[6].Controls.Add(lPageSizeTitle);
			txtPageSize= new HtmlInputText();
			txtPageSize.ID = this.ID+"_txtPageSize";
			txtPageSize.Value = this.PageSize.ToString();
			txtPageSize.Style.Add("border-color","gray");
			txtPageSize.Style.Add("border-width","1px");
			txtPageSize.Style.Add("border-style","Groove");
			txtPageSize.Style.Add("width","25px");
			txtPageSize.Style.Add("height","16px");
			txtPageSize.Style.Add("font-size","9pt");
			tclFrameCellArray[6].Controls.Add(txtPageSize);
			Literal lCountTitle = new Literal();
			lCountTitle.Text = "条";
			tclFrameCellArray[6].Controls.Add(lCountTitle);

			//第八列添加页码按钮
			tclFrameCellArray[7] = new TableCell();
			imgPageBrowse = new HtmlImage();
			imgPageBrowse.ID =this.ID+"_imgPageBrowse";
			imgPageBrowse.Height = 18;
			imgPageBrowse.Attributes.Add("OnMouseMove", "this.style.cursor = 'hand'");
			tclFrameCellArray[7].Controls.Add(imgPageBrowse);
			Literal lPageBtn = new Literal();
			lPageBtn.Text = "&nbsp";
			tclFrameCellArray[7].Controls.Add(lPageBtn);


			//设置每个Cell并添加到行中
			for(int i = 0; i < tclFrameCellArray.Length; i++)
			{
				tclFrameCellArray[i].Font.Size = FontUnit.Point(9);
				trFrameRow.Controls.Add(tclFrameCellArray[i]);
			}
	
			//添加行到Table中
			tblFrame.Controls.Add(trFrameRow);
			//添加表格到控件
			Controls.Add(tblFrame);
   
			//注册脚本
			if(this.Page != null)
			{
				// This call is made for its side effect of having the page emit its client
				// postback script; the returned script text is discarded.
				this.Page.GetPostBackClientEvent(this, "");
			}
		}//CreateChildControls

		/// <summary>
		/// Render finishes the parts that depend on current state: the go image source under the
		/// configured RootPath, the four links' state, and client scripts that carry the current
		/// total, index and size.
		/// </summary>
		protected override void Render(HtmlTextWriter writer) 
		{
			//从资源中获取Image资源
			ToolUtils.SaveResource("Image", "Images.Pager", "go.gif");
			//获取当前目录
			String strRootPath = System.Configuration.ConfigurationSettings.AppSettings["RootPath"]+ "/Images/WebCtrl/";
			
			//获取go.gif文件控件
			imgPageBrowse.Src = strRootPath + "go.gif";

			//改变控件的状态
			this.vChangeControlStatus();

			//将客户端的限制传递到文本框的的客户端属性中
			txtGoToPageIndex.Attributes.Add("onkeyup", "fRemoveNoDigital(" + txtGoToPageIndex.ClientID + ")");
			txtPageSize.Attributes.Add("onkeyup", "fRemoveNoDigital(" + txtPageSize.ClientID + ")");
			//给页码按钮添加"OnClick"事件

			string strCheckIndex;
			//转到指定页码
			strCheckIndex = "if(bCheckGotoIndex(" + TotalRecordNum + "," + txtGoToPageIndex.ClientID + "," + txtPageSize.ClientID + "," + CurrentPageIndex + "," + PageSize + ") != true ) return false;";
			string goToPageIndex;
			// This control's unique ID goes into the client call, which is expected to post back with an
			// "index#size" argument.
			goToPageIndex = "fPageGotoIndex('" + this.UniqueID +"'," +txtGoToPageIndex.ClientID + "," + txtPageSize.ClientID + ")";
			// The click first runs bCheckGotoIndex with the server-side total, index and size
			// written in as literals. It stops with return false unless that check returns true,
			// and only then does fPageGotoIndex run.
			imgPageBrowse.Attributes.Add("onclick",  strCheckIndex + goToPageIndex);
			
			//添加转到页码文本框Enter事件句柄
			txtGoToPageIndex.Attributes.Add("onkeypress","if( event.keyCode == 13 ){" + imgPageBrowse.ClientID + ".onclick()}");
			// Pressing Enter (keyCode 13) in either box calls the go image's onclick, so the same
			// check and postback happen as for a click.
			txtPageSize.Attributes.Add("onkeypress","if( event.keyCode == 13 ){" + imgPageBrowse.ClientID + ".onclick()}");
			
			// The size box is rewritten from the stored PageSize on every render, so it shows the
			// server's value.
			txtPageSize.Value = this.PageSize.ToString();

			//注入验证脚本
			ToolUtils.RegisterScritp(this.Page, "jsPageBrowse", writer, "JSFile.JSPager");
			base.Render( writer );
		}//Render

		/// <summary>
		/// 获取页码数
		/// </summary>
		/// <param name="nTotalNum"></param>
		/// <param name="nPageSize"></param>
		/// <returns></returns>
		public int nGetPageCount(int nTotalNum, int nPageSize)
		{
			// Ceiling division: 25 records at 10 per page give 2 with remainder 5, so 3; 20 give
			// exactly 2; 0 give 0. nPageSize must be nonzero, or the division throws
			// DivideByZeroException.
			int nCount = 0;

			//先计算前面的整数部分
			nCount = nTotalNum/nPageSize;

			//如果不能整除，则加1
			if((nTotalNum%nPageSize) != 0) nCount = nCount + 1;

			return nCount;
		}//nGetPageCount

		/// <summary>
		/// 改变控件的状态
		/// </summary>
		private void vChangeControlStatus()
		{
			// Picks one of four cases from the total, size and current index, and enables or
			// disables each link through vSetIbcUse or vSetIbcUnUse. If no case matches, the links
			// keep their earlier state.
			LinkButtonControl lbcSource1= this.lbcPageStart;
			LinkButtonControl lbcSource2= this.lbcPageUp;
			LinkButtonControl lbcSource3= this.lbcPageDown;
			LinkButtonControl lbcSource4= this.lbcPageEnd;

			//当前总记录数小于每页输出纪录数时，全部不可用
			if(this.TotalRecordNum <= this.PageSize)
			{
				// A total no larger than one page means at most one page, so all four links are
				// disabled.
				this.vSetIbcUnUse(lbcSource1);
				this.vSetIbcUnUse(lbcSource2);
				this.vSetIbcUnUse(lbcSource3);
				this.vSetIbcUnUse(lbcSource4);
				return;		
			}
			
			//当前记录数大于每页输出纪录数时，当处于首页时，后两位输出
			if(this.TotalRecordNum > this.PageSize && this.CurrentPageIndex == 0)
			{
				// On the first page only next and last are live, and last targets the final
				// zero-based index, e.g. 25 records at 10 per page give 3 pages and a target of 2.
				this.vSetIbcUnUse(lbcSource1);
				this.vSetIbcUnUse(lbcSource2);

				this.vSetIbcUse(lbcSource3, this.CurrentPageIndex + 1);
				int nTempPageCount = this.nGetPageCount(this.TotalRecordNum, this.PageSize);
				this.vSetIbcUse(lbcSource4, nTempPageCount -1);
				return;
			}

			//当前记录数大于每页输出纪录数时，当处于中间位置时，全部可以输出
			if(this.TotalRecordNum > this.PageSize && this.CurrentPageIndex > 0 && this.CurrentPageIndex + 1 < this.PageCount)
			{
				// On a middle page all four links are live, e.g. at index 1 of 3 first targets 0,
				// previous 0, next 2 and last 2.
				this.vSetIbcUse(lbcSource1, 0);

				this.vSetIbcUse(lbcSource2, this.CurrentPageIndex - 1);

				this.vSetIbcUse(lbcSource3, this.CurrentPageIndex + 1);
				int nTempPageCount = this.nGetPageCount(this.TotalRecordNum, this.PageSize);
				this.vSetIbcUse(lbcSource4, nTempPageCount -1);
				return;
			}

			//当前记录数大于每页输出纪录数时，当处于尾页时，前两位输出
			if(this.TotalRecordNum > this.PageSize && this.CurrentPageIndex > 0 && this.CurrentPageIndex + 1 == this.PageCount)
			{
				// On the last page first and previous stay live, while next and last are disabled.
				this.vSetIbcUse(lbcSource1, 0);
				this.vSetIbcUse(lbcSource2, this.CurrentPageIndex - 1);

				this.vSetIbcUnUse(lbcSource3);
				this.vSetIbcUnUse(lbcSource4);
				return;
			}

		}//vChangeControlStatus

		/// <summary>
		/// 设置IbcUnUse控件
		/// </summary>
		/// <param name="lbcSource"></param>
		private void vSetIbcUnUse(LinkButtonControl lbcSource)
		{//修改页码的指向为当前页码
			// Disabled links are drawn black and not as links, with an argument that points at
			// page 0 and the current size.
			lbcSource.ForeColor = System.Drawing.Color.Black;
			lbcSource.IsLink = false;
			//设置点击属性
			lbcSource.PageIndex = "0#"+this.PageSize.ToString();

		}//vSetIbcUnUse

		/// <summary>
		/// 设置IbcUse控件
		/// </summary>
		/// <param name="lbcSource"></param>
		/// <param name="nPageIndex"></param>
		private void vSetIbcUse(LinkButtonControl lbcSource, int nPageIndex)
		{
			//设置为可输出状态
			lbcSource.ForeColor = System.Drawing.Color.Blue;
			// Enabled links are blue, and their PageIndex uses the index#size format that
			// RaisePostBackEvent splits, e.g. 2#10.
			lbcSource.IsLink = true;
			//设置点击属性
			lbcSource.PageIndex = nPageIndex.ToString()+"#"+this.PageSize.ToString();
		}//vSetIbcUse

		/// <summary>
		/// 添加Atturibute的值
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="wbtBase"></param>
		/// <param name="sAttName"></param>
		/// <param name="sAttValue"></param>
		public virtual void vAddAttributeValue(HtmlTextWriter writer, WebControl wbtBase, string sAttName, string sAttValue)
		{
			//如果Attribute不存在，则添加一个
			if( wbtBase.Attributes[sAttName] == null )
			{
				// A missing attribute is simply added. An existing one gets the new value put in
				// front, so an existing b(); plus a(); becomes a();b(); and the new script runs
				// first.
				wbtBase.Attributes.Add(sAttName, sAttValue);
				return;
			}//if

			//如果存在，则在Attribute的值前添加字符串
			wbtBase.Attributes[sAttName] = sAttValue + wbtBase.Attributes[sAttName];
		}//vAddAttributeValue

		/// <summary>
		/// PostBackEvent事件汇集点,导致服务器端事件发生
		/// </summary>
		/// <param name="eventArgument"></param>
		public void RaisePostBackEvent(string eventArgument)
		{
			// ASP.NET calls this on a postback whose event target is this control's UniqueID.
			string strEA = eventArgument;
			
			//字符串到整数的转换
			string[] strEAArray =  strEA.Split('#');
			int nPageSize = 10;
			int nCurrentPageIndex = 0;
			// The argument must hold index#size, e.g. 2#10. Without a # the method returns with no
			// state change and no event, parts after the second are ignored, and non-numeric parts
			// make Convert.ToInt32 throw FormatException.
			if(strEAArray.Length > 1)
			{
				nCurrentPageIndex = System.Convert.ToInt32(strEAArray[0]);
				nPageSize = System.Convert.ToInt32(strEAArray[1]);
			}
			else
			{
				return;
			}

			//先改变页码状态
			this.PageSize = nPageSize;
			// The index is set after PageSize because that setter recomputes PageCount, which this
			// setter checks against. With 25 records, 2#10 keeps index 2 while 5#10 becomes 0, and
			// the event carries these checked values rather than the parsed ones.
			this.CurrentPageIndex = nCurrentPageIndex;
			
			//再引发服务器端事件
			//创建PageBorwseButtonClickEventArgs对象
			PageBorwseButtonClickEventArgs pageBorwseButtonClickEventArgs
				= new PageBorwseButtonClickEventArgs(this.CurrentPageIndex,this.PageSize);
			//引发OnPageBrowseClick事件
			this.OnPageBrowseClick(pageBorwseButtonClickEventArgs);
		}//RaisePostBackEvent
	}//End PageBrowse
}//End WebCtrl.UI.Pager
