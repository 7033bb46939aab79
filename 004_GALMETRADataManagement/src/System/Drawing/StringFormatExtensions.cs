/*
 * Adds the NoWrap flag to an existing StringFormat in place, keeping its other flags.
 */
using GALMETRA.DataManagement.Data;

namespace System.Drawing
{
  public static class StringFormatExtensions
  {
    #region Methods

    public static void RemoveWordWrap( this StringFormat stringFormat )
    {
      stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
    }

    #endregion
  }
}
