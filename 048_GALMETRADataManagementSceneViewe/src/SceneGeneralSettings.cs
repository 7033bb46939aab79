/*
 * Holds scene-wide options, here only an integer exaggeration that defaults to 1 and is stored
 * without any range check.
 */
using System;
using System.Xml.Serialization;

namespace GALMETRA.DataManagement.SceneViewerModule
{
  [Serializable]
  public class SceneGeneralSettings
  {
    #region private fields

    private int m_exaggeration = 1;

    #endregion

    #region ctor
    public SceneGeneralSettings()
    {

    }
    #endregion

    #region public properties

    public int Exaggeration
    {
      get { return m_exaggeration; }
      set { m_exaggeration = value; }
    }
    #endregion
  }
}
