using System.ComponentModel;

namespace GALMETRA.V3D.GeoCalc
{
  /// <summary>
  /// TypeConverter of GeometryObject: shows a geometry record's properties expanded in a property grid.
  /// </summary>
  public class GeometryConverter : ExpandableObjectConverter
  {
  }
}
