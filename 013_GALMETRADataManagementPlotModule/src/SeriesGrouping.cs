using System;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// Valid ways to group data
    /// </summary>
    public enum SeriesGrouping
    {
        /// <summary>
        /// Month groups the same month across years; MonthYear keeps each month of each year apart.
        /// </summary>
        None,
        Distinct,
        Month,
        MonthYear,
        Year,
        /// <summary>
        /// Groups values into ranges rather than by distinct value.
        /// </summary>
        Range,
        Parameter
    }

    
}
