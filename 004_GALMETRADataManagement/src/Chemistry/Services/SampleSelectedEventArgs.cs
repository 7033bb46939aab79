/*
 * Carries a snapshot list of the selected samples, copied from the given sequence at construction,
 * for a selection event.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.Chemistry.Services
{
  public class SampleSelectedEventArgs:EventArgs
  {
    public List<ISample> Samples { get; private set; }
    public SampleSelectedEventArgs(IEnumerable<ISample> samples)
    {
      Samples = new List<ISample>(samples);
    }
  }
}
