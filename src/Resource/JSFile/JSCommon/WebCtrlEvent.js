/* Event helpers shared by the controls' scripts. */

/* Runs f once the current event has done its work, e.g. after a paste has put its text into the box. */
function WebCtrl_AfterEvent(f)
{
	window.setTimeout(f, 0);
}
