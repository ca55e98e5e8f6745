/*
 * Stores two paths, one to an XML data file and one to its stylesheet, both empty until set; this
 * class neither reads the files nor checks that the paths exist or are well formed.
 */
using System.ComponentModel;
using System.Security.Permissions;

namespace WebCtrl.Xml
{
	/// <summary>
	/// Xml 显示控件的基类。
	/// </summary>
	public class XmlBase
	{
		private string sXmlStylePath = "";
		private string sXmlFilePath = "";
		
		/// <summary>
		/// 获取或设置用于Xml数据样式表路径。 
		/// </summary>
		[ 
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("Xml文件样式表路径。")
		] 
		public string XmlStylePath 
		{ 
			get 
			{ 
				return this.sXmlStylePath; 
			} 
			set 
			{ 
				this.sXmlStylePath = value; 
			} 
		} 
		/// <summary>
		/// 获取或设置用于Xml数据文件路径。 
		/// </summary>
		[ 
		Category("Data"),
		DefaultValue(""),
		Bindable(true), 
		Description("Xml文件路径。")
		] 
		public string XmlFilePath 
		{ 
			get 
			{ 
				return this.sXmlFilePath; 
			} 
			set 
			{ 
				this.sXmlFilePath = value; 
			} 
		} 
	}
}
