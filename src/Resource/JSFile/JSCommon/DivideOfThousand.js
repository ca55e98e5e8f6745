/* Thousands separators, as NumTextBox.sGetDividOfThousand and sGetNoDividOfThousand make them on the server. */

/* "1234567.891" gives "1,234,567.891"; only the integer part gets separators. */
function WebCtrl_DivideOfThousand(sNum)
{
	var sVal = WebCtrl_NoDivideOfThousand(sNum).split(".");
	var reg = /(-?\d+)(\d{3})/;
	while (reg.test(sVal[0]))
		sVal[0] = sVal[0].replace(reg, "$1,$2");
	return sVal.join(".");
}

/* Keeps the digits, the first point and a leading minus: "1,234.5.6" gives "1234.56", "12-3" gives "123". */
function WebCtrl_NoDivideOfThousand(sNum)
{
	var s = String(sNum).replace(/[^0-9\.\-]/g, "");
	var i = s.indexOf(".");
	if (i > -1)
		s = s.substring(0, i + 1) + s.substring(i + 1).replace(/\./g, "");
	if (s.charAt(s.length - 1) == ".")
		s = s.substring(0, s.length - 1);
	return (s.charAt(0) == "-" ? "-" : "") + s.replace(/-/g, "");
}
