/*
 * Each test GETs a pager page and then posts back with the argument its links would send. It
 * checks the index and size the page's handler echoes and the rows it shows.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace WebCtrl.Tests
{
	public class PagerTests
	{
		[Fact]
		public void PageBrowseLinksAndGoToBoxPostIndexAndSize()
		{
			string html = Site.Get("PageBrowse.aspx");
			Assert.Contains("1/5", html);
			// A PageBrowse argument is "index#size" with a 0-based index, so '4#5' is page 5 of 5
			// at 5 rows a page.
			Assert.Contains("__doPostBack(&#39;pager&#39;,&#39;4#5&#39;)", html);
			Assert.DoesNotContain("<td>6</td>", html);

			// [尾页]
			html = Site.PostBack("PageBrowse.aspx", html, "pager", "4#5");
			Assert.Contains("PageBrowseClick: PageIndex 4, PageSize 5", html);
			Assert.Contains("5/5", html);
			Assert.Contains("<td>23</td>", html);
			Assert.Contains("__doPostBack(&#39;pager&#39;,&#39;3#5&#39;)", html);
			// On the last page the link to the last page is gone, and only the link back to page 4
			// remains.
			Assert.DoesNotContain("&#39;4#5&#39;", html);

			// The go-to box asks for page 2 at 10 a page.
			html = Site.PostBack("PageBrowse.aspx", html, "pager", "1#10");
			Assert.Contains("PageBrowseClick: PageIndex 1, PageSize 10", html);
			Assert.Contains("2/3", html);
			Assert.Contains("<td>11</td>", html);
			Assert.Contains("<td>20</td>", html);

			// Page 10 exists only at the new size of 2 a page.
			html = Site.PostBack("PageBrowse.aspx", html, "pager", "9#2");
			// Index 9 at 2 rows a page is page 10, holding rows 19 and 20, with 12 pages in all.
			Assert.Contains("PageBrowseClick: PageIndex 9, PageSize 2", html);
			Assert.Contains("10/12", html);
			Assert.Contains("<td>19</td>", html);
		}

		[Fact]
		public void UCPagerLinkRaisesPageIndexChangedAndShowsItsBlock()
		{
			string html = Site.Get("UCPager.aspx");
			// The first block links page 6 only through "...", and page 6 has no link of its own.
			Assert.Contains("UCPager_OnGoToPageIndex( &quot;pager&quot;, 6)", html);
			Assert.DoesNotContain("title=\"页6\"", html);

			// The "..." to the next block posts page 6.
			html = Site.PostBack("UCPager.aspx", html, "pager", "GOTOPAGE:Index:6:pager");
			// GOTOPAGE page 6 is raised as 0-based PageIndex 5. The next block shows up to page 10
			// and links back to page 1.
			Assert.Contains("PageIndexChanged: PageIndex 5", html);
			Assert.Contains("title=\"页10\"", html);
			Assert.DoesNotContain("title=\"页11\"", html);
			Assert.Contains("UCPager_OnGoToPageIndex( &quot;pager&quot;, 1)", html);

			// An argument without four parts changes nothing.
			html = Site.PostBack("UCPager.aspx", html, "pager", "GOTOPAGE:Index:2");
			Assert.Contains("title=\"页6\"", html);
			Assert.DoesNotContain("title=\"页2\"", html);
		}
	}
}
