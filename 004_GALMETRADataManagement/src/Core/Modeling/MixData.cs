/*
 * Holds the range, enabled flag, description and list of portions for one mix, with no behaviour
 * of its own.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Modeling
{
	public class MixData
	{
		public string Description { get; set; }
		public int StartId { get; set; }
		public int EndId { get; set; }
		public bool Enabled { get; set; } = true;
		public List<MixPortion> Parts = new List<MixPortion>();
	}
}
