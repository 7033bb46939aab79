using GALMETRA.DataManagement.WellProfiles;

namespace System.ComponentModel
{
  /// <summary>
  /// Shows a plot series in the property grid by its title and lists its properties in their
  /// PropertyOrder.
  /// </summary>
  internal class PlotConverter : PropertySorter
  {
    public override object ConvertTo(ITypeDescriptorContext context, Globalization.CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string) && value is Plot plot)
        return plot.Title;
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }

  /// <summary>
  /// Drop-down of the PlotStyle values.
  /// </summary>
  internal class PlotStyleConverter : EnumConverter
  {
    public PlotStyleConverter() : base(typeof(PlotStyle)) { }
  }

  /// <summary>
  /// Drop-down of the ImageStyle values.
  /// </summary>
  internal class ImageStyleConverter : EnumConverter
  {
    public ImageStyleConverter() : base(typeof(ImageStyle)) { }
  }

  /// <summary>
  /// Drop-down of the SymbolStyle values.
  /// </summary>
  internal class SymbolConverter : EnumConverter
  {
    public SymbolConverter() : base(typeof(SymbolStyle)) { }
  }

  /// <summary>
  /// Base of the cluster well layout choices: a boolean shown as one of two names.
  /// </summary>
  internal abstract class NamedBooleanConverter : BooleanConverter
  {
    protected abstract string TrueName { get; }
    protected abstract string FalseName { get; }

    public override object ConvertTo(ITypeDescriptorContext context, Globalization.CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string) && value is bool b)
        return b ? TrueName : FalseName;
      return base.ConvertTo(context, culture, value, destinationType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, Globalization.CultureInfo culture, object value)
    {
      if (value is string s)
        return s == TrueName;
      return base.ConvertFrom(context, culture, value);
    }
  }

  /// <summary>
  /// Casing layout: stacked or side by side.
  /// </summary>
  internal class CasingStackedConverter : NamedBooleanConverter
  {
    protected override string TrueName => "Stacked";
    protected override string FalseName => "Side by side";
  }

  /// <summary>
  /// Casing order: by Id or by depth.
  /// </summary>
  internal class CasingOrderByIdConverter : NamedBooleanConverter
  {
    protected override string TrueName => "By Id";
    protected override string FalseName => "By depth";
  }

  /// <summary>
  /// Casing order direction: ascending or descending.
  /// </summary>
  internal class CasingOrderAscendingConverter : NamedBooleanConverter
  {
    protected override string TrueName => "Ascending";
    protected override string FalseName => "Descending";
  }
}
