using System;
using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;
using GALMETRA.DataManagement.SmartMatching.Abstractions;
using GALMETRA.DataManagement.SmartMatching.Engine;
using GALMETRA.DataManagement.SmartMatching.Models;
using GALMETRA.DataManagement.SmartMatching.Scoring;
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.Chemistry.SmartMatching
{
    /// <summary>
    /// Bridges the master chemicals list into the shared smart-matching library. Each
    /// <see cref="MasterParameter"/> is projected into a synthetic <see cref="ChemicalRecord"/>
    /// (<see cref="ChemicalRecord.Id"/> = row index, name/CAS carried over), so unresolved analytes
    /// can be scored against the master without touching the dictionary database. Proposals that
    /// win are mapped back to their master row, which supplies defaults (CAS, formula) for creating
    /// a new parameter.
    /// </summary>
    public sealed class MasterListSmartMatchAdapter
    {
        private readonly ISmartParameterMatcher _matcher;
        private readonly IReadOnlyList<MasterParameter> _master;

        /// <summary>
        /// Defaults to FuzzySharpScorer.
        /// </summary>
        public MasterListSmartMatchAdapter(IReadOnlyList<MasterParameter> masterParameters)
            : this(masterParameters, new FuzzySharpScorer())
        {
        }

        public MasterListSmartMatchAdapter(
            IReadOnlyList<MasterParameter> masterParameters,
            IStringSimilarityScorer scorer)
        {
            // Display name falls back to the short name when blank. Ids are list positions taken
            // here, so the order of _master must not change afterwards.
            _master = masterParameters ?? throw new ArgumentNullException(nameof(masterParameters));

            // Index == synthetic ChemicalRecord.Id == position back into _master.
            var records = _master.Select((m, index) => new ChemicalRecord(
                index,
                string.IsNullOrWhiteSpace(m.DisplayName) ? m.Name : m.DisplayName,
                m.Name,
                m.Formula,
                m.CASRegistryNumber)).ToList();

            // The matcher is built once over the ToList snapshot of records.
            _matcher = new SmartParameterMatcher(new DictionarySource(records), scorer);
        }

        /// <summary>
        /// Proposes a master-list match for each analyte that no dictionary/parameter resolved.
        /// </summary>
        /// <param name="analytes">Unresolved analyte names (EDD vocabulary).</param>
        /// <param name="casByAnalyte">Caller-supplied CAS per analyte, if known.</param>
        /// <param name="options">Scoring options passed to the matcher.</param>
        /// <returns>One proposal per analyte that cleared the thresholds against the master list.</returns>
        public IReadOnlyDictionary<string, MasterMatchProposal> Propose(
            IEnumerable<string> analytes,
            IReadOnlyDictionary<string, string> casByAnalyte,
            SmartMatchOptions options)
        {
            var proposals = new Dictionary<string, MasterMatchProposal>(StringComparer.CurrentCultureIgnoreCase);
            // An empty master list returns no proposals without calling the matcher.
            if (_master.Count == 0)
                return proposals;

            // A null analyte list counts as empty; blank names are dropped before matching.
            IEnumerable<ParameterMatchInput> inputs = (analytes ?? Enumerable.Empty<string>())
                .Where(a => !string.IsNullOrWhiteSpace(a))
                .Select(a => new ParameterMatchInput(a, LookupCas(casByAnalyte, a)));

            foreach (ParameterMatchResult result in _matcher.Match(inputs, options))
            {
                int masterIndex = result.Destination.Id;
                // Ids outside the list are ignored rather than indexed.
                if (masterIndex >= 0 && masterIndex < _master.Count)
                {
                    // Keyed case-insensitively by SourceName. A later result for the same name, or
                    // a case variant of it, replaces the earlier one.
                    proposals[result.SourceName] = new MasterMatchProposal(_master[masterIndex], result);
                }
            }

            return proposals;
        }

        private static string LookupCas(IReadOnlyDictionary<string, string> casByAnalyte, string analyte)
        {
            // A null map or missing entry gives a null CAS; the lookup uses the caller
            // dictionary's own comparer.
            return casByAnalyte != null && casByAnalyte.TryGetValue(analyte, out string cas) ? cas : null;
        }

        /// <summary>Serves the in-memory master projection to the engine.</summary>
        private sealed class DictionarySource : IChemicalDictionarySource
        {
            private readonly IReadOnlyList<ChemicalRecord> _records;

            public DictionarySource(IReadOnlyList<ChemicalRecord> records)
            {
                _records = records;
            }

            public IReadOnlyList<ChemicalRecord> GetChemicals()
            {
                // Returns the same list on every call.
                return _records;
            }
        }
    }
}
