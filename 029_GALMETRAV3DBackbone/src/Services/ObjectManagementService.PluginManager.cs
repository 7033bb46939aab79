using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using GALMETRA.V3D.Exceptions;
using GALMETRA.V3D.Interface;

namespace GALMETRA.V3D.Backbone.Services
{
    public partial class ObjectManagementService
    {
        /// <summary>
        /// The manifest half of the plugin manager: manifests read from a folder, plugins created
        /// from them, and the current view, data and editor.
        /// </summary>
        private partial class PluginManager
        {
            private List<IManifest> m_manifests = new List<IManifest>();
            private string m_manifestsPath = string.Empty;

            public object CurrentView { get; set; }
            public object CurrentData { get; set; }
            public object CurrentEditor { get; set; }

            /// <summary>
            /// Serves both IModel.Count and IPluginManager.Count.
            /// </summary>
            public int Count
            {
                get { return m_ids.Count; }
            }

            /// <summary>
            /// Reads every *.manifest file of the folder; earlier manifests are dropped.
            /// </summary>
            public void InitManifestsList(string path)
            {
                if (!Directory.Exists(path))
                    throw new InternalException(InternalException.Errors.DirectoryDoesNotExist, path);
                m_manifestsPath = path;
                m_manifests.Clear();
                foreach (string file in Directory.GetFiles(path, "*.manifest"))
                    m_manifests.Add(new Manifest(file));
            }

            /// <summary>
            /// The first manifest whose PluginType names the type (case-insensitive); null if none.
            /// </summary>
            public IManifest GetManifest(PluginType type)
            {
                foreach (IManifest m in m_manifests)
                {
                    if (string.Compare(m.PluginType, type.ToString(), true) == 0)
                        return m;
                }
                return null;
            }

            public IList GetSupportedViewers(PluginType type)
            {
                ArrayList viewers = new ArrayList();
                foreach (IManifest m in m_manifests)
                {
                    if (m.IsSupported(type)) viewers.Add(m);
                }
                return viewers;
            }

            public IList GetPlugins(PluginType type)
            {
                ArrayList plugins = new ArrayList();
                foreach (Guid id in m_ids)
                {
                    object o;
                    if (m_objects.TryGetValue(id, out o) && o is IPlugin && ((IPlugin)o).Type == type)
                        plugins.Add(o);
                }
                return plugins;
            }

            public object InstantiatePlugin(PluginType type)
            {
                IManifest manifest = GetManifest(type);
                if (manifest == null)
                    throw new InternalException(InternalException.Errors.InstantiateManifestFailed, type.ToString());
                return InstantiatePlugin(manifest);
            }

            public object InstantiatePlugin(IManifest manifest)
            {
                return InstantiatePlugin(manifest, null);
            }

            /// <summary>
            /// Loads the manifest's assembly (a relative file name is taken from the manifests
            /// folder) and creates its TypeName with the given constructor arguments.
            /// </summary>
            public object InstantiatePlugin(IManifest manifest, object[] parameters)
            {
                try
                {
                    string file = manifest.AssemblyFileName;
                    if (!Path.IsPathRooted(file))
                        file = Path.Combine(m_manifestsPath, file);
                    Assembly assembly = Assembly.LoadFrom(file);
                    Type type = assembly.GetType(manifest.TypeName, true);
                    return Activator.CreateInstance(type, parameters);
                }
                catch (Exception e)
                {
                    throw new InternalException(InternalException.Errors.InstantiatePluginFailed, manifest.TypeName, e);
                }
            }

            /// <summary>
            /// Creates the plugin and adds it to the manager.
            /// </summary>
            public object MakePlugin(IManifest manifest)
            {
                object plugin = InstantiatePlugin(manifest);
                Add(plugin);
                return plugin;
            }

            public object MakePlugin(PluginType type)
            {
                object plugin = InstantiatePlugin(type);
                Add(plugin);
                return plugin;
            }
        }
    }
}
