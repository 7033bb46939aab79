
/*
 * Key strings for settings that apply to the whole profile: default header color, column width and
 * back color, header height, depth display options and outline.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
  internal class BHLPSettings
  {
    #region Constantes

    public const string DefaultColumnHeaderColor = "DEFAULTCOLUMNHEADERCOLOR";

    public const string DefaultColumnWidth = "DEFAULTCOLUMNWIDTH";

    public const string DefaultBackColor = "DEFAULTBACKCOLOR";

    public const string HeaderHeight = "HEADERHEIGHT";

    public const string ShowTrueVerticalDepth = "ShowTrueVerticalDepth";

    public const string StartFromZero = "StartFromZero";

    public const string OutlineColor = "OutlineColor";

    public const string OutlineThickness = "OutlineThickness";

    #endregion
  }
}
