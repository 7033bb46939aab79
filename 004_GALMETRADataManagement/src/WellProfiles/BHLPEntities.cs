/*
 * Key strings naming a column's data source, its source type and the entities (fields) bound to
 * it, such as top, bottom, text, image, depth, date and value, plus container keys for entity
 * groups. IntevalPlotEntities holds the value IntervalPlotEntities.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
  internal class BHLPEntities
  {
    public const string DataSource = "DataSource";

    public const string DataSourceType = "DataSourceType";

    public const string TopEntity = "TopEntity";

    public const string BottomEntity = "BottomEntity";

    public const string TextEntity = "TextEntity";

    public const string ImageEntity = "ImageEntity";

    public const string DepthEntity = "DepthEntity";

    public const string DateEntity = "DateEntity";

    public const string ValueEntity = "ValueEntity";

    public const string UnitId = "UnitId";

    public const string Entities = "Entities";

    public const string DepthPlotEntities = "DepthPlotEntities";

    public const string IntevalPlotEntities = "IntervalPlotEntities";
  }
}
