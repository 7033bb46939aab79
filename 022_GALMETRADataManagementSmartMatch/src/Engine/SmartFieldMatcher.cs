/*
 * Maps source column captions onto destination field keys in up to three stages that share two
 * "used" sets, so no target key and no source caption is assigned twice. Inputs are filtered and
 * normalized first. Exact matches on normalized names run first. The synonym-group stage follows
 * if it is enabled. Last comes a fuzzy stage that scores every remaining pair once and assigns
 * them greedily, from the highest composite score down to the threshold. The injected scorer is
 * used only by the alias and fuzzy stages, and results come back sorted ordinally by destination
 * key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.SmartMatching.Abstractions;
using GALMETRA.DataManagement.SmartMatching.Aliases;
using GALMETRA.DataManagement.SmartMatching.Models;
using GALMETRA.DataManagement.SmartMatching.Normalization;

namespace GALMETRA.DataManagement.SmartMatching.Engine
{
    /// <summary>Reusable matcher that maps source columns onto destination fields.</summary>
    public sealed class SmartFieldMatcher : ISmartFieldMatcher
    {
        /// <summary>
        /// Exact and alias matches report these fixed confidences, while fuzzy matches report their
        /// composite score instead.
        /// </summary>
        private const double ExactConfidence = 100d;
        private const double AliasConfidence = 95d;
        /// <summary>
        /// PartialRatio is only considered when the shorter normalized name has at least this many
        /// characters; otherwise its score is 0.
        /// </summary>
        private const int MinPartialRatioLength = 5;
        // PartialRatio is skipped when the shorter string is less than 60% of the longer one,
        // else "brome" would match inside "4-bromobenzene"
        private const int MinPartialLengthPercent = 60;

        private readonly IStringSimilarityScorer _scorer;

        public SmartFieldMatcher(IStringSimilarityScorer scorer)
        {
            // Failing here lets the alias and fuzzy stages call the scorer without null checks.
            _scorer = scorer ?? throw new ArgumentNullException(nameof(scorer));
        }

        /// <inheritdoc />
        public IReadOnlyList<MatchResult> Match(
            IEnumerable<FieldMatchTarget> destinations,
            IEnumerable<string> sourceColumns,
            SmartMatchOptions options)
        {
            // Null options fall back to the defaults: threshold 40, with both the alias and fuzzy
            // stages enabled.
            options = options ?? new SmartMatchOptions();

            // Targets with a null or blank Key are dropped because Key is what usedTargets tracks
            // and results report; duplicate keys are kept, but once a key is used every later
            // target with that key is skipped.
            List<NormalizedTarget> targets = (destinations ?? Enumerable.Empty<FieldMatchTarget>())
                .Where(t => t != null && !string.IsNullOrWhiteSpace(t.Key))
                .Select(t => new NormalizedTarget(t))
                .ToList();

            // Ordinal Distinct removes only identical captions, so "Name" and "name" both stay and
            // compete for the same normalized target.
            List<NormalizedSource> sources = (sourceColumns ?? Enumerable.Empty<string>())
                .Where(s => !string.IsNullOrWhiteSpace(s))
                .Distinct(StringComparer.Ordinal)
                .Select(s => new NormalizedSource(s))
                .ToList();

            if (targets.Count == 0 || sources.Count == 0)
            {
                return new List<MatchResult>();
            }

            List<MatchResult> results = new List<MatchResult>();
            // usedTargets holds target keys and usedSources holds original captions; both persist
            // across stages, so a later stage never reassigns what an earlier one claimed.
            HashSet<string> usedTargets = new HashSet<string>(StringComparer.Ordinal);
            HashSet<string> usedSources = new HashSet<string>(StringComparer.Ordinal);

            // The stages run in order of decreasing certainty, so an exact hit removes both its
            // sides before the synonym or fuzzy stages can claim them.
            AssignExact(targets, sources, results, usedTargets, usedSources);

            if (options.EnableAlias)
            {
                AssignAlias(targets, sources, results, usedTargets, usedSources);
            }

            if (options.EnableFuzzy)
            {
                AssignFuzzy(targets, sources, options.AutoFillThreshold, results, usedTargets, usedSources);
            }

            return results.OrderBy(r => r.DestinationKey, StringComparer.Ordinal).ToList();
        }

        // Stage 1: scalar/equality match on normalized field names, no fuzzy scorer involved
        private static void AssignExact(
            List<NormalizedTarget> targets,
            List<NormalizedSource> sources,
            List<MatchResult> results,
            HashSet<string> usedTargets,
            HashSet<string> usedSources)
        {
            // Targets are taken in input order; if two sources normalize alike, the first unused
            // one in source order wins, e.g. "Sample ID" and "sample_id" both become "sample id"
            // and only the first is assigned.
            foreach (NormalizedTarget target in targets)
            {
                if (usedTargets.Contains(target.Key))
                {
                    continue;
                }

                NormalizedSource hit = sources.FirstOrDefault(
                    s => !usedSources.Contains(s.Original) && string.Equals(s.Normalized, target.Normalized, StringComparison.Ordinal));

                if (hit == null)
                {
                    continue;
                }

                usedTargets.Add(target.Key);
                usedSources.Add(hit.Original);
                results.Add(new MatchResult(hit.Original, target.Key, MatchType.Exact, ExactConfidence, "exact (normalized)"));
            }
        }

        // Stage 2: built-in synonym dictionary
        private void AssignAlias(
            List<NormalizedTarget> targets,
            List<NormalizedSource> sources,
            List<MatchResult> results,
            HashSet<string> usedTargets,
            HashSet<string> usedSources)
        {
            foreach (NormalizedTarget target in targets)
            {
                if (usedTargets.Contains(target.Key))
                {
                    continue;
                }

                // A negative group id means the target's name is in no synonym group, so this
                // stage skips it.
                int groupId = FieldSynonymRules.GroupId(target.Normalized);
                if (groupId < 0)
                {
                    continue;
                }

                NormalizedSource best = null;
                int bestRatio = -1;

                // Among unused sources in the same group, the highest Ratio to the target wins;
                // the strict comparison keeps the earlier source on ties, and the reported
                // confidence stays at 95 whatever the ratio.
                foreach (NormalizedSource source in sources)
                {
                    if (usedSources.Contains(source.Original) || FieldSynonymRules.GroupId(source.Normalized) != groupId)
                    {
                        continue;
                    }

                    int ratio = _scorer.Ratio(source.Normalized, target.Normalized);
                    if (ratio > bestRatio)
                    {
                        bestRatio = ratio;
                        best = source;
                    }
                }

                if (best == null)
                {
                    continue;
                }

                usedTargets.Add(target.Key);
                usedSources.Add(best.Original);
                results.Add(new MatchResult(best.Original, target.Key, MatchType.Alias, AliasConfidence, "synonym"));
            }
        }

        // GREEDY ASSIGNMENT: takes the single highest scoring pair overall, then re-runs until the best remaining pair is below threshold.
        // Unlike a per-target-then-per-column-iteration this prevents one high scoring column from stealing a target that a different column was genuinely a better fit for.
        private void AssignFuzzy(
            List<NormalizedTarget> targets,
            List<NormalizedSource> sources,
            double threshold,
            List<MatchResult> results,
            HashSet<string> usedTargets,
            HashSet<string> usedSources)
        {
            // Only pairs whose target and source are both still unused get scored, once, before
            // assignment; the cost is targets times sources scorer calls.
            List<ScoredPair> scored = new List<ScoredPair>();
            foreach (NormalizedTarget target in targets)
            {
                if (usedTargets.Contains(target.Key))
                {
                    continue;
                }

                foreach (NormalizedSource source in sources)
                {
                    if (usedSources.Contains(source.Original))
                    {
                        continue;
                    }

                    scored.Add(Score(target, source));
                }
            }

            // The break is valid because the sequence is descending, so every later pair is below
            // threshold too; e.g. with threshold 40 and pairs A-x 90, B-x 85, B-y 70, A-x is
            // taken, B-x is skipped because x is used, and B-y is taken.
            foreach (ScoredPair pair in scored.OrderByDescending(p => p.Composite).ThenByDescending(p => p.Ratio))
            {
                if (pair.Composite < threshold)
                {
                    break;
                }

                if (usedTargets.Contains(pair.Target.Key) || usedSources.Contains(pair.Source.Original))
                {
                    continue;
                }

                usedTargets.Add(pair.Target.Key);
                usedSources.Add(pair.Source.Original);
                // The confidence is the integer composite, so the explanation reads like "fuzzy 92
                // (TokenSort)".
                results.Add(new MatchResult(
                    pair.Source.Original,
                    pair.Target.Key,
                    MatchType.Fuzzy,
                    pair.Composite,
                    string.Format("fuzzy {0} ({1})", pair.Composite, pair.Winner)));
            }
        }

        private ScoredPair Score(NormalizedTarget target, NormalizedSource source)
        {
            // Ratio does not feed the composite; it only breaks ties between equal composites in
            // the fuzzy ordering.
            int tokenSort = _scorer.TokenSortRatio(source.Normalized, target.Normalized);
            int ratio = _scorer.Ratio(source.Normalized, target.Normalized);

            int minLength = Math.Min(source.Normalized.Length, target.Normalized.Length);
            int maxLength = Math.Max(source.Normalized.Length, target.Normalized.Length);
            // Integer math enforces the 60% rule: lengths 5 and 8 give 500 >= 480, so PartialRatio
            // is used; lengths 5 and 9 give 500 < 540, so partial is 0.
            int partial = minLength >= MinPartialRatioLength && minLength * 100 >= maxLength * MinPartialLengthPercent
                ? _scorer.PartialRatio(source.Normalized, target.Normalized)
                : 0;

            // Ties go to TokenSort, and when partial was skipped the composite is just the
            // TokenSortRatio.
            string winner = tokenSort >= partial ? "TokenSort" : "PartialRatio";
            int composite = Math.Max(tokenSort, partial);

            return new ScoredPair(target, source, composite, ratio, winner);
        }

        /// <summary>
        /// The DisplayName, or the Key when DisplayName is blank, is normalized for comparison,
        /// while the raw Key is kept for bookkeeping and output.
        /// </summary>
        private sealed class NormalizedTarget
        {
            public NormalizedTarget(FieldMatchTarget target)
            {
                Key = target.Key;
                Normalized = TextNormalizer.NormalizeFieldName(string.IsNullOrWhiteSpace(target.DisplayName) ? target.Key : target.DisplayName);
            }

            public string Key { get; }

            public string Normalized { get; }
        }

        /// <summary>
        /// Original serves both as the usedSources entry and as the SourceKey in results.
        /// </summary>
        private sealed class NormalizedSource
        {
            public NormalizedSource(string original)
            {
                Original = original;
                Normalized = TextNormalizer.NormalizeFieldName(original);
            }

            public string Original { get; }

            public string Normalized { get; }
        }

        private sealed class ScoredPair
        {
            public ScoredPair(NormalizedTarget target, NormalizedSource source, int composite, int ratio, string winner)
            {
                Target = target;
                Source = source;
                Composite = composite;
                Ratio = ratio;
                Winner = winner;
            }

            public NormalizedTarget Target { get; }

            public NormalizedSource Source { get; }

            public int Composite { get; }

            public int Ratio { get; }

            public string Winner { get; }
        }
    }
}
