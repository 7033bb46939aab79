// Stands in for System.Web.UI.DataVisualization.Charting.Chart of System.Web.DataVisualization
// (not in Mono): the chart's data manipulator with its statistics formulas.
using System;

namespace System.Web.UI.DataVisualization.Charting
{
    public class Chart
    {
        public DataManipulator DataManipulator { get; } = new DataManipulator();
    }

    public class DataManipulator
    {
        public StatisticFormula Statistics { get; } = new StatisticFormula();
    }

    /// <summary>
    /// The standard normal distribution: its cumulative probability and its inverse.
    /// </summary>
    public class StatisticFormula
    {
        /// <summary>
        /// P(Z &lt;= zValue) for a standard normal Z: 0.5 * erfc(-z / sqrt(2)), with the
        /// complementary error function of Numerical Recipes (erfcc, error below 1.2e-7).
        /// </summary>
        public double NormalDistribution(double zValue)
        {
            double x = -zValue / Math.Sqrt(2.0);
            double z = Math.Abs(x);
            double t = 1.0 / (1.0 + 0.5 * z);
            double erfc = t * Math.Exp(-z * z - 1.26551223 + t * (1.00002368 + t * (0.37409196 + t * (0.09678418 + t * (-0.18628806
                + t * (0.27886807 + t * (-1.13520398 + t * (1.48851587 + t * (-0.82215223 + t * 0.17087277)))))))));
            if (x < 0) erfc = 2.0 - erfc;
            return 0.5 * erfc;
        }

        /// <summary>
        /// The z for which P(Z &lt;= z) is the probability, by Acklam's rational approximation
        /// (relative error below 1.2e-9).
        /// </summary>
        public double InverseNormalDistribution(double probability)
        {
            if (probability <= 0 || probability >= 1)
            {
                throw new ArgumentOutOfRangeException(nameof(probability), "The probability must lie between 0 and 1.");
            }
            double[] a = { -3.969683028665376e+01, 2.209460984245205e+02, -2.759285104469687e+02, 1.383577518672690e+02, -3.066479806614716e+01, 2.506628277459239e+00 };
            double[] b = { -5.447609879822406e+01, 1.615858368580409e+02, -1.556989798598866e+02, 6.680131188771972e+01, -1.328068155288572e+01 };
            double[] c = { -7.784894002430293e-03, -3.223964580411365e-01, -2.400758277161838e+00, -2.549732539343734e+00, 4.374664141464968e+00, 2.938163982698783e+00 };
            double[] d = { 7.784695709041462e-03, 3.224671290700398e-01, 2.445134137142996e+00, 3.754408661907416e+00 };
            const double low = 0.02425;
            if (probability < low)
            {
                double q = Math.Sqrt(-2 * Math.Log(probability));
                return (((((c[0] * q + c[1]) * q + c[2]) * q + c[3]) * q + c[4]) * q + c[5]) / ((((d[0] * q + d[1]) * q + d[2]) * q + d[3]) * q + 1);
            }
            if (probability > 1 - low)
            {
                double q = Math.Sqrt(-2 * Math.Log(1 - probability));
                return -(((((c[0] * q + c[1]) * q + c[2]) * q + c[3]) * q + c[4]) * q + c[5]) / ((((d[0] * q + d[1]) * q + d[2]) * q + d[3]) * q + 1);
            }
            double r = probability - 0.5, s = r * r;
            return (((((a[0] * s + a[1]) * s + a[2]) * s + a[3]) * s + a[4]) * s + a[5]) * r / (((((b[0] * s + b[1]) * s + b[2]) * s + b[3]) * s + b[4]) * s + 1);
        }
    }
}
