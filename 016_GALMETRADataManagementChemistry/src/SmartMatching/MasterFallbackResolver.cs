using System;
using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;
using GALMETRA.DataManagement.SmartMatching.Models;
using System.Collections.Generic;
using GALMETRA.DataManagement.SmartMatching.Normalization;

namespace GALMETRA.DataManagement.Chemistry.SmartMatching
{
    /// <summary>
    /// Output of <see cref="MasterFallbackResolver.Resolve"/>: analytes that resolved by CAS
    /// against an existing project parameter are <i>bridged</i> (bound to that parameter and
    /// cached), while the rest are returned as additions for review.
    /// </summary>
    public sealed class MasterFallbackResult
    {
        public MasterFallbackResult(
            IReadOnlyDictionary<string, IParameter> bridged,
            IReadOnlyDictionary<string, MasterMatchProposal> additions)
        {
            Bridged = bridged;
            Additions = additions;
        }

        /// <summary>
        /// Analyte &#8594; existing <see cref="IParameter"/> those analytes bridge to (via the
        /// master's CAS). The caller caches these under the exact analyte name without prompting.
        /// </summary>
        public IReadOnlyDictionary<string, IParameter> Bridged { get; }

        /// <summary>Genuinely new parameters proposed by the master, still needing review.</summary>
        public IReadOnlyDictionary<string, MasterMatchProposal> Additions { get; }
    }

    /// <summary>
    /// Stage 2 glue: consults a master-chemicals list only for analytes with no existing match.
    /// For each master proposal it derives the master's CAS, checks whether the project already
    /// resolves that CAS to an <see cref="IParameter"/>, and routes the analyte accordingly.
    /// The library never touches the database or the tool's caches; persistence is the caller's job.
    /// </summary>
    public sealed class MasterFallbackResolver
    {
        private readonly MasterListSmartMatchAdapter _adapter;

        /// <summary>
        /// A null list throws. An empty list makes every Resolve return two empty maps.
        /// </summary>
        public MasterFallbackResolver(IReadOnlyList<MasterParameter> masterParameters)
        {
            _adapter = new MasterListSmartMatchAdapter(
                masterParameters ?? throw new ArgumentNullException(nameof(masterParameters)));
        }

        /// <summary>
        /// Proposes a master match for each supplied analyte, then splits the results by whether
        /// the project can be bridged via CAS.
        /// </summary>
        /// <param name="unresolvedAnalytes">Analytes left over after the dictionary pass.</param>
        /// <param name="casByAnalyte">Caller-supplied CAS per analyte, if known.</param>
        /// <param name="projectParameters">The project's existing parameters.</param>
        /// <param name="options">Scoring options; defaults to <see cref="SmartMatchOptions"/> defaults.</param>
        public MasterFallbackResult Resolve(
            IEnumerable<string> unresolvedAnalytes,
            IReadOnlyDictionary<string, string> casByAnalyte,
            IList<IParameter> projectParameters,
            SmartMatchOptions options)
        {
            // Case-insensitive under the current culture, matching the adapter's keys, so
            // "Benzene" and "benzene" share one entry.
            var bridged = new Dictionary<string, IParameter>(StringComparer.CurrentCultureIgnoreCase);
            var additions = new Dictionary<string, MasterMatchProposal>(StringComparer.CurrentCultureIgnoreCase);

            IReadOnlyDictionary<string, MasterMatchProposal> proposals =
                _adapter.Propose(unresolvedAnalytes, casByAnalyte, options ?? new SmartMatchOptions());

            // With no proposals, the CAS index is never built.
            if (proposals.Count == 0)
                return new MasterFallbackResult(bridged, additions);

            // Project parameters indexed by normalized CAS for O(1) bridge lookups.
            Dictionary<string, IParameter> projectByCas = BuildProjectCasIndex(projectParameters);

            foreach (KeyValuePair<string, MasterMatchProposal> proposal in proposals)
            {
                // A master row with a missing or invalid CAS can never bridge, so its analyte
                // always becomes an addition.
                string masterCas = NormalizeCas(proposal.Value.Master.CASRegistryNumber);

                // Both sides are normalized by the same parser, so the lookup compares normalized
                // forms only.
                if (masterCas != null
                    && projectByCas.TryGetValue(masterCas, out IParameter existing))
                {
                    // Same substance the tool already knows about: treat the analyte as that
                    // parameter rather than creating a near-duplicate.
                    bridged[proposal.Key] = existing;
                }
                else
                {
                    // Each proposed analyte lands in exactly one of the two maps.
                    additions[proposal.Key] = proposal.Value;
                }
            }

            return new MasterFallbackResult(bridged, additions);
        }

        /// <summary>
        /// Maps each project parameter's normalized CAS to the parameter. Parameters without a
        /// valid CAS are skipped; the first parameter for a given CAS wins on collision.
        /// </summary>
        private static Dictionary<string, IParameter> BuildProjectCasIndex(IList<IParameter> projectParameters)
        {
            // Ordinal comparison is enough because keys are already normalized.
            var index = new Dictionary<string, IParameter>(StringComparer.Ordinal);
            if (projectParameters == null)
                return index;

            foreach (IParameter p in projectParameters)
            {
                // Null entries in the list are skipped through p?.
                string cas = NormalizeCas(p?.CASRegistryNumber);
                if (cas != null && !index.ContainsKey(cas))
                    index[cas] = p;
            }

            return index;
        }

        /// <summary>Validates and normalizes a CAS, or returns <c>null</c> when absent/invalid.</summary>
        private static string NormalizeCas(string cas)
        {
            return CasNumberParser.IsValid(cas) ? CasNumberParser.Normalize(cas) : null;
        }
    }
}
