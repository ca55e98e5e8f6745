/*
 * Writes leveled, timestamped log lines to daily files as an ITraceDebug. Every overload ends in
 * the four-argument string nWriteLog, which drops messages below the configured level, chooses the
 * folder (the configured path, or a year-month subfolder of the current directory), appends one
 * line to a file named after the date, and returns 0, -1 or -2. The other overloads reshape their
 * input first: arrays write one line per element, and the Type-based overloads use AnalyzeType to
 * list a type's public fields and then print each object's field values by reflection. The setters
 * change the level and the path, and the change applies from the next write.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Configuration;

namespace WebCtrl
{
	/// <summary>
	/// UCTraceDebug 的摘要说明。
	/// </summary>
	public class UCTraceDebug:ITraceDebug
	{
		// 设置显示调试信息的级别。
		// 只有大于等于该级别的信息被显示。
		private int		nMyDebugLevel = 0;	
		/// <summary>
		/// Empty selects the current-directory fallback; any other value is used as the folder
		/// itself, with no year-month subfolder added.
		/// </summary>
		private string	sLogCurPath = "";		

        /// <summary>
		/// 构造函数。
		/// </summary>
		public UCTraceDebug( int nDebugLevel, string sLogCurPath )
		{
			// Stores both values as given; a negative level turns logging off entirely in
			// nWriteLog.
			nMyDebugLevel = nDebugLevel;
			this.sLogCurPath = sLogCurPath;
 		}
        /// <summary>
		/// 构造函数。
		/// </summary>
		public UCTraceDebug()
		{
			// Level 0 lets every message whose level is 0 or higher through.
			nMyDebugLevel = 0;	
			// Reads LogFilePath from appSettings; if the key is absent the path is set to "",
			// which selects the fallback folder.
			sLogCurPath = ConfigurationSettings.AppSettings["LogFilePath"] ?? "";
		}

		// 接口实现函数：
		public int nGetDebugLevel()
		{
			return nMyDebugLevel;
		}

		public void vSetDebugLevel( int nDebugLevel )
		{
			nMyDebugLevel = nDebugLevel;
		}

		public void vSetLogPath( string sLogPath )
		{
			sLogCurPath = sLogPath;
		}

		/// <summary>
		/// Returns 0 when the line is written or when logging is off, -1 when the level filters it
		/// out, and -2 when any step inside the try throws, including a null module or function
		/// name.
		/// </summary>
		public int nWriteLog( int nDebugLevel, string sModuleName, string sFunctionName, string sDebugInfo )
		{
			//当前调试信息的输出级别
            if (nMyDebugLevel < 0)
                return 0;
			// Messages at exactly the configured level pass: with level 2 set, a level-1 message
			// returns -1 and a level-2 message is written.
			if ( nDebugLevel < nMyDebugLevel )
			{
				return -1;
			}

			try
			{
				//定义按日志文件名

				//得到当前日期
				DateTime	oCurTime;
				oCurTime	 = System.DateTime.Now;
				int			nCurYear;
				int			nCurMonth;
				int			nCurDate;
				nCurYear	= oCurTime.Year;
				nCurMonth	= oCurTime.Month;
				nCurDate	= oCurTime.Day;

				string sCurDir, sCurFileName, sCurFullPath;
				string sCurYear, sCurMonth, sCurDay;
				sCurYear	= nCurYear.ToString("0000");
				sCurMonth	= nCurMonth.ToString("00");
				sCurDay		= nCurDate.ToString("00");

                // With an empty path the folder is the current directory plus a yyyyMM subfolder,
                // so each month gets its own folder.
                if (sLogCurPath == "")
                {
                    sCurDir = Directory.GetCurrentDirectory();
                    sCurDir = sCurDir + "\\" + sCurYear + sCurMonth;
                }
                else
                {
                    sCurDir = sLogCurPath;
                }

				// CreateDirectory also creates missing parent folders, so a nested configured path
				// works on its first use.
				if ( !Directory.Exists( sCurDir ) )
				{
					Directory.CreateDirectory( sCurDir );
				}

				// The file name follows yyyyMMdd.log, so there is one file per day inside the
				// chosen folder.
				sCurFileName = sCurYear + sCurMonth + sCurDay;
				sCurFullPath = sCurDir + "\\" +sCurFileName+".log";


				// The true argument opens in append mode and creates the file if needed, so
				// earlier lines from the same day are kept.
				StreamWriter		sw = new StreamWriter( sCurFullPath, true );
					
				// 构造文本串
				string	sBuf;
				sBuf = "[" + oCurTime.Hour.ToString("00") + ":" + 
					oCurTime.Minute.ToString("00") + ":" + 
					oCurTime.Second.ToString("00") + "]  ";
            
				//添加模块信息。
				string	sBuildStr = "";
				// Both names give "(Module:Function)", one name gives just that name in
				// parentheses, neither gives nothing; for example at 09:05:03, "Db", "Open" and
				// "ok" produce "[09:05:03]  (Db:Open)ok".
				if( sModuleName.Length > 0 || sFunctionName.Length > 0 )
				{
					sBuildStr += "(";
				}
				if( sModuleName.Length > 0 )
				{
					sBuildStr += sModuleName;
				}
				if( sModuleName.Length > 0 && sFunctionName.Length > 0 )
				{
					sBuildStr += ":";
				}
				if( sFunctionName.Length > 0 )
				{
					sBuildStr += sFunctionName;
				} 
				if( sModuleName.Length > 0 || sFunctionName.Length > 0 )
				{
					sBuildStr += ")";
				}
            
				sBuf = sBuf + sBuildStr + sDebugInfo;

				sw.WriteLine( sBuf );
			
				sw.Close();
			}
			catch( Exception )
			{
				return -2;
			}
	
			return 0;

		}

		/// <summary>
		/// Each element is written as its own line through the string overload, so each one is
		/// level-checked and timestamped separately; their return codes are ignored and 0 is
		/// returned.
		/// </summary>
		public int nWriteLog( int nDebugLevel, string sModuleName, string sFunctionName, string[] sDebugInfo )
		{
			int i;
			int nLen = sDebugInfo.Length;
			for( i = 0; i < nLen; i++ )
			{
				nWriteLog( nDebugLevel, sModuleName, sFunctionName, sDebugInfo[i] );
			}

			return 0;
		}

		public int nWriteLog( int nDebugLevel, string sModuleName, string sFunctionName, char[] sDebugInfo )
		{
			// StringBuilder.Append(char[]) copies the characters, turning the array into a string
			// for the main overload.
			StringBuilder  sBuild = new StringBuilder();
			sBuild.Append( sDebugInfo );
			string sBuildStr = sBuild.ToString();

			return nWriteLog( nDebugLevel, sModuleName, sFunctionName, sBuildStr );
		}
	
        /// <summary>
        /// Passing "" for the function name leaves only the module in parentheses; the two-argument
        /// overload below drops the prefix entirely.
        /// </summary>
        public int nWriteLog(int nDebugLevel, string sModuleName, string sDebugInfo)
        {
            return nWriteLog(nDebugLevel, sModuleName, "", sDebugInfo);
        }

		public int nWriteLog( int nDebugLevel, string sDebugInfo )
		{
			return nWriteLog( nDebugLevel, "", "", sDebugInfo );
		}

		/// <summary>
		/// Builds one line from the named fields of rDebugInfo; for example fields A and B holding
		/// 1 and "x" give "A= 1  B= x  ". It returns 0 whatever the write returns.
		/// </summary>
		private int nWriteLog( int nDebugLevel, string sModuleName, string sFunctionName, 
			object rDebugInfo, string[] sFieldNames )
		{
			int nLength = sFieldNames.Length;
			int i;
			string	sDebugString;
			sDebugString = "";

			for ( i = 0; i < nLength; i++ )
			{
				string sValue; 
				try
				{
					// GetField finds only public fields; a missing field, a null value or a null
					// object throws here, and the exception message is logged in place of the
					// value so the remaining fields still print.
					sValue = rDebugInfo.GetType().GetField( sFieldNames[i] ).GetValue( rDebugInfo ).ToString();

				}
				catch( Exception e )
				{
					sValue = e.Message;
				}
				
				sDebugString = sDebugString + sFieldNames[i] + "= " + sValue + "  ";
			}	

			nWriteLog( nDebugLevel, sModuleName, sFunctionName, sDebugString );
			return 0;
		}

        public int nWriteLog(int nDebugLevel, string sModuleName, string sFunctionName,
            object rDebugInfo, System.Type rClass)
        {
            // The level check comes before AnalyzeType so that filtered messages skip the
            // reflection work.
            if (nDebugLevel < nMyDebugLevel)
            {
                return -1;
            }

            string[] rFieldNames = AnalyzeType(rClass);			
			return nWriteLog( nDebugLevel, sModuleName, sFunctionName, rDebugInfo ,rFieldNames );
        }

		public int nWriteLog( int nDebugLevel, string sModuleName, string sFunctionName,
			object[] rDebugInfo , System.Type rClass )
		{
			if ( nDebugLevel < nMyDebugLevel )
			{
				return -1;
			}

			string[] rFieldNames = AnalyzeType( rClass );

			int n, c;
			// A null array logs "object is null" once and writes nothing else.
			if( rDebugInfo == null )
			{
				c = 0;
				nWriteLog( nDebugLevel, sModuleName, sFunctionName, "object is null" );
			}
			else
			{
				c = rDebugInfo.Length;
			}

			// An exception while writing stops the remaining objects without being reported, and 0
			// is still returned.
			try
			{
				for( n = 0; n < c; n++ )
				{
					nWriteLog( nDebugLevel, sModuleName, sFunctionName, rDebugInfo[n],rFieldNames );
				}		
			}
			catch( Exception )
			{
			}

			return 0;
		}

		/// <summary>
		/// Returns the names of fields that GetFields() reports (public instance and static) whose
		/// type is public and not an array, sorted in ascending order.
		/// </summary>
		public string[] AnalyzeType( System.Type t )
		{
			// step 1 get public defined fields.
			FieldInfo[] fields = t.GetFields();
			int nLength = 0;
			int nBasicOutputs = 0;
			foreach ( FieldInfo  field in fields )
			{
				// Type.IsPublic is false for nested types, so fields typed with a nested class are
				// left out, as are array fields.
				if ( field.FieldType.IsPublic && ( field.FieldType.IsArray ) == false )
				{
					nLength ++;
				}
			}

			// The counting pass sizes the array exactly; this second pass fills it using the same
			// test.
			string[] sFieldNames = new string[nLength];
			foreach ( FieldInfo  field in fields )
			{
				if ( field.FieldType.IsPublic && ( field.FieldType.IsArray ) == false )
				{
					sFieldNames[nBasicOutputs++] = field.Name;
				}
			}
			//所有符合要求的字段进行按字母升序排列。

			nBasicOutputs = 0;
			int nLoop;
			string sCompareResult;
			// Exchange sort: each position is compared with every later one and swapped when
			// larger, so ["b","c","a"] becomes ["a","c","b"] after the first position and
			// ["a","b","c"] after the second; String.Compare makes the order culture-sensitive.
			for ( nBasicOutputs = 0; nBasicOutputs < sFieldNames.Length; nBasicOutputs++ )
			{
				for ( nLoop = nBasicOutputs + 1; nLoop < sFieldNames.Length; nLoop++ )
				{
					if ( String.Compare( sFieldNames[nBasicOutputs], sFieldNames[nLoop] ) > 0 )
					{
						sCompareResult = sFieldNames[nBasicOutputs];
						sFieldNames[nBasicOutputs] = sFieldNames[nLoop];
						sFieldNames[nLoop] = sCompareResult;
					}
				}
			}

			return sFieldNames;
		}
	}

}
