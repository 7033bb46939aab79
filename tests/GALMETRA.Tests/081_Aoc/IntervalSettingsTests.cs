using System.Drawing;
using telnetia.aoc.business;
using Xunit;

namespace GALMETRA.Tests.Aoc
{
	public class IntervalSettingsTests
	{
		// Proportional markers over a range of a single value: the value on that bound gets the
		// smallest marker instead of failing.
		[Fact]
		public void ProportionalMarkersOverAOneValueRangeTakeTheMinimumSize()
		{
			IntervalSettings s = new IntervalSettings(true) { ProportionalParameter = true, MinValue = 5, MaxValue = 5, MinMarkerSize = new Size(4, 4), MaxMarkerSize = new Size(12, 12) };

			Assert.Equal(new Size(4, 4), s.GetProportionalSize(5));
		}
	}
}
