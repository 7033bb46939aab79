/*
 * Checks the tick interval chosen for a range and the snapping helpers built on it.
 */
using GALMETRA.Common;
using Xunit;

namespace GALMETRA.Tests.Common
{
    public class IntervalCalculatorTests
    {
        [Theory]
        [InlineData(37, 10, 5)]
        [InlineData(73, 10, 10)]
        [InlineData(1.5, 10, 0.2)]
        [InlineData(0, 10, 1)]
        public void PicksOneTwoOrFiveTimesAPowerOfTen(double range, int ticks, double interval)
        {
            // Range over ticks is rounded up to 1, 2 or 5 times a power of ten: 3.7 gives 5, 7.3
            // gives 10 and 0.15 gives 0.2. A zero range falls back to 1.
            Assert.Equal(interval, new IntervalCalculator(range, ticks).Interval, 10);
        }

        [Fact]
        public void SnapsToIntervalsAndPowersOfTen()
        {
            var calculator = new IntervalCalculator(37, 10);

            // With an interval of 5, 12 snaps down to 10 and up to 15, and −3 snaps down to −5. A
            // value that is already a power of ten stays as it is.
            Assert.Equal(10, calculator.NearestIntervalBelow(12));
            Assert.Equal(-5, calculator.NearestIntervalBelow(-3));
            Assert.Equal(15, calculator.NearestIntervalAbove(12));
            Assert.Equal(1000, calculator.NearestLogAbove(350), 6);
            Assert.Equal(100, calculator.NearestLogAbove(100), 6);
        }
    }
}
