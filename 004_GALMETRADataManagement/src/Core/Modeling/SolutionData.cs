/*
 * Holds the same fields as Solution as plain settable values, with no range clamping, no defaults
 * other than an empty concentration dictionary, and no file writing.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Modeling
{
	public class SolutionData
	{
		public bool AutoPE { get; set; }
		public string Description { get; set; }
		public int StartId { get; set; }
		public int EndId { get; set; }
		public string NodeName { get; set; }
		public double Density { get; set; }
		public string RedoxCouple { get; set; }
		public string Units { get; set; }
		public Solution_pH PH { get; set; }
		public Solution_pe PE { get; set; }
		public double Temperature { get; set; }
		public Dictionary<string, SolutionConcentration> Concentrations { get; set; } = new Dictionary<string, SolutionConcentration>();
	}
}
