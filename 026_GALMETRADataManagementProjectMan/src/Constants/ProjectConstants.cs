namespace GALMETRA.DataManagement.ProjectManager.Constants
{
    /// <summary>
    /// This class contains any identifiers used by this project
    /// </summary>
    public class ProjectConstants
    {
        public const string OldProjectExtension = ".vbh";
        /// <summary>
        /// Appended to the project name to form the temp file written during SaveProjectFile.
        /// </summary>
        public const string TempProjectExtension = ".tmp";    
    }
}
