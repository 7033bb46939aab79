/*
 * Turns a set of computed chemistry numbers into pass/fail QC rows. Each entry in Defs pairs a
 * check id with a reference range and a delegate that derives the checked value from QcNumbers.
 * Evaluate runs every definition in table order, replacing its bounds when the caller supplies an
 * override under the same id. The null-propagating helpers Sub, Mul, Div and Pct turn any missing
 * input or zero denominator into null, which Evaluate reports as a check that did not run.
 * QcReliabilityThreshold holds the effective bounds, does the comparison and formats the
 * expected-range text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>
    /// Data-reliability / QC evaluation of ion ratios and conductance checks against fixed reference
    /// ranges; pure and testable. Min and Max are OPTIONAL to account for one-sided rows
    /// (e.g. K/Na has no minimum, Ca/SO4 has no maximum).
    /// </summary>
    public static class QcReliability
    {
        /// <summary>The fixed reference ranges (Built-In defaults). Values are as printed (percent for
        /// the percent-based rows). Min/Max may be null for one-sided rows.</summary>
        internal static readonly IReadOnlyList<QcReliabilityDef> Defs = new[]
        {
            new QcReliabilityDef("Electroneutrality",            defaultOn: true,  percent: true,  abs: true,  min: null,  max: 5,   c => c.Electroneutrality),
            new QcReliabilityDef("Measured/calculated TDS residual", defaultOn: true, percent: true, @abs: true, min: null, max: 5,
                n => Mul(Div(Sub(n.MeasuredTds, n.CalculatedTds), n.MeasuredTds), 100)),
            new QcReliabilityDef("TDS/Conductivity ratio",        defaultOn: false, percent: false, @abs: false, min: 0.55, max: 0.75,
                n => Div(n.MeasuredTds, n.Conductivity)),
            new QcReliabilityDef("Conductivity/Cation ratio",     defaultOn: false, percent: false, @abs: false, min: 90, max: 110,
                n => Div(n.Conductivity, n.SumCations)),
            new QcReliabilityDef("K/Na ratio",                    defaultOn: false, percent: true,  abs: false, min: null, max: 20,
                n => Pct(n.KMeq, n.NaMeq, n.KMeq)),
            new QcReliabilityDef("Mg/Ca ratio",                   defaultOn: false, percent: true,  abs: false, min: null, max: 40,
                n => Pct(n.MgMeq, n.CaMeq, n.MgMeq)),
            new QcReliabilityDef("Ca/SO4 ratio",                  defaultOn: false, percent: true,  abs: false, min: 50, max: null,
                n => Pct(n.CaMeq, n.CaMeq, n.SO4Meq)),
            new QcReliabilityDef("Na/Cl ratio",                   defaultOn: false, percent: true,  abs: false, min: 50, max: null,
                n => Pct(n.NaMeq, n.NaMeq, n.ClMeq)),
        };

        /// <summary>
        /// Returns one row per definition in Defs order, whatever its DefaultOn flag says. Pass can
        /// be true only when the check ran and the value falls inside the range.
        /// </summary>
        public static List<ReliabilityRow> Evaluate(QcNumbers n,
            IReadOnlyDictionary<string, QcRangeOverride> overrides = null)
        {
            var rows = new List<ReliabilityRow>(Defs.Count);
            foreach (var d in Defs)
            {
                // An override replaces only the bounds; whether the sign is dropped still comes
                // from the definition.
                var thr = ThresholdFor(d, overrides);
                double? value = d.Compute(n);
                // A null, NaN or infinite result counts as not run, so Value is stored as null and
                // Pass stays false.
                bool ran = value.HasValue && !double.IsNaN(value.Value) && !double.IsInfinity(value.Value);
                rows.Add(new ReliabilityRow
                {
                    Name = d.Id,
                    Expected = thr.ExpectedText(d.Percent),
                    Value = ran ? value : (double?)null,
                    Ran = ran,
                    Pass = ran && thr.Pass(value.Value),
                    Percent = d.Percent,
                });
            }
            return rows;
        }

        internal static QcReliabilityThreshold ThresholdFor(QcReliabilityDef d,
            IReadOnlyDictionary<string, QcRangeOverride> overrides)
        {
            // An override replaces both bounds together, so a null Min in it leaves that side
            // unchecked even if the default had a minimum.
            if (overrides != null && overrides.TryGetValue(d.Id, out var o))
                return new QcReliabilityThreshold { Min = o.Min, Max = o.Max, Abs = d.Abs };
            return new QcReliabilityThreshold { Min = d.Min, Max = d.Max, Abs = d.Abs };
        }

        /// <summary>
        /// Null if either operand is missing, so the TDS residual is null unless both TDS values
        /// exist.
        /// </summary>
        internal static double? Sub(double? a, double? b) => (a.HasValue && b.HasValue) ? a - b : null;
        internal static double? Mul(double? a, double b) => a.HasValue ? a * b : null;
        /// <summary>
        /// Returns null on a zero denominator as well as on missing operands, so a ratio never
        /// becomes infinite here.
        /// </summary>
        internal static double? Div(double? a, double? b) => (a.HasValue && b.HasValue && b.Value != 0) ? a / b : null;
        /// <summary>
        /// Computes part / (a + b) * 100. For the K/Na row, K is the part and Na + K the sum, so K
        /// = 1 and Na = 4 meq give 1 / 5 * 100 = 20 %. That fails the default "&lt; 20" because the
        /// bounds are exclusive.
        /// </summary>
        internal static double? Pct(double? part, double? a, double? b) =>
            (part.HasValue && a.HasValue && b.HasValue && (a.Value + b.Value) != 0) ? part / (a.Value + b.Value) * 100.0 : null;
    }

    /// <summary>Fixed definition of one reference QC ratio/conductance check.</summary>
    internal sealed class QcReliabilityDef
    {
        public QcReliabilityDef(string id, bool defaultOn, bool percent, bool abs, double? min, double? max,
            Func<QcNumbers, double?> compute)
        {
            Id = id; DefaultOn = defaultOn; Percent = percent; Abs = abs; Min = min; Max = max; Compute = compute;
        }
        public string Id { get; }
        public bool DefaultOn { get; }
        public bool Percent { get; }
        public bool Abs { get; }
        public double? Min { get; }
        public double? Max { get; }
        public Func<QcNumbers, double?> Compute { get; }
    }

    /// <summary>A (Min,Max) pair in the fixed range convention (null = that bound unchecked).</summary>
    internal struct QcReliabilityThreshold
    {
        public double? Min, Max;
        public bool Abs;
        public bool Pass(double x)
        {
            // With Abs set, the sign is dropped first, so an electroneutrality of -4 % is tested
            // as 4 and passes "< 5".
            double v = Abs ? Math.Abs(x) : x;
            // Both bounds are exclusive, so a value exactly equal to Min or Max fails; a null
            // bound is not tested.
            return (!Min.HasValue || v > Min.Value) && (!Max.HasValue || v < Max.Value);
        }
        /// <summary>Two-sided: "a - b". One-sided: "&lt; b" / "&gt; a".</summary>
        public string ExpectedText(bool percent)
        {
            string u = percent ? " %" : "";
            // Examples: 0.55 and 0.75 without percent give "0.55 - 0.75"; only Max 5 with percent
            // gives "< 5 %"; with no bounds the text is empty.
            if (Min.HasValue && Max.HasValue) return F(Min.Value) + " - " + F(Max.Value) + u;
            if (Max.HasValue) return "< " + F(Max.Value) + u;
            if (Min.HasValue) return "> " + F(Min.Value) + u;
            return "";
        }
        /// <summary>
        /// Uses invariant culture and at most three decimals, so the text does not change with the
        /// machine's locale.
        /// </summary>
        private static string F(double v) => v.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
