/*
 * Minimal observer contract with a single parameterless Notify callback.
 */
namespace GALMETRA.DataManagement.Core
{
    public interface IListener
    {
        void Notify();
    }
}
