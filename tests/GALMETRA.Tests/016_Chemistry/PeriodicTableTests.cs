/*
 * Checks that a formula weight is the sum of each element's atomic weight times its count, and
 * that an unknown symbol gives NaN with an error naming it.
 */
using GALMETRA.DataManagement.Chemistry;
using Xunit;

namespace GALMETRA.Tests.Chemistry
{
    public class PeriodicTableTests
    {
        [Fact]
        public void FormulaWeightSumsTheElementsAndStopsAtAnUnknownOne()
        {
            string error;
            // CaCO3: 40.078 + 12.011 + 3 * 15.999.
            Assert.Equal(100.086, PeriodicTable.FormulaWeight("CaCO3", out error), 3);
            Assert.Null(error);

            Assert.True(double.IsNaN(PeriodicTable.FormulaWeight("NaXq", out error)));
            Assert.Contains("Xq", error);
        }
    }
}
