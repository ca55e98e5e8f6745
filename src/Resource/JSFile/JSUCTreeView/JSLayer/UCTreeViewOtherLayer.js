// <ClientID>_ExpandLayer(n), the level numbers of the title: the tree open down to level n.
UCTreeView.prototype.ExpandLayer = function(nLayer)
{
    this.OpenRows(document.getElementById(this.sClientID + '_htmltabrow'), nLayer);
    this.ShowRows();
};
