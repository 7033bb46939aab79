/*
 * Matches source parameter names to dictionary chemicals through an ordered cascade: exact
 * normalized name, then CAS, then alias, then fuzzy scoring. The first three stages report a fixed
 * confidence of 100. A fuzzy result needs a score at or above AutoFillThreshold and a lead over
 * any different runner-up of at least AmbiguityMargin. The dictionary is read once at
 * construction. Each Match call builds the alias index, the exact map and the precomputed
 * candidates once and shares them across all inputs. Inputs with no safe match are dropped, so the
 * result list can be shorter than the input.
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
    public sealed class SmartParameterMatcher : ISmartParameterMatcher
    {
        /// <summary>
        /// Confidence given to exact, CAS and alias hits; fuzzy hits carry their integer score
        /// instead.
        /// </summary>
        private const double DeterministicConfidence = 100;

        /// <summary>
        /// Minimum Ratio at which one significant token counts as covered by another.
        /// </summary>
        private const int TokenCoverageThreshold = 82;
        /// <summary>
        /// Tokens shorter than 4 characters, or containing any digit, are not significant. For
        /// example 'chloride' counts, while '1', 'di' and 'ph' do not.
        /// </summary>
        private const int SignificantTokenLength = 4;

        private readonly IReadOnlyList<ChemicalRecord> _records;
        private readonly IStringSimilarityScorer _scorer;

        public SmartParameterMatcher(IChemicalDictionarySource dictionary, IStringSimilarityScorer scorer)
        {
            if (dictionary == null) throw new ArgumentNullException(nameof(dictionary));
            _scorer = scorer ?? throw new ArgumentNullException(nameof(scorer));
            // GetChemicals is called only here, so later changes to the source are not seen. A
            // null list becomes empty, and Match then returns no results.
            _records = dictionary.GetChemicals() ?? new List<ChemicalRecord>();
        }

        public IReadOnlyList<ParameterMatchResult> Match(IEnumerable<ParameterMatchInput> sources, SmartMatchOptions options)
        {
            options = options ?? new SmartMatchOptions();
            var results = new List<ParameterMatchResult>();
            // An empty dictionary returns before the custom alias file is read.
            if (_records.Count == 0) return results;

            // The custom alias file is loaded again on every Match call; a blank or missing path
            // gives an empty alias set.
            var index = new ChemicalAliasIndex(_records, CustomAliasFile.Load(options.CustomAliasFilePath));
            var exact = BuildExactMap();
            var candidates = _records.Select(r => new Candidate(r)).ToList();

            foreach (var source in sources ?? Enumerable.Empty<ParameterMatchInput>())
            {
                if (source == null || string.IsNullOrWhiteSpace(source.Name)) continue;
                var result = MatchOne(source, options, index, exact, candidates);
                // Unmatched inputs add nothing, so callers must pair results with inputs through
                // the source name each result carries.
                if (result != null) results.Add(result);
            }
            return results;
        }

        private ParameterMatchResult MatchOne(
            ParameterMatchInput input,
            SmartMatchOptions options,
            ChemicalAliasIndex index,
            Dictionary<string, List<ChemicalRecord>> exact,
            List<Candidate> candidates)
        {
            var normalized = TextNormalizer.NormalizeChemicalName(input.Name);
            if (normalized.Length == 0) return null;

            // Lock 1: exact after normalization. Ambiguous exact stays ambiguous (never guess).
            if (exact.TryGetValue(normalized, out var exactHits))
            {
                // An ambiguous exact name returns null at once and never reaches the CAS, alias or
                // fuzzy stages, even when a CAS hint could have told the records apart.
                if (exactHits.Count > 1) return null;
                // Buckets are created only when a record is added, so a hit always has at least
                // one entry.
                return Deterministic(input.Name, exactHits[0], MatchType.Exact, "exact (normalized)");
            }

            // Locks 2 & 3.
            if (options.EnableCas)
            {
                // A valid CasHint takes precedence over a CAS number found inside the name text.
                var cas = ResolveCas(input);
                if (cas != null)
                {
                    var hit = index.ResolveByCas(cas);
                    // A CAS number that is unknown or shared by several records falls through to
                    // alias matching.
                    if (hit != null) return Deterministic(input.Name, hit, MatchType.Cas, "CAS " + cas);
                }
            }

            if (options.EnableAlias)
            {
                var aliasHit = index.ResolveByAlias(normalized, out var key);
                // The explanation reports the expanded variant that matched, which may differ in
                // spelling from the input.
                if (aliasHit != null) return Deterministic(input.Name, aliasHit, MatchType.Alias, "alias '" + key + "'");
            }

            if (!options.EnableFuzzy) return null;
            return Fuzzy(input.Name, normalized, options, candidates);
        }

        private ParameterMatchResult Fuzzy(
            string sourceName,
            string normalized,
            SmartMatchOptions options,
            List<Candidate> candidates)
        {
            // Locant signatures must be identical strings, so positional isomers whose locants
            // differ are never compared at all.
            var locants = LocantExtractor.ExtractSignature(normalized);
            var sourceCompound = IsCompound(normalized, options.CompoundTokens);
            var sourceTokens = Tokenize(normalized);
            var sourceSignificant = SignificantTokens(sourceTokens);

            Scored best = null;
            Scored runnerUp = null;

            foreach (var candidate in candidates)
            {
                // Lock 4: identical locant multiset and arity.
                if (!string.Equals(locants, candidate.Locants, StringComparison.Ordinal)) continue;
                // A compound source, marked by '+', ';' or a configured token, is compared only
                // with compound candidates. Each of the source's significant tokens must also be
                // covered by some candidate token.
                if (sourceCompound && !(candidate.IsCompound && !HasUncoveredToken(sourceSignificant, candidate.Tokens))) continue;
                // Every significant candidate token must be covered by some source token. A
                // candidate with an extra distinctive word is therefore rejected, however high its
                // overall score would be.
                if (HasUncoveredToken(candidate.SignificantTokens, sourceTokens)) continue;
                // `ide` and `ate`/`ite` of the same stem are different anions.
                if (HasAnionSuffixConflict(sourceSignificant, candidate.SignificantTokens)) continue;

                var score = ScoreName(normalized, candidate, sourceCompound, sourceSignificant);
                if (candidate.ShortName.Length > 0)
                {
                    // ShortName is only safe as a Ratio shortcut (no token-set inflation of 1,2-/1,3- isomers).
                    score = Math.Max(score, _scorer.Ratio(normalized, candidate.ShortName));
                }

                // When a new best appears, the old best becomes the runner-up unless it shares the
                // new best's Id. A score equal to the best goes to the runner-up branch, so an
                // exact tie between different records counts as ambiguous.
                if (best == null || score > best.Score)
                {
                    if (best == null || best.Record.Id != candidate.Record.Id) runnerUp = best;
                    best = new Scored(candidate.Record, score);
                }
                else if (runnerUp == null || score > runnerUp.Score)
                {
                    // Records sharing the best's Id are not treated as competitors, so duplicate
                    // entries for one record cannot block a match.
                    if (candidate.Record.Id != best.Record.Id) runnerUp = new Scored(candidate.Record, score);
                }
            }

            // For example, if AmbiguityMargin were 5, a best of 92 against a different runner-up
            // of 89 differs by only 3 and returns null.
            if (best == null || best.Score < options.AutoFillThreshold) return null;
            // NameIndexAmbiguity: near-tied distinct records must not silently overwrite managed metadata.
            if (runnerUp != null && runnerUp.Record.Id != best.Record.Id && best.Score - runnerUp.Score < options.AmbiguityMargin)
            {
                return null;
            }

            return new ParameterMatchResult(
                sourceName,
                best.Record,
                MatchType.Fuzzy,
                best.Score,
                $"fuzzy {best.Score} (Ratio)");
        }

        /// <summary>
        /// Returns plain Ratio when the source is compound or has a significant token the candidate
        /// lacks; otherwise it returns the higher of Ratio and TokenSetRatio. Token reordering is
        /// therefore allowed to help only when every distinctive word is present.
        /// </summary>
        private int ScoreName(string source, Candidate candidate, bool sourceCompound, List<string> sourceSignificant)
        {
            var best = _scorer.Ratio(source, candidate.Name);
            // Compound sources must match as a whole, and a missing distinctive token must not be
            // papered over by token reordering.
            if (sourceCompound || HasUncoveredToken(sourceSignificant, candidate.Tokens)) return best;
            return Math.Max(best, _scorer.TokenSetRatio(source, candidate.Name));
        }

        /// <summary>
        /// Returns true as soon as one needle has no straw scoring at least TokenCoverageThreshold
        /// against it. An empty needle list therefore always returns false.
        /// </summary>
        private bool HasUncoveredToken(IReadOnlyList<string> needles, IReadOnlyList<string> haystack)
        {
            foreach (var needle in needles)
            {
                var covered = false;
                foreach (var straw in haystack)
                {
                    if (_scorer.Ratio(needle, straw) >= TokenCoverageThreshold) { covered = true; break; }
                }

                if (!covered) return true;
            }

            return false;
        }

        /// <summary>Anion suffixes: <c>-ide</c> and <c>-ate</c>/<c>-ite</c> never unify.</summary>
        private static readonly string[] AnionSuffixes = { "ide", "ate", "ite" };

        /// <summary>
        /// Conflict means a source token and a candidate token share a stem but end in different
        /// anion suffixes. For example, 'chloride' and 'chlorate' both split to stem 'chlor', and
        /// 'sulfate' and 'sulfite' both split to 'sulf'.
        /// </summary>
        private static bool HasAnionSuffixConflict(IReadOnlyList<string> sourceTokens, IReadOnlyList<string> candidateTokens)
        {
            foreach (var s in sourceTokens)
            {
                if (!TrySplitAnion(s, out var sStem, out var sSuffix)) continue;
                foreach (var c in candidateTokens)
                {
                    if (!TrySplitAnion(c, out var cStem, out var cSuffix)) continue;
                    // Same suffix means no conflict, even when the stems differ.
                    if (string.Equals(sSuffix, cSuffix, StringComparison.Ordinal)) continue;
                    if (string.Equals(sStem, cStem, StringComparison.Ordinal)) return true;
                }
            }

            return false;
        }

        private static bool TrySplitAnion(string token, out string stem, out string suffix)
        {
            stem = null;
            suffix = null;
            foreach (var candidate in AnionSuffixes)
            {
                // A token must be at least three characters longer than the suffix, so 'oxide' (5
                // characters) is never split. That keeps very short stems from causing false
                // conflicts.
                if (token.Length <= candidate.Length + 2) continue;
                if (!token.EndsWith(candidate, StringComparison.Ordinal)) continue;
                suffix = candidate;
                stem = token.Substring(0, token.Length - candidate.Length);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Splits on every character that is neither letter nor digit. For example,
        /// '1,2-dichloroethane' gives '1', '2' and 'dichloroethane'.
        /// </summary>
        private static List<string> Tokenize(string normalized)
        {
            var tokens = new List<string>();
            var start = -1;
            // The loop runs one step past the end so that a token reaching the end of the string
            // is still emitted.
            for (var i = 0; i <= normalized.Length; i++)
            {
                var letter = i < normalized.Length && char.IsLetterOrDigit(normalized[i]);
                if (letter)
                {
                    if (start < 0) start = i;
                    continue;
                }

                if (start >= 0)
                {
                    tokens.Add(normalized.Substring(start, i - start));
                    start = -1;
                }
            }

            return tokens;
        }

        private static List<string> SignificantTokens(List<string> tokens)
        {
            var significant = new List<string>();
            foreach (var token in tokens)
            {
                // char.IsLetter excludes digits, so a token such as 'c10' is never significant.
                if (token.Length >= SignificantTokenLength && token.All(char.IsLetter)) significant.Add(token);
            }

            return significant;
        }

        /// <summary>
        /// Both Name and ShortName become keys. Two records sharing either form put two Ids in one
        /// bucket, which makes the exact stage ambiguous for that key.
        /// </summary>
        private Dictionary<string, List<ChemicalRecord>> BuildExactMap()
        {
            var map = new Dictionary<string, List<ChemicalRecord>>(StringComparer.Ordinal);
            foreach (var record in _records)
            {
                AddExact(map, TextNormalizer.NormalizeChemicalName(record.Name), record);
                AddExact(map, TextNormalizer.NormalizeChemicalName(record.ShortName), record);
            }

            return map;
        }

        private static void AddExact(Dictionary<string, List<ChemicalRecord>> map, string key, ChemicalRecord record)
        {
            if (string.IsNullOrEmpty(key)) return;
            if (!map.TryGetValue(key, out var bucket))
            {
                bucket = new List<ChemicalRecord>();
                map[key] = bucket;
            }

            // Keeps a record whose Name and ShortName normalize alike from counting twice.
            if (bucket.All(r => r.Id != record.Id)) bucket.Add(record);
        }

        private static ParameterMatchResult Deterministic(string sourceName, ChemicalRecord record, MatchType type, string explanation)
        {
            return new ParameterMatchResult(sourceName, record, type, DeterministicConfidence, explanation);
        }

        private static string ResolveCas(ParameterMatchInput input)
        {
            if (CasNumberParser.IsValid(input.CasHint)) return CasNumberParser.Normalize(input.CasHint);
            return CasNumberParser.TryExtract(input.Name, out var cas) ? cas : null;
        }

        /// <summary>
        /// The token check is a plain substring search, not a whole-word match, so a token also
        /// hits inside longer words.
        /// </summary>
        private static bool IsCompound(string normalized, IReadOnlyCollection<string> tokens)
        {
            if (normalized.IndexOf('+') >= 0 || normalized.IndexOf(';') >= 0) return true;
            if (tokens == null) return false;
            foreach (var token in tokens)
            {
                if (string.IsNullOrEmpty(token)) continue;
                if (normalized.IndexOf(token, StringComparison.Ordinal) >= 0) return true;
            }
            return false;
        }

        /// <summary>
        /// Holds each record's normalized forms, built once per Match call so the fuzzy loop does
        /// not re-normalize for every input.
        /// </summary>
        private sealed class Candidate
        {
            public Candidate(ChemicalRecord record)
            {
                Record = record;
                Name = TextNormalizer.NormalizeChemicalName(record.Name);
                ShortName = TextNormalizer.NormalizeChemicalName(record.ShortName);
                Locants = LocantExtractor.ExtractSignature(Name);
                // No compound tokens are passed here, so dictionary entries count as compound only
                // when they contain '+' or ';'.
                IsCompound = SmartParameterMatcher.IsCompound(Name, null);
                Tokens = Tokenize(Name);
                SignificantTokens = SmartParameterMatcher.SignificantTokens(Tokens);
            }

            public ChemicalRecord Record { get; }
            public string Name { get; }
            public string ShortName { get; }
            public string Locants { get; }
            public bool IsCompound { get; }
            public List<string> Tokens { get; }
            public List<string> SignificantTokens { get; }
        }

        /// <summary>
        /// Pairs a record with its fuzzy score while the best and runner-up are being tracked.
        /// </summary>
        private sealed class Scored
        {
            public Scored(ChemicalRecord record, int score)
            {
                Record = record;
                Score = score;
            }

            public ChemicalRecord Record { get; }
            public int Score { get; }
        }
    }
}
