/*
 * Declares three callout contracts: border and leader appearance with colors held as ints, the
 * source a callout reads from (feature layer, features, attribute table, plot source), and the
 * ready-made brushes, pens, fonts and row heights that table drawing reads.
 */
using System.Drawing;
using DotSpatial.Controls;
using DotSpatial.Data;
using GALMETRA.DataManagement.PlotModule;

namespace GALMETRA.DataManagement.MapManager
{
    public interface ICalloutSettings
    {
        bool ShowBorder { get; set; }
        int BorderColor { get; set; }
        int BorderThickness { get; set; }
        bool ShowLeader { get; set; }
        int LeaderThickness { get; set; }
        int LeaderColor { get; set; }
        System.Drawing.Drawing2D.DashStyle LeaderStyle { get; set; }
    }

    public interface ICalloutSource
    {
        IMapFeatureLayer FeatureLayer { get; }
        FeatureSet Features { get; }
        System.Data.DataTable Attributes { get; }
        void UpdateLayerData();
        PlotDataSource PlotSource { get; }
    }

    public interface ICalloutTableSettings
    {
        Brush HeaderBrush { get; }
        Brush HeaderTextBrush { get; }
        Brush TextBrush { get; }
        Brush TableBrush { get; }
        Pen LinePen { get; }
        Font HeaderFont { get; }
        Font TextFont { get; }
        int LineWidth { get; }
        int CellPadding { get; }
        int HeaderHeight { get; }
        int RowHeight { get; }
    }
}
