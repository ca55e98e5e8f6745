// XmlHttp: XML files read from the server, XSL applied in the browser, and the debug info
// (ShowJSDebug, SendXmlHttp). The tree views (UCTreeView, UCTreeViewAdvanced,
// UCTreeViewControl) also share here the rows they build from those files: UCTreeViewBase.

// Set by the page when the SendXmlHttp setting is true: each XML request is noted in the debug info.
var bSendXmlHttp = false;
var sWebCtrlInfo = '';
var oXslProcessor = {};

function UCTreeView_DebugInfo(sInfo)
{
    sWebCtrlInfo += sInfo + '\n';
}

// Shows the debug info gathered so far (the ShowJSDebug button).
function OutWriteInfo()
{
    var oInfo = document.getElementById('WebCtrlInfo');
    if (!oInfo)
    {
        oInfo = document.createElement('pre');
        oInfo.id = 'WebCtrlInfo';
        document.body.appendChild(oInfo);
    }
    oInfo.textContent = sWebCtrlInfo;
}

// Reads an XML file at once; null when the server has none.
function oLoadXmlFile(sUrl)
{
    var nStart = new Date().getTime();
    var oHttp = new XMLHttpRequest();
    oHttp.open('GET', sUrl, false);
    oHttp.overrideMimeType('text/xml');
    oHttp.send(null);
    if (bSendXmlHttp) UCTreeView_DebugInfo('GET ' + sUrl + ' ' + oHttp.status + ' ' + (new Date().getTime() - nStart) + 'ms');
    if (oHttp.status != 200 || !oHttp.responseXML || oHttp.responseXML.getElementsByTagName('parsererror').length > 0)
    {
        return null;
    }
    return oHttp.responseXML;
}

// Applies the XSL file at sXslUrl to oXml; gives the HTML fragment.
function oTransformXml(oXml, sXslUrl)
{
    if (!oXslProcessor[sXslUrl])
    {
        oXslProcessor[sXslUrl] = new XSLTProcessor();
        oXslProcessor[sXslUrl].importStylesheet(oLoadXmlFile(sXslUrl));
    }
    return oXslProcessor[sXslUrl].transformToFragment(oXml, document);
}

// The tree objects of the page by ClientID.
var aUCTreeView = {};

function addUCTreeView(oTree)
{
    aUCTreeView[oTree.sClientID] = oTree;
}

function oGetUCTreeRow(oElement)
{
    return oElement.closest('tr[uctv_ClientID]');
}

function oGetUCTree(oElement)
{
    return aUCTreeView[oGetUCTreeRow(oElement).getAttribute('uctv_ClientID')];
}

// UCTreeViewBase: what the tree views share. Each control's UCTreeView takes it as prototype and
// adds AddRowData (a node's own parts for the XSL) and NodeClick.
function UCTreeViewBase()
{
}

// Sets the fields every tree has, and reads _Main.xml: this.oNode (value -> node), this.oChild
// (parent value -> child values, in file order).
UCTreeViewBase.prototype.InitTree = function(sClientID, sUniqueID, sXmlDirectory, sImageDirectory, sValueField, sParentField, nSelectType, sExpandType, sHoverColor, sSelectedColor, sXslPath)
{
    this.sClientID = sClientID;
    this.sUniqueID = sUniqueID;
    this.sXmlDirectory = sXmlDirectory;
    this.sImageDirectory = sImageDirectory;
    this.sValueField = sValueField;
    this.sParentField = sParentField;
    this.nSelectType = nSelectType;
    this.sExpandType = sExpandType;
    this.sHoverColor = sHoverColor;
    this.sSelectedColor = sSelectedColor;
    this.sXslPath = sXslPath;
    this.oNode = {};
    this.oChild = {};
    this.oChecked = {};
    this.oSelectedRow = null;
    this.nExpandLevel = 0;
    var sTopValue = document.getElementById(sClientID + '_htmltabrow').getAttribute('value');
    var oMain = oLoadXmlFile(sXmlDirectory + '_Main.xml?time=' + new Date().getTime());
    if (!oMain)
    {
        return;
    }
    this.nExpandLevel = parseInt(oMain.documentElement.getAttribute('ExpandLevel'), 10) || 0;
    var aNode = oMain.getElementsByTagName('TreeNode');
    for (var i = 0; i < aNode.length; i++)
    {
        var sValue = aNode[i].getAttribute(sValueField);
        var sParent = aNode[i].getAttribute(sParentField);
        if (sParent == '' || sParent == sValue)
        {
            sParent = sTopValue;
        }
        this.oNode[sValue] = { value: sValue, parent: sParent, xml: aNode[i] };
        if (!this.oChild[sParent])
        {
            this.oChild[sParent] = [];
        }
        this.oChild[sParent].push(sValue);
    }
};

// Loads the children of the row sRowId; with bExpand the tree opens down to ExpandLevel.
UCTreeViewBase.prototype.LoadChildNode = function(sRowId, bExpand)
{
    var oRow = document.getElementById(sRowId);
    if (bExpand)
    {
        this.OpenRows(oRow, this.nExpandLevel);
    }
    else
    {
        this.LoadRows(oRow);
    }
    this.ShowRows();
};

// Puts the rows of oRow's children under it once, made by the XSL from the nodes.
UCTreeViewBase.prototype.LoadRows = function(oRow)
{
    if (oRow.getAttribute('loaded') == 'true')
    {
        return;
    }
    oRow.setAttribute('loaded', 'true');
    var aChild = this.oChild[oRow.getAttribute('value')] || [];
    var nLayer = parseInt(oRow.getAttribute('layer'), 10) + 1;
    var sFlag = oRow.getAttribute('NextNodeFlag') || '';
    if (nLayer > 0)
    {
        sFlag += oRow.getAttribute('isLast') == 'true' ? '0' : '1';
    }
    var oDoc = document.implementation.createDocument('', 'TreeTable', null);
    oDoc.documentElement.setAttribute('ClientID', this.sClientID);
    oDoc.documentElement.setAttribute('ImageDirectory', this.sImageDirectory);
    for (var i = 0; i < aChild.length; i++)
    {
        oDoc.documentElement.appendChild(this.oGetRowXml(oDoc, this.oNode[aChild[i]], nLayer, i, aChild.length, sFlag));
    }
    var aNew = oTransformXml(oDoc, this.sXslPath).querySelectorAll('tr[uctv_ClientID]');
    for (var i = aNew.length - 1; i >= 0; i--)
    {
        oRow.parentNode.insertBefore(aNew[i], oRow.nextSibling);
    }
};

// A node for the XSL: its place (layer, lines, image type) and check box state; the control adds
// its own parts in AddRowData.
UCTreeViewBase.prototype.oGetRowXml = function(oDoc, oNode, nLayer, nIndex, nCount, sFlag)
{
    var oXml = oDoc.createElement('Node');
    var nChild = (this.oChild[oNode.value] || []).length;
    var bLast = nIndex == nCount - 1;
    var sImage = 'R';
    if (nLayer > 0 || nCount > 1)
    {
        sImage = bLast ? 'L' : (nLayer == 0 && nIndex == 0 ? 'F' : 'T');
    }
    var sNodeFlag = oNode.xml.getAttribute('NextNodeFlag') || sFlag;
    oXml.setAttribute('id', this.sClientID + '_' + oNode.value);
    oXml.setAttribute('value', oNode.value);
    oXml.setAttribute('ParentValue', oNode.parent);
    oXml.setAttribute('layer', nLayer);
    oXml.setAttribute('number', nChild);
    oXml.setAttribute('imageType', sImage + (nChild > 0 ? 'Plus' : ''));
    oXml.setAttribute('isLast', bLast);
    oXml.setAttribute('NextNodeFlag', sNodeFlag);
    oXml.setAttribute('checked', this.oChecked[oNode.value] == true);
    oXml.setAttribute('locked', oNode.xml.getAttribute('ControlChecked') == '1');
    for (var i = 0; i < sNodeFlag.length; i++)
    {
        var oLine = oDoc.createElement('Line');
        oLine.setAttribute('img', sNodeFlag.charAt(i) == '1' ? 'I' : 'White');
        oXml.appendChild(oLine);
    }
    this.AddRowData(oDoc, oXml, oNode, nLayer);
    return oXml;
};

// Opens oRow's children down to layer nLevel and closes those below it.
UCTreeViewBase.prototype.OpenRows = function(oRow, nLevel)
{
    this.LoadRows(oRow);
    var aRow = this.aGetChildRows(oRow);
    for (var i = 0; i < aRow.length; i++)
    {
        var bOpen = parseInt(aRow[i].getAttribute('layer'), 10) < nLevel && aRow[i].getAttribute('number') != '0';
        if (bOpen || aRow[i].getAttribute('isExpanded') == 'true')
        {
            this.Expand(aRow[i], bOpen);
        }
        if (bOpen || aRow[i].getAttribute('loaded') == 'true')
        {
            this.OpenRows(aRow[i], nLevel);
        }
    }
};

UCTreeViewBase.prototype.aGetChildRows = function(oRow)
{
    var aRow = [];
    var nLayer = parseInt(oRow.getAttribute('layer'), 10);
    for (var oNext = oRow.nextElementSibling; oNext && oNext.getAttribute('uctv_ClientID') == this.sClientID && parseInt(oNext.getAttribute('layer'), 10) > nLayer; oNext = oNext.nextElementSibling)
    {
        if (parseInt(oNext.getAttribute('layer'), 10) == nLayer + 1)
        {
            aRow.push(oNext);
        }
    }
    return aRow;
};

// Marks oRow open or closed and turns its Plus/Minus image and its level image.
UCTreeViewBase.prototype.Expand = function(oRow, bOpen)
{
    if (bOpen)
    {
        this.LoadRows(oRow);
    }
    oRow.setAttribute('isExpanded', bOpen ? 'true' : 'false');
    var sImage = oRow.getAttribute('imageType');
    sImage = bOpen ? sImage.replace('Plus', 'Minus') : sImage.replace('Minus', 'Plus');
    oRow.setAttribute('imageType', sImage);
    oRow.querySelector('.uctv_expand').src = this.sImageDirectory + '/' + sImage + '.gif';
    var oIcon = oRow.querySelector('.uctv_icon');
    if (oIcon && oIcon.getAttribute('expandsrc') != '')
    {
        oIcon.src = oIcon.getAttribute(bOpen ? 'expandsrc' : 'imagesrc');
    }
};

// Shows each row whose ancestors are all open.
UCTreeViewBase.prototype.ShowRows = function()
{
    var aOpen = [true];
    for (var oRow = document.getElementById(this.sClientID + '_htmltabrow').nextElementSibling; oRow && oRow.getAttribute('uctv_ClientID') == this.sClientID; oRow = oRow.nextElementSibling)
    {
        var nLayer = parseInt(oRow.getAttribute('layer'), 10);
        oRow.style.display = aOpen[nLayer] ? '' : 'none';
        aOpen[nLayer + 1] = aOpen[nLayer] && oRow.getAttribute('isExpanded') == 'true';
    }
};

// Reads back the hidden inputs: the checked values and the selected node.
UCTreeViewBase.prototype.LoadValue = function()
{
    var sChecked = document.getElementById(this.sClientID).value;
    var aValue = sChecked == '' ? [] : sChecked.split(',');
    this.oChecked = {};
    for (var i = 0; i < aValue.length; i++)
    {
        this.oChecked[aValue[i]] = true;
    }
    for (var sValue in this.oNode)
    {
        this.SetChecked(sValue, this.oChecked[sValue] == true, true);
    }
    var sSelected = document.getElementById(this.sClientID + '_SelectedValue').value;
    var aParent = [];
    for (var sParent = this.oNode[sSelected] ? this.oNode[sSelected].parent : null; this.oNode[sParent]; sParent = this.oNode[sParent].parent)
    {
        aParent.unshift(sParent);
    }
    for (var i = 0; i < aParent.length; i++)
    {
        this.Expand(document.getElementById(this.sClientID + '_' + aParent[i]), true);
    }
    this.ShowRows();
    var oRow = document.getElementById(this.sClientID + '_' + sSelected);
    if (oRow)
    {
        this.Select(oRow);
    }
};

// Ticks a node by SelectCheckedBoxType: 1 the node, 2 with its children, 3 with its parents,
// 4 with its children, a parent staying ticked while one of its children is.
UCTreeViewBase.prototype.CheckNode = function(sValue, bChecked)
{
    this.SetChecked(sValue, bChecked, false);
    if (this.nSelectType == 2 || this.nSelectType == 4)
    {
        this.CheckChildren(sValue, bChecked);
    }
    for (var sParent = this.oNode[sValue].parent; this.oNode[sParent]; sParent = this.oNode[sParent].parent)
    {
        if (this.nSelectType == 3 && bChecked)
        {
            this.SetChecked(sParent, true, false);
        }
        if (this.nSelectType == 4)
        {
            this.SetChecked(sParent, this.bHasCheckedChild(sParent), false);
        }
    }
    var aValue = [];
    for (var sNode in this.oNode)
    {
        if (this.oChecked[sNode])
        {
            aValue.push(sNode);
        }
    }
    document.getElementById(this.sClientID).value = aValue.join(',');
    var sCommand = this.oNode[sValue].xml.getAttribute('CheckBoxCommandName') || this.sCheckBoxCommandName || '';
    if (sCommand != '')
    {
        window.eval(sCommand);
    }
};

UCTreeViewBase.prototype.CheckChildren = function(sValue, bChecked)
{
    var aChild = this.oChild[sValue] || [];
    for (var i = 0; i < aChild.length; i++)
    {
        this.SetChecked(aChild[i], bChecked, false);
        this.CheckChildren(aChild[i], bChecked);
    }
};

UCTreeViewBase.prototype.bHasCheckedChild = function(sValue)
{
    var aChild = this.oChild[sValue] || [];
    for (var i = 0; i < aChild.length; i++)
    {
        if (this.oChecked[aChild[i]])
        {
            return true;
        }
    }
    return false;
};

// A node with ControlChecked is locked: only bRestore (LoadValue) sets it.
UCTreeViewBase.prototype.SetChecked = function(sValue, bChecked, bRestore)
{
    if (!bRestore && this.oNode[sValue].xml.getAttribute('ControlChecked') == '1')
    {
        return;
    }
    this.oChecked[sValue] = bChecked;
    var oRow = document.getElementById(this.sClientID + '_' + sValue);
    var oBox = oRow ? oRow.querySelector('.uctv_check') : null;
    if (oBox)
    {
        oBox.checked = bChecked;
    }
};

// Marks oRow as the selected node, in the hidden input and by its colour.
UCTreeViewBase.prototype.Select = function(oRow)
{
    if (this.oSelectedRow)
    {
        this.oSelectedRow.style.backgroundColor = this.oSelectedRow.getAttribute('BgColor') || '';
    }
    this.oSelectedRow = oRow;
    oRow.style.backgroundColor = this.sSelectedColor;
    document.getElementById(this.sClientID + '_SelectedValue').value = oRow.getAttribute('value');
};

// A click on a node: navigate (with the parameters) or run the command expression. A parent that
// is not to be handled (EndNode) opens or closes instead.
UCTreeViewBase.prototype.RunOperation = function(oRow, sOperation, sPosition, sUrl, sTarget, sCommand, sParam)
{
    if (sPosition == 'EndNode' && oRow.getAttribute('number') != '0')
    {
        UCTreeView_Toggle(oRow);
        return;
    }
    if (sOperation == 'Navigate' && sUrl != '')
    {
        if (sParam != '')
        {
            sUrl += (sUrl.indexOf('?') > -1 ? '&' : '?') + sParam;
        }
        document.getElementById(this.sClientID + '_SelectedNavigateUrl').value = sUrl;
        window.open(sUrl, sTarget == '' ? '_self' : sTarget);
    }
    if (sOperation == 'ClickCommand' && sCommand != '')
    {
        window.eval(sCommand);
    }
};

// The handlers the rows of the XSL call.
function UCTreeView_Toggle(oElement)
{
    var oRow = oGetUCTreeRow(oElement);
    var oTree = oGetUCTree(oRow);
    if (oRow.getAttribute('number') == '0')
    {
        return;
    }
    var bOpen = oRow.getAttribute('isExpanded') != 'true';
    var oParent = document.getElementById(oTree.sClientID + '_' + oRow.getAttribute('ParentValue')) || document.getElementById(oTree.sClientID + '_htmltabrow');
    var aRow = oTree.aGetChildRows(oParent);
    for (var i = 0; bOpen && oTree.sExpandType == 'OneItem' && i < aRow.length; i++)
    {
        if (aRow[i] != oRow && aRow[i].getAttribute('isExpanded') == 'true')
        {
            oTree.Expand(aRow[i], false);
        }
    }
    oTree.Expand(oRow, bOpen);
    oTree.ShowRows();
}

function UCTreeView_Check(oBox)
{
    oGetUCTree(oBox).CheckNode(oGetUCTreeRow(oBox).getAttribute('value'), oBox.checked);
}

function UCTreeView_Click(oElement)
{
    var oTree = oGetUCTree(oElement);
    oTree.Select(oGetUCTreeRow(oElement));
    oTree.NodeClick(oGetUCTreeRow(oElement), oElement);
}

function UCTreeView_Hover(oRow, bOver)
{
    var oTree = oGetUCTree(oRow);
    if (oRow != oTree.oSelectedRow)
    {
        oRow.style.backgroundColor = bOver ? oTree.sHoverColor : oRow.getAttribute('BgColor') || '';
    }
}
