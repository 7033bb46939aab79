using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.PlotModule.Plots;
using GALMETRA.DataManagement.Core.Services;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// Stores the settings for a plot in terms that can be used
    /// to create and modify plots
    /// </summary>
    [EditableObject]
    
    public interface IPlotStyle: IAxisProvider, IPlotGeneralStyle
    {
        /// <summary>
        /// The legend and annotation colors below are kept apart from TitleColor and LineColor so
        /// each can be themed on its own.
        /// </summary>
        Color LegendTextColor { get; set; }

        Color AnnotationTextColor { get; set; }

        Color AnnotationBoxColor { get; set; }

        /// <summary>
        /// The legend background color
        /// </summary>
        Color LegendBackgroundColor { get; set; }


        /// <summary>
        /// The legend outline color
        /// </summary>
        [Category("Legend")]
        [DisplayName("Outline color")]
        [Description("The legend outline color")]
        Color LegendOutlineColor { get; set; }


        /// <summary>
        /// The thickness of the legend outline
        /// </summary>
        float LegendOutlineThickness { get; set; }

        /// <summary>
        /// With Floating, the legend is placed by LegendAnchor and the two position values instead
        /// of docking to an edge.
        /// </summary>
        LegendLocation LegendLocation { get; set; }

        AnchorPoint LegendAnchor { get; set; }

        /// <summary>
        /// The horizontal position of the label, valid values range from -2 to 2
        /// </summary>
        float LegendHorizontalPosition { get; set; }

        /// <summary>
        /// The vertical position of the label valid values range from -2 to 2
        /// </summary>
        float LegendVerticalPosition { get; set; }

        Font LegendFont { get; set; }
        Font AnnotationFont { get; set; }
        int Padding { get; set; }

        /// <summary>
        /// Number of columns the legend entries are laid out in.
        /// </summary>
        int LegendColumns { get; set; }

        /// <summary>
        /// When set, legend symbols are drawn at their plotted size rather than a uniform size.
        /// </summary>
        bool ActualSymbolSizeInLegend { get; set; }

        bool ShowLegend { get; set; }
        bool ShowAnnotationBox { get; set; }

        string ThemeName { get; set; }

        /// <summary>
        /// ThemeId and ThemeName both name the theme, so the two should be kept consistent.
        /// </summary>
        int ThemeId { get; set; }


        /// <summary>
        /// The axes
        /// </summary>
        List<PlotAxis> Axes { get; set; }


        /// <summary>
        /// Used only when SpecifySymbols is false; otherwise SpecifiedSymbolGroupId picks the
        /// group.
        /// </summary>
        SymbolGroup SymbolGroup { get; set; }

        bool SpecifySymbols { get; set; }

        int SpecifiedSymbolGroupId { get; set; }


    }

}
