/*
 * Holds a project's connection settings and saves or loads them as XML beside the project folder.
 * Only the public properties without XmlIgnore reach the file, so the folder path, credentials,
 * connection string and creation mode exist only in memory. ReadProjectFile deserializes a file
 * and then takes Name and folder from its path, and SaveProjectFile writes to FullProjectPath,
 * which is built from those two.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.Core.Project
{
    /// <summary>
    /// A project as the core reads it from a project database or a project file: the file holds
    /// the project serialized as XML (root "Project"), beside the project folder it names.
    /// </summary>
    [Serializable]
    [XmlRoot("Project")]
    public class ProjectFile : IProject
    {
        public ProjectFile()
        {
            // CreationMode is never serialized, so a deserialized project keeps this Default
            // value.
            CreationMode = ProjectCreationMode.Default;
        }

        public string DataSourceType { get; set; }
        public string DataSource { get; set; }
        public string Database { get; set; }
        public bool UsesIntegratedSecurity { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }

        [XmlIgnore]
        public string ProjectFolderPath { get; set; }

        [XmlIgnore]
        public string UserName { get; set; }

        /// <summary>
        /// UserName and Password are never saved; after ReadProjectFile they stay null until set,
        /// and GetConnectionString then passes null for both.
        /// </summary>
        [XmlIgnore]
        public string Password { get; set; }

        [XmlIgnore]
        public string ConnectionString { get; set; }

        [XmlIgnore]
        public ProjectCreationMode CreationMode { get; set; }

        /// <summary>
        /// Always Name plus the project extension.
        /// </summary>
        public string ProjectFileName
        {
            get { return Name + FilesAndFolders.ProjectExtension; }
        }

        public string FullProjectPath
        {
            // A null folder gives a path relative to the current directory; with folder "C:\P" and
            // Name "Lake" the result is "C:\P\Lake" plus the extension.
            get { return Path.Combine(ProjectFolderPath ?? string.Empty, ProjectFileName); }
        }

        public string GetConnectionString()
        {
            return ConnectionSettings.BuildConnectionString(DataSourceType, DataSource, Database, UserName, Password);
        }

        public void SaveProjectFile()
        {
            // StreamWriter cannot create missing folders, so the folder is created first; an empty
            // folder path writes into the current directory.
            if (!string.IsNullOrEmpty(ProjectFolderPath) && !Directory.Exists(ProjectFolderPath))
                Directory.CreateDirectory(ProjectFolderPath);

            var serializer = new XmlSerializer(typeof(ProjectFile));
            using (TextWriter writer = new StreamWriter(FullProjectPath))
            {
                serializer.Serialize(writer, this);
            }
        }

        /// <summary>
        /// Name and folder come from the file's own name and location.
        /// </summary>
        public static ProjectFile ReadProjectFile(string filePath)
        {
            if (!File.Exists(filePath))
                throw new FileNotFoundException(filePath, filePath);

            var serializer = new XmlSerializer(typeof(ProjectFile));
            ProjectFile project;
            using (TextReader reader = new StreamReader(filePath))
            {
                project = (ProjectFile)serializer.Deserialize(reader);
            }
            // The file name replaces any serialized Name, so renaming the file renames the
            // project.
            project.Name = Path.GetFileNameWithoutExtension(filePath);
            project.ProjectFolderPath = Path.GetDirectoryName(filePath);
            return project;
        }
    }
}
