/*
 * Contract for picking one sample out of a list of candidate samples.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.Chemistry
{
    public interface ISampleDisambiguator
    {
        ISample GetUnambiguousSample(List<ISample> sampleDisambiguator);
    }
}
