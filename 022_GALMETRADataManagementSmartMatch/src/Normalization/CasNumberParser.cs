using System.Text.RegularExpressions;

namespace GALMETRA.DataManagement.SmartMatching.Normalization
{
    /// <summary>Extracts and normalizes CAS Registry Numbers (NNNNNNN-NN-N, optional leading zero, check digit).</summary>
    public static class CasNumberParser
    {
        /// <summary>
        /// The first group allows 2 to 7 digits; \b stops a match from starting or ending inside a
        /// longer run of digits.
        /// </summary>
        private static readonly Regex CasPattern = new Regex(
            @"\b(\d{2,7})-(\d{2})-(\d)\b",
            RegexOptions.Compiled);

        /// <summary>Finds the first valid CAS number in free text; the CAS number is copied into the out param, without systemname etc.</summary>
        public static bool TryExtract(string text, out string cas)
        {
            cas = null;
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            // Candidates that fail the check digit are skipped, so a later valid number in the
            // same text can still be returned.
            foreach (Match match in CasPattern.Matches(text))
            {
                if (IsValid(match.Value))
                {
                    cas = Normalize(match.Value);
                    return true;
                }
            }

            return false;
        }

        /// <summary>True when the string is a syntactically valid CAS number including check digit.</summary>
        public static bool IsValid(string cas)
        {
            if (string.IsNullOrWhiteSpace(cas))
            {
                return false;
            }

            Match match = CasPattern.Match(cas.Trim());
            // Comparing lengths rejects strings with extra text around the number, e.g. "CAS
            // 7440-43-9".
            if (!match.Success || match.Value.Length != cas.Trim().Length)
            {
                return false;
            }

            string digits = match.Groups[1].Value + match.Groups[2].Value;
            int expectedCheckDigit = match.Groups[3].Value[0] - '0';

            // CAS check digit rule: weights counted from the last digit (of the first 9 digits) increasing by 1
            int sum = 0;
            int weight = 1;
            for (int i = digits.Length - 1; i >= 0; i--)
            {
                sum += (digits[i] - '0') * weight;
                weight++;
            }

            // Example 7440-43-9: 3*1 + 4*2 + 0*3 + 4*4 + 4*5 + 7*6 = 89, and 89 % 10 = 9 equals
            // the check digit.
            return sum % 10 == expectedCheckDigit;
        }

        /// <summary>Canonical form with a minimum of first-part digits (no leading zeros).</summary>
        public static string Normalize(string cas)
        {
            if (string.IsNullOrWhiteSpace(cas))
            {
                return string.Empty;
            }

            string trimmed = cas.Trim();
            Match match = CasPattern.Match(trimmed);
            if (!match.Success || match.Value.Length != trimmed.Length)
            {
                // Input that is not a whole CAS number comes back trimmed but otherwise unchanged.
                return trimmed;
            }

            // int.Parse drops leading zeros, so "007440-43-9" becomes "7440-43-9"; at most 7
            // digits, so it cannot overflow.
            int first = int.Parse(match.Groups[1].Value);
            return string.Format("{0}-{1}-{2}", first, match.Groups[2].Value, match.Groups[3].Value);
        }
    }
}
