/* The client object of an ASPxGrid: the startup script of ASPxGrid.Scripts.cs (CreateStartupScript)
creates one per grid, sets its fields and adds it to __ASPxGridCollection. */
var __ASPxGridCollection = new Object();
__ASPxGridCollection.grids = new Object();
__ASPxGridCollection.Add = function(grid) {
	this.grids[grid.id] = grid;
};
__ASPxGridCollection.Get = function(id) {
	return this.grids[id];
};

function ASPxGridColumn(index, type) {
	this.index = index;
	this.type = type;
}

function ASPxGridColumnInfo(index, minWidth, headerClick, headerDragging, grouping, moving, sizing) {
	this.index = index;
	this.minWidth = minWidth;
	this.headerClick = headerClick;
	this.headerDragging = headerDragging;
	this.grouping = grouping;
	this.moving = moving;
	this.sizing = sizing;
}

function ASPxGridObject(id) {
	this.id = id;
	this.showArrowsOnDragging = true;
	this.postBackOnFocusedChanged = false;
	this.postBackOnRowDblClick = true;
	this.readOnly = false;
	this.allowEdit = true;
	this.confirmDelete = true;
	this.confirmDeleteMessage = "Delete record?";
	this.multiSelection = false;
	this.selectedRows = new Array();
	this.showFocusedBorder = false;
	this.focusedRow = null;
	this.groupColumns = new Array();
	this.visibleColumns = new Array();
	this.columnsInfo = new Array();
}

ASPxGridObject.prototype.GetInput = function(name) {
	return document.getElementById(this.id + name);
};

ASPxGridObject.prototype.GetColumnInfo = function(index) {
	for(var i = 0; i < this.columnsInfo.length; i++)
		if(this.columnsInfo[i].index == index) return this.columnsInfo[i];
	return null;
};

/* Posts back to the grid as ParseEventArgument (ASPxGrid.PostBack.cs) reads it. */
ASPxGridObject.prototype.PostBack = function(action, source, active, assist, e) {
	var shift = this.GetInput("ShiftPressed");
	var ctrl = this.GetInput("CtrlPressed");
	if(shift != null) shift.value = (e != null && e.shiftKey) ? "true" : "false";
	if(ctrl != null) ctrl.value = (e != null && e.ctrlKey) ? "true" : "false";
	__doPostBack(this.id.replace(/::/g, ":"), action + ":" + source + ":" + active + ":" + assist);
};

ASPxGridObject.prototype.IsEditing = function() {
	var state = this.GetInput("State");
	return state != null && state.value == "Edit";
};

/* Paints a row as selected (or back to its own colours); the row-button cells keep theirs. */
ASPxGridObject.prototype.PaintRow = function(tr, selected) {
	for(var i = 0; i < tr.cells.length; i++) {
		var cell = tr.cells[i];
		if(cell.id.indexOf("~") >= 0) continue;
		if(cell.aspxColor == null) {
			cell.aspxColor = cell.style.color;
			cell.aspxBackColor = cell.style.backgroundColor;
		}
		cell.style.color = selected ? this.selectedForeColor : cell.aspxColor;
		cell.style.backgroundColor = selected ? this.selectedBackColor : cell.aspxBackColor;
	}
};

ASPxGridObject.prototype.IsSelected = function(tr) {
	for(var i = 0; i < this.selectedRows.length; i++)
		if(this.selectedRows[i] == tr.id) return true;
	return false;
};

ASPxGridObject.prototype.SetSelected = function(tr, selected) {
	var i;
	for(i = 0; i < this.selectedRows.length; i++)
		if(this.selectedRows[i] == tr.id) break;
	if(selected && i == this.selectedRows.length) this.selectedRows.push(tr.id);
	if(!selected && i < this.selectedRows.length) this.selectedRows.splice(i, 1);
	this.PaintRow(tr, selected || tr == this.focusedRow);
	var input = this.GetInput("SelectedRows");
	if(input != null) input.value = this.selectedRows.join(";");
};

ASPxGridObject.prototype.InitializeSelection = function() {
	var rows = this.selectedRows;
	this.selectedRows = new Array();
	for(var i = 0; i < rows.length; i++) {
		var tr = document.getElementById(rows[i]);
		if(tr != null) this.SetSelected(tr, true);
	}
};

/* The data and group rows of the grid in their order on the page. */
ASPxGridObject.prototype.GetRows = function() {
	var all = document.getElementsByTagName("tr");
	var rows = new Array();
	var prefix = this.id + "~";
	for(var i = 0; i < all.length; i++) {
		var id = all[i].id;
		if((id.indexOf(prefix + "TR~") == 0 || id.indexOf(prefix + "GTR~") == 0) && !/~preview$/.test(id)) rows.push(all[i]);
	}
	return rows;
};

/* Focuses the row tr; with multi-selection Shift selects the rows from the focused one to tr and
Ctrl toggles tr. With PostBackOnFocusedChanged (or while a row is edited) the server moves. */
ASPxGridObject.prototype.MoveTo = function(tr, shift, ctrl, postBack, source, e) {
	var old = this.focusedRow;
	if(postBack && (this.postBackOnFocusedChanged || (this.IsEditing() && tr != old))) {
		this.PostBack("MOVETO", source == null ? "RR" : source, tr.id, "", e);
		return;
	}
	if(old != null && old != tr) {
		this.focusedRow = null;
		this.PaintRow(old, this.multiSelection && this.IsSelected(old));
		if(this.SetIndicatorUnfocused != null) this.SetIndicatorUnfocused(old);
		if(this.showFocusedBorder) old.style.outline = "";
	}
	this.focusedRow = tr;
	var input = this.GetInput("FocusedRow");
	if(input != null) input.value = tr.id;
	if(this.SetIndicatorFocused != null) this.SetIndicatorFocused(tr);
	if(this.showFocusedBorder) tr.style.outline = "1px " + this.focusedBorderStyle + " " + this.focusedBorderColor;
	this.PaintRow(tr, true);
	if(!this.multiSelection || !postBack) return;
	if(!shift && !ctrl)
		while(this.selectedRows.length > 0) {
			var row = document.getElementById(this.selectedRows[0]);
			if(row == null) this.selectedRows.shift();
			else this.SetSelected(row, false);
		}
	if(shift && old != null) {
		var rows = this.GetRows();
		var from = -1, to = -1;
		for(var i = 0; i < rows.length; i++) {
			if(rows[i] == old) from = i;
			if(rows[i] == tr) to = i;
		}
		var step = from < to ? 1 : -1;
		for(var j = from; from >= 0 && j != to + step; j += step) this.SetSelected(rows[j], true);
	}
	else this.SetSelected(tr, ctrl ? !this.IsSelected(tr) : true);
};

ASPxGridObject.SetIndicatorFocused = function(tr) {
	var cell = document.getElementById(tr.id.replace(/~G?TR~/, "~LI~"));
	var img = cell != null ? cell.getElementsByTagName("img")[0] : null;
	if(img != null) img.src = this.imgIndicator;
};

ASPxGridObject.SetIndicatorUnfocused = function(tr) {
	var cell = document.getElementById(tr.id.replace(/~G?TR~/, "~LI~"));
	var img = cell != null ? cell.getElementsByTagName("img")[0] : null;
	if(img != null) img.src = this.img1x1;
};

ASPxGridObject.SetButtonExpanded = function(cell) {
	var img = cell.getElementsByTagName("img")[0];
	if(img != null) img.src = this.imgEBCollapse;
};

ASPxGridObject.SetButtonCollapsed = function(cell) {
	var img = cell.getElementsByTagName("img")[0];
	if(img != null) img.src = this.imgEBExpand;
};

/* Client-side expanding: shows or hides the rows under the group row tr and keeps the
ExpandedRows field (level~key of each expanded row, ";" between them) current. rowsExpanded has
one flag per table row, and one more after each data row when previews are shown. */
ASPxGridObject.prototype.ToggleRow = function(tr, cell) {
	var rows = this.GetRows();
	var flags = new Array();
	var k = 0, index = 0, i;
	for(i = 0; i < rows.length; i++) {
		flags.push(this.rowsExpanded[k++]);
		if(this.showPreview && rows[i].id.indexOf("~TR~") > 0) k++;
		if(rows[i] == tr) index = i;
	}
	flags[index] = !flags[index];
	var level = parseInt(tr.id.split("~")[2]);
	var open = new Array();
	open[level] = flags[index];
	for(i = index + 1; i < rows.length; i++) {
		var rowLevel = parseInt(rows[i].id.split("~")[2]);
		if(rowLevel <= level) break;
		var show = open[rowLevel - 1];
		open[rowLevel] = show && flags[i];
		rows[i].style.display = show ? "" : "none";
		if(this.showPreview && rows[i].id.indexOf("~TR~") > 0 && rows[i].nextElementSibling != null)
			rows[i].nextElementSibling.style.display = show ? "" : "none";
	}
	if(flags[index]) this.SetButtonExpanded(cell);
	else this.SetButtonCollapsed(cell);
	var ids = new Array();
	k = 0;
	for(i = 0; i < rows.length; i++) {
		this.rowsExpanded[k++] = flags[i];
		if(this.showPreview && rows[i].id.indexOf("~TR~") > 0) k++;
		if(flags[i]) ids.push(rows[i].id.substring(rows[i].id.indexOf("~", this.id.length + 1) + 1));
	}
	var input = this.GetInput("ExpandedRows");
	if(input != null) input.value = ids.join(";");
};
