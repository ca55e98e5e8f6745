/*
 * Checks ToolUtils.IsDate and IsTime on fixed strings: only real calendar dates written yyyy-mm-dd
 * with two-digit fields, and only 24-hour times up to 23:59 with two-digit hours, pass.
 */
using Xunit;

namespace WebCtrl.Tests
{
	public class ToolUtilsTests
	{
		[Theory]
		[InlineData("2024-02-29", true)]
		[InlineData("1900-02-29", false)]
		[InlineData("2024-04-31", false)]
		[InlineData("2024-12-31", true)]
		[InlineData("2024-13-01", false)]
		[InlineData("2024-2-3", false)]
		public void IsDateTakesOnlyRealDates(string text, bool date)
		{
			Assert.Equal(date, ToolUtils.IsDate(text));
		}

		[Theory]
		[InlineData("23:59", true)]
		[InlineData("24:00", false)]
		[InlineData("8:05", false)]
		public void IsTimeTakesOnlyTimesOfTheDay(string text, bool time)
		{
			Assert.Equal(time, ToolUtils.IsTime(text));
		}
	}
}
