/*
 * Extends the model with the current view, data and editor selections. It creates plugins from a
 * manifest or a plugin type, loads manifests from a path, and lists manifests, viewers and plugins
 * by type.
 */
using System.Collections;

namespace GALMETRA.V3D.Interface
{
    /// <summary>
    /// PluginManager interface
    /// </summary>
    public interface IPluginManager : IModel
    {
        object CurrentView { get; set; }
        object CurrentData { get; set; }
        object CurrentEditor { get; set; }
        /// <summary>
        /// Redeclares the Count inherited from IModel, so one public property in an implementing
        /// class satisfies both.
        /// </summary>
        int Count { get; }

        object InstantiatePlugin(PluginType type);
        object InstantiatePlugin(IManifest manifest);
        object InstantiatePlugin(IManifest manifest, object[] parameters);

        object MakePlugin(IManifest manifest);
        object MakePlugin(PluginType type);

        void InitManifestsList(string path);

        IManifest GetManifest(PluginType type);
        IList GetSupportedViewers(PluginType type);
        IList GetPlugins(PluginType type); // ViewObserver object is model_object

        
    }
}
