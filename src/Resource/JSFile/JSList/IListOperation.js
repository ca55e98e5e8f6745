// ListOperation: what the buttons of a row template call with themselves (this): delete the row, move it up or down.
function oListOperationRow(oElement)
{
	return oElement.closest("tr[isEnd]");
}
// A new row goes; any other is kept, hidden, as deleted, so the server learns of it.
function DeleteDetail(oElement)
{
	var oRow = oListOperationRow(oElement);
	var oTable = oRow.closest("table");
	if (oRow.getAttribute("isEnd") == "true")
		return;
	if (oRow.getAttribute("status") == "1")
	{
		oRow.parentNode.removeChild(oRow);
	}
	else
	{
		oRow.setAttribute("status", "3");
		oRow.style.display = "none";
	}
	fSetListOperationStatus(oTable);
}
// The nearest shown row above (bUp) or below that the server reads, or null.
function oListOperationNeighbour(oRow, bUp)
{
	var oNext = bUp ? oRow.previousElementSibling : oRow.nextElementSibling;
	while (oNext != null && (!oNext.hasAttribute("status") || oNext.style.display == "none"))
		oNext = bUp ? oNext.previousElementSibling : oNext.nextElementSibling;
	return oNext;
}
function fMoveDetail(oElement, bUp)
{
	var oRow = oListOperationRow(oElement);
	var oNeighbour = oListOperationNeighbour(oRow, bUp);
	if (oRow.getAttribute("isEnd") == "true" || oNeighbour == null)
		return;
	oRow.parentNode.insertBefore(oRow, bUp ? oNeighbour : oNeighbour.nextSibling);
	if (oRow.getAttribute("status") == "0")
		oRow.setAttribute("status", bUp ? "4" : "5");
	fSetListOperationStatus(oRow.closest("table"));
}
function MoveUpDetail(oElement)
{
	fMoveDetail(oElement, true);
}
function MoveDownDetail(oElement)
{
	fMoveDetail(oElement, false);
}
