using System;
using System.IO;
using System.Xml;

using System.Xml.Serialization;
using GALMETRA.DataManagement.ProjectManager.Properties;
using GALMETRA.DataManagement.ProjectManager.Constants;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.DomainModel.Interface;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.ProjectManager
{
    /// <summary>
    /// This class stores information for opening and
    /// using a project.
    /// </summary>
    [Serializable()]
    public class Project : IProject, IConnectionSettings
    {
        private String m_projectFileName = String.Empty;

        #region Interface members
        /// <summary>
        /// Gets the connection information current of the current project
        /// </summary>
        public static IProject CurrentProject { get { return CoreServices.Project.CurrentProject; } }

        public String DataSourceType { get; set; }
        public String DataSource { get; set; }
        public String Database { get; set; }
        public bool UsesIntegratedSecurity { get; set; }

        /// <summary>
        /// Gets or sets the project folder full path property
        /// Not serialized to xml project file
        /// </summary>
        [XmlIgnore()]
        public String ProjectFolderPath { get; set; }


        /// <summary>
        /// Name and extension of the project file, built from
        /// the project name and the default project file extension.
        /// </summary>
        public string ProjectFileName
        {
            // The getter always rebuilds the name from Name, e.g. Name "Plant" gives "Plant" plus
            // ProjectExtension. A value given to the setter is overwritten on the next read.
            get
            {
                m_projectFileName = Name + FilesAndFolders.ProjectExtension;
                return m_projectFileName;
            }
            set
            {
                m_projectFileName = value;
            }
        }

        public int Id { get; set; }

        public string Name { get; set; }
        #endregion

        /// <summary>
        /// Gets or sets the connection string for the project
        /// </summary>
        [XmlIgnore()]
        public String ConnectionString { get; set; }

        /// <summary>
        /// Gets the temporary file name
        /// </summary>
        private String TempFileName
        {
            get
            {
                // The temp file sits next to the project file as Name + ".tmp", so two projects
                // with the same name in one folder share it.
                return this.Name + ProjectConstants.TempProjectExtension;
            }
        }

        /// <summary>
        /// Gets the full path to the project
        /// </summary>
        public String FullProjectPath
        {
            get { return Path.Combine(ProjectFolderPath, ProjectFileName); }
        }

        /// <summary>
        /// Full path to the temp project file
        /// </summary>
        private String TempProjectPath
        {
            get { return Path.Combine(ProjectFolderPath, TempFileName); }
        }

        /// <summary>
        /// Gets or sets user name of the project database
        /// </summary>
        [XmlIgnore()]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets password of the project database
        /// </summary>
        [XmlIgnore()]
        public string Password { get; set; }

        [XmlIgnore()]
        public ProjectCreationMode CreationMode { get; set; }


        /// <summary>
        /// XmlSerializer also calls this constructor, and CreationMode is not serialized, so loaded
        /// projects report Default too.
        /// </summary>
        public Project()
        {
            CreationMode = ProjectCreationMode.Default;
        }

        /// <summary>
        /// Saves the project as an XML file
        /// </summary>
        public void SaveProjectFile()
        {
            //Project file save mechnism: Serializa to Temp file. Once success revert to original file.
            if (File.Exists(TempProjectPath)) File.Delete(TempProjectPath);
            // The full file is written to the temp path first. If serialization throws, the
            // existing project file is left untouched.
            if (!Directory.Exists(ProjectFolderPath)) Directory.CreateDirectory(ProjectFolderPath);
            XmlSerializer serializer = new XmlSerializer(typeof(Project));
            using (TextWriter textWriter = new StreamWriter(TempProjectPath))
            {
                serializer.Serialize(textWriter, this);
                textWriter.Close();
            }
            // File.Move fails when the target exists, so the old file is deleted first. A failure
            // between the two steps leaves only the temp file.
            if (File.Exists(FullProjectPath)) File.Delete(FullProjectPath);
            File.Move(TempProjectPath, FullProjectPath);
        }

        /// <summary>
        /// Reads information from a project file and creates and instance
        /// of the project class.
        /// 
        /// This method is designed to recognize the file to ensure that
        /// this plugin does not try to open any file other than the
        /// file of its kind. But if it is unable to find out the type
        /// of the file, it will throw an exception.
        /// </summary>
        /// <param name="filePath">Path to the project file.</param>
        /// <returns>An instance of the Project class.</returns>
        public static Project ReadProjectFile(string filePath)
        {
            if (!File.Exists(filePath))
                throw new FileNotFoundException(String.Format(ProjectManager.Properties.Resources.ProjectFileNotFound, filePath), filePath);

            Project project = null;
            // This is a case-sensitive ordinal match, so the same extension in other casing takes
            // the older XML branch.
            if (global::System.IO.Path.GetExtension(filePath) == FilesAndFolders.ProjectExtension)
            {
                var serializer = new XmlSerializer(typeof(Project));
                using (TextReader textReader = new StreamReader(filePath))
                {
                    project = (Project)serializer.Deserialize(textReader);
                    // Name and folder come from the file's location, replacing the stored Name, so
                    // a renamed or moved file keeps working.
                    project.Name = System.IO.Path.GetFileNameWithoutExtension(filePath);
                    project.ProjectFolderPath = System.IO.Path.GetDirectoryName(filePath);
                }
            }
            else
            {
                var projectXmlDoc = UtilXML.LoadXml(filePath, "utf-8");
                XmlNode root = projectXmlDoc.DocumentElement;

                if (root == null)
                {
                    throw new XmlException(ProjectManager.Properties.Resources.ProjectCouldNotOpenError);
                }

                project = new Project();
                // Missing attributes fall back to Id -1 and an empty Name. An empty Name makes
                // ProjectFileName just the extension.
                project.Id = UtilXML.GetXMLAttrWithDefaultValue(root, "ID", -1);
                project.Name = UtilXML.GetXMLAttrWithDefaultValue(root, "Name", "");
                project.ProjectFolderPath = System.IO.Path.GetDirectoryName(filePath);
                project.ProjectFileName = System.IO.Path.GetFileName(filePath);

                // Connection settings
                project.DataSourceType = UtilXML.GetXMLAttrWithDefaultValue(root, "DataSourceType", "Microsoft SQLServer");

                // Parse connection string
                project.UsesIntegratedSecurity = false;
                // "Data Source=srv;Initial Catalog=Db;Integrated Security=SSPI" gives DataSource
                // "srv", Database "Db" and integrated security. Parts are not trimmed, so a space
                // after ';' stops a match. Only the Integrated Security key ignores case, and any
                // value after it, False included, counts.
                String[] settings = UtilXML.GetXMLAttrWithDefaultValue(root, "Station", "").Split(new char[] { ';' });
                foreach (String setting in settings)
                {
                    if (setting.StartsWith("Data Source="))
                    {
                        project.DataSource = setting.Replace("Data Source=", "");
                    }
                    if (setting.StartsWith("Initial Catalog="))
                    {
                        project.Database = setting.Replace("Initial Catalog=", "");
                    }
                    // Does the project use session authentication (user password not needed)
                    if (setting.StartsWith("Integrated Security=", true, null))
                    {
                        project.UsesIntegratedSecurity = true;
                    }
                }
            }

            // A (localdb) instance is treated as the "Local Database" type, whatever type the file
            // stored.
            if (project.DataSource != null && project.DataSource.StartsWith("(localdb)") && !String.Equals(project.DataSourceType, "Local Database"))
            {
                project.DataSourceType = "Local Database";
            }

            // Verify/fix Access path
            if (project.DataSourceType.Equals("Microsoft Access"))
            {
                var dbFile = Path.Combine(project.ProjectFolderPath, project.Database);
                // The Access file is looked up in the project folder. If it exists there and
                // DataSource points elsewhere, DataSource moves to the project folder. Saving
                // writes Name + ProjectExtension, so a project read from the older layout is
                // written in the new format beside the original.
                if (!project.ProjectFolderPath.Equals(project.DataSource) && File.Exists(dbFile))
                {
                    project.DataSource = project.ProjectFolderPath;
                    // Overwrite project file
                    project.SaveProjectFile();
                }
            }

            return project;
        }

        /// <summary>
        /// Builds the connection string for the project
        /// </summary>
        /// <returns>Connection string</returns>
        public string GetConnectionString()
        {
            // Built fresh from the current fields on each call; the ConnectionString property is
            // neither read nor set here.
            return Core.Data.ConnectionSettings.BuildConnectionString(DataSourceType, DataSource, Database, UserName, Password);
        }
    }
}
