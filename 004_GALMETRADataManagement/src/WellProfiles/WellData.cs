/*
 * Holds one well's casing data keyed by id: deepest casing end, widest diameter, diameters by
 * depth, sort order and horizontal centre offset.
 */
using System.Collections.Generic;

namespace GALMETRA.DataManagement.WellProfiles
{
    public class WellData
    {
        public string Id { get; set; }
        public double MaxDiameter { get; set; }
        public double MaxDepth { get; set; }
        public int Order { get; set; }
        public Dictionary<double, double> CasingDiameters { get; private set; } = new Dictionary<double, double>();
        public List<string> ScreenIds { get; private set; } = new List<string>();
        public double LayoutOffset { get; set; }
    }
}
