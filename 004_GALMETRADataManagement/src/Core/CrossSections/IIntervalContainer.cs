using System.Collections.Generic;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    /// <summary>
    /// Provides intervals for each interpretation type at a distance along the section.
    /// </summary>
    public interface IIntervalContainer
    {
        float DistanceAlongCrossSection { get; }
        List<IWellInterval> GetIntervals(InterpretationType interpretationType);
        /// <summary>
        /// The intervals the column shows now, top first (what the viewer draws and matches).
        /// </summary>
        List<WellInterval> Intervals { get; }
    }
}
