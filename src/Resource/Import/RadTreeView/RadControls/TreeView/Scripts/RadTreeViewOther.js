// UCTreeViewRad's client functions for its RadTreeView.
// RadTreeViewSelectNode is the tree's BeforeClientClick: a node's Category holds
// "target|||url" (Navigate) or the name of the function to call with its value (ClickCommand).
// A node with no Category (a parent when IsNavigateParent is false) only opens or closes.
function RadTreeViewSelectNode(node)
{
	var sCategory = node.Category;
	if (sCategory == "")
	{
		node.Toggle();
		node.TreeView.CancelAction = true;
		return;
	}
	var nIndex = sCategory.indexOf("|||");
	if (nIndex > -1)
	{
		var sTarget = sCategory.substring(0, nIndex);
		var sUrl = sCategory.substring(nIndex + 3);
		if (sTarget == "")
			window.location.href = sUrl;
		else
			window.open(sUrl, sTarget);
	}
	else if (window[sCategory](node.Value) == false)
		node.TreeView.CancelAction = true;
}

// Selects the node of the given value when the page loads and acts as a click on it would.
function RadTreeViewSelectDefault(tree, value)
{
	var node = tree.FindNodeByValue(value);
	if (node == null)
		return;
	tree.Select(node);
	if (node.Category != "")
		RadTreeViewSelectNode(node);
}
