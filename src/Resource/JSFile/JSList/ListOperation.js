// ListOperation: the table's rows are built here from XML through XSL. Each row the server reads keeps a
// status attribute (0 initial, 1 new, 2 modified, 3 deleted, 4 moved up, 5 moved down), and the hidden
// <listOperationId>_Status holds them in the rows' order. The last row (isEnd true) is the empty one that adds.
function fLoadListOperationXml(sUrl)
{
	var oRequest = new XMLHttpRequest();
	oRequest.open("GET", sUrl + (sUrl.indexOf("?") == -1 ? "?" : "&") + "time=" + new Date().getTime(), false);
	oRequest.overrideMimeType("text/xml");
	oRequest.send(null);
	return oRequest.responseXML;
}
// Adds before oRow (or at the end) the rows of the template (bTemplate) or of the rows the server filled in,
// as the title rows (bTitle) or as rows to edit.
function AddDetail(oRow, sTableId, bTemplate, bTitle)
{
	var oTable = document.getElementById(sTableId);
	var oProcessor = new XSLTProcessor();
	oProcessor.importStylesheet(fLoadListOperationXml(oTable.getAttribute(bTitle ? "sXslTitleFile" : "sXslFile")));
	var oFragment = oProcessor.transformToFragment(fLoadListOperationXml(oTable.getAttribute(bTemplate ? "sXmlFile" : "sXmlFactFile")), document);
	var arrRow = oFragment.querySelectorAll("tr");
	var oBody = oTable.tBodies.length > 0 ? oTable.tBodies[0] : oTable.appendChild(document.createElement("tbody"));
	var sStatus = document.getElementById(oTable.getAttribute("listOperationId") + "_Status").value;
	var arrStatus = sStatus == "" ? [] : sStatus.split(",");
	for (var i = 0; i < arrRow.length; i++)
	{
		var oNew = arrRow[i];
		if (!bTitle)
		{
			var sChange = "ChangeListOperationStatus(this,'" + sTableId + "');";
			oNew.setAttribute("listOperationId", oTable.getAttribute("listOperationId"));
			oNew.setAttribute("onkeyup", sChange);
			oNew.setAttribute("onchange", sChange);
			oNew.setAttribute("isEnd", bTemplate ? "true" : "false");
			if (!bTemplate)
				oNew.setAttribute("status", arrStatus[i]);
			if (oTable.getAttribute("disabledValue") != null)
			{
				var arrField = oNew.querySelectorAll("input,select,textarea,button");
				for (var j = 0; j < arrField.length; j++)
					arrField[j].setAttribute("disabled", oTable.getAttribute("disabledValue"));
			}
		}
		oBody.insertBefore(oNew, oRow);
	}
	if (!bTitle)
		fSetListOperationStatus(oTable);
}
// True when a field of the row differs from what it was built with.
function bListOperationRowChanged(oRow)
{
	var arrField = oRow.querySelectorAll("input,textarea");
	for (var i = 0; i < arrField.length; i++)
	{
		if (arrField[i].type != "button" && arrField[i].value != arrField[i].defaultValue)
			return true;
	}
	var arrOption = oRow.querySelectorAll("option");
	for (var i = 0; i < arrOption.length; i++)
	{
		if (arrOption[i].selected != arrOption[i].defaultSelected)
			return true;
	}
	return false;
}
// An edit turns the adding row into a new one (and adds another empty row), an initial or moved row into a modified one.
function ChangeListOperationStatus(oRow, sTableId)
{
	if (!bListOperationRowChanged(oRow))
		return;
	if (oRow.getAttribute("isEnd") == "true")
	{
		oRow.setAttribute("isEnd", "false");
		oRow.setAttribute("status", "1");
		AddDetail(null, sTableId, true, false);
	}
	else if (oRow.getAttribute("status") != "1")
	{
		oRow.setAttribute("status", "2");
	}
	fSetListOperationStatus(document.getElementById(sTableId));
}
// Writes the statuses of the rows, in their order, into the hidden <listOperationId>_Status.
function fSetListOperationStatus(oTable)
{
	var arrRow = oTable.querySelectorAll("tr[status]");
	var arrStatus = [];
	for (var i = 0; i < arrRow.length; i++)
		arrStatus.push(arrRow[i].getAttribute("status"));
	document.getElementById(oTable.getAttribute("listOperationId") + "_Status").value = arrStatus.join(",");
}
