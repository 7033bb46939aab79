/*
 * Opens the project settings dialog on a named page with ShowSettings and checks the parameters,
 * modeling and functions pages from inside the dialog handler. The pages are found as items of the
 * dialog's listBoxPages list box. Because the asserts only run once ShowSettings has returned, the
 * handler stores what it reads in captured locals and then closes the form or clicks OK. The last
 * test steps through the pages at fixed ticks: select functions, toggle a function, switch to
 * parameters, pick a parameter through a cell, and accept.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.SampleModule.Views;
using GALMETRA.Tests.Chemistry;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using KnownFields = GALMETRA.DataManagement.Core.Data.KnownFields;

namespace GALMETRA.Tests.SampleModule
{
    public class SampleSettingsPagesTests
    {
        [Fact]
        public void TheParametersPageOfTheProjectSettingsFillsItsTabsWithTheGridsAndNamesItsButtons()
        {
            using (var project = SampleModuleJobTests.Open("ParametersPage"))
            {
                // Filled by the handler at the third tick and compared after ShowSettings returns.
                System.Drawing.Rectangle page = System.Drawing.Rectangle.Empty, grid = System.Drawing.Rectangle.Empty;
                string buttons = null;
                project.Dialogs.Handle = (form, ticks) =>
                {
                    // The settings form is matched by its type name; any other form is left
                    // unhandled.
                    if (form.GetType().Name != "ProjectSettings") return false;
                    // Single throws unless the list holds exactly one parameters page.
                    var control = ProductShell.Field<ListBox>(form, "listBoxPages").Items.OfType<ParameterSettingsControl>().Single();
                    if (ticks == 3)
                    {
                        page = ProductShell.Field<TabPage>(control, "tabPageRequired").DisplayRectangle;
                        grid = ProductShell.Field<UltraGrid>(control, "gridParameters").Bounds;
                        // The texts of the first two tool strip items are joined with " | " so one
                        // assert checks both buttons.
                        buttons = ProductShell.Field<ToolStrip>(control, "toolStrip").Items[0].Text + " | " + ProductShell.Field<ToolStrip>(control, "toolStrip").Items[1].Text;
                        form.Close();
                    }
                    return true;
                };
                CoreServices.Project.ShowSettings("ParameterSettings");

                // Equal rectangles mean the grid exactly fills the client area of the required tab
                // page.
                Assert.Equal(page, grid);
                Assert.Equal("Map the parameters automatically | Create the missing required parameters", buttons);
            }
        }

        // The modeling page shows the database's description box and the captions between its
        // tool strip and the master species grid, none of them under the grid.
        [Fact]
        public void TheModelingPageShowsTheDescriptionAboveTheMasterSpecies()
        {
            using (var project = SampleModuleJobTests.Open("ModelingPage"))
            {
                string seen = null;
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (form.GetType().Name != "ProjectSettings") return false;
                    if (ticks == 3)
                    {
                        var page = ProductShell.Field<ListBox>(form, "listBoxPages").Items.OfType<ModelingSettings>().Single();
                        Control grid = ProductShell.Field<Control>(page, "ultraGridSpecies");
                        // Each control gives its text, plus " under the grid" when its bounds meet
                        // the grid's; the empty description box yields an empty entry, as in
                        // "Description:, , Master species:".
                        seen = string.Join(", ", new[] { "label2", "textBoxComment", "label4" }.Select(n => ProductShell.Field<Control>(page, n))
                            .Select(c => c.Text + (c.Bounds.IntersectsWith(grid.Bounds) ? " under the grid" : "")));
                        form.Close();
                    }
                    return true;
                };
                CoreServices.Project.ShowSettings("ModelingSettings");

                Assert.Equal("Description:, , Master species:", seen);
            }
        }

        [Fact]
        public void TheFunctionAndParameterPagesOfTheProjectSettingsStoreTheirValues()
        {
            using (var project = SampleModuleJobTests.Open("SettingsPages"))
            {
                // A nitrate parameter that no key names yet.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                    new[] { KnownFields.Parameter.ShortName, KnownFields.Parameter.Name, KnownFields.Parameter.UnitId, KnownFields.Parameter.Type }, "NO3", "Nitrate", 601, 0));
                // Captured before the dialog opens so its Active flag can be compared with the
                // stored value afterwards.
                IFunction first = Functions.Instance.LoadFunctions().First();
                project.Dialogs.Handle = (form, ticks) =>
                {
                    // The picker opens when the nitrate cell is clicked; at its second tick NO3 is
                    // selected and accepted.
                    if (form is ParameterPickerForm picker)
                    {
                        if (ticks == 2)
                        {
                            ProductShell.Field<ParameterPicker>(picker, "parameterPicker").SetSelectedParameter("NO3");
                            ProductShell.Field<Button>(picker, "buttonOk").PerformClick();
                        }
                        return true;
                    }
                    if (form.GetType().Name != "ProjectSettings") return false;
                    ListBox pages = ProductShell.Field<ListBox>(form, "listBoxPages");
                    // The steps run at ticks 2, 4, 6 and 10, leaving ticks in between for each
                    // page switch and click to take effect.
                    if (ticks == 2)
                    {
                        pages.SelectedItem = pages.Items.OfType<FunctionSettingsControl>().Single();
                    }
                    if (ticks == 4)
                    {
                        // The first function switched off on its details.
                        var functions = pages.Items.OfType<FunctionSettingsControl>().Single();
                        // Setting the opposite of the captured flag makes the stored value change
                        // whichever state the function started in.
                        ProductShell.Field<CheckBox>(functions, "checkBoxEnabled").Checked = !first.Active;
                        pages.SelectedItem = pages.Items.OfType<ParameterSettingsControl>().Single();
                    }
                    if (ticks == 6)
                    {
                        // The optional nitrate row's parameter cell clicked: NO3 picked.
                        UltraGrid optional = ProductShell.Field<UltraGrid>(pages.SelectedItem, "gridOptional");
                        // The row is found by its third cell holding the NO3 key name, and its
                        // second cell is the one clicked.
                        UltraGridRow nitrate = optional.Rows.Single(r => r.Cells[2].Value.ToString() == ParameterNames.NO3);
                        form.BeginInvoke(new Action(() => MigrationWizardTests.ClickCell(optional, nitrate.Cells[1])));
                    }
                    if (ticks == 10)
                    {
                        // OK is posted rather than called so the handler returns first; accepting
                        // stores both pages and closes the dialog.
                        form.BeginInvoke(new Action(() => ProductShell.Field<Button>(form, "buttonOK").PerformClick()));
                    }
                    return true;
                };
                CoreServices.Project.ShowSettings("FunctionSettings");

                Assert.True(Functions.Instance.LoadFunctions().First().Active != first.Active, project.Dialogs.All);
                // The mapping should have written ParameterNames.NO3 as the key of the parameter
                // inserted above.
                object key = CoreServices.QueryExecuter.ExecuteScalar(Query.Select(KnownFields.Parameter.Key).Where(Condition.Equal(KnownFields.Parameter.ShortName, "NO3")));
                Assert.True(ParameterNames.NO3 == Convert.ToString(key), project.Dialogs.All);
            }
        }
    }
}
