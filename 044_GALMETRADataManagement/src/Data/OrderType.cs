/*
 * Sort direction, ascending or descending, for ordering query results.
 */
namespace GALMETRA.DataManagement.Data
{
    public enum OrderType
    {
        Ascending,

        Descending
    }
}
