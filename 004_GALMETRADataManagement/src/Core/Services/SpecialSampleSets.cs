/*
 * Provides built-in sample sets that have negative ids and are built in memory rather than read
 * from the SampleSets table; SampleService.GetSampleSetById routes negative ids here.
 */
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public class SpecialSampleSets
    {
        public static int SamplesWithDuplicateAnalysesId = -1000;

        internal static ISampleSetInitiator SampleSetInitiator { get; set; }

        public static IStationGroup GetSampleSet(int id)
        {
            if (id == SamplesWithDuplicateAnalysesId)
                return SamplesWithDuplicateAnalyses();
            return null;
        }

        /// <summary>
        /// Each call builds a new temporary set whose design groups analyses by sample and
        /// parameter and keeps groups with a count above 1, that is, samples with more than one
        /// analysis row for a parameter; SampleSetInitiator must already be set, which
        /// SampleService's constructor does.
        /// </summary>
        public static IStationGroup SamplesWithDuplicateAnalyses()
        {
            var sampleSet = SampleSetInitiator.CreateEmptySampleSet();
            sampleSet.IsTemporary = true;
            sampleSet.Name = Resources.SamplesWithDuplicateAnalyses;
            sampleSet.Id = SamplesWithDuplicateAnalysesId;
            sampleSet.Design.DistinctField = KnownFields.SampleAnalysis.SampleId;
            sampleSet.Design.HavingClauses.Rows.Add(
                "", "count", KnownFields.SampleAnalysis.SampleId.ToString(), ">", "1", "", "");
            sampleSet.Design.GroupByFields.Add(KnownFields.SampleAnalysis.SampleId);
            sampleSet.Design.GroupByFields.Add(KnownFields.SampleAnalysis.ParameterId);
            sampleSet.Design.RebuildXML(SampleSetInitiator);
            return sampleSet;
        }
    }
}
