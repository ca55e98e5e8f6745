// A click on a node's text: NodeOperation with NavigateUrl and the node's ParaNavigate, Target,
// CommandName; OpPosition EndNode leaves parents to open and close.
UCTreeView.prototype.NodeClick = function(oRow, oElement)
{
    var oCommon = this.oCommon;
    var oNode = this.oNode[oRow.getAttribute('value')];
    this.RunOperation(oRow, oCommon.getAttribute('NodeOperation'), oCommon.getAttribute('OpPosition'), oCommon.getAttribute('NavigateUrl') || '', oCommon.getAttribute('Target') || '', oCommon.getAttribute('CommandName') || '', oNode.xml.getAttribute('ParaNavigate') || '');
};
