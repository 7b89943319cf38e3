/*
 * Checks that Time2FormatString shows seconds in their largest units, e.g. 3725 as one hour and
 * two minutes.
 */
using Util;
using Xunit;

namespace App.Tests
{
	public class TimeFormatTests
	{
		[Theory]
		[InlineData(3725, "1時間02分")]
		[InlineData(65, "1分05秒")]
		[InlineData(59, "59秒")]
		public void RemainingTimeIsShownInItsLargestUnits(int seconds, string expected)
		{
			Assert.Equal(expected, StringHelper.Time2FormatString(seconds));
		}
	}
}
