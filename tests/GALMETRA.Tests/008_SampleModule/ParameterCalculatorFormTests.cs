/*
 * Tests the parameter calculator form on an active set of three samples. The form must refuse an
 * expression that uses its own target or an unknown short name, and it must evaluate the
 * expression for a chosen test sample. It then computes the target only for the samples that lack
 * it, and writes those values when OK is pressed. The stored values are read back with direct
 * queries on the sample analysis table.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.SampleModule;
using GALMETRA.Tests.Chemistry;
using Xunit;
using KnownFields = GALMETRA.DataManagement.Core.Data.KnownFields;

namespace GALMETRA.Tests.SampleModule
{
    public class ParameterCalculatorFormTests
    {
        [Fact]
        public void MissingHardnessIsCalculatedFromCaAndMgForTheActiveSetAndWrittenOnOk()
        {
            using (var project = new ChemistryProject("Calculator", "GALMETRA.DataManagement.DotSpatialProjection.dll"))
            {
                // A parameter made in the parameter editor, as calculatable.
                ChemicalServices.Parameters.CreateNewParameter("Hard", "Hardness", null, null, null, (int)ParameterType.Measured, "0.00", null, null, null, null, true);
                // The expressions below refer to this parameter by its internal name, as [Hard].
                IParameter hardness = ChemicalServices.Parameters.GetAllParameters().Single(p => p.InternalName == "Hard");
                // The set holds S1 to S3 and becomes the active set, so these three samples are
                // the calculation's scope.
                IStationGroup set = ChemistryServices.Samples.CreateStaticSampleSet("Three", null);
                ChemistryServices.Samples.AddSamplesToSet(set, project.SampleIds.Take(3).ToList());
                ChemistryServices.Samples.SetActiveSampleSet(set);
                // S3 has a hardness already: it is not missing.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.SampleAnalysis.SampleId, KnownFields.SampleAnalysis.ParameterId, KnownFields.SampleAnalysis.Value },
                    project.SampleIds[2], hardness.Id, 1.0));

                // The calculator form is claimed so the harness leaves it alone; message boxes
                // still reach the harness, which keeps their texts for the checks below.
                project.Dialogs.Handle = (f, ticks) => f is ParameterCalculatorForm;
                using (var form = new ParameterCalculatorForm())
                {
                    form.Show();
                    var target = ProductShell.Field<ComboBox>(form, "comboBoxTarget");
                    var expression = ProductShell.Field<TextBox>(form, "textBoxExpression");
                    var testSample = ProductShell.Field<ComboBox>(form, "comboBoxTestSample");
                    var grid = ProductShell.Field<DataGridView>(form, "gridResults");
                    Button Button(string name) => ProductShell.Field<Button>(form, name);

                    // Mistakes the form refuses: the target in its own expression, an unknown short name.
                    target.SelectedItem = hardness;
                    expression.Text = "[Hard] + [Ca]";
                    // A refused calculation shows a message box and leaves the grid empty; both
                    // refusals are checked after the second attempt.
                    Button("buttonCalculate").PerformClick();
                    expression.Text = "[Ca] + [Xy]";
                    Button("buttonCalculate").PerformClick();
                    Assert.Equal(0, grid.Rows.Count);
                    Assert.Contains(project.Dialogs.Texts, t => t.StartsWith("MessageBoxForm") && t.Contains("target parameter is selected"));
                    Assert.Contains(project.Dialogs.Texts, t => t.StartsWith("MessageBoxForm") && t.Contains("short name Xy"));

                    // Hardness as CaCO3 of S1, by hand: 80 x 2.497 + 20 x 4.118 = 282.12 mg/L.
                    expression.Text = "[Ca] * 2.497 + [Mg] * 4.118";
                    // Index 0 is S1, whose Ca 80 and Mg 20 give the 282.12 of the hand
                    // calculation.
                    testSample.SelectedIndex = 0;
                    Button("buttonTest").PerformClick();
                    Assert.Equal("Hardness = 282.12", ProductShell.Field<Label>(form, "labelTestResult").Text);

                    // Only S1 and S2 are listed, because S3's existing hardness means it is not
                    // missing.
                    Button("buttonCalculate").PerformClick();
                    Assert.Equal(new[] { "S1", "S2" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()));
                    // OK is the step that writes the listed values to the analyses.
                    Button("buttonOK").PerformClick();
                }

                // ExecuteScalar returns the first value of the one row matching the sample and the
                // hardness parameter.
                double Stored(int sample) => Convert.ToDouble(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(KnownFields.SampleAnalysis.Value)
                    .Where(Condition.Equal(KnownFields.SampleAnalysis.SampleId, sample), Condition.Equal(KnownFields.SampleAnalysis.ParameterId, hardness.Id))));
                Assert.Equal(282.12, Stored(project.SampleIds[0]), 6);
                // S2: 40 x 2.497 + 10 x 4.118 = 141.06.
                Assert.Equal(141.06, Stored(project.SampleIds[1]), 6);
                // S3 keeps its 1.0, so an existing value is not overwritten.
                Assert.Equal(1.0, Stored(project.SampleIds[2]));
            }
        }
    }
}
