/*
 * Two ways to handle non-detects; Factor is zero and so the default.
 */
namespace GALMETRA.DataManagement.Chemistry.Data
{
    public enum NonDetectMethod
    {
        Factor = 0,
        Constant
    }
}
