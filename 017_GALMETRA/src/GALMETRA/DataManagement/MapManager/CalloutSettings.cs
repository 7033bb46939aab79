using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using GALMETRA.DataManagement.Core.Geometry;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// Where and how the callouts of a callout layer are placed: at a screen offset from their
    /// station, or at a map position of their own (VisibleStations) joined to the station by a
    /// leader line; which stations get one; the border of each callout. Colours are ARGB ints, as
    /// they are stored with the map.
    /// </summary>
    public class CalloutSettings : ICalloutSettings
    {
        public bool UseScreenOffset { get; set; } = true;

        /// <summary>Pixels right of the station to the callout's left edge.</summary>
        public int XOffset { get; set; } = 10;

        /// <summary>Pixels above the station to the callout's bottom edge.</summary>
        public int YOffset { get; set; } = 10;

        public bool ShowLeader { get; set; } = true;

        public int LeaderThickness { get; set; } = 1;

        public int LeaderColor { get; set; } = Color.Black.ToArgb();

        public DashStyle LeaderStyle { get; set; } = DashStyle.Solid;

        public bool ShowBorder { get; set; } = true;

        public int BorderColor { get; set; } = Color.Black.ToArgb();

        public int BorderThickness { get; set; } = 1;

        /// <summary>Every station gets a callout; otherwise only those in VisibleStations.</summary>
        public bool ShowAllLocations { get; set; } = true;

        /// <summary>The stations given a callout, each with the map position of its callout.</summary>
        public Dictionary<int, Point2D> VisibleStations { get; set; } = new Dictionary<int, Point2D>();
    }
}
