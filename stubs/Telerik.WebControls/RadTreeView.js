// Client side of the RadTreeView stand-in: the tree object named after its ClientID, its nodes
// read from the rendered lists, opening and closing, selection, and the hidden inputs that carry
// the selected and the open nodes back to the server.
function RadTreeView(id, uniqueID, beforeClientClick)
{
	this.ID = id;
	this.UniqueID = uniqueID;
	this.BeforeClientClick = beforeClientClick;
	this.CancelAction = false;
	this.SelectedNode = null;
	this.AllNodes = [];
	this.Nodes = this.LoadNodes(document.getElementById(id).getElementsByTagName("ul")[0], null);
}

RadTreeView.prototype.LoadNodes = function (ul, parent)
{
	var nodes = [];
	for (var li = ul.firstElementChild; li != null; li = li.nextElementSibling)
	{
		var node = new RadTreeNode(this, parent, li);
		this.AllNodes.push(node);
		if (node.TextElement.className == "rtIn rtSelected")
			this.SelectedNode = node;
		nodes.push(node);
		node.Nodes = li.lastElementChild.tagName == "UL" ? this.LoadNodes(li.lastElementChild, node) : [];
	}
	return nodes;
};

RadTreeView.prototype.FindNodeByValue = function (value)
{
	for (var i = 0; i < this.AllNodes.length; i++)
		if (this.AllNodes[i].Value == value)
			return this.AllNodes[i];
	return null;
};

// A click first goes to the BeforeClientClick function, which may set CancelAction.
RadTreeView.prototype.Click = function (node)
{
	this.CancelAction = false;
	if (this.BeforeClientClick != "")
		window[this.BeforeClientClick](node);
	if (!this.CancelAction)
		this.Select(node);
};

RadTreeView.prototype.Select = function (node)
{
	if (this.SelectedNode != null)
		this.SelectedNode.TextElement.className = "rtIn";
	node.TextElement.className = "rtIn rtSelected";
	this.SelectedNode = node;
	this.SaveState();
};

RadTreeView.prototype.SaveState = function ()
{
	var expanded = [];
	for (var i = 0; i < this.AllNodes.length; i++)
		if (this.AllNodes[i].Expanded)
			expanded.push(encodeURIComponent(this.AllNodes[i].Value));
	document.getElementById(this.ID + "_Selected").value = this.SelectedNode == null ? "" : this.SelectedNode.Value;
	document.getElementById(this.ID + "_Expanded").value = expanded.join(",");
};

function RadTreeNode(tree, parent, li)
{
	var node = this;
	this.TreeView = tree;
	this.Parent = parent;
	this.Element = li;
	this.Value = li.getAttribute("data-value");
	this.Category = li.getAttribute("data-category");
	this.ExpandMode = li.getAttribute("data-mode");
	this.ToggleElement = li.children[0];
	this.TextElement = li.children[1];
	this.Expanded = this.ToggleElement.className == "rtMinus";
	this.ToggleElement.onclick = function () { node.Toggle(); };
	this.TextElement.onclick = function () { tree.Click(node); };
}

RadTreeNode.prototype.Toggle = function ()
{
	if (this.ToggleElement.className == "rtLeaf")
		return;
	if (this.Expanded)
		this.Collapse();
	else
		this.Expand();
};

// A ServerSide node is filled on the server: it posts back its value, which raises NodeExpand.
RadTreeNode.prototype.Expand = function ()
{
	this.Expanded = true;
	this.TreeView.SaveState();
	if (this.ExpandMode == "ServerSide")
		__doPostBack(this.TreeView.UniqueID, this.Value);
	else
		this.Show();
};

RadTreeNode.prototype.Collapse = function ()
{
	this.Expanded = false;
	this.TreeView.SaveState();
	this.Show();
};

RadTreeNode.prototype.Show = function ()
{
	this.ToggleElement.className = this.Expanded ? "rtMinus" : "rtPlus";
	if (this.Nodes.length > 0)
		this.Element.lastElementChild.style.display = this.Expanded ? "" : "none";
};
