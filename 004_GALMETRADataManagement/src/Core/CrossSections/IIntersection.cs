using System.Drawing;
using System.Drawing.Drawing2D;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    /// <summary>
    /// The point where another station meets the section, with a label and intervals.
    /// </summary>
    public interface IIntersection : ILabel, IIntervalContainer
    {
        /// <summary>
        /// The Cross Section on which this intersection occurs.
        /// </summary>
        ICrossSection CrossSection { get; }

        /// <summary>
        /// Whether or not to draw a line for this Intersection from
        /// the top of the cross section to the bottom where the intersecting
        /// Station is located.
        /// </summary>
        bool ShowLine { get; set; }

        /// <summary>
        /// The color of the line drawn for the intersection.
        /// </summary>
        Color LineColor { get; set; }

        /// <summary>
        /// The DashStyle of the line drawn for the intersection.
        /// </summary>
        DashStyle LineStyle { get; set; }

        /// <summary>
        /// The thickness of the line drawn for the intersection.
        /// </summary>
        float LineThickness { get; set; }

        /// <summary>
        /// Copies display settings from another intersection.
        /// </summary>
        void CopySettingsFrom(IIntersection source);
    }
}
