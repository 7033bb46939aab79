/*
 * Declares one parameterless void LoadUnits method, so callers can trigger unit loading through
 * this interface alone.
 */
namespace GALMETRA.DataManagement.Core.Units
{
    public interface IUnitReloader
    {
        void LoadUnits();
    }
}
