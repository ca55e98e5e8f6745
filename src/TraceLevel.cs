namespace WebCtrl
{
	/// <summary>
	/// ITraceDebug.nWriteLog 的调试级别：级别不低于 DebugLevel 的信息才写入日志。
	/// </summary>
	public sealed class TraceLevel
	{
		public const int Info = 1;
		public const int Error = 3;

		private TraceLevel()
		{
		}
	}
}
