using System;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// A class to extend the PlotType enum with additional functionality
    /// </summary>
    public static class PlotTypeExtensions
    {
        /// <summary>
        /// Determines whether the specified plot type contains chemical data.
        /// </summary>
        /// <param name="plotType">Type of the plot.</param>
        /// <returns>
        ///   <c>true</c> if the specified plot type is chemical; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsChemical(this PlotType plotType)
        {
            // Plot types not listed here are treated as non chemical.
            switch(plotType)
            { 
                case PlotType.Depth:
                case PlotType.DetectionSummary:
                case PlotType.Durov:
                case PlotType.Geothermometer:
                case PlotType.GiggenbachTernary:
                case PlotType.LudwigLangelier:
                case PlotType.MeteoricWaterLine:
                case PlotType.Piper:
                case PlotType.Schoeller:
                case PlotType.Stiff:
                case PlotType.Ternary:
                case PlotType.Wilcox:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines whether this instance [can apply series grouping] the specified plot type.
        /// </summary>
        /// <param name="plotType">Type of the plot.</param>
        /// <returns>
        ///   <c>true</c> if [can apply series grouping] the specified plot type; otherwise, <c>false</c>.
        /// </returns>
        public static bool SupportsGrouping(this PlotType plotType)
        {
            // Any plot type not listed here, including new ones, supports grouping by default.
            switch(plotType)
            {
                case PlotType.BoxAndWhisker:
                case PlotType.Histogram:
                case PlotType.Pie:
                case PlotType.Radial:
                case PlotType.StackedBar:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether this instance [can apply sample labels] the specified plot type.
        /// </summary>
        /// <param name="plotType">Type of the plot.</param>
        /// <returns>
        ///   <c>true</c> if [can apply sample labels] the specified plot type; otherwise, <c>false</c>.
        /// </returns>
        public static bool SupportsLabels(this PlotType plotType)
        {
            // Only the listed plot types take sample labels; new ones default to no labels.
            switch(plotType)
            {
                case PlotType.DetectionSummary:
                case PlotType.Durov:
                case PlotType.GiggenbachTernary:
                case PlotType.Pie:
                case PlotType.Piper:
                case PlotType.Radial:
                case PlotType.Schoeller:
                case PlotType.StackedBar:
                case PlotType.Stiff:
                case PlotType.Ternary:
                case PlotType.TimeSeries:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified plot type requires the plot sizing mode to be set to square
        /// </summary>
        /// <param name="plotType">Type of the plot.</param>
        /// <returns>
        ///   <c>true</c> if the specified plot type requires square sizing; otherwise, <c>false</c>.
        /// </returns>
        public static bool SquareSizingOnly(this PlotType plotType)
        {
            // These plot types must use square sizing; every other type may use any sizing mode.
            switch(plotType)
            {
                case PlotType.GiggenbachTernary:
                case PlotType.Pie:
                case PlotType.Piper:
                case PlotType.Radial:
                case PlotType.Ternary:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets the name of the specified plot type.
        /// </summary>
        /// <param name="plotType">Type of the plot.</param>
        /// <returns>The display name of the plot</returns>
        public static string GetName(this PlotType plotType)
        {
            switch (plotType)
            {
                case PlotType.BoxAndWhisker:
                    return Properties.Resources.PlotNameBoxAndWhisker;
                case PlotType.Depth:
                    return Properties.Resources.PlotNameDepth;
                case PlotType.DetectionSummary:
                    return Properties.Resources.PlotNameDetectionSummary;
                case PlotType.Durov:
                    return Properties.Resources.PlotNameDurov;
                case PlotType.Geothermometer:
                    return Properties.Resources.PlotNameGeothermometer;
                case PlotType.GiggenbachTernary:
                    return Properties.Resources.PlotNameGiggenbachTriangle;
                case PlotType.Histogram:
                    return Properties.Resources.PlotNameHistogram;
                case PlotType.LudwigLangelier:
                    return Properties.Resources.PlotNameLudwigLangelier;
                case PlotType.MeteoricWaterLine:
                    return Properties.Resources.PlotNameMeteoricWaterLine;
                case PlotType.Pie:
                    return Properties.Resources.PlotNamePie;
                case PlotType.Piper:
                    return Properties.Resources.PlotNamePiper;
                case PlotType.Probability:
                    return Properties.Resources.PlotNameProbability;
                case PlotType.Quantile:
                    return Properties.Resources.PlotNameQuantile;
                case PlotType.Radial:
                    return Properties.Resources.PlotNameRadial;
                case PlotType.Scatter:
                    return Properties.Resources.PlotNameScatter;
                case PlotType.Schoeller:
                    return Properties.Resources.PlotNameSchoeller;
                case PlotType.StackedBar:
                    return Properties.Resources.PlotNameStackedBars;
                case PlotType.Stiff:
                    return Properties.Resources.PlotNameStiff;
                case PlotType.Ternary:
                    return Properties.Resources.PlotNameTernary;
                case PlotType.TimeSeries:
                    return Properties.Resources.PlotNameTimSeries;
                case PlotType.Wilcox:
                    return Properties.Resources.PlotNameWilcox;
            }

            // A plot type without a resource name throws, so each new enum value needs a case
            // here.
            throw new NotImplementedException(string.Format("Unkown plot type {0}", plotType));
        }
    }
}
