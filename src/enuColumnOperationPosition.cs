namespace WebCtrl
{
	/// <summary>
	/// 栏位操作位置
	/// </summary>
	public enum enuColumnOperationPosition
	{
		//	全部节点-终节点-配对节点
		AllNode = 0,
		/// <summary>
		/// Explicit values; reordering would change stored settings.
		/// </summary>
		EndNode=1,
		LevelRelationNode=2
	}
}
