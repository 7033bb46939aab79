namespace GALMETRA.DataManagement.Core.Project
{
  /// <summary>
  /// How a project was created.
  /// </summary>
  public enum ProjectCreationMode
  {
    /// <summary>
    /// Default project creation.
    /// </summary>
    Default,
    /// <summary>
    /// Create a project for the demo data
    /// </summary>
    Demo,
    /// <summary>
    /// Create a project for the ImportAQC module.
    /// </summary>
    ImportAQC
  }
}
