/*
 * Declares a contract that matches parameter inputs under the given options and returns a
 * read-only list of parameter match results.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.SmartMatching.Models;

namespace GALMETRA.DataManagement.SmartMatching.Abstractions
{
    public interface ISmartParameterMatcher
    {
        IReadOnlyList<ParameterMatchResult> Match(
            IEnumerable<ParameterMatchInput> sources,
            SmartMatchOptions options);
    }
}
