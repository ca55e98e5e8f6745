// The columns' values of a node: _Layer1.xml holds the top nodes, _Layer2.xml their children,
// _Layer3.xml the next ones, the last file all deeper nodes. Read when first needed.
UCTreeView.prototype.oGetLayerNode = function(sValue, nLayer)
{
    for (var n = Math.min(nLayer + 1, 4); n <= 4; n++)
    {
        if (this.aLayerFile[n] === undefined)
        {
            this.aLayerFile[n] = {};
            var oXml = oLoadXmlFile(this.sXmlDirectory + '_Layer' + n + '.xml?time=' + new Date().getTime());
            var aNode = oXml ? oXml.getElementsByTagName('TreeNode') : [];
            for (var i = 0; i < aNode.length; i++)
            {
                this.aLayerFile[n][aNode[i].getAttribute(this.sValueField)] = aNode[i];
            }
        }
        if (this.aLayerFile[n][sValue])
        {
            return this.aLayerFile[n][sValue];
        }
    }
    return null;
};

// A field of a node: its value, its parent, a column's value or an attribute of _Main.xml.
UCTreeView.prototype.sGetField = function(oNode, oData, sName)
{
    if (sName == this.sValueField)
    {
        return oNode.value;
    }
    var oField = oData ? oData.getElementsByTagName(sName)[0] : null;
    if (oField)
    {
        return oField.getAttribute('TextFieldValue');
    }
    return oNode.xml.getAttribute(sName) || '';
};

// The choices of a drop-down column from <ClientID><user>DDL_<column>.xml; for a relation
// drop-down only those whose ParentColumn field holds sParentValue.
UCTreeView.prototype.aGetOptions = function(sColumn, sParentValue)
{
    if (!this.oOptions[sColumn])
    {
        var oXml = oLoadXmlFile(this.sXmlDirectory + 'DDL_' + sColumn + '.xml?time=' + new Date().getTime());
        this.oOptions[sColumn] = oXml ? oXml.getElementsByTagName('DataRow') : [];
    }
    var sParentColumn = this.oColumn[sColumn].getAttribute('ParentColumn') || '';
    var aOption = [];
    for (var i = 0; i < this.oOptions[sColumn].length; i++)
    {
        var oRow = this.oOptions[sColumn][i];
        var oParent = sParentColumn == '' ? null : oRow.getElementsByTagName(sParentColumn)[0];
        if (sParentColumn == '' || (oParent && oParent.textContent == sParentValue))
        {
            aOption.push({ value: oRow.getElementsByTagName('DataValueField')[0].textContent, text: oRow.getElementsByTagName('DataTextField')[0].textContent });
        }
    }
    return aOption;
};
