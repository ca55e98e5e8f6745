/* What a row of a UCTreeViewReport does: its tree image opens and closes the branch. */
UCTreeViewReport.prototype.OpenNode = function(objImg)
{
	var objNode = this.Nodes[objImg.parentNode.parentNode.getAttribute("NodeValue")];
	if (objNode == null || objNode.Children.length == 0)
		return;
	objNode.Open = !objNode.Open;
	this.vShow();
};
