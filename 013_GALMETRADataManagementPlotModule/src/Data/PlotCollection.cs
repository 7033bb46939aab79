/*
 * Holds one plot collection in memory. Id starts at -1 and FolderId may be null. The layout grid
 * defaults to one plot across and one down, and Plots is a get-only list that callers add to.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Reporting;

namespace GALMETRA.DataManagement.PlotModule.Data
{
    class PlotCollection : IPlotCollection, IGroupedItem
    {
        public int Id { get; set; } = -1;
        public int? FolderId { get; set; }
        public string Name { get; set; }
        public bool IsGrouped { get; set; }
        public int HorizontalPlots { get; set; } = 1;
        public int VerticalPlots { get; set; } = 1;
        public Layout Layout { get; set; }

        public List<Plot> Plots { get; } = new List<Plot>();
    }
}
