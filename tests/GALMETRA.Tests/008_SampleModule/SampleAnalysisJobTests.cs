using System;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.SampleModule;
using GALMETRA.Tests.Chemistry;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using KnownFields = GALMETRA.DataManagement.Core.Data.KnownFields;
using static GALMETRA.Tests.QcReportModule.QcReportJobTests;

namespace GALMETRA.Tests.SampleModule
{
    public class SampleAnalysisJobTests
    {
        [Fact]
        public void AResultEditedInTheSampleListIsSavedAndShownInTheAnalysisViewer()
        {
            using (var project = SampleModuleJobTests.Open("Analyses"))
            {
                // Picking S1 in the sample list shows its measured results; Ca 80 becomes 95 and is saved
                // (the SQLite update named the Qualifier column "QualiQualifierier").
                ChemistryProject.MenuItem("Sample List").PerformClick();
                SampleManagerView view = OpenView<SampleManagerView>();
                UltraGrid samples = ProductShell.Field<DataManagementGrid>(view, "samplesGrid").UltraGrid;
                samples.Rows.Single(r => Convert.ToInt32(r.Cells[KnownFields.Sample.Id.Name].Value) == project.SampleIds[0]).Selected = true;
                UltraGrid results = ProductShell.Field<DataManagementGrid>(view, "gridMeasuredResults").UltraGrid;
                UltraGridRow ca = results.Rows.SingleOrDefault(r => Convert.ToInt32(r.Cells[KnownFields.SampleAnalysis.ParameterId.Name].Value) == KnownParameters.Ca.Id);
                Assert.True(ca != null, project.Dialogs.All);
                Assert.Equal(80.0, Convert.ToDouble(ca.Cells[KnownFields.SampleAnalysis.Value.Name].Value));
                // Each result names its parameter's unit, the conductivity's (unit 3100) too.
                UltraGridRow conductivity = results.Rows.Single(r => Convert.ToInt32(r.Cells[KnownFields.SampleAnalysis.ParameterId.Name].Value) == KnownParameters.Conductivity.Id);
                Assert.Equal("µS/cm", conductivity.Cells[KnownFields.Parameter.UnitId.Name].Text);
                ca.Cells[KnownFields.SampleAnalysis.Value.Name].Value = 95.0;
                ProductShell.Field<System.Windows.Forms.ToolStripButton>(view, "buttonSaveMeasuredValues").PerformClick();
                object stored = CoreServices.QueryExecuter.ExecuteScalar(Query.Select(KnownFields.SampleAnalysis.Value).Where(Condition.And(
                    Condition.Equal(KnownFields.SampleAnalysis.SampleId, project.SampleIds[0]), Condition.Equal(KnownFields.SampleAnalysis.ParameterId, KnownParameters.Ca.Id))));
                Assert.True(95.0 == Convert.ToDouble(stored), project.Dialogs.All);
                // The list's layout, saved as its data changed, was read back whole.
                Assert.DoesNotContain("grid defaults", project.Dialogs.All);

                // Samples > Analysis Viewer shows the analyses of the active station (MW-1: S1 to S4), S1 Ca now 95.
                ChemistryProject.MenuItem("Analysis Viewer").PerformClick();
                SampleDataView viewer = OpenView<SampleDataView>();
                DataTable shown = ProductShell.Field<PageableGrid>(viewer, "pageableGrid").DataTable;
                Assert.True(shown != null, project.Dialogs.All);
                Assert.Equal(4 * ChemistryProject.Keys.Length, shown.Rows.Count);
                Assert.Contains(shown.Rows.Cast<DataRow>(), r => r.ItemArray.Contains("S1") && r.ItemArray.Contains("Ca") && r.ItemArray.Contains(95.0));
            }
        }

        [Fact]
        public void AProjectOpenedWithoutTheMajorIonsHasAnEnabledSampleList()
        {
            // The project is opened before its parameters are made (a new project has none).
            using (var project = new ChemistryProject("NoIons", "GALMETRA.DataManagement.DotSpatialProjection.dll", "GALMETRA.DataManagement.SampleModule.dll"))
            {
                SampleManagerView view = OpenView<SampleManagerView>();
                Assert.True(ProductShell.Field<System.Windows.Forms.ToolStrip>(view, "toolStripSample").Enabled, project.Dialogs.All);
                Assert.DoesNotContain("Object reference", project.Dialogs.All);
            }
        }
    }
}
