/*
 * Holds the display settings of one legend, identified by a key: title, visibility, title and
 * entry text sizes and colors, background and border colors, border width, position, column count
 * and decimal places. Instances are created with a key, which also becomes the initial title. Each
 * of the four colors is kept as an HTML string plus a non-serialized Color cache. The Color
 * properties parse the string on every read and rewrite it on every write.
 */
using System;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule
{
  [Serializable]
  public class LegendSettings
  {
    #region private fields

    /// <summary>
    /// Key and title have no initializer; the keyed constructor sets both.
    /// </summary>
    private string m_key;
    private string m_title;
    private bool m_visible = true;
    private int m_titleSize = 14;
    private int m_entrySize = 12;
    private int m_horizontalLocation = 5;
    private int m_verticalLocation = 5;
    private int m_outlineWidth = 1;
    /// <summary>
    /// One column and 0 decimal places by default; neither value is range-checked.
    /// </summary>
    private int m_columns = 1;
    private int m_decimalPlaces;

    /// <summary>
    /// The cached colors are marked NonSerialized; the matching Xml strings carry the colors, and
    /// the getters rebuild these fields from them.
    /// </summary>
    [NonSerialized]
    private System.Drawing.Color m_titleColor = System.Drawing.Color.White;
    private string m_titleColorXml = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.White);

    [NonSerialized]
    private System.Drawing.Color m_entryColor = System.Drawing.Color.White;
    private string m_entryColorXml = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.White);

    [NonSerialized]
    private System.Drawing.Color m_backgroundColor = System.Drawing.Color.Transparent;
    private string m_backgroundColorXml = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Transparent);

    [NonSerialized]
    private System.Drawing.Color m_outlineColor = System.Drawing.Color.Transparent;
    private string m_outlineColorXml = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Transparent);

    #endregion

    #region ctor
    /// <summary>
    /// With this constructor Key and Title stay null; code outside the class cannot call it and
    /// must use the keyed one.
    /// </summary>
    private LegendSettings()
    {
    }

    /// <summary>
    /// Title starts equal to key, so new LegendSettings("Depth") shows the title Depth until Title
    /// is changed. PlumeSceneSettings passes a fresh Guid string, so its legend's default title is
    /// that Guid text.
    /// </summary>
    public LegendSettings(string key)
    {
      Key = key;
      Title = key;
    }
    #endregion

    #region public properties
    public string Key
    {
      get { return m_key; }
      set { m_key = value; }
    }

    public string Title
    {
      get { return m_title; }
      set { m_title = value; }
    }

    public bool Visible
    {
      get { return m_visible; }
      set { m_visible = value; }
    }

    /// <summary>
    /// Reads parse m_titleColorXml each time, so assigning only TitleColorXml changes this value; a
    /// string FromHtml cannot parse makes the read throw.
    /// </summary>
    public System.Drawing.Color TitleColor
    {
      get 
      { 
        m_titleColor = System.Drawing.ColorTranslator.FromHtml(m_titleColorXml);  
        return m_titleColor; 
      }
      set
      {
        m_titleColor = value;
        m_titleColorXml = System.Drawing.ColorTranslator.ToHtml(m_titleColor);
      }
    }
    public string TitleColorXml
    {
      get 
      { 
        return m_titleColorXml;
      }
      set
      {
        m_titleColorXml = value;
      }
    }

    public System.Drawing.Color EntryColor
    {
      get
      {
        m_entryColor = System.Drawing.ColorTranslator.FromHtml(m_entryColorXml);
        return m_entryColor;
      }
      set
      {
        m_entryColor = value;
        m_entryColorXml = System.Drawing.ColorTranslator.ToHtml(m_entryColor);
      }
    }
    public string EntryColorXml
    {
      get
      {
        return m_entryColorXml;
      }
      set
      {
        m_entryColorXml = value;
      }
    }

    /// <summary>
    /// Defaults to Transparent, which is stored by name, so its zero alpha survives the string
    /// round trip.
    /// </summary>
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

    public int TitleSize
    {
      get { return m_titleSize; }
      set { m_titleSize = value; }
    }

    public int EntrySize
    {
      get { return m_entrySize; }
      set { m_entrySize = value; }
    }

    /// <summary>
    /// Both locations default to 5, and no range is applied here.
    /// </summary>
    public int HorizontalLocation
    {
      get { return m_horizontalLocation; }
      set { m_horizontalLocation = value; }
    }

    public int VerticalLocation
    {
      get { return m_verticalLocation; }
      set { m_verticalLocation = value; }
    }

    public int OutlineWidth
    {
      get { return m_outlineWidth; }
      set { m_outlineWidth = value; }
    }

    public int DecimalPlaces
    {
      get { return m_decimalPlaces; }
      set { m_decimalPlaces = value; }
    }

    public int Columns
    {
      get { return m_columns; }
      set { m_columns = value; }
    }
    #endregion
  }

}
