/* TimeTextBox's client side: the calendar button and the check on leaving the box. nType is enuTimeType: 0 day, 1 month, 2 year. */
var WebCtrl_DateFilePath = "";
var WebCtrl_DateInput = null;

/* The folder that holds time.htm and time.js. */
function SetFilePath(sPath)
{
	WebCtrl_DateFilePath = sPath;
}

/* Opens the calendar page on the box's date; the page hands the picked date back through fSetCalendarDate. */
function fPopUpCalendarDlg(oInput, nType)
{
	WebCtrl_DateInput = oInput;
	window.open(WebCtrl_DateFilePath + "time.htm?type=" + nType + "&date=" + encodeURIComponent(oInput.value),
		"WebCtrlCalendar", "width=280,height=240,resizable=yes");
}

function fSetCalendarDate(sDate)
{
	WebCtrl_DateInput.value = sDate;
}

/* As TimeTextBox.bFormatIsRight and sChangeDate on the server: a day box takes yyyy-m-d, a month box also yyyy-m, a year box also yyyy, each cut to its type, with the year from 1930 to 2099. A wrong date is cleared, after a message when bPrompt is 1. */
function fCheckDate(oInput, nType, bPrompt)
{
	var sDate = oInput.value.replace(/^\s+|\s+$/g, "");
	if (sDate == "")
		return true;
	var m = /^(\d{4})(-(\d{1,2})(-(\d{1,2}))?)?$/.exec(sDate);
	var bRight = m != null && (m[5] != null || nType > 0) && (m[3] != null || nType > 1);
	if (bRight)
	{
		var nYear = parseInt(m[1], 10);
		var nMonth = m[3] != null ? parseInt(m[3], 10) : 1;
		var nDay = m[5] != null ? parseInt(m[5], 10) : 1;
		var d = new Date(nYear, nMonth - 1, nDay);
		bRight = nYear >= 1930 && nYear <= 2099 && d.getMonth() == nMonth - 1 && d.getDate() == nDay;
	}
	if (!bRight)
	{
		if (bPrompt == 1)
			alert(sDate + " is not a date of the form " + ["yyyy-mm-dd", "yyyy-mm", "yyyy"][nType] + " (years 1930 to 2099).");
		oInput.value = "";
		return false;
	}
	oInput.value = nType == 0 ? sDate : nType == 1 ? m[1] + "-" + m[3] : m[1];
	return true;
}
