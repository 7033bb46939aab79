/*
 * Holds the display settings of one station in a cross section and builds its label text from a
 * format string. The label text is worked out only when TextFormat is assigned, from the station's
 * values and Offset at that moment. CopySettingsFrom takes another station's settings and then
 * applies the format again against this station.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.CrossSectionViewer.Views;

namespace GALMETRA.DataManagement.Core.CrossSections
{
    /// <summary>
    /// A station shown in a cross section: its label, how its well is drawn and which intervals it
    /// shows.
    /// </summary>
    public class CrossSectionStation : CrossSectionLabel, ICrossSectionStation
    {
        /// <summary>
        /// With a null station, Text stays null, because the TextFormat setter only rebuilds Text
        /// when a station is present.
        /// </summary>
        public CrossSectionStation(IStation station)
        {
            Station = station;
            Text = station?.Name;
            TextFormat = "{Name}";
        }

        /// <summary>
        /// Hidden from property grids, as are the template, profile and anchor column below; the
        /// station itself is fixed at construction.
        /// </summary>
        [Browsable(false)]
        public IStation Station { get; private set; }

        public bool Visible { get; set; } = true;

        public float Width { get; set; } = 10;

        public Color LineColor { get; set; } = Color.Black;

        public WellRepresentation WellRepresentation { get; set; } = WellRepresentation.Interval;

        private string m_textFormat;

        /// <summary>
        /// The label text: {Name}, {X}, {Y}, {Elevation} and {Offset} are replaced by the station's
        /// values.
        /// </summary>
        public string TextFormat
        {
            get { return m_textFormat; }
            set
            {
                m_textFormat = value;
                // A null format keeps the previous Text. Example: with format "{Name} at {Offset}"
                // and station W1, Offset 12.5 gives "W1 at 12.5" and Offset 3 gives "W1 at 3".
                // Coordinates and elevation use default formatting, and a missing value becomes an
                // empty string.
                if (value != null && Station != null)
                {
                    Text = value.Replace("{Name}", Station.Name)
                        .Replace("{X}", Station.X.ToString())
                        .Replace("{Y}", Station.Y.ToString())
                        .Replace("{Elevation}", Station.Elevation.ToString())
                        .Replace("{Offset}", Offset.ToString("0.##"));
                }
            }
        }

        [Browsable(false)]
        public IBoreholeTemplate WellProfileTemplate { get; set; }

        [Browsable(false)]
        public IBHLPDesign WellProfile { get; set; }

        public bool ShowWellProfile { get; set; }

        [Browsable(false)]
        public IBHLPColumn AnchorColumn { get; set; }

        public HorizontalAlignment ColumnAlignment { get; set; } = HorizontalAlignment.Center;

        public bool ShowAllColumns { get; set; }

        /// <summary>
        /// In this class Offset is read only by the TextFormat setter, so changing it later leaves
        /// Text unchanged until the format is assigned again.
        /// </summary>
        public float Offset { get; set; }

        public InterpretationType IntervalType { get; set; } = InterpretationType.Geology;

        public bool MatchInterpretation { get; set; }

        /// <summary>
        /// The label as a format of station values ({name}, {Offset}, station table columns).
        /// </summary>
        public WellLabel Label => m_label ?? (m_label = new WellLabel(this));
        /// <summary>
        /// Backing field for Label, created on first access and reused after that.
        /// </summary>
        private WellLabel m_label;

        public void CopySettingsFrom(ICrossSectionStation source)
        {
            Visible = source.Visible;
            Width = source.Width;
            LineColor = source.LineColor;
            WellRepresentation = source.WellRepresentation;
            WellProfileTemplate = source.WellProfileTemplate;
            ShowWellProfile = source.ShowWellProfile;
            ColumnAlignment = source.ColumnAlignment;
            ShowAllColumns = source.ShowAllColumns;
            IntervalType = source.IntervalType;
            MatchInterpretation = source.MatchInterpretation;
            // Station, WellProfile, AnchorColumn and Offset are not copied. TextFormat is assigned
            // after the base copy, so whatever that copy sets, Text ends up rebuilt from this
            // station's own name, coordinates and offset.
            CopySettings(source);
            TextFormat = source.TextFormat;
        }

        public override string ToString() { return Station?.Name; }
    }
}
