/*
 * Stores how one image is placed and shown in a scene: its name, file and relative path,
 * visibility, integer transparency, an optional custom color, its elevation source, an optional
 * draped surface file, a fixed elevation value, text and a Guid id. Like the other scene settings
 * classes it is plain storage. Only CustomColor does any work, converting to and from the HTML
 * string held in m_customColorXml.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule
{
  [Serializable]
  public class ImageSceneSettings
  {

    #region private fields

    private string m_name = string.Empty;
    private string m_fileName = string.Empty;
    private string m_relativePath = string.Empty;
    private bool m_visible = true;
    private string m_drapedSurface = string.Empty;

    // Use a custom color for display
    private bool m_useCustomColor;

    // color setting
    [NonSerialized]
    private System.Drawing.Color m_customColor = System.Drawing.Color.Blue;
    private string m_customColorXml = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Blue);

    /// <summary>
    /// An int with no range check, whereas ColorMapSettings keeps transparency as a double.
    /// </summary>
    private int m_transparency;

    /// <summary>
    /// Has no initializer, so it starts as the zero value of ElevationSource.
    /// </summary>
    private ElevationSource m_elevationSource;
    private double m_elevation2D;

    private string m_text = string.Empty;
    
    #endregion

    #region ctor
    public ImageSceneSettings()
    {

    }
    #endregion

    #region public properties
    
    [ReadOnly(true)]
    public string Name
    {
      get { return m_name; }
      set { m_name = value; }
    }

    [ReadOnly(true)]
    public string ImageFileName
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

    public bool UseCustomColor
    {
      get { return m_useCustomColor; }
      set { m_useCustomColor = value; }
    }

    public int Transparency
    {
      get { return m_transparency; }
      set { m_transparency = value; }
    }

    /// <summary>
    /// Each read replaces m_customColor with the parsed m_customColorXml, so the string is the only
    /// state that counts.
    /// </summary>
    public System.Drawing.Color CustomColor
    {
      get
      {
        m_customColor = System.Drawing.ColorTranslator.FromHtml(m_customColorXml);
        return m_customColor;
      }
      set
      {
        m_customColor = value;
        m_customColorXml = System.Drawing.ColorTranslator.ToHtml(m_customColor);
      }
    }

    // ColorXml is used for serialisation.
    public string CustomColorXml
    {
      get { return m_customColorXml; }
      set { m_customColorXml = value; }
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

    /// <summary>
    /// Backed by m_elevation2D; this class does not tie the value to ElevationSource.
    /// </summary>
    public double CustomZValue
    {
      get { return m_elevation2D; }
      set { m_elevation2D = value; }
    }

    public string Text
    {
      get { return m_text; }
      set { m_text = value; }
    }

    public Guid Id
    {
      get { return m_Id; }
      set
      {
        m_Id = value;
      }
    }
    #endregion

    #region private fields

    /// <summary>
    /// Id stays Guid.Empty until a caller sets it.
    /// </summary>
    private Guid m_Id = Guid.Empty;

    #endregion
  }
}
