namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// Date components.
    /// </summary>
    public enum DateComponent
    {
        /// <summary>
        /// Day.
        /// </summary>
        Day = 0,

        /// <summary>
        /// Month.
        /// </summary>
        Month,

        /// <summary>
        /// Year.
        /// </summary>
        Year
    }

    /// <summary>
    /// Image style.
    /// </summary>
    public enum ImageStyle
    {
        /// <summary>
        /// no image.
        /// </summary>
        NoImage = 0,
        /// <summary>
        /// show image.
        /// </summary>
        ShowImage,
        /// <summary>
        /// show symbol.
        /// </summary>
        ShowSymbol
    }

    /// <summary>
    /// Defines where to place the markers.
    /// </summary>
    public enum MarkerLocation
    {
        /// <summary>
        /// Outside drilling.
        /// </summary>
        OutsideDrilling = 0,

        /// <summary>
        /// inside the casing.
        /// </summary>
        InsideCasing,

        /// <summary>
        /// left of casing.
        /// </summary>
        LeftOfCasing,

        /// <summary>
        /// at the right of the casing.
        /// </summary>
        RightOfCasing
    }

    /// <summary>
    /// style of a plot.
    /// </summary>
    public enum PlotStyle
    {
        /// <summary>
        /// Points.
        /// </summary>
        Points = 1,

        /// <summary>
        /// lines.
        /// </summary>
        Lines,

        /// <summary>
        /// points and lines.
        /// </summary>
        PointsAndLines,

        /// <summary>
        /// area.
        /// </summary>
        Area
    }

    /// <summary>
    /// Stratigraphic Location.
    /// </summary>
    public enum StratigraphyLocation
    {
        /// <summary>
        /// Both sides of drilling.
        /// </summary>
        BothSides = 0,
        /// <summary>
        /// left side of drilling.
        /// </summary>
        Left,
        /// <summary>
        /// right side of drilling.
        /// </summary>
        Right
    }

    #region WaterLevel Related Enums
    /// <summary>
    /// Symbol styles for water level.
    /// </summary>
    public enum SymbolStyle
    {
        /// <summary>
        /// square symbol.
        /// </summary>
        Square = 0,
        /// <summary>
        /// water level down.
        /// </summary>
        WaterLevelDown,
        /// <summary>
        /// water level up.
        /// </summary>
        WaterLevelUp,
        /// <summary>
        /// water level vertical.
        /// </summary>
        WaterLevelVertical,
        /// <summary>
        /// water level horizontal.
        /// </summary>
        WaterLevelHorizontal,
        /// <summary>
        /// water level circle.
        /// </summary>
        Circle,
        /// <summary>
        /// water level triangle.
        /// </summary>
        Triangle
    }
    #endregion
}
