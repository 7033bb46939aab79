/*
 * Pairs a GDI+ dash style with the text shown for it in a list.
 */
using System.Drawing.Drawing2D;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    internal class LocalizedLineStyle
    {
        public DashStyle LineStyle { get; set; }

        public string Text { get; set; }
    }
}
