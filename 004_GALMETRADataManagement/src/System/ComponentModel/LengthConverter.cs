/*
 * Converter for choosing a length unit from the shared Length unit list, shown by short name.
 * ConvertTo finds the unit instance in that list and returns its ShortName. ConvertFrom matches
 * text against short names, ignoring case, and returns the unit object.
 */
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;

namespace System.ComponentModel
{
  internal class LengthConverter: TypeConverter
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
      return new TypeConverter.StandardValuesCollection( GALMETRA.DataManagement.Core.Units.Categories.Length.Units );
    }
    public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
    {
      return ( sourceType == typeof( string ) );
    }
    public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
    {
      return ( destinationType == typeof( string ) );
    }
    public override object ConvertTo(
      ITypeDescriptorContext context,
      System.Globalization.CultureInfo culture,
      object value,
      Type destinationType )
    {
      // A null unit stays null, while a unit not found in the list becomes an empty string.
      if ( value == null )
        return null;

      foreach ( IUnitItem unit in GALMETRA.DataManagement.Core.Units.Categories.Length.Units )
        if ( unit == value )
          return unit.ShortName;

      return string.Empty;
    }
    public override object ConvertFrom(
      ITypeDescriptorContext context,
      System.Globalization.CultureInfo culture,
      object value )
    {
     foreach ( IUnitItem unit in GALMETRA.DataManagement.Core.Units.Categories.Length.Units )
        if ( unit.ShortName.Equals( value.ToString(), StringComparison.OrdinalIgnoreCase ) )
          return unit;

      return null;
    }

    #endregion
  }
}
