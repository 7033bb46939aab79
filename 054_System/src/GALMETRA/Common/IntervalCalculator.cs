/*
 * Picks an axis tick spacing of 1, 2, 5 or 10 times a power of ten for a range, and snaps values
 * to multiples of that spacing or to powers of ten.
 */
using System;

namespace GALMETRA.Common
{
  public class IntervalCalculator {
    public double Interval { get; private set; }
    public double Magnitude {
      get { return Math.Ceiling(Math.Log10(Interval)); }
    }

    /// <summary>
    /// Example: range 37 with 5 ticks gives 7.4, exponent 1, fraction 7.4 &gt; 5, so Interval is
    /// 10. A zero range gives Interval 1.
    /// </summary>
    public IntervalCalculator(double range, int maxNumberOfTicks) {
      if (range == 0.0) {
        Interval = 1.0;
        return;
      }
      // Find approximate interval size
      double tentativeIntervalSize = range / maxNumberOfTicks;


      // Scale tentative value to value between 1 and 10
      double exponent = Math.Pow(10, Math.Floor(Math.Log(tentativeIntervalSize) / Math.Log(10)));
      double intervalFraction = tentativeIntervalSize / exponent;

      // Round interval size to 1, 2, 5 or 10 times 10^x
      if (intervalFraction > 5.0) {
        Interval = 10.0 * exponent;
      }
      else if (intervalFraction > 2.0) {
        Interval = 5.0 * exponent;
      }
      else if (intervalFraction > 1.0) {
        Interval = 2.0 * exponent;
      }
      else {
        Interval = exponent;
      }
    }

    public double NearestIntervalBelow(double v) {
      if (Interval == 0.0) return 0.0;
      // With Interval 10, v = 37 gives 30 here and 40 from NearestIntervalAbove; multiples return
      // themselves.
      double interval = Math.Floor(v / Interval);
      return Interval * interval;
    }
    public double NearestIntervalAbove(double v) {
      if (Interval == 0.0) return 0.0;
      double interval = Math.Ceiling(v / Interval);
      return Interval * interval;
    }
    public double NearestLogBelow(double v) {
      return Math.Pow(10, Math.Floor(Math.Log10(v)));
    }
    public double NearestLogAbove(double v) {
      double exponent = Math.Pow(10, Math.Floor(Math.Log(v) / Math.Log(10)));
      // Exact powers stay unchanged: 100 gives 100, 150 gives 1000.
      if (exponent < v) exponent = exponent * 10;
      return exponent;
    }
  }
}
