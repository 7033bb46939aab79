/*
 * Key strings for interval column settings: image share, visibility and size mode, description
 * text font and alignment, numeric formatting, and a termination statement with its show flag. The
 * image and text visibility keys match the values in BHLPDisplayColumnSettings.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
  internal class IntervalColumnSettings
  {
    public const string ImagePercentage = "IMAGEPERCENTAGE";

    public const string ImageVisible = "IMAGEVISIBLE";

    public const string ImageSizeMode = "ImageSizeMode";

    public const string TextVisible = "DESCRIPTIONVISIBLE";

    public const string TextFontName = "DESCRIPTIONFONTNAME";

    public const string TextFontSize = "DESCRIPTIONFONTSIZE";

    public const string TextFontColor = "DESCRIPTIONCOLOR";

    public const string TextFontBold = "TextFontBold";
    
    public const string TextFontItalic = "TextFontItalic";
    
    public const string TextFontUnderline = "TextFontUnderline";

    public const string NumericFormat = "NumericFormat";

    public const string TextAlignment = "TextAlignment";

    public const string UseNumericFormat = "UseNumericFormat";

    public const string ShowTerminationStatement = "ShowTerminationStatement";

    public const string TerminationStatement = "TerminationStatement";
  }
}
