using GALMETRA.DataManagement.TrendAnalysis;
using Xunit;

namespace GALMETRA.Tests.TrendAnalysis
{
    public class TrendStatisticsTests
    {
        [Fact]
        public void SensSlopeIsTheMedianPairwiseSlopeAndFlagsTheRise()
        {
            // Pairwise slopes of (1,1) (2,3) (3,4) (4,8): 2, 1.5, 7/3, 1, 2.5, 4; median 2.166...
            var sen = SensTest.Run(new double[] { 1, 2, 3, 4 }, new double[] { 1, 3, 4, 8 }, 1.96);

            Assert.Equal((2 + 7 / 3.0) / 2, sen.Slope, 9);
            Assert.Equal("Increasing", sen.Result.ToString());
        }

        [Fact]
        public void SensLowerLimitInterpolatesBetweenTheNeighbouringSlopes()
        {
            // Sorted slopes 1, 1.5, 2, 7/3, 2.5, 4; the lower rank (6 - 1.96 * sqrt(26 / 3)) / 2
            // is about 0.115, so the limit lies that far from 1 toward 1.5.
            var sen = SensTest.Run(new double[] { 1, 2, 3, 4 }, new double[] { 1, 3, 4, 8 }, 1.96);

            Assert.Equal(1 + (6 - 1.96 * System.Math.Sqrt(26 / 3.0)) / 2 * 0.5, sen.LowerLimit, 9);
        }

        [Fact]
        public void MannKendallWithoutTrendReportsAProbabilityOfOneHalf()
        {
            // Pairs of 2, 4, 1, 3 rise and fall three times each, so S is 0.
            var mk = MannKendallTest.Run(new System.Collections.Generic.List<double> { 2, 4, 1, 3 }, 1.96);

            Assert.Equal(0, mk.S);
            Assert.Equal(0.5, mk.Probability, 6);
        }
    }
}
