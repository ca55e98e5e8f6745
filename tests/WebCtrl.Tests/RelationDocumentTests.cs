using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace WebCtrl.Tests
{
	public class RelationDocumentTests
	{
		/// <summary>
		/// An image button posts its click point as name.x and name.y. These two fields stand for a
		/// click on the post button.
		/// </summary>
		static readonly Dictionary<string, string> PutIn = new Dictionary<string, string> { { "docs_ibtFilePost.x", "5" }, { "docs_ibtFilePost.y", "5" } };

		[Fact]
		public void UploadsAFileOrTakesATypedAddress()
		{
			// Drives the RelationDocument page: an upload posted as multipart, then an empty
			// submit, then typed addresses.
			string html = Site.Get("RelationDocument.aspx");
			Assert.Contains(">Plan</a>", html);

			html = Site.PostMultipart("RelationDocument.aspx", html, PutIn, "docs_fileFilePost", "C:\\Docs\\notes.txt", "some notes");
			// The date in the list uses this pattern with its year, month and day characters.
			string today = DateTime.Now.ToString("yyyy年MM月dd日");
			Assert.Contains(">notes</a></td><td>Ann</td><td>" + today + "</td>", html);
			// The file is saved under PublicPage/Upload/<year>/Document under another name, so
			// only the one .txt file and its content are checked.
			string folder = Path.Combine(Site.Folder, "PublicPage", "Upload", DateTime.Now.ToString("yyyy年"), "Document");
			string[] saved = Directory.GetFiles(folder, "*.txt");
			Assert.Single(saved);
			Assert.Equal("some notes", File.ReadAllText(saved[0]));
			// The link escapes the year folder, lowercases it and writes each backslash as %5c.
			Assert.Contains("href = '/PublicPage/Upload/" + Uri.EscapeDataString(DateTime.Now.ToString("yyyy年")).ToLower() + "%5cDocument%5c" + Path.GetFileName(saved[0]) + "'", html);

			// An empty submit (no file, box not ticked) adds nothing.
			html = Site.PostMultipart("RelationDocument.aspx", html, PutIn, "docs_fileFilePost", "", "");
			// docs_ckbItem3 appears only once one more row is listed.
			Assert.DoesNotContain("docs_ckbItem3", html);

			// With the hand-entry box ticked, an address without "://" adds nothing; a web address is listed as it is.
			Dictionary<string, string> hand = new Dictionary<string, string>(PutIn) { { "docs_ckbHand", "on" }, { "docs_txtHand", "guide.pdf" } };
			html = Site.PostMultipart("RelationDocument.aspx", html, hand, "docs_fileFilePost", "", "");
			Assert.DoesNotContain("docs_ckbItem3", html);
			hand["docs_txtHand"] = "https://example.org/guide.pdf";
			html = Site.PostMultipart("RelationDocument.aspx", html, hand, "docs_fileFilePost", "", "");
			Assert.Contains("<a href = 'https://example.org/guide.pdf' target='_blank'>https://example.org/guide.pdf</a>", html);
			Assert.Contains("docs_ckbItem3", html);
		}

		[Fact]
		public void DeletesTheSelectedRowsAndTheirFilesOnSave()
		{
			string html = Site.Get("RelationDocument.aspx");
			string plan = Path.Combine(Site.Folder, "PublicPage", "Upload", "Plan.txt");
			Assert.True(File.Exists(plan));

			// There is no event target. The delete image button's click point and the selected id
			// 1 choose Plan's row.
			html = Site.PostBack("RelationDocument.aspx", html, "", "", new Dictionary<string, string>
				{ { "docs_ckbItem", "1" }, { "docs_txtSelectIDs", "1" }, { "docs_ibtDelete.x", "5" }, { "docs_ibtDelete.y", "5" } });
			Assert.DoesNotContain(">Plan</a>", html);
			Assert.Contains(">http://example.com/spec.html</a>", html);
			// Plan.txt stays on disk until the page is saved.
			Assert.True(File.Exists(plan));

			html = Site.PostBack("RelationDocument.aspx", html, "", "", new Dictionary<string, string> { { "save", "Save" } });
			// Saving reports the rows that were kept and deleted. Plan.txt is gone by then.
			Assert.Contains("Saved: http://example.com/spec.html (1); deleted: Plan (3); Plan.txt on disk: False", html);
		}
	}
}
