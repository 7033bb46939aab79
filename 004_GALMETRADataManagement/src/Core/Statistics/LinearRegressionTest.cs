/*
 * Fits a least-squares line y = a + b·x to paired lists and reports its slope, intercept, squared
 * correlation and point count, all computed from five running sums gathered in one pass.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.Statistics
{
    public static class LinearRegressionTest
    {
        /// <summary>
        /// Just math, no analysis
        /// http://www.easycalculation.com/statistics/learn-regression.php
        /// </summary>
        public static LinearRegressionResult Run(List<double> x, List<double> y)
        {
            LinearRegressionResult result = new LinearRegressionResult();
            Double xSum = 0;
            Double ySum = 0;
            Double xxSum = 0;
            Double yySum = 0;
            Double xySum = 0;

            // The count of x drives the loop, so y needs at least as many values as x; any extra y
            // values are ignored.
            for (int i = 0; i < x.Count; i++)
            {
                xSum += x[i];

                ySum += y[i];

                xxSum += x[i] * x[i];

                yySum += y[i] * y[i];

                xySum += x[i] * y[i];

                result.PointCount++;
            }

            if(xSum == 0 && ySum == 0)
            {
                result.Slope = 0;
                result.Y_Intercept = 0;
                result.R_Squared = 0;
            }

            // With zero or one point no line is defined, so the result comes back with Success
            // false and zero slope, intercept and r².
            if (result.PointCount <= 1)
            {
                result.Success = false;
                return result;
            }

            result.Success = true;

            double n = result.PointCount;

            // Identical x values (zero denominator) or constant y values leave no fit and give
            // zero; x or y values that merely sum to zero are fitted like any others.
            if ((n * xxSum - xSum * xSum) != 0 && (n * yySum - ySum * ySum) != 0)
            {
                // For example, the points (1,2), (2,4), (3,6) give n=3, Σx=6, Σy=12, Σx²=14,
                // Σy²=56 and Σxy=28, so the denominator is 42−36=6, the intercept is
                // (168−168)/6=0, the slope is (84−72)/6=2 and r = 12/√(6·24) = 1.
                result.Y_Intercept = (ySum * xxSum - xSum * xySum) / (n * xxSum - xSum * xSum);

                result.Slope = (n * xySum - xSum * ySum) / (n * xxSum - xSum * xSum);

                double r = ((n * xySum) - (xSum * ySum)) / Math.Sqrt((n * xxSum - (xSum * xSum)) * (n * yySum - (ySum * ySum)));

                result.R_Squared = r * r;
            }
            else
            {
                result.Slope = 0;
                result.Y_Intercept = 0;
                result.R_Squared = 0;
            }

            return result;
        }
    }

    /// <summary>
    /// Success is false only when fewer than two points were given; a true Success can still carry
    /// a zero fit when the data were degenerate.
    /// </summary>
    public struct LinearRegressionResult
    {
        public double Slope { get; set; }

        public double Y_Intercept { get; set; }

        public double R_Squared { get; set; }

        public int PointCount { get; set; }

        public bool Success { get; set; }
    }

}
