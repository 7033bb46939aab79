/*
 * Carries, as a serializable set of plain settable properties, the inputs for building a plume:
 * source query and project, per-axis column aliases and node counts, value and date columns, and
 * interpolation choices.
 */
using System;
using GALMETRA.Interpolation;

namespace GALMETRA.DataManagement.PlumeGeneratorModule
{
	[Serializable]
	public class PlumeSettings
    {
        public string QueryName { get; set; }
        public string ProjectName { get; set; }
        public InterpolatorType InterpolationType { get; set; }
		public string XColumnAlias { get; set; }
		public int XNodes { get; set; }
		public string YColumnAlias { get; set; }
		public int YNodes { get; set; }
		public string ZColumnAlias { get; set; }
		public int ZNodes { get; set; }
		public string ValueColumnAlias { get; set; }
		public string PlumeName { get; set; }
        public string DateColumnAlias { get; set; }

		public int DateGranularity { get; set; }
		public bool InterpolateLogValues { get; set; }
    }
}
