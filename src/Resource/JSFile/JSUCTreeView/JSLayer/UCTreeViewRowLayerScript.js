// A node's own parts for UCTreeViewLayerStyle.xsl: its level's colour and image, and a cell for
// each column of ColumnCollection.
UCTreeView.prototype.AddRowData = function(oDoc, oXml, oNode, nLayer)
{
    var oData = this.oGetLayerNode(oNode.value, nLayer);
    var oLevel = this.oLayer[oNode.xml.getAttribute('UCLayer')];
    if (oLevel)
    {
        oXml.setAttribute('BgColor', oLevel.getAttribute('BgColor'));
    }
    oXml.setAttribute('icon', oLevel && oLevel.getAttribute('ShowImageUrl') == 'true' ? oLevel.getAttribute('ImageUrl') : '');
    oXml.setAttribute('expandicon', oLevel ? oLevel.getAttribute('ExpandImageUrl') : '');
    for (var i = 0; i < this.ColumnCollection.length; i++)
    {
        var sName = this.ColumnCollection[i];
        var oColumn = this.oColumn[sName];
        var sText = this.sGetField(oNode, oData, sName);
        if (this.sGetSetting(sName, 'IsDivideOfThousand') == 'true' && /^-?\d+(\.\d+)?$/.test(sText))
        {
            var aPart = sText.split('.');
            aPart[0] = aPart[0].replace(/\B(?=(\d{3})+$)/g, ',');
            sText = aPart.join('.');
        }
        var oCell = oDoc.createElement('Cell');
        oCell.setAttribute('name', sName);
        oCell.setAttribute('text', sText);
        oCell.setAttribute('type', oColumn.getAttribute('ColumnType') || 'TextColumnAttribute');
        oCell.setAttribute('tree', this.sGetSetting(sName, 'ShowTree'));
        oCell.setAttribute('checkbox', this.sGetSetting(sName, 'ShowCheckBox'));
        oCell.setAttribute('edit', this.sGetSetting(sName, 'IsEdit'));
        oCell.setAttribute('visible', this.sGetSetting(sName, 'Visible'));
        oCell.setAttribute('width', oColumn.getAttribute('ColumnWidth') || '');
        oCell.setAttribute('align', oColumn.getAttribute('ColumnAlign') || '');
        oCell.setAttribute('controlWidth', oColumn.getAttribute('ControlWidth') || '');
        oCell.setAttribute('inputName', this.sUniqueID + '_' + sName + '_' + oNode.value);
        oCell.setAttribute('command', oColumn.getAttribute('ChangeCommandName') || oColumn.getAttribute('CommandName') || '');
        if (/DropDownListColumnAttribute|RelationDDLColumnAttribute/.test(oCell.getAttribute('type')))
        {
            var aOption = this.aGetOptions(sName, this.sGetField(oNode, oData, oColumn.getAttribute('ParentColumn') || ''));
            for (var j = 0; j < aOption.length; j++)
            {
                var oOption = oDoc.createElement('Option');
                oOption.setAttribute('value', aOption[j].value);
                oOption.setAttribute('text', aOption[j].text);
                oCell.appendChild(oOption);
            }
        }
        oXml.appendChild(oCell);
    }
};
