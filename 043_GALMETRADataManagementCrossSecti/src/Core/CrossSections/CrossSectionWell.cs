/*
 * Keeps one interval list per interpretation type for a station placed on the section. Each list
 * is created on first request and then handed out by reference, so callers fill it in place.
 */
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Core.Geometry;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    /// <summary>
    /// A station as a column of intervals placed along the section line.
    /// </summary>
    public class CrossSectionWell : ICrossSectionWell
    {
        private readonly Dictionary<InterpretationType, List<WellInterval>> m_intervals = new Dictionary<InterpretationType, List<WellInterval>>();

        public CrossSectionWell(ICrossSectionStation station)
        {
            Station = station;
            Name = station.Station.Name;
            // A missing coordinate or elevation becomes 0; a station with no underlying Station
            // throws a NullReferenceException here.
            Location = new Point3D(station.Station.X ?? 0, station.Station.Y ?? 0, station.Station.Elevation ?? 0);
        }

        public ICrossSectionStation Station { get; private set; }
        public string Name { get; set; }
        public Point3D Location { get; set; }
        public float DistanceAlongCrossSection { get; set; }

        /// <summary>
        /// The intervals of the kind the station shows (its IntervalType), top first.
        /// </summary>
        public List<WellInterval> Intervals => GetList(Station.IntervalType);

        /// <summary>
        /// Repeated calls with the same type return the same list. Intervals goes through here with
        /// the station's current IntervalType, so changing that setting switches which stored list
        /// is returned.
        /// </summary>
        public List<WellInterval> GetList(InterpretationType interpretationType)
        {
            if (!m_intervals.TryGetValue(interpretationType, out List<WellInterval> list))
            {
                list = new List<WellInterval>();
                m_intervals.Add(interpretationType, list);
            }
            return list;
        }

        public List<IWellInterval> GetIntervals(InterpretationType interpretationType)
        {
            // Returns a new list, so adding to it doesn't change the stored intervals.
            return GetList(interpretationType).Cast<IWellInterval>().ToList();
        }
    }
}
