// UCPager: a page link posts back to the pager as "GOTOPAGE:Index:<page>:<renderId>" (page counted from 1).
function UCPager_OnGoToPageIndex(sRenderId, nPage)
{
	__doPostBack(sRenderId.replace(/::/g, ":"), "GOTOPAGE:Index:" + nPage + ":" + sRenderId);
}
