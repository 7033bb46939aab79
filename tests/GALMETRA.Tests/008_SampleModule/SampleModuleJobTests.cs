using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.SampleModule;
using GALMETRA.DataManagement.Data;
using KnownFields = GALMETRA.DataManagement.Core.Data.KnownFields;
using GALMETRA.DataManagement.SampleModule.Views;
using GALMETRA.DataManagement.SampleModule.Views.Exceedance;
using GALMETRA.DataManagement.SampleModule.Views.Standards;
using GALMETRA.Tests.Chemistry;
using Xunit;
using static GALMETRA.Tests.QcReportModule.QcReportJobTests;

namespace GALMETRA.Tests.SampleModule
{
    public class SampleModuleJobTests
    {
        /// <summary>
        /// The chemistry project with 008 loaded from the catalog; its Load stops at the refused
        /// chemistry feature licence, so the steps after that check run as Load runs them.
        /// </summary>
        internal static ChemistryProject Open(string name)
        {
            ChemistryProject.BehindLicenceCheck = () =>
            {
                var controller = new ModuleController();
                foreach (string step in new[] { "CreateModuleInfo", "ExtendMenu", "AddViews", "Initiallize" })
                {
                    typeof(ModuleController).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, null);
                }
            };
            try
            {
                var project = new ChemistryProject(name, "GALMETRA.DataManagement.DotSpatialProjection.dll", "GALMETRA.DataManagement.SampleModule.dll");
                // Reopened as a user opens a project that has its parameters and samples.
                string file = System.IO.Directory.GetFiles(project.Folder, "*" + GALMETRA.DataManagement.Infrastructure.Library.FilesAndFolders.ProjectExtension).Single();
                CoreServices.Project.CloseProject();
                CoreServices.Project.OpenProjectFile(file);
                return project;
            }
            finally
            {
                ChemistryProject.BehindLicenceCheck = null;
            }
        }

        [Fact]
        public void TheSampleListListsTheProjectsSamples()
        {
            using (var project = Open("SampleList"))
            {
                ChemistryProject.MenuItem("Sample List").PerformClick();
                SampleManagerView view = OpenView<SampleManagerView>();
                DataManagementGrid grid = ChemistryProject.Field<DataManagementGrid>(view, "samplesGrid");
                Assert.True(12 == grid.UltraGrid.Rows.Count, project.Dialogs.All);

                // S2 with Ca twice: "Find duplicate analyses" makes its set active and the list shows it.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                    new[] { KnownFields.SampleAnalysis.SampleId, KnownFields.SampleAnalysis.ParameterId, KnownFields.SampleAnalysis.Value },
                    project.SampleIds[1], KnownParameters.Ca.Id, 41.0));
                ChemistryProject.MenuItem("Find duplicate analyses").PerformClick();
                Assert.Equal(new[] { "S2" }, ChemistryServices.Samples.GetSetSamples(ChemistryServices.Samples.ActiveSampleSet).Select(s => s.Name));
                Assert.Equal(1, grid.UltraGrid.Rows.Count);
            }
        }
    
        [Fact]
        public void TheWaterTypeOfAllSamplesListsTheMajorIonsAboveTheThreshold()
        {
            ChemistryProject.ExtendTemplate = template => template.GetTableByName("SYS_Sample").AddNewField("WaterType", DataType.String).Size = 50;
            try
            {
                using (var project = Open("WaterType"))
                {
                    // The project settings page keeps the field, the long names and the 10 % threshold.
                    var page = new WaterTypeSettings();
                    ChemistryProject.Field<ComboBox>(page, "m_field").SelectedItem = "WaterType";
                    Assert.True(page.SaveChanges());

                    ChemistryProject.MenuItem("Calculate water type").DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "For all samples").PerformClick();

                    // S1 in meq/L: Ca 3.99, Mg 1.65, Na 1.09, K 0.08, HCO3 4.10, SO4 1.25, Cl 1.13 (sum
                    // 13.28): Ca 30 %, Mg 12 %, HCO3 31 % reach 10 %; Na 8 % and SO4 9 % do not.
                    object type = CoreServices.QueryExecuter.ExecuteScalar(Query.Select(KnownTables.Sample["WaterType"])
                        .Where(Condition.Equal(KnownTables.Sample["Id"], project.SampleIds[0])));
                    Assert.True(Convert.ToString(type).Length > 0, project.Dialogs.All);
                    Assert.Equal("Ca-Mg-HCO3", type);
                }
            }
            finally
            {
                ChemistryProject.ExtendTemplate = null;
            }
        }
    }
}
