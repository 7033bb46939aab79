/*
 * Chooses a readable step between axis ticks. The range divided by the allowed tick count is
 * rounded up to 1, 2, 5 or 10 times a power of ten, and that step is kept in Interval. The
 * instance methods then snap values down or up to multiples of that step. The log methods snap to
 * powers of ten and do not use the step.
 */
using System;

namespace GALMETRA.Common
{
    /// <summary>
    /// Intelligently calculates graph vertical and horizontal tick frequencies. Making graphs easier to read.
    /// </summary>
    public class IntervalCalculator
    {
        public double Interval { get; private set; }
        /// <summary>
        /// Returns the next order of magnitude
        /// </summary>
        public double Magnitude
        {
            get
            {
                // Example: an Interval of 100 gives 2, and an Interval of 200 gives 3.
                return Math.Ceiling(Math.Log10(Interval));
            }
        }

        /// <summary>
        /// Creates a new interval calculator
        /// </summary>
        public IntervalCalculator(double range, int maxNumberOfTicks)
        {
            // A zero range would make the logarithm below undefined, so the step falls back to 1.
            if(range == 0)
            {
                Interval = 1;
                return;
            }

            double pureInterval = range / maxNumberOfTicks;

            // baseVal is the power of ten at or below the raw step, and val is its leading factor
            // from 1 up to 10. Example: range 730 with 10 ticks gives a raw step of 73, baseVal 10
            // and val 7.3, so the branches below pick 100.
            double baseVal = Math.Pow(10.0, Math.Floor(Math.Log(pureInterval) / Math.Log(10)));
            double val = pureInterval / baseVal;

            if (val > 5)
                Interval = 10.0 * baseVal;
            else if (val > 2)
                Interval = 5.0 * baseVal;
            else if (val > 1)
                Interval = 2.0 * baseVal;
            else
                Interval = baseVal;
        }

        public double NearestIntervalBelow(double v)
        {
            if(Interval == 0) return 0;

            // Example with Interval 100: v 730 gives 700 here and 800 from NearestIntervalAbove. A
            // value already on a multiple comes back unchanged from both.
            double number = Math.Floor(v / Interval);
            return Interval * number;
        }
        public double NearestIntervalAbove(double v)
        {
            if(Interval == 0) return 0;

            double number = Math.Ceiling(v / Interval);
            return Interval * number;
        }

        public double NearestLogBelow(double v)
        {
            // Example: 730 gives 100 here and 1000 from NearestLogAbove. An exact power such as
            // 1000 gives 1000 here but 10000 above.
            return Math.Pow(10.0, Math.Floor(Math.Log10(v)));
        }
        public double NearestLogAbove(double v)
        {
            return 10.0 * Math.Pow(10.0, Math.Floor(Math.Log10(v)));
        }
    }
}
