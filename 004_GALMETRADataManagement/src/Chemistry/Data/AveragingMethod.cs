/*
 * Two ways to average values; Mean is zero and so the default.
 */
namespace GALMETRA.DataManagement.Chemistry.Data
{
    public enum AveragingMethod
    {
        Mean = 0,
        Median
    }
}
