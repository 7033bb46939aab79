/*
 * Holds one data accessor and lazily creates each chemistry service on first access, then caches
 * it for later reads. The constructor chooses the accessor, points the known-parameter templates
 * at it and stores itself in the static ChemicalServices.Services. A second collection built later
 * therefore replaces the first one there. Each service is built with the same accessor, and the
 * parameter and sample services also take a core service for projection or stations.
 */
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Modeling;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    public class ChemicalServiceCollection : IChemicalServiceCollection
    {
        private IDatabaseAccessor _dataAccess;
        private ICoreServiceCollection _coreServices;
        
        public ChemicalServiceCollection(ICoreServiceCollection coreServices, IDatabaseAccessor databaseAccessor)
        {
            _coreServices = coreServices;

            // A null accessor falls back to a new DataAccess, so every service below receives a
            // non-null accessor.
            if (databaseAccessor == null)
            {
                _dataAccess = new DataAccess();
            }
            else
            {
                _dataAccess = databaseAccessor;
            }

            // Runs after the accessor is chosen so the templates use the same accessor the
            // services will use.
            Data.KnownParameters.SetTemplateSource(_dataAccess);
            ChemicalServices.Services = this;
        }

        IParameterService m_parameterService;
        public IParameterService Parameters
        {
            get
            {
                if (m_parameterService == null)
                {
                    m_parameterService = new ParameterService(_dataAccess, _coreServices.Projection);
                    // Setting the template source again on first creation keeps it pointed at this
                    // collection's accessor.
                    Data.KnownParameters.SetTemplateSource(_dataAccess);
                }

                return m_parameterService;
            }
            // Lets code in this assembly swap the cached service. Assigning null makes the next
            // read build a fresh one.
            internal set
            {
                m_parameterService = value;
            }
        }

        ISampleService m_sampleService;
        public ISampleService Samples
        {
            get
            {
                if (m_sampleService == null)
                {
                    SampleService sampleService = new SampleService(_dataAccess, _coreServices.Stations);
                    // Initialize runs before the service is stored in the field, so later reads
                    // get an initialized instance rather than a bare one.
                    sampleService.Initialize();
                    m_sampleService = sampleService;
                }

                return m_sampleService;
            }
            internal set
            {
                m_sampleService = value;
            }
        }

        ISymbolService m_symbolService;
        public ISymbolService Symbols
        {
            get
            {
                if (m_symbolService == null)
                {                    
                    m_symbolService = new SymbolService(_dataAccess);
                }

                return m_symbolService;
            }
            internal set
            {
                m_symbolService = value;
            }
        }

        IModelingService m_modelingService;
        public IModelingService Modeling
        {
            get
            {
                if (m_modelingService == null)
                {
                    m_modelingService = new ModelingService(_dataAccess);
                }                                
                return m_modelingService;
            }
            internal set
            {
                m_modelingService = value;
            }
        }

        ITrendTestService m_trendTestService;
        public ITrendTestService TrendTest
        {
            get
            {
                if (m_trendTestService == null)
                {
                    m_trendTestService = new TrendTestService(_dataAccess);
                }                
                return m_trendTestService;
            }
            internal set
            {
                m_trendTestService = value;
            }
        }
    }
}
