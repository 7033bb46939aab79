/*
 * Internal extension of IQueryExecuter that adds creation of an empty SampleSet.
 */
using GALMETRA.DataManagement.Chemistry;

namespace GALMETRA.DataManagement.Core.Services
{
    internal interface ISampleSetInitiator : IQueryExecuter
    {
        SampleSet CreateEmptySampleSet();
    }
}
