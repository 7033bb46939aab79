using System.Collections.Generic;
using GALMETRA.DataManagement.SmartMatching.Normalization;

namespace GALMETRA.DataManagement.SmartMatching.Aliases
{
    /// <summary>
    /// Decision-equivalent headers that are neither chemical- nor unit-synonyms: Simple Format
    /// names the data column "Value" while the dictionary calls it "Concentration".
    /// Group membership grants fuzzy headroom only — it never auto-fills.
    /// </summary>
    public static class FieldSynonymRules
    {
        /// <summary>
        /// Each group's index is its id, so reordering the groups changes the values GroupId
        /// returns.
        /// </summary>
        private static readonly string[][] Groups =
        {
            new[] { "value", "result", "concentration", "measured value", "result value", "reading" },
            new[] { "comment", "comments", "remark", "remarks", "note", "notes", "lab comment", "lab comments" },
            new[] { "sample id", "sample identifier", "field sample id", "sample number", "sample name" },
            new[] { "parameter", "analyte", "determinand", "constituent", "parameter name" },
            new[] { "qualifier", "qualifiers", "data qualifier", "lab qualifier", "result qualifier", "flag" },
            new[] { "unit", "units", "uom", "unit of measure" },
            new[] { "date", "sample date", "sampling date", "date sampled", "collection date", "date collected", "collected date" },
        };

        /// <summary>
        /// Disjoint groups on purpose: an overlap would let the bonus fire for pairs like
        /// parameter vs sample id, which is unsafe.
        /// </summary>
        private static readonly Dictionary<string, int> GroupByTerm = Build();

        /// <summary>
        /// Expects input already passed through NormalizeFieldName. Empty or unknown names return
        /// -1, which belongs to no group.
        /// </summary>
        public static int GroupId(string normalizedFieldName)
        {
            if (string.IsNullOrEmpty(normalizedFieldName)) return -1;
            return GroupByTerm.TryGetValue(normalizedFieldName, out var id) ? id : -1;
        }

        private static Dictionary<string, int> Build()
        {
            var map = new Dictionary<string, int>(System.StringComparer.Ordinal);
            for (var g = 0; g < Groups.Length; g++)
            {
                foreach (var term in Groups[g])
                {
                    var key = TextNormalizer.NormalizeFieldName(term);
                    // If a term normalizes to a key already present, the first group keeps it.
                    // Terms that normalize to empty are dropped.
                    if (key.Length > 0 && !map.ContainsKey(key)) map[key] = g;
                }
            }

            return map;
        }
    }
}
