using GALMETRA.DataManagement.Core.Statistics;
using GALMETRA.DataManagement.PlotModule.Plots;
using System.Collections.Generic;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// Provides methods for linear regression on series
    /// </summary>
    public interface ILinearRegressionRunner
    {
        /// <summary>
        /// The series that RunLinearRegression can be asked to fit.
        /// </summary>
        List<PlotSeries> Series { get; }


        /// <summary>
        /// Gets a linear regression for a series
        /// </summary>
        LinearRegressionResult RunLinearRegression(PlotSeries series);
    }
}
