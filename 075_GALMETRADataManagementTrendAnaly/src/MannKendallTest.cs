/*
 * Runs the Mann-Kendall trend test, either on a single series or season by season, and classifies
 * a trend by comparing the continuity-corrected Z with a caller-supplied threshold. The seasonal
 * run groups values through a month-to-season map and runs the single-series test on each group
 * that has at least two values. It then adds the S statistics and squared standard errors across
 * groups and takes the median of the within-group pairwise slopes. Normal probabilities come from
 * the charting library in the single-series run and from a local error-function approximation in
 * the seasonal run. KendallVariance and GetZ offer the same variance and Z formulas as standalone
 * helpers, and SensTest uses KendallVariance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Chemistry.Data;

namespace GALMETRA.DataManagement.TrendAnalysis
{
    /// <summary>
    /// Mann-Kendall trend analysis calculation
    /// </summary>
    public class MannKendallTest
    {
        public static MannKendallResults RunSeasonal(List<double> x, List<DateTime> dates, List<int> seasons, double myZValue)
        {
            // The seasons list maps calendar month to season id. Entry 0 is January's season and
            // entry 11 is December's, so several months may share an id.
            if (seasons.Count != 12)
                throw new ArgumentException("seasons must be an array of length exactly 12", nameof(seasons));

            // There is one bucket per distinct season id, so the number of groups equals the
            // number of distinct ids, not 12.
            var values = new Dictionary<int, List<double>>();
            foreach (var season in seasons)
            {
                if (!values.ContainsKey(season))
                    values.Add(season, new List<double>());
            }

            // Collects every pairwise slope within each season; the median below is taken over
            // them.
            var slopes = new List<double>();

            for (int i = 0; i < x.Count; i++)
            {
                // x and dates are read by the same index, so dates needs at least as many entries
                // as x. For example, a March value goes into bucket seasons[2], and values keep
                // their input order within each bucket.
                var season = seasons[dates[i].Month - 1];
                values[season].Add(x[i]);
            }

            var zList = new List<double>();
            var varList = new List<double>();
            var seList = new List<double>();
            var S = 0;
            foreach (var val in values.Values)
            {
                if (val.Count >= 2)
                {
                    var sResult = Run(val, myZValue);
                    // Slopes use the index gap within the bucket, not the date gap. For bucket {4,
                    // 7, 10} the slopes are 3/1, 6/2 and 3/1, all 3.
                    for (int k = 0; k < val.Count - 1; k++)
                        for (int j = k + 1; j < val.Count; j++)
                            slopes.Add((val[j] - val[k]) / (j - k));
                    S += sResult.S;
                    // A group whose Z is NaN is left out of the count below, but its variance and
                    // standard error are still added.
                    if (!double.IsNaN(sResult.Z))
                        zList.Add(sResult.Z);
                    varList.Add(sResult.Variance);
                    seList.Add(sResult.StandardError);
                }
            }

            // If no group produced a usable Z, for example when every bucket has fewer than two
            // values, the result is returned with default fields.
            var warn = zList.Count;
            MannKendallResults result = new MannKendallResults();
            if (warn == 0)
            {
                return result;
            }

            result.Variance = varList.Sum();
            // Squaring each standard error recovers its group variance, so sd is the square root
            // of the summed variance.
            var sd = Math.Sqrt(seList.Select(v => v * v).Sum());
            // The continuity correction moves a positive or negative S one unit toward zero before
            // dividing, as Run does for a single series.
            var z = S > 0 ? (S - 1) / sd : (S + 1) / sd;
            // This is a two-sided p-value, whereas Run stores a one-sided value.
            result.Probability = 2 * (1 - NormalCdf(Math.Abs(z)));
            result.Z = z;
            result.Result = Classify(S, z, myZValue);

            // SampleCount counts every input value, including those in buckets too small to test.
            result.SampleCount = x.Count;
            result.S = S;
            result.Slope = Statistics.Quantile(slopes, 0.5);
            return result;
        }

        /// <summary>
        /// Compute Mann-Kendal trend calculation
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static MannKendallResults Run(List<double> data, double myZValue)
        {
            var sampleCount = data.Count;
            var S = 0;
            double Z = 0;
            double SE = 0;
            double variance = 0;
            // Repeats are counted per distinct value starting at 0 on first sight, so each stored
            // number is the group size minus one.
            var dict = new Dictionary<double, int>();
            for (int i = 0; i < sampleCount; i++)
            {
                if (!dict.ContainsKey(data[i]))
                    dict.Add(data[i], 0);
                else
                    dict[data[i]]++;
            }

            // With x as group size minus one, x(x+1)(2x+7) equals c(c-1)(2c+5) for a group of c
            // equal values. A tied pair (x = 1) adds 1*2*9 = 18, and singletons add 0.
            var t = dict.Values.Select(x => x * (x + 1) * (2 * x + 7)).Sum();
            for (int k = 0; k < sampleCount - 1; k++)
            {
                for (int j = k + 1; j < sampleCount; j++)
                {
                    // S gains +1 for every later value above an earlier one and -1 for every later
                    // value below it; ties add 0.
                    S += Math.Sign(data[j] - data[k]);
                }
            }

            // For example, five values with one tied pair give (5*4*15 - 18)/18 = 282/18, about
            // 15.67.
            variance = (sampleCount * (sampleCount - 1) * (2 * sampleCount + 5) - t) / 18.0;
            SE = Math.Sqrt(variance);
            double p = 0;
            if (S == 0)
            {
                Z = 0;
                p = Normal(Z);
            }
            else if (S > 0)
            {
                // Continuity correction: a positive S is reduced by one before dividing by the
                // standard error, and a negative S is raised by one in the branch below.
                Z = (S - 1) / SE;
                // One-sided p-value in the direction of the trend.
                p = 1.0 - Normal(Z);
            }
            else
            {
                Z = (S + 1) / SE;
                p = Normal(Z);
            }

            return new MannKendallResults()
            {
                SampleCount = sampleCount,
                Variance = variance,
                S = S,
                StandardError = SE,
                Probability = p,
                Z = Z,
                Result = Classify(S, Z, myZValue)
            };
        }

        /// <summary>
        /// Both the sign of S and a Z beyond the threshold on the same side are required. With
        /// threshold 1.96 and S = 12, Z = 2.1 gives Increasing and Z = 1.5 gives None.
        /// </summary>
        private static TrendType Classify(int S, double Z, double myZValue)
        {
            if (S > 0 && Z > myZValue)
            {
                return TrendType.Increasing;
            }
            else if (S < 0 && Z < -myZValue)
            {
                return TrendType.Decreasing;
            }
            return TrendType.None;
        }

        private static double NormalCdf(double z)
        {
            // Gives the standard normal cumulative probability through the error function, Phi(z)
            // = (1 + erf(z/sqrt 2))/2.
            return 0.5 * (1 + Erf(z / Math.Sqrt(2)));
        }

        private static double Erf(double x)
        {
            // Works on |x| and restores the sign at the end, because erf is an odd function.
            double sign = Math.Sign(x);
            x = Math.Abs(x);

            double a1 = 0.254829592;
            double a2 = -0.284496736;
            double a3 = 1.421413741;
            double a4 = -1.453152027;
            double a5 = 1.061405429;
            double p = 0.3275911;

            double t = 1.0 / (1.0 + p * x);
            // A polynomial in t times exp(-x^2) approximates erf for x >= 0. At x = 0, t is 1 and
            // the coefficients sum to about 1, so y is about 0.
            double y = 1.0 - (((((a5 * t + a4) * t) + a3) * t + a2) * t + a1) * t * Math.Exp(-x * x);

            return sign * y;
        }



        /// <summary>
        /// Computes the variance of Kendall's S
        /// </summary>
        /// <param name="sampleCount"></param>
        /// <param name="ties"></param>
        /// <returns></returns>
        public static double KendallVariance(int sampleCount, List<int> ties)
        {
            // ties holds the size of each group of equal values, and each group subtracts
            // t(t-1)(2t+5). For example, 5 samples with ties {3} give (300 - 66)/18 = 13.
            double var = sampleCount * (sampleCount - 1.0) * (sampleCount * 2.0 + 5.0);
            double adjust = 0;
            for (int i = 0; i < ties.Count; i++)
            {
                adjust += ties[i] * (ties[i] - 1.0) * (2.0 * ties[i] + 5.0);
            }

            return 1.0 / 18.0 * (var - adjust);
        }

        /// <summary>
        /// Gives a continuity-corrected Z for S and its variance v. For example, s = 5 and v = 16
        /// give (5-1)/4 = 1, and s = 0 gives 0 whatever v is.
        /// </summary>
        public static double GetZ(double s, double v)
        {
            if (s > 0)
            {
                return (s - 1) / Math.Sqrt(v);
            }
            else if (s == 0)
            {
                return 0;
            }
            else
            {
                return (s + 1) / Math.Sqrt(v);
            }
        }

        private static double Normal(double val)
        {
            // A new chart object is created on each call only to reach the charting library's
            // normal distribution function.
            System.Web.UI.DataVisualization.Charting.Chart c = new System.Web.UI.DataVisualization.Charting.Chart();
            return c.DataManipulator.Statistics.NormalDistribution(val);
        }
    }
}
