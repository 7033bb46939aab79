/*
 * Contract for one plot that draws itself into a Graphics within a given rectangle, and exposes
 * its kind, style, data settings, lines, labels and title.
 */
using System.Collections.Generic;
using System.Drawing;

namespace GALMETRA.DataManagement.PlotModule.Data
{
    public interface IPlot
    {
        int Id { get; set; }
        string Name { get; }
        PlotType PlotType { get; }
        void Draw(Graphics g, RectangleF boundary);
        IPlotStyle Settings { get; }
        IPlotDataSettings DataSettings { get;}

        List<Plots.PlotLine> Lines { get; }
        string CustomSettings { get; set; }
        string Title { get; set; }

        Plots.LabelSettings Labels { get; set; }



    }
}
