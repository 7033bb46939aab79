/*
 * Holds the display settings for one shapefile layer in the scene: its file location, visibility,
 * point, line, fill and label styling, elevation choice and shape type. Every property is a plain
 * get/set pass-through except the four colours. Each colour is stored twice: as a Color field
 * marked NonSerialized and as an HTML colour string. The string is the one that persists. Each
 * colour getter re-parses the string and overwrites the Color field, and each colour setter writes
 * both. The class does no validation, so ranges such as transparency, sizes and widths hold
 * whatever callers assign.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    /// <summary>
    /// The ShapeSceneSettings concrete class
    /// </summary>
    [Serializable]
    public class ShapeSceneSettings
    {
        #region Private fields

        string m_name = string.Empty;
        string m_filePath = string.Empty;
        string m_relativePath = string.Empty;

        bool m_visible = true;
        /// <summary>
        /// BinaryFormatter skips this field and does not run field initializers, so after
        /// deserialization it is Color.Empty until PointColor's getter rebuilds it from
        /// m_pointColorXml.
        /// </summary>
        [NonSerialized]
        Color m_pointColor = Color.Blue;
        /// <summary>
        /// The initializer uses the same colour as m_pointColor, so the two agree from
        /// construction; for a named colour such as Blue, ToHtml yields the name rather than a hex
        /// code.
        /// </summary>
        string m_pointColorXml = ColorTranslator.ToHtml(Color.Blue);

        /// <summary>
        /// Defaults to 0; no range is enforced here.
        /// </summary>
        int m_transparency;

        [NonSerialized]
        Color m_lineColor = Color.Blue;
        string m_lineColorXml = ColorTranslator.ToHtml(Color.Blue);

        [NonSerialized]
        Color m_polygonColor = Color.Blue;
        string m_polygonColorXml = ColorTranslator.ToHtml(Color.Blue);

        /// <summary>
        /// Defaults to FromSource; m_customZ and m_drapedSurface sit beside it and default to 0 and
        /// an empty string.
        /// </summary>
        ElevationSource m_elevationSource = ElevationSource.FromSource;
        double m_customZ;
        string m_drapedSurface = string.Empty;
        int m_pointSize = 2;
        SymbolStyle m_pointSymbol;
        
        bool m_showLabels;
        string m_attribute = string.Empty;
        [NonSerialized]
        Color m_labelColor = Color.White;
        string m_labelColorXml = ColorTranslator.ToHtml(Color.White);
        float m_labelSize = 14;
        System.Drawing.ContentAlignment m_labelAlignment = ContentAlignment.TopRight;
        int m_lineWidth = 1;
        LineStyle m_lineStyle = LineStyle.Solid;
        bool m_showPoints;
        bool m_showLines;
        bool m_showFill = true;
        
        /// <summary>
        /// Guid.Empty until a caller assigns an identity; nothing here generates one.
        /// </summary>
        Guid m_id = Guid.Empty;
        ShapeFileType m_shapeType;
        #endregion

        #region Public properties

        /// <summary>
        /// Get-Set name of shape scene
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Gets and set the shapefile's filepath 
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public string SourceFilePath
        {
            get { return m_filePath; }
            set { m_filePath = value; }
        }
        
        /// <summary>
        /// Gets and sets the shapefile's relative path 
        /// </summary>
        public string RelativePath
        {
            get { return m_relativePath; }
            set { m_relativePath = value; }
        }

        /// <summary>
        /// Get-set visible boolean for 3D visibility
        /// </summary>
        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }

        public int Transparency
        {
            get { return m_transparency; }
            set { m_transparency = value; }
        }

        public Color PointColor 
        {
            get 
            { 
                // The string is authoritative, so a value written through PointColorXml is what
                // this returns; a string FromHtml cannot parse makes the getter throw.
                m_pointColor = ColorTranslator.FromHtml(m_pointColorXml);
                return m_pointColor; 
            }
            set 
            { 
                m_pointColor = value;
                // ToHtml writes only red, green and blue, so a colour given with partial alpha
                // comes back fully opaque on the next get.
                m_pointColorXml = ColorTranslator.ToHtml(m_pointColor);
            }
        }

        /// <summary>
        /// Writing this bypasses the Color setter; the next PointColor get picks the new value up.
        /// </summary>
        public string PointColorXml
        {
            get { return m_pointColorXml; }
            set { m_pointColorXml = value; }
        }

        public Color LineColor
        {
            get 
            { 
                // Same string-first pattern as PointColor: m_lineColorXml decides the result.
                m_lineColor = ColorTranslator.FromHtml(m_lineColorXml);
                return m_lineColor; 
            }
            set 
            { 
                m_lineColor = value;
                m_lineColorXml = ColorTranslator.ToHtml(m_lineColor);
            }
        }

        public string LineColorXml
        {
            get { return m_lineColorXml; }
            set { m_lineColorXml = value; }
        }

        public Color PolygonColor
        {
            get 
            { 
                // Same string-first pattern: m_polygonColorXml decides the result and the Color
                // field is only a cache.
                m_polygonColor = ColorTranslator.FromHtml(m_polygonColorXml);
                return m_polygonColor; 
            }
            set 
            { 
                m_polygonColor = value;
                m_polygonColorXml = ColorTranslator.ToHtml(m_polygonColor);
            }
        }

        public string PolygonColorXml
        {
            get { return m_polygonColorXml; }
            set { m_polygonColorXml = value; }
        }

        public ElevationSource ElevationSource
        {
            get { return m_elevationSource; }
            set { m_elevationSource = value; }
        }

        public string DrapedSurfaceFile
        {
            get { return m_drapedSurface; }
            set { m_drapedSurface = value; }
        }

        public int PointSize
        {
            get { return m_pointSize; }
            set { m_pointSize = value; }
        }

        public SymbolStyle PointSymbol
        {
            get { return m_pointSymbol; }
            set { m_pointSymbol = value; }
        }

        public double CustomZValue
        {
            get { return m_customZ; }
            set { m_customZ = value; }
        }

        public bool ShowLabels
        {
            get { return m_showLabels; }
            set { m_showLabels = value; }
        }

        public string Attribute
        {
            get { return m_attribute; }
            set { m_attribute = value; }
        }

        public Color LabelColor
        {
            get 
            { 
                // Label colour follows the same scheme, defaulting to White via m_labelColorXml.
                m_labelColor = ColorTranslator.FromHtml(m_labelColorXml);
                return m_labelColor; 
            }
            set 
            { 
                m_labelColor = value;
                m_labelColorXml = ColorTranslator.ToHtml(m_labelColor);
            }
        }

        public string LabelColorXml
        {
            get { return m_labelColorXml; }
            set { m_labelColorXml = value; }
        }

        public float LabelSize
        {
            get { return m_labelSize; }
            set { m_labelSize = value; }
        }

        public System.Drawing.ContentAlignment LabelAlignment
        {
            get { return m_labelAlignment; }
            set { m_labelAlignment = value; }
        }

        public int LineWidth
        {
            get { return m_lineWidth; }
            set { m_lineWidth = value; }
        }

        public LineStyle LineStyle
        {
            get { return m_lineStyle; }
            set { m_lineStyle = value; }
        }

        public bool ShowPoints
        {
            get { return m_showPoints; }
            set { m_showPoints = value; }
        }

        public bool ShowLines
        {
            get { return m_showLines; }
            set { m_showLines = value; }
        }

        public bool ShowFill
        {
            get { return m_showFill; }
            set { m_showFill = value; }
        }

        public Guid Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// Defines if shapes consists of polygons, lines or points
        /// </summary>
        public ShapeFileType ShapeType
        {
            // Defaults to the enum's zero value until set.
            get { return m_shapeType; }
            set { m_shapeType = value; }
        }
        #endregion

        
    }
}
