using System.ComponentModel;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
  /// <summary>
  /// Both axes are created up front so callers never see a null axis.
  /// </summary>
  public class AxesSettings
  {
    public Axis X { get; set; }
    public Axis Y { get; set; }

    public AxesSettings()
    {
      X = new Axis();
      Y = new Axis();
    }
  }

  /// <summary>
  /// Expandable so Min, Max and tick settings can be edited inline in a property grid.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class Axis
  {
    public double Max { get; set; }
    public double Min { get; set; }

    public double MinorTickLength { get; set; }

    public double MajorTickLength { get; set; }

    [TypeConverter(typeof(YesNoTypeConverter))]
    public bool Show { get; set; }
  }
}
