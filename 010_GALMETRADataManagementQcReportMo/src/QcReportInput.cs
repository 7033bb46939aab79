using System;
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>Inputs for building the QC report.</summary>
    public sealed class QcReportInput
    {
        /// <summary>The loaded sample.</summary>
        public ISample Sample { get; set; }

        /// <summary>Date the sample was analysed.</summary>
        public DateTime? AnalysisDate { get; set; }

        /// <summary>Station name.</summary>
        public string Station { get; set; }

        /// <summary>Analyses for the sample.</summary>
        public IAnalysisCollection Analyses { get; set; }

        /// <summary>Bromide parameter used in the Cl/Br ratio.</summary>
        public IParameter BrParameter { get; set; }

        /// <summary>Optional extra metadata rows (custom fields).</summary>
        public IReadOnlyList<LabelValue> MetadataExtras { get; set; }

        /// <summary>Configurable Summary parameters. Null = catalog defaults (Temp, pH, Cond, TDS, Alk).</summary>
        public IReadOnlyList<IParameter> SummaryParams { get; set; }
        /// <summary>Configurable Ions parameters. Null = catalog defaults (Na, K, Ca, Mg, Cl, SO4, NO3, HCO3).</summary>
        public IReadOnlyList<IParameter> MajorIonParams { get; set; }
        /// <summary>Configurable Ion-ratio pairs. Null = catalog defaults (Ca/Mg, Ca/SO4, Na/Cl, Cl/Br).</summary>
        public IReadOnlyList<QcRatioInput> RatioPairs { get; set; }
        /// <summary>Reliability range overrides keyed by check id.</summary>
        public IReadOnlyDictionary<string, QcRangeOverride> ReliabilityRanges { get; set; }

        /// <summary>Detection limit per parameter id, used for the below-MDL section.</summary>
        public IReadOnlyDictionary<int, double?> MdlByParameterId { get; set; } = new Dictionary<int, double?>();

        /// <summary>
        /// Default is one shared instance, so changing it would affect every input that did not set
        /// its own.
        /// </summary>
        public QcReportOptions Options { get; set; } = QcReportOptions.Default;
    }

    /// <summary>One configurable major-ion ratio (numerator over denominator).</summary>
    public struct QcRatioInput
    {
        /// <summary>
        /// A null Num or Den makes both ratios of this pair null.
        /// </summary>
        public QcRatioInput(string name, IParameter num, IParameter den) { Name = name; Num = num; Den = den; }

        /// <summary>
        /// The composer's ratio config selects and orders rows by this Name.
        /// </summary>
        public string Name { get; }
        public IParameter Num { get; }
        public IParameter Den { get; }
    }

    /// <summary>
    /// This class has no members yet, so every instance behaves alike.
    /// </summary>
    public sealed class QcReportOptions
    {
        public static QcReportOptions Default { get; } = new QcReportOptions();
    }
}
