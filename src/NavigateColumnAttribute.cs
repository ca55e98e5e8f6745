/*
 * Settings for a navigation column: adds to ColumnAttribute the tree position the navigation
 * applies to, the target page and target name, and the field names passed along with the
 * navigation. Properties are plain field wrappers with no checks.
 */
using System.ComponentModel;

namespace WebCtrl
{
	/// <summary>
	///  DataCol.cs 的参数。
	/// </summary>
	public class NavigateColumnAttribute:ColumnAttribute
	{
		/// <summary>
		/// AllNode unless a caller sets ColumnOperationPosition.
		/// </summary>
		private enuColumnOperationPosition enuColOpPosition = enuColumnOperationPosition.AllNode;
		private string sNavigateUrl = "";
		/// <summary>
		/// Starts as "_blank", the same starting value as LevelRelationAttribute.Target.
		/// </summary>
		private string sTarget = "_blank";
		/// <summary>
		/// Null until set rather than empty; the array reference is stored and returned as is, so
		/// callers must check for null before reading its length or elements.
		/// </summary>
		private string[] sParamField = null;
		/// <summary>
		/// 获取或设置导航位置。 
		/// </summary>
		[
		Category("Data"),
		DefaultValue("AllNode"),
		Bindable(true),
		Description("导航位置。")
		]
		public enuColumnOperationPosition ColumnOperationPosition
		{
			get
			{
				  return this.enuColOpPosition;
			}
			set
			{
				this.enuColOpPosition=value;
			}
		}	
		/// <summary>
		/// 获取或设置导航页面。 
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Bindable(true),
		Description("导航页面。")
		]
		public string NavigateUrl
		{
			get
			{
				  return this.sNavigateUrl;
			}
			set
			{
				this.sNavigateUrl=value;
			}
		}	
		/// <summary>
		/// 获取或设置导航页面ID。 
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Bindable(true),
		Description("导航页面ID。")
		]
		public string Target
		{
			get
			{
				  return this.sTarget;
			}
			set
			{
				this.sTarget=value;
			}
		}	
		/// <summary>
		/// 获取或设置导航传递的参数字段。 
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Bindable(true),
		Description("导航传递的参数字段。")
		]
		public string[] ParamField
		{
			get
			{
				  return this.sParamField;
			}
			set
			{
				this.sParamField=value;
			}
		}	

	}
}
