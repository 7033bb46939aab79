/*
 * Stores how one DXF drawing is shown in a scene: its name, file and relative path, visibility, an
 * optional custom color, an optional fixed elevation, and a Guid id. The custom color lives as an
 * HTML string that CustomColor converts on every read and write. The two Use flags only mark
 * whether the custom color and the elevation apply; the values are stored either way.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule
{
  [Serializable]
  public class DxfSceneSettings
  {
    #region private fields

    private string m_name = string.Empty;
    private string m_fileName = string.Empty;
    private string m_relativePath = string.Empty;
    private bool m_visible = true;

    // Use a custom color for display
    private bool m_useCustomColor;

    // color setting
    [NonSerialized]
    private System.Drawing.Color m_customColor = System.Drawing.Color.Blue;
    /// <summary>
    /// Stored form of the custom color; m_customColor is marked NonSerialized and is rebuilt from
    /// this string on each CustomColor read.
    /// </summary>
    private string m_customColorXml = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Blue);

    // Use a 2D Elevation
    private bool m_useCustomZValue;
    private double m_elevation2D;

    #endregion

    #region ctor
    public DxfSceneSettings()
    {
    }
    #endregion

    #region public properties

    /// <summary>
    /// ReadOnly(true) affects only designer tools such as a property grid; code can still assign
    /// through the setter.
    /// </summary>
    [ReadOnly(true)]
    public string Name 
    { 
      get { return m_name; }
      set { m_name = value;  }
    }

    [ReadOnly(true)]
    public string DXFFileName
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

    /// <summary>
    /// Because each read calls FromHtml, an edit made through CustomColorXml shows up here at once.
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

    public bool UseCustomZValue
    {
      get { return m_useCustomZValue; }
      set { m_useCustomZValue = value; }
    }

    /// <summary>
    /// Backed by m_elevation2D; the value is kept whether or not UseCustomZValue is set.
    /// </summary>
    public double CustomZValue
    {
      get { return m_elevation2D; }
      set { m_elevation2D = value; }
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

    #region public methods
    #endregion

    #region eventhandlers
    #endregion

    #region private methods
    #endregion

    #region private fields

    /// <summary>
    /// Declared after the properties but initialized like any other field, so Id is Guid.Empty
    /// until assigned; nothing in this class generates one.
    /// </summary>
    private Guid m_Id = Guid.Empty;

    #endregion
  }
}
