/*
 * Describes one isosurface of a plume: the value it is built at, its name, visibility, whether its
 * border shows, and whether it is colored by palette or by a single color. The single color is
 * kept as an HTML string that the Color property converts in both directions.
 */
using System;

namespace GALMETRA.DataManagement.SceneViewerModule
{
  [Serializable]
  public class IsosurfaceSettings
  {
    #region private fields

    private string m_name = string.Empty;
    private double m_value;
    private bool m_visible = true;
    private bool m_showBorder = true;
    private bool m_colorByPalette = true;

    private string m_colorXml = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Aquamarine);
    /// <summary>
    /// Unlike the cached colors in the other settings classes, this field is not marked
    /// NonSerialized, so binary serialization writes it too; the Color getter still overwrites it
    /// from m_colorXml before returning.
    /// </summary>
    private System.Drawing.Color m_color = System.Drawing.Color.Aquamarine;
   

    #endregion

    #region ctor
    public IsosurfaceSettings()
    {
      
    }
    #endregion 

    #region public properties
    public string Name
    {
      get { return m_name; }
      set { m_name = value; }
    }

    public double Value
    {
      get { return m_value; }
      set { m_value = value; }
    }
    public bool Visible
    {
      get { return m_visible; }
      set { m_visible = value; }
    }

    // borders can be hidden from view to allow others to update.
    // this is only used during a simulation
    public bool ShowBorder
    {
      get { return m_showBorder; }
      set { m_showBorder = value; }
    }

    /// <summary>
    /// Defaults to true; Color keeps its own value either way, and the class does not check the two
    /// against each other.
    /// </summary>
    public bool ColorByPalette
    {
      get { return m_colorByPalette; }
      set { m_colorByPalette = value; }
    }

    public System.Drawing.Color Color
    {
      get
      {
        m_color = System.Drawing.ColorTranslator.FromHtml(m_colorXml);
        return m_color;
      }
      set
      {
        m_color = value;
        m_colorXml = System.Drawing.ColorTranslator.ToHtml(m_color);
      }
    }

    // ColorXml is used for serialisation.
    public string ColorXml
    {
      get { return m_colorXml; }
      set { m_colorXml = value; }
    }

    #endregion

    #region public methods
    #endregion

    #region eventhandlers
    #endregion

    #region private methods
    #endregion
  }


}
