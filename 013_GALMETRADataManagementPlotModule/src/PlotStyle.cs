using GALMETRA.DataManagement.Chemistry.Services;
using System;
using System.Collections.Generic;
using System.Drawing;

using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.PlotModule.Plots;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// A class that holds Plot style information
    /// </summary>
    [Serializable]
    public class PlotStyle: IPlotStyle, IAxisProvider, IPlotGeneralStyle
    {
        /// <summary>
        /// Static variable to hold the default font family
        /// </summary>
        private static string m_defaultFontFamily;
        /// <summary>
        /// One shared instance is built on first use and returned by the Default property.
        /// </summary>
        private static PlotStyle m_defaultSettings;
        /// <summary>
        /// Gets the required font family
        /// </summary>
        public static string DefaultFontFamily 
        { 
            get
            {
                // The family name is resolved once and cached; every later call returns the cached
                // name.
                if(string.IsNullOrWhiteSpace(m_defaultFontFamily))
                {
                    try
                    {
                        // Falls back to the system default font when creating the Arial font
                        // throws.
                        m_defaultFontFamily = new Font("Arial", 10).FontFamily.Name;
                    }
                    catch
                    {
                        m_defaultFontFamily = SystemFonts.DefaultFont.FontFamily.Name;
                    }
                }
                return m_defaultFontFamily;
            }
        }

        /// <summary>
        /// Gets or sets the color of the title text
        /// </summary>
        public Color TitleColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the axis text
        /// </summary>
        public Color AxisTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the tick text
        /// </summary>
        public Color TickTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the legend text
        /// </summary>
        public Color LegendTextColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the annotation text
        /// </summary>
        public Color AnnotationTextColor { get; set; }

        /// <summary>
        /// Gets or setsthe color of the plot
        /// </summary>
        public Color BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the lines
        /// </summary>
        public Color LineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the minor lines
        /// </summary>
        public Color MinorLineColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the annotation box
        /// </summary>
        public Color AnnotationBoxColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the legend outline
        /// </summary>
        public Color LegendOutlineColor { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the legend outline
        /// </summary>
        public float LegendOutlineThickness { get; set; } = 1;

        /// <summary>
        /// Gets or sets the color of the legend
        /// </summary>
        public Color LegendBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the font for the title
        /// </summary>
        public Font TitleFont { get; set; }

        /// <summary>
        /// Gets or sets the font for the axis labels
        /// </summary>
        public Font AxisFont { get; set; }

        /// <summary>
        /// Gets or sets the font for the tick labels
        /// </summary>
        public Font TickFont { get; set; }

        /// <summary>
        /// Gets or sets the font for the legend
        /// </summary>
        public Font LegendFont { get; set; }

        /// <summary>
        /// Gets or sets the font for the annotations
        /// </summary>
        public Font AnnotationFont { get; set; }

        /// <summary>
        /// Gets or sets the padding around the data panel
        /// </summary>
        public int Padding { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show tick labels].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show tick labels]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowTickLabels { get; set; }

        /// <summary>
        /// Gets and sets a value indicating if the title should be shown or hidden
        /// </summary>
        public bool ShowTitle { get; set; } = true;

        /// <summary>
        /// Gets and sets a value indicating if the title is automatically generated or a custom title is used
        /// </summary>
        public bool AutoTitle { get; set; } = true;

        /// <summary>
        /// Gets or sets the title rotation.
        /// </summary>
        /// <value>
        /// The title rotation.
        /// </value>
        public int TitleRotation { get; set; }

        /// <summary>
        /// Gets and sets the alignment of the title text
        /// </summary>
        public StringAlignment TitleAlignment { get; set; } = StringAlignment.Center;

        /// <summary>
        /// Gets and sets a value indicating if the legend should be shown or hidden
        /// </summary>
        public bool ShowLegend { get; set; } = true;

        /// <summary>
        /// Gets and sets a value indicating if the annotation box should be shown or not
        /// </summary>
        public bool ShowAnnotationBox { get; set; }

        /// <summary>
        /// Gets and sets the name of the color scheme
        /// </summary>
        public string ThemeName { get; set; }
        /// <summary>
        /// Gets and sets the id of the theme used
        /// </summary>
        public int ThemeId { get; set; }

        /// <summary>
        /// Axes are looked up by name through GetAxis; names are compared case sensitively.
        /// </summary>
        public List<PlotAxis> Axes { get; set; } = new List<PlotAxis>();

        /// <summary>
        /// Gets and sets the symbol group to use
        /// </summary>
        public SymbolGroup SymbolGroup { get; set; }

        /// <summary>
        /// Gets and sets the sizing mode to use
        /// </summary>
        public SizingMode SizingMode { get; set; } = SizingMode.Stretch;

        /// <summary>
        /// Gets and sets the legend anchor point
        /// </summary>
        public AnchorPoint LegendAnchor { get; set; }

        /// <summary>
        /// Gets and sets the location of the legend
        /// </summary>
        public LegendLocation LegendLocation { get; set; } = LegendLocation.Right;

        /// <summary>
        /// Gets and sets the horizontalposition for the legend
        /// </summary>
        public float LegendHorizontalPosition { get; set; }

        /// <summary>
        /// Gets and sets the vertical position for the legend
        /// </summary>
        public float LegendVerticalPosition { get; set; }

        /// <summary>
        /// A value indicating if custom symbols is specified for the samples
        /// </summary>
        public bool SpecifySymbols { get; set; }

        /// <summary>
        /// The id of the symbolgroup used.
        /// </summary>
        public int SpecifiedSymbolGroupId { get; set; }

        /// <summary>
        /// Indicates how many columns in the legend should be used.
        /// </summary>
        public int LegendColumns { get; set; } = 1;

        /// <summary>
        /// Indicates that the actual symbol rendering should be use in the legend
        /// </summary>
        public bool ActualSymbolSizeInLegend { get; set; } = true;

        #region

        /// <summary>
        /// Initializes a new instance of the <see cref="PlotStyle"/> class.
        /// </summary>
        public PlotStyle()
        {
            // Text and outline colours follow the system control text colour, while the plot
            // background and lines use fixed white and black.
            this.TitleColor = SystemColors.ControlText;
            this.AxisTextColor = SystemColors.ControlText;
            this.TickTextColor = SystemColors.ControlText;
            this.LegendTextColor = SystemColors.ControlText;
            this.AnnotationTextColor =SystemColors.ControlText;
            this.LegendBackgroundColor = SystemColors.Window;
            this.LegendOutlineColor = SystemColors.ControlText;
            this.BackgroundColor = Color.White;
            this.LineColor = Color.Black;
            this.MinorLineColor = Color.Black;
            this.AnnotationBoxColor = Color.White;

            // Padding is in the same units as the plot drawing; the other flags are repeated here
            // even where the property initializers already set them.
            this.Padding = 10;
            this.ShowTitle = true;
            this.ShowTickLabels = true;
            this.ShowLegend = true;
            this.ShowAnnotationBox = true;

            // Every font uses the cached default family, so no font is built with a missing family
            // name.
            this.TitleFont = new Font(DefaultFontFamily, 14, FontStyle.Bold);
            this.AxisFont = new Font(DefaultFontFamily, 12, FontStyle.Bold);
            this.TickFont = new Font(DefaultFontFamily, 10);
            this.LegendFont = new Font(DefaultFontFamily, 10);
            this.AnnotationFont = new Font(DefaultFontFamily, 10);

            this.LegendColumns = 1;
            this.ActualSymbolSizeInLegend = true;

            // An empty theme name and id -1 mean no theme is chosen; ToString shows the theme
            // name, so a new style displays as empty.
            this.ThemeName = string.Empty;
            this.ThemeId = -1;
        }

        /// <summary>
        /// Gets a default settings object
        /// </summary>
        public static PlotStyle Default
        {
            get
            {
                // The default instance is not locked, so first access from two threads can create
                // two objects; every caller shares and can change the same instance.
                if(m_defaultSettings == null)
                {
                    // Set a theme name
                    m_defaultSettings = new PlotStyle();
                    // The name "Default" is what ToString shows for the shared default style.
                    m_defaultSettings.ThemeName = "Default";
                }
                return m_defaultSettings;
            }
        }

        #endregion

        #region Public methods
        
        /// <summary>
        /// Gets the axis with the specified name.
        /// </summary>
        /// <param name="axisName">Name of the axis.</param>
        /// <returns></returns>
        public PlotAxis GetAxis(string axisName)
        {
            // Returns the first axis whose name matches exactly, or null when none does; an axis
            // with a null name throws here.
            foreach(var axis in Axes)
            {
                if(axis.Name.Equals(axisName))
                {
                    return axis;
                }
            }
            return null;
        }

        /// <summary>
        /// Revrites the current object identification.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return ThemeName;
        }

        #endregion
    }
}
