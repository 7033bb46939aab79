/*
 * Describes a settable annotation with System.Drawing types: text, box location and size, a target
 * point with a show flag, font, three colours, line thickness, target and annotation depths, a
 * target column index and a horizontal ratio.
 */
using System.Drawing;

namespace GALMETRA.DataManagement.Core.WellProfiles
{
    public interface IAnnotation
    {
        string Text { get; set; }
        Point Location { get; set; }
        Size Size { get; set; }
        Point Target { get; set; }
        Font Font { get; set; }
        Color TextColor { get; set; }
        Color LineColor { get; set; }
        Color BoxColor { get; set; }
        float LineThickness { get; set; }
        bool ShowTarget { get; set; }
        double TargetDepth { get; set; }
        double AnnotationDepth { get; set; }

        int TargetColumn { get; set; }
        double TargetColumnHorizontalRatio { get; set; }
    }
}
