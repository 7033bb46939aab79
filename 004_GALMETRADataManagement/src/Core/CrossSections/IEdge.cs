/*
 * A line between two nodes, N1 and N2, with its own dash style, color and thickness.
 */
using System.Drawing.Drawing2D;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    public interface IEdge
    {
        INode N1 { get; set; }
        INode N2 { get; set; }
        DashStyle LineStyle { get; set; }
        System.Drawing.Color Color { get; set; }
        float Thickness { get; set; }
    }
}
