/*
 * Reads resources embedded in the executing assembly by name prefix, as raw bytes, or as text. The
 * text overload also shrinks script content. A level read from the JSDeleteLevel app setting, or 8
 * when absent, decides which passes run, and each pass works on the output of the one before. The
 * levels are cumulative thresholds, so level 5 runs the block-comment, DDL-block and blank-line
 * passes but none of the later ones, and levels 2 and 3 add nothing over level 1. Replacing two
 * spaces with one is a single pass, so four spaces become two.
 */
using System;
using System.Configuration;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;

namespace WebCtrl.Resources
{
	/// <summary>
	/// 嵌入资源的读取
	/// </summary>
	public class ManagerResource
	{
		/// <summary>
		/// The setting is read again on every access, so each comparison below rereads it. A
		/// non-numeric value makes int.Parse throw FormatException.
		/// </summary>
		private static int DeleteLevel
		{
			get
			{
                string sValue=ConfigurationSettings.AppSettings["JSDeleteLevel"];
                if (sValue!=null)
                    return  int.Parse(sValue);
                else
                    return 8;
			}
		}
		#region 方法定义

		/// <summary>
		/// 取得以指定名称开头的资源名称
		/// </summary>
		/// <param name="resourceName">资源名称</param>
		/// <returns>可用资源名字的数组</returns>
		public static string[] GetResourceName(string resourceName)
		{
            ArrayList arrResourceName = new ArrayList();
            Assembly asm = Assembly.GetExecutingAssembly();
            string[] sourceNames = asm.GetManifestResourceNames();
            // Keeps every manifest resource name that starts with the prefix, and returns an empty
            // array when none match.
            for (int icout = 0 ;icout< sourceNames.Length;icout++)
            {
                if(sourceNames[icout].StartsWith(resourceName))
                arrResourceName.Add(sourceNames[icout]);
            }

            string[] sourceNames2 =new string[arrResourceName.Count];
            for (int icout = 0 ;icout< sourceNames2.Length;icout++)
            sourceNames2[icout] = arrResourceName[icout].ToString();
            return sourceNames2;
		}

		/// <summary>
		/// 根据ResourceID获取内容
		/// </summary>
		/// <param name="resourceID">资源的唯一标志ID</param>
		/// <returns>资源文件内容</returns>
		public static byte[] GetResourceContent(string resourceID)
		{
			// 取得javascript文件
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceID);
			// The buffer is sized from stream.Length and filled by a single Read call. When no
			// resource has that ID the stream is null, and stream.Length then throws.
			byte[] buffer = new byte[stream.Length];
			stream.Read(buffer, 0, buffer.Length);
			stream.Close();

			return buffer;
		}

		/// <summary>
		/// 取得资源文件的内容
		/// </summary>
		/// <param name="resourceID">资源的唯一标志ID</param>
		/// <param name="encode">取得资源的内容的编码方式</param>
		/// <returns>资源的编程信息</returns>
		public static string GetResourceContent(string resourceID,Encoding encode)
		{
            string sResourceContent="";
			// 取得javascript文件
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceID);
			// The whole resource is decoded with the given encoding before any of the passes below
			// run.
			StreamReader reader = new StreamReader(stream,encode);
			sResourceContent = reader.ReadToEnd();
			reader.Close();

            int CheckVal=0;
            int index=0;
            int index2=0;
            //注释模式/*      */
            if (DeleteLevel>=1)
            {
                index = sResourceContent.IndexOf("/*",0);
                if (index!=-1)
                    index2 = sResourceContent.IndexOf("*/",index);
                if ((index==-1)||(index2==-1))
                    CheckVal =-1;
                while(CheckVal!=-1)
                {
                    sResourceContent=sResourceContent.Remove(index,index2+2-index);
                    index = sResourceContent.IndexOf("/*",index);
                    if (index!=-1)
                        index2 = sResourceContent.IndexOf("*/",index);
                    if ((index==-1)||(index2==-1))
                        CheckVal =-1;
                }
            }
            //注释模式/DDL/  
            CheckVal=0;
            index=0;
            index2=0;
            if (DeleteLevel>=4)
            {
                // Removes everything from each //StartDDL through the end of the following
                // //EndDDL. The 8 in the length is the length of "//EndDDL", and an open marker
                // with no close is left in place.
                index = sResourceContent.IndexOf("//StartDDL",0);
                if (index!=-1)
                    index2 = sResourceContent.IndexOf("//EndDDL",index);
                if ((index==-1)||(index2==-1))
                    CheckVal =-1;
                while(CheckVal!=-1)
                {
                    sResourceContent=sResourceContent.Remove(index,index2+8-index);
                    index = sResourceContent.IndexOf("//StartDDL",index);
                    if (index!=-1)
                        index2 = sResourceContent.IndexOf("//EndDDL",index);
                    if ((index==-1)||(index2==-1))
                        CheckVal =-1;
                }
            }
            
            //去掉空行
            CheckVal=0;
            index=0;
            index2=0;
            if (DeleteLevel>=5)
            {
                // Walks line by line from index. A line that holds only spaces, tabs and carriage
                // returns is removed together with its newline while index stays put; otherwise
                // index moves past the newline. The walk stops when no newline follows index or
                // when the character at index is itself a newline, and text after the last newline
                // is never examined.
                index2 = sResourceContent.IndexOf("\n",index);
                if ((index2==index)||(index2==-1))
                    CheckVal =-1;
                while(CheckVal!=-1)
                {
                    string sTemp = sResourceContent.Substring(index,index2-index);
                    	sTemp= sTemp.Replace(" ","");
                    	sTemp= sTemp.Replace("\n","");
                    	sTemp= sTemp.Replace("\r","");
                    	sTemp= sTemp.Replace("\t","");
                    if (sTemp.Length==0)
                        sResourceContent=sResourceContent.Remove(index,index2+1-index);
                    else
                        index = index2+1 ;
                    index2 = sResourceContent.IndexOf("\n",index);
                    if ((index2==index)||(index2==-1))
                        CheckVal =-1;
                }
            }
            
            //替换一个制表符
            if (DeleteLevel>=6)
            	sResourceContent= sResourceContent.Replace("\t","");
            	
            // 替换两个空格的地方替换为一个空格
            if (DeleteLevel>=7)
				sResourceContent = sResourceContent.Replace("  "," ");
				
			// 替换回行的符号
            if (DeleteLevel>=8)
				sResourceContent= sResourceContent.Replace("\r","");
				
			// 去掉客户端调试信息
			CheckVal=0;
            index=0;
            index2=0;
            if (DeleteLevel>=9)
            {
                // Drops whole lines that mention UCTreeView_DebugInfo or WebCtrl_DebugInfo, but
                // keeps such a line when it also contains "function". It uses the same index and
                // stop rules as the blank-line pass.
                index2 = sResourceContent.IndexOf("\n",index);
                if ((index2==index)||(index2==-1))
                    CheckVal =-1;
                while(CheckVal!=-1)
                {
                    string sTemp = sResourceContent.Substring(index,index2-index);
                    	if(sTemp.IndexOf("UCTreeView_DebugInfo")>-1||sTemp.IndexOf("WebCtrl_DebugInfo")>-1)
                    	{
                    	    	if(sTemp.IndexOf("function") ==-1)
                        		sResourceContent=sResourceContent.Remove(index,index2+1-index);
                   		else
                   			index = index2+1 ;
                    	}
                    	else
                        index = index2+1 ;
                        
                    index2 = sResourceContent.IndexOf("\n",index);
                    if ((index2==index)||(index2==-1))
                        CheckVal =-1;
                }
            }

			// At the default level 8, block comments, DDL blocks, blank lines, tabs, doubled
			// spaces and carriage returns are stripped, and debug lines remain.
			return sResourceContent;
		}

 
		#endregion
	}
}
