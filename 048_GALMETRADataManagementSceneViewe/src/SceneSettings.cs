/*
 * Gathers everything saved for one scene: its id and name, general options, the settings lists for
 * station groups, DXF, shapes, images, cross-sections, surfaces, plumes and legends, the root
 * cross-section and station group settings, and the time label and time settings. Most members are
 * created lazily: the getter checks for null and builds a default, so callers get a usable object
 * even when the field was never set. The list properties have no setters, so entries are added to
 * the lists they return.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule
{
  [Serializable]
  public class SceneSettings
  {
    #region private fields

    /// <summary>
    /// Guid.Empty marks an id that has not been assigned yet; see SceneId.
    /// </summary>
    private Guid m_sceneId = System.Guid.Empty;
    private string m_name = string.Empty;

    private SceneGeneralSettings m_sceneGeneralSettings;
    private List<StationGroupsSceneSettings> m_stationGroupsSettings;
    private List<DxfSceneSettings> m_dxfSceneSettings;
    private List<ShapeSceneSettings> m_shapeSceneSettings;
    private List<ImageSceneSettings> m_imageSceneSettings;
    private List<CrossSectionSceneSettings> m_crossSectionSceneSettings;
    private List<SurfaceSceneSettings> m_surfaceSceneSettings;
    private List<PlumeSceneSettings> m_plumeSceneSettings;
    private List<LegendSettings> m_legendSettings;
    // In older SceneViewers there are no root cross section settings, so they are referenced by value
    // and do not require instantiation).
    private RootCrossSectionSettings m_rootCrossSectionSettings;
    private RootStationGroupSettings m_rootStationGroupSettings;
    
    private LabelSettings m_timeLabelSettings;
    private TimeSettings m_timeSettings;

    #endregion

    #region ctor
    public SceneSettings()
    {

    }
    #endregion

    #region public properties
    /// <summary>
    /// The first read of an Empty id creates and keeps a new Guid, so a fresh scene gets its id
    /// only when something asks for it. Setting Guid.Empty again makes the next read pick another
    /// new Guid.
    /// </summary>
    public Guid SceneId
    {
      get
      {
        if (m_sceneId == System.Guid.Empty)
        {
          m_sceneId = System.Guid.NewGuid();
        }
        return m_sceneId;
      }
      set { m_sceneId = value; }
    }

    public string Name 
    { 
      get { return m_name; }
      set { m_name = value;  }
    }

    /// <summary>
    /// Setting null is allowed; the next read replaces it with a new SceneGeneralSettings holding
    /// default values.
    /// </summary>
    public SceneGeneralSettings GeneralSettings
    {
      get 
      { 
        if (m_sceneGeneralSettings == null)
        {
          m_sceneGeneralSettings = new SceneGeneralSettings();
        }
        return m_sceneGeneralSettings; 
      }
      set { m_sceneGeneralSettings = value; }
    }

    /// <summary>
    /// Getter only: the list is created on first read, and the same instance is returned after
    /// that, so callers fill it in place.
    /// </summary>
    public List<StationGroupsSceneSettings> StationGroupsSettings
    {
      get 
      { 
        if (m_stationGroupsSettings == null)
        {
          m_stationGroupsSettings = new List<StationGroupsSceneSettings>();
        }
        return m_stationGroupsSettings; 
      }
    }

    public List<DxfSceneSettings> DXFSceneSettings
    {
      get
      {
        if (m_dxfSceneSettings == null)
        {
          m_dxfSceneSettings = new List<DxfSceneSettings>();
        }
        return m_dxfSceneSettings;
      }
    }

    public List<ShapeSceneSettings> ShapeSceneSettings
    {
      get
      {
        if (m_shapeSceneSettings == null)
        {
          m_shapeSceneSettings = new List<ShapeSceneSettings>();
        }
        return m_shapeSceneSettings;
      }
    }

    public List<ImageSceneSettings> ImageSceneSettings
    {
      get
      {
        if (m_imageSceneSettings == null)
        {
          m_imageSceneSettings = new List<ImageSceneSettings>();
        }
        return m_imageSceneSettings;
      }
    }

    public List<CrossSectionSceneSettings> CrossSectionSceneSettings
    {
      get
      {
        if (m_crossSectionSceneSettings == null)
        {
          m_crossSectionSceneSettings = new List<CrossSectionSceneSettings>();
        }
        return m_crossSectionSceneSettings;
      }
    }

    public List<SurfaceSceneSettings> SurfaceSceneSettings
    {
      get
      {
        if (m_surfaceSceneSettings == null)
        {
            m_surfaceSceneSettings = new List<SurfaceSceneSettings>();
        }
        return m_surfaceSceneSettings;
      }
    }

    public List<PlumeSceneSettings> PlumeSceneSettings
    {
      get
      {
        if (m_plumeSceneSettings == null)
        {
          m_plumeSceneSettings = new List<PlumeSceneSettings>();
        }
        return m_plumeSceneSettings;
      }
    }

    public List<LegendSettings> LegendSceneSettings
    {
      get
      {
        if (m_legendSettings == null)
        {
          m_legendSettings = new List<LegendSettings>();
        }
        return m_legendSettings;
      }
    }

    /// <summary>
    /// No lazy creation here, unlike most members, so this returns null until a value is assigned.
    /// </summary>
    public RootCrossSectionSettings GeneralCrossSectionSettings
    {
      get
      {
        return m_rootCrossSectionSettings;
      }
      set
      {
        m_rootCrossSectionSettings = value;
      }
    }
    /// <summary>
    /// Like GeneralCrossSectionSettings, this returns null until a value is assigned.
    /// </summary>
    public RootStationGroupSettings GeneralStationGroupSettings
    {
      get
      {
        return m_rootStationGroupSettings;
      }
      set
      {
        m_rootStationGroupSettings = value;
      }
    }

    /// <summary>
    /// When first read with nothing stored, this makes a new label whose text is today's date in
    /// the current culture's short date format. The text therefore reflects the day of that first
    /// read, not any scene time.
    /// </summary>
    public LabelSettings TimeLabelSettings
    {
      get
      {
        if (m_timeLabelSettings == null)
        {
          m_timeLabelSettings = new LabelSettings();
          m_timeLabelSettings.Text = DateTime.Now.ToShortDateString();
        }
        return m_timeLabelSettings;
      }
      set
      {
        m_timeLabelSettings = value;
      }
    }

    /// <summary>
    /// Created on first read if none is stored, the same way as GeneralSettings.
    /// </summary>
    public TimeSettings TimeSettings
    {
      get
      {
        if (m_timeSettings == null)
        {
          m_timeSettings = new TimeSettings();
        }
        return m_timeSettings;
      }
      set
      {
        m_timeSettings = value;
      }
    }

    #endregion
  }
}
