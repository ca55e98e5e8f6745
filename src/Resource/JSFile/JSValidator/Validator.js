/*
SubmitValidator's client side. Render writes each validator's rules as
[[controlID, labelName, validationExpression, validatorEnum, errorMessage], ...]
and hands them to addValidatorEntityAll; each WakenValidation control's onclick
calls ValidatorCheckSubmit, which checks every rule and stops the submit at the
first one that fails.
*/
var WebCtrl_ValidatorEntitys = new Array();

function addValidatorEntityAll(rules)
{
	for (var i = 0; i < rules.length; i++)
		WebCtrl_ValidatorEntitys[WebCtrl_ValidatorEntitys.length] = rules[i];
}

/* The onclick has no return, so a failing check cancels the click's default action itself. */
function ValidatorCheckSubmit(functionName)
{
	var sMessage = "";
	var oFail = null;
	for (var i = 0; i < WebCtrl_ValidatorEntitys.length && sMessage == ""; i++)
	{
		var rule = WebCtrl_ValidatorEntitys[i];
		var o = document.getElementById(rule[0]);
		if (o == null)
			o = document.getElementsByName(rule[0])[0];
		if (o == null)
			continue;
		if (!ValidatorCheckValue(o.value, rule[2], rule[3]))
		{
			sMessage = rule[4] != "" ? rule[4] : rule[1] + ValidatorMessages[rule[3]];
			oFail = o;
		}
	}
	/* The user function returns "" when its own conditions hold, else the message to show. */
	if (sMessage == "" && functionName != "")
	{
		sMessage = window[functionName]();
		if (sMessage == null)
			sMessage = "";
	}
	if (sMessage == "")
		return true;
	alert(sMessage);
	if (oFail != null && oFail.focus)
		oFail.focus();
	if (window.event)
		window.event.preventDefault();
	return false;
}

var ValidatorMessages = [" is not in the right form.", " must not be empty.", " must be a whole number.",
	" is too short.", " is too long.", " does not fit its mask.", " must be a number.", " must be a date (yyyy-mm-dd)."];

/* Checks one value against one rule; only NotNull and MinCount refuse an empty value. */
function ValidatorCheckValue(sValue, sExpression, nEnum)
{
	var sTrim = sValue.replace(/^\s+|\s+$/g, "");
	if (sTrim == "" && nEnum != 1 && nEnum != 3)
		return true;
	var sNumber = sTrim.replace(/,/g, "");
	switch (nEnum)
	{
		case 0:
			return new RegExp(sExpression).test(sValue);
		case 1:
			return sTrim != "";
		case 2:
			return /^[-+]?\d+$/.test(sNumber);
		case 3:
			return sValue.length >= parseInt(sExpression, 10);
		case 4:
			return sValue.length <= parseInt(sExpression, 10);
		case 5:
			return ValidatorCheckMask(sValue, sExpression);
		case 6:
			return /^[-+]?(\d+\.?\d*|\.\d+)$/.test(sNumber);
		case 7:
			return ValidatorCheckDate(sTrim);
	}
	return true;
}

/* A mask takes 9 for a digit, A for a letter, X for any character; other characters stand for themselves. */
function ValidatorCheckMask(sValue, sMask)
{
	if (sValue.length != sMask.length)
		return false;
	for (var i = 0; i < sMask.length; i++)
	{
		var c = sValue.charAt(i);
		var m = sMask.charAt(i);
		if (m == "9" ? !/\d/.test(c) : m == "A" ? !/[A-Za-z]/.test(c) : m != "X" && m != c)
			return false;
	}
	return true;
}

/* yyyy-m-d, optionally followed by a time h:mm or h:mm:ss. */
function ValidatorCheckDate(sValue)
{
	var m = /^(\d{4})-(\d{1,2})-(\d{1,2})(\s+([01]?\d|2[0-3]):[0-5]\d(:[0-5]\d)?)?$/.exec(sValue);
	if (m == null)
		return false;
	var d = new Date(parseInt(m[1], 10), parseInt(m[2], 10) - 1, parseInt(m[3], 10));
	return d.getMonth() == parseInt(m[2], 10) - 1 && d.getDate() == parseInt(m[3], 10);
}
