// A node's own parts for UCTreeView.xsl: its text, colour and check box.
UCTreeView.prototype.AddRowData = function(oDoc, oXml, oNode, nLayer)
{
    oXml.setAttribute('text', oNode.xml.getAttribute('TextFieldValue'));
    oXml.setAttribute('ForeColor', oNode.xml.getAttribute('ForeColor') || this.oCommon.getAttribute('ForeColor') || '');
    oXml.setAttribute('checkbox', this.oCommon.getAttribute('ShowCheckBox') == 'true');
    this.AddIcon(oXml, this.oCommon.getAttribute('ImageUrl'), this.oCommon.getAttribute('ExpandImageUrl'));
};
