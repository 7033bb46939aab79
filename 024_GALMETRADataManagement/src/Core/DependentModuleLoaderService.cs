using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.CompositeUI;
using GALMETRA.Common;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Loads the modules of the current product at start-up, after the licence check: the core
    /// modules that no catalog lists, then the product's ProfileCatalog, then the enabled custom
    /// modules. Each module assembly is loaded by file name from the program's folder.
    /// </summary>
    public static class DependentModuleLoaderService
    {
        /// <summary>
        /// The modules every product needs, in load order: the domain model first, as it sets
        /// CoreServices.Data, which the others use.
        /// </summary>
        private static readonly string[] CoreModules =
        {
            "GALMETRA.DataManagement.DomainModel.dll",
            "GALMETRA.DataManagement.Core.dll",
            "GALMETRA.DataManagement.ProjectManager.dll",
            "GALMETRA.DataManagement.HelpModule.dll",
            "GALMETRA.DataManagement.StationManager.dll",
            "GALMETRA.DataManagement.ExportModule.dll",
            "GALMETRA.DataManagement.ListEditorModule.dll",
            "GALMETRA.DataManagement.QcReportModule.dll",
            "GALMETRA.DataManagement.ImportData.dll"
        };

        /// <summary>
        /// The root work item the CAB modules are built in. It is kept for the life of the
        /// program, as event subscriptions hold their subscribers only weakly.
        /// </summary>
        public static WorkItem RootWorkItem { get; private set; }

        /// <summary>
        /// Loads every module of the current product. A module that fails is logged and the others
        /// are still loaded.
        /// </summary>
        public static void Run()
        {
            if (RootWorkItem == null)
            {
                RootWorkItem = new WorkItem();
            }

            List<string> moduleFiles = new List<string>(CoreModules);
            IEnumerable<string> catalog = Product.CurrentProduct.ProfileCatalog;
            if (catalog != null)
            {
                moduleFiles.AddRange(catalog);
            }
            moduleFiles.AddRange(GetEnabledCustomModules());

            // The program folder holds the module assemblies.
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string moduleFile in moduleFiles.Distinct(StringComparer.OrdinalIgnoreCase))
            {
                try
                {
                    Logger.LogMessage("Loading module " + moduleFile);
                    LoadModule(Assembly.LoadFrom(Path.Combine(folder, moduleFile)));
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex, "Failed to load module '{0}'", moduleFile);
                }
            }
        }

        /// <summary>
        /// Runs the entry classes of one module assembly: each ISimpleModule is created and loaded.
        /// An assembly without one is a CAB module: its services are registered in the root work
        /// item and each ModuleInit is built there and loaded.
        /// </summary>
        private static void LoadModule(Assembly assembly)
        {
            Type[] types = assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.IsPublic).ToArray();

            Type[] simpleModules = types.Where(t => typeof(ISimpleModule).IsAssignableFrom(t)).ToArray();
            if (simpleModules.Length > 0)
            {
                foreach (Type type in simpleModules)
                {
                    ISimpleModule module = (ISimpleModule)Activator.CreateInstance(type);
                    module.Load();
                }
                return;
            }

            foreach (Type type in types)
            {
                ServiceAttribute service = (ServiceAttribute)Attribute.GetCustomAttribute(type, typeof(ServiceAttribute));
                if (service == null)
                {
                    continue;
                }
                if (service.AddOnDemand)
                {
                    RootWorkItem.Services.AddOnDemand(type, service.RegisterAs);
                }
                else
                {
                    RootWorkItem.Services.AddNew(type, service.RegisterAs);
                }
            }

            foreach (Type type in types.Where(t => typeof(ModuleInit).IsAssignableFrom(t)))
            {
                ModuleInit module = (ModuleInit)RootWorkItem.Items.AddNew(type);
                module.Load();
            }
        }

        /// <summary>
        /// The entry assembly paths of the custom modules installed under the common application data
        /// folder, less those the user switched off (listed in the "unload" file).
        /// </summary>
        private static IEnumerable<string> GetEnabledCustomModules()
        {
            List<string> entryAssemblies = new List<string>();
            try
            {
                // The product's folder in the common application data folder; read only, not created.
                string modulesFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Product.CurrentProduct.ProductName, "Modules");
                if (!Directory.Exists(modulesFolder))
                {
                    return entryAssemblies;
                }

                string unloadQueuePath = Path.Combine(FilesAndFolders.UserApplicationFolder, "unload");
                List<string> unloadQueue = File.Exists(unloadQueuePath) ? new List<string>(File.ReadAllLines(unloadQueuePath)) : new List<string>();

                foreach (string folder in Directory.EnumerateDirectories(modulesFolder))
                {
                    try
                    {
                        CustomModule module = new CustomModule(folder);
                        if (!unloadQueue.Contains(module.EntryAssembly))
                        {
                            // A custom module's assembly lies in its own folder.
                            entryAssemblies.Add(Path.Combine(folder, module.EntryAssembly));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex, "Failed to load custom module from '{0}'", folder);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            return entryAssemblies;
        }
    }
}
