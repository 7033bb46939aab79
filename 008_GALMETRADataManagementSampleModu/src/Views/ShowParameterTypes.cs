namespace GALMETRA.DataManagement.SampleModule.Views
{
    /// <summary>
    /// The explicit values keep the stored numbers stable if members are reordered.
    /// </summary>
    public enum CalculationRange
    {
		/// <summary>
		/// Will update only existing values.
		/// </summary>
        UpdateOnly = 0,

		/// <summary>
		/// Will only calculate missing values.
		/// </summary>
        AddOnly = 1,

		/// <summary>
		/// Will update all samples with the current functions.
		/// </summary>
        AllSamples = 2
    }
}

namespace GALMETRA.DataManagement.SampleModule.Views.Exceedance
{
    /// <summary>
    /// Zero means success; every other value is a reason no report was produced.
    /// </summary>
    public enum ReportDataResult
    {
        Success = 0,
        NoSamplesSelected = 1,
        ReturnedNoData = 2,
        CancelledByUser = 3,
        Exception = 4,
    }
    /// <summary>
    /// Each value narrows the rows more than the one before it.
    /// </summary>
    public enum ShowParameterTypes
    {
        AllSelectedParameters = 0,
        WithApplicableStandards = 1,
        ExceedancesOnly = 2
    }
}
