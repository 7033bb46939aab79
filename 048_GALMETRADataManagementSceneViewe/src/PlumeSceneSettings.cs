/*
 * Stores how one plume data set is shown in a scene: its source file, visibility, color
 * stretching, number of color classes, class values and colors, isosurfaces and color maps,
 * current time and legend. The color table is kept as an array of HTML strings, and the Colors
 * property converts the whole array on each read and write. The nested IsosurfaceSettings,
 * ColorMapSettings and LegendSettings objects are held through plain references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule
{
  [Serializable]
  public class PlumeSceneSettings
  {
    #region private fields

    private string m_name = string.Empty;
    private string m_fileName = string.Empty;
    private string m_relativePath = string.Empty;
    private bool m_visible = true;
    private bool m_stretchColors = true;
    /// <summary>
    /// Eight classes by default. ColorClasses, ColorValues and Colors are independent here, and
    /// nothing keeps their lengths equal.
    /// </summary>
    private int m_colorClasses = 8;
    private float[] m_colorValues = new float[0];
    [NonSerialized]
    private Color[] m_colors = new Color[0];
    private string[] m_colorsXml = new string[0];
    private List<IsosurfaceSettings> m_isoSurfaces = new List<IsosurfaceSettings>();
    private List<ColorMapSettings> m_colorMaps = new List<ColorMapSettings>();
    private double m_currentTime;
    /// <summary>
    /// Each new instance gets its own legend keyed by a fresh Guid string, which the LegendSettings
    /// constructor also uses as the title.
    /// </summary>
    private LegendSettings m_legendSettings = new LegendSettings(Guid.NewGuid().ToString());
    
    #endregion

    #region ctor
    public PlumeSceneSettings()
    {
    }
    #endregion

    #region public properties

    [ReadOnly(true)]
    public string Name 
    { 
      get { return m_name; }
      set { m_name = value;  }
    }

    [ReadOnly(true)]
    public string SourceFileName
    {
      get { return m_fileName; }
      set { m_fileName = value; }
    }

    public string RelativePath
    {
      get { return m_relativePath; }
      set { m_relativePath = value; }
    }

    public bool Visible
    {
      get { return m_visible; }
      set { m_visible = value; }
    }

    public bool StretchColors
    {
      get { return m_stretchColors; }
      set { m_stretchColors = value; }
    }

    public int ColorClasses
    {
      get { return m_colorClasses; }
      set { m_colorClasses = value; }
    }
    
    public float[] ColorValues
    {
      get { return m_colorValues; }
      set { m_colorValues = value; }
    }

    // the Xml part is required as Color cannot normally be serialised.
    public System.Drawing.Color[] Colors
    {
      get
      {
          
        // A new array is built from m_colorsXml on every read, so changing an element of the
        // returned array is lost; assign a whole array to keep a change. Two stored strings give
        // two colors in the same order.
        m_colors = new System.Drawing.Color[m_colorsXml.Length];
        for (int a = 0; a < m_colorsXml.Length; a++)
        {
          m_colors[a] = System.Drawing.ColorTranslator.FromHtml(this.m_colorsXml[a]);
        }
        
        return m_colors;
      }
      // The value must not be null, because its Length is read. Each color goes into a new
      // m_colorsXml through ToHtml, replacing the old table, and the passed array is kept in
      // m_colors only until the next read.
      set
      {
        m_colors = value;
        m_colorsXml = new string[m_colors.Length];
        for (int a = 0; a < m_colorsXml.Length; a++)
        {
          m_colorsXml[a] = System.Drawing.ColorTranslator.ToHtml(m_colors[a]);
        }
      }
    }

    public string[] ColorsXml
    {
      get
      {
        return m_colorsXml;
      }
      set
      {
        m_colorsXml = value;
      }
    }

    /// <summary>
    /// Returned by reference, so callers add and remove entries in place; the setter replaces the
    /// whole list.
    /// </summary>
    public List<IsosurfaceSettings> Isosurfaces
    {
      get { return m_isoSurfaces; }
      set { m_isoSurfaces = value; }
    }

    public List<ColorMapSettings> ColorMaps
    {
      get { return m_colorMaps; }
      set { m_colorMaps = value; }
    }

    public double CurrentTime
    {
      get { return m_currentTime; }
      set { m_currentTime = value; }
    }

    public LegendSettings LegendSettings
    {
      get { return m_legendSettings; }
      set { m_legendSettings = value; }
    }
    
    #endregion
  }
}
