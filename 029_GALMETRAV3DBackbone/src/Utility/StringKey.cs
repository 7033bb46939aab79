/*
 * Supplies the fixed text keys and slash-separated path strings used to store and look up
 * settings, each through a static read-only property returning a string literal. Most properties
 * return their own name, a few return different text, and the Path_ properties return hierarchical
 * paths beginning with "/". Because these are properties rather than const fields, a changed value
 * reaches other assemblies without recompiling them, but the keys cannot be used as case labels or
 * attribute arguments.
 */
using System;

namespace GALMETRA.V3D.Backbone.Utility
{
    public class StringKey
    {
        /// <summary>
        /// String equality in .NET is ordinal and case-sensitive by default, so a value stored
        /// under "ColorOption" is not found under "coloroption".
        /// </summary>
        public static string ColorOption
        {
            get { return "ColorOption"; }
        }
        public static string SymbolOption
        {
            get { return "SymbolOption"; }
        }
        public static string Size
        {
            get { return "Size"; }
        }
        /// <summary>
        /// Transparency and Transparent are separate keys; a value stored under one is never found
        /// under the other.
        /// </summary>
        public static string Transparency
        {
            get { return "Transparency"; }
        }
        public static string Transparent
        {
            get { return "Transparent"; }
        }
        public static string ShowVerticeOption
        {
            get { return "ShowVerticeOption"; }
        }
        public static string ShowAllOption
        {
            get { return "ShowAllOption"; }
        }
        /// <summary>
        /// The every-nth option and its interval are held under two keys, ShowEveryNthOption and
        /// EveryNthInterval, so setting one leaves the other unchanged.
        /// </summary>
        public static string ShowEveryNthOption
        {
            get { return "ShowEveryNthOption"; }
        }
        public static string EveryNthInterval
        {
            get { return "EveryNthInterval"; }
        }
        public static string ViewType
        {
            get { return "ViewType"; }
        }
        public static string Color
        {
            get { return "Color"; }
        }
        public static string LineColor
        {
            get { return "LineColor"; }
        }
        public static string ShowLineOption
        {
            get { return "ShowLineOption"; }
        }
        public static string LineTypeOption
        {
            get { return "LineTypeOption"; }
        }
        public static string LineWidth
        {
            get { return "LineWidth"; }
        }
        public static string Summary
        {
            get { return "Summary"; }
        }
        public static string Attribute
        {
            get { return "Attribute"; }
        }

        public static string Geometry
        {
            get { return "Geometry"; }
        }
        /// <summary>
        /// Attribute, AttributeKey and AttributeName are three distinct keys.
        /// </summary>
        public static string AttributeKey
        {
            get { return "AttributeKey"; }
        }
        public static string AttributeName
        {
            get { return "AttributeName"; }
        }
        public static string Category
        {
            get { return "Category"; }
        }
        public static string GlobalTemplate
        {
            get { return "GlobalTemplate"; }
        }
        public static string ColorTable
        {
            get { return "ColorTable"; }
        }
        public static string Stretched
        {
            get { return "Stretched"; }
        }
        /// <summary>
        /// NumOfClass uses the "NumOf" form, while NumberOfContour and NumberOfLines spell
        /// "NumberOf"; each key must be used with its own spelling.
        /// </summary>
        public static string NumOfClass
        {
            get { return "NumOfClass"; }
        }
        public static string ShowLabelOption
        {
            get { return "ShowLabelOption"; }
        }
        public static string LabelField
        {
            get { return "LabelField"; }
        }
        public static string Font
        {
            get { return "Font"; }
        }
        public static string FontColor
        {
            get { return "FontColor"; }
        }
        public static string FontSize
        {
            get { return "FontSize"; }
        }
        public static string FontStyle
        {
            get { return "FontStyle"; }
        }
        public static string NumberFormat
        {
            get { return "NumberFormat"; }
        }
        public static string NumOfDecimal
        {
            get { return "NumOfDecimal"; }
        }
        public static string LabelPosition
        {
            get { return "LabelPosition"; }
        }
        public static string LabelOffset
        {
            get { return "LabelOffset"; }
        }
        public static string LabelInterval
        {
            get { return "LabelInterval"; }
        }
        public static string LabelLocationAlongLine
        {
            get { return "LabelLocationAlongLine"; }
        }
        public static string LabelOrientation
        {
            get { return "LabelOrientation"; }
        }
        public static string ShowAreaFillOption
        {
            get { return "ShowAreaFillOption"; }
        }
        public static string FillPattern
        {
            get { return "FillPattern"; }
        }
        /// <summary>
        /// Returns the three capital letters exactly as written.
        /// </summary>
        public static string FID
        {
            get { return "FID"; }
        }
        /// <summary>
        /// X, Y and Z return single capital letters; a lower-case "x" would be a different key.
        /// </summary>
        public static string X
        {
            get { return "X"; }
        }
        public static string Y
        {
            get { return "Y"; }
        }
        public static string Z
        {
            get { return "Z"; }
        }
        public static string Width
        {
            get { return "Width"; }
        }
        public static string Height
        {
            get { return "Height"; }
        }
        public static string Primary
        {
            get { return "Primary"; }
        }
        public static string Parts
        {
            get { return "Parts"; }
        }
        /// <summary>
        /// FeatureKey, PartKey, LineKey and PointKey return their own names and are four distinct
        /// keys.
        /// </summary>
        public static string FeatureKey
        {
            get { return "FeatureKey"; }
        }
        public static string PartKey
        {
            get { return "PartKey"; }
        }
        public static string LineKey
        {
            get { return "LineKey"; }
        }
        public static string PointKey
        {
            get { return "PointKey"; }
        }
        /// <summary>
        /// Minimum and Maximum are paired keys returning their own names.
        /// </summary>
        public static string Minimum
        {
            get { return "Minimum"; }
        }

        public static string Maximum
        {
            get { return "Maximum"; }
        }

        public static string ShowInCutaway
        {
            get { return "ShowInCutaway"; }
        }

        public static string ColorFromPalette
        {
            get { return "ColorFromPalette"; }
        }
        public static string Visible
        {
            get { return "Visible"; }
        }

        /// <summary>
        /// Value, and Name further down, are short generic keys whose text matches the property
        /// names exactly.
        /// </summary>
        public static string Value
        {
            get { return "Value"; }
        }
        
        /// <summary>
        /// Path values start with "/", and a child repeats its parent's text, so Path_General_Info
        /// is "/General" followed by "/Info". Splitting such a path on '/' yields an empty first
        /// segment.
        /// </summary>
        public static string Path_General
        {
            get { return "/General"; }
        }
        public static string Path_Style
        {
            get { return "/Style"; }
        }
        public static string Path_General_Info
        {
            get { return "/General/Info"; }
        }
        public static string Path_Placement
        {
            get { return "/Placement"; }
        }
        public static string Path_General_Details
        {
            get { return "/General/Details"; }
        }
        /// <summary>
        /// The property name has no underscore between General and Statistics, yet the value keeps
        /// the separator: "/General/Statistics".
        /// </summary>
        public static string Path_GeneralStatistics
        {
            get { return "/General/Statistics"; }
        }
        /// <summary>
        /// Three levels deep: a General group inside the statistics group inside "/General".
        /// </summary>
        public static string Path_GeneralStatisticsGeneral
        {
            get { return "/General/Statistics/General"; }
        }
        /// <summary>
        /// Polygon, Lines and Vertices each have a root path plus General and Colors children built
        /// the same way, such as "/Lines" and "/Lines/Colors".
        /// </summary>
        public static string Path_Polygon
        {
            get { return "/Polygon"; }
        }
        public static string Path_PolygonGeneral
        {
            get { return "/Polygon/General"; }
        }
        public static string Path_PolygonColors
        {
            get { return "/Polygon/Colors"; }
        }
        public static string Path_Lines
        {
            get { return "/Lines"; }
        }
        public static string Path_LinesGeneral
        {
            get { return "/Lines/General"; }
        }
        public static string Path_LinesColors
        {
            get { return "/Lines/Colors"; }
        }
        public static string Path_Vertices
        {
            get { return "/Vertices"; }
        }
        public static string Path_VerticesGeneral
        {
            get { return "/Vertices/General"; }
        }
        public static string Path_VerticesColors
        {
            get { return "/Vertices/Colors"; }
        }
        public static string Path_LabelsGeneral
        {
            get { return "/Labels/General"; }
        }
        public static string Path_LabelsFormat
        {
            get { return "/Lables/Format"; }
        }


        /// <summary>
        /// The value drops the XS_ prefix and the underscores, giving "InterpretationType", which
        /// also differs from the Interpretation key further down.
        /// </summary>
        public static string XS_Interpretation_Type
        {
            get { return "InterpretationType"; }
        }

        /// <summary>
        /// Here the prefix is kept without an underscore: "XSVisibility".
        /// </summary>
        public static string XS_Visibility
        {
            get { return "XSVisibility"; }
        }

        /// <summary>
        /// Returns its own name with capitals and underscores unchanged.
        /// </summary>
        public static string VELROREN_TELNETIA_ID
        {
            get { return "VELROREN_TELNETIA_ID"; }
        }

        public static string PolygonNodes
        {
            get { return "PolygonNodes"; }
        }

        public static string PolygonOutline
        {
            get { return "PolygonOutline"; }
        }

        public static string ShowColorFill
        {
            get { return "ShowColorFill"; }
        }

        /// <summary>
        /// The returned text is "ShowColormaps" with a lower-case m, not the property name; code
        /// matching by literal must use that spelling.
        /// </summary>
        public static string ShowColorMaps
        {
            get { return "ShowColormaps"; }
        }

        public static string ContourLineLabelMargin
        {
            get { return "ContourLineLabelMargin"; }
        }

        public static string NumberOfContour
        {
            get { return "NumberOfContour"; }
        }

        /// <summary>
        /// Interval is distinct from EveryNthInterval and LabelInterval; each is its own key.
        /// </summary>
        public static string Interval
        {
            get { return "Interval"; }
        }

        /// <summary>
        /// CutLevel and CutoffLevel, at the end of the class, return different text and are
        /// separate keys.
        /// </summary>
        public static string CutLevel
        {
            get { return "CutLevel"; }
        }

        public static string CurrentTime
        {
            get { return "CurrentTime"; }
        }

        public static string ShowActiveZone
        {
            get { return "ShowActiveZone"; }
        }

        public static string ShowBorder
        {
            get { return "ShowBorder"; }
        }
        
        public static string IsoValue
        {
            get { return "IsoValue"; }
        }

        public static string Name
        {
            get { return "Name"; }
        }
        
        public static string Type
        {
            get { return "Type"; }
        }

        public static string DataSource
        {
            get { return "DataSource"; }
        }

        
        public static string ClipByPolygon
        {
            get { return "ClipByPolygon"; }
        }

        public static string ModelBoundary
        {
            get { return "ModelBoundary"; }
        }

        /// <summary>
        /// SliceOption and SliceNumber are separate from the four Zalnevex slice keys further down.
        /// </summary>
        public static string SliceOption
        {
            get { return "SliceOption"; }
        }

        public static string SliceNumber
        {
            get { return "SliceNumber"; }
        }

        /// <summary>
        /// Ax, Ay, Az and Ad each return their own two letters.
        /// </summary>
        public static string Ax
        {
            get { return "Ax"; }
        }

        public static string Ay
        {
            get { return "Ay"; }
        }

        public static string Az
        {
            get { return "Az"; }
        }

        public static string Ad
        {
            get { return "Ad"; }
        }

        public static string NumberOfLines
        {
            get { return "NumberOfLines"; }
        }

        public static string StartValue
        {
            get { return "StartValue"; }
        }

        public static string Increment
        {
            get { return "Increment"; }
        }

        /// <summary>
        /// The stored text is "UseVirtualString", not the property name; anything reading this
        /// setting by literal must use that value.
        /// </summary>
        public static string UseVirtualGrid
        {
            get { return "UseVirtualString"; }
        }

        /// <summary>
        /// Polylines, PolylinesName and JsonPolyline near the end of the class are three separate
        /// keys.
        /// </summary>
        public static string Polylines
        {
            get { return "Polylines"; }
        }

        public static string PolylinesName
        {
            get { return "PolylinesName"; }
        }

        public static string Wireframe
        {
            get { return "Wireframe"; }
        }

        public static string UseNumberOfContours
        {
            get { return "UseNumberOfContours"; }
        }

        public static string ShowTimeLabel
        {
            get { return "ShowTimeLabel"; }
        }

        /// <summary>
        /// TimeFormatIsDate, CurrentTime and StartDate are three independent keys.
        /// </summary>
        public static string TimeFormatIsDate
        {
            get { return "TimeFormatIsDate"; }
        }
        
        public static string ShowLegend
        {
            get { return "ShowLegend"; }
        }

        public static string ShowIsolines
        {
            get { return "ShowIsolines"; }
        }

        public static string ShowIsosurfaces
        {
            get { return "ShowIsosurfaces"; }
        }

        /// <summary>
        /// Layer, Row and Column return their own names; Column and the later Columns differ by one
        /// letter and address separate entries.
        /// </summary>
        public static string Layer
        {
            get { return "Layer"; }
        }

        public static string Row
        {
            get { return "Row"; }
        }

        public static string Column
        {
            get { return "Column"; }
        }

        public static string Presentation
        {
            get { return "Presentation"; }
        }

        /// <summary>
        /// ShowBoundary here and ShowBorder above return different text, so they are different
        /// keys.
        /// </summary>
        public static string ShowBoundary
        {
            get { return "ShowBoundary"; }
        }

        public static string ColorByCellValue
        {
            get { return "ColorByCellValue"; }
        }

        public static string ShowCellIdents
        {
            get { return "ShowCellIdents"; }
        }

        public static string SmoothTopBottom
        {
            get { return "SmoothTopBottom"; }
        }

        public static string ColorFunction
        {
            get { return "ColorFunction"; }
        }

        public static string StartDate
        {
            get { return "StartDate"; }
        }

        public static string PositionArray
        {
            get { return "PositionArray"; }
        }

        /// <summary>
        /// MinPointSize and MaxPointSize return their own names, as do the two PointSizeBy keys
        /// after them.
        /// </summary>
        public static string MinPointSize
        {
            get { return "MinPointSize"; }
        }

        public static string MaxPointSize
        {
            get { return "MaxPointSize"; }
        }

        public static string PointSizeByAttribute
        {
            get { return "PointSizeByAttribute"; }
        }

        public static string PointSizeByAbsoluteAttributeValue
        {
            get { return "PointSizeByAbsoluteAttributeValue"; }
        }

        public static string UseProjectColorPalette
        {
            get { return "UseProjectColorPalette"; }
        }

        public static string SelectedAttribute
        {
            get { return "SelectedAttribute"; }
        }

        /// <summary>
        /// The four Zalnevex keys cover one option and three positions (V1, V2, H); each is stored on
        /// its own.
        /// </summary>
        public static string ZalnevexSliceOption
        {
            get { return "ZalnevexSliceOption"; }
        }

        public static string ZalnevexSliceV1Position
        {
            get { return "ZalnevexSliceV1Position"; }
        }

        public static string ZalnevexSliceV2Position
        {
            get { return "ZalnevexSliceV2Position"; }
        }

        public static string ZalnevexSliceHPosition
        {
            get { return "ZalnevexSliceHPosition"; }
        }

        /// <summary>
        /// UseCustomColor and CustomColor are separate keys; the same Use-prefixed pairing appears
        /// for CustomZValue.
        /// </summary>
        public static string UseCustomColor
        {
            get { return "UseCustomColor"; }
        }

        public static string CustomColor
        {
            get { return "CustomColor"; }
        }

        public static string CustomZValue
        {
            get { return "CustomZValue"; }
        }

        public static string UseCustomZValue
        {
            get { return "UseCustomZValue"; }
        }

        /// <summary>
        /// DefaultZValue is a third Z-value key beside CustomZValue and UseCustomZValue.
        /// </summary>
        public static string DefaultZValue
        {
            get { return "DefaultZValue"; }
        }

        public static string Interpretation
        {
            get { return "Interpretation"; }
        }

        public static string Title
        {
            get { return "Title"; }
        }

        /// <summary>
        /// BackgroundColor, OutlineColor and OutlineThickness return their own names; OutlineColor
        /// is distinct from LineColor and Color.
        /// </summary>
        public static string BackgroundColor
        {
            get { return "BackgroundColor"; }
        }

        public static string OutlineColor
        {
            get { return "OutlineColor"; }
        }

        public static string OutlineThickness
        {
            get { return "OutlineThickness"; }
        }

        public static string Columns
        {
            get { return "Columns"; }
        }

        public static string SurfaceFillStyle
        {
            get { return "SurfaceFillStyle"; }
        }

        public static string ImageFilename
        {
            get { return "ImageFilename"; }
        }

        public static string JsonPolyline
        {
            get { return "JsonPolyline"; }
        }

        public static string CutoffLevel
        {
            get { return "CutoffLevel"; }
        }
    }
}
