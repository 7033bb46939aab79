/*
 * Holds the module-level services and creates each one lazily on first access, all sharing the
 * database accessor chosen in the constructor. The cross-section service needs only that accessor.
 * The well-profile service also takes Template, Lists and Queries from the core service collection
 * at the moment it is first requested. Internal setters let code in this assembly put a ready-made
 * service in place, which the getters then return without building their own.
 */
using System;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.WellProfiles.Services;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Contains a suite of service interfaces that the module can use to interact with db and execute logic
    /// </summary>
    public class ModuleServiceCollection : IModuleServiceCollection
    {
        private IDatabaseAccessor _dataAccess;
        private ICoreServiceCollection _coreServices;

        private ICrossSectionService _crossSectionService;
        private IWellProfileService _wellProfileService;

        public ModuleServiceCollection(IDatabaseAccessor databaseAccessor, ICoreServiceCollection coreServices)
        {
            _coreServices = coreServices;
            // A null accessor is replaced by a new DataAccess, so every service created later gets
            // the same accessor instance.
            if (databaseAccessor == null) 
            {
                _dataAccess = new GALMETRA.DataManagement.Core.Data.DataAccess();
            }
            else
            {
                _dataAccess = databaseAccessor;
            }

        }

        /// <summary>
        /// Services for cross sections
        /// </summary>
        public ICrossSectionService CrossSections
        {
            get
            {
                if(_crossSectionService == null)
                {
                    if (_dataAccess == null)
                    {
                        throw new InvalidOperationException("Data Access has not yet be set. Ensure SetDataAccess has been called.");
                    }
                    // Created once and cached, so later reads return the same instance until an
                    // internal set replaces it.
                    _crossSectionService = new CrossSectionService(_dataAccess);
                }

                return _crossSectionService;
            }
            internal set
            {
                _crossSectionService = value;
            }
        }

        /// <summary>
        /// Services for WellProfiles
        /// </summary>
        public IWellProfileService WellProfiles
        {
            get
            {
                if(_wellProfileService == null)
                {
                    if (_dataAccess == null)
                    {
                        throw new InvalidOperationException("Data Access has not yet be set. Ensure SetDataAccess has been called.");
                    }

                    // Template, Lists and Queries are read from _coreServices here, so the values
                    // present at first access are the ones passed to the service.
                    _wellProfileService = new WellProfileService(_dataAccess, _coreServices.Template, _coreServices.Lists, _coreServices.Queries);
                }

                return _wellProfileService;
            }
            internal set
            {
                _wellProfileService = value;
            }
        }
    }
}
