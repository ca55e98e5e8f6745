/* Helpers shared by the controls' scripts. */

/* Drops from an input's value what reg matches; the value is set only when that changes it, so the caret stays put otherwise. */
function WebCtrl_RemoveChars(o, reg)
{
	var s = o.value.replace(reg, "");
	if (s != o.value)
		o.value = s;
}

/* Reads the XML file at sUrl and waits for it; null when it is missing or not XML. */
function WebCtrl_LoadXml(sUrl)
{
	var objRequest = new XMLHttpRequest();
	objRequest.open("GET", sUrl, false);
	objRequest.send(null);
	if (objRequest.status != 200)
		return null;
	var objXml = new DOMParser().parseFromString(objRequest.responseText, "text/xml");
	if (objXml.getElementsByTagName("parsererror").length > 0)
		return null;
	return objXml;
}
