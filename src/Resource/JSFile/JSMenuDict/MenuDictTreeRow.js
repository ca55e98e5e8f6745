/*
 What a row of a MenuDictTree does: the XSL gives each row the attributes MenuValue,
 MenuParent, MenuHasSub and MenuUrl, and its cell calls RowClick, RowOver and RowOut.
*/

/* A click opens or closes a branch, selects the entry and opens its page in Target. */
MenuDictTree.prototype.RowClick = function(objRow)
{
	if (objRow.getAttribute("MenuHasSub") == "1")
		this.OpenRow(objRow, objRow.getAttribute("MenuOpen") != "1");
	this.SelectRow(objRow);
	this.OpenPage(objRow);
};

/* Shows the entries right under objRow, or hides every entry below it. */
MenuDictTree.prototype.OpenRow = function(objRow, bOpen)
{
	var sValue = objRow.getAttribute("MenuValue");
	objRow.setAttribute("MenuOpen", bOpen ? "1" : "0");
	var objImg = objRow.getElementsByTagName("img")[0];
	objImg.src = this.ImageDir + (bOpen ? "/MenuOpen.gif" : "/MenuClose.gif");
	var objTable = document.getElementById(this.ClientID + "_Table");
	for (var i = 0; i < objTable.rows.length; i++)
	{
		var objChild = objTable.rows[i];
		if (objChild.getAttribute("MenuParent") != sValue || objChild == objRow)
			continue;
		objChild.style.display = bOpen ? "" : "none";
		if (!bOpen && objChild.getAttribute("MenuHasSub") == "1")
			this.OpenRow(objChild, false);
	}
};

MenuDictTree.prototype.SelectRow = function(objRow)
{
	if (this.SelectedRow != null)
		this.SelectedRow.cells[0].classList.remove("MenuSelected");
	objRow.cells[0].classList.add("MenuSelected");
	this.SelectedRow = objRow;
};

MenuDictTree.prototype.OpenPage = function(objRow)
{
	var sUrl = objRow.getAttribute("MenuUrl");
	if (sUrl != "")
		window.open(sUrl, this.Target);
};

MenuDictTree.prototype.RowOver = function(objCell)
{
	if (this.IsOverShowBorder)
		objCell.classList.add("MenuOver");
};

MenuDictTree.prototype.RowOut = function(objCell)
{
	objCell.classList.remove("MenuOver");
};
