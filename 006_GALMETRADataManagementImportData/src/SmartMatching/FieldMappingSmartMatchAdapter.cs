using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using GALMETRA.DataManagement.SmartMatching;
using GALMETRA.DataManagement.SmartMatching.Abstractions;
using GALMETRA.DataManagement.SmartMatching.Models;

namespace GALMETRA.DataManagement.ImportData.SmartMatching
{
    /// <summary>
    /// Bridges the file importer's <c>DataTable</c>-based field mapping into the
    /// <see cref="ISmartFieldMatcher"/>. The engine speaks
    /// <see cref="FieldMatchTarget"/>/<see cref="MatchResult"/>; this adapter maps them
    /// back onto the four <c>col*</c> columns of the import <c>DataTable</c>.
    /// </summary>
    public sealed class FieldMappingSmartMatchAdapter
    {
        private readonly ISmartFieldMatcher _matcher;
        private readonly string _noneSentinel;

        public FieldMappingSmartMatchAdapter(ISmartFieldMatcher matcher, string noneSentinel)
        {
            _matcher = matcher ?? throw new ArgumentNullException(nameof(matcher));
            // A null sentinel becomes empty, so IsNone never compares against null. Blank values
            // are already excluded by the whitespace checks.
            _noneSentinel = noneSentinel ?? string.Empty;
        }

        /// <summary>
        /// Runs Smart Match on the supplied mapping table, updating it in place.
        /// This method (a) builds the mapping candidate set from the table and (b) writes
        /// the accepted source keys into the candidate's <c>colSource</c> cell.
        /// </summary>
        /// <returns>
        /// One <see cref="MatchResult"/> per upgraded candidate, keyed by the candidate's
        /// destination display key.
        /// </returns>
        public IReadOnlyDictionary<string, MatchResult> Apply(
            DataTable mappingTable,
            IEnumerable<string> allSourceColumns,
            SmartMatchOptions options)
        {
            if (mappingTable == null)
            {
                throw new ArgumentNullException(nameof(mappingTable));
            }

            // Ordinal keys. The early exits return this dictionary empty and leave the table
            // unchanged.
            Dictionary<string, MatchResult> upgraded = new Dictionary<string, MatchResult>(StringComparer.Ordinal);

            // Keys already mapped by the user (or a previous pass) are protected, both as
            // destinations (never touched) and as sources (never reassigned).
            HashSet<string> usedSources = new HashSet<string>(
                mappingTable.Rows.Cast<DataRow>()
                    .Select(r => r["colSource"] as string)
                    .Where(IsMapped),
                StringComparer.Ordinal);

            // Offer only sources that are non-blank, not the sentinel, and not already held by
            // some row. This keeps a user's mapping from being reassigned.
            List<string> freeSources = (allSourceColumns ?? Enumerable.Empty<string>())
                .Where(c => !string.IsNullOrWhiteSpace(c))
                .Where(c => !IsNone(c))
                .Where(c => !usedSources.Contains(c))
                .ToList();

            // With nothing left to offer, the matcher is never called.
            if (freeSources.Count == 0)
            {
                return upgraded;
            }

            // Candidate rows are identified via the underlying DataRow (stable across the
            // snapshot, and unlike an array index immune to row reordering mid-loop).
            List<DataRow> candidateRows = mappingTable.Rows
                .Cast<DataRow>()
                .Where(r => !IsMapped(r["colSource"] as string))
                .ToList();

            if (candidateRows.Count == 0)
            {
                return upgraded;
            }

            // The targets are built lazily, in candidate-row order, when the matcher enumerates
            // them.
            IEnumerable<FieldMatchTarget> targets = candidateRows
                .Select(r => new FieldMatchTarget(
                    r["colDestination"] as string,
                    r["colDestinationWithUnit"] as string,
                    r["colDestinationType"] as string));

            // The matcher sees only open destinations and free sources.
            IReadOnlyList<MatchResult> results = _matcher.Match(targets, freeSources, options);

            if (results.Count == 0)
            {
                return upgraded;
            }

            // Index the candidate rows by destination display key for the in-place write.
            Dictionary<string, DataRow> rowByDestination = candidateRows.ToDictionary(
                r => r["colDestination"] as string,
                r => r,
                StringComparer.Ordinal);

            foreach (MatchResult match in results)
            {
                // A result whose destination is not an open row is dropped. It is neither written
                // nor reported.
                if (!rowByDestination.TryGetValue(match.DestinationKey, out DataRow row))
                {
                    continue;
                }

                // Writing through the DataRow updates the table in place, so anything bound to it
                // sees the new source.
                row["colSource"] = match.SourceKey;

                // If the matcher returns a destination twice, the last result wins in both the
                // cell and the dictionary.
                upgraded[match.DestinationKey] = match;
            }

            return upgraded;
        }

        /// <summary>
        /// A row holding the sentinel counts as open, just like a blank one.
        /// </summary>
        private bool IsMapped(string source) => !string.IsNullOrWhiteSpace(source) && !IsNone(source);

        /// <summary>
        /// Ordinal comparison, so the sentinel match is case-sensitive.
        /// </summary>
        private bool IsNone(string value) => string.Equals(value, _noneSentinel, StringComparison.Ordinal);
    }
}
