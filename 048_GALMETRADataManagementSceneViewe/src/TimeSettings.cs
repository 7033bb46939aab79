using System;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    /// <summary>
    /// Specifies the TimeSettings class
    /// </summary>
    [Serializable]
    public class TimeSettings
    {
        /// <summary>
        /// Number of steps between StartDate and EndDate. It is not checked, so zero or a negative
        /// value is stored as given.
        /// </summary>
        int m_intervals = 50;

        /// <summary>
        /// The defaults span the whole DateTime range until real dates are set. Nothing makes
        /// StartDate precede EndDate, and nothing keeps CurrentViewTime inside that range.
        /// </summary>
        DateTime m_startDate = DateTime.MinValue;
        DateTime m_endDate = DateTime.MaxValue;
        DateTime m_currentViewTime = DateTime.MinValue;

        /// <summary>
        /// Gets and sets the intervals
        /// </summary>
        public int Intervals
        {
            get { return m_intervals; }
            set { m_intervals = value; }
        }

        /// <summary>
        /// Gets and sets the StartDate
        /// </summary>
        public DateTime StartDate
        {
            get { return m_startDate; }
            set { m_startDate = value; }
        }

        /// <summary>
        /// Gets and sets the EndDate
        /// </summary>
        public DateTime EndDate
        {
            get { return m_endDate; }
            set { m_endDate = value; }
        }

        /// <summary>
        /// Gets and sets the current view time
        /// </summary>
        public DateTime CurrentViewTime
        {
            get { return m_currentViewTime; }
            set { m_currentViewTime = value; }
        }

    }
}
