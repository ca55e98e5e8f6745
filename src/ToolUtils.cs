/*
 * Static helpers for two jobs: checking time and date strings with regular expressions, and
 * copying resources embedded in the assembly to folders under the RootLocalPath app setting. The
 * script-registration methods write a script file only when it is not already on disk. They then
 * emit a script tag pointing at it under the RootPath virtual root, and register that tag on the
 * page so the same name is emitted once per page. Scripts pass through
 * ManagerResource.GetResourceContent, so they are stripped at the configured level and saved as
 * GB2312, while images, XML and CSS are copied byte for byte.
 */
using System;
using System.Configuration;
using System.Data.OleDb;
using System.IO;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using WebCtrl.Resources;

namespace WebCtrl
{
	/// <summary>
	/// ToolUtils类包含了一些实用的工具方法。
	///            -Main：        ok
	/// </summary>
	public class ToolUtils
	{
        #region 常量定义
        /// <summary>
        /// Accepts hours 00 to 23, minutes 00 to 59 and optional seconds, so "23:59" and "08:05:30"
        /// match while "24:00" and "8:05" do not.
        /// </summary>
        private const string REGEXTIME = @"^((20|21|22|23|[0-1]\d)\:[0-5][0-9])(\:[0-5][0-9])?$";
        /// <summary>
        /// Checks only the yyyy-MM-dd shape, and IsDate then checks the ranges of the captured
        /// year, month and day.
        /// </summary>
        private const string REGEXDATE = @"^(\d{4})-(\d{2})-(\d{2})$";
        #endregion

        #region "静态实用方法"
        //時間格式檢查
        public static bool IsTime(string text)
        {
            Regex reg = new Regex(REGEXTIME);
            return reg.IsMatch(text);
        }
        //檢查日期格式
        public static bool  IsDate(string text)
        {
            Regex reg = new Regex(REGEXDATE);
            Match m = reg.Match(text);
            if (!m.Success)
                return false;
            // Year 0000 is rejected, and every other four-digit year passes.
            int year = Convert.ToInt32(m.Groups[1].Value);
            if (year < 1) return false;
            int month = Convert.ToInt32(m.Groups[2].Value);
            if (month < 1 || month > 12) return false;
            int day = Convert.ToInt32(m.Groups[3].Value);
            if (day < 1) return false;
            if (month == 2)
            {
                // Gregorian leap years: 2000-02-29 is a date, 1900-02-29 is not.
                if ((year % 4 == 0 && year % 100 != 0) || year % 400 == 0)
                    return day < 30;
                else
                    return day < 29;
            }
            else
                switch (month)
                {
                    // Thirty-day months accept days 1 to 30 and the rest accept 1 to 31, so
                    // "2023-04-31" fails and "2023-05-31" passes.
                    case 4: case 6: case 9: case 11:
                        return day < 31;
                    default:
                        return day < 32;
                }
        }
      
		/// <summary>
		/// 从Web页面注册JavaScript文件
		/// </summary>
		/// <param name="Page">网页</param>
		/// <param name="scriptname">脚本文件名称</param>
		/// <param name="output">输出流</param>
		public static void RegisterScritp(Page Page,string scriptname,HtmlTextWriter output)
		{
			// RootPath must be set: when it is missing, sVirtualPath is null and Equals throws
			// NullReferenceException.
			string sCommand="";
			if (!Page.IsClientScriptBlockRegistered(scriptname))
			{
				// 取得虚拟目录
				string sVirtualPath = ConfigurationSettings.AppSettings["RootPath"];
                // A root of "/" becomes empty so the src starts with "/PublicPage" rather than
                // "//PublicPage". The time query string added below changes on each request, so
                // the URL the browser sees differs every time.
                if (sVirtualPath.Equals("/"))
                    sVirtualPath = "";
				
				// 保存文件到服务器
                sCommand="<script language=\"javascript\" src=\"" + sVirtualPath + "/PublicPage/js/" + scriptname + ".js?time=" +System.DateTime.Now.ToString()+ "\">";
				sCommand+="</script>";

				string sFilesPath = ConfigurationSettings.AppSettings["RootLocalPath"];
				// The file is written only when it does not exist yet, so a changed embedded
				// script reaches disk only after the old file is deleted.
				if(!File.Exists(sFilesPath +"\\PublicPage\\JS\\" + scriptname + ".js"))
				{
					if(!Directory.Exists(sFilesPath +"\\PublicPage\\JS"))
						Directory.CreateDirectory(sFilesPath +"\\PublicPage\\JS");
				
					// 写入文件
					Encoding encode = Encoding.GetEncoding("Gb2312");
					StreamWriter sw = new StreamWriter(sFilesPath + "\\PublicPage\\JS\\" + scriptname + ".js",false, encode);
					// Content comes from the embedded resource WebCtrl.Resource.JS.<scriptname>.js
					// after stripping, and WriteLine adds a trailing line break.
					sw.WriteLine(ManagerResource.GetResourceContent("WebCtrl.Resource.JS." + scriptname + ".js" , encode));
					sw.Flush();
					sw.Close();	
				}

				// The tag is written to output directly and also registered under scriptname. The
				// registration is what makes IsClientScriptBlockRegistered return true on later
				// calls for this page.
				output.Write(sCommand); 
				Page.RegisterClientScriptBlock(scriptname ,sCommand);
			}
		}
        /// <summary>
        /// 从Web页面注册JavaScript文件
        /// </summary>
        /// <param name="Page">网页</param>
        /// <param name="scriptname">脚本文件名称</param>
        /// <param name="output">输出流</param>
        public static void RegisterScritp(Page Page,string scriptname,HtmlTextWriter output,string sResourceName)
        {
            // Follows the same steps as the overload above, except that the resource is looked up
            // as WebCtrl.Resource.<sResourceName>.<scriptname>.js. The file still goes to the
            // PublicPage\JS folder.
            string sCommand="";
            if (!Page.IsClientScriptBlockRegistered(scriptname))
            {
                // 取得虚拟目录
                string sVirtualPath = ConfigurationSettings.AppSettings["RootPath"];
                if (sVirtualPath.Equals("/"))
                    sVirtualPath = "";
				
                // 保存文件到服务器
                sCommand="<script language=\"javascript\" src=\"" + sVirtualPath + "/PublicPage/js/" + scriptname + ".js?time=" +System.DateTime.Now.ToString()+ "\">";
                sCommand+="</script>";

                string sFilesPath = ConfigurationSettings.AppSettings["RootLocalPath"];
                if(!File.Exists(sFilesPath +"\\PublicPage\\JS\\" + scriptname + ".js"))
                {
                    if(!Directory.Exists(sFilesPath +"\\PublicPage\\JS"))
                        Directory.CreateDirectory(sFilesPath +"\\PublicPage\\JS");
				
                    // 写入文件
                    Encoding encode = Encoding.GetEncoding("Gb2312");
                    StreamWriter sw = new StreamWriter(sFilesPath + "\\PublicPage\\JS\\" + scriptname + ".js",false, encode);
                    sw.WriteLine(ManagerResource.GetResourceContent("WebCtrl.Resource." + sResourceName + "." + scriptname + ".js" , encode));
                    sw.Flush();
                    sw.Close();	
                }

                output.Write(sCommand); 
                Page.RegisterClientScriptBlock(scriptname ,sCommand);
            }
        }

        public static void SaveResource(string sResourceType,string sResourceName,string sFileFullName)
        {
            // For sResourceName "Images" and file "plus.gif", the full name is
            // "WebCtrl.Resource.Images.plus.gif", and the file is saved as "plus.gif".
            string sResourceFullName = "WebCtrl.Resource." + sResourceName + "." + sFileFullName;
            SaveResourceByFullName(sResourceType,sResourceFullName,sFileFullName);
        }
        public static void SaveResourceByFullName(string sResourceType,string sResourceFullName,string sFileFullName)
        {
            string sFilesPath = ConfigurationSettings.AppSettings["RootLocalPath"];

            string sPathValue="";
            // Maps the type to a folder under RootLocalPath. An unrecognised type leaves the
            // folder empty, and the second switch then writes nothing.
            switch(sResourceType)
            {
                case "JS":
                    sPathValue ="\\PublicPage\\JS\\";
					break;
                case "Image":
                    sPathValue ="\\Images\\WebCtrl\\";
					break;
                case "XmlFile":
                    sPathValue ="\\PublicPage\\XmlFile\\";
					break;
                case "Css":
                    sPathValue ="\\PublicPage\\Css\\";
					break;
            }

            // 判断是否存在文件
            if(!File.Exists(sFilesPath + sPathValue + sFileFullName))
            {
                if(!Directory.Exists(sFilesPath + sPathValue))
                    Directory.CreateDirectory(sFilesPath + sPathValue);
            

                switch(sResourceType)
                {
                    // Scripts are decoded and stripped as text, then saved as GB2312.
                    case "JS":
                        Encoding encode = Encoding.GetEncoding("Gb2312");
                        StreamWriter sw = new StreamWriter(sFilesPath + sPathValue + sFileFullName,false, encode);
                        sw.WriteLine(ManagerResource.GetResourceContent(sResourceFullName , encode));
                        sw.Flush();
                        sw.Close();	
						break;
                    case "Image":
                    case "XmlFile":
                    case "Css":
                        // Other types are copied as raw bytes. FileMode.Create would truncate an
                        // existing file, but this branch runs only when the file is absent.
                        FileStream stream = new FileStream(sFilesPath + sPathValue + sFileFullName,FileMode.Create);
                        byte[] buffer =ManagerResource.GetResourceContent(sResourceFullName);
                        stream.Write(buffer,0, buffer.Length);
                        stream.Flush();
                        stream.Close();
						break;
                }
            }
        }

        public static void SaveAllResource(string sControlType,string sResourceType)
        {
            // Builds a resource-name prefix from the type and the control. ("Image", "AspxGrid")
            // gives "WebCtrl.Resource.Images.DataGrid.", and ("JS", "Tree") gives
            // "WebCtrl.Resource.JSFile.JSTree." because no dot follows JS. A Css type adds nothing
            // for the type.
            string sFullName = "WebCtrl.Resource.";
            switch(sResourceType)
            {
                case "Image":
                    sFullName +="Images.";
					break;
                case "JS":
                    sFullName +="JSFile.JS";
					break;
                case "XmlFile":
                    sFullName +="XmlFile.";
					break;
            }


            switch(sControlType)
            {
                case "AspxGrid":
                    sFullName +="DataGrid.";
					break;
                default:
                    sFullName = sFullName + sControlType +".";
					break;
            }

            string[] names = ManagerResource.GetResourceName(sFullName);
            for(int icout =0 ; icout < names.Length;icout++)
            {
                // The file name is whatever follows the prefix, so
                // "WebCtrl.Resource.Images.DataGrid.plus.gif" is saved as "plus.gif".
                string sFileFullName = names[icout].Substring(sFullName.Length);
                SaveResourceByFullName(sResourceType,names[icout],sFileFullName);
            }
        }
    
        #endregion

	}
}
