using System;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// A plot created from the plot settings; Refresh asks the view to fill, select and show it.
    /// </summary>
    public class PlotEventArgs : EventArgs
    {
        public Plot Plot { get; }

        public bool Refresh { get; }

        public PlotEventArgs(Plot plot, bool refresh)
        {
            Plot = plot;
            Refresh = refresh;
        }
    }
}
