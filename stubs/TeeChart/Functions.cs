// Stands in for Steema.TeeChart.Functions of TeeChart for .NET: functions that compute a series
// from its DataSource series (moving average, exponential moving average, standard deviation).
using System;
using System.Collections.Generic;

namespace Steema.TeeChart.Functions
{
	/// <summary>
	/// Computes points from the source values; Period is the number of points each result uses.
	/// </summary>
	public abstract class Function
	{
		public double Period { get; set; } = 1;

		/// <summary>
		/// The (x, y) points of the function over the source's points (in source order).
		/// </summary>
		public abstract IList<KeyValuePair<double, double>> Calculate(double[] x, double[] y);

		protected int PeriodPoints
		{
			get { return Math.Max(1, (int)Math.Round(Period)); }
		}
	}

	/// <summary>
	/// The mean of each run of Period points, at the x of its last point.
	/// </summary>
	public class MovingAverage : Function
	{
		public override IList<KeyValuePair<double, double>> Calculate(double[] x, double[] y)
		{
			var result = new List<KeyValuePair<double, double>>();
			int n = PeriodPoints;
			for (int i = n - 1; i < y.Length; i++)
			{
				double sum = 0;
				for (int j = i - n + 1; j <= i; j++)
					sum += y[j];
				result.Add(new KeyValuePair<double, double>(x[i], sum / n));
			}
			return result;
		}
	}

	/// <summary>
	/// The exponential moving average with weight 2 / (Period + 1), starting at the first value.
	/// </summary>
	public class ExpMovAverage : Function
	{
		public override IList<KeyValuePair<double, double>> Calculate(double[] x, double[] y)
		{
			var result = new List<KeyValuePair<double, double>>();
			double weight = 2.0 / (PeriodPoints + 1);
			double average = 0;
			for (int i = 0; i < y.Length; i++)
			{
				average = i == 0 ? y[0] : weight * y[i] + (1 - weight) * average;
				result.Add(new KeyValuePair<double, double>(x[i], average));
			}
			return result;
		}
	}

	/// <summary>
	/// The (population) standard deviation of each run of Period points, at the x of its last point.
	/// </summary>
	public class StdDeviation : Function
	{
		public override IList<KeyValuePair<double, double>> Calculate(double[] x, double[] y)
		{
			var result = new List<KeyValuePair<double, double>>();
			int n = PeriodPoints;
			for (int i = n - 1; i < y.Length; i++)
			{
				double mean = 0;
				for (int j = i - n + 1; j <= i; j++)
					mean += y[j];
				mean /= n;
				double squares = 0;
				for (int j = i - n + 1; j <= i; j++)
					squares += (y[j] - mean) * (y[j] - mean);
				result.Add(new KeyValuePair<double, double>(x[i], Math.Sqrt(squares / n)));
			}
			return result;
		}
	}
}
