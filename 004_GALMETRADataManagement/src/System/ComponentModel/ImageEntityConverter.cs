/*
 * Restricts EntityConverter's lists to image entities. Table fields must be visible and exposed
 * and either list-backed (ListId set) or of Image type, and query columns must hold byte arrays.
 */
using System.Data;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;

namespace System.ComponentModel
{
  internal class ImageEntityConverter: EntityConverter
  {
    #region Methods

    protected override bool FieldIsApproved(Field field )
    {
      if ( base.FieldIsApproved( field ) )
      {
        return ( field.ListId != null ) || ( field.DataType == DataType.Image );
      }
      else
        return false;
    }
    protected override bool ColumnIsApproved(DataColumn column )
    {
      return ( column.DataType == typeof( byte[] ) );
    }

    #endregion
  }
}
