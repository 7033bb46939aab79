using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    /// <summary>
    /// Chemistry services of the forms: samples and sample sets, the sample list, parameters and
    /// symbols. Each getter creates its service on first use.
    /// </summary>
    public static class ChemistryServices
    {
        private static ISampleService m_sampleService;
        private static IFormsParameterService m_parameterService;
        private static ISymbolService m_symbolService;

        /// <summary>
        /// Samples, sample sets and water quality standards of the open project.
        /// </summary>
        public static ISampleService Samples
        {
            get
            {
                if (m_sampleService == null)
                {
                    m_sampleService = new SampleService(DataAccess.Instance, BaseServices.Stations);
                }
                return m_sampleService;
            }
        }

        /// <summary>
        /// The paged sample list. Stays null until a list service is assigned.
        /// </summary>
        public static ISampleListService SampleList { get; set; }

        /// <summary>
        /// Keeps the Parameter table in step with the station, sample and result fields.
        /// </summary>
        public static IFormsParameterService Parameter
        {
            get
            {
                if (m_parameterService == null)
                {
                    m_parameterService = new FormsParameterService();
                }
                return m_parameterService;
            }
        }

        /// <summary>
        /// Plot symbols of the open project.
        /// </summary>
        public static ISymbolService Symbols
        {
            get
            {
                if (m_symbolService == null)
                {
                    m_symbolService = new SymbolService(DataAccess.Instance);
                }
                return m_symbolService;
            }
        }
    }
}
