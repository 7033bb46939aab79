/*
 * Maps a normalized unit string to the first entry of its group; for example 'ppb' and 'µg/l' both
 * become 'ug/l', and 'g/m3' becomes 'mg/l'. Lookup is an exact ordinal match, so a string outside
 * every group is returned unchanged.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.SmartMatching.Aliases
{
    /// <summary>
    /// Lock-3 unit equivalents: each group maps its variants to the group's first entry.
    /// </summary>
    public static class UnitSynonymRules
    {
        private static readonly string[][] Groups =
        {
            new[] { "su", "s.u.", "ph", "ph units", "ph unit", "standard units", "standard unit" },
            new[] { "us/cm", "umho/cm", "umhos/cm", "micromhos/cm", "microsiemens/cm" },
            new[] { "mg/l caco3", "mg/l as caco3", "mg caco3/l", "ppm as caco3" },
            new[] { "ug/l", "ppb", "µg/l" },
            new[] { "mg/l", "ppm", "g/m3" },
        };

        private static readonly Dictionary<string, string> Canonical = BuildCanonicalMap();

        public static string Canonicalize(string normalizedUnit)
        {
            // Null or empty input is passed straight back, so callers may get null from this
            // method.
            if (string.IsNullOrEmpty(normalizedUnit)) return normalizedUnit;
            return Canonical.TryGetValue(normalizedUnit, out var canonical) ? canonical : normalizedUnit;
        }

        private static Dictionary<string, string> BuildCanonicalMap()
        {
            var map = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var group in Groups)
            {
                var canonical = group[0];
                // The first entry also maps to itself. If a variant appeared in two groups, the
                // later group would overwrite it.
                foreach (var variant in group) map[variant] = canonical;
            }

            return map;
        }
    }
}
