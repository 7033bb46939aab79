/*
 * Computes Spearman's rank correlation of two equal-length series. Each series is turned into
 * ranks, with tied values sharing an averaged rank, and the coefficient is 1 - 6*sum(d^2)/(n^3 -
 * n) over the rank differences.
 */
using System;

namespace GALMETRA.DataManagement.TrendAnalysis
{
    public static class SpearmanRank
    {
        /// <summary>
        /// Runs the test
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static double Run(double[] x, double[] y)
        {

            double[] xRank = Rank(x);
            double[] yRank = Rank(y);

            double dum = 0.0;
            int n = x.Length;
            for (int i = 0; i < n; i++)
            {
                dum = dum + Math.Pow(xRank[i] - yRank[i], 2);
            }

            // For example, x = {1,2,3} and y = {3,2,1} give differences -2, 0 and 2, a sum of 8,
            // and 1 - 48/24 = -1.
            return (1 - (6 * dum) / (Math.Pow(n, 3) - n));
        }

        /// <summary>
        /// Ranks the data for each x value;
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public static double[] Rank(double[] x)
        {
            // Each rank is 1 plus the number of smaller values plus half the number of other equal
            // values. For {3,1,3}, both 3s get 1 + 1 + 0.5 = 2.5, and the pass is quadratic in the
            // length.
            double[] rank = new double[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                int tie = 0;
                double rnk = 1;
                for (int j = 0; j < x.Length; j++)
                {
                    if (i == j) continue;

                    if (x[i] > x[j])
                    {
                        rnk += 1.0;
                    }
                    else if (x[i] == x[j])
                    {
                        tie++;
                    }
                }

                if (tie > 0)
                {
                    rnk += tie / 2.0;
                }
                rank[i] = rnk;
            }
            return rank;
        }

    }
}
