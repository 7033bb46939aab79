using System.Collections;

namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// Manifest is info describing a Plugin
    /// </summary>
    public interface IManifest
    {
        /// <summary>
        /// File of the assembly that provides the plugin type.
        /// </summary>
        string AssemblyFileName { get; }
        /// <summary>
        /// Tells whether the plugin supports the given type.
        /// </summary>
        bool IsSupported(PluginType type);
        string ModuleTypeName { get; }
        string PluginType { get; }
        IDictionary Properties { get; }
        /// <summary>
        /// Type name used to create the plugin instance.
        /// </summary>
        string TypeName { get; }
    }
}
