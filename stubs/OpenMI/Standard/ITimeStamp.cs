// Stands in for org.OpenMI.Standard.ITimeStamp of the OpenMI 1.x standard: a point in time
// given as a modified Julian day (days since 1858-11-17 00:00).
namespace org.OpenMI.Standard
{
    public interface ITimeStamp
    {
        double ModifiedJulianDay { get; }
    }
}
