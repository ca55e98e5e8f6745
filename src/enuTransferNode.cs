namespace WebCtrl
{
	/// <summary>
	/// 子节点调用方式枚举
	/// </summary>
	public enum enuTransferNode
	{
		// XML子节点调用方式、SQL子节点调用方式
		XmlNode = 0, // XML子节点调用方式
		/// <summary>
		/// UCTreeViewRad always reports DatabaseNode.
		/// </summary>
		DatabaseNode=1
	}
}
