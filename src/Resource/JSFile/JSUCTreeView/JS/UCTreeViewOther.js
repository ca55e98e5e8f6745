// The node's own image (ImageUrl), and the one it shows while open (ExpandImageUrl).
UCTreeView.prototype.AddIcon = function(oXml, sImageUrl, sExpandImageUrl)
{
    oXml.setAttribute('icon', sImageUrl || '');
    oXml.setAttribute('expandicon', sExpandImageUrl || '');
};
