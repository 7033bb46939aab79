/*
 * Three static normalizers turn names into comparable canonical forms using invariant lowercasing
 * and whitespace collapsing, and each returns an empty string for null or whitespace input. Field
 * names also treat _ - . / as spaces and have diacritics stripped. Chemical names get dash
 * variants unified, micro signs turned into 'u' and four Greek letters spelled out. Units get
 * micro mapped to 'u' and lose spaces around slashes.
 */
using System.Globalization;
using System.Text;

namespace GALMETRA.DataManagement.SmartMatching.Normalization
{
    /// <summary>Culture-invariant string normalization used before any scorer or alias lookup.</summary>
    public static class TextNormalizer
    {
        /// <summary>Lowercases, replaces whitespace _ - . / with single spaces, removes diacritics, collapses whitespace.</summary>
        public static string NormalizeFieldName(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            // Diacritics are stripped after lowercasing, so "Température" becomes "temperature".
            string folded = RemoveDiacritics(value.Trim().ToLowerInvariant());
            StringBuilder sb = new StringBuilder(folded.Length);
            bool lastWasSeparator = false;

            foreach (char c in folded)
            {
                if (IsSeparator(c))
                {
                    // The flag is set only after something has been written, so leading separators
                    // add nothing and a run of them collapses; the space is written only before
                    // the next kept character, so trailing separators vanish, e.g. "__Sample--ID."
                    // gives "sample id".
                    lastWasSeparator = sb.Length > 0;
                    continue;
                }

                if (lastWasSeparator)
                {
                    sb.Append(' ');
                    lastWasSeparator = false;
                }

                sb.Append(c);
            }

            return sb.ToString();
        }

        /// <summary>For IUPAC chemical names: trim, lowercase, normalize dash variants to '-', spell out greek letters, collapse whitespace; no space around semicolons.</summary>
        public static string NormalizeChemicalName(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            string prepared = value.Trim().ToLowerInvariant();

            // Dash variants become ASCII '-' so names typed with typographic hyphens compare equal
            // to plain ones; micro and mu become 'u' as in unit normalization.
            StringBuilder dashFixed = new StringBuilder(prepared.Length);
            foreach (char c in prepared)
            {
                switch (c)
                {
                    case '‐': // hyphen variants and minus sign
                    case '‑':
                    case '–':
                    case '—':
                    case '−':
                        dashFixed.Append('-');
                        break;
                    case 'µ': // micro sign
                    case 'μ': // greek letter mu
                        dashFixed.Append('u');
                        break;
                    case 'α':
                        dashFixed.Append("alpha");
                        break;
                    case 'β':
                        dashFixed.Append("beta");
                        break;
                    case 'γ':
                        dashFixed.Append("gamma");
                        break;
                    case 'δ':
                        dashFixed.Append("delta");
                        break;
                    default:
                        dashFixed.Append(c);
                        break;
                }
            }

            StringBuilder sb = new StringBuilder(dashFixed.Length);
            bool lastWasWhitespace = false;
            foreach (char c in dashFixed.ToString())
            {
                if (char.IsWhiteSpace(c))
                {
                    lastWasWhitespace = sb.Length > 0;
                    continue;
                }

                if (lastWasWhitespace)
                {
                    // single space kept between words; no space before/after semicolon
                    if (c != ';' && sb.Length > 0 && sb[sb.Length - 1] != ';')
                    {
                        sb.Append(' ');
                    }

                    lastWasWhitespace = false;
                }

                sb.Append(c);
            }

            return sb.ToString();
        }

        /// <summary>Normalizes unit strings for comparison: lowercase, normalize micro signs, collapse whitespace, no space around slashes.</summary>
        public static string NormalizeUnit(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            // Micro signs are replaced before the whitespace pass, so "µg / L" ends up "ug/l".
            string prepared = value.Trim().ToLowerInvariant().Replace('µ', 'u').Replace('μ', 'u');

            StringBuilder sb = new StringBuilder(prepared.Length);
            bool lastWasWhitespace = false;
            foreach (char c in prepared)
            {
                if (char.IsWhiteSpace(c))
                {
                    lastWasWhitespace = sb.Length > 0;
                    continue;
                }

                if (lastWasWhitespace)
                {
                    // Same rule as for semicolons in chemical names: "mg / l" becomes "mg/l",
                    // while "mg l" keeps its single space.
                    if (c != '/' && sb.Length > 0 && sb[sb.Length - 1] != '/')
                    {
                        sb.Append(' ');
                    }

                    lastWasWhitespace = false;
                }

                sb.Append(c);
            }

            return sb.ToString();
        }

        private static bool IsSeparator(char c)
        {
            // Whitespace, underscore, hyphen, dot and slash all count as word breaks for field
            // names only.
            return char.IsWhiteSpace(c) || c == '_' || c == '-' || c == '.' || c == '/';
        }

        private static string RemoveDiacritics(string text)
        {
            // FormD splits accented letters into a base letter plus combining marks, so dropping
            // NonSpacingMark characters keeps only the base letters.
            string normalized = text.Normalize(NormalizationForm.FormD);
            StringBuilder sb = new StringBuilder(normalized.Length);

            foreach (char c in normalized)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(c);
                }
            }

            // Recomposing to FormC returns any remaining decomposed sequences to their composed
            // form.
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
