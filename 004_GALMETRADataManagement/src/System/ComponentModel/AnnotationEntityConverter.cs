/*
 * Makes the entity listing and name/alias conversion of EntityConverter read an interval column's
 * annotation source and annotation source type instead of the column's own.
 */
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.WellProfiles;

namespace System.ComponentModel
{
  internal class AnnotationEntityConverter: EntityConverter
  {
    #region Methods

    protected override SourceType GetDataSourceType( IDataColumn column )
    {
      IntervalColumn icolumn = column as IntervalColumn;

      return icolumn.AnnotationDataSourceType;
    }
    protected override string GetDataSource( IDataColumn column )
    {
      IntervalColumn icolumn = column as IntervalColumn;

      return icolumn.AnnotationDataSource;
    }

    #endregion
  }
}
