
/*
 * Key strings for per-column display settings. ImagePercentage, ImageVisible and TextVisible carry
 * the same values as in IntervalColumnSettings, and the HeaderCaption key is simply Value.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
  internal class BHLPDisplayColumnSettings
  {
    #region Constantes

    public const string Width = "COLUMNWIDTH";
    
    public const string Visible = "COLUMNVISIBLE";

    public const string ImagePercentage = "IMAGEPERCENTAGE";

    public const string ImageVisible = "IMAGEVISIBLE";

    public const string TextVisible = "DESCRIPTIONVISIBLE";

    public const string HeaderColor = "COLUMNHEADERCOLOR";

    public const string ColumnColor = "COLUMNCOLOR";

    public const string HeaderCaption = "Value";
    
    public const string ShowHeaderCaption = "ShowCaption";

    public const string HeaderCaptionAlignment = "Alignment";

    #endregion
  }
}
