using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using Xunit;

namespace GALMETRA.Tests.Chemistry
{
    public class ChemistryServiceTests
    {
        [Fact]
        public void SampleCalculationsGiveTheIonBalanceComputedByHand()
        {
            using (var project = new ChemistryProject("IonBalance"))
            {
                ISample s1 = ChemistryServices.Samples.GetSample(project.SampleIds[0]);

                List<string> warnings;
                DataTable calculations = ChemistryServices.Samples.GetSampleCalculations(s1, null, out warnings);

                // S1 in meq/L (mg/L / formula weight x charge): cations Ca 80/40.078x2 + Mg
                // 20/24.305x2 + Na 25/22.990 + K 3/39.098 = 6.8021; anions Cl 40/35.453 + SO4
                // 60/96x2 + HCO3 250/61.017 = 6.4755; (C - A)/(C + A) = 2.460 %.
                DataRow balance = calculations.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["Id"]) == (int)FunctionId.Electroneutrality);
                Assert.Equal(2.460, Convert.ToDouble(balance["Value"]), 3);
                DataRow cations = calculations.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["Id"]) == (int)FunctionId.SumOfCations);
                Assert.Equal(6.802, Convert.ToDouble(cations["Value"]), 3);
            }
        }

        [Fact]
        public void SampleSetsStaticInAFolderAndDynamicFromTheEditorHoldTheirSamples()
        {
            using (var project = new ChemistryProject("SampleSets"))
            {
                // A static set in a folder, picked again from the sample set picker's tree.
                IFolder folder = BaseServices.Folders.CreateNewFolder("Wells", (int)ModuleId.Sample);
                IStationGroup station1 = ChemistryServices.Samples.CreateStaticSampleSet("Station 1", folder.Id);
                ChemistryServices.Samples.AddSamplesToSet(station1, project.SampleIds.Take(4).ToList());
                Assert.Equal(new[] { "S1", "S2", "S3", "S4" }, ChemistryServices.Samples.GetSetSamples(station1).Select(s => s.Name));
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (form is SampleSetPickerForm && ticks == 2)
                    {
                        TreeView tree = form.Controls.OfType<SampleSetPicker>().Single().Controls.OfType<TreeView>().Single();
                        TreeNode wells = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Wells");
                        tree.SelectedNode = wells.Nodes.Cast<TreeNode>().Single(n => n.Text == "Station 1");
                        form.AcceptButton.PerformClick();
                    }
                    return form is SampleSetPickerForm;
                };
                Assert.Equal(station1.Id, ChemistryServices.Samples.BrowseForSampleSet().Id);

                // A dynamic set: the editor's condition "Ca > 70" saved under a new name; the taken
                // name is refused first.
                ChemistryServices.Samples.OpenSampleSetEditor(null);
                var editor = ChemistryProject.Field<SampleSetEditor>(ChemistryServices.Samples, "m_sampleSetEditor");
                var names = new Queue<string>(new[] { "Station 1", "Calcium above 70" });
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (form is InputBox input)
                    {
                        if (ticks % 2 == 0 && names.Count > 0)
                        {
                            input.Value = names.Dequeue();
                            ChemistryProject.Field<Button>(input, "buttonOK").PerformClick();
                        }
                        return true;
                    }
                    if (ticks != 2) return form is ParameterConditionForm;
                    if (form is ParameterConditionForm)
                    {
                        ChemistryProject.Field<ParameterPicker>(form, "parameterPicker").SetSelectedParameter("Ca");
                        ChemistryProject.Field<ComboBox>(form, "comboBoxOperator").SelectedIndex = 2;
                        ChemistryProject.Field<TextBox>(form, "textBoxValue").Text = "70";
                        form.AcceptButton.PerformClick();
                        return true;
                    }
                    return false;
                };
                ChemistryProject.Field<ToolStripButton>(editor, "buttonAddCondition").PerformClick();
                ChemistryProject.Field<ToolStripButton>(editor, "buttonSave").PerformClick();

                IStationGroup calcium = ChemistryServices.Samples.GetSampleSets().Single(s => s.Name == "Calcium above 70");
                Assert.True(calcium.IsDynamic);
                Assert.Equal(new[] { "S1", "S3", "S6", "S10" }, ChemistryServices.Samples.GetSetSamples(calcium).Select(s => s.Name).OrderBy(n => int.Parse(n.Substring(1))));
                Assert.Contains("InputBox", project.Dialogs.All);
            }
        }
    }
}
