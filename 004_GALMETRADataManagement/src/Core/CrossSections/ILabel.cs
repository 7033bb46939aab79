/*
 * Label display settings implemented by cross-section stations, intersections and polygons. They
 * cover text, font, color, alignment, rotation and Location; an optional border and background
 * with padding; and a symbol with its shape, size and colors. Target is a second point separate
 * from Location, with a ShowLeader switch.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    public interface ILabel
    {
        string Text { get; set; }
        Font Font { get; set; }
        bool ShowLabel { get; set; }
        Color LabelColor { get; set; }
        ContentAlignment LabelAlignment { get; set; }
        float LabelRotation { get; set; }
        PointF Location { get; set; }
        bool ShowBorder { get; set; }
        float BorderThickness { get; set; }
        float Padding { get; set; }
        Color BorderColor { get; set; }
        Color BackgroundColor { get; set; }
        bool ShowBackground { get; set; }
        bool ShowSymbol { get; set; }
        PointF Target { get; set; }
        bool ShowLeader { get; set; }
        Color SymbolColor { get; set; }
        Color SymbolOutlineColor { get; set; }
        float SymbolSize { get; set; }
        Shape SymbolShape { get; set; }
    }
}
