/*
 * Copies style settings from one plot style object onto another, with one overload for the general
 * style and one for the full plot style. Values are assigned as they are, with no cloning, except
 * for the axes, which are rebuilt from clones.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.PlotModule.Plots;

namespace GALMETRA.DataManagement.PlotModule
{
    public static class PlotSettingsExtensions
    {
        /// <summary>
        /// This overload copies only the title, background, line and sizing settings, without
        /// legend, annotation, axis or symbol settings.
        /// </summary>
        public static void CopyFrom(this IPlotGeneralStyle currentSettings, IPlotGeneralStyle settings)
        {
            currentSettings.TitleColor = settings.TitleColor;
            currentSettings.TitleRotation = settings.TitleRotation;

            currentSettings.BackgroundColor = settings.BackgroundColor;
            currentSettings.LineColor = settings.LineColor;

            currentSettings.TitleFont = settings.TitleFont;
            currentSettings.ShowTitle = settings.ShowTitle;

            currentSettings.AutoTitle = settings.AutoTitle;
            currentSettings.TitleAlignment = settings.TitleAlignment;

            currentSettings.SizingMode = settings.SizingMode;
        }

        /// <summary>
        /// Besides the general-style fields, this overload carries the legend, annotation, theme,
        /// padding and symbol-group settings and the axes.
        /// </summary>
        public static void CopyFrom(this IPlotStyle currentSettings, IPlotStyle settings)
        {
            currentSettings.TitleColor = settings.TitleColor;
            currentSettings.LegendTextColor = settings.LegendTextColor;
            currentSettings.AnnotationTextColor = settings.AnnotationTextColor;

            currentSettings.TitleRotation = settings.TitleRotation;

            currentSettings.BackgroundColor = settings.BackgroundColor;
            currentSettings.LineColor = settings.LineColor;
            currentSettings.AnnotationBoxColor = settings.AnnotationBoxColor;
            currentSettings.LegendBackgroundColor = settings.LegendBackgroundColor;

            currentSettings.LegendOutlineColor = settings.LegendOutlineColor;
            currentSettings.LegendOutlineThickness = settings.LegendOutlineThickness;

            currentSettings.LegendLocation = settings.LegendLocation;
            currentSettings.LegendAnchor = settings.LegendAnchor;
            currentSettings.LegendHorizontalPosition = settings.LegendHorizontalPosition;
            currentSettings.LegendVerticalPosition = settings.LegendVerticalPosition;

            currentSettings.TitleFont = settings.TitleFont;
            currentSettings.LegendFont = settings.LegendFont;
            currentSettings.AnnotationFont = settings.AnnotationFont;
            currentSettings.ShowTitle = settings.ShowTitle;

            currentSettings.AutoTitle = settings.AutoTitle;
            currentSettings.TitleAlignment = settings.TitleAlignment;
            currentSettings.ThemeName = settings.ThemeName;

            currentSettings.ShowLegend = settings.ShowLegend;
            currentSettings.ActualSymbolSizeInLegend = settings.ActualSymbolSizeInLegend;
            currentSettings.LegendColumns = settings.LegendColumns;

            currentSettings.ShowAnnotationBox = settings.ShowAnnotationBox;

            currentSettings.Padding = settings.Padding;

            currentSettings.SizingMode = settings.SizingMode;

            currentSettings.SpecifySymbols = settings.SpecifySymbols;
            currentSettings.SpecifiedSymbolGroupId = settings.SpecifiedSymbolGroupId;

            // The existing list is emptied in place, and then the property is given a new list
            // rather than refilled.
            if (currentSettings.Axes != null)
                currentSettings.Axes.Clear();

            // Each source axis is cloned, so later edits to the copied axes do not reach the
            // source; a null source axis list gives the target an empty list rather than null.
            List<PlotAxis> axes = new List<PlotAxis>();
            if (settings.Axes != null)
                foreach (var item in settings.Axes)
                    axes.Add(item.Clone());
            currentSettings.Axes = axes;
        }
    }
}
