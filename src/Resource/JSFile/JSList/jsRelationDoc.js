// RelationDocument: the upload or hand-entry row and the selection of listed documents to delete.
// A current browser takes no typed address in a file box, so the hand-entry check box and its label are shown.
function fSetckbHand(sCkbId, sLblId)
{
	document.getElementById(sCkbId).style.display = "";
	document.getElementById(sLblId).style.display = "";
}
// The check box switches between the file box and the address box.
function fChangeEnterModel(elCkb, elFile, elHand)
{
	elFile.style.display = elCkb.checked ? "none" : "block";
	elHand.style.display = elCkb.checked ? "block" : "none";
}
// True lets the upload post: a file is chosen, or a web address typed by hand.
function bCheckSubmitString(elCkb, elFile, elHand)
{
	if (elCkb.checked && elHand.value.indexOf("://") == -1)
	{
		alert("\u8bf7\u586b\u5199\u94fe\u63a5\u5730\u5740\uff0c\u5982http://");
		return false;
	}
	if (!elCkb.checked && elFile.value == "")
	{
		alert("\u8bf7\u9009\u62e9\u8981\u4e0a\u4f20\u7684\u6587\u4ef6\uff01");
		return false;
	}
	return true;
}
// True lets the delete post when a listed document is ticked.
function bCheckIsSelect(sName)
{
	var arrItem = document.getElementsByName(sName);
	for (var i = 0; i < arrItem.length; i++)
	{
		if (arrItem[i].checked)
			return true;
	}
	alert("\u8bf7\u9009\u62e9\u8981\u5220\u9664\u7684\u6587\u6863\uff01");
	return false;
}
// The hidden box holds the ids of the ticked documents, joined by commas.
function fFillSelectIDs(sName, sTextId)
{
	var arrItem = document.getElementsByName(sName);
	var arrID = [];
	for (var i = 0; i < arrItem.length; i++)
	{
		if (arrItem[i].checked)
			arrID.push(arrItem[i].value);
	}
	document.getElementById(sTextId).value = arrID.join(",");
}
function fRegisterSelectAll(elAll, sName, sTextId)
{
	var arrItem = document.getElementsByName(sName);
	for (var i = 0; i < arrItem.length; i++)
		arrItem[i].checked = elAll.checked;
	fFillSelectIDs(sName, sTextId);
}
function fSelectItem(sItemId, sTextId)
{
	fFillSelectIDs(document.getElementById(sItemId).name, sTextId);
}
