/* The handlers that the HTML of an ASPxGrid calls (ASPxGrid.ColumnsAndRows.cs ProcName*, BarButton.cs, the
headers, rows, expand and search buttons). Most are called with no arguments and read the
current event, as the C# writes them. */
function aspxGridEvent(e) {
	return (e != null && e.type != null) ? e : window.event;
}

function aspxGridSource(e) {
	e = aspxGridEvent(e);
	return e == null ? null : (e.target || e.srcElement);
}

/* The nearest element around el whose id matches re. */
function aspxGridFind(el, re) {
	while(el != null && el.nodeType == 1) {
		if(el.id != null && re.test(el.id)) return el;
		el = el.parentNode;
	}
	return null;
}

/* The data or group row around el; a preview row stands for the data row above it. */
function aspxGridRow(el) {
	var tr = aspxGridFind(el, /~G?TR~/);
	if(tr != null && /~preview$/.test(tr.id)) tr = document.getElementById(tr.id.replace(/~preview$/, ""));
	return tr;
}

function aspxGridOf(id) {
	return __ASPxGridCollection.Get(id.substring(0, id.indexOf("~")));
}

/* A colon inside a part of the event argument is doubled (ParseEventArgument). */
function aspxGridArg(text) {
	return String(text).replace(/:/g, "::");
}

/* Row clicks and row buttons */
function OnTRCl() {
	var e = aspxGridEvent();
	var tr = aspxGridRow(aspxGridSource(e));
	if(tr == null) return;
	var grid = aspxGridOf(tr.id);
	if(e.detail == 2 && grid.postBackOnRowDblClick) {
		if(tr.id.indexOf("~GTR~") > 0) grid.PostBack("EXPAND", "RR", tr.id, "", e);
		else if(!grid.readOnly && grid.allowEdit) {
			var cell = aspxGridFind(aspxGridSource(e), /^\d+$/);
			grid.PostBack("STARTEDIT", "RR", tr.id, cell != null ? cell.id : "", e);
		}
		return;
	}
	grid.MoveTo(tr, e.shiftKey, e.ctrlKey, true, "RR", e);
}

function OnRBMoveToCl(e, renderId, rowId) {
	e = aspxGridEvent(e);
	var tr = rowId != null ? document.getElementById(renderId + "~TR~" + rowId) || document.getElementById(renderId + "~GTR~" + rowId) : aspxGridRow(aspxGridSource(e));
	if(tr == null) return;
	if(e.stopPropagation) e.stopPropagation();
	aspxGridOf(tr.id).MoveTo(tr, e.shiftKey, e.ctrlKey, true, "RB", e);
}

function OnRBNoneCl() {
}

/* A row button posts its row: the row id the template passes, else the row it sits in, else
-1 (the focused row). */
function aspxGridRowButton(action, renderId, rowId) {
	var e = aspxGridEvent();
	var src = aspxGridSource(e);
	if(e != null && e.stopPropagation) e.stopPropagation();
	var tr = aspxGridRow(src);
	if(renderId == null) {
		var el = tr || aspxGridFind(src, /headerpanel$/);
		if(el == null) return;
		renderId = tr != null ? tr.id.substring(0, tr.id.indexOf("~")) : el.id.substring(0, el.id.length - 11);
		rowId = tr != null ? tr.id : "-1";
	}
	var grid = __ASPxGridCollection.Get(renderId);
	if(action == "DELETE" && grid.confirmDelete && !confirm(grid.confirmDeleteMessage)) return;
	grid.PostBack(action, "RB", rowId == "" ? "-1" : rowId, "", e);
}

function OnRBInsCl(renderId, rowId) {
	aspxGridRowButton("INSERT", renderId, rowId);
}

function OnRBAppCl(renderId, rowId) {
	aspxGridRowButton("APPEND", renderId, rowId);
}

function OnRBEditCl(renderId, rowId) {
	aspxGridRowButton("STARTEDIT", renderId, rowId);
}

function OnRBDelCl(renderId, rowId) {
	aspxGridRowButton("DELETE", renderId, rowId);
}

function OnRBOkCl(renderId) {
	aspxGridRowButton("POSTEDIT", renderId, "-1");
}

function OnRBCancelCl(renderId) {
	aspxGridRowButton("CANCELEDIT", renderId, "-1");
}

/* Expand buttons of group rows */
function OnEBCl(renderId, rowId) {
	var e = aspxGridEvent(renderId);
	var cell = aspxGridFind(aspxGridSource(e), /~EB~/);
	if(typeof(renderId) != "string") {
		if(cell == null) return;
		renderId = cell.id.substring(0, cell.id.indexOf("~EB~"));
		rowId = cell.id.substring(renderId.length + 4);
	}
	var grid = __ASPxGridCollection.Get(renderId);
	var tr = document.getElementById(renderId + "~GTR~" + rowId);
	if(e != null && e.stopPropagation) e.stopPropagation();
	if(grid.rowsExpanded != null && grid.GetInput("ExpandedRows") != null && tr != null) grid.ToggleRow(tr, cell || tr);
	else grid.PostBack("EXPAND", "EB", renderId + "~GTR~" + rowId, "", e);
}

/* Bar buttons: (renderId, bar~button) */
function aspxGridBar(action, renderId, buttonId, active) {
	var e = aspxGridEvent();
	var grid = __ASPxGridCollection.Get(renderId);
	if(action == "DELETE" && grid.confirmDelete && !confirm(grid.confirmDeleteMessage)) return;
	grid.PostBack(action, "BB", active == null ? "-1" : active, buttonId, e);
}

function OnBBFirstCl(renderId, buttonId) {
	aspxGridBar("FIRST", renderId, buttonId);
}

function OnBBPrevPageCl(renderId, buttonId) {
	aspxGridBar("PREVPAGE", renderId, buttonId);
}

function OnBBPrevCl(renderId, buttonId) {
	aspxGridBar("PREV", renderId, buttonId);
}

function OnBBNextCl(renderId, buttonId) {
	aspxGridBar("NEXT", renderId, buttonId);
}

function OnBBNextPageCl(renderId, buttonId) {
	aspxGridBar("NEXTPAGE", renderId, buttonId);
}

function OnBBLastCl(renderId, buttonId) {
	aspxGridBar("LAST", renderId, buttonId);
}

function OnBBInsCl(renderId, buttonId) {
	aspxGridBar("INSERT", renderId, buttonId);
}

function OnBBAppCl(renderId, buttonId) {
	aspxGridBar("APPEND", renderId, buttonId);
}

function OnBBEditCl(renderId, buttonId) {
	aspxGridBar("STARTEDIT", renderId, buttonId);
}

function OnBBDelCl(renderId, buttonId) {
	aspxGridBar("DELETE", renderId, buttonId);
}

function OnBBRefreshCl(renderId, buttonId) {
	aspxGridBar("REFRESH", renderId, buttonId);
}

function OnBBOkCl(renderId, buttonId) {
	aspxGridBar("POSTEDIT", renderId, buttonId);
}

function OnBBCancelCl(renderId, buttonId) {
	aspxGridBar("CANCELEDIT", renderId, buttonId);
}

function OnBBCustom(renderId, buttonId) {
	aspxGridBar("CUSTOM", renderId, buttonId);
}

/* The page size editor starts disabled: the first click opens it, the next posts its value. */
function OnBBChPSCl(renderId, buttonId) {
	var editor = document.getElementById(renderId + "PageSizeEdit" + buttonId);
	if(editor.disabled) {
		var grid = __ASPxGridCollection.Get(renderId);
		var cell = aspxGridSource();
		while(cell != null && cell.nodeType == 1 && cell.getAttribute("onclick") == null) cell = cell.parentNode;
		var img = cell != null && cell.nodeType == 1 ? cell.getElementsByTagName("img")[0] : null;
		if(img != null && grid.imgNBOk != null) img.src = grid.imgNBOk;
		editor.disabled = false;
		editor.focus();
		editor.select();
		return;
	}
	if(/^\d+$/.test(editor.value)) aspxGridBar("CHANGEPAGESIZE", renderId, buttonId, editor.value);
}

/* Enter in an editor does what its button does; the page editors take digits only. */
function aspxGridKey(handler, renderId, id, digits) {
	var e = aspxGridEvent();
	if(e.keyCode == 13) {
		handler(renderId, id);
		return false;
	}
	return !digits || (e.keyCode >= 48 && e.keyCode <= 57);
}

function OnEChPgSzKPrs(renderId, buttonId) {
	return aspxGridKey(OnBBChPSCl, renderId, buttonId, true);
}

function OnBBGoToPageCl(renderId, buttonId) {
	var editor = document.getElementById(renderId + "GoToPageEdit" + buttonId);
	if(/^\d+$/.test(editor.value)) aspxGridBar("GOTOPAGE", renderId, buttonId, editor.value);
}

function OnEGoToPgKPrs(renderId, buttonId) {
	return aspxGridKey(OnBBGoToPageCl, renderId, buttonId, true);
}

function OnBBGoToPageIndCl(renderId, pageNumber, buttonId) {
	var e = aspxGridEvent();
	__ASPxGridCollection.Get(renderId).PostBack("GOTOPAGE", "PI", pageNumber, buttonId, e);
}

function OnBBSelPgCh(select, renderId, buttonId) {
	aspxGridBar("GOTOPAGE", renderId, buttonId, select.value);
}

/* Search: the bar's column list and text box, or the search row's box of a column. */
function OnBBSrchCl(renderId, buttonId) {
	var select = document.getElementById(renderId + "SearchSelect" + buttonId);
	var editor = document.getElementById(renderId + "SearchEdit" + buttonId);
	if(select != null && select.value != "") __ASPxGridCollection.Get(renderId).PostBack("SEARCH", "BB", select.value, aspxGridArg(editor.value), aspxGridEvent());
}

function OnESrchKPrs(renderId, buttonId) {
	return aspxGridKey(OnBBSrchCl, renderId, buttonId, false);
}

function OnSBCl(renderId, columnIndex) {
	var editor = document.getElementById(renderId + "SearchEdit" + columnIndex);
	__ASPxGridCollection.Get(renderId).PostBack("SEARCH", "SB", columnIndex, aspxGridArg(editor.value), aspxGridEvent());
}

function OnSBEKPrs(renderId, columnIndex) {
	return aspxGridKey(OnSBCl, renderId, columnIndex, false);
}

function OnScroll(renderId) {
	var scroller = document.getElementById(renderId + "scroller");
	var left = document.getElementById(renderId + "ScrollLeft");
	var top = document.getElementById(renderId + "ScrollTop");
	if(left != null) left.value = scroller.scrollLeft;
	if(top != null) top.value = scroller.scrollTop;
}

/* Hot tracking of buttons: raised (bright, dark) or flat borders while the mouse is over. */
var aspxGridHot = null;

function OnBMMove(flat, bright, dark) {
	var el = aspxGridSource();
	while(el != null && el.tagName != "TD") el = el.parentNode;
	if(el == null || el == aspxGridHot) return;
	OnBMOut();
	aspxGridHot = el;
	el.aspxBorder = el.style.border;
	el.style.border = "1px solid";
	el.style.borderColor = flat ? dark : bright + " " + dark + " " + dark + " " + bright;
	if(flat) el.style.backgroundColor = bright;
}

function OnBMOut() {
	if(aspxGridHot == null) return;
	aspxGridHot.style.border = aspxGridHot.aspxBorder;
	aspxGridHot.style.backgroundColor = "";
	aspxGridHot = null;
}

/* Headers: a click sorts (or a grouping button groups); a drag moves the column, groups it on the
group panel or ungroups it; a drag at a header's right edge resizes the column. */
var aspxGridDrag = null;

function aspxGridHeader(e) {
	return aspxGridFind(aspxGridSource(e), /~[CG]H~-?\d+$/);
}

function aspxGridAtEdge(e, cell) {
	var grid = aspxGridOf(cell.id);
	var info = grid.GetColumnInfo(cell.id.substring(cell.id.lastIndexOf("~") + 1));
	return cell.id.indexOf("~CH~") > 0 && info != null && info.sizing && cell.getBoundingClientRect().right - e.clientX <= 4;
}

function OnHMMove(e) {
	e = aspxGridEvent(e);
	var cell = aspxGridHeader(e);
	if(cell != null && aspxGridDrag == null) cell.style.cursor = aspxGridAtEdge(e, cell) ? "col-resize" : "";
}

function OnHMMoveHT(e) {
	OnHMMove(e);
}

function OnHMDown() {
	var e = aspxGridEvent();
	var cell = aspxGridHeader(e);
	if(cell == null || e.button != 0 || aspxGridFind(aspxGridSource(e), /~[GU]B~/) != null) return;
	e.preventDefault();
	var grid = aspxGridOf(cell.id);
	aspxGridDrag = { grid: grid, cell: cell, column: cell.id.substring(cell.id.lastIndexOf("~") + 1), x: e.clientX, y: e.clientY, moved: false, sizing: aspxGridAtEdge(e, cell) };
	document.addEventListener("mousemove", OnTMMove, true);
	document.addEventListener("mouseup", OnTMUp, true);
	if(aspxGridDrag.sizing) {
		var line = grid.GetInput("sizerline");
		var table = aspxGridFind(cell, /Table$/) || cell.parentNode.parentNode;
		var box = table.getBoundingClientRect();
		line.style.left = (e.clientX + window.scrollX) + "px";
		line.style.top = (box.top + window.scrollY) + "px";
		line.style.width = "1px";
		line.style.height = box.height + "px";
		line.style.visibility = "visible";
	}
}

function OnTMMove(e) {
	var d = aspxGridDrag;
	e = aspxGridEvent(e);
	if(d == null || e == null) return;
	if(d.sizing) {
		d.grid.GetInput("sizerline").style.left = (e.clientX + window.scrollX) + "px";
		return;
	}
	if(!d.moved && Math.abs(e.clientX - d.x) + Math.abs(e.clientY - d.y) < 4) return;
	var info = d.grid.GetColumnInfo(d.column);
	if(info == null || !info.headerDragging) return;
	d.moved = true;
	var header = d.grid.GetInput("~DH~" + d.column);
	if(header == null) return;
	header.style.pointerEvents = "none";
	header.style.width = d.cell.offsetWidth + "px";
	header.style.left = (e.clientX + window.scrollX - d.cell.offsetWidth / 2) + "px";
	header.style.top = (e.clientY + window.scrollY - d.cell.offsetHeight / 2) + "px";
	header.style.visibility = "visible";
	var target = aspxGridDropTarget(d, e);
	var up = d.grid.GetInput("arrowup"), down = d.grid.GetInput("arrowdown");
	if(up == null || down == null || !d.grid.showArrowsOnDragging) return;
	up.style.visibility = down.style.visibility = target != null && target.cell != null ? "visible" : "hidden";
	if(target == null || target.cell == null) return;
	var box = target.cell.getBoundingClientRect();
	var x = (target.before ? box.left : box.right) + window.scrollX - d.grid.arrowImgWidth / 2;
	up.style.left = down.style.left = x + "px";
	up.style.top = (box.bottom + window.scrollY) + "px";
	down.style.top = (box.top + window.scrollY - down.offsetHeight) + "px";
}

/* Where a dragged header would land: on the group panel (group index, -1 = last) or among the
column headers (visible index). */
function aspxGridDropTarget(d, e) {
	var el = document.elementFromPoint(e.clientX, e.clientY);
	var grid = d.grid;
	var cell = aspxGridFind(el, /~[CG]H~-?\d+$/);
	if(cell != null && cell.id.indexOf(grid.id + "~") != 0) cell = null;
	var before = cell != null && e.clientX < cell.getBoundingClientRect().left + cell.offsetWidth / 2;
	var column = cell != null ? cell.id.substring(cell.id.lastIndexOf("~") + 1) : null;
	var i, pos;
	if(cell != null && cell.id.indexOf("~GH~") > 0 || cell == null && aspxGridFind(el, new RegExp("^" + grid.id + "grouppanel$")) != null) {
		var index = -1;
		for(i = 0; cell != null && i < grid.groupColumns.length; i++)
			if(grid.groupColumns[i] == column) index = before ? i : i + 1;
		for(i = 0; i < grid.groupColumns.length; i++)
			if(grid.groupColumns[i] == d.column && index > i) index--;
		return { group: true, index: index, cell: cell, before: before };
	}
	if(cell == null) return null;
	var columns = new Array();
	for(i = 0; i < grid.visibleColumns.length; i++)
		if(grid.visibleColumns[i].index >= 0 && grid.visibleColumns[i].type != "IndicatorColumn") columns.push(String(grid.visibleColumns[i].index));
	pos = before ? columns.indexOf(column) : columns.indexOf(column) + 1;
	var from = columns.indexOf(d.column);
	if(from >= 0 && from < pos) pos--;
	return { group: false, index: pos, cell: cell, before: before };
}

function OnTMUp(e) {
	var d = aspxGridDrag;
	e = aspxGridEvent(e);
	if(d == null) return;
	aspxGridDrag = null;
	document.removeEventListener("mousemove", OnTMMove, true);
	document.removeEventListener("mouseup", OnTMUp, true);
	var grid = d.grid;
	var hide = ["sizerline", "arrowup", "arrowdown", "~DH~" + d.column];
	for(var i = 0; i < hide.length; i++)
		if(grid.GetInput(hide[i]) != null) grid.GetInput(hide[i]).style.visibility = "hidden";
	var grouped = d.cell.id.indexOf("~GH~") > 0;
	if(d.sizing) {
		var delta = e.clientX - d.x;
		if(delta != 0) grid.PostBack("RESIZECOLUMN", "CH", d.column, delta, e);
		return;
	}
	var info = grid.GetColumnInfo(d.column);
	if(!d.moved) {
		if(info == null || info.headerClick) grid.PostBack("SORT", "CH", d.column, "", e);
		return;
	}
	var target = aspxGridDropTarget(d, e);
	if(target != null && target.group && info.grouping) grid.PostBack("GROUP", "CH", d.column, target.index, e);
	else if(target != null && !target.group && grouped) grid.PostBack("UNGROUP", "CH", d.column, target.index, e);
	else if(target != null && !target.group && info.moving && target.cell != d.cell) grid.PostBack("MOVECOLUMN", "CH", d.column, target.index, e);
	else if(target == null && grouped) grid.PostBack("UNGROUP", "CH", d.column, -1, e);
}

function OnDHMMove(e) {
	OnTMMove(e);
}

function OnDHMDown(e) {
}

function OnDHMUp() {
	OnTMUp();
}

function OnDHMOut() {
}

/* The grouping button of a header groups its column or ungroups it. */
function OnGBCl(e) {
	e = aspxGridEvent(e);
	var button = aspxGridFind(aspxGridSource(e), /~[GU]B~/);
	if(button == null) return;
	if(e.stopPropagation) e.stopPropagation();
	var grid = aspxGridOf(button.id);
	var column = button.id.substring(button.id.lastIndexOf("~") + 1);
	grid.PostBack(button.id.indexOf("~GB~") > 0 ? "GROUP" : "UNGROUP", "GB", column, -1, e);
}
