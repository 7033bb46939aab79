/*
 * Static registry through which the program reaches its shared services. Each property hands out
 * one instance kept in a static field for the life of the process. Most properties create a
 * default implementation on first read, while Data, Help and Project stay null until assigned
 * through their internal setters. Station and Permissions are built over QueryExecuter, so reading
 * either also creates the default executer. FireEvent broadcasts a named event topic through the
 * root work item.
 */
using System;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ExportModule.Services;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public class CoreServices
    {
        /// <summary>
        /// Static backing fields hold one shared instance per service; the internal setters let
        /// code in this assembly put another implementation in place.
        /// </summary>
        private static IReportSettingsService m_reportSettingsService;
        private static IDataAccessService m_dataService;
        private static IExportService m_exportService;
        private static IHelpService m_helpService;
        private static IProjectService m_projectService;
        private static IQueryExecuter m_queryExecuter;
        private static IReportService m_reportService;
        private static IReportEditorService m_reportEditorService;
        private static IShellService m_shellService;
        private static IFormsStationService m_stationService;
        private static IQueryService m_queryBuilderService;
        private static IPermissionsService m_permissionsService;
        private static ISoilService m_soilService;

        public static IReportSettingsService ReportSettingsService
        {
            get
            {
                // A default is built only while the field is null, so an instance assigned earlier
                // through the setter is kept. Assigning null makes the next read build a fresh
                // default.
                if (m_reportSettingsService == null)
                {
                    m_reportSettingsService = new ReportSettingService();
                }
                return m_reportSettingsService;
            }
            internal set { m_reportSettingsService = value; }
        }
        /// <summary>
        /// No default is created here: Data returns null until something in this assembly assigns
        /// it.
        /// </summary>
        public static IDataAccessService Data
        {
            get { return m_dataService; }
            internal set { m_dataService = value; }
        }
        public static IExportService Export
        {
            get
            {
                if (m_exportService == null)
                {
                    m_exportService = new ExportService();
                }
                return m_exportService;
            }
            internal set { m_exportService = value; }
        }
        /// <summary>
        /// Like Data, Help has no default and stays null until set.
        /// </summary>
        public static IHelpService Help
        {
            get { return m_helpService; }
            internal set { m_helpService = value; }
        }
        /// <summary>
        /// ReportSettingService reads CurrentProject through this property, so it must be assigned
        /// before report settings are read or inserted.
        /// </summary>
        [Obsolete("Project frontend object is being phased out")]
        public static IProjectService Project
        {
            get { return m_projectService; }
            internal set { m_projectService = value; }
        }
        /// <summary>
        /// Projection has no field or setter of its own; every read is passed straight to
        /// BaseServices.Projection.
        /// </summary>
        public static IProjectionService Projection => BaseServices.Projection;
        /// <summary>
        /// The default executer is a DataService2. Station and Permissions take whatever executer
        /// exists at their own first read and keep it, so a replacement must be assigned before
        /// either is read.
        /// </summary>
        public static IQueryExecuter QueryExecuter
        {
            get
            {
                if (m_queryExecuter == null)
                {
                    m_queryExecuter = new DataService2();
                }
                return m_queryExecuter;
            }
            internal set { m_queryExecuter = value; }
        }
        public static IReportService Reports
        {
            get
            {
                if (m_reportService == null)
                {
                    m_reportService = new ReportService();
                }
                return m_reportService;
            }
            internal set { m_reportService = value; }
        }
        /// <summary>
        /// The default editor service is a LegacyReportService.
        /// </summary>
        public static IReportEditorService ReportEditor
        {
            get
            {
                if (m_reportEditorService == null)
                {
                    m_reportEditorService = new LegacyReportService();
                }
                return m_reportEditorService;
            }
            internal set { m_reportEditorService = value; }
        }
        public static IShellService Shell
        {
            get
            {
                if (m_shellService == null)
                {
                    m_shellService = new ShellService();
                }
                return m_shellService;
            }
            internal set { m_shellService = value; }
        }
        public static IFormsStationService Station
        {
            get
            {
                if (m_stationService == null)
                {
                    // Reading QueryExecuter here creates the default executer if none has been
                    // assigned yet.
                    m_stationService = new FormsStationService(QueryExecuter);
                }
                return m_stationService;
            }
            internal set { m_stationService = value; }
        }
        /// <summary>
        /// QueryBuilder has no setter, so it always returns the QueryService created on its first
        /// read.
        /// </summary>
        public static IQueryService QueryBuilder
        {
            get
            {
                if (m_queryBuilderService == null)
                {
                    m_queryBuilderService = new QueryService();
                }
                return m_queryBuilderService;
            }
        }
        public static IPermissionsService Permissions
        {
            get
            {
                if (m_permissionsService == null)
                {
                    m_permissionsService = new PermissionsService(QueryExecuter);
                }
                return m_permissionsService;
            }
            internal set { m_permissionsService = value; }
        }

        /// <summary>
        /// The soil lists (material specifications) of the open project; the default is the
        /// core's SoilService over the project's data access, as the other core services.
        /// </summary>
        public static ISoilService Soil
        {
            get
            {
                if (m_soilService == null)
                {
                    // Unlike Station and Permissions, the soil service is built on
                    // DataAccess.Instance rather than on QueryExecuter.
                    m_soilService = new SoilService(DataAccess.Instance);
                }
                return m_soilService;
            }
            internal set { m_soilService = value; }
        }

        /// <summary>
        /// Publishes the named event topic to the [EventSubscription] handlers of the modules
        /// loaded into the root work item; does nothing before the modules are loaded.
        /// </summary>
        public static void FireEvent(object sender, string eventName, EventArgs e = null)
        {
            Microsoft.Practices.CompositeUI.WorkItem root = GALMETRA.DataManagement.Core.DependentModuleLoaderService.RootWorkItem;
            if (root != null)
            {
                // A null e is replaced with EventArgs.Empty, so subscribers never receive null
                // arguments; the topic is published with Global scope from the root work item.
                root.EventTopics[eventName].Fire(sender, e ?? EventArgs.Empty, root, Microsoft.Practices.CompositeUI.EventBroker.PublicationScope.Global);
            }
        }
    }
}
