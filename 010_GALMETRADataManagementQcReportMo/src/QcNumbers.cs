/*
 * Groups nullable per-sample quantities used by the QC report, such as per-ion values and measured
 * versus calculated TDS; null means no value.
 */
namespace GALMETRA.DataManagement.QcReportModule
{
    public struct QcNumbers
    {
        public double? Electroneutrality;
        public double? MeasuredTds;
        public double? CalculatedTds;
        public double? Conductivity;
        public double? SumCations;
        public double? NaMeq;
        public double? KMeq;
        public double? CaMeq;
        public double? MgMeq;
        public double? ClMeq;
        public double? SO4Meq;
    }
}
