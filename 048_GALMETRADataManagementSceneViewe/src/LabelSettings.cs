/*
 * Holds the look of an on-screen text label: its text, visibility, text size, relative position,
 * border width, and text, background and border colors. The ComponentModel attributes shape how a
 * property grid shows it. The editable members get display names and descriptions, and
 * Browsable(false) hides the text and the three raw color strings. Each color is stored as an HTML
 * string, and the Color-typed properties parse it on read and rewrite it on write, so the strings
 * are the state that persists.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule
{
  [Serializable]
  public class LabelSettings
  {

    #region private fields

    /// <summary>
    /// No initializer, so Text is null until set; SceneSettings fills it with a date string when it
    /// creates a time label.
    /// </summary>
    private string m_text;
    private bool m_visible = true;
    private int m_textSize = 14;
    private int m_horizontalLocation = 5;
    private int m_verticalLocation = 5;
    private int m_outlineWidth = 1;

    /// <summary>
    /// NonSerialized cache of the text color; the Color getter rebuilds it from m_colorXml.
    /// </summary>
    [NonSerialized]
    private System.Drawing.Color m_color = System.Drawing.Color.White;

    private string m_colorXml = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.White);

    [NonSerialized]
    private System.Drawing.Color m_backgroundColor = System.Drawing.Color.Transparent;

    /// <summary>
    /// Transparent is a named color, so ToHtml stores it by name and FromHtml restores its zero
    /// alpha. An unnamed translucent color would come back as #RRGGBB without its alpha.
    /// </summary>
    private string m_backgroundColorXml = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Transparent);
    
    [NonSerialized]
    private System.Drawing.Color m_outlineColor = System.Drawing.Color.Transparent;

    private string m_outlineColorXml = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Transparent);

    #endregion

    #region ctor
    public LabelSettings()
    {
      
    }
    #endregion

    #region public properties

    [Browsable(false)]
    public string Text
    {
      get { return m_text; }
      set { m_text = value; }
    }

    public bool Visible
    {
      get { return m_visible; }
      set { m_visible = value; }
    }

    /// <summary>
    /// Backed by m_colorXml, which is exposed as TitleColorXml rather than ColorXml.
    /// </summary>
    [DisplayName("Text color")]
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
    
    /// <summary>
    /// Hidden from the property grid; setting it directly changes what Color returns on its next
    /// read.
    /// </summary>
    [Browsable(false)]
    public string TitleColorXml
    {
      get 
      { 
        return m_colorXml;
      }
      set
      {
        m_colorXml = value;
      }
    }

    [DisplayName("Background color")]
    public System.Drawing.Color BackgroundColor
    {
      get
      {
        m_backgroundColor = System.Drawing.ColorTranslator.FromHtml(m_backgroundColorXml);
        return m_backgroundColor;
      }
      set
      {
        m_backgroundColor = value;
        m_backgroundColorXml = System.Drawing.ColorTranslator.ToHtml(m_backgroundColor);
      }
    }

    [Browsable(false)]
    public string BackgroundColorXml
    {
      get
      {
        return m_backgroundColorXml;
      }
      set
      {
        m_backgroundColorXml = value;
      }
    }

    [DisplayName("Border color")]
    [Description("The color of the border around the edge of the legend.")]
    public System.Drawing.Color OutlineColor
    {
      get
      {
        m_outlineColor = System.Drawing.ColorTranslator.FromHtml(m_outlineColorXml);
        return m_outlineColor;
      }
      set
      {
        m_outlineColor = value;
        m_outlineColorXml = System.Drawing.ColorTranslator.ToHtml(m_outlineColor);
      }
    }

    [Browsable(false)]
    public string OutlineColorXml
    {
      get
      {
        return m_outlineColorXml;
      }
      set
      {
        m_outlineColorXml = value;
      }
    }

    [DisplayName("Text size")]
    public int TextSize
    {
      get { return m_textSize; }
      set { m_textSize = value; }
    }

    /// <summary>
    /// The 0 to 100 range in the description is not enforced here, so any int is stored; the
    /// default is 5.
    /// </summary>
    [DisplayName("Horizontal location")]
    [Description("The relative horizontal location of the legend. 0 is the far left, 100 is the far right.")]
    public int HorizontalLocation
    {
      get { return m_horizontalLocation; }
      set { m_horizontalLocation = value; }
    }

    [DisplayName("Vertical location")]
    [Description("The relative vertical location of the legend. 0 is top-most, 100 is the bottom-most.")]
    public int VerticalLocation
    {
      get { return m_verticalLocation; }
      set { m_verticalLocation = value; }
    }

    [DisplayName("Border width")]
    [Description("The width of the border around the edge of the legend.")]
    public int OutlineWidth
    {
      get { return m_outlineWidth; }
      set { m_outlineWidth = value; }
    }

    #endregion
  }


}
