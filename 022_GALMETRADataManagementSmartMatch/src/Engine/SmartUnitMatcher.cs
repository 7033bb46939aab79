/*
 * Matches each source unit to one of the supplied candidate unit strings. It tries, in order,
 * equal normalized text, then the same canonical synonym group, then the highest Ratio score at or
 * above AutoFillThreshold. Blank candidates are dropped and duplicates removed by their original
 * text. Sources that match nothing are left out of the results. Unlike parameter matching, there
 * is no ambiguity margin: the first candidate with the top score wins.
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
    public sealed class SmartUnitMatcher : ISmartUnitMatcher
    {
        private const double DeterministicConfidence = 100;

        private readonly IStringSimilarityScorer _scorer;

        public SmartUnitMatcher(IStringSimilarityScorer scorer)
        {
            _scorer = scorer ?? throw new ArgumentNullException(nameof(scorer));
        }

        public IReadOnlyList<MatchResult> Match(IEnumerable<string> sourceUnits, IEnumerable<string> candidateUnits, SmartMatchOptions options)
        {
            options = options ?? new SmartMatchOptions();
            // Duplicates are removed before normalization, so two spellings that normalize alike
            // stay as separate candidates; the earlier one wins in each stage.
            var candidates = (candidateUnits ?? Enumerable.Empty<string>())
                .Where(c => !string.IsNullOrWhiteSpace(c))
                .Distinct(StringComparer.Ordinal)
                .Select(c => new NormalizedUnit(c))
                .ToList();

            var results = new List<MatchResult>();
            // With no candidates, sources are not examined at all.
            if (candidates.Count == 0) return results;

            foreach (var raw in sourceUnits ?? Enumerable.Empty<string>())
            {
                if (string.IsNullOrWhiteSpace(raw)) continue;
                var match = MatchOne(new NormalizedUnit(raw), candidates, options);
                if (match != null) results.Add(match);
            }

            return results;
        }

        private MatchResult MatchOne(NormalizedUnit source, List<NormalizedUnit> candidates, SmartMatchOptions options)
        {
            // Exact wins over alias.
            var exact = candidates.FirstOrDefault(c => string.Equals(c.Normalized, source.Normalized, StringComparison.Ordinal));
            // FirstOrDefault makes candidate order decide between candidates that normalize to the
            // same text.
            if (exact != null) return new MatchResult(source.Original, exact.Original, MatchType.Exact, DeterministicConfidence, "exact (normalized)");

            if (options.EnableAlias)
            {
                // Both sides are compared by canonical form, so a source and a candidate in the
                // same synonym group match even when neither is the group's first entry.
                var alias = candidates.FirstOrDefault(c => string.Equals(c.Canonical, source.Canonical, StringComparison.Ordinal));
                if (alias != null) return new MatchResult(source.Original, alias.Original, MatchType.Alias, DeterministicConfidence, "alias '" + source.Canonical + "'");
            }

            if (!options.EnableFuzzy) return null;

            NormalizedUnit best = null;
            var bestScore = 0;
            foreach (var candidate in candidates)
            {
                var score = _scorer.Ratio(source.Normalized, candidate.Normalized);
                // The strict comparison keeps the earlier candidate on ties, and a score of 0 can
                // never be chosen.
                if (score <= bestScore) continue;
                bestScore = score;
                best = candidate;
            }

            // Below the threshold there is no result at all, not a low-confidence one.
            if (best == null || bestScore < options.AutoFillThreshold) return null;
            return new MatchResult(source.Original, best.Original, MatchType.Fuzzy, bestScore, $"fuzzy {bestScore} (Ratio)");
        }

        private sealed class NormalizedUnit
        {
            public NormalizedUnit(string original)
            {
                Original = original;
                Normalized = TextNormalizer.NormalizeUnit(original);
                Canonical = UnitSynonymRules.Canonicalize(Normalized);
            }

            public string Original { get; }
            public string Normalized { get; }
            public string Canonical { get; }
        }
    }
}
