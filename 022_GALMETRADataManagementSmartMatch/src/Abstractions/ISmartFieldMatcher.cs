/*
 * Declares a contract that matches destination field targets against source column names under the
 * given options and returns a read-only list of match results.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.SmartMatching.Models;

namespace GALMETRA.DataManagement.SmartMatching.Abstractions
{
    public interface ISmartFieldMatcher
    {
        IReadOnlyList<MatchResult> Match(
            IEnumerable<FieldMatchTarget> destinations,
            IEnumerable<string> sourceColumns,
            SmartMatchOptions options);
    }
}
