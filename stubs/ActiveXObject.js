// Stand-in for Internet Explorer's ActiveXObject("Microsoft.XMLDOM") in a current browser.
// UCCalendarView's emitted script loads its XML through it; only the members that script
// calls are here: async, readyState, onreadystatechange, load(url), documentElement with
// selectNodes / selectSingleNode (XPath) and .text. The work is done by XMLHttpRequest,
// DOMParser and document.evaluate. Example pages include it from /stubs/ActiveXObject.js.
function ActiveXObject(sProgId)
{
	if (sProgId != "Microsoft.XMLDOM")
		throw new Error("ActiveXObject stand-in: no " + sProgId);
	this.async = true;
	this.readyState = 0;
	this.onreadystatechange = null;
	this.documentElement = null;
}

// Loads the XML at sUrl; with async false it has loaded when load returns.
ActiveXObject.prototype.load = function(sUrl)
{
	var objDom = this;
	var objRequest = new XMLHttpRequest();
	var vDone = function()
	{
		var objXml = null;
		if (objRequest.status == 200)
			objXml = new DOMParser().parseFromString(objRequest.responseText, "text/xml");
		if (objXml != null && objXml.getElementsByTagName("parsererror").length == 0)
			objDom.documentElement = new XmlDomNode(objXml.documentElement);
		objDom.readyState = 4;
		if (typeof objDom.onreadystatechange == "function")
			objDom.onreadystatechange();
	};
	objRequest.open("GET", sUrl, objDom.async);
	if (objDom.async)
		objRequest.onload = objRequest.onerror = vDone;
	objRequest.send(null);
	if (!objDom.async)
		vDone();
	return objDom.documentElement != null;
};

// An XML node as IE's XML DOM showed it: its text, and XPath selection below it.
function XmlDomNode(objNode)
{
	this.node = objNode;
	this.text = objNode.textContent;
}

XmlDomNode.prototype.selectNodes = function(sXPath)
{
	var objResult = this.node.ownerDocument.evaluate(sXPath, this.node, null, XPathResult.ORDERED_NODE_SNAPSHOT_TYPE, null);
	var arrNodes = [];
	for (var i = 0; i < objResult.snapshotLength; i++)
		arrNodes.push(new XmlDomNode(objResult.snapshotItem(i)));
	return arrNodes;
};

XmlDomNode.prototype.selectSingleNode = function(sXPath)
{
	var arrNodes = this.selectNodes(sXPath);
	return arrNodes.length > 0 ? arrNodes[0] : null;
};
