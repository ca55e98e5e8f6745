/*
 * Collects client-side validation rules, each made of a control ID, label, expression, rule number
 * and message, and writes them into the page as a script array passed to addValidatorEntityAll.
 * Rules can come from ValidatorEntityString, which SetValidatorEntity parses into the
 * ValidatorEntitys collection, from an XML file through sGetValidatorEntityString, or from the
 * collection itself, which is saved in view state only in Collection mode. On load, every control
 * named in the comma-separated WakenValidation, wherever it sits in the page tree, gets an onclick
 * that calls ValidatorCheckSubmit with UseValidationFunction. Render then emits the array under
 * the name ClientID + "_Validator".
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.IO;

namespace WebCtrl.UI.Validator
{
	/// <summary>
	///提交前验证控件
	/// </summary>
	public class SubmitValidator: WebControl,INamingContainer
	{
		#region 属性
		/// <summary>
		/// validatorEntityCollection wraps validatorEntitys. Both are created together, lazily, by
		/// the ValidatorEntitys getter.
		/// </summary>
		private ValidatorEntityCollection validatorEntityCollection;
		private ValidatorEntityArray validatorEntitys;

		/// <summary>
		/// 使用的验证对象类型。
		/// </summary>
		[DefaultValue(ValidatorUseType.String),Description("使用的验证对象类型。")]
		public ValidatorUseType ValidatorUseType
		{
			get
			{
				object obj=ViewState["ValidatorUseType"];
				if(obj==null)
				{
					return ValidatorUseType.String;
				}				
				return (ValidatorUseType)obj;
			}
			set
			{
				ViewState["ValidatorUseType"]=value;
			}
		}

		/// <summary>
		/// 验证对象集合。
		/// </summary>
		[Description("验证对象集合。")]
		public ValidatorEntityCollection ValidatorEntitys
		{			
			get
			{
				if(validatorEntityCollection==null)
				{
					if(validatorEntityCollection==null)
					{
						validatorEntitys=new ValidatorEntityArray();
					}
					validatorEntityCollection=new ValidatorEntityCollection(this,validatorEntitys);
					// The constructor starts view-state tracking, so a collection created later
					// must start tracking too, or its changes would not be saved.
					if(IsTrackingViewState)
						((IStateManager)validatorEntityCollection).TrackViewState();
				}
				return validatorEntityCollection;
			}
		}

		/// <summary>
		/// 验证对象字符串。
		/// </summary>
		[DefaultValue(""),Description("验证对象字符串。")]
		public string ValidatorEntityString
		{
			get
			{				
				// The getter serializes the current collection. It does not return the string
				// stored in ViewState.
				return sGetValidatorEntity();
			}
			set
			{	
				// A null value leaves the stored string unchanged. The string is stored in every
				// mode, but it is parsed into the collection only in String mode and only when it
				// is not empty.
				if(value!=null)
				{
					ViewState["ValidatorEntityString"]=value;
				}
				if(ValidatorUseType==ValidatorUseType.String)
				{
					if(value!=null && value!="")
					{
						SetValidatorEntity(value);
					}
				}
			}
		}


		/// <summary>
		/// 激发验证的控件
		/// </summary>
		[DefaultValue(null),Description("激发验证的控件,以逗号分割")]
		public string WakenValidation
		{
			get
			{
				object obj=ViewState["WakenValidation"];
				if(obj==null)
				{
					return null;
				}				
				return (string)obj;
			}
			set
			{
				// A null value is ignored, so once set, the list can only be replaced, not cleared
				// back to null.
				if(value!=null)
				{
					ViewState["WakenValidation"]=value;
				}
			}
		}

		/// <summary>
		/// 用户验证函数
		/// </summary>
		[DefaultValue(null),Description("用户验证函数名称。返回值为空时表示成功；返回值不为空时表示不满足用户条件。")]
		public string UseValidationFunction
		{
			get
			{
				object obj=ViewState["UseValidationFunction"];
				if(obj==null)
				{
					return "";
				}				
				return (string)obj;
			}
			set
			{
				if(value!=null)
				{
					ViewState["UseValidationFunction"]=value;
				}
			}
		}

		#endregion
		/// <summary>
		///提交前验证构造函数
		/// </summary>

		public SubmitValidator()
		{
			// Tracking starts at construction, so values assigned from markup are marked dirty and
			// saved with view state.
			TrackViewState();
		}

		/// <summary>
		/// 取得验证对象字符串。
		/// </summary>
		/// <returns></returns>
		internal string sGetValidatorEntity()
		{			
			string sLegalString="";
			for (int i = 0; i < ValidatorEntitys.Count; i++)
			{
				ValidatorEntity valTemp=ValidatorEntitys[i];
				// The format is "[[id;label;expr;enum;msg]|[...]]", the same one SetValidatorEntity
				// reads. An empty list gives "[]".
				sLegalString=sLegalString+"|["+valTemp.ControlID+";"+valTemp.LabelName+";"+valTemp.ValidationExpression+";"+((int)valTemp.ValidatorEnum).ToString()+";"+valTemp.ErrorMessage+"]";
			} 
			if(sLegalString.StartsWith("|"))
			{
				sLegalString=sLegalString.Substring(1);
			}
			sLegalString="["+sLegalString+"]";
			return sLegalString;
		}

		/// <summary>
		/// 取得输出验证对象字符串。
		/// </summary>
		/// <returns></returns>
		internal string sGetOutValidatorEntity()
		{
			string sLegalString="";
			// When the collection is empty, it is first refilled from the stored
			// ValidatorEntityString. This covers modes in which the collection is not restored
			// from view state.
			if(ValidatorEntitys==null || ValidatorEntitys.Count==0)
			{
				if(ViewState["ValidatorEntityString"]!=null)
				{
					SetValidatorEntity((string)ViewState["ValidatorEntityString"]);
				}
			}
			for (int i = 0; i < ValidatorEntitys.Count; i++)
			{
				ValidatorEntity valTemp=ValidatorEntitys[i];
				// This builds a JavaScript array of five-element arrays, for example
				// [['txtName','Name','',1,'Required']]. Label, expression and message go through
				// sEscapeScript, while ControlID and the rule number are inserted as they are.
				sLegalString=sLegalString+",['"+valTemp.ControlID+"','"+sEscapeScript(valTemp.LabelName)+"','"+sEscapeScript(valTemp.ValidationExpression)+"',"+((int)valTemp.ValidatorEnum).ToString()+",'"+sEscapeScript(valTemp.ErrorMessage)+"']";
			} 
			if(sLegalString.StartsWith(","))
			{
				sLegalString=sLegalString.Substring(1);
			}
			sLegalString="["+sLegalString+"]";
			return sLegalString;
		}

		/// <summary>
		/// 根据验证对象字符串设置验证对象集合。
		/// </summary>
		/// <param name="sValidatorEntityString"></param>
		internal void SetValidatorEntity(string sValidatorEntityString)
		{
			//如果首位是[]去掉
			sValidatorEntityString=sGetLegalString(sValidatorEntityString);
			// The whole string must be wrapped in [ ], or sGetLegalString throws. Each piece
			// between '|' is unwrapped again and split on ';'.
			string[] sValidatorEntitys=sValidatorEntityString.Split('|');
			// Parsing replaces the existing rules rather than adding to them.
			ValidatorEntitys.Clear();
			for (int i = 0; i < sValidatorEntitys.Length; i++)
			{
				
				string sValidatorEntityTemp=sValidatorEntitys[i];
				//如果是空,不识别
				if(sValidatorEntityTemp!="")
				{
					//去掉首尾的[]
					sValidatorEntityTemp=sGetLegalString(sValidatorEntityTemp);
					string[] sValidatorEntity=sValidatorEntityTemp.Split(';');
					ValidatorEntity valTemp=new ValidatorEntity();					
					valTemp.ControlID=(sValidatorEntity.Length>0?sValidatorEntity[0]:"");
					valTemp.LabelName=(sValidatorEntity.Length>1?sValidatorEntity[1]:"");
					valTemp.ValidationExpression=(sValidatorEntity.Length>2?sValidatorEntity[2]:"");
					// Missing trailing fields default to "", and a missing rule number defaults to
					// Customer. A rule number that is not an integer throws HttpException. For
					// example, "[[txtAge;Age;\d+;2;Bad]]" gives one rule for txtAge with
					// ValidatorEnum 2.
					if(sValidatorEntity.Length>3)
					{	
						//转换enum
						try
						{
							valTemp.ValidatorEnum=(ValidatorEnum)int.Parse(sValidatorEntity[3]);
						}
						catch
						{	                            
							throw new HttpException(string.Format("验证的字符串{0}的ValidatorEnum{1}不合格']'。",sValidatorEntityTemp,sValidatorEntity[3]));
						}
					}
					else
					{
						valTemp.ValidatorEnum=ValidatorEnum.Customer;
					}
					valTemp.ErrorMessage=(sValidatorEntity.Length>4?sValidatorEntity[4]:"");
					ValidatorEntitys.Add(valTemp);
				}
			}
		}
		
		
		/// <summary>
		/// 取得合法的字符串。
		/// </summary>
		/// <param name="sLegal">开始必须是“[”，结束必须是“]”，否则将抛出异常。</param>
		/// <returns>去掉首尾“[”“]”后的字符串。</returns>
		internal string sGetLegalString(string sLegal)
		{
			// The string is trimmed first, so spaces around the brackets are allowed. A lone "["
			// passes both checks and is returned unchanged.
			sLegal=sLegal.Trim();
			if(!sLegal.StartsWith("["))
			{
				throw new HttpException(string.Format("验证的字符串{0}开始位置不是'['。",sLegal));
			}
			if(!sLegal.EndsWith("]"))
			{
				throw new HttpException(string.Format("验证的字符串{0}结束位置不是']'。",sLegal));
			}
			// "[]" has no inner part and gives an empty string.
			if(sLegal.Length>=2)
			{			
				sLegal=sLegal.Substring(1,sLegal.Length-2);								
			}
			return sLegal;
		}

		internal string sGetWakenValidationString()
		{
			// Turns "btnSave,btnOk" into "['btnSave','btnOk']". A null WakenValidation is first
			// stored as "" and gives "['']".
			string sWakenValidationString="";
			if(WakenValidation==null)
			{
				WakenValidation="";
			}
			sWakenValidationString=WakenValidation;
			sWakenValidationString=sWakenValidationString.Replace(",","','");
			sWakenValidationString="'"+sWakenValidationString+"'";
			sWakenValidationString="["+sWakenValidationString+"]";
			return sWakenValidationString;
		}

		private static string sEscapeScript(string s)
		{
			// Backslashes are doubled before quotes are escaped. In the other order, the backslash
			// added for each quote would be doubled as well. null gives "".
			return s==null?"":s.Replace("\\","\\\\").Replace("'","\\'");
		}

		internal string[] sGetWakenValidation()
		{
			// Returns null when WakenValidation was never set. The IDs are split on ',' without
			// trimming.
			string[] sWakenValidations=null;
			if(WakenValidation!=null)
			{
				sWakenValidations=WakenValidation.Split(',');
			}
			return sWakenValidations;
		}


		

		

		protected override void TrackViewState()
		{
			base.TrackViewState();
			// A collection that does not exist yet is not touched here. The ValidatorEntitys
			// getter starts its tracking when it is created.
			if (validatorEntityCollection != null)
			{
				((IStateManager)validatorEntityCollection).TrackViewState();
			}
		}

		// In Collection mode the collection's state is kept beside the control's own; the other
		// modes rebuild the collection from their string.
		protected override object SaveViewState()
		{
			object entitysState = validatorEntityCollection == null || ValidatorUseType != ValidatorUseType.Collection ? null : ((IStateManager)validatorEntityCollection).SaveViewState();
			return new Pair(base.SaveViewState(), entitysState);
		}

		protected override void LoadViewState(object savedState)
		{
			// Pair.First holds the control's own state and Second holds the collection's state or
			// null. Second is applied through ValidatorEntitys, which creates the collection if
			// needed.
			Pair state = (Pair)savedState;
			base.LoadViewState(state == null ? null : state.First);
			if (state != null && state.Second != null)
				((IStateManager)ValidatorEntitys).LoadViewState(state.Second);
		}

		/// <summary>
		/// 从xml配置文件取得验证字符串
		/// </summary>
		/// <param name="sXmlFilePath"></param>
		/// <returns></returns>
		public string sGetValidatorEntityString(string sXmlFilePath)
		{
			string sValidatorEntityString="";
			if(!System.IO.File.Exists(sXmlFilePath))
			{
				throw new HttpException("不存在验证文件："+sXmlFilePath);
			}
			string sValidatorEntity="";
			try
			{
				System.Xml.XmlDocument firstDoc=new System.Xml.XmlDocument();
				// Setting XmlResolver to null keeps the loader from fetching external DTDs or
				// entities named in the file.
				firstDoc.XmlResolver=null;
				firstDoc.Load(sXmlFilePath);//读到firstDoc中
				// Only ValidatorDetail elements with a non-empty ControlID and a ValidatorEnum
				// strictly between 0 and 21 are used. If none match, the result is "[]".
				System.Xml.XmlNodeList nodeList=firstDoc.SelectNodes("//ValidatorDetail[ControlID != '' and ValidatorEnum > 0 and ValidatorEnum < 21]");
				for(int i=0;i<nodeList.Count;i++)//遍历结果集
				{
					// A ValidatorDetail without one of the five child elements makes
					// SelectSingleNode return null. The resulting exception is rethrown below as
					// HttpException.
					string sControlID=nodeList[i].SelectSingleNode("ControlID").InnerText;
					string sLabelName=nodeList[i].SelectSingleNode("LabelName").InnerText;
					string sValidationExpression=nodeList[i].SelectSingleNode("ValidationExpression").InnerText;
					string sValidatorEnum=nodeList[i].SelectSingleNode("ValidatorEnum").InnerText;
					string sErrorMessage=nodeList[i].SelectSingleNode("ErrorMessage").InnerText;					
					sValidatorEntity=sValidatorEntity+"|["+sControlID+";"
						+sLabelName+";"
						+sValidationExpression+";"+sValidatorEnum+";"
						+sErrorMessage+"]";
				}
				if(sValidatorEntity.StartsWith("|"))
				{
					sValidatorEntity=sValidatorEntity.Substring(1);
				}
				if(sValidatorEntity.EndsWith("|"))
				{
					sValidatorEntity=sValidatorEntity.Substring(0,sValidatorEntity.Length-1);
				}	
			}
			catch(Exception err)
			{
				throw new HttpException("从验证Xml文件中取得验证字符串出错"+err);
			}
			sValidatorEntityString="["+sValidatorEntity+"]";
			return sValidatorEntityString;
		}

		

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// First, controls in the page's own naming scope are looked up. Then the walk below
			// searches from every control, so IDs inside nested naming containers are found too. A
			// control found both ways simply gets the same onclick again.
			string[] sWakenValidations=sGetWakenValidation();
			for(int i=0;sWakenValidations!=null && i<sWakenValidations.Length;i++)
			{						
				Control conTemp=this.Page.FindControl(sWakenValidations[i]);
				if(conTemp!=null)
				{
					// Only controls that implement IAttributeAccessor get the handler, and
					// SetAttribute replaces any onclick they already had.
					IAttributeAccessor webConTemp=conTemp as IAttributeAccessor;
					if(webConTemp!=null)
						webConTemp.SetAttribute("onclick","ValidatorCheckSubmit('"+UseValidationFunction+"');");
				}
			}
			for(int i=0;this.Page!=null && i<this.Page.Controls.Count;i++)
			{
				if(this.Page.Controls[i]!=null)
				{
					vSetWakenValidation(this.Page.Controls[i]);
				}
			}
		}

		internal void vSetWakenValidation(Control conTemp)
		{
			// Recurses depth-first over the whole subtree. The ID list is split again at each
			// node, and FindControl runs for each ID at every control.
			string[] sWakenValidations=sGetWakenValidation();
			for(int i=0;conTemp!=null && sWakenValidations!=null && i<sWakenValidations.Length;i++)
			{						
				Control conTemp1=conTemp.FindControl(sWakenValidations[i]);
				if(conTemp1!=null)
				{
					IAttributeAccessor webConTemp=conTemp1 as IAttributeAccessor;
					if(webConTemp!=null)
						webConTemp.SetAttribute("onclick","ValidatorCheckSubmit('"+UseValidationFunction+"');");
				}
			}
			
			for(int i=0;conTemp!=null && i<conTemp.Controls.Count;i++)
			{
				if(conTemp.Controls[i]!=null)
				{
					vSetWakenValidation(conTemp.Controls[i]);
				}
			}
		}
		
		

		protected override void Render(HtmlTextWriter writer)
		{
            // base.Render is not called, so the control emits no tag of its own, only the script
            // block. The variable name built from ClientID keeps several validators on one page
            // apart.
            ToolUtils.RegisterScritp(this.Page,"Validator", writer, "JSFile.JSValidator");	
			writer.WriteLine("<script language = javascript type =text/javascript>");
			writer.WriteLine("var "+this.ClientID+"_Validator = "+sGetOutValidatorEntity()+";");
			writer.WriteLine("addValidatorEntityAll("+this.ClientID+"_Validator);");
			writer.WriteLine("</script>");
		}
	}
}
