/* A decimal NumTextBox refuses, as it is typed or pasted, what cannot be part of a number. */

/* With thousands separators: digits, point, comma and minus stay. */
function DOfTChange(o)
{
	WebCtrl_RemoveChars(o, /[^0-9\.,\-]/g);
}

function DOfTPaste(o)
{
	WebCtrl_AfterEvent(function () { DOfTChange(o); });
}

/* Without thousands separators: digits, point and minus stay. */
function NotDOfTChange(o)
{
	WebCtrl_RemoveChars(o, /[^0-9\.\-]/g);
}

function NotDOfPaste(o)
{
	WebCtrl_AfterEvent(function () { NotDOfTChange(o); });
}
