/*
 * Registers a depth plot type on top of Scatter, but its drawing only writes a fixed text string
 * at (10,10) in the default font. It ignores both the boundary and the data, and it offers the
 * default parameter control.
 */
using System.Drawing;
using GALMETRA.DataManagement.PlotModule.Views.PlotSettings;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// Produces scatter plots with a user-defined Y-axis.
    /// </summary>
    public class DepthPlot : Scatter
    {
        #region Overrides
        /// <inheritdoc/>
        public override PlotType PlotType => PlotType.Depth;       

        /// <inheritdoc/>
        protected override void DrawPlot(Graphics g, RectangleF boundary)
        {
            // The boundary argument is not used, so the text is placed relative to the graphics
            // origin.
            g.DrawText("Under developement", SystemFonts.DefaultFont, Brushes.Black, 10, 10);
        }

        /// <inheritdoc/>
        public override ParameterControl GetParameterControl()
        {
            return new DefaultParameterControl();
        }
        #endregion
    }
}
