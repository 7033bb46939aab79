using System;
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>
    /// Assembles the native QC report from a model + the ordered/enabled visible-section list,
    /// applying per-section config to the matching model data. Pure (no UI, no file I/O), so it is
    /// unit-testable.
    ///
    /// Contract for the List-based sections:
    ///   - config present  -> subset and ORDER the rows by the configured parameter/name list;
    ///   - config absent   -> all rows in builder order (nothing is dropped).
    /// Calculated / QC Summary: enabled item ids decide membership (nothing enabled = omit).
    /// </summary>
    public static class QcReportComposer
    {
        /// <summary>Applies section states to the model. Model-derived sections are mutated in place.</summary>
        public static Composition Compose(QcReportModel model, IReadOnlyList<QcSectionState> states)
        {
            // With no states, no section is included, and the model is returned without any config
            // applied.
            states = states ?? new List<QcSectionState>();
            // Config below is applied from all states, so a section's config takes effect even
            // when it is excluded.
            var ordered = states.Where(s => s != null && s.Included && s.Id != null)
                                .OrderBy(s => s.Order).Select(s => s.Id).ToList();
            // A null model still yields the section order.
            if (model == null) return new Composition(null, ordered);

            // When ids are duplicated, the first state wins.
            var byId = states.Where(s => s != null && s.Id != null).GroupBy(s => s.Id)
                             .ToDictionary(g => g.Key, g => g.First());

            if (byId.TryGetValue("summary-chem", out var sc))
                model.SummaryChemistry = SelectByKeyOrder(model.SummaryChemistry, r => r.Key, QcSectionConfig.ParamNames(sc.Config));

            if (byId.TryGetValue("major-ions", out var mi))
                model.MajorIons = SelectByKeyOrder(model.MajorIons, r => r.Key, QcSectionConfig.ParamNames(mi.Config));

            if (byId.TryGetValue("ratios", out var rt))
                model.Ratios = SelectByKeyOrder(model.Ratios, r => r.Name, QcSectionConfig.RatioNames(rt.Config));

            if (byId.TryGetValue("calculated", out var cc))
                model.Calculated = KeepEnabled(model.Calculated, r => r.Key, QcSectionConfig.EnabledIds(cc.Config, QcCalculatedItems.All));

            if (byId.TryGetValue("reliability", out var rl))
                model.Reliability = KeepEnabled(model.Reliability, r => r.Name, QcSectionConfig.EnabledIds(rl.Config, QcReliabilityItems.All));

            return new Composition(model, ordered);
        }

        /// <summary>No config -> all rows, builder order. Config list -> only those present, in config order.</summary>
        private static List<T> SelectByKeyOrder<T>(List<T> rows, Func<T, string> keyOf, IReadOnlyList<string> order)
        {
            // Null config returns the same list instance. An empty config list returns no rows.
            if (order == null) return rows;
            var map = new Dictionary<string, T>();
            // Rows with null keys are dropped, and for duplicate keys only the first row is kept.
            foreach (var r in rows) { var k = keyOf(r); if (k != null && !map.ContainsKey(k)) map[k] = r; }
            var kept = new List<T>(order.Count);
            // Configured names not in the model are skipped. A name repeated in the config repeats
            // the row.
            foreach (var k in order) if (k != null && map.TryGetValue(k, out var r)) kept.Add(r);
            return kept;
        }

        /// <summary>
        /// Rows with a null key never survive.
        /// </summary>
        private static List<T> KeepEnabled<T>(List<T> rows, Func<T, string> keyOf, System.Collections.Generic.HashSet<string> enabled) =>
            rows.Where(r => { var k = keyOf(r); return k != null && enabled.Contains(k); }).ToList();

        /// <summary>Result bundle: the composed model and the ordered included section ids.</summary>
        public sealed class Composition
        {
            public Composition(QcReportModel model, IReadOnlyList<string> orderedIncludedIds) { Model = model; OrderedIncludedIds = orderedIncludedIds; }
            public QcReportModel Model { get; }
            public IReadOnlyList<string> OrderedIncludedIds { get; }
        }
    }
}
