// The settings all nodes of a UCTreeView share: the TreeNode of _Common.xml.
UCTreeView.prototype.oGetCommon = function()
{
    var oXml = oLoadXmlFile(this.sXmlDirectory + '_Common.xml?time=' + new Date().getTime());
    if (!oXml)
    {
        oXml = document.implementation.createDocument('', 'TreeNode', null);
    }
    return oXml.getElementsByTagName('TreeNode')[0];
};
