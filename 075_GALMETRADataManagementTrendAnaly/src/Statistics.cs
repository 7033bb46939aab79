/*
 * Holds shared numeric helpers for the trend tests: a linearly interpolated quantile used for
 * median slopes and intercepts, an inverse normal lookup through the charting library, and a tie
 * counter that reports group sizes for variance corrections.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.TrendAnalysis
{
    public class Statistics
    {
        public static double Quantile(List<double> values, double fraction)
        {
            if (values.Count == 0)
                return double.NaN;

            if (values.Count == 1)
                return values[0];

            // The caller's list is sorted in place, so the caller sees its order changed.
            values.Sort();
            // Interpolates between neighbours at position (Count-1)*fraction. For example,
            // {1,2,3,4} at 0.5 gives k = 1.5, a = 2, b = 3 and a result of 2.5.
            var k = (values.Count - 1) * fraction;
            var a = values[(int)k];
            var b = values[(int)k + 1];
            if (a == b || k % 1 == 0)
                return a;

            var f = k % 1;
            return a + (b - a) * f;
        }

        public static double InverseNormal(double value)
        {
            System.Web.UI.DataVisualization.Charting.Chart c = new System.Web.UI.DataVisualization.Charting.Chart();
            return c.DataManipulator.Statistics.InverseNormalDistribution(value);
        }

        /// <summary>
        /// Returns the size of each run of equal values in ascending value order and skips
        /// singletons, so {4,1,4,4,2,2} gives [2,3]. The input list is copied before sorting.
        /// </summary>
        public static List<int> GetTies(List<double> x)
        {
            if (x == null || x.Count == 0)
                return new List<int>();

            double prev = 0.0;
            bool foundTies = false;

            var xSorted = new List<double>(x);
            xSorted.Sort();
            prev = xSorted[0];
            var ties = new List<int>();
            for (int i = 1; i < xSorted.Count; i++)
            {
                if (xSorted[i] == prev && !foundTies)
                {
                    ties.Add(2);
                    foundTies = true;
                }
                else if (xSorted[i] == prev)
                {
                    ties[ties.Count - 1]++;
                }
                else
                {
                    prev = xSorted[i];
                    foundTies = false;
                }
            }

            return ties;
        }
    }
}
