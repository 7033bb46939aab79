using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GALMETRA.DataManagement.Internal;
namespace GALMETRA.DataManagement.Data
{

    /// <summary>
    /// Describes a DataProviderType
    /// </summary>
    public abstract class DataProviderType2
    {
        #region Static Methods
        /// <summary>
        /// Gets all available data providers
        /// </summary>
        public static List<DataProviderType2> GetAvailableProviders()
        {
            // Probing runs once per process; later calls reuse the registry filled on the first
            // call.
            CheckProviders();
            return m_providers.Values.ToList();
        }
        #endregion
        #region static Internals
        /// <summary>
        /// Not synchronized: two threads calling at once can both probe, and the second probe then
        /// throws on the duplicate ids.
        /// </summary>
        private static void CheckProviders()
        {
            if (m_providersProbed)
            {
                return;
            }
            InitializeDataProviders();
            // The flag is set only after probing returns, so a failed load still counts as probed
            // because load errors are caught below.
            m_providersProbed = true;
        }
        #endregion
        #region Internal static
        /// <summary>
        /// Keyed by provider Id so each provider type is registered at most once.
        /// </summary>
        private static Dictionary<Guid, DataProviderType2> m_providers = new Dictionary<Guid, DataProviderType2>();
        private static bool m_providersProbed = false;
        #endregion
        #region Properties
        /// <summary>
        /// Gets the name of the DataProviderType
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets the id of the DataProvierType
        /// </summary>
        public abstract Guid Id { get; }
        #endregion
        #region Abstracts
        /// <summary>
        /// Gets a DataProvider from a data source, generally a connection string
        /// </summary>
        public abstract DataProvider GetDataProvider(string source, TemplateType templateType);

        /// <summary>
        /// Tests if a data provider exists
        /// </summary>
        /// <returns>True if the data provider exists, false if it doesn't</returns>
        public abstract bool DataProviderExists(string connectionString);

        /// <summary>
        /// Deletes a data provider
        /// </summary>
        /// <param name="connectionString">The connection string identifying the data provider</param>
        public abstract void DeleteDataProvider(string connectionString);

        /// <summary>
        /// Backs up a data provider
        /// </summary>
        public abstract void BackupDataProvider(string connectionString, string backupPath, IAcknowledger acknowledger, string[] options);
        #endregion
        #region Helper functions

        /// <summary>
        /// Adds a provider to the list of available providers
        /// </summary>
        public static void AddProvider(DataProviderType2 dataProviderType2)
        {
            // A null entry is ignored so a failed "as" cast in the scan cannot break registration.
            if (dataProviderType2 == null)
            {
                return;
            }
            // A duplicate Id is an error rather than a replacement, so one plug-in cannot silently
            // shadow another.
            if (m_providers.ContainsKey(dataProviderType2.Id))
            {
                throw new InvalidOperationException(string.Format("There is already a dataprovider loaded with the id {0}", dataProviderType2.Id));
            }
            m_providers.Add(dataProviderType2.Id, dataProviderType2);
        }

        /// <summary>
        /// Initializes the dataproviders
        /// </summary>
        public static void InitializeDataProviders()
        {

            // The file name is relative, so it is resolved against the application's base
            // directory.
            string[] dlls = new string[] { @"GALMETRA.DataManagement.DataProvider.SQLite.dll" };

            //Scan all our assemblies for module
            foreach (string dll in dlls)
            {
                try
                {
                    Assembly asm = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll));
                    Type[] types = asm.GetExportedTypes();
                    foreach (Type type in types)
                    {
                        // Abstract types cannot be instantiated, so only concrete subclasses are
                        // created.
                        if (type.IsAbstract)
                        {
                            continue;
                        }
                        if (typeof(DataProviderType2).IsAssignableFrom(type))
                        {
                            Logger.LogVerbose("Adding simple module type for " + type.FullName + ")");
                            // Requires a public parameterless constructor; otherwise Activator
                            // throws and the catch skips the rest of this library.
                            AddProvider(Activator.CreateInstance(type) as DataProviderType2);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // A failure in one library is logged and swallowed so the other libraries are
                    // still scanned.
                    Logger.LogException(exception, "Exception thrown while seaching module for IModule type implementation");
                }
            }
        }
        #endregion
    }
}
