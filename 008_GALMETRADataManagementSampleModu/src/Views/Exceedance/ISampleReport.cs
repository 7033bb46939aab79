/*
 * Saved definition of a sample report: which samples, parameters, result fields and standards it
 * covers, which summary statistics and percentile range it computes, and how parameters are
 * filtered. It can be written out as JSON.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.SampleModule.Views.Exceedance;

namespace GALMETRA.DataManagement.SampleModule.Views.Exceedance
{
    public interface ISampleReport
    {
        int Id { get; set; }

        /// <summary>
        /// Nullable, so a report may have no folder.
        /// </summary>
        int? FolderId { get; set; }

        string Name { get; set; }

        bool UseCurrentSelectedSamples { get; set; }

        int SelectedSampleSetId { get; set; }

        bool IsSampleSetStationGroup { get; set; }

        List<IParameter> SelectedParameters { get; set; }

        List<IParameter> SelectedResultFields { get; set; }

        List<int> SelectedStandardsIds { get; set; }

        ShowParameterTypes ShowParameterTypes { get; set; }

        List<SummaryStats> SummaryFunctions { get; set; }

        bool CalculatePercentile { get; set; }

        /// <summary>
        /// Percentile bounds are held as a pair of ints and go with CalculatePercentile.
        /// </summary>
        KeyValuePair<int, int> PercentileRange { get; set; }

        string ToJson();

        bool IsDirty { get; set; }
    }
}
