using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.SmartMatching.Abstractions;
using GALMETRA.DataManagement.SmartMatching.Engine;
using GALMETRA.DataManagement.SmartMatching.Models;
using GALMETRA.DataManagement.SmartMatching.Scoring;

namespace GALMETRA.DataManagement.Chemistry.SmartMatching
{
    /// <summary>
    /// Bridges the migration wizard's chemical-name mapping into the shared smart-matching
    /// library: each project parameter is projected into a <see cref="ChemicalRecord"/> (Id = list
    /// position), and the source chemical names still without a parameter are matched against them
    /// (exact name, CAS, aliases, then fuzzy). A winning match is written into the mapping row, with
    /// the parameter's unit.
    /// </summary>
    public sealed class ParameterSmartMatchAdapter
    {
        private readonly ISmartParameterMatcher _matcher;
        private readonly IList<IParameter> _parameters;

        /// <summary>
        /// Defaults to FuzzySharpScorer.
        /// </summary>
        public ParameterSmartMatchAdapter(IList<IParameter> projectParameters)
            : this(projectParameters, new FuzzySharpScorer())
        {
        }

        public ParameterSmartMatchAdapter(IList<IParameter> projectParameters, IStringSimilarityScorer scorer)
        {
            _parameters = projectParameters ?? throw new ArgumentNullException(nameof(projectParameters));
            var records = _parameters.Select((p, index) => new ChemicalRecord(
                index,
                string.IsNullOrWhiteSpace(p.Name) ? p.InternalName : p.Name,
                p.InternalName,
                p.Formula,
                p.CASRegistryNumber)).ToList();
            _matcher = new SmartParameterMatcher(new DictionarySource(records), scorer);
        }

        /// <summary>
        /// Matches the rows that have no parameter yet and fills them in place. Rows the user or an
        /// exact match already mapped are left alone.
        /// </summary>
        /// <param name="mappings">The wizard's mapping rows.</param>
        /// <param name="casByName">CAS per source chemical name, if known.</param>
        /// <param name="options">Scoring options passed to the matcher.</param>
        /// <returns>One result per row filled, keyed by its source chemical name.</returns>
        public IReadOnlyDictionary<string, ParameterMatchResult> Apply(
            IList<ChemicalParameterMapping> mappings,
            IReadOnlyDictionary<string, string> casByName,
            SmartMatchOptions options)
        {
            if (mappings == null)
            {
                throw new ArgumentNullException(nameof(mappings));
            }

            var applied = new Dictionary<string, ParameterMatchResult>(StringComparer.CurrentCultureIgnoreCase);
            List<ChemicalParameterMapping> open = mappings
                .Where(m => m.DestinationParameter == null && !string.IsNullOrWhiteSpace(m.SourceChemicalName))
                .ToList();
            if (open.Count == 0 || _parameters.Count == 0)
            {
                return applied;
            }

            IEnumerable<ParameterMatchInput> inputs = open.Select(m => new ParameterMatchInput(
                m.SourceChemicalName,
                casByName != null && casByName.TryGetValue(m.SourceChemicalName, out string cas) ? cas : null));

            foreach (ParameterMatchResult result in _matcher.Match(inputs, options ?? new SmartMatchOptions()))
            {
                int index = result.Destination.Id;
                if (index < 0 || index >= _parameters.Count)
                {
                    continue;
                }
                IParameter parameter = _parameters[index];
                foreach (ChemicalParameterMapping mapping in open.Where(m => string.Equals(m.SourceChemicalName, result.SourceName, StringComparison.CurrentCultureIgnoreCase)))
                {
                    mapping.DestinationParameter = parameter;
                    mapping.UserSelectedUnit = parameter.Unit;
                }
                applied[result.SourceName] = result;
            }

            return applied;
        }

        /// <summary>Serves the in-memory parameter projection to the engine.</summary>
        private sealed class DictionarySource : IChemicalDictionarySource
        {
            private readonly IReadOnlyList<ChemicalRecord> _records;

            public DictionarySource(IReadOnlyList<ChemicalRecord> records)
            {
                _records = records;
            }

            public IReadOnlyList<ChemicalRecord> GetChemicals()
            {
                return _records;
            }
        }
    }
}
