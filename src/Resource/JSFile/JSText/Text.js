/* An integer NumTextBox refuses, as it is typed or pasted, what cannot be part of a whole number: digits and minus stay, and the comma when bDivide. */
function NumOfTChange(o, bDivide)
{
	WebCtrl_RemoveChars(o, bDivide ? /[^0-9,\-]/g : /[^0-9\-]/g);
}

function NumOfTPaste(o, bDivide)
{
	WebCtrl_AfterEvent(function () { NumOfTChange(o, bDivide); });
}
