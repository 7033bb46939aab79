/*
 * Implements IStringSimilarityScorer by delegating to FuzzySharp's static Fuzz scorers, with each
 * null argument passed as an empty string.
 */
using GALMETRA.DataManagement.SmartMatching.Abstractions;

namespace GALMETRA.DataManagement.SmartMatching.Scoring
{
    /// <summary>Default scorer, backed by the FuzzySharp library.</summary>
    public sealed class FuzzySharpScorer : IStringSimilarityScorer
    {
        /// <inheritdoc />
        public int Ratio(string a, string b)
        {
            return FuzzySharp.Fuzz.Ratio(a ?? string.Empty, b ?? string.Empty);
        }

        /// <inheritdoc />
        public int PartialRatio(string a, string b)
        {
            return FuzzySharp.Fuzz.PartialRatio(a ?? string.Empty, b ?? string.Empty);
        }

        /// <inheritdoc />
        public int TokenSortRatio(string a, string b)
        {
            // TokenSortRatio sorts the words before comparing, so "sample id" and "id sample"
            // score alike; the matcher's fuzzy composite builds on this.
            return FuzzySharp.Fuzz.TokenSortRatio(a ?? string.Empty, b ?? string.Empty);
        }

        /// <inheritdoc />
        public int TokenSetRatio(string a, string b)
        {
            return FuzzySharp.Fuzz.TokenSetRatio(a ?? string.Empty, b ?? string.Empty);
        }
    }
}
