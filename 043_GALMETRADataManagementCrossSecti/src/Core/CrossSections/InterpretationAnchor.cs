using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    /// <summary>
    /// A column added at an end of the section line for auto-interpretation: it repeats the
    /// intervals of the nearest real column at another distance.
    /// </summary>
    public class InterpretationAnchor : IIntervalContainer
    {
        private readonly IIntervalContainer m_source;

        public InterpretationAnchor(IIntervalContainer source)
        {
            m_source = source;
            DistanceAlongCrossSection = source.DistanceAlongCrossSection;
        }

        public float DistanceAlongCrossSection { get; set; }

        public List<WellInterval> Intervals => m_source.Intervals;

        public List<IWellInterval> GetIntervals(InterpretationType interpretationType)
        {
            return m_source.GetIntervals(interpretationType).ToList();
        }
    }
}
