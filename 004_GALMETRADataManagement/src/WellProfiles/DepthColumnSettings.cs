/*
 * Key strings for depth column settings: symbol color, outline, id and size, numeric format, which
 * parts to show (symbol, text, depth, leader) and text font. Several values are shared with
 * IntervalColumnSettings, namely the DESCRIPTION font keys, the TextFont style keys, NumericFormat
 * and UseNumericFormat, so the same key text names both columns' settings.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
  internal class DepthColumnSettings
  {
    #region Constants

    public const string SymbolColor = "FILLCOLORPATH";

    public const string SymbolOutlineColor = "LINECOLORPATH";

    public const string ShowImage = "IMAGEDRAWMODE";

    public const string SymbolId = "SYMBOLIDPATH";

    public const string UseNumericFormat = "UseNumericFormat";

    public const string NumericFormat = "NumericFormat";

    public const string ShowSymbol = "ShowSymbol";

    public const string SymbolSize = "SymbolSize";

    public const string ShowText = "ShowText";

    public const string ShowDepth = "ShowDepth";

    public const string ShowLeader = "ShowLeader";

    public const string AnnotationColor = "AnnotationColor";

    public const string TextFontName = "DESCRIPTIONFONTNAME";
    
    public const string TextFontSize = "DESCRIPTIONFONTSIZE";
    
    public const string TextFontColor = "DESCRIPTIONCOLOR";
    
    public const string TextFontBold = "TextFontBold";

    public const string TextFontItalic = "TextFontItalic";
    
    public const string TextFontUnderline = "TextFontUnderline";

    #endregion
  }
}
