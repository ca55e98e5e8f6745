/* PopTextBox's client side. Its button calls PopSelect, which opens the picking page at sUrl (with sPopPara as its query); that page hands back a text and a value through PopSelectReturn on its opener. */
var PopSelect_Target = null;

function PopSelect(sUrl, sTextId, sValueId, sPopPara, nWidth, nHeight, sOnClose)
{
	/* The onclick passes this.PopPara, a property only Internet Explorer made of the button's attribute; elsewhere the attribute is read from the clicked button. */
	if (sPopPara == null && window.event)
		sPopPara = window.event.currentTarget.getAttribute("PopPara");
	PopSelect_Target = { text: sTextId, value: sValueId, onClose: sOnClose };
	if (sPopPara)
		sUrl += (sUrl.indexOf("?") < 0 ? "?" : "&") + sPopPara;
	window.open(sUrl, "PopSelect", "width=" + nWidth + ",height=" + nHeight + ",resizable=yes,scrollbars=yes");
}

/* Puts the picked text and value into the two boxes, then runs the onPopClose script. */
function PopSelectReturn(sText, sValue)
{
	document.getElementById(PopSelect_Target.text).value = sText;
	document.getElementById(PopSelect_Target.value).value = sValue;
	if (PopSelect_Target.onClose != "")
		eval(PopSelect_Target.onClose);
}
