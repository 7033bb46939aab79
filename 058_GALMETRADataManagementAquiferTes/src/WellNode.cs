/*
 * Plain data holder for one well: scalar location and geometry values plus lists of rates, time
 * stamps and depths. Each value is exposed through a get/set property backed by a private field.
 */
using System;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.AquiferTestModule
{
    public class WellNode
    {
        /// <summary>
        /// Starts as an empty string, so WellName is not null until a caller sets it.
        /// </summary>
        private string m_wellName = "";
        /// <summary>
        /// The numeric fields default to 0 until they are set.
        /// </summary>
        private double m_xLatitude;
        private double m_yLongitude;
        private double m_screenDiameter;
        private double m_boreholeDiameter;
        private double m_elevation;
        private List<double> m_pumpingRates;
        private List<DateTime> m_startTimes;
        private List<DateTime> m_endTimes;
        private List<DateTime> m_observationTimes;
        private List<double> m_depths;

        /// <summary>
        /// Every list starts empty so callers can add items without a null check. The getters
        /// return the same list object, so changes made through them change this node. The setters
        /// replace the list instance.
        /// </summary>
        public WellNode()
        {
            m_pumpingRates = new List<double>();
            m_startTimes = new List<DateTime>();
            m_endTimes = new List<DateTime>();
            m_observationTimes = new List<DateTime>();
            m_depths = new List<double>();
        }

        public string WellName { get => m_wellName; set => m_wellName = value; }
        public double XLatitude { get => m_xLatitude; set => m_xLatitude = value; }
        public double YLongitude { get => m_yLongitude; set => m_yLongitude = value; }
        public double ScreenDiameter { get => m_screenDiameter; set => m_screenDiameter = value; }
        public double BoreholeDiameter { get => m_boreholeDiameter; set => m_boreholeDiameter = value; }
        public double Elevation { get => m_elevation; set => m_elevation = value; }
        public List<double> PumpingRates { get => m_pumpingRates; set => m_pumpingRates = value; }
        public List<DateTime> StartTimes { get => m_startTimes; set => m_startTimes = value; }
        public List<DateTime> EndTimes { get => m_endTimes; set => m_endTimes = value; }
        public List<DateTime> ObservationTimes { get => m_observationTimes; set => m_observationTimes = value; }
        public List<double> Depths { get => m_depths; set => m_depths = value; }
    }
}
