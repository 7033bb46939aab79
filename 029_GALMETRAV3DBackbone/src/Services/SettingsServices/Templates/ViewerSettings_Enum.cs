/*
 * Enumerations for viewer settings, marked for XmlSerializer. Each XmlEnum attribute fixes the
 * text a member is written as, such as "Up Diagonal" for UpDiagonal. Members without the attribute
 * are written by their identifier. Members after the attributed ones are either new values that
 * continue the numbering or aliases assigned to an existing member, which compare equal to it.
 * Numbering is implicit except in SurfaceFillStyle and ViewType.TimeView, so inserting a member
 * shifts the values of every implicit member after it.
 */
using System;
using System.Xml.Serialization;

namespace GALMETRA.V3D.Backbone.Services.SettingsServices.Templates
{
    [Serializable]
    public enum FillPattern
    {
        [XmlEnum(Name = "None")]
        None,
        [XmlEnum(Name = "Solid")]
        Solid,
        [XmlEnum(Name = "Horizontal")]
        Horizontal,
        [XmlEnum(Name = "Vertical")]
        Vertical,
        [XmlEnum(Name = "Up Diagonal")]
        UpDiagonal,
        [XmlEnum(Name = "Down Diagonal")]
        DownDiagonal,
        [XmlEnum(Name = "Cross")]
        Cross,
        [XmlEnum(Name = "Diagonal Cross")]
        DiagonalCross
    }

    [Serializable]
    public enum LabelLocationAlongLine
    {
        [XmlEnum(Name = "Start")]
        Start,
        [XmlEnum(Name = "Middle")]
        Middle,
        [XmlEnum(Name = "End")]
        End,
        // Members the callers use.
        START = Start,
        /// <summary>
        /// START equals Start (0) and MIDDLE equals Middle (1); End has no upper-case alias.
        /// </summary>
        MIDDLE = Middle
    }

    [Serializable]
    public enum LabelOrientationToLine
    {
        [XmlEnum(Name = "Horizontal")]
        Horizontal,
        [XmlEnum(Name = "Parallel")]
        Parallel,
        /// <summary>
        /// NORMAL below is an alias with the same value as Perpendicular (2), not a fourth
        /// orientation.
        /// </summary>
        [XmlEnum(Name = "Perpendicular")]
        Perpendicular,
        // Members the callers use.
        NORMAL = Perpendicular
    }

    [Serializable]
    public enum LabelPositionToLine
    {
        [XmlEnum(Name = "Above")]
        Above,
        /// <summary>
        /// ON_LINE below equals OnTheLine (1), so either name compares equal.
        /// </summary>
        [XmlEnum(Name = "On the line")]
        OnTheLine,
        [XmlEnum(Name = "Below")]
        Below,
        // Members the callers use.
        ON_LINE = OnTheLine
    }

    [Serializable]
    public enum LineSymbol
    {
        [XmlEnum(Name = "Dash")]
        Dash,
        [XmlEnum(Name = "Solid")]
        Solid,
        // Members the callers use.
        Dot,
        /// <summary>
        /// Dot through ThinSolid take the values 2 to 6 after Solid (1). Continuous and Dashed are
        /// aliases, so Continuous == Solid and Dashed == Dash (0).
        /// </summary>
        Dotted,
        Polyline,
        Simple,
        ThinSolid,
        Continuous = Solid,
        Dashed = Dash
    }

    [Serializable]
    public enum NumberFormat
    {
        [XmlEnum(Name = "Numeric")]
        Numeric,
        [XmlEnum(Name = "Scientific")]
        Scientific,
        // Members the callers use.
        FixDecimal,
        /// <summary>
        /// FixDecimal, Float and SINGLE_PRECISION are new values 2, 3 and 4 rather than aliases of
        /// Numeric or Scientific.
        /// </summary>
        Float,
        SINGLE_PRECISION
    }

    [Serializable]
    public enum PointSymbol
    {
        [XmlEnum(Name = "Circle")]
        Circle,
        [XmlEnum(Name = "Square")]
        Square,
        [XmlEnum(Name = "Cross")]
        Cross,
        [XmlEnum(Name = "Diamond")]
        Diamond,
        [XmlEnum(Name = "PieChart")]
        PieChart,
        [XmlEnum(Name = "Arrow")]
        Arrow,
        // Members the callers use.
        TriangleMarker,
        /// <summary>
        /// TriangleMarker and VerticalMarker are new values 6 and 7 following Arrow (5).
        /// </summary>
        VerticalMarker
    }

    [Serializable]
    public enum CustomSymbol
    {
        /// <summary>
        /// PieChart (0) and Arrow (1) here differ numerically from PointSymbol.PieChart (4) and
        /// Arrow (5), so converting between the two enums needs a mapping by name, not a cast.
        /// </summary>
        [XmlEnum(Name = "PieChart")]
        PieChart,
        [XmlEnum(Name = "Arrow")]
        Arrow        
    }

    [Serializable]
    public enum SizeOption
    {
        [XmlEnum(Name = "Specified")]
        Specified,
        [XmlEnum(Name = "ByAttribute")]
        ByAttribute
    }

    [Serializable]
    public enum SliceOption
    {
        [XmlEnum(Name = "Layer")]
        Layer,
        [XmlEnum(Name = "Row")]
        Row,
        [XmlEnum(Name = "Column")]
        Column,
        [XmlEnum(Name = "CrossSection")]
        CrossSection,
        [XmlEnum(Name = "Horizontal")]
        Horizontal,
        // Members the callers use.
        All,
        Slice,
        XY,
        XZ,
        YZ,
        soLayerMap,
        ByRow = Row,
        /// <summary>
        /// All through soLayerMap take the values 5 to 10. ByRow and RowJ equal Row (1), ColumnK
        /// equals Column (2) and OnPolylines equals CrossSection (3). Unknown equals Layer (0), the
        /// default of an unassigned field.
        /// </summary>
        Unknown = Layer,
        RowJ = Row,
        ColumnK = Column,
        OnPolylines = CrossSection
    }

    [Serializable]
    public enum ZalnevexSliceOption
    {
        [XmlEnum(Name = "Vertical")]
        Vertical,
        [XmlEnum(Name = "Horizontal")]
        Horizontal,
        [XmlEnum(Name = "CrossSection")]
        CrossSection,
        // Members the callers use.
        Polyline,
        /// <summary>
        /// VerticalSlice is a new value 4, distinct from Vertical (0); only the lower-case names
        /// below are aliases.
        /// </summary>
        VerticalSlice,
        vertical = Vertical,
        horizontal = Horizontal,
        crossSection = CrossSection
    }

    [Serializable]
    public enum SurfaceFillStyle
    {
        /// <summary>
        /// The values are explicit, so ColorMap (0) is the default of an unassigned field even
        /// though it is listed second. Color equals CustomColor (1) and Field equals ColorMap (0).
        /// </summary>
        [XmlEnum(Name = "Custom Color")]
        CustomColor = 1,
        [XmlEnum(Name = "Color Map")]
        ColorMap = 0,
        [XmlEnum(Name = "Image")]
        Image = 2,
        // Members the callers use.
        Color = CustomColor,
        Field = ColorMap
    }

    [Serializable]
    public enum Symbol2D
    {
        [XmlEnum(Name = "Circle")]
        Circle,
        [XmlEnum(Name = "Square")]
        Square,
        [XmlEnum(Name = "Cross")]
        Cross,
        [XmlEnum(Name = "Diamond")]
        Diamond,
        [XmlEnum(Name = "Custom")]
        Custom
    }

    [Serializable]
    public enum ThreeSliceOption
    {
        [XmlEnum(Name = "Cells")]
        Cells,
        [XmlEnum(Name = "Surface")]
        Surface,
        // Members the callers use.
        Mosaic
    }

    [Serializable]
    public enum ViewType
    {
        [XmlEnum(Name = "2D")]
        Viewer2D,
        [XmlEnum(Name = "3D")]
        Viewer3D,
        // Members the callers use. The 3D view registers objects' settings as View3D and the
        // objects look for their own name of it: one kind of view, one name in settings.
        All3D = Viewer3D,
        SceneViewer = Viewer3D,
        SceneViewerControl = Viewer3D,
        View3D = Viewer3D,
        /// <summary>
        /// TimeView is a new value 2, after Viewer2D (0) and Viewer3D (1), and has no XmlEnum name.
        /// </summary>
        TimeView = 2
    }

    [Serializable]
    public enum ColorOption
    {
        [XmlEnum(Name = "Specified")]
        Specified,
        [XmlEnum(Name = "ByAttribute")]
        ByAttribute,
        [XmlEnum(Name = "Custom")]
        Custom,
        // Members the callers use.
        Attribute,
        /// <summary>
        /// Attribute (3) through Specific (33) are all new values, not aliases. For example,
        /// Attribute != ByAttribute and CustomColor != Custom.
        /// </summary>
        Base,
        CellAttribute,
        Color,
        ColorAttribute,
        ColorByCondition,
        Colored,
        Colormap,
        ConstColor,
        CustomColor,
        Default,
        EntryDefault,
        Fixed,
        Gradual,
        Homogen,
        Normal,
        OneColor,
        RandomSegment,
        STATIC,
        SetByAttribute,
        SingleColor,
        Solid,
        USEATTRIBUTE,
        UseCustomColor,
        UseSourceColorMap,
        UserDefinedColor,
        ZoneColor,
        soAutoColor,
        Autosegment,
        FixedColor,
        Specific
    }
}
