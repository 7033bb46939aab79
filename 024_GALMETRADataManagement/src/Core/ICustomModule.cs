namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Metadata of a module installed in its own folder of the common application data modules
    /// folder, as shown and switched on or off in the Module Manager.
    /// </summary>
    public interface ICustomModule
    {
        /// <summary>
        /// The file name of the module's entry assembly.
        /// </summary>
        string EntryAssembly { get; }

        /// <summary>
        /// The name of the module.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The description of the module.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// The version text of the module.
        /// </summary>
        string Version { get; }

        /// <summary>
        /// Path to the module's logo image.
        /// </summary>
        string LogoPath { get; }

        /// <summary>
        /// Whether the module is loaded at start-up.
        /// </summary>
        bool Enabled { get; set; }
    }
}
