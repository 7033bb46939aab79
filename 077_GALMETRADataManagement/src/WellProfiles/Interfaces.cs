/*
 * Defines the enums and contracts for well profiles. A design holds columns and annotations, is
 * bound to a station, and carries a depth range in a base unit. It can be written to XML and
 * checked through error and warning lists. A renderer paints a design for a station into a
 * rectangle on a GDI+ Graphics surface.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.DataManagement.Core;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// The numbering starts at 1, so a zero-valued PlotStyle matches no named member.
    /// </summary>
    public enum PlotStyle
    {
        Points = 1,
        Lines = 2,
        PointsAndLines = 3,
        Area = 4
    }

    public enum SymbolStyle
    {
        /// <summary>
        /// Square is numbered 0, so it is the value that an uninitialised SymbolStyle holds.
        /// </summary>
        Square = 0,
        WaterLevelDown = 1,
        WaterLevelUp = 2,
        WaterLevelVertical = 3,
        WaterLevelHorizontal = 4,
        Circle = 5,
        Triangle = 6,
    }

    public enum SourceType
    {
        Table,
        Query
    }

    public enum ImageStyle
    {
        NoImage,
        ShowImage,
        ShowSymbol
    }

    public enum MarkerLocation
    {
        OutsideDrilling,
        InsideCasing,
        LeftOfCasing,
        RightOfCasing
    }
    
    public enum StratigraphyLocation
    {
        BothSides,
        Left,
        Right
    }

    /// <summary>
    /// The public interface that defines a well profile
    /// </summary>
    public interface IBHLPDesign : IMeasuredDepth
    {
        bool Valid { get; }
        bool ForceHeaderToDraw { get; set; }
        int DefaultColumnWidth { get; set; }
        Color DefaultHeaderColor { get; set; }
        Color DefaultBackgroundColor { get; set; }
        Color DefaultHeaderFontColor { get; set; }
        Color DefaultColumnFontColor { get; set; }
        Font DefaultColumnFont { get; set; }
        Font DefaultHeaderFont { get; set; }
        int HeaderHeight { get; set; }
        int LineWith { get; set; }
        Color LineColor { get; set; }
        bool UseZeroForTop { get; set; }
        bool ShowTrueVerticalDepth { get; set; }

        /// <summary>
        /// Columns and Annotations have no setter, but as List instances callers can still add,
        /// remove and reorder items in place.
        /// </summary>
        List<IBHLPColumn> Columns { get; }
        List<IAnnotation> Annotations { get; }

        /// <summary>
        /// The current installation this profile is assigned to
        /// </summary>
        IStation CurrentStation { get; }

        /// <summary>
        /// The current revision number of the template
        /// </summary>
        int Version { get; }

        void SetStation(IStation station);
        void RefreshData();

        string ToXml();

        List<string> GetErrors();
        List<string> GetWarnings();
        void ApplyDefaults(IBHLPColumn column);

        bool UseTrueExtents { get; set; }
        IDepth TrueExtents { get; }

        int TemplateId { get; }
    }

    public interface IWellProfileRenderer
    {
        /// <summary>
        /// The station is passed apart from the design, so the caller picks it directly and does
        /// not go through the design's CurrentStation.
        /// </summary>
        void Draw(Graphics g, RectangleF area, IBHLPDesign design, IStation station);
    }

    public interface IDataColumn
    {
        SourceType DataSourceType { get; set; }
        string DataSource { get; set; }
    }

    public interface IDepth
    {
        double Top { get; set; }
        double Bottom { get; set; }
    }

    /// <summary>
    /// Adds a base unit and a unit-aware conversion to the Top and Bottom range, and IBHLPDesign
    /// inherits all of it.
    /// </summary>
    public interface IMeasuredDepth : IDepth
    {
        IUnitItem BaseUnit { get; }

        double ToTrueDepth(double value, IUnitItem unit);
    }
}
