/*
 * Turns a stored QC sample selection into the list of samples a report is built from, by asking
 * the station and chemistry services for a station group, a sample set or the current selection.
 */
using System.Collections.Generic;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.QcReportModule
{
    /// <summary>
    /// Resolves a saved QcSelection to the list of ISamples it represents.
    /// </summary>
    public static class QcSampleSourceResolver
    {
        public static List<ISample> Resolve(QcSelection selection)
        {
            switch (selection.Source)
            {
                // Both the group source and the set source read their id from SampleSetId.
                case QcSampleSource.StationGroup:
                    IStationGroup group = BaseServices.Stations.GetStationGroupById(selection.SampleSetId);
                    return ChemistryServices.Samples.GetStationGroupSamples(group);

                case QcSampleSource.SampleSet:
                    IStationGroup set = ChemistryServices.Samples.GetSampleSet(selection.SampleSetId);
                    return ChemistryServices.Samples.GetSetSamples(set);

                // Any unknown source value falls back to the current selection.
                case QcSampleSource.CurrentSelection:
                default:
                    return ChemistryServices.Samples.SelectedSamples;
            }
        }
    }
}
