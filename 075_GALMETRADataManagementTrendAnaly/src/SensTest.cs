using System;
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.TrendAnalysis
{
    /// <summary>
    /// Calculates the Sen's slope of x,y values compared to 
    /// a zero-crossing intercept.
    /// </summary>
    public class SensTest
    {

        /// <summary>
        /// Performs the Sen's slope and y intercept calculation
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="myZValue"></param>
        /// <returns></returns>
        public static SensTestResult Run(double[] x, double[] y, double myZValue)
        {
            // x and y are paired samples; a length mismatch is rejected before any work.
            if (x.Length != y.Length)
                throw new ArgumentException("x and y arrays must be of the same length");

            // Empty input returns a default result with zero slope and None trend.
            if (x.Length == 0)
            {
                return new SensTestResult();
            }

            var N = x.Length; // Sample size
            var n = 0;
            // One slope per pair: N = 5 gives 10 slopes. Equal x values in a pair give an infinite
            // or NaN slope.
            var slopes = new double[N * (N - 1) / 2];
            var intercepts = new double[slopes.Length];
            for (int i = 0; i < N - 1; i++)
            {
                for (int j = i + 1; j < N; j++)
                {
                    slopes[n] = (y[j] - y[i]) / (x[j] - x[i]);
                    // Each pair's intercept uses that pair's own slope; the median intercept is
                    // taken separately from the median slope.
                    intercepts[n] = y[i] - x[i] * slopes[n];
                    n++;
                }
            }

            var slopesSorted = new List<double>(slopes);
            slopesSorted.Sort();

            var interceptsSorted = new List<double>(intercepts);
            interceptsSorted.Sort();

            var slope = Statistics.Quantile(slopesSorted, 0.5);
            var yTies = Statistics.GetTies(y.ToList());
            var variance = MannKendallTest.KendallVariance(N, yTies);
            // Confidence ranks come from the Mann-Kendall variance of y: with 10 slopes, z 1.96
            // and variance 10, a1 = (10 - 1.96*3.16)/2 ≈ 1.9.
            var a1 = (slopesSorted.Count - myZValue * Math.Sqrt(variance)) / 2.0;
            var l1 = GetRank(slopesSorted, a1);
            var a2 = (slopesSorted.Count + myZValue * Math.Sqrt(variance)) / 2.0;
            var l2 = GetRank(slopesSorted, a2);
            var yInt = Statistics.Quantile(interceptsSorted, 0.5);

            //Determine trend
            TrendType type = TrendType.None;
            // Increasing needs the lower limit above zero; decreasing needs the upper limit below
            // zero.
            if (slope > 0 && l1 > 0)
                type = TrendType.Increasing;
            else if (slope < 0 && l2 < 0)
                type = TrendType.Decreasing;

            return new SensTestResult()
            {
                Slope = slope,
                YIntercept = yInt,
                LowerLimit = l1,
                UpperLimit = l2,
                Result = type
            };
        }

        private static double GetRank(List<double> x, double r)
        {
            // An empty list yields NaN, a rank at or below the first slope yields the first slope,
            // and a rank at or past the last slope yields the last slope.
            if (x.Count == 0)
                return double.NaN;

            if (r <= 0)
                return x[0];

            if (r >= x.Count - 1)
                return x[x.Count - 1];

            var a = r - (int)r;
            var j = (int)r;
            return x[j] + a * (x[j + 1] - x[j]);

        }

    }

    /// <summary>
    /// Represents the result of the sen's slope function;
    /// </summary>
    public struct SensTestResult
    {
        public double Slope { get; set; }
        public double YIntercept { get; set; }
        public TrendType Result { get; set; }
        public double LowerLimit { get; set; }
        public double UpperLimit { get; set; }
    }
}
