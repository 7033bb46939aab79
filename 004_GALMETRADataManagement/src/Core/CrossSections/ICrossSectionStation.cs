using System.Drawing;
using System.Windows.Forms;

using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    /// <summary>
    /// A station drawn on a cross section, with its label, line and optional well profile.
    /// </summary>
    public interface ICrossSectionStation : ILabel
    {
        IStation Station { get; }
        
        /// <summary>
        /// Whether or not to show the Station on the Cross Section.
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// The width of the Station's vertical line.
        /// </summary>
        float Width { get; set; }

        /// <summary>
        /// The color of the Station's vertical line.
        /// </summary>
        Color LineColor { get; set; }

        /// <summary>
        /// Whether the station is drawn as nothing, as a line, or as intervals.
        /// </summary>
        WellRepresentation WellRepresentation { get; set; }

        /// <summary>
        /// The format for displaying the Station's Depth and Elevation.
        /// </summary>
        string TextFormat { get; set; }

        /// <summary>
        /// The Id of the WellProfile to represent this station.
        /// Can be 0 to indicate that this station should not
        /// represented visually as a well profile.
        /// </summary>
        IBoreholeTemplate WellProfileTemplate { get; set; }        
        
        /// <summary>
        /// The WellProfile to represent this station.
        /// </summary>
        IBHLPDesign WellProfile { get; set; }

        /// <summary>
        /// Whether or not to show the WellProfile represented by 
        /// WellProfileId.
        /// </summary>
        bool ShowWellProfile { get; set; }

        /// <summary>
        /// Well-profile layout: the anchor column, its alignment, and the horizontal offset from
        /// the station.
        /// </summary>
        IBHLPColumn AnchorColumn { get; set; }
        HorizontalAlignment ColumnAlignment { get; set; }
        bool ShowAllColumns { get; set; }
        float Offset { get; set; }
        /// <summary>
        /// The interpretation type used for the station's intervals.
        /// </summary>
        InterpretationType IntervalType { get; set; }
        bool MatchInterpretation { get; set; }

        /// <summary>
        /// Copies display settings from another station.
        /// </summary>
        void CopySettingsFrom(ICrossSectionStation source);
    }
}
