/*
 * Names the water-level table and its depth field through assignable static strings.
 */
namespace GALMETRA.DataManagement.DomainModel.Interface
{
    public class TableDefWaterLevel
    {
        public TableDefWaterLevel()
        {
        }

        public static string TableName = "gw_level";
        public static string FieldDepth = "depth_";

    }
}
