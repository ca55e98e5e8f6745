// A click on a column's text: the column's NodeOperation with its NavigateUrl, Target and
// parameter fields (ParaNavigate) or CommandName; where the column has none, or its OpPosition is
// LevelRelationNode, those of the node's level (LevelNodeAttribute).
UCTreeView.prototype.NodeClick = function(oRow, oElement)
{
    var sName = oElement.getAttribute('column');
    var oColumn = this.oColumn[sName];
    var oNode = this.oNode[oRow.getAttribute('value')];
    var oLevel = this.oLayer[oNode.xml.getAttribute('UCLayer')];
    var sPosition = oColumn.getAttribute('OpPosition') || '';
    var sUrl = oColumn.getAttribute('NavigateUrl') || '';
    var sTarget = oColumn.getAttribute('Target') || '';
    var sCommand = oColumn.getAttribute('CommandName') || '';
    if (oLevel && (sPosition == 'LevelRelationNode' || (sUrl == '' && sCommand == '')))
    {
        sUrl = oLevel.getAttribute('NavigateUrl');
        sTarget = oLevel.getAttribute('Target');
        sCommand = oLevel.getAttribute('CommandName');
    }
    var aField = (oColumn.getAttribute('ParaNavigate') || '').split(',');
    var aParam = [];
    for (var i = 0; i < aField.length; i++)
    {
        if (aField[i] != '')
        {
            aParam.push(aField[i] + '=' + encodeURIComponent(this.sGetField(oNode, this.oGetLayerNode(oNode.value, parseInt(oRow.getAttribute('layer'), 10)), aField[i])));
        }
    }
    this.RunOperation(oRow, oColumn.getAttribute('NodeOperation'), sPosition, sUrl, sTarget, sCommand, aParam.join('&'));
};

// A button column: selects the node and runs the column's command.
function UCTreeView_Command(oButton)
{
    oGetUCTree(oButton).Select(oGetUCTreeRow(oButton));
    window.eval(oButton.getAttribute('command'));
}

// A drop-down choice: the relation drop-downs of the row that hang on this column take its choices,
// then the column's ChangeCommandName runs.
function UCTreeView_Change(oSelect)
{
    var oTree = oGetUCTree(oSelect);
    var aSelect = oGetUCTreeRow(oSelect).querySelectorAll('select');
    for (var i = 0; i < aSelect.length; i++)
    {
        if (oTree.oColumn[aSelect[i].getAttribute('column')].getAttribute('ParentColumn') == oSelect.getAttribute('column'))
        {
            var aOption = oTree.aGetOptions(aSelect[i].getAttribute('column'), oSelect.value);
            aSelect[i].options.length = 0;
            for (var j = 0; j < aOption.length; j++)
            {
                aSelect[i].add(new Option(aOption[j].text, aOption[j].value));
            }
        }
    }
    oTree.Select(oGetUCTreeRow(oSelect));
    if (oSelect.getAttribute('command') != '')
    {
        window.eval(oSelect.getAttribute('command'));
    }
}
