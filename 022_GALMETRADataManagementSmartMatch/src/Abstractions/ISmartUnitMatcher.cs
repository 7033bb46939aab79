/*
 * Declares a contract that matches source unit strings against candidate unit strings under the
 * given options and returns read-only match results.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.SmartMatching.Models;

namespace GALMETRA.DataManagement.SmartMatching.Abstractions
{
    public interface ISmartUnitMatcher
    {
        IReadOnlyList<MatchResult> Match(
            IEnumerable<string> sourceUnits,
            IEnumerable<string> candidateUnits,
            SmartMatchOptions options);
    }
}
