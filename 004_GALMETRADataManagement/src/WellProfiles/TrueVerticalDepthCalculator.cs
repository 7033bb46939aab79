using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Geometry;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// A class that is used to calculate the true vertical depths for a location.
    /// </summary>
    public class TrueVerticalDepthCalculator
    {
        /// <summary>
        /// The station supplies the surface X and Y from which every position is offset.
        /// </summary>
        private IStation m_station;
        private List<DrillingInterval> m_intervals = new List<DrillingInterval>();
        /// <summary>
        /// Unit 300 is the default base unit; the one-argument constructor passes the same id.
        /// </summary>
        private IUnitItem m_baseUnit = UnitManager.GetUnitItem(300);
        /// <summary>
        /// Number of decimal places used when rounding each coordinate of a computed location.
        /// </summary>
        private int m_precision = 6;

        private bool MiningMethod
        {
            get
            {
                // This is read from module settings on every access, so a change in settings
                // applies to the next calculation without rebuilding the calculator.
                return ModuleServices.WellProfiles.GetWellProfileSettings().TrueVerticalDepthMethod.Equals(GALMETRA.DataManagement.Core.WellProfiles.TrueVerticalDepthMethods.Mining);
            }
        }

        public int Precision
        {
            get { return m_precision; }
            set { m_precision = value; }
        }

        /// <summary>
        /// Gets a collection of the drilling intervals.
        /// </summary>
        public ReadOnlyCollection<DrillingInterval> Intervals
        {
            get
            {
                // Wraps the live list without copying, so callers see later additions but cannot
                // modify it.
                return new ReadOnlyCollection<DrillingInterval>(m_intervals);
            }
        }


        /// <summary>
        /// Constructs a new instance of the True Vertical Depth Calculator.
        /// </summary>
        /// <param name="station">The station from which to get the records for the calculator.</param>
        public TrueVerticalDepthCalculator(IStation station) : this(station, UnitManager.GetUnitItem(300))
        { }

        /// <summary>
        /// Constructs a new instance of the True Vertical Depth Calculator.
        /// </summary>
        /// <param name="station">The station from which to get the records for the calculator.</param>
        /// <param name="baseUnit">The base unit of measurement. Ex. cm</param>
        public TrueVerticalDepthCalculator(IStation station, IUnitItem baseUnit)
        {
            m_station = station;
            m_baseUnit = baseUnit;

            // Intervals are added in the order the data service returns them; AddInterval only
            // keeps them consistent when they arrive sorted by depth.
            foreach (var interval in ModuleServices.WellProfiles.GetDrillingData(m_station, m_baseUnit))
            {
                AddInterval(interval.Top, interval.Bottom, interval.Inclination, interval.Azimuth);                
            }
        }

        //======================================================================================================================
        //==================================================INTERVAL TOOLS======================================================
        //======================================================================================================================

        /// <summary>
        /// Adds an interval to the collection.
        /// </summary>
        /// <param name="top">The top of the interval.</param>
        /// <param name="bottom">The bottom of the interval.</param>
        /// <param name="inclination">The inclination.</param>
        /// <param name="azimuth">The azimuth.</param>
        private void AddInterval(double top, double bottom, double inclination, double azimuth)
        {
            // Inverted intervals are dropped silently.
            if (top > bottom)
                return;

            var lastInterval = m_intervals.LastOrDefault();
            if (lastInterval != null)
            {
                // An interval ending above the last accepted bottom would reverse direction, so it
                // is dropped. For example, with the last bottom at 50, an interval 40 to 45 is
                // skipped.
                if (bottom < lastInterval.Bottom)
                    return;

                // Overlap is trimmed so depths are never counted twice. For example, after 0 to
                // 50, an interval 40 to 80 is stored as 50 to 80.
                if (top < lastInterval.Bottom)
                    top = lastInterval.Bottom;
            }
            m_intervals.Add(new DrillingInterval(top, bottom, inclination, azimuth));
        }
        //=======================================================================================================================
        //=================================================CALCULATIONS==========================================================
        //=======================================================================================================================
        
        /// <summary>
        /// Calculate the TVD for a location.
        /// </summary>
        /// <param name="value">The known depth value.</param>
        /// <returns>The True Vertical Depth.</returns>
        public double ToTrueVerticalDepth(double value)
        {
            return ToTrueLocation(value).Z;
        }

        /// <summary>
        /// Calculate the TVD for a location.
        /// </summary>
        /// <param name="value">The known depth value.</param>
        /// <returns>The True Vertical Depth.</returns>
        public Point3D ToTrueLocation(double value)
        {
            // X and Y must have values; a station without coordinates throws here.
            double x = m_station.X.Value;
            double y = m_station.Y.Value;


            if (m_intervals.Count == 0)     //Cannot calculate the TVD without drilling data
                return new Point3D(x, y, value);

            // At or above the first interval there is no deviation, so the measured depth is
            // returned unchanged.
            if (value <= m_intervals[0].Top)   //Return same depth if value is above the first drilling interval
                return new Point3D(x, y, value);

            double z = m_intervals[0].Top;

            foreach (var interval in m_intervals)
            {
                // Length of this interval that lies above the target depth; it is clamped to the
                // full interval length when the target lies deeper.
                if (value <= interval.Top)
                    break;
                var depth = value - interval.Top;

                var inclination = interval.Inclination;
                if (value > interval.Bottom)                
                    depth = interval.Bottom - interval.Top;

                if (MiningMethod)
                {
                    //With the mining method the inclination is offset by 90 degrees.
                    inclination += 90.0;
                }

                // Inclination is measured from vertical: 0 degrees adds the full length to Z. For
                // example, 10 m at 30 degrees adds 8.66 to Z and 5 to the horizontal distance.
                z += Math.Cos(inclination * Math.PI / 180) * depth;
                double horizontalDistance = Math.Sin(inclination * Math.PI / 180) * depth;
                // Azimuth is a compass bearing clockwise from north, so 90 minus azimuth converts
                // it to a math angle: 0 degrees moves along +Y and 90 degrees along +X.
                x += Math.Cos((90 - interval.Azimuth) * Math.PI / 180) * horizontalDistance;
                y += Math.Sin((90 - interval.Azimuth) * Math.PI / 180) * horizontalDistance;

                // Stops after the interval that contains the target depth, so deeper intervals add
                // nothing.
                if (value > interval.Top && value <= interval.Bottom)
                    break;
            }
            //For values the exceed the well depth
            if (value > m_intervals.LastOrDefault().Bottom)
            {
                // Beyond the last interval, the remainder is extended straight along Y with the
                // mining method and straight down along Z otherwise.
                if (MiningMethod) //Mining Method
                {
                    y += value - m_intervals.LastOrDefault().Bottom;
                }
                else
                    z += value - m_intervals.LastOrDefault().Bottom;
            }

            // Rounding keeps floating point noise such as 9.999999999 from showing up in drawn
            // values.
            x = Math.Round(x, m_precision);
            y = Math.Round(y, m_precision);
            z = Math.Round(z, m_precision);

            return new Point3D(x, y, z);
        }
    }
}
