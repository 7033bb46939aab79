// Stands in for org.OpenMI.Backbone.TimeStamp of the OpenMI 1.x backbone: an ITimeStamp that
// holds a modified Julian day.
using org.OpenMI.Standard;

namespace org.OpenMI.Backbone
{
    public class TimeStamp : ITimeStamp
    {
        private double m_modifiedJulianDay;

        public TimeStamp() { }

        public TimeStamp(double modifiedJulianDay) { m_modifiedJulianDay = modifiedJulianDay; }

        public TimeStamp(ITimeStamp source) { m_modifiedJulianDay = source.ModifiedJulianDay; }

        public double ModifiedJulianDay
        {
            get { return m_modifiedJulianDay; }
            set { m_modifiedJulianDay = value; }
        }

        public override bool Equals(object obj)
        {
            return obj is ITimeStamp other && other.ModifiedJulianDay == m_modifiedJulianDay;
        }

        public override int GetHashCode() { return m_modifiedJulianDay.GetHashCode(); }

        public override string ToString() { return m_modifiedJulianDay.ToString(System.Globalization.CultureInfo.InvariantCulture); }
    }
}
