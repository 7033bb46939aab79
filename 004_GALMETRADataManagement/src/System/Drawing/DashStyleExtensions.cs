/*
 * Returns every DashStyle value except Custom, in the order Enum.GetValues yields them (ascending
 * value), for callers that need only the predefined dash patterns.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;

namespace System.Drawing
{
  public static class DashStyleExtensions
  {
    #region Methods

    public static DashStyle[] GetDashStyles()
    {
      Array styles = Enum.GetValues( typeof( DashStyle ) );

      List<DashStyle> list = new List<DashStyle>();

      foreach ( object style in styles )
      {
        if ( (DashStyle)style == DashStyle.Custom )
          continue;

        list.Add( (DashStyle)style );
      }

      return list.ToArray();
    }

    #endregion
  }
}
