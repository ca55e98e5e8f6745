/* WebCtrlCommon: helpers shared by the controls' scripts. */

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
