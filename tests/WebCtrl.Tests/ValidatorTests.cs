/*
 * Tests the validator on Validator.aspx by running its page script. Form fills every field with a
 * valid value, sets one field to the value under test, clicks Save, and records each alert or the
 * submit, which it stops from leaving the page. The results show one message per click, from the
 * first failing rule, and show that the rules survive a postback.
 */
using System.Collections.Generic;
using Xunit;

namespace WebCtrl.Tests
{
	public class ValidatorTests
	{
		// Fills the form, clicks Save and notes what the click did: the alert, or the submit.
		const string Form = @"
var said = [];
window.alert = function (m) { said.push(m); };
document.forms[0].addEventListener('submit', function (e) { e.preventDefault(); said.push('submit'); });
var good = {txtName:'Ann', txtAge:'1,200', txtMail:'a@b.cn', txtPrice:'-12.5', txtBorn:'2024-02-29 08:30', txtCode:'AB-123', txtNote:'hello'};
function tryWith(id, value) {
	for (var k in good) document.getElementById(k).value = good[k];
	if (id) document.getElementById(id).value = value;
	said = [];
	document.getElementById('btnSave').click();
	out.push((id || 'all good') + '=' + said.join('/'));
}
";
		/// <summary>
		/// Each call tests one rule. An empty age is let through to submit, while 17 fails the
		/// minimum of 18.
		/// </summary>
		const string Check = Form + @"
tryWith('');
tryWith('txtName', ' ');
tryWith('txtAge', '1.5');
tryWith('txtMail', 'a@b');
tryWith('txtPrice', '1x');
tryWith('txtBorn', '2023-02-29');
tryWith('txtCode', 'A1-123');
tryWith('txtNote', 'hi');
tryWith('txtNote', 'hello world!');
tryWith('txtAge', '');
tryWith('txtAge', '17');";

		[Fact]
		public void SaveIsStoppedByTheFirstRuleThatFails()
		{
			string[] results = Site.Browse(Site.Get("Validator.aspx"), Check);
			// Results follow the calls in order. For the note, 'hi' is too short and 'hello
			// world!' too long, so its length is bounded on both sides.
			Assert.Equal(new[] {
				"all good=submit",
				"txtName=Please enter a name.",
				"txtAge=Age must be a whole number.",
				"txtMail=Mail is not an address.",
				"txtPrice=Price must be a number.",
				"txtBorn=Born must be a date (yyyy-mm-dd).",
				"txtCode=Code does not fit its mask.",
				"txtNote=Note is too short.",
				"txtNote=Note is too long.",
				"txtAge=submit",
				"txtAge=Age must be 18 or more." }, results);
		}

		[Fact]
		public void CollectionRulesFilledOnTheFirstRequestStayAfterAPostback()
		{
			// The post through btnOther saves without checks. Browse then runs on the returned
			// page to show that both the collection rules and the markup rules still fire.
			string html = Site.Post("Validator.aspx", Site.Get("Validator.aspx"), new Dictionary<string, string> { { "btnOther", "Save without checks" } });
			Assert.Contains("Saved: ", html);
			// The markup's string rules stay too.
			Assert.Equal(new[] { "txtPrice=Price must be a number.", "txtName=Please enter a name." },
				Site.Browse(html, Form + "tryWith('txtPrice', '1x'); tryWith('txtName', ' ');"));
		}
	}
}
