/*
 * Shows a boolean as Left or Right: true maps to Left and false to Right. Reading back gives true
 * only for the exact, case-sensitive text Left, and anything else gives false.
 */
namespace System.ComponentModel
{
  public class LeftRightTypeConverter : BooleanConverter
  {
    #region TypeConverter

    public override object ConvertTo( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType )
    {
      bool val = (bool)value;

      return val == false ? "Right" : "Left";
    }
    public override object ConvertFrom( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value )
    {
      string val = (string)value;

      return val == "Left";
    }

    #endregion
  }
}
