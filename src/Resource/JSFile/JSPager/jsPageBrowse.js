// PageBrowse: keeps the go-to-page and page-size boxes to digits, checks a jump and posts it back as "index#size".
function fRemoveNoDigital(el)
{
	var sValue = el.value.replace(/[^0-9]/g, "");
	if (sValue != el.value)
		el.value = sValue;
}
// True lets the jump go: the page size is at least 1 and the page lies within the pages that size gives.
function bCheckGotoIndex(nTotal, elGoto, elSize, nCurrentIndex, nSize)
{
	var nNewSize = parseInt(elSize.value, 10);
	if (isNaN(nNewSize) || nNewSize < 1)
	{
		alert("\u6bcf\u9875\u663e\u793a\u6761\u6570\u5fc5\u987b\u5927\u4e8e0\uff01");
		elSize.value = nSize;
		return false;
	}
	var nPageCount = Math.max(Math.ceil(nTotal / nNewSize), 1);
	var nGoto = parseInt(elGoto.value, 10);
	if (isNaN(nGoto) || nGoto < 1 || nGoto > nPageCount)
	{
		alert("\u9875\u7801\u5fc5\u987b\u57281\u5230" + nPageCount + "\u4e4b\u95f4\uff01");
		elGoto.value = nCurrentIndex + 1;
		return false;
	}
	return true;
}
function fPageGotoIndex(sId, elGoto, elSize)
{
	__doPostBack(sId, (parseInt(elGoto.value, 10) - 1) + "#" + parseInt(elSize.value, 10));
}
