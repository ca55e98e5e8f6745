/*
 * Renders a date input as a one-row table holding a text box and a "..." button, and keeps its
 * text at the granularity chosen by TimeType: day, month or year. The constructor builds the child
 * controls at once, so property accessors can reach the text box, the button and both cells before
 * the page lifecycle runs. On the server, every value assigned to Text passes through
 * bFormatIsRight and then sChangeDate, so text that is not accepted is cleared and accepted text
 * is cut down to the chosen granularity. At render time the button gets an onclick handler and the
 * text box an onblur handler, and both call client script with the text box's client ID and the
 * numeric TimeType.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Drawing.Imaging;

namespace WebCtrl.UI.Text
{
	/// <summary>
	/// 带日历选择按钮的日期文本框。
	/// </summary>
	[DefaultProperty("Text"),
	Designer(typeof(TimeTextBoxDesigner)),
	ValidationProperty("Text"),
	ToolboxData("<{0}:TimeTextBox runat=server></{0}:TimeTextBox>"),
	ToolboxBitmap(typeof(TextBox))]
	public class TimeTextBox : WebControl
	{
		#region 控件属性
		private Unit nTextBoxWidth = 125;
		private Unit nButtonWidth  = 25;
		private Button btnSelectDate;
		private TextBox txtDate;
		private Table tbl;
		private TableCell tcDate;
		private TableCell tcSelectDate;

		/// <summary>
		/// 获取或设置文本框的文本
		/// </summary>
		[Category("New"), DefaultValue(""), Bindable(true), Description("获取或设置文本框的文本")]
		public virtual  string Text
		{
			get
			{
				// EnsureChildControls builds the children only if they do not exist yet, so the
				// getter is safe to call at any point in the lifecycle.
				this.EnsureChildControls();
				return this.txtDate.Text;
			}
			set
			{
				this.EnsureChildControls();
				// Text that fails validation clears the box instead of being kept. For example,
				// with TimeType Month, "2024-05-17" is accepted and stored as "2024-05", while
				// "abc" or "1900-1-1" leaves the box empty.
				string tmpTxt=value;
				//校验日期
				if(this.bFormatIsRight(tmpTxt,this.TimeType))
				{
					//转换日期
					this.txtDate.Text=sChangeDate(tmpTxt,this.TimeType);
				}
				else
				{
					this.txtDate.Text="";
				}
			}
		}
		/// <summary>
		/// 获取或设置文本框只读属性
		/// </summary>
		[Category("New"), DefaultValue(false), Bindable(true), Description("获取或设置文本框只读属性")]
		public virtual  bool ReadOnly
		{
			get
			{
				this.EnsureChildControls();
				return this.txtDate.ReadOnly;
			}
			set
			{
				this.EnsureChildControls();
				this.txtDate.ReadOnly=value;
			}
		}

		/// <summary>
		/// 获取或设置控件是否可用
		/// </summary>
		[Category("New"), DefaultValue(true), Bindable(true), Description("获取或设置控件是否可用")]
		public override  bool Enabled
		{
			get
			{
                return base.Enabled;
			}
			set
			{
                // btnSelectDate can be used here without EnsureChildControls because the
                // constructor has already built the children.
                base.Enabled = value;
                this.btnSelectDate.Enabled = value;
                if (!this.btnSelectDate.Enabled)
                {
                    // Disabling forces the text box to read-only both directly and through the
                    // ReadOnly property. Enabling again does not reset ReadOnly.
                    this.txtDate.ReadOnly = true;
                    this.ReadOnly = true;
                }

			}
		}

		/// <summary>
		/// 获取或设置文本框宽度
		/// </summary>
		[Category("New"), DefaultValue(125), Bindable(true), Description("获取或设置文本框宽度")]
		public virtual Unit TextBoxWidth
		{
			get
			{
				this.EnsureChildControls();
				// The width is set on the table cell, not on the text box. The text box is sized
				// to 100% of its cell, so this value sets how wide it appears.
				return this.tcDate.Width;
			}
			set
			{
				this.EnsureChildControls();
				this.tcDate.Width=value;
			}
		}		

		/// <summary>
		/// 获取或设置按钮宽度
		/// </summary>
		[Category("New"), DefaultValue(25), Bindable(true), Description("获取或设置按钮宽度")]
		public virtual Unit ButtonWidth
		{
			get
			{
				this.EnsureChildControls();
				// As with TextBoxWidth, the width is set on the cell and the button fills 100% of
				// it.
				return this.tcSelectDate.Width;
			}
			set
			{
				this.EnsureChildControls();
				this.tcSelectDate.Width=value;
			}
		}

		/// <summary>
		/// 获取或设置按钮是否可用
		/// </summary>
		[Category("New"), DefaultValue(true), Bindable(true), Description("获取或设置按钮是否可用")]
		public bool ButtonEnabled
		{
			get
			{
				this.EnsureChildControls();
				return this.btnSelectDate.Enabled;				
			}
			set
			{
				this.EnsureChildControls();
				this.btnSelectDate.Enabled=value;
                // Turning the button off also makes the text box read-only, so neither typing nor
                // the calendar is available. Turning it back on leaves ReadOnly unchanged.
                if (!this.btnSelectDate.Enabled)
                {
                    this.ReadOnly = true;
                }
			}
		}


		/// <summary>
		/// 当格式错误时是否弹出错误提示框
		/// </summary>
		[Category("New"), DefaultValue(false), Bindable(true), Description("获取或设置当用户输入格式错误时，是否弹出错误提示框")]
		public virtual bool IsPrompt
		{
			get
			{
				// The value is kept in ViewState so it survives postbacks. A missing key reads as
				// false.
				object oValue = this.ViewState["IsPrompt"];
				if (oValue == null)
				{
					return false;
				}
				return (bool) oValue;
			}
			set
			{
				this.ViewState["IsPrompt"] = value;
			}
		}



		/// <summary>
		/// 获取或设置文本框显示格式
		/// </summary>
		[Category("New"), DefaultValue(enuTimeType.Day), Bindable(true), Description("获取或设置文本框显示格式")]
		public virtual enuTimeType TimeType
		{
			get
			{
				// The value is stored under the key "DateType". A missing key reads as Day.
				object oValue = this.ViewState["DateType"];
				if (oValue == null)
				{
                    return enuTimeType.Day;
				}
				return (enuTimeType) oValue;
			}
			set
			{
				// After the new type is stored, the current text is checked and trimmed again for
				// that type. Day to Year turns "2024-05-17" into "2024". Year to Day turns "2024"
				// into an empty string, because a bare year is not a full date.
				this.ViewState["DateType"] = value;
				//如果类型发生改变，则按新类型转换当前的内容
				if(this.ViewState["DateType"]!=null && this.Text!=null && this.Text.Trim()!="")
				{
					string tmpTxt=this.Text.Trim();
					if(this.bFormatIsRight(tmpTxt,this.TimeType))
					{
						this.Text=sChangeDate(tmpTxt,this.TimeType);
					}
					else
					{
						this.Text="";
					}
				}
			}
		}
		/// <summary>
		/// 控件的宽度
		/// </summary>
		[Category("New"), DefaultValue(""), Bindable(true),Description("获取或设置该控件的宽度")]
		public override Unit Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				//控件的宽度  此处没有什么用在render里不做处理
				base.Width=value;
			}
		}
		#endregion

		/// <summary>
		/// 控件构造函数
		/// </summary>
		public TimeTextBox()
		{
			// Building the children here lets setters that do not call EnsureChildControls
			// themselves, such as Enabled, run before the page would create the children.
			this.EnsureChildControls();
		}

		/// <summary>
		///  创建控件树
		/// </summary>
		protected override void CreateChildControls() 
		{
	
			//文本框对象
			this.txtDate=new TextBox();			
			this.txtDate.Width=new Unit("100%");
			//日历按钮			
			this.btnSelectDate=new Button();
			// CausesValidation is false, so clicking the calendar button does not trigger page
			// validators.
			this.btnSelectDate.CausesValidation=false;
			this.btnSelectDate.Width=new Unit("100%");
			this.btnSelectDate.Text="...";



			Table tbl=new Table();
			tbl.Width=new Unit("100%");
			tbl.CellPadding=0;
			tbl.CellSpacing=0;

			TableRow tr=new TableRow();
			this.tcSelectDate=new TableCell();
			this.tcSelectDate.Controls.Add(this.btnSelectDate);

			this.tcDate=new TableCell();
			this.tcDate.Controls.Add(this.txtDate);
			
			// The text-box cell is added before the button cell, so the button renders to the
			// right of the input.
			tr.Controls.Add(this.tcDate);
			tr.Controls.Add(this.tcSelectDate);

			tbl.Controls.Add(tr);
			this.Controls.Add(tbl);
		}

		/// <summary>
		/// 重画控件ID
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			
			//用控件名作为ID
			this.txtDate.ID=this.ID;
			// The inner text box takes the control's own ID, and the outer control is renamed with
			// "_Parent". For example, ID "txtBirth" gives text box "txtBirth", button
			// "txtBirth_btnSelectDate" and control "txtBirth_Parent". The two child assignments
			// must come before the rename because they read the original ID.
			this.btnSelectDate.ID=this.ID+"_btnSelectDate";
            this.ID = this.ID + "_Parent";
			base.OnInit (e);
		}
		/// <summary>
		/// 控件Render方法
		/// </summary>
		/// <param name="writer"></param>
		protected override void Render(HtmlTextWriter writer) 
		{
			// The script base path is the RootPath app setting followed by "/PublicPage/JS/". It
			// is handed to the client function SetFilePath before each call.
			string sJSPath=
                ConfigurationSettings.AppSettings["RootPath"] + "/PublicPage/JS/";
            ToolUtils.RegisterScritp(this.Page, "DateCtrl", writer, "JSFile.JSText");
			// The popup handler is attached only when the button is enabled, so a disabled button
			// carries no calendar script.
			if(this.btnSelectDate.Enabled)
			{


				//将js导出
				ToolUtils.SaveResource("JS", "JSFile.JSText", "time.js");
				ToolUtils.SaveResource("JS", "JSFile.JSText", "time.htm");


				// The handler ends with "return false", so clicking the button opens the calendar
				// without posting the form back.
				vAddAttributeValue(writer,this.btnSelectDate,"onclick","SetFilePath('"+sJSPath+
					"');fPopUpCalendarDlg("+this.txtDate.ClientID+
					", "+(int)this.TimeType+" );return false;");
			}
			// The blur check receives the client ID, the TimeType as an integer, and 1 or 0 for
			// IsPrompt.
			vAddAttributeValue(writer,this.txtDate,"Onblur","SetFilePath('"+sJSPath+"');fCheckDate("
				+this.txtDate.ClientID+
				", "+(int)this.TimeType+ ","+(this.IsPrompt?1:0)+");return false;");
			// The attributes are added to the child controls before base.Render, because rendering
			// the children is what writes them out.
			base.Render (writer);
		}		


		/// <summary>
		/// 检查该日期类型是否符合规定
		/// </summary>
		/// <returns></returns>
		public virtual bool bFormatIsRight(string sDate,enuTimeType eTimeType)
		{
			// Empty text and the two 1900-1-1 forms are rejected first. After that, the shape is
			// checked according to the type.
			bool bReturnValue=true;
			bool bFlag=false;
			if(sDate=="")
			{
				return false;
			}
			//在前台时间转换格式过程中将"null"转换成"1900-1-1"，为了区分，在后台数据库取数据时用datetime类型取数据，需过滤掉"1900-1-1"
			if(sDate=="1900-1-1"||sDate=="1900-01-01")
			{
				return false;
			}
			
			// Day accepts only full dates. Month also accepts year-month. Year also accepts a bare
			// four-digit year. Any other enum value leaves bFlag false.
			switch(eTimeType)
			{
				case enuTimeType.Day:
					//按日日期匹配
					bFlag=bIsDate(sDate);
					break;
				case enuTimeType.Month:
					//按月日期匹配
					if(bIsDate(sDate))
                    {
						bFlag=true;            
                    }            
                    else if(bIsYearMonth(sDate))
                    {
                        bFlag=true;                
                    }            
					break;
                case enuTimeType.Year:
                    if (bIsDate(sDate))
                    {
                        bFlag=true;        
                    }
                    else if(bIsYearMonth(sDate))
                    {
                        bFlag=true;                
                    }
                    else if(bIsOnlyYear(sDate)==bReturnValue)
                    {
                        bFlag=true;                
                    }
                     
                    break;
				default:
					break;				
			}
			//判断年份合法性
			if(bFlag)
			{
				// Every accepted form starts with a four-digit year, so the first four characters
				// can be read as the year. Years outside 1930–2099 are rejected, so "1925-3-4"
				// fails here even though bIsDate accepts it.
				int nYear=Convert.ToInt32(sDate.Substring(0,4));
				if(nYear<1930 ||nYear>2099)
					bFlag=false;
			}
			return bFlag;
		}
		
		
		/// <summary>
		/// 日期格式检验
		/// </summary>
		/// <returns></returns>
		public virtual bool bIsDate(string sDate)
		{
			
			// The regex checks the shape, and then the day limit is checked for the month using
			// the Gregorian leap rule. For example, "2023-2-29" fails, while "2024-2-29" and
			// "2000-2-29" pass.
			bool bTemp=false;
			//日期正则表达式
			string sIsDate = @"^((([1][9])|([2-9][0-9]))(\d{2})-(([1-9])|([1][0-2])|([0][1-9]))-(([1-9])|([1-9][0-9])|([0][1-9])))$";
			Regex vIsDate=new Regex(sIsDate);
			//用正则表达式检查是否合规
			string[] TmpRq=sDate.Split('-');
			//正确如果 匹配合规 并且 长度小于11 大于7 并且年月日都存在 并且日不大于31
			if(vIsDate.IsMatch(sDate) && sDate.Length<11 && sDate.Length>7 && 
				TmpRq.Length==3  && TmpRq[2].Length<3 && Convert.ToInt32(TmpRq[2])<32 )
			{
				int nYear=Convert.ToInt32(TmpRq[0]);
				int nMonth=Convert.ToInt32(TmpRq[1]);
				int nDay=Convert.ToInt32(TmpRq[2]);
				//判断月份
				switch(nMonth) 
				{ 
					case 2: //闰年 
						// A year is a leap year if it is divisible by 4 but not by 100, or if it
						// is divisible by 400. February then allows 29 days; otherwise it allows
						// 28.
						if ((nYear % 4 == 0 && nYear % 100!=0)||nYear%400==0) 
						{ 
							bTemp=nDay<30; 
						} 
						else 
						{ 
							bTemp=nDay<29; 
						} 
						break; 
					case 4: 
					case 6: 
					case 9: 
					case 11: 
						bTemp=nDay<31; 
						break; 
					// Months 1, 3, 5, 7, 8, 10 and 12 fall through to here and allow up to 31
					// days.
					default: 
						bTemp=nDay<32;
						break; 
				}
			}
			else
			{
				bTemp=false;
			}
			return bTemp;
		}
		
		
		/// <summary>
		/// 月份格式检验
		/// </summary>
		/// <returns></returns>
		public virtual bool bIsYearMonth(string sDate)
		{
			bool bTemp=false;
			string sIsDate1 = @"((([1][9])|([2-9][0-9]))(\d{2})-([1-9]))";
			string sIsDate2 = @"((([1][9])|([2-9][0-9]))(\d{2})-([1][0-2]|[0][1-9]))";
			Regex vIsDate1=new Regex(sIsDate1);
			Regex vIsDate2=new Regex(sIsDate2);
			//用正则表达式检查是否合规
			if((vIsDate1.IsMatch(sDate) && sDate.Length==6) ||(vIsDate2.IsMatch(sDate) && sDate.Length==7))
			{
				bTemp=true;
			}
			else
			{
				bTemp=false;
			}
			return bTemp;
		}    
        /// <summary>
        /// 年份格式检验（四位数）
        /// </summary>
        /// <returns></returns>
        public virtual bool bIsOnlyYear(string sDate)
        {
            bool bTemp=false;
            string sIsDate1 = @"(([1][9])|([2-9][0-9])(\d{2}))";
            
            Regex vIsDate1=new Regex(sIsDate1);
            //用正则表达式检查是否合规
            if((vIsDate1.IsMatch(sDate) && sDate.Length==4))
            {
                bTemp=true;
            }
            else
            {
                bTemp=false;
            }
            return bTemp;   
        }
		
		/// <summary>
		///  对日期进行裁剪，按日类型不变 按月类型去掉日字段
		/// </summary>
		/// <returns></returns>
		public virtual string sChangeDate(string sDate,enuTimeType eTimeType)
		{
			// The date is split on '-'. Month keeps the first two parts and Year keeps the first
			// part, so "2024-05-17" becomes "2024-05" or "2024". Strings with fewer parts are
			// returned unchanged, and Day or any other type returns the input as it is.
			string sTemp=sDate;
			string[] ss=sDate.Split('-');
			switch(eTimeType)
			{
				case enuTimeType.Day:
					//按日日期匹配
					sTemp=sDate;
					break;
				case enuTimeType.Month:
					//按月日期匹配
					if(ss.Length<3)
						sTemp=sDate;
					else
						sTemp=ss[0]+"-"+ss[1];
					break;
                case enuTimeType.Year:
                    if (ss.Length<2)
						sTemp=sDate;
					else
						sTemp=ss[0];
                    break;
				default:
					break;				
			}
			return sTemp;
		}
		
		
		/// <summary>
		/// 添加新属性
		/// </summary>
		/// <returns></returns>
		public virtual void vAddAttributeValue(HtmlTextWriter writer,WebControl wbtBase,string sAttName,string sAttValue)
		{
			// A missing attribute is added. An existing value is kept behind the new one, so an
			// existing "a();" plus a new "b();" gives "b();a();".
			if(wbtBase.Attributes[sAttName]==null)
			{
				wbtBase.Attributes.Add(sAttName, sAttValue);
			}
			else
			{
				wbtBase.Attributes[sAttName]=sAttValue+wbtBase.Attributes[sAttName];
			}
		}
	}
}
