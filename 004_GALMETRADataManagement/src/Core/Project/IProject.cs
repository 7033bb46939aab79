using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Core.Project
{
    /// <summary>
    /// Minimum properties necessary to describe an EQuIS GWIM Project
    /// </summary>
    public interface IProject : IConnectionSettings
    {
        /// <summary>
        /// Only used with SQLServer.
        /// </summary>
        bool UsesIntegratedSecurity { get; set; }

        /// <summary>
        /// Currently only works for Access databases.
        /// </summary>
        string ProjectFolderPath { get; set; }

        /// <summary>
        /// Every Project is assigned an ID when it's created.  This number should 
        /// correspond to the numeric field ID in the .gwp file.  
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// The name of the Project is displayed in the Program Title when the Project is opened.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The full file name of the project file, without the path.
        /// </summary>
        string ProjectFileName { get; }

        /// <summary>
        /// The ConnectionString to use when connecting to the Project.
        /// </summary>
        string ConnectionString { get; set; }

        /// <summary>
        /// The Project filename, including the path and the extension.
        /// </summary>
        string FullProjectPath { get; }

        /// <summary>
        /// The mode the project was created with.
        /// </summary>
        ProjectCreationMode CreationMode { get; set; }        

        /// <summary>
        /// Writes the project file.
        /// </summary>
        void SaveProjectFile();
    }
}
