/*
 * Three converters that list the fields of the table behind one column of the edited
 * ClusterWellSettings: casing, screen or water level. Each one only supplies the table name, and
 * WellConstructionEntityConverter does the listing and the name/alias conversion.
 */
using GALMETRA.DataManagement.WellProfiles;

namespace System.ComponentModel
{
  internal class CasingIdEntityConverter: WellConstructionEntityConverter
  {
    #region Methods

    public override string GetDataSourceName(ITypeDescriptorContext context )
    {
      // A null context, or an instance that is not ClusterWellSettings, yields an empty name, and
      // the base turns that into an empty list or empty string.
      if ( context == null )
        return string.Empty;

      ClusterWellSettings settings = context.Instance as ClusterWellSettings;
      if ( settings == null )
        return string.Empty;
      
      return settings.CasingColumn.DataSource;
    }

    #endregion
  }

    
  internal class ScreenCasingIdEntityConverter : WellConstructionEntityConverter
  {
    #region Methods

    public override string GetDataSourceName(ITypeDescriptorContext context )
    {
      if ( context == null )
        return string.Empty;

      ClusterWellSettings settings = context.Instance as ClusterWellSettings;
      if ( settings == null )
        return string.Empty;
      
      return settings.ScreenColumn.DataSource;
    }

    #endregion
  }

    
  internal class WaterLevelScreenIdEntityConverter : WellConstructionEntityConverter
  {
    #region Methods

    public override string GetDataSourceName(ITypeDescriptorContext context )
    {
      if ( context == null )
        return string.Empty;

      ClusterWellSettings settings = context.Instance as ClusterWellSettings;
      if ( settings == null )
        return string.Empty;
      
      return settings.WaterLevelColumn.DataSource;
    }

    #endregion
  }
}
