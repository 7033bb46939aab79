/*
 * Narrows LengthConverter so that length units are offered only for a column read from a query.
 * Table-sourced columns and non-column instances get an empty exclusive list, so nothing can be
 * picked.
 */
using System.Collections.Generic;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;

namespace System.ComponentModel
{
  internal class DataColumnLengthConverter: LengthConverter
  {
    #region Methods

    public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
    {
      return true;
    }
    public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
    {
      return true;
    }

    public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
    {
      IDataColumn column = context.Instance as IDataColumn;
      if ( column == null )
        return new TypeConverter.StandardValuesCollection( new List<string>() );

      // Any source type other than Query, including Table, falls to the empty list.
      if ( column.DataSourceType == SourceType.Query)
        return new TypeConverter.StandardValuesCollection( GALMETRA.DataManagement.Core.Units.Categories.Length.Units );
      else
        return new TypeConverter.StandardValuesCollection( new List<string>() );
    }

    #endregion
  }
}
