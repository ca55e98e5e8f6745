/*
 MenuDictTree: the menu tree that MenuDictTree.cs renders. The server writes the empty table
 <ClientID>_Table and a script that makes this object, hands it DataSource (an array of rows
 [value, parent, text, level, has-sub, page URL], or null) and calls LoadMenu and
 SelectDefaultMenu. The rows are built by the XSL at sXslUrl; MenuDictTreeRow.js holds what
 a row does when clicked or hovered.
*/
var arrMenuDictTree = new Array();

function addMenuDictTree(objMenu)
{
	arrMenuDictTree[arrMenuDictTree.length] = objMenu;
}

function MenuDictTree(sClientID, sUniqueID, sID, sXslUrl, sTarget, sImageDir, bIsOverShowBorder)
{
	this.ClientID = sClientID;
	this.UniqueID = sUniqueID;
	this.ID = sID;
	this.XslUrl = sXslUrl;
	this.Target = sTarget;
	this.ImageDir = sImageDir;
	this.IsOverShowBorder = bIsOverShowBorder;
	this.DataSource = null;
	this.SelectedRow = null;
}

/* Builds the rows of <ClientID>_Table from DataSource through the XSL: top entries shown, branches closed. */
MenuDictTree.prototype.LoadMenu = function()
{
	var objTable = document.getElementById(this.ClientID + "_Table");
	if (objTable == null || this.DataSource == null)
		return;
	var objXml = document.implementation.createDocument(null, "MenuDictTree", null);
	for (var i = 0; i < this.DataSource.length; i++)
	{
		var arrRow = this.DataSource[i];
		var objMenu = objXml.createElement("Menu");
		objMenu.setAttribute("Value", arrRow[0]);
		objMenu.setAttribute("Parent", arrRow[1]);
		objMenu.setAttribute("Text", arrRow[2]);
		objMenu.setAttribute("Level", arrRow[3]);
		objMenu.setAttribute("HasSub", /^(1|true)$/i.test(arrRow[4]) ? "1" : "0");
		objMenu.setAttribute("Url", arrRow[5]);
		objXml.documentElement.appendChild(objMenu);
	}
	var objRequest = new XMLHttpRequest();
	objRequest.open("GET", this.XslUrl, false);
	objRequest.send(null);
	var objXslt = new XSLTProcessor();
	objXslt.importStylesheet(new DOMParser().parseFromString(objRequest.responseText, "text/xml"));
	objXslt.setParameter(null, "ClientID", this.ClientID);
	objXslt.setParameter(null, "ImageDir", this.ImageDir);
	var objBody = objXslt.transformToFragment(objXml, document).querySelector("tbody");
	while (objTable.tBodies.length > 0)
		objTable.removeChild(objTable.tBodies[0]);
	objTable.appendChild(objBody);
};

/* Selects the entry sValue, opening the branches above it, and with bOpen opens its page. */
MenuDictTree.prototype.SelectDefaultMenu = function(sValue, bOpen)
{
	var objRow = this.GetRow(sValue);
	if (sValue == "" || objRow == null)
		return;
	for (var objParent = this.GetRow(objRow.getAttribute("MenuParent")); objParent != null; objParent = this.GetRow(objParent.getAttribute("MenuParent")))
		this.OpenRow(objParent, true);
	this.SelectRow(objRow);
	if (bOpen)
		this.OpenPage(objRow);
};

MenuDictTree.prototype.GetRow = function(sValue)
{
	var objTable = document.getElementById(this.ClientID + "_Table");
	for (var i = 0; i < objTable.rows.length; i++)
	{
		if (objTable.rows[i].getAttribute("MenuValue") == sValue)
			return objTable.rows[i];
	}
	return null;
};
