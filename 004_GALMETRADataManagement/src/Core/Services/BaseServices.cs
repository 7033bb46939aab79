using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Services related to core classes such as
    /// projects, stations, units, etc.
    /// </summary>
    public class BaseServices
    {
        /// <summary>
        /// Created lazily on first use. The setter lets another collection be put in place, for
        /// example in tests.
        /// </summary>
        static ICoreServiceCollection _serviceCollection = null;

        /// <summary>
        /// Every public property below goes through this, so assigning a new collection redirects
        /// them all.
        /// </summary>
        internal static ICoreServiceCollection Services
        {
            get
            {
                if (_serviceCollection == null)
                {
                    _serviceCollection = new CoreServiceCollection(DataAccess.Instance);
                }

                return _serviceCollection;
            }
            set { _serviceCollection = value; }
        }
        
        /// <summary>
        /// Service for modifying and getting data about folders.
        ///Folders are used to organize stations and crosssections.
        /// </summary>
        public static IFolderService Folders
        {
            get { return BaseServices.Services.Folders; }
        }

        /// <summary>
        /// Service for initializing imports of data
        /// </summary>
        public static IImportService Import
        {
            get { return BaseServices.Services.Import; }
        }

        public static IListService Lists
        {
            get { return BaseServices.Services.Lists; }
        }

        public static ICoreProjectService Projects
        {
            get { return BaseServices.Services.Projects; }
        }

        public static IQueryRecordService Queries
        {
            get { return BaseServices.Services.Queries; }
        }

        public static IStationListService StationList
        {
            get { return BaseServices.Services.StationList; }
        }

        public static IStationService Stations
        {
            get { return BaseServices.Services.Stations; }
        }

        /// <summary>
        /// Service to handle all database structure related changes
        /// </summary>
        public static ITemplateService TemplateService
        {
            get { return BaseServices.Services.Template; }
        }

        /// <summary>
        /// Service to handle coordinate system projection
        /// </summary>
        public static IProjectionService Projection
        {
            get { return BaseServices.Services.Projection; }
        }

        /// <summary>
        /// Sends object events that are fired between the loosly coupled
        /// interdependent objects within the application.
        /// </summary>
        public static IProjectEventManager ProjectEventManager
        {
            get { return BaseServices.Services.ProjectEventManager; }
        }
    }
}
