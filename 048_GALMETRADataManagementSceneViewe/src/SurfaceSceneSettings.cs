/*
 * Holds the display settings for one surface layer: file identity, fill style and custom colour,
 * colour-map options, isolines and their labels, a value-to-colour table and legend settings. Most
 * properties pass straight through to fields. Colours follow a string-first scheme: each Color
 * field is NonSerialized and rebuilt from an HTML string on every get, while setters write both.
 * The Colors array works the same way element by element. A fresh LegendSettings is created per
 * instance under a new GUID string.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule
{
    [Serializable]
    public class SurfaceSceneSettings
    {
        string m_name = string.Empty;
        string m_fileName = string.Empty;
        string m_relativePath = string.Empty;

        bool m_visible = true;
        SurfaceFillStyle m_surfaceColor;
        /// <summary>
        /// BinaryFormatter skips this field and runs no initializers, so it stays Color.Empty after
        /// deserialization until CustomColor's getter re-reads m_customColorXml.
        /// </summary>
        [NonSerialized]
        Color m_customColor = Color.CornflowerBlue;
        string m_customColorXml = ColorTranslator.ToHtml(Color.CornflowerBlue);
        string m_imageFile = "";
        /// <summary>
        /// Starts at 0 with no range check in this class.
        /// </summary>
        int m_transparency = 0;
        /// <summary>
        /// Default of 8 classes with stretching on; neither value is validated against the other.
        /// </summary>
        int m_colorMapClasses = 8;
        bool m_colorMapStreched = true;
        string m_colorMapAttribute = "";
        /// <summary>
        /// These two flags are public fields as well as being exposed through ShowIsolines and
        /// ShowIsolineLabels, so either route changes the same value.
        /// </summary>
        public bool m_showIsolines = true;
        public bool m_showIsolineLabels = true;
        [NonSerialized]
        Color m_isolineColor = Color.Black;
        string m_isolineColorXml = ColorTranslator.ToHtml(Color.Black);
        int m_isolineWidth = 1;
        LineStyle m_isolineStyle = LineStyle.Solid;
        /// <summary>
        /// Defaults give an interval of 1 between a minimum of 0 and a maximum of 10; nothing here
        /// checks that min is below max or that the interval is positive.
        /// </summary>
        double m_isolineInterval = 1;
        int m_isolineLabelDecimals;
        bool m_isolineLabelScientific;
        double m_isolineMax = 10;
        double m_isolineMin;
        float m_isolineLabelSize = 10;
        [NonSerialized]
        Color m_isolineLabelColor = Color.Black;
        string m_isolineLabelColorXml = ColorTranslator.ToHtml(Color.Black);

        string m_text = string.Empty;

        Guid m_Id = Guid.Empty;
        /// <summary>
        /// Both arrays start empty rather than null; ColorValues and Colors are stored
        /// independently, so matching lengths is up to callers.
        /// </summary>
        float[] m_colorValues = new float[0];
        [NonSerialized]
        Color[] m_colors = new Color[0];
        string[] m_colorsXml = new string[0];

        /// <summary>
        /// Evaluated per instance, so each settings object gets its own LegendSettings keyed by a
        /// new GUID string; BinaryFormatter does not run this initializer, so a deserialized object
        /// keeps the saved one.
        /// </summary>
        LegendSettings m_legendSettings = new LegendSettings(Guid.NewGuid().ToString());

        /// <summary>
        /// Gets-Set name of surface scene
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Gets and set the surface file name not including path
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public string SurfaceFileName
        {
            get { return m_fileName; }
            set { m_fileName = value; }
        }
        
        /// <summary>
        /// Gets and sets the surface file's relative path 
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

        public SurfaceFillStyle SurfaceColorOption
        {
            get { return m_surfaceColor; }
            set { m_surfaceColor = value; }
        }

        public Color CustomColor
        {
            get 
            { 
                // m_customColorXml is authoritative; a string FromHtml cannot parse makes the
                // getter throw.
                m_customColor = ColorTranslator.FromHtml(m_customColorXml);
                return m_customColor; 
            }
            set 
            { 
                m_customColor = value;
                // ToHtml keeps only red, green and blue, so any partial alpha is lost on the round
                // trip.
                m_customColorXml = ColorTranslator.ToHtml(m_customColor);
            }
        }

        /// <summary>
        /// Writing this directly bypasses the Color setter; the next CustomColor get reflects it.
        /// </summary>
        public string CustomColorXml
        {
            get { return m_customColorXml; }
            set { m_customColorXml = value; }
        }

        public string ImageFilePath
        {
            get { return m_imageFile; }
            set { m_imageFile = value; }
        }

        public int Transparency
        {
            get { return m_transparency; }
            set { m_transparency = value; }
        }

        public int ColorMapClasses
        {
            get { return m_colorMapClasses; }
            set { m_colorMapClasses = value; }
        }

        public bool ColorMapStretched
        {
            get { return m_colorMapStreched; }
            set { m_colorMapStreched = value; }
        }

        public string ColorMapAttribute
        {
            get { return m_colorMapAttribute; }
            set { m_colorMapAttribute = value; }
        }

        public bool ShowIsolines
        {
            get { return m_showIsolines; }
            set { m_showIsolines = value; }
        }

        public bool ShowIsolineLabels
        {
            get { return m_showIsolineLabels; }
            set { m_showIsolineLabels = value; }
        }

        public Color IsolineColor
        {
            get 
            {
                // Same string-first pattern: m_isolineColorXml decides what this returns.
                m_isolineColor = ColorTranslator.FromHtml(m_isolineColorXml);
                return m_isolineColor; 
            }
            set 
            { 
                m_isolineColor = value;
                m_isolineColorXml = ColorTranslator.ToHtml(m_isolineColor);
            }
        }

        public string IsolineColorXml
        {
            get { return m_isolineColorXml; }
            set { m_isolineColorXml = value; }
        }

        public int IsolineWidth
        {
            get { return m_isolineWidth; }
            set { m_isolineWidth = value; }
        }

        public LineStyle IsolineStyle
        {
            get { return m_isolineStyle; }
            set { m_isolineStyle = value; }
        }

        public double IsolineInterval
        {
            get { return m_isolineInterval; }
            set { m_isolineInterval = value; }
        }

        public int IsolineLabelDecimals
        {
            get { return m_isolineLabelDecimals; }
            set { m_isolineLabelDecimals = value; }
        }

        public bool IsolineLabelScientific
        {
            get { return m_isolineLabelScientific; }
            set { m_isolineLabelScientific = value; }
        }

        public double IsolineMax
        {
            get { return m_isolineMax; }
            set { m_isolineMax = value; }
        }

        public double IsolineMin
        {
            get { return m_isolineMin; }
            set { m_isolineMin = value; }
        }

        public float IsolineLabelSize
        {
            get { return m_isolineLabelSize; }
            set { m_isolineLabelSize = value; }
        }

        public Color IsolineLableColor
        {
            get 
            {
                // Label colour for isolines is likewise parsed from m_isolineLabelColorXml on each
                // read.
                m_isolineLabelColor = ColorTranslator.FromHtml(m_isolineLabelColorXml);
                return m_isolineLabelColor; 
            }
            set 
            { 
                m_isolineLabelColor = value;
                m_isolineLabelColorXml = ColorTranslator.ToHtml(m_isolineLabelColor);
            }
        }

        /// <summary>
        /// Gets and sets the isoline label color in Xml format
        /// </summary>
        public string IsolineLabelColorXml
        {
            get { return m_isolineLabelColorXml; }
            set { m_isolineLabelColorXml = value; }
        }

        public string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        /// <summary>
        /// Gets and sets the Id
        /// </summary>
        public Guid Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        /// <summary>
        /// Gets and sets the ColorValues
        /// </summary>
        public float[] ColorValues
        {
            get { return m_colorValues; }
            set { m_colorValues = value; }
        }

        /// <summary>
        /// Gets and sets the Colors
        /// </summary>
        public Color[] Colors
        {
            get 
            { 
                // A new array is built on every get, so changing an element of the returned array
                // is not stored; assign a whole array to change colours.
                m_colors = new Color[m_colorsXml.Length];

                for (int a = 0; a < m_colorsXml.Length; a++)
                {
                    // Example: m_colorsXml {"Red", "#102030"} yields Color.Red and a colour with
                    // R=16, G=32, B=48.
                    m_colors[a] = ColorTranslator.FromHtml(m_colorsXml[a]);
                }

                return m_colors; 
            }
            set 
            {
                // A null value throws here when Length is read, before m_colorsXml is touched.
                m_colors = value;
                // The string array is replaced with one of the same length, so the previous
                // entries are discarded rather than merged.
                m_colorsXml = new string[m_colors.Length];

                for (int a = 0; a < m_colorsXml.Length; a++)
                {
                    // Example: assigning {Color.Red, Color.FromArgb(16, 32, 48)} stores {"Red",
                    // "#102030"}.
                    m_colorsXml[a] = ColorTranslator.ToHtml(m_colors[a]);
                }
            }
        }

        /// <summary>
        /// Gets and sets the Colors in Xml format
        /// </summary>
        public string[] ColorsXml
        {
            // Setting this replaces the source the Colors getter reads, without updating m_colors
            // until the next get.
            get { return m_colorsXml; }
            set { m_colorsXml = value; }
        }

        /// <summary>
        /// Gets and sets the LegendSettings
        /// </summary>
        public LegendSettings LegendSettings
        {
            get { return m_legendSettings; }
            // A null assignment is stored as is; the per-instance default is then gone.
            set { m_legendSettings = value; }
        }
    }
}
