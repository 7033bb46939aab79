/*
 * Builds and runs a query in the Query Builder module, opened with its assembly, and checks the
 * samples it returns. A new query is named through an input box, then the station name and sample
 * name fields are added from the template tree. A parameter condition comes from the sample
 * module's extension panel through a condition form. The rows of the results tab are then
 * compared. The dialog handler answers both the input box and the condition form at their second
 * tick.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.QueryBuilder;
using GALMETRA.DataManagement.SampleModule;
using GALMETRA.Tests.Chemistry;
using GALMETRA.Tests.QueryBuilder;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using KnownFields = GALMETRA.DataManagement.Core.Data.KnownFields;

namespace GALMETRA.Tests.SampleModule
{
    public class SamplesQueryExtensionJobTests
    {
        [Fact]
        public void AParameterConditionOfTheQueryBuilderKeepsTheSamplesAboveTheValue()
        {
            using (var project = SampleModuleJobTests.Open("SampleQuery", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                project.Dialogs.Handle = (form, ticks) =>
                {
                    // At every tick but the second, the input box and the condition form are
                    // claimed but left as they are.
                    if (ticks != 2) return form is InputBox || form is ParameterConditionForm;
                    if (form is InputBox input)
                    {
                        input.Value = "Calcium above 50";
                        form.BeginInvoke(new Action(() => ProductShell.Field<Button>(input, "buttonOK").PerformClick()));
                        return true;
                    }
                    if (!(form is ParameterConditionForm)) return false;
                    ProductShell.Field<ParameterPicker>(form, "parameterPicker").SetSelectedParameter("Ca");
                    ProductShell.Field<ComboBox>(form, "comboBoxOperator").SelectedIndex = 2;
                    ProductShell.Field<TextBox>(form, "textBoxValue").Text = "50";
                    // The accept button is clicked through BeginInvoke so it runs after the
                    // handler has returned.
                    form.BeginInvoke(new Action(() => form.AcceptButton.PerformClick()));
                    return true;
                };
                ModuleProject.ToolbarButton("Query Builder").PerformClick();
                var view = (QueryBuilderView)ModuleProject.Tab("QueryBuilder").Controls[0];
                ProductShell.Field<ToolStripItem>(view, "toolStripButtonNew").PerformClick();
                Assert.True(view.Presenter.CurrentQuery != null, project.Dialogs.All);
                var tree = ProductShell.Field<TemplateTreeView>(view, "templateTreeView");
                foreach (Field field in new[] { KnownFields.Station.Name, KnownFields.Sample.Name })
                {
                    tree.SelectField(field);
                    // OnDoubleClick is protected on Control, so it is called through reflection to
                    // add the selected field as a double click would.
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { EventArgs.Empty });
                }
                // The first row is the station name field, added first; its alias makes the result
                // column "Station", while the sample name stays "Name".
                ProductShell.Field<UltraGrid>(view, "ultraGridFields").Rows[0].Cells["Alias"].Value = "Station";

                // The sample module's panel under the tree (the view made none): Add parameter
                // condition, Ca > 50; the samples with Ca above 50 mg/L and their stations.
                SamplesQueryExtension extension = ProductShell.Field<List<QueryBuilderExtension>>(view, "m_extensions").OfType<SamplesQueryExtension>().Single();
                Assert.True(extension.Visible && extension.Enabled);
                ProductShell.Field<Button>(extension, "buttonParameter").PerformClick();
                ProductShell.Field<ToolStripItem>(view, "toolStripButtonExecute").PerformClick();

                // The failure message also carries the view's error label text.
                Assert.True(ModuleProject.Tab("QueryResults") != null, project.Dialogs.All + "\n" + ProductShell.Field<Label>(view, "labelError").Text);
                DataTable results = ((QueryResultsView)ModuleProject.Tab("QueryResults").Controls[0]).CurrentDataQuery;
                // The names are sorted as strings, so "MW-3 S9" comes after "MW-3 S12".
                Assert.Equal(new[] { "MW-1 S1", "MW-1 S3", "MW-2 S5", "MW-2 S6", "MW-2 S8", "MW-3 S10", "MW-3 S12", "MW-3 S9" },
                    results.Rows.Cast<DataRow>().Select(r => r["Station"] + " " + r["Name"]).OrderBy(n => n));
            }
        }
    }
}
