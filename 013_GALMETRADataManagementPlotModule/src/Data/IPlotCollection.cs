/*
 * Holds a list of concrete plots with horizontal and vertical plot counts and a reporting layout,
 * and is itself a grouped item.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Core;

namespace GALMETRA.DataManagement.PlotModule.Data
{
    public interface IPlotCollection : IGroupedItem
    {
        List<Plot> Plots { get; }
   
    
        int HorizontalPlots { get; set; }
        int VerticalPlots { get; set;  }
        DataManagement.Core.Reporting.Layout  Layout { get; set; }
    }
}
