/*
 * Reads the JSON that section editors save back into plain values for report building. ParamNames
 * and RatioPairs return null when their array is missing, which differs from an empty list.
 * ReliabilityRanges also returns null when nothing usable is found. EnabledIds instead falls back
 * to catalog defaults. The toggle catalogs for the calculated and reliability sections live here
 * too, as id, label and default-on triples.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GALMETRA.DataManagement.QcReportModule
{
    internal static class QcSectionConfig
    {
        public const string ParametersKey = "parameters";
        public const string ItemsKey = "items";
        public const string PairsKey = "pairs";
        public const string RangesKey = "ranges";

        public static IReadOnlyList<string> ParamNames(JObject config)
        {
            JArray array = config?[ParametersKey] as JArray;
            if (array == null) return null;
            var result = new List<string>(array.Count);
            foreach (JToken token in array)
            {
                string name = (string)token["name"];
                // Entries whose name is missing or blank are skipped.
                if (!string.IsNullOrWhiteSpace(name)) result.Add(name);
            }
            return result;
        }

        public static IReadOnlyList<(string Num, string Den)> RatioPairs(JObject config)
        {
            JArray array = config?[PairsKey] as JArray;
            if (array == null) return null;
            var result = new List<(string, string)>();
            foreach (JToken token in array)
            {
                // A pair without an "on" flag counts as on; pairs with a blank numerator or
                // denominator are dropped.
                bool on = (bool?)token["on"] ?? true;
                string num = (string)token["num"];
                string den = (string)token["den"];
                if (on && !string.IsNullOrWhiteSpace(num) && !string.IsNullOrWhiteSpace(den))
                    result.Add((num, den));
            }
            return result;
        }

        public static IReadOnlyList<string> RatioNames(JObject config)
        {
            IReadOnlyList<(string Num, string Den)> pairs = RatioPairs(config);
            if (pairs == null) return null;
            var result = new List<string>(pairs.Count);
            // Names join the two parts with a slash, so num "Ca" and den "Mg" give "Ca/Mg".
            foreach (var pair in pairs) result.Add(pair.Num + "/" + pair.Den);
            return result;
        }

        public static IReadOnlyDictionary<string, QcRangeOverride> ReliabilityRanges(JObject config)
        {
            JObject ranges = config?[RangesKey] as JObject;
            if (ranges == null) return null;
            var result = new Dictionary<string, QcRangeOverride>();
            foreach (JProperty prop in ranges.Properties())
            {
                // Non-object values are skipped, as are objects with neither min nor max; either
                // bound alone is kept.
                if (!(prop.Value is JObject entry)) continue;
                double? min = (double?)entry["min"];
                double? max = (double?)entry["max"];
                if (min.HasValue || max.HasValue)
                    result[prop.Name] = new QcRangeOverride(min, max);
            }
            // An empty result is returned as null, the same as a missing ranges object.
            return result.Count == 0 ? null : result;
        }

        public static HashSet<string> EnabledIds(JObject config, IReadOnlyList<QcToggleItem> catalog)
        {
            JObject items = config?[ItemsKey] as JObject;
            var enabled = new HashSet<string>();
            foreach (QcToggleItem item in catalog)
            {
                bool on = item.DefaultOn;
                // Same rule as the checked-list editor's Load: a stored flag overrides the default
                // only when the id is present, so both agree on what is on.
                if (items != null && items[item.Id] != null) on = (bool)items[item.Id];
                if (on) enabled.Add(item.Id);
            }
            return enabled;
        }
    }

    internal readonly struct QcToggleItem
    {
        public QcToggleItem(string id, string label, bool defaultOn)
        {
            Id = id;
            Label = label;
            DefaultOn = defaultOn;
        }

        public string Id { get; }
        public string Label { get; }
        public bool DefaultOn { get; }
    }

    internal static class QcCalculatedItems
    {
        public const string Anions = "sum-anions";
        public const string Cations = "sum-cations";
        public const string Electroneutrality = "electroneutrality";

        /// <summary>
        /// These ids are the JSON keys saved under "items"; all three default to on.
        /// </summary>
        public static readonly IReadOnlyList<QcToggleItem> All = new[]
        {
            new QcToggleItem(Anions, "Sum of anions (meq/L)", true),
            new QcToggleItem(Cations, "Sum of cations (meq/L)", true),
            new QcToggleItem(Electroneutrality, "Electroneutrality (%)", true),
        };
    }

    internal static class QcReliabilityItems
    {
        /// <summary>
        /// Reliability toggles use each definition's id as their label.
        /// </summary>
        public static readonly IReadOnlyList<QcToggleItem> All =
            QcReliability.Defs.Select(def => new QcToggleItem(def.Id, def.Id, def.DefaultOn)).ToList();
    }
}
