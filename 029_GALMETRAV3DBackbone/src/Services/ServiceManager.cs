/*
 * Gives the program one shared instance of each backbone service. ServiceManager.Services creates
 * a ServiceCollection on first use. Each of its properties creates its service on first read and
 * keeps it in a static field, so every collection returns the same instances. ServiceAttribute
 * marks service classes and can name the interface a service is known by.
 */
#region Using directives

using System;

using GALMETRA.V3D.Backbone.Services;
using GALMETRA.V3D.Backbone.Services.SettingsServices;


using GALMETRA.V3D.Interface;
#endregion //End of Using directives

namespace GALMETRA.V3D.Backbone.Services
{
    /// <summary>
    /// Marks a class as a service, optionally naming the interface it is registered under
    /// </summary>
    public class ServiceAttribute : Attribute
    {
        private Type m_interfaceType;

        public Type InterfaceType
        {
            get { return m_interfaceType; }
            set { m_interfaceType = value; }
        }
    }

    /// <summary>
    /// Service manager 
    /// </summary>
    public class ServiceManager
    {
        private static ServiceCollection m_serviceCollection;

        /// <summary>
        /// Get a collection of services registered in the system
        /// </summary>
        public static ServiceCollection Services
        {
            get
            {
                if (m_serviceCollection == null)
                    m_serviceCollection = new ServiceCollection();
                return m_serviceCollection;
            }
        }

        static ServiceManager()
        {
            // Runs once, before the first use of any static member of ServiceManager.
            View3DLogger.Log("===> static ServiceManager() ===");

        }

        /// <summary>
        /// Container class
        /// </summary>
        public class ServiceCollection
        {
            /// <summary>
            /// Internal, so code outside this assembly reaches a collection only through Services.
            /// </summary>
            internal ServiceCollection()
            {
            }

            static private ConverterService m_converterService;

            public ConverterService ConverterService
            {
                get
                {
                    // The first read scans every .dll beside the executing assembly, so it can be
                    // slow; later reads reuse the result.
                    if (m_converterService == null)
                        m_converterService = new ConverterService();
                    return m_converterService;
                }
            }

            private static DefaultService m_defaultService;

            /// <summary>
            /// Callers see the IDefaultService interface rather than the class.
            /// </summary>
            public IDefaultService DefaultService
            {
                get
                {
                    // The first read runs DefaultService's static constructor and its constructor,
                    // which copy and load Settings.config files; an exception there reaches the
                    // caller and nothing is stored.
                    if (m_defaultService == null)
                        m_defaultService = new DefaultService();
                    return m_defaultService;
                }
            }

            private static ObjectManagementService m_objectManagementService;

            public ObjectManagementService ObjectManagementService
            {
                get
                {
                    // All ObjectManagementService instances share one static PluginManager, so
                    // creating this wrapper does no other work.
                    if (m_objectManagementService == null)
                        m_objectManagementService = new ObjectManagementService();
                    return m_objectManagementService;
                }
            }

            private static RenderService m_renderService;

            public RenderService RenderService
            {
                get
                {
                    if (m_renderService == null)
                        m_renderService = new RenderService();
                    return m_renderService;
                }
            }
            private static SettingsService m_settingsService;

            public GALMETRA.V3D.Backbone.Services.SettingsServices.SettingsService SettingsService
            {
                get
                {
                    if (m_settingsService == null)
                        m_settingsService = new GALMETRA.V3D.Backbone.Services.SettingsServices.SettingsService();
                    return m_settingsService;
                }
            }
        }


    }//end class ServiceManagment

} //end of namespace 
