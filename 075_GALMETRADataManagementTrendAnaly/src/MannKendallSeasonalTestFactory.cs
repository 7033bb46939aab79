/*
 * Defines a three-way trend verdict and a mutable struct that bundles a trend test's statistics
 * with its verdict.
 */
namespace GALMETRA.DataManagement.TrendAnalysis
{
    public enum TrendType { None, Increasing, Decreasing };

    public struct MannKendallResults
    {
        public int S, SampleCount;
        public double Z, Variance, Probability, Slope, StandardError;
        public TrendType Result;
    }
}
