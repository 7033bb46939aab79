/*
 * An immutable segment of a drilled well, given by its top and bottom depths together with the
 * inclination and azimuth along that segment.
 */
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Core.WellProfiles
{
  public class DrillingInterval
  {
    public double Top { get; private set; }

    public double Bottom { get; private set; }

    public double Inclination { get; private set; }

    public double Azimuth { get; private set; }

    /// <summary>
    /// The values are stored as given, and the constructor does not check that top lies above
    /// bottom.
    /// </summary>
    public DrillingInterval(double top, double bottom, double inclination, double azimuth)
    {
      this.Top = top;
      this.Bottom = bottom;
      this.Inclination = inclination;
      this.Azimuth = azimuth;
    }
  }
}
