/*
 * Maps three kinds of viewer identifiers (page types, sub-element types and element types) to the
 * strings used as settings section paths and element names. A static constructor fills three
 * static dictionaries once from private string constants. Read-only properties hand those
 * dictionaries to callers. Each enum also declares extra names that share a numeric value with a
 * primary member, so any of those names finds the same dictionary entry.
 */
using System.Collections.Generic;

namespace GALMETRA.V3D.Schemas.Constants
{
    /// <summary>
    /// The primary members take values 1 to 15, and each has a path in PageTypes. Value 0 is not
    /// named, so a default PageType has no entry, and the dictionary indexer throws
    /// KeyNotFoundException for it.
    /// </summary>
    public enum PageType
    {
        PageVerticesGeneral = 1,
        PageLinesGeneral = 2,
        PagePolygonGeneral = 3,
        PageColors = 4,
        PageLabelsGeneral = 5,
        PageLabelsFormat = 6,
        PageLabelsPlacement = 7,
        PageSimpleAreaGeneral = 8,
        PageTimeGeneral = 9,
        PageCellsGeneral = 10,
        PageVerticesSizeByAttribute = 11,
        PageZalnevexColormapsGeneral = 12,
        PageIsosurfacesGeneral = 13,
        PageZalnevexLegendGeneral = 14,
        PageStandAloneLabel = 15,
        // Other names the callers use for the same kinds.
        Vertices = PageVerticesGeneral,
        Vectices = PageVerticesGeneral,
        Vertex3dGeneralPage = PageVerticesGeneral,
        Edge3dGeneralPage = PageLinesGeneral,
        Polygons = PagePolygonGeneral,
        General = PagePolygonGeneral,
        Colors = PageColors,
        Vertex3dColorPage = PageColors,
        LabelingVertices = PageLabelsGeneral,
        Labels = PageLabelsGeneral,
        Vertex3dLabelGeneralPage = PageLabelsGeneral,
        Vertex3dLabelFormatPage = PageLabelsFormat,
        Time = PageTimeGeneral,
        DxfStyle = PageTimeGeneral,
        Vertex3dSizeByAttributePages = PageVerticesSizeByAttribute,
        Colormap = PageZalnevexColormapsGeneral,
        ColorMaps = PageZalnevexColormapsGeneral,
        Isosurfaces = PageIsosurfacesGeneral,
        IsoSurfaces = PageIsosurfacesGeneral,
        Legend = PageZalnevexLegendGeneral,
        StandaloneLabel = PageStandAloneLabel,
        Labels_General = PageStandAloneLabel,
    }

    /// <summary>
    /// Values 1 to 4, each mapped in SubElementTypes to a name spelled like the primary member,
    /// such as Points to "Points".
    /// </summary>
    public enum SubElementType
    {
        Points = 1,
        PolyLines = 2,
        Polygons = 3,
        Surface = 4,
        // Other names the callers use for the same kinds.
        Vertices = Points,
        Dimension = Points,
        PointD = Points,
        Geometry = Points,
        DxfLines = PolyLines,
        DxfLinesElement = PolyLines,
    }

    /// <summary>
    /// Values 1 to 15 are all present in ElementTypes. The first four names match SubElementType's
    /// names and values and map to the same strings.
    /// </summary>
    public enum ElementType
    {
        Points = 1,
        PolyLines = 2,
        Polygons = 3,
        Surface = 4,
        BCGrid = 5,
        BCUsGrid = 6,
        Grid3D = 7,
        MeshDataGrid = 8,
        UsgGrid = 9,
        PolygonsWithTextures = 10,
        ZalnevexWells = 11,
        ZalnevexCrossSection = 12,
        ZalnevexPlume = 13,
        Dxf = 14,
        Label = 15,
        // Other names the callers use for the same kinds.
        Vertices = Points,
        Single = Points,
        Lines = PolyLines,
        DXF = Dxf,
        DxfDataContainerElement = Dxf,
        DataObject = ZalnevexCrossSection,
        Dimensions = ZalnevexWells,
        Multi = ZalnevexWells,
        Plume = ZalnevexPlume,
        Geometry = ZalnevexPlume,
    }

    public class ViewerSettings
    {
        //default viewer page sections
        private static Dictionary<PageType, string> m_pageTypes;
        private static Dictionary<SubElementType, string> m_subElementTypes; 
        private static Dictionary<ElementType, string> m_elementTypes; 


        /// <summary>
        /// Returns the stored dictionary itself, not a copy, so every caller shares the one
        /// instance filled by the static constructor; the same holds for the two properties below.
        /// </summary>
        public static Dictionary<PageType, string> PageTypes
        {
            get { return m_pageTypes; }
        }

        public  static Dictionary<SubElementType, string> SubElementTypes
        {
            get { return m_subElementTypes; }
        }

        public  static Dictionary<ElementType, string> ElementTypes
        {
            get { return m_elementTypes; }
        }

        /// <summary>
        /// Runs once, before the first access to any static member, so the three dictionaries are
        /// filled before a getter returns them. The constants used below are declared later in the
        /// class, but they are compile-time values, so the order of declarations does not matter.
        /// </summary>
        static ViewerSettings()
        {
            m_pageTypes = new Dictionary<PageType, string>();
            m_subElementTypes = new Dictionary<SubElementType, string>();
            m_elementTypes = new Dictionary<ElementType, string>();


            // Writes go through the public properties, which return the fields assigned just
            // above. The indexer adds a missing key or replaces an existing one, so no key needs a
            // prior entry.
            PageTypes[PageType.PageVerticesGeneral] = PageVerticesGeneral;
            PageTypes[PageType.PageLinesGeneral] = PageLinesGeneral;
            PageTypes[PageType.PagePolygonGeneral] = PagePolygonGeneral;
            PageTypes[PageType.PageColors] = PageColors;
            PageTypes[PageType.PageLabelsGeneral] = PageLabelsGeneral;
            PageTypes[PageType.PageLabelsFormat] = PageLabelsFormat;
            PageTypes[PageType.PageLabelsPlacement] = PageLabelsPlacement;
            PageTypes[PageType.PageSimpleAreaGeneral] = PageSimpleAreaGeneral;
            PageTypes[PageType.PageTimeGeneral] = PageTimeGeneral;
            PageTypes[PageType.PageCellsGeneral] = PageCellsGeneral;
            // The constant's name differs from the enum member's name, but it holds the
            // SizeByAttribute path.
            PageTypes[PageType.PageVerticesSizeByAttribute] = PageVerticesSize;
            PageTypes[PageType.PageZalnevexColormapsGeneral] = PageZalnevexColormapsGeneral;
            PageTypes[PageType.PageIsosurfacesGeneral] = PageIsosurfacesGeneral;
            // PageZalnevexLegendGeneral maps to "/Legend/General", with no Zalnevex prefix in the path.
            PageTypes[PageType.PageZalnevexLegendGeneral] = PageZalnevexLegendGeneral;
            PageTypes[PageType.PageStandAloneLabel] = PageStandaloneLabel;

            // Only the four primary values are keyed; the aliases need no entries of their own
            // because they equal these keys.
            SubElementTypes[SubElementType.Points] = SubElementPoints;
            SubElementTypes[SubElementType.PolyLines] = SubElementPolyLines;
            SubElementTypes[SubElementType.Polygons] = SubElementPolygons;
            SubElementTypes[SubElementType.Surface] = SubElementSurface;

            // Every ElementType value from 1 to 15 gets an entry here, so a lookup fails only for
            // a value outside that range.
            ElementTypes[ElementType.Points] = ElementPoints;
            ElementTypes[ElementType.PolyLines] = ElementPolyLines;
            ElementTypes[ElementType.Polygons] = ElementPolygons;
            ElementTypes[ElementType.Surface] = ElementSurface;
            ElementTypes[ElementType.BCGrid] = ElementBCGrid;
            ElementTypes[ElementType.BCUsGrid] = ElementBCUsGrid;
            ElementTypes[ElementType.Grid3D] = ElementGrid3D;
            ElementTypes[ElementType.MeshDataGrid] = ElementMeshDataGrid;
            ElementTypes[ElementType.UsgGrid] = ElementUsgGrid;
            ElementTypes[ElementType.PolygonsWithTextures] = ElementPolygonsWithTextures;
            ElementTypes[ElementType.BCGrid] = ElementBCGrid;
            ElementTypes[ElementType.BCUsGrid] = ElementBCUsGrid;
            ElementTypes[ElementType.Grid3D] = ElementGrid3D;
            ElementTypes[ElementType.MeshDataGrid] = ElementMeshDataGrid;
            ElementTypes[ElementType.UsgGrid] = ElementUsgGrid;
            ElementTypes[ElementType.PolygonsWithTextures] = ElementPolygonsWithTextures;
            ElementTypes[ElementType.ZalnevexWells] = ElementZalnevexWells;
            ElementTypes[ElementType.ZalnevexCrossSection] = ElementZalnevexCrossSection;
            ElementTypes[ElementType.ZalnevexPlume] = ElementZalnevexPlume;
            ElementTypes[ElementType.Dxf] = ElementDxf;
            ElementTypes[ElementType.Label] = ElementLabel;
        }
        
        
        //page type section names
        private const string PageVerticesGeneral = "/Vertices/General";
        /// <summary>
        /// Page paths start with a slash, and all of them except "/Colors" have a section and a
        /// sub-section segment.
        /// </summary>
        private const string PageLinesGeneral  = "/Lines/General"; 
        private const string PagePolygonGeneral  = "/Polygon/General";
        private const string PageColors = "/Colors";
        private const string PageLabelsGeneral = "/Labels/General";
        private const string PageLabelsFormat = "/Labels/Format";
        private const string PageLabelsPlacement = "/Labels/Placement";
        private const string PageSimpleAreaGeneral = "/SimpleArea/General";
        private const string PageTimeGeneral = "/Time/General";
        private const string PageCellsGeneral = "/Cells/General";
        private const string PageVerticesSize = "/Vertices/SizeByAttribute";
        private const string PageZalnevexColormapsGeneral = "/ZalnevexColormaps/General";
        private const string PageIsosurfacesGeneral = "/Isosurfaces/General";
        private const string PageZalnevexLegendGeneral = "/Legend/General";
        private const string PageStandaloneLabel = "/StandaloneLabel/General";

        //sub element names
        private const string SubElementPoints = "Points";
        /// <summary>
        /// Sub-element and element names carry no slash, unlike the page paths above.
        /// </summary>
        private const string SubElementPolyLines = "PolyLines";
        private const string SubElementPolygons = "Polygons";
        private const string SubElementSurface = "Surface";

        //element names
        private const string ElementPoints = "Points";
        /// <summary>
        /// The first four element strings are equal to the four sub-element strings, so the two
        /// maps give the same text for Points, PolyLines, Polygons and Surface.
        /// </summary>
        private const string ElementPolyLines = "PolyLines";
        private const string ElementPolygons = "Polygons";
        private const string ElementSurface = "Surface";
        private const string ElementBCGrid = "BCGrid";
        private const string ElementBCUsGrid = "BCUsGrid";
        private const string ElementGrid3D = "Grid3D";
        private const string ElementMeshDataGrid = "MeshDataGrid";
        private const string ElementUsgGrid = "UsgGrid";
        private const string ElementPolygonsWithTextures = "PolygonsWithTextures";
        private const string ElementZalnevexWells = "ZalnevexWells";
        private const string ElementZalnevexCrossSection = "ZalnevexCrossSection";
        private const string ElementZalnevexPlume = "ZalnevexPlume";
        private const string ElementDxf = "Dxf";
        private const string ElementLabel = "Label";
    }

   

}    
