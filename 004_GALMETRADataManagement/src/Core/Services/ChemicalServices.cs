using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Modeling;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// Services associated with chemistry related objects
    /// such as samples, parameters, etc.
    /// </summary>
    public static class ChemicalServices
    {
        /// <summary>
        /// Created lazily and built on BaseServices.Services, so any replacement of the base
        /// collection has to happen before first use here.
        /// </summary>
        static IChemicalServiceCollection _chemicalServiceCollection = null;

        internal static IChemicalServiceCollection Services
        {
            get
            {
                if (_chemicalServiceCollection == null)
                {
                    _chemicalServiceCollection = new ChemicalServiceCollection(BaseServices.Services, DataAccess.Instance);
                }

                return ChemicalServices._chemicalServiceCollection;
            }
            set { ChemicalServices._chemicalServiceCollection = value; }
        }
        
        /// <summary>
        /// Service for modifying readonly Parameter class
        /// </summary>
        public static IParameterService Parameters
        {
            get { return ChemicalServices.Services.Parameters; }
        }

        /// <summary>
        /// Service for downloading samples and sample related data from
        /// the database
        /// </summary>
        public static ISampleService Samples
        {
            get { return ChemicalServices.Services.Samples; }
        }

        /// <summary>
        /// Service for modifying and getting data related to symbols
        /// that are used to represent stations in maps. Symbols give
        /// spatial data meaning.
        /// </summary>
        public static ISymbolService Symbols
        {
            get { return ChemicalServices.Services.Symbols; }
        }

        /// <summary>
        /// Service that provides functions for doing chemisty-based modeling
        /// such as simulating reactions or doing speciation.
        /// </summary>
        public static IModelingService Modeling
        {
            get { return ChemicalServices.Services.Modeling; }
        }

        /// <summary>
        /// Provides access to tests such as charge balance testing and mann kendall
        /// trend testing
        /// </summary>
        public static ITrendTestService TrendTest
        {
            get { return ChemicalServices.Services.TrendTest; }
        }
    }
}
