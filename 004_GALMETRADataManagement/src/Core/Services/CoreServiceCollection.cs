/*
 * Builds each data service on first read of its property and caches it, with every database-backed
 * service sharing one accessor. The constructor replaces a null accessor with a new DataAccess,
 * hands that accessor to KnownTables as its template source and assigns this instance to
 * BaseServices.Services. Several getters create their dependencies by reading other properties:
 * reading Stations also creates Template, Folders and Projection, and reading StationList creates
 * Stations, Projection, Queries and Template. The internal setters can swap in another service
 * implementation.
 */
using System;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;

namespace GALMETRA.DataManagement.Core.Services
{
	public class CoreServiceCollection : ICoreServiceCollection
	{
		///<summary>
		///The backing data source used for data access.
		///</summary>
		private IDatabaseAccessor _dataAccess = null;

		///<summary> Backing Fields </summary>
		private IFolderService _folderService = null;
		private IImportService _importService = null;
		private IListService m_listService = null;
		private ICoreProjectService _projectService = null;
		private IQueryRecordService _queryRecordService = null;
		private IStationListService _stationListService = null;
		private IStationService _stationService = null;
		private ITemplateService _templateService = null;
		private IProjectionService _projectionService = null;
		private IProjectEventManager _projectEventManager = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		public CoreServiceCollection() : this(new DataAccess()) { }
		public CoreServiceCollection(IDatabaseAccessor databaseAccessor)
		{
			// After this branch _dataAccess is never null, and no other code here assigns it.
			if (databaseAccessor == null)
			{
				_dataAccess = new DataAccess();
			}
			else
			{
				_dataAccess = databaseAccessor;
			}

			// This runs after _dataAccess is resolved, so KnownTables receives the same accessor
			// the services use, even when the caller passed null.
			KnownTables.SetTemplateSource(_dataAccess);
			BaseServices.Services = this;
		}


		public IFolderService Folders
		{
			get
			{
				if (_folderService == null)
				{
					if (_dataAccess == null) { throw new InvalidOperationException("Data Access has not yet be set. Ensure SetDataAccess has been called."); }
					_folderService = new FolderService(_dataAccess);
				}
				return _folderService;
			}
			// Replacing a service changes only later reads; services already built with the old
			// instance keep their own reference to it.
			internal set { _folderService = value; }
		}

		public IImportService Import
		{
			get
			{
				if (_importService == null)
				{
					if (_dataAccess == null) { throw new InvalidOperationException("Data Access has not yet be set. Ensure SetDataAccess has been called."); }
					// Projection and Stations come from this collection's cached instances, so the
					// import service shares them with the other services.
					_importService = new ImportService(_dataAccess, Projection, Stations, ChemicalServices.Samples);
				}
				return _importService;
			}
			internal set { _importService = value; }
		}

		public IListService Lists
		{
			get
			{
				if (m_listService == null)
				{
					if (_dataAccess == null) { throw new InvalidOperationException("Data Access has not yet be set. Ensure SetDataAccess has been called."); }
					m_listService = new ListService(_dataAccess);
				}
				return m_listService;
			}
			internal set { m_listService = value; }
		}



		public ICoreProjectService Projects
		{
			get
			{
				if (_projectService == null)
				{
					if (_dataAccess == null) { throw new InvalidOperationException("Data Access has not yet be set. Ensure SetDataAccess has been called."); }
					// The project service is given the shared cached Projection instance.
					_projectService = new ProjectService(_dataAccess, Projection);
				}
				return _projectService;
			}
			internal set { _projectService = value; }
		}

		public IQueryRecordService Queries
		{
			get
			{
				if (_queryRecordService == null)
				{
					if (_dataAccess == null) { throw new InvalidOperationException("Data Access has not yet be set. Ensure SetDataAccess has been called."); }
					QueryRecordService queryRecordService = new QueryRecordService(_dataAccess, _folderService);
					// The new service is cached before SetStationService runs, so a failure while
					// building Stations leaves it cached without its station service attached.
					_queryRecordService = queryRecordService;
					queryRecordService.SetStationService(this.Stations);
				}
				return _queryRecordService;
			}
			internal set { _queryRecordService = value; }
		}



		public IStationListService StationList
		{
			get
			{
				if (_stationListService == null)
				{
					if (_dataAccess == null) { throw new InvalidOperationException("Data Access has not yet be set. Ensure SetDataAccess has been called."); }
					// Every argument here is read through its property, so this one read can build
					// Stations, Template, Folders, Projection and Queries if they do not exist
					// yet.
					_stationListService = new StationListService(this.Stations, this.Projection, this.Queries, this.Template);
				}
				return _stationListService;
			}
			internal set { _stationListService = value; }
		}

		///<summary>
		///The Stations service that handles all interactions with the Stations in the database.
		///</summary>
		public IStationService Stations
		{
			get
			{
				if (_stationService == null)
				{
					if (_dataAccess == null) { throw new InvalidOperationException("Data Access has not yet be set. Ensure SetDataAccess has been called."); }
					// Template, Folders and Projection are created here if they have not been read
					// yet.
					_stationService = new StationService(_dataAccess, this.Template, this.Folders, this.Projection);
				}
				return _stationService;
			}
			internal set { _stationService = value; }
		}

		///<summary>
		///The Template Service that handles given information about the Script Data Table Template as a whole.
		///</summary>
		public ITemplateService Template
		{
			get
			{
				if (_templateService == null)
				{
					if (_dataAccess == null) { throw new InvalidOperationException("Data Access has not yet be set. Ensure SetDataAccess has been called."); }
					_templateService = new TemplateService(_dataAccess);
				}
				return _templateService;
			}
			internal set { _templateService = value; }
		}

		///<summary>
		///Holds the Projection Service.
		///</summary>
		public IProjectionService Projection
		{
			get
			{
				if (_projectionService == null)
				{
					// This service takes no accessor, so its getter needs no data-access check.
					_projectionService = new ProjectionService();
				}
				return _projectionService;
			}
			internal set { _projectionService = value; }
		}


		public IProjectEventManager ProjectEventManager
		{
			get
			{
				if (_projectEventManager == null)
				{
					// Built with no arguments and not tied to the data accessor.
					_projectEventManager = new ProjectEventManager();
				}
				return _projectEventManager;
			}
			internal set { _projectEventManager = value; }
		}
	}
}
