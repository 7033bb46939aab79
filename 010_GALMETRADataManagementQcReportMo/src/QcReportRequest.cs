using System.Collections.Generic;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>Input bag for building the QC report. Null name lists are passed on unresolved;
    /// `Br` in RatioPairs resolves to the optional-key Br parameter when present.</summary>
    public sealed class QcReportRequest
    {
        /// <summary>
        /// A null list is passed on as null, which is kept distinct from an empty list.
        /// </summary>
        public IReadOnlyList<string> MetadataParamNames { get; set; }
        public IReadOnlyList<string> SummaryParamNames { get; set; }
        public IReadOnlyList<string> MajorIonParamNames { get; set; }

        /// <summary>
        /// Names are resolved one by one, and the row label is "num/denom" exactly as given here.
        /// </summary>
        public IReadOnlyList<(string num, string denom)> RatioPairs { get; set; }

        // Per-sample range overrides for the reliability tests.
        public IReadOnlyDictionary<string, QcRangeOverride> ReliabilityRanges { get; set; }

        /// <summary>
        /// This is one shared instance. Setting its properties changes the request for every Build
        /// call that has none of its own.
        /// </summary>
        public static QcReportRequest Defaults { get; } = new QcReportRequest();
    }

    /// <summary>Optional min/max pair the user supplied for one reliability test. Either bound may be
    /// null (open-ended).</summary>
    public struct QcRangeOverride
    {
        /// <summary>
        /// A null bound means that side is open-ended.
        /// </summary>
        public QcRangeOverride(double? min, double? max) { Min = min; Max = max; }
        public double? Min { get; }
        public double? Max { get; }
    }
}
