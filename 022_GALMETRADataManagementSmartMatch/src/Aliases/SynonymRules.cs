using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.SmartMatching.Aliases
{
    /// <summary>
    /// Ambiguity-free spelling families only, swapped as substrings of the normalized name.
    /// <c>-ide</c> and <c>-ate</c>/<c>-ite</c> are deliberately never unified
    /// (chlorophenol vs chlorophenate names different analytes).
    /// </summary>
    public static class SynonymRules
    {
        /// <summary>
        /// Each family is applied to all keys produced so far, so names hit by several families
        /// expand to every combination.
        /// </summary>
        private static readonly (string From, string To)[] Families =
        {
            ("sulph", "sulf"),
            ("ethene", "ethylene"),
            ("aluminium", "aluminum"),
            ("caesium", "cesium"),
        };

        /// <summary>
        /// Candidate normalized keys for a source string: itself plus any family swaps in either direction.
        /// </summary>
        public static IReadOnlyCollection<string> Expand(string normalized)
        {
            var keys = new HashSet<string>(StringComparer.Ordinal);
            // Empty input yields an empty set, so it can never match any key.
            if (string.IsNullOrEmpty(normalized)) return keys;
            keys.Add(normalized);

            foreach (var family in Families)
            {
                var snapshot = new List<string>(keys);
                foreach (var source in snapshot)
                {
                    // Replace swaps every occurrence at once. "sulphur sulfate" yields "sulfur
                    // sulfate" and "sulphur sulphate", but no other mixes.
                    if (source.Contains(family.From)) keys.Add(source.Replace(family.From, family.To));
                    if (source.Contains(family.To)) keys.Add(source.Replace(family.To, family.From));
                }
            }

            return keys;
        }
    }
}
