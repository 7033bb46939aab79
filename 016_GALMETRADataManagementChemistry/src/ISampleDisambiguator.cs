/*
 * Contract for picking a single sample out of a list of candidate samples.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Chemistry
{
    public interface ISampleDisambiguator
    {
        Services.ISample GetUnambiguousSample(List<Services.ISample> sampleDisambiguator);
    }
}
