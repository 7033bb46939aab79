/*
 * Stores the per-cross-section display options of a scene: which cross-section it is, its file,
 * and whether the section, its labels, interpretations and stations are shown, plus label color
 * and size. Label color is kept only as an HTML string and is converted on every get and set.
 */
using System;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule
{
  [Serializable]
  public class CrossSectionSceneSettings
  {

    #region private fields

    private int m_crossSectionId;
    /// <summary>
    /// No initializer, so name and file start as null, unlike the empty-string defaults used in the
    /// other settings classes.
    /// </summary>
    private string m_crossSectionName;
    private string m_crossSectionFile;
    private bool m_visible = true;
    /// <summary>
    /// Instance initializers read the public static defaults when each object is built, so changing
    /// DefaultLabelColor or DefaultLabelSize affects only objects created afterwards.
    /// </summary>
    private string m_labelsColorXml = System.Drawing.ColorTranslator.ToHtml(CrossSectionSceneSettings.DefaultLabelColor);
    private bool m_labelsVisible = true;
    private float m_labelSize = DefaultLabelSize;
    private bool m_interpretationsVisible = true;
    private bool m_stationsVisible = true;
    
    #endregion

    #region ctor
    public CrossSectionSceneSettings()
    {
     
    }
    #endregion

    #region public properties

    public int CrossSectionId
    {
      get { return m_crossSectionId; }
      set { m_crossSectionId = value; }
    }

    public string CrossSectionName
    {
      get { return m_crossSectionName; }
      set { m_crossSectionName = value; }
    }

    public string CrossSectionFile
    {
      get { return m_crossSectionFile; }
      set { m_crossSectionFile = value; }
    }

    public bool Visible
    {
      get { return m_visible; }
      set { m_visible = value; }
    }

    /// <summary>
    /// No cached Color field here: each get parses m_labelsColorXml, and each set replaces it with
    /// the ToHtml form of the value.
    /// </summary>
    public System.Drawing.Color LabelsColor
    {
      get { return System.Drawing.ColorTranslator.FromHtml(m_labelsColorXml); }
      set { m_labelsColorXml = System.Drawing.ColorTranslator.ToHtml(value); }
    }

    // ColorXml is used for serialisation.
    public string LabelsColorXml
    {
      get { return m_labelsColorXml; }
      set { m_labelsColorXml = value; }
    }

    public bool LabelVisible
    {
      get { return m_labelsVisible; }
      set { m_labelsVisible = value; }
    }

    public float LabelsSize
    {
      get { return m_labelSize; }
      set { m_labelSize = value; }
    }

    public bool InterpretationsVisible
    {
      get { return m_interpretationsVisible; }
      set { m_interpretationsVisible = value; }
    }

    public bool StationsVisible
    {
      get { return m_stationsVisible; }
      set { m_stationsVisible = value; }
    }

    #endregion

    /// <summary>
    /// Mutable public statics shared by all instances; the instance field initializers read them at
    /// construction time.
    /// </summary>
    public static System.Drawing.Color DefaultLabelColor = System.Drawing.Color.White;
    public static float DefaultLabelSize = 10.0f;
  }
}
