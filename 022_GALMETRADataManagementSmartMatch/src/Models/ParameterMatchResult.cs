namespace GALMETRA.DataManagement.SmartMatching.Models
{
    /// <summary>Result of resolving a free text parameter against the destination vocabulary.</summary>
    public sealed class ParameterMatchResult
    {
        /// <summary>Creates a new result.</summary>
        public ParameterMatchResult(string sourceName, ChemicalRecord destination, MatchType matchType, double confidence, string explanation)
        {
            // Destination may be null when nothing matched, so read it together with MatchType,
            // Confidence and Explanation; nothing here enforces that confidence stays within 0 -
            // 100.
            SourceName = sourceName;
            Destination = destination;
            MatchType = matchType;
            Confidence = confidence;
            Explanation = explanation;
        }

        /// <summary>Original source text as passed in the request.</summary>
        public string SourceName { get; }

        /// <summary>Destination candidate; null when nothing was found.</summary>
        public ChemicalRecord Destination { get; }

        /// <summary>Which pipeline stage resolved the value.</summary>
        public MatchType MatchType { get; }

        /// <summary>0 - 100 score of the match.</summary>
        public double Confidence { get; }

        /// <summary>Short message naming the resolving rule.</summary>
        public string Explanation { get; }
    }
}
