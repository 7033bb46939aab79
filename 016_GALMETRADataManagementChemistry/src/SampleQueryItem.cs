/*
 * Presents one sample set as a query item in the shared query framework. It holds the copy made by
 * Clone, so edits such as renaming stay on that copy until Save writes it back through the sample
 * service. Execute runs the set's query, brings up the sample list tab, then makes the set active.
 * Delete removes the set through the same service.
 */
using System.Collections.Generic;
using System.Drawing;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Chemistry
{
    public class SampleQueryItem : QueryItem
    {
        public SampleQueryItem(IStationGroup sampleSet)
        {
            m_sampleSet = sampleSet.Clone();
        }

        private IStationGroup m_sampleSet;

        public override QuerySource Source => SampleSetQuerySource.Instance;

        public override string Name
        {
            get => m_sampleSet.Name;
            set => m_sampleSet.Name = value;
        }

        public override string SQL => m_sampleSet.SQL;

        public override int Id => m_sampleSet.Id;

        public override IExecutable QueryRecord => m_sampleSet;

        public override bool IsStandardQuery => false;

        /// <summary>
        /// Needs both a non-null Design and a true IsDesigned flag. The query source's tree listing
        /// only includes sets whose IsDesigned is true.
        /// </summary>
        public override bool IsDesigned => m_sampleSet.Design != null && m_sampleSet.IsDesigned;

        public override Image Icon => Resources.jar_green_16;

        public override string Description => Resources.SampleSetQueryDescription;

        public override void Execute()
        {
            BaseServices.Queries.ExecuteQuery(m_sampleSet);

            // If no module named "SampleList" is found, the null-conditional skips showing the tab
            // and the set is still activated.
            Core.ModuleIdentity.GetModule("SampleList")?.ShowTab.Invoke();

            ChemistryServices.Samples.SetActiveSampleSet(m_sampleSet);
        }

        public override bool Save()
        {
            ChemistryServices.Samples.UpdateSampleSet(m_sampleSet);

            AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.SampleSetEditor, "Save", new Dictionary<string, string>()
            {
                { "QueryType", "Dynamic sample set query" }
            });

            // Always reports success once UpdateSampleSet returns; a failure there can only
            // surface as an exception.
            return true;
        }

        public override void Delete()
        {
            ChemistryServices.Samples.DeleteSampleSet(m_sampleSet);
        }
    }
}
