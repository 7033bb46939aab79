using System.Drawing;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// The general style of a plot, like a smaller number of
    /// settings that apply to nested plots
    /// </summary>
    public interface IPlotGeneralStyle
    {
       
        /// <summary>
        /// Lets the title be built automatically instead of taken from IPlot.Title.
        /// </summary>
        bool AutoTitle { get; set; }
        
        bool ShowTitle { get; set; }
        
        Font TitleFont { get; set; }
        
        StringAlignment TitleAlignment { get; set; }

      
        /// <summary>
        /// Rotation of the title text as a whole number.
        /// </summary>
        int TitleRotation { get; set; }

        
        Color TitleColor { get; set; }
        
        Color BackgroundColor { get; set; }
        
        Color LineColor { get; set; }

        
        /// <summary>
        /// Square keeps width and height equal; Stretch fills the given boundary.
        /// </summary>
        SizingMode SizingMode { get; set; }



    }
}
