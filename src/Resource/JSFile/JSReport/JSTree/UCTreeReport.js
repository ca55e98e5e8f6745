/*
 UCTreeViewReport: the tree report that UCTreeReport.cs renders. The server writes the XML
 files <prefix>_Common.xml (the columns), <prefix>_Main.xml (every node with its parent and
 level, and ExpandLevel) and <prefix>_Layer1.xml, _Layer2.xml ... (the column values of each
 node), then a script that makes this object, gives it FixColumnCollection and
 NoFixColumnCollection and calls LoadTreeReport. The rows are made by the XSL at sXslUrl into
 the cells <ClientID>_ContainFix (fixed columns) and <ClientID>_Contain (the others).
*/
var arrUCTreeViewReport = new Array();

function addUCTreeViewReport(objReport)
{
	arrUCTreeViewReport[arrUCTreeViewReport.length] = objReport;
}

function UCTreeViewReport(sClientID, sUniqueID, sID, sXmlFile, sXmlOperateFile, sImageDir, sValueField, sParentField, sXslUrl, sLayerStyleUrl, sTopParentValue, nExpandLevel)
{
	this.ClientID = sClientID;
	this.UniqueID = sUniqueID;
	this.ID = sID;
	this.XmlFile = sXmlFile;
	this.XmlOperateFile = sXmlOperateFile;
	this.ImageDir = sImageDir;
	this.ValueField = sValueField;
	this.ParentField = sParentField;
	this.XslUrl = sXslUrl;
	this.LayerStyleUrl = sLayerStyleUrl;
	this.TopParentValue = sTopParentValue;
	this.ExpandLevel = nExpandLevel;
	this.FixColumnCollection = new Array();
	this.NoFixColumnCollection = new Array();
	this.Columns = new Array();
	this.Nodes = new Object();
	this.Roots = new Array();
	this.SortField = "";
	this.SortDesc = false;
}

/* Reads the XML files, builds the tree open to ExpandLevel and shows it. */
UCTreeViewReport.prototype.LoadTreeReport = function()
{
	var sTime = "?time=" + new Date().getTime();
	var objCommon = WebCtrl_LoadXml(this.XmlOperateFile + "_Common.xml" + sTime);
	var objMain = WebCtrl_LoadXml(this.XmlOperateFile + "_Main.xml" + sTime);
	if (objCommon == null || objMain == null)
		return;
	var arrCols = objCommon.getElementsByTagName("ColumnNode")[0].children;
	for (var i = 0; i < arrCols.length; i++)
	{
		this.Columns[i] = { Field: arrCols[i].tagName, ShowTree: arrCols[i].getAttribute("ShowTree") == "True",
			Width: arrCols[i].getAttribute("ColumnWidth"), Align: arrCols[i].getAttribute("ColumnAlign"),
			Divide: arrCols[i].getAttribute("IsDivideOfThousand") == "True", Fixed: arrCols[i].getAttribute("Fixed") };
	}
	var objStyles = new Object();
	var objLayerStyle = WebCtrl_LoadXml(this.LayerStyleUrl);
	var arrLayers = objLayerStyle == null ? [] : objLayerStyle.getElementsByTagName("Layer");
	for (var i = 0; i < arrLayers.length; i++)
		objStyles[arrLayers[i].getAttribute("UCLayer")] = arrLayers[i].getAttribute("Style");
	var arrOrder = new Array();
	var arrMain = objMain.documentElement.children;
	for (var i = 0; i < arrMain.length; i++)
	{
		var objNode = { Value: arrMain[i].getAttribute(this.ValueField), Parent: arrMain[i].getAttribute(this.ParentField),
			Style: objStyles[arrMain[i].getAttribute("UCLayer")] || "", Cells: new Object(), Children: new Array(), Open: false };
		this.Nodes[objNode.Value] = objNode;
		arrOrder[arrOrder.length] = objNode;
	}
	/* The layer files hold every node once, so they are read until all nodes have their values. */
	for (var n = 1, nFilled = 0; nFilled < arrOrder.length; n++)
	{
		var objLayer = WebCtrl_LoadXml(this.XmlOperateFile + "_Layer" + n + ".xml" + sTime);
		if (objLayer == null)
			break;
		var arrLayerNodes = objLayer.documentElement.children;
		nFilled += arrLayerNodes.length;
		for (var i = 0; i < arrLayerNodes.length; i++)
		{
			var objNode = this.Nodes[arrLayerNodes[i].getAttribute(this.ValueField)];
			for (var j = 0; objNode != null && j < arrLayerNodes[i].children.length; j++)
			{
				var objCell = arrLayerNodes[i].children[j];
				objNode.Cells[objCell.tagName] = { Text: objCell.getAttribute("TextFieldValue"), ForeColor: objCell.getAttribute("ForeColor") };
			}
		}
	}
	for (var i = 0; i < arrOrder.length; i++)
	{
		var objParent = this.Nodes[arrOrder[i].Parent];
		if (objParent == null || objParent == arrOrder[i] || arrOrder[i].Parent == this.TopParentValue)
			this.Roots[this.Roots.length] = arrOrder[i];
		else
			objParent.Children[objParent.Children.length] = arrOrder[i];
	}
	this.vSetOpen(this.Roots, 1);
	var objContain = document.getElementById(this.ClientID + "_DivContain");
	var objReport = this;
	this.FixedCells = Array.prototype.filter.call(objContain.getElementsByTagName("td"), function(objTd) { return objTd.style.position == "relative"; });
	objContain.onscroll = function() { objReport.vScroll(); };
	this.vShow();
};

UCTreeViewReport.prototype.vSetOpen = function(arrNodes, nDepth)
{
	for (var i = 0; i < arrNodes.length; i++)
	{
		arrNodes[i].Open = nDepth <= this.ExpandLevel;
		this.vSetOpen(arrNodes[i].Children, nDepth + 1);
	}
};

/* The title rows follow the vertical scroll, the fixed columns the horizontal one. */
UCTreeViewReport.prototype.vScroll = function()
{
	var objContain = document.getElementById(this.ClientID + "_DivContain");
	document.getElementById(this.ClientID + "_divTitle").style.top = objContain.scrollTop + "px";
	for (var i = 0; i < this.FixedCells.length; i++)
		this.FixedCells[i].style.left = objContain.scrollLeft + "px";
};

/* Writes the rows in tree order through the XSL into the two containers. */
UCTreeViewReport.prototype.vShow = function()
{
	var objXml = document.implementation.createDocument(null, "TreeReport", null);
	this.vAddRows(objXml, this.Roots, 1, true);
	var objXslt = new XSLTProcessor();
	objXslt.importStylesheet(WebCtrl_LoadXml(this.XslUrl));
	objXslt.setParameter(null, "ClientID", this.ClientID);
	objXslt.setParameter(null, "ImageDir", this.ImageDir);
	var arrTables = objXslt.transformToFragment(objXml, document).querySelectorAll("table");
	var arrContains = [document.getElementById(this.ClientID + "_ContainFix"), document.getElementById(this.ClientID + "_Contain")];
	for (var i = 0; i < 2; i++)
	{
		arrContains[i].innerHTML = "";
		arrContains[i].appendChild(arrTables[i]);
	}
};

UCTreeViewReport.prototype.vAddRows = function(objXml, arrNodes, nDepth, bShow)
{
	for (var i = 0; i < arrNodes.length; i++)
	{
		var objNode = arrNodes[i];
		var objRow = objXml.createElement("Row");
		objRow.setAttribute("Value", objNode.Value);
		objRow.setAttribute("Depth", nDepth);
		objRow.setAttribute("Tree", objNode.Children.length == 0 ? "White" : objNode.Open ? "Minus" : "Plus");
		objRow.setAttribute("Show", bShow ? "1" : "0");
		objRow.setAttribute("Style", objNode.Style);
		for (var j = 0; j < this.Columns.length; j++)
		{
			var objCol = this.Columns[j];
			var objValue = objNode.Cells[objCol.Field] || { Text: "", ForeColor: "" };
			var objCell = objXml.createElement("Cell");
			objCell.setAttribute("Fixed", objCol.Fixed);
			objCell.setAttribute("ShowTree", objCol.ShowTree ? "1" : "0");
			objCell.setAttribute("Width", objCol.Width);
			objCell.setAttribute("Align", objCol.Align);
			objCell.setAttribute("ForeColor", objValue.ForeColor);
			objCell.setAttribute("Text", objCol.Divide ? WebCtrl_DivideOfThousand(objValue.Text) : objValue.Text);
			objRow.appendChild(objCell);
		}
		objXml.documentElement.appendChild(objRow);
		this.vAddRows(objXml, objNode.Children, nDepth + 1, bShow && objNode.Open);
	}
};

/* A click on a header cell sorts the rows under each parent by that column, again the other way round. */
function SortUCTreeViewReport(sClientID, sField)
{
	for (var i = 0; i < arrUCTreeViewReport.length; i++)
	{
		if (arrUCTreeViewReport[i].ClientID == sClientID)
			arrUCTreeViewReport[i].Sort(sField);
	}
}

UCTreeViewReport.prototype.Sort = function(sField)
{
	this.SortDesc = this.SortField == sField && !this.SortDesc;
	this.SortField = sField;
	var arrImgs = document.getElementsByName(this.ClientID + "ImgSort");
	for (var i = 0; i < arrImgs.length; i++)
		arrImgs[i].src = this.ImageDir + (arrImgs[i].getAttribute("fieldName") != sField ? "/blank.gif" : this.SortDesc ? "/SortDesc.gif" : "/SortAsc.gif");
	this.vSort(this.Roots);
	this.vShow();
};

UCTreeViewReport.prototype.vSort = function(arrNodes)
{
	var sField = this.SortField;
	var nWay = this.SortDesc ? -1 : 1;
	arrNodes.sort(function(objA, objB)
	{
		var sA = objA.Cells[sField] ? objA.Cells[sField].Text : "";
		var sB = objB.Cells[sField] ? objB.Cells[sField].Text : "";
		if (sA != "" && sB != "" && !isNaN(sA) && !isNaN(sB))
			return (Number(sA) - Number(sB)) * nWay;
		return sA.localeCompare(sB) * nWay;
	});
	for (var i = 0; i < arrNodes.length; i++)
		this.vSort(arrNodes[i].Children);
};
