/*
 * Holds the current time as a settable OpenMI time stamp.
 */
using org.OpenMI.Standard;

namespace GALMETRA.V3D.Interface
{
    public interface ITimeService
    {
        ITimeStamp CurrentTime { get; set; }
    }
}
