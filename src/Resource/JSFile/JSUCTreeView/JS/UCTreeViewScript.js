// UCTreeView in the browser: one column of nodes from <ClientID><user>_Common.xml and _Main.xml,
// made into rows by UCTreeView.xsl (UCTreeViewBase in XmlHttp.js does the tree work).
function UCTreeView(sClientID, sUniqueID, sID, sText, oParent, sXmlUrl, sXmlDirectory, sImageDirectory, sValueField, sParentField, nSelectType, sExpandType, sBgColor, sHoverColor, sSelectedColor, sXslPath)
{
    this.InitTree(sClientID, sUniqueID, sXmlDirectory, sImageDirectory, sValueField, sParentField, nSelectType, sExpandType, sHoverColor, sSelectedColor, sXslPath);
    this.oCommon = this.oGetCommon();
    this.sCheckBoxCommandName = this.oCommon.getAttribute('CheckBoxCommandName') || '';
}

UCTreeView.prototype = new UCTreeViewBase();
