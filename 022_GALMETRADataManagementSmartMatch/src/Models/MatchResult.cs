namespace GALMETRA.DataManagement.SmartMatching.Models
{
    /// <summary>One confident source-column to target mapping produced by SmartFieldMatcher.</summary>
    public sealed class MatchResult
    {
        /// <summary>Creates a new result.</summary>
        public MatchResult(string sourceKey, string destinationKey, MatchType matchType, double confidence, string explanation)
        {
            // From SmartFieldMatcher, Confidence is 100 for exact and 95 for synonym matches;
            // fuzzy matches carry the integer composite score, so it has no fractional part.
            SourceKey = sourceKey;
            DestinationKey = destinationKey;
            MatchType = matchType;
            Confidence = confidence;
            Explanation = explanation;
        }

        /// <summary>Source column caption as it appeared in the input collection.</summary>
        public string SourceKey { get; }

        /// <summary>Key of the chosen target.</summary>
        public string DestinationKey { get; }

        /// <summary>Which stage produced this mapping.</summary>
        public MatchType MatchType { get; }

        /// <summary>0 - 100 score of the mapping.</summary>
        public double Confidence { get; }

        /// <summary>Short human readable reason, e.g. "synonym" or "fuzzy 92 (TokenSort)".</summary>
        public string Explanation { get; }
    }
}
