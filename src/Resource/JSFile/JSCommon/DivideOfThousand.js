/* DivideOfThousand: numbers written with and without thousands separators. */

/* "1234567.5" gives "1,234,567.5"; text that is no number is given back as it is. */
function WebCtrl_DivideOfThousand(sValue)
{
	var sNumber = WebCtrl_NoDivideOfThousand(sValue);
	if (!/^-?\d+(\.\d*)?$/.test(sNumber))
		return sValue;
	var arrParts = sNumber.split(".");
	arrParts[0] = arrParts[0].replace(/\B(?=(\d{3})+$)/g, ",");
	return arrParts.join(".");
}

function WebCtrl_NoDivideOfThousand(sValue)
{
	return String(sValue).replace(/,/g, "");
}
