/* The calendar page time.htm that DateCtrl.js fPopUpCalendarDlg opens as time.htm?type=<0 day, 1 month, 2 year>&date=<the box's value>. A day is picked by clicking it; a month or a year with OK. */
var nCalendarType = 0;

function fShowCalendar()
{
	var mType = /[?&]type=(\d)/.exec(location.search);
	var mDate = /[?&]date=([^&]*)/.exec(location.search);
	var m = mDate ? /^(\d{4})(-(\d{1,2}))?/.exec(decodeURIComponent(mDate[1])) : null;
	var today = new Date();
	var nYear = m ? parseInt(m[1], 10) : today.getFullYear();
	var nMonth = m && m[3] ? parseInt(m[3], 10) : today.getMonth() + 1;
	nCalendarType = mType ? parseInt(mType[1], 10) : 0;
	var selYear = document.getElementById("selYear");
	var selMonth = document.getElementById("selMonth");
	for (var y = 1930; y <= 2099; y++)
		selYear.options[selYear.options.length] = new Option(y, y, false, y == nYear);
	for (var i = 1; i <= 12; i++)
		selMonth.options[selMonth.options.length] = new Option(i, i, false, i == nMonth);
	selMonth.style.display = nCalendarType == 2 ? "none" : "";
	document.getElementById("btnPick").style.display = nCalendarType == 0 ? "none" : "";
	fDrawDays();
}

function fDrawDays()
{
	var tbl = document.getElementById("tblDays");
	tbl.innerHTML = "";
	if (nCalendarType != 0)
		return;
	var nYear = parseInt(document.getElementById("selYear").value, 10);
	var nMonth = parseInt(document.getElementById("selMonth").value, 10);
	var nFirst = new Date(nYear, nMonth - 1, 1).getDay();
	var nDays = new Date(nYear, nMonth, 0).getDate();
	var row = tbl.insertRow(-1);
	var names = ["Su", "Mo", "Tu", "We", "Th", "Fr", "Sa"];
	for (var i = 0; i < 7; i++)
		row.insertCell(-1).innerHTML = names[i];
	for (var n = 0; n < nFirst + nDays; n++)
	{
		if (n % 7 == 0)
			row = tbl.insertRow(-1);
		var cell = row.insertCell(-1);
		if (n >= nFirst)
		{
			cell.innerHTML = n - nFirst + 1;
			cell.className = "day";
			cell.onclick = new Function("fPick(" + (n - nFirst + 1) + ");");
		}
	}
}

function fPad(n)
{
	return n < 10 ? "0" + n : "" + n;
}

function fPick(nDay)
{
	var sDate = document.getElementById("selYear").value;
	if (nCalendarType < 2)
		sDate += "-" + fPad(parseInt(document.getElementById("selMonth").value, 10));
	if (nCalendarType == 0)
		sDate += "-" + fPad(nDay);
	window.opener.fSetCalendarDate(sDate);
	window.close();
}
