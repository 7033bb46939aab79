/*
 * Holds the settings for a temperature series: its method, linear range and step count, or an
 * explicit list of values.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.Modeling
{
	public class TemperatureData
	{
		public bool Enabled { get; set; }
		public ReactionMethod Method { get; set; }
		public double LinearFrom { get; set; }
		public double LinearTo { get; set; }
		public int LinearStepCount { get; set; }
		public List<double> ValueList { get; set; } = new List<double>();
	}
}
