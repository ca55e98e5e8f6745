using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace WebCtrl.Tests
{
	public class TextBoxTests
	{
		static string Value(string html, string id)
		{
			return Site.Attribute(Regex.Match(html, "<input[^>]*id=\"" + id + "\"[^>]*>").Value, "value");
		}

		[Fact]
		public void NumTextBoxShowsSeparatorsButPostsThePlainNumber()
		{
			string html = Site.Get("TextBoxes.aspx");
			Assert.Equal("1,234,567.5", Value(html, "numAmount"));

			html = Site.Post("TextBoxes.aspx", html, new Dictionary<string, string> {
				{ "numAmount", "-9,876,543.21" }, { "numCount", "12,345" }, { "numRate", "1234.5" }, { "btnPost", "Post" } });
			Assert.Contains("numAmount.Text=-9876543.21; numCount.Text=12345; numRate.Text=1234.5", html);
			Assert.Equal("-9,876,543.21", Value(html, "numAmount"));
			Assert.Equal("12,345", Value(html, "numCount"));
			Assert.Equal("1234.5", Value(html, "numRate"));
		}

		// Types into each box as a user would (keyup after the text, then blur) and notes the box's value.
		const string Typing = @"
function type(id, text) {
	var o = document.getElementById(id);
	o.value = text;
	o.dispatchEvent(new Event('keyup'));
	var typed = o.value;
	o.dispatchEvent(new Event('blur'));
	out.push(id + ':' + text + '|' + typed + '|' + o.value);
}
type('numAmount', '1234567');
type('numAmount', '-1234.5678');
type('numAmount', '12ab3.4.5');
type('numAmount', '1,2,3,4');
type('numCount', '-98765.4x');
type('numRate', '1234.5678');
type('numRate', '3.');";

		[Fact]
		public void NumTextBoxRefusesWhatIsNoNumberAndCutsTheDigits()
		{
			Assert.Equal(new[] {
				"numAmount:1234567|1234567|1,234,567",
				"numAmount:-1234.5678|-1234.5678|-1,234.56",
				"numAmount:12ab3.4.5|123.4.5|123.45",
				"numAmount:1,2,3,4|1,2,3,4|1,234",
				"numCount:-98765.4x|-987654|-987,654",
				"numRate:1234.5678|1234.5678|1234.567",
				"numRate:3.|3.|3" },
				Site.Browse(Site.Get("TextBoxes.aspx"), Typing));
		}
	}
}
