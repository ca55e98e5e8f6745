/*
 * Declares a logging contract: a readable and settable debug level, a log path, and seven
 * nWriteLog overloads that take a level and return an int, differing in whether module and
 * function names are passed and in the payload type.
 */
using System;
using System.Web.UI;
namespace WebCtrl
{
	public interface ITraceDebug
	{
		int nGetDebugLevel();
		void vSetDebugLevel(int nDebugLevel);
		void vSetLogPath(string sLogPath);
		int nWriteLog(int nDebugLevel, string sModuleName, string sFunctionName, string sDebugInfo);
		int nWriteLog(int nDebugLevel, string sModuleName, string sFunctionName, string[] sDebugInfo);
		int nWriteLog(int nDebugLevel, string sModuleName, string sFunctionName, char[] sDebugInfo);
		int nWriteLog(int nDebugLevel, string sModuleName, string sFunctionName, object rDebugInfo, Type rClass);
		int nWriteLog(int nDebugLevel, string sModuleName, string sFunctionName, object[] rDebugInfo, Type rClass);
		int nWriteLog(int nDebugLevel, string sModuleName, string sDebugInfo);
		int nWriteLog(int nDebugLevel, string sDebugInfo);
	}
}
