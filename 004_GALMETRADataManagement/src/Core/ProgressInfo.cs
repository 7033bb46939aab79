/*
 * Holds a progress value and a status message for progress reporting. Both values can be set
 * through the constructor or changed later.
 */
namespace GALMETRA.DataManagement.Core
{
  public class ProgressInfo
  {
    private int m_currentProgress;
    /// <summary>
    /// It starts as an empty string, so a default-constructed instance never returns a null
    /// message.
    /// </summary>
    private string m_message = string.Empty;

    public ProgressInfo()
    {}

    public ProgressInfo(int currentProgress, string statusInfo)
    {
      this.m_currentProgress = currentProgress;
      this.m_message = statusInfo;
    }

    public string StatusInfo
    {
      get
      {
        return this.m_message;
      }
      set
      {
        this.m_message = value;
      }
    }

    public int CurrentProgress
    {
      get
      {
        return this.m_currentProgress;
      }
      set
      {
        this.m_currentProgress = value;
      }
    }
  }
}
