using System.IO;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Inidicates that this module was loaded from a custom directory, with a specific set of metadata available for use in presentation.
    /// </summary>
    internal class CustomModule : ICustomModule
    {
        #region Data Members

        /// <summary>
        /// Constructed from a folder that must contain details.txt with at least four lines: name,
        /// description, entry assembly file name and version, in that order.
        /// </summary>
        private string m_moduleFolder;
        private string m_assemblyName;

        #endregion Data Members

        #region Constructors

        /// <summary>
        /// Creates an instance of the Custom Module metadata container class based on the directory containing the module.
        /// </summary>
        /// <param name="moduleFolder"></param>
        public CustomModule(string moduleFolder)
        {
            // Set the base folder path
            m_moduleFolder = moduleFolder;

            // Create the path to the Logo PNG for the module.
            LogoPath = Path.Combine(m_moduleFolder, "logo.png");

            // Load the details.txt file comtents.
            string[] moduleDetails = File.ReadAllLines(Path.Combine(m_moduleFolder, "details.txt"));

            // Extract the name, description, assembly filename and version number.
            Name = moduleDetails[0];
            // If details.txt has fewer than four lines, this indexing throws
            // IndexOutOfRangeException. A missing file throws from ReadAllLines, so the module is
            // not created.
            Description = moduleDetails[1];
            m_assemblyName = moduleDetails[2];
            // Version is kept as raw text and is never parsed, so any string is accepted.
            Version = moduleDetails[3];
        }

        #endregion Constructors

        #region Interface

        /// <summary>
        /// The entry assembly file.
        /// </summary>
        public string EntryAssembly
        {
            get
            {
                // Only the file name read from details.txt. It is not combined with the module
                // folder.
                return m_assemblyName;
            }
        }

        /// <summary>
        /// The name of the module to be loaded.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The description of the module. Used in display.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// The version number of the module.
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// A path to the Logo png file associated with the module.
        /// </summary>
        public string LogoPath { get; private set; }

        /// <summary>
        /// Flags whether or not the module is enabled.
        /// </summary>
        public bool Enabled { get; set; }

        #endregion Interface
    }
}
