/*
 * Lets the data-source editor work on an interval column's inline annotation column; anything that
 * is not an interval column yields null, so the base converter returns empty results.
 */
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.WellProfiles;

namespace System.ComponentModel
{
  public class AnnotationDataSourceConverter: DataSourceConverter
  {
    #region Methods

    protected override IDataColumn GetColumn( ITypeDescriptorContext context )
    {
      IntervalColumn column = base.GetColumn( context ) as IntervalColumn;
      
      return column?.InlineAnnotationColumn;
    }

    #endregion
  }
}
