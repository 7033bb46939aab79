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
    }
}
