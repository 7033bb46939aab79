using System;
using System.Collections.Generic;
using System.Linq;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.Tests.Chemistry;
using Xunit;

namespace GALMETRA.Tests.SampleModule
{
    public class WaterTypeCalculatorTests
    {
        /// <summary>The module's calculator (internal) as its Samples menu and sample list call it.</summary>
        private static void Call(string method, object argument)
        {
            Type calculator = typeof(GALMETRA.DataManagement.SampleModule.Views.ProgramModelingSettings).Assembly
                .GetType("GALMETRA.DataManagement.SampleModule.WaterTypeCalculator");
            calculator.GetMethod(method).Invoke(null, new[] { argument });
        }

        private static string WaterType(int sampleId)
        {
            return CoreServices.QueryExecuter.ExecuteScalar(Query.Select(KnownTables.Sample["WaterType"])
                .Where(Condition.Equal(KnownFields.Sample.Id, sampleId)))?.ToString();
        }

        [Fact]
        public void WaterTypeOfTheActiveSetNamesTheIonsAboveTheThresholdAndTheShortFormTheLargest()
        {
            ChemistryProject.ExtendTemplate = t => t.GetTableByName("SYS_Sample").AddNewField("WaterType", DataType.String).Size = 50;
            ChemistryProject project;
            try
            {
                project = new ChemistryProject("WaterType", "GALMETRA.DataManagement.DotSpatialProjection.dll");
            }
            finally
            {
                ChemistryProject.ExtendTemplate = null;
            }
            using (project)
            {
                // The settings page's JSON: the field, the long form, ions of 10 % of the total or more.
                CoreServices.Data.Projects.SetProjectProperty("WaterTypeCalculationSettings",
                    "{\"WaterTypeField\":\"WaterType\",\"UseLongWaterType\":true,\"MajorIonThreshold\":10}");
                IStationGroup set = ChemistryServices.Samples.CreateStaticSampleSet("First two", null);
                ChemistryServices.Samples.AddSamplesToSet(set, project.SampleIds.Take(2).ToList());
                ChemistryServices.Samples.SetActiveSampleSet(set);

                Call("CalculateSampleSet", ChemistryServices.Samples.ActiveSampleSet);

                // S1 in meq/L: Ca 3.992, Mg 1.646, Na 1.087, K 0.077, HCO3 4.097, SO4 1.249, Cl 1.128,
                // total 13.277: Ca 30.1 %, Mg 12.4 %, Na 8.2 %; HCO3 30.9 %, SO4 9.4 %.
                Assert.Equal("Ca-Mg-HCO3", WaterType(project.SampleIds[0]));
                // S2: Na 5.220 of 16.717 (31.2 %), Ca 11.9 %, Mg 4.9 %; Cl 25.3 %, HCO3 19.6 %, SO4 6.2 %.
                Assert.Equal("Na-Ca-Cl-HCO3", WaterType(project.SampleIds[1]));
                Assert.Equal(string.Empty, WaterType(project.SampleIds[2]));

                // The short form: the largest cation and anion, for the picked samples.
                CoreServices.Data.Projects.SetProjectProperty("WaterTypeCalculationSettings",
                    "{\"WaterTypeField\":\"WaterType\",\"UseLongWaterType\":false,\"MajorIonThreshold\":10}");
                Call("CalculateSamples", new List<ISample> { ChemistryServices.Samples.GetSample(project.SampleIds[1]), null });
                Assert.Equal("Na-Cl", WaterType(project.SampleIds[1]));
            }
        }
    }
}
