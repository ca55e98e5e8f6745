/* Helpers shared by the controls' scripts. */

/* Drops from an input's value what reg matches; the value is set only when that changes it, so the caret stays put otherwise. */
function WebCtrl_RemoveChars(o, reg)
{
	var s = o.value.replace(reg, "");
	if (s != o.value)
		o.value = s;
}
