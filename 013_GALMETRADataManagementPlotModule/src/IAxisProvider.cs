using GALMETRA.DataManagement.PlotModule.Plots;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// Provides methods for creating axis
    /// </summary>
    public interface IAxisProvider
    {
        /// <summary>
        /// Returns an axis from a name
        /// </summary>
        PlotAxis GetAxis(string axisName);
    }
}
