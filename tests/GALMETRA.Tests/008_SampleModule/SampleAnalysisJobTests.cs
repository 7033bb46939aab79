using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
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
                SampleManagerView view = PickS1(project);
                UltraGrid results = ProductShell.Field<DataManagementGrid>(view, "gridMeasuredResults").UltraGrid;
                UltraGridRow ca = results.Rows.SingleOrDefault(r => Convert.ToInt32(r.Cells[KnownFields.SampleAnalysis.ParameterId.Name].Value) == KnownParameters.Ca.Id);
                Assert.True(ca != null, project.Dialogs.All);
                Assert.Equal(80.0, Convert.ToDouble(ca.Cells[KnownFields.SampleAnalysis.Value.Name].Value));
                // Each result names its parameter's unit, the conductivity's (unit 3100) too.
                UltraGridRow conductivity = results.Rows.Single(r => Convert.ToInt32(r.Cells[KnownFields.SampleAnalysis.ParameterId.Name].Value) == KnownParameters.Conductivity.Id);
                Assert.Equal("µS/cm", conductivity.Cells[KnownFields.Parameter.UnitId.Name].Text);
                ca.Cells[KnownFields.SampleAnalysis.Value.Name].Value = 95.0;
                Assert.True(95.0 == Convert.ToDouble(Save(project, view, KnownParameters.Ca)), project.Dialogs.All);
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

        // S1 has no temperature: New Result enters one and Save stores it (its row was missed, the
        // grid's long id against the parameter's int, and a measured value could not be set).
        [Fact]
        public void ANewResultForAParameterTheSampleLacksIsSaved()
        {
            using (var project = SampleModuleJobTests.Open("NewResult"))
            {
                SampleManagerView view = PickS1(project);
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (!(form is FormNewSampleResult) || ticks != 2) return form is FormNewSampleResult;
                    var parameter = ProductShell.Field<ComboBox>(form, "comboBoxParameter");
                    parameter.SelectedItem = parameter.Items.Cast<IParameter>().Single(p => p.Id == KnownParameters.Temperature.Id);
                    ProductShell.Field<TextBox>(form, "textBoxValue").Text = "12.5";
                    form.BeginInvoke(new Action(() => ProductShell.Field<Button>(form, "buttonOk").PerformClick()));
                    return true;
                };
                ProductShell.Field<ToolStripButton>(view, "buttonAddMeasuredValues").PerformClick();
                Assert.True(12.5.Equals(Save(project, view, KnownParameters.Temperature)), project.Dialogs.All);
            }
        }

        // Typing into S1's empty conductivity row and Save stores the value ("Cannot set value for
        // Measured parameters" before).
        [Fact]
        public void AValueTypedForAParameterTheSampleLacksIsSaved()
        {
            using (var project = SampleModuleJobTests.Open("TypedResult"))
            {
                SampleManagerView view = PickS1(project);
                UltraGrid results = ProductShell.Field<DataManagementGrid>(view, "gridMeasuredResults").UltraGrid;
                results.Rows.Single(r => Convert.ToInt32(r.Cells[KnownFields.SampleAnalysis.ParameterId.Name].Value) == KnownParameters.Conductivity.Id)
                    .Cells[KnownFields.SampleAnalysis.Value.Name].Value = 480.0;
                Assert.True(480.0.Equals(Save(project, view, KnownParameters.Conductivity)), project.Dialogs.All);
            }
        }

        /// <summary>The Sample List with S1 picked.</summary>
        static SampleManagerView PickS1(ChemistryProject project)
        {
            ChemistryProject.MenuItem("Sample List").PerformClick();
            SampleManagerView view = OpenView<SampleManagerView>();
            UltraGrid samples = ProductShell.Field<DataManagementGrid>(view, "samplesGrid").UltraGrid;
            samples.Rows.Single(r => Convert.ToInt32(r.Cells[KnownFields.Sample.Id.Name].Value) == project.SampleIds[0]).Selected = true;
            return view;
        }

        /// <summary>
        /// The measured grid's Save, then S1's stored value of the parameter; what was left unsaved
        /// is dropped, so that the shell's close does not stop at the grid's prompt.
        /// </summary>
        static object Save(ChemistryProject project, SampleManagerView view, IParameter parameter)
        {
            ProductShell.Field<ToolStripButton>(view, "buttonSaveMeasuredValues").PerformClick();
            ((DataTable)ProductShell.Field<DataManagementGrid>(view, "gridMeasuredResults").UltraGrid.DataSource).RejectChanges();
            return CoreServices.QueryExecuter.ExecuteScalar(Query.Select(KnownFields.SampleAnalysis.Value).Where(Condition.And(
                Condition.Equal(KnownFields.SampleAnalysis.SampleId, project.SampleIds[0]), Condition.Equal(KnownFields.SampleAnalysis.ParameterId, parameter.Id))));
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
