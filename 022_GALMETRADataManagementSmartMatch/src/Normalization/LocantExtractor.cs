using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace GALMETRA.DataManagement.SmartMatching.Normalization
{
    /// <summary>Extracts positional locant prefixes (1,3 / 2,4 / 2 / 3 ...) from chemical names in IUPAC nomenclature.</summary>
    public static class LocantExtractor
    {
        // locant groups: 1,3 / 2,4,5 / 2 - must be followed by a hyphen to be an isomer prefix, not part of other token types
        private static readonly Regex LocantPattern = new Regex(
            @"(?<![a-z\d])\d+(?:,\d+)*(?=-)",
            RegexOptions.Compiled);

        /// <summary>
        /// Normalized locant signature of a name: the positional prefixes joined by '|' in order of appearance.
        /// "1,3-dimethylbenzene" -> "1,3", "methylpentylnaphthalene" -> "" (no prefixes), "1,2,3,4-tetrahydro" -> "1,2,3,4".
        /// </summary>
        public static string ExtractSignature(string normalizedName)
        {
            if (string.IsNullOrEmpty(normalizedName))
            {
                return string.Empty;
            }

            List<string> locants = new List<string>();
            // Expects lowercase input, because the lookbehind tests letters only as a-z. Prefixes keep their
            // order, so "1,3-...-2-..." and "2-...-1,3-..." give different signatures.
            foreach (Match match in LocantPattern.Matches(normalizedName))
            {
                locants.Add(match.Value);
            }

            return string.Join("|", locants);
        }
    }
}
