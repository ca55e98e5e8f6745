/* Cuts the digits after the first point down to nDigit (later points do not count); with 0 the point goes too. */
function WebCtrl_CutTextDigit(o, nDigit)
{
	var i = o.value.indexOf(".");
	if (i < 0)
		return;
	var sFraction = o.value.substring(i + 1).replace(/\./g, "");
	if (sFraction.length > nDigit)
		o.value = o.value.substring(0, nDigit > 0 ? i + 1 : i) + sFraction.substring(0, nDigit);
}
