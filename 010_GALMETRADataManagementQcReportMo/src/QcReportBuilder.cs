/*
 * Assembles a QcReportModel from a QcReportInput in a single Build pass. It reads the analysis
 * collection and derives sums, electroneutrality and TDS through Calculations. With these it fills
 * the metadata, summary chemistry, calculated values, major-ion rows, ratio rows, exceedance lists
 * and reliability rows. Each configurable set (summary parameters, major ions, ratio pairs) falls
 * back to a built-in default when the input leaves it null. Every analyte read goes through Conc,
 * Raw or Measured, which return null when the collection is absent, lacks the parameter or holds
 * NaN. Missing data therefore reaches the model as null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Units;

namespace GALMETRA.DataManagement.QcReportModule
{
    public sealed class QcReportBuilder
    {
        private readonly QcReportInput _in;
        /// <summary>
        /// May be null; every read below checks A first or uses the null-conditional operator.
        /// </summary>
        private IAnalysisCollection A => _in.Analyses;

        /// <summary>
        /// The input is required; all of its collection properties may still be null and are
        /// handled in Build.
        /// </summary>
        public QcReportBuilder(QcReportInput input) { _in = input ?? throw new ArgumentNullException(nameof(input)); }

        public QcReportModel Build()
        {
            var m = new QcReportModel();

            // Each Calculations result passes through ToNull, so a NaN or infinite result is
            // stored as a missing value.
            double? sumAnions = ToNull(Calculations.SumOfAnions(A, ConcentrationUnits.meqPerL, out string note));
            double? sumCations = ToNull(Calculations.SumOfCations(A, ConcentrationUnits.meqPerL, out note));
            double? electroneutrality = ToNull(Calculations.Electroneutrality(A, out note));
            double? calcTds = ToNull(Calculations.TotalDissolvedSolids(A, ConcentrationUnits.mgPerL, out note));
            // Measured TDS is converted to mg/L so it shares a unit with the calculated TDS in the
            // residual check.
            double? measTds = Conc(KnownParameters.TDS, ConcentrationUnits.mgPerL);
            // Conductivity is taken in its stored unit with no conversion, and the two
            // conductivity reliability ratios use it as stored.
            double? cond = Raw(KnownParameters.Conductivity);

            // A missing sample, or a date left at DateTime.MinValue, counts as no sample date.
            DateTime? sampleDate = A?.Sample != null && A.Sample.Date > DateTime.MinValue ? A.Sample.Date : (DateTime?)null;
            m.Metadata.SampleId = A?.Sample?.Name;
            m.Metadata.SampleDate = sampleDate;
            m.Metadata.AnalysisDate = _in.AnalysisDate;
            m.Metadata.Station = _in.Station;
            // Fractional days: a sample taken at 08:00 on day 1 and analysed at 20:00 on day 3
            // gives 2.5. The result is negative if the analysis date comes first.
            if (sampleDate.HasValue && _in.AnalysisDate.HasValue)
                m.Metadata.HoldingTimeDays = (_in.AnalysisDate.Value - sampleDate.Value).TotalDays;
            if (_in.MetadataExtras != null)
                m.Metadata.Extra.AddRange(_in.MetadataExtras);

            // SummaryChemistry: the configurable Measured parameters (default 5).
            if (_in.SummaryParams != null)
                foreach (var p in _in.SummaryParams)
                {
                    // Custom summary entries skip nulls and use the parameter name as the label.
                    // The catalog branch still adds a row when a default parameter is null, and
                    // Measured gives that row a null value.
                    if (p != null) m.SummaryChemistry.Add(Measured(p.Name, p));
                }
            else
                foreach (var d in QcReportCatalog.SummaryDefaults)
                    m.SummaryChemistry.Add(Measured(d.Param?.Name ?? d.Label, d.Param));
            // These values are already null wherever the underlying calculation was missing or not
            // finite.
            m.Calculated.Add(new LabelValue("Sum of anions", sumAnions, "meq/L", null, "sum-anions"));
            m.Calculated.Add(new LabelValue("Sum of cations", sumCations, "meq/L", null, "sum-cations"));
            m.Calculated.Add(new LabelValue("Electroneutrality", electroneutrality, "%", null, "electroneutrality"));

            // Each ion is converted to three units separately, so one failed conversion leaves
            // only that cell null.
            foreach (var p in _in.MajorIonParams ?? QcReportCatalog.MajorIonParams)   // configurable Ions supply
            {
                if (p == null) continue; // skip empty rows
                m.MajorIons.Add(new IonRow
                {
                    Name = p.Name,
                    Key = p.InternalName,
                    MgL   = Conc(p, ConcentrationUnits.mgPerL),
                    MmolL = Conc(p, ConcentrationUnits.mmolPerL),
                    MeqL  = Conc(p, ConcentrationUnits.meqPerL),
                });
            }

            // The default pairs take the Cl/Br denominator from the input's BrParameter; if that
            // is null, Conc yields null and both ratios of the row are null.
            foreach (var r in _in.RatioPairs ?? DefaultRatios()) m.Ratios.Add(Ratio(r.Name, r.Num, r.Den));
            // Missing sample or analysis dates are passed as DateTime.MinValue.
            m.HoldingViolations = QcExceedances.GetHoldingTimeExceedances(A, A?.Sample?.Date ?? DateTime.MinValue, _in.AnalysisDate ?? DateTime.MinValue);
            m.RangeViolations   = QcExceedances.GetNaturalOccurrenceExceedances(A);
            m.BelowMdl          = QcExceedances.GetBelowMdl(A, _in.MdlByParameterId);

            // QC summary checks from the fixed reference ranges.
            m.Reliability = QcReliability.Evaluate(new QcNumbers
            {
                Electroneutrality = electroneutrality,
                MeasuredTds = measTds,
                CalculatedTds = calcTds,
                Conductivity = cond,
                SumCations = sumCations,
                NaMeq = Meq(KnownParameters.Na), KMeq = Meq(KnownParameters.K),
                CaMeq = Meq(KnownParameters.Ca), MgMeq = Meq(KnownParameters.Mg),
                ClMeq = Meq(KnownParameters.Cl), SO4Meq = Meq(KnownParameters.SO4),
            }, _in.ReliabilityRanges);
            return m;
        }

        /// <summary>
        /// Converts from the record's stored unit to the requested one. It returns null when the
        /// parameter or collection is missing, the stored value is NaN, or the conversion result is
        /// not finite.
        /// </summary>
        private double? Conc(IParameter p, IUnitItem unit)
        {
            if (p == null || A == null || !A.ContainsParameter(p)) return null; // absent
            var a = A[p];
            if (double.IsNaN(a.Value)) return null; // empty record ("-")
            return ToNull(ConcentrationConverter.Convert(a.Unit, unit, a.Value, p));
        }
        /// <summary>
        /// Milliequivalents per litre, as used by the reliability ion checks.
        /// </summary>
        private double? Meq(IParameter p) => Conc(p, ConcentrationUnits.meqPerL);

        /// <summary>Stored analyte value in its STORED unit (no conversion); used for cond/EC.</summary>
        private double? Raw(IParameter p)
        {
            // Same absence rules as Conc, but the value is returned without unit conversion.
            if (p == null || A == null || !A.ContainsParameter(p)) return null; // absent
            double v = A[p].Value;
            return double.IsNaN(v) ? null : (double?)v;
        }

        private LabelValue Measured(string label, IParameter p)
        {
            // An absent parameter still produces a row with its label and key, so the summary
            // keeps a place for it with no value.
            if (p == null || A == null || !A.ContainsParameter(p)) return new LabelValue(label, null, null, null, p?.InternalName);
            var a = A[p];
            // Unit text and display format come from the record's parameter, or from the requested
            // one when the record has none; the value itself is not converted.
            var param = a.Parameter ?? p;
            double? v = double.IsNaN(a.Value) ? (double?)null : a.Value; // preserve empty rows as "-"
            return new LabelValue(label, v, param.Unit?.ShortName, param.DisplayFormat, p.InternalName);
        }

        /// <summary>
        /// The mass ratio uses mg/L and the molar ratio uses mmol/L. Div makes either one null when
        /// a side is missing or the denominator is zero.
        /// </summary>
        private RatioRow Ratio(string name, IParameter a, IParameter b) => new RatioRow
        {
            Name = name,
            MassRatio = QcReliability.Div(Conc(a, ConcentrationUnits.mgPerL), Conc(b, ConcentrationUnits.mgPerL)),
            MolarRatio = QcReliability.Div(Conc(a, ConcentrationUnits.mmolPerL), Conc(b, ConcentrationUnits.mmolPerL)),
        };

        private IEnumerable<QcRatioInput> DefaultRatios()
        {
            yield return new QcRatioInput("Ca/Mg", KnownParameters.Ca, KnownParameters.Mg);
            yield return new QcRatioInput("Ca/SO4", KnownParameters.Ca, KnownParameters.SO4);
            yield return new QcRatioInput("Na/Cl", KnownParameters.Na, KnownParameters.Cl);
            yield return new QcRatioInput("Cl/Br", KnownParameters.Cl, _in.BrParameter);
        }

        /// <summary>
        /// Maps every non-finite result to null, so later code only has to check HasValue.
        /// </summary>
        private static double? ToNull(double v) => (double.IsNaN(v) || double.IsInfinity(v)) ? (double?)null : v;
    }

    /// <summary>Fixed section contents. Callers may override the configurable sets
    /// (summary/ions/ratios) at run time.</summary>
    internal static class QcReportCatalog
    {
        /// <summary>Summary parameter defaults: Temperature, pH_Field, Conductivity, TDS, Measured Alk.</summary>
        public static IReadOnlyList<QcSummaryDefault> SummaryDefaults { get; } = new[]
        {
            new QcSummaryDefault("Temperature",              KnownParameters.Temperature),
            new QcSummaryDefault("pH",                       KnownParameters.pH_Field),
            new QcSummaryDefault("Conductivity",             KnownParameters.Conductivity),
            new QcSummaryDefault("Total dissolved solids",   KnownParameters.TDS),
            new QcSummaryDefault("Measured alkalinity",      KnownParameters.MeasuredAlkalinity),
        };

        /// <summary>Summary parameter set used when not overridden.</summary>
        public static IReadOnlyList<IParameter> SummaryParams { get; } =
            SummaryDefaults.Select(d => d.Param).Where(p => p != null).ToList();

        /// <summary>Major-ion parameter set used when not overridden.</summary>
        public static IReadOnlyList<IParameter> MajorIonParams { get; } = new IParameter[]
        { KnownParameters.Na, KnownParameters.K, KnownParameters.Ca, KnownParameters.Mg,
          KnownParameters.Cl, KnownParameters.SO4,
          KnownParameters.GetParameter("KEY_NO3", ParameterType.Measured), KnownParameters.HCO3 }
            .Where(p => p != null).ToList();

        /// <summary>All native ion ratios.</summary>
        public static IReadOnlyList<(string, string)> RatioPairs { get; } = new[]
        {
            ("Ca", "Mg"), ("Ca", "SO4"), ("Na", "Cl"), ("Cl", "Br"),
        };
    }

    /// <summary>
    /// Label is a fallback heading, used when Param is null and has no name of its own.
    /// </summary>
    internal struct QcSummaryDefault
    {
        public QcSummaryDefault(string label, IParameter param) { Label = label; Param = param; }
        public string Label { get; }
        public IParameter Param { get; }
    }
}
