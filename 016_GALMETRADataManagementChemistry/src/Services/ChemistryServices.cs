using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    /// <summary>
    /// Chemistry services of the forms: samples and sample sets, the sample list and parameters.
    /// Each getter creates its service on first use.
    /// </summary>
    public static class ChemistryServices
    {
        private static ISampleService m_sampleService;
        private static IFormsParameterService m_parameterService;
        private static ISampleListService m_sampleListService;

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
        /// The paged list of the active sample set's samples.
        /// </summary>
        public static ISampleListService SampleList
        {
            get
            {
                if (m_sampleListService == null)
                {
                    m_sampleListService = new SampleListService(Samples);
                }
                return m_sampleListService;
            }
        }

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
    }
}
