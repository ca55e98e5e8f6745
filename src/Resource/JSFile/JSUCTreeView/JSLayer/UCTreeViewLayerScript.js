// UCTreeView of UCTreeViewAdvanced and UCTreeViewControl: a tree of several columns from
// <ClientID><user>_Common.xml (columns, levels), _Main.xml (nodes) and _Layer1.xml... (the
// columns' values), made into rows by UCTreeViewLayerStyle.xsl.
function UCTreeView(sClientID, sUniqueID, sID, sText, oParent, bFlag, sControlType, sXmlUrl, sXmlDirectory, sImageDirectory, sValueField, sParentField, nSelectType, sExpandType, sBgColor, sHoverColor, sSelectedColor, nColumnCount, sTreeColumn, nStartLayer, sXslPath)
{
    this.InitTree(sClientID, sUniqueID, sXmlDirectory, sImageDirectory, sValueField, sParentField, nSelectType, sExpandType, sHoverColor, sSelectedColor, sXslPath);
    this.ColumnCollection = [];
    this.oColumn = {};
    this.oLayer = {};
    this.aLayerFile = [];
    this.oOptions = {};
    var oCommon = oLoadXmlFile(sXmlDirectory + '_Common.xml?time=' + new Date().getTime());
    var aColumn = oCommon ? oCommon.getElementsByTagName('ColumnNode')[0].children : [];
    for (var i = 0; i < aColumn.length; i++)
    {
        this.oColumn[aColumn[i].nodeName] = aColumn[i];
    }
    var aLayer = oCommon ? oCommon.getElementsByTagName('LayerTotal') : [];
    for (var i = 0; i < aLayer.length; i++)
    {
        this.oLayer[aLayer[i].getAttribute('UCLayer')] = aLayer[i];
    }
    var oTree = this;
    window[sClientID + '_ExpandLayer'] = function(nLayer)
    {
        oTree.ExpandLayer(nLayer);
    };
}

UCTreeView.prototype = new UCTreeViewBase();

// A column setting as lower case text ("True" and "true" alike).
UCTreeView.prototype.sGetSetting = function(sColumn, sName)
{
    return (this.oColumn[sColumn].getAttribute(sName) || '').toLowerCase();
};
