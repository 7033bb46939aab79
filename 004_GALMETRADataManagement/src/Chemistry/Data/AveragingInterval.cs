/*
 * Averaging interval choices; None is zero, so an unset value holds None.
 */
namespace GALMETRA.DataManagement.Chemistry.Data
{
    public enum AveragingInterval
    {
        None = 0,
        Quarterly,
        Yearly
    }
}
