/*
 * A sample's analyses, which can be enumerated or indexed by parameter object or by short name;
 * ContainsParameter checks membership before an indexer is used.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    public interface IAnalysisCollection : IEnumerable<IAnalysis>
    {
        ISample Sample { get; }
        int SampleId { get; }
        IAnalysis this[IParameter parameter] { get; }
        IAnalysis this[string parameterShortName] { get; }
        bool ContainsParameter(IParameter parameter);
    }
}
