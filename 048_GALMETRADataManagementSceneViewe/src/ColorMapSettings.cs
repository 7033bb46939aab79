/*
 * Holds the serializable display settings for one color-mapped plane: its position values,
 * visibility, cross-section source and slice direction, transparency, and the look of its isolines
 * and their labels. Almost every member is plain get/set storage with no validation. The two color
 * properties are the exception: each keeps a Color field and an HTML color string in step. The
 * string is the stored form, and each color getter re-parses it, so a value written through an Xml
 * property is what the matching color property returns next.
 */
using System;
using System.Xml.Serialization;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;

namespace GALMETRA.DataManagement.SceneViewerModule
{
  [Serializable]
  public class ColorMapSettings
  {
    #region private fields
    // Plane definition.
    private string m_name = string.Empty;
    private bool m_visible = true;
    /// <summary>
    /// Fields without initializers start at their type default: 0 for the numbers, false for the
    /// flags, and the zero value of the slice enum.
    /// </summary>
    private double m_hValue;
    private double m_vValue1;
    private double m_vValue2 = 3.0;
    private double m_minimumValue;

    // Describes what data should be used on the emptyplane.
    private bool m_showContours = true;
    private string m_crossSectionFile = string.Empty;
    private ZalnevexSliceOption m_sliceDirection;

    // plane settings
    private double m_transparency;

    // Isolines settings
    private string m_isolineColorXml = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Black);
    /// <summary>
    /// Excluded from binary serialization; m_isolineColorXml carries the color instead, and the
    /// IsolineColor getter rebuilds this field from it.
    /// </summary>
    [NonSerialized]
    private System.Drawing.Color m_isolineColor = System.Drawing.Color.Black;
    private double m_isolineInterval;
    private double m_isolineMax;
    private double m_isolineMin;
    private int m_isolineWidth;
    private LineStyle m_isolineStyle = LineStyle.Solid;
    private string m_jsonPolyline = string.Empty;
    private bool m_isolineLabelsScientific;
    private int m_isolineLabelDecimals;

    // isoline label settings
    private string m_isolineLabelColorXml = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Black);
    [NonSerialized]
    private System.Drawing.Color m_isolineLabelColor = System.Drawing.Color.Black;
    private bool m_showIsolineLabels = true;
    private int m_isolineLabelSize = 10;
    #endregion

    #region ctor
    public ColorMapSettings()
    {
      
    }
    #endregion

    #region public properties
    public string Name
    {
      get { return m_name; }
      set { m_name = value; }
    }

    public bool Visible
    {
      get { return m_visible; }
      set { m_visible = value; }
    }

    public double HorizontalValue
    {
      get { return m_hValue; }
      set { m_hValue = value; }
    }

    public double VerticalValue1
    {
      get { return m_vValue1; }
      set { m_vValue1 = value; }
    }

    public double VerticalValue2
    {
      get { return m_vValue2; }
      set { m_vValue2 = value; }
    }

    public double MinimumValue
    {
      get { return m_minimumValue; }
      set { m_minimumValue = value; }
    }

    /// <summary>
    /// Backed by m_showContours; the property and the field hold the same flag under different
    /// names.
    /// </summary>
    public bool ShowIsolines
    {
      get { return m_showContours; }
      set { m_showContours = value; }
    }

    public string CrossSectionFile
    {
      get { return m_crossSectionFile; }
      set { m_crossSectionFile = value; }
    }

    public ZalnevexSliceOption SliceDirection
    {
      get { return m_sliceDirection; }
      set { m_sliceDirection = value; }
    }

    /// <summary>
    /// A double with no range check, while ImageSceneSettings keeps its Transparency as an int.
    /// </summary>
    public double Transparency
    {
      get { return m_transparency; }
      set { m_transparency = value; }
    }

    public double IsolineInterval
    {
      get { return m_isolineInterval; }
      set { m_isolineInterval = value; }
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
    
    public string JsonPolyline
    {
      get { return m_jsonPolyline; }
      set { m_jsonPolyline = value; }
    }
    
    /// <summary>
    /// Every read runs ColorTranslator.FromHtml on m_isolineColorXml and overwrites the cached
    /// field, so the string always wins over the cache. Writes go the other way through ToHtml,
    /// which stores a named color such as Black by name and any other color as #RRGGBB, so an alpha
    /// that is not part of a named color is lost on the round trip.
    /// </summary>
    public System.Drawing.Color IsolineColor
    {
      get 
      { 
        m_isolineColor = System.Drawing.ColorTranslator.FromHtml(m_isolineColorXml);
        return m_isolineColor; 
      }
      set
      {
        m_isolineColor = value;
        m_isolineColorXml = System.Drawing.ColorTranslator.ToHtml(m_isolineColor);
      }
    }
    /// <summary>
    /// Setting only this string changes what IsolineColor returns, because that getter parses it; a
    /// string FromHtml cannot parse makes that getter throw.
    /// </summary>
    public string IsolineColorXml
    {
      get 
      { 
        return m_isolineColorXml;
      }
      set
      {
        m_isolineColorXml = value;
      }
    }

    /// <summary>
    /// Follows the same string-first pattern as IsolineColor, with m_isolineLabelColorXml as the
    /// stored form.
    /// </summary>
    public System.Drawing.Color IsolineLabelColor
    {
      get 
      { 
        m_isolineLabelColor = System.Drawing.ColorTranslator.FromHtml(m_isolineLabelColorXml);
        return m_isolineLabelColor; 
      }
      set
      {
        m_isolineLabelColor = value;
        m_isolineLabelColorXml = System.Drawing.ColorTranslator.ToHtml(m_isolineLabelColor);
      }
    }
    public string IsolineLabelColorXml
    {
      get 
      { 
        return m_isolineLabelColorXml;
      }
      set
      {
        m_isolineLabelColorXml = value;
      }
    }

    public bool ShowIsolineLabels
    {
      get { return m_showIsolineLabels; }
      set { m_showIsolineLabels = value; }
    }
    
    /// <summary>
    /// Label number format: neither field has an initializer, so labels default to non-scientific
    /// with 0 decimals.
    /// </summary>
    public bool IsolineLabelsScientific
    {
      get { return m_isolineLabelsScientific; }
      set { m_isolineLabelsScientific = value; }
    }
    public int IsolineLabelDecimals
    {
      get { return m_isolineLabelDecimals; }
      set { m_isolineLabelDecimals = value; }
    }
    
    public int IsolineLabelSize
    {
      get { return m_isolineLabelSize; }
      set { m_isolineLabelSize = value; }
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
