/*
 * Drives the Parameters editor, the Parameter Groups tab and the Program Settings page through
 * their real forms inside a ChemistryProject, then checks the project's parameters, groups and
 * settings. Each test sets project.Dialogs.Handle to a handler that is given each shown form and a
 * tick count. The handler acts on the form at chosen ticks and returns true for the forms it
 * answers. The asserts after the menu click read values the handler set, so they rely on it having
 * run by then. Clicks are posted with BeginInvoke, so a dialog opened by a click does not stall
 * the handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common.Controls;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry.MasterChemicalsList;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ParametersEditor;
using GALMETRA.DataManagement.ParametersEditor.Views.ListEditor;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ParametersEditor.Views;
using GALMETRA.Tests.Chemistry;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ParametersEditor.Views.ParameterSettings;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.SampleModule;
using KnownParameters = GALMETRA.DataManagement.Chemistry.Data.KnownParameters;
using Xunit;

namespace GALMETRA.Tests.ParametersEditor
{
    public class ParameterEditorTests
    {
        /// <summary>
        /// Module file passed to every ChemistryProject here; the Reload test adds further module
        /// files after it.
        /// </summary>
        private const string Catalog = "GALMETRA.DataManagement.ParametersEditor.dll";

        /// <summary>Runs the click after the answerer's tick, from the message loop (a modal it opens must not block the tick).</summary>
        private static void Click(Control owner, ToolStripItem item) => owner.BeginInvoke(new MethodInvoker(item.PerformClick));

        /// <summary>
        /// Same posting as the tool-strip overload, for plain buttons such as Close and Select.
        /// </summary>
        private static void Click(Control owner, Button button) => owner.BeginInvoke(new MethodInvoker(button.PerformClick));

        /// <summary>
        /// Answers the editor and the chemicals list: Add takes the chemical of the short name
        /// from the master list, then the editor is closed.
        /// </summary>
        private static Func<Form, int, bool> AddFromMasterList(string shortName) => (form, ticks) =>
        {
            // Add is posted at tick 2 and Close at tick 6; the ticks between leave room for the
            // chemicals list opened by Add to be answered first.
            if (form is ParameterEditorView editor)
            {
                if (ticks == 2) Click(editor, ProductShell.Field<ToolStripButton>(editor, "buttonAddParameter"));
                if (ticks == 6) Click(editor, ProductShell.Field<Button>(editor, "buttonClose"));
                return true;
            }
            if (form is ChemicalsListForm list)
            {
                UltraGrid grid = ProductShell.Field<DataManagementGrid>(list, "dataManagementGrid").UltraGrid;
                // shortName.Equals(cell value) is false for a null or non-string cell, so such
                // rows are passed over instead of throwing.
                UltraGridRow chemical = grid.Rows.Cast<UltraGridRow>().FirstOrDefault(r => shortName.Equals(r.Cells["ShortName"].Value));
                // The handler can be called again on later ticks while the list is still open; the
                // Disposing and DialogResult checks stop Select from being posted twice once the
                // list has its answer. Returning true while the row is not yet found keeps the
                // list claimed.
                if (chemical != null && !list.Disposing && list.DialogResult == DialogResult.None)
                {
                    grid.ActiveRow = chemical;
                    chemical.Selected = true;
                    Click(list, ProductShell.Field<Button>(list, "buttonSelect"));
                }
                return true;
            }
            // Any other form is left unclaimed.
            return false;
        };

        // The editor's additional properties grid lies below its tool strip, not behind it.
        [Fact]
        public void TheAdditionalPropertiesGridLiesBelowItsToolStrip()
        {
            using (var project = new ChemistryProject("PropertiesGrid", Catalog))
            {
                // seen stays null unless tick 2 was reached, so the assert fails both when the
                // editor never ticks that far and when Misplaced returns anything else.
                string seen = null;
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (!(form is ParameterEditorView editor)) return false;
                    if (ticks == 2)
                    {
                        seen = ProductShell.Misplaced(ProductShell.Field<GroupBox>(editor, "groupBoxAdditionalProperties"));
                        Click(editor, ProductShell.Field<Button>(editor, "buttonClose"));
                    }
                    return true;
                };

                ChemistryProject.MenuItem("Parameters").PerformClick();

                Assert.Equal("", seen);
            }
        }

        [Fact]
        public void ParametersMenuAddsAChemicalPickedFromTheMasterChemicalsList()
        {
            using (var project = new ChemistryProject("MasterList", Catalog))
            {
                project.Dialogs.Handle = AddFromMasterList("Benzene");

                ChemistryProject.MenuItem("Parameters").PerformClick();

                Assert.Contains("CustomMessageBox 'Attention': Changes made in the Parameters editor reload the project when the editor closes.", project.Dialogs.Texts);
                // Benzene was picked from the master list, so its CAS number, formula and unit
                // must have been copied into the project's parameter.
                IParameter added = ChemicalServices.Parameters.GetParameter("Benzene");
                Assert.Equal("71-43-2", added.CASRegistryNumber);
                Assert.Equal("C6H6", added.Formula);
                Assert.Equal("µg/L", added.Unit.ShortName);
            }
        }

        /// <summary>
        /// Fe added while the water-quality standards view is open, its grid scrolled to its last
        /// column: the reload empties the view as the project closes, and the project opens again
        /// in the shell.
        /// </summary>
        [Fact]
        public void TheReloadAfterAnAddOpensTheProjectAgainInTheShell()
        {
            using (var project = new ChemistryProject("Reload", Catalog, "GALMETRA.DataManagement.SampleModule.dll", "GALMETRA.DataManagement.DotSpatialProjection.dll"))
            {
                // A standard with one Na limit, with both limits at 200.0, gives the view's
                // parameter grid the row that Rows[0] reads below.
                var standard = ChemistryServices.Samples.AddWaterQualityStandard("Drinking water");
                DataTable limits = ChemistryServices.Samples.GetStandardParameters(standard);
                DataRow limit = limits.NewRow();
                limit["Standard_Id"] = standard.Id;
                limit["Parameter_Id"] = KnownParameters.Na.Id;
                limit["StandardUpperLimit"] = limit["EffectiveUpperLimit"] = 200.0;
                limits.Rows.Add(limit);
                ChemistryServices.Samples.UpdateWaterQualityStandard(standard, limits);
                ChemistryProject.MenuItem("Water Quality Standards").PerformClick();
                var view = QcReportModule.QcReportJobTests.OpenView<WaterQualityStandardsView>();
                UltraGrid grid = ProductShell.Field<DataManagementGrid>(view, "dataManagementGridParameters").UltraGrid;
                // The user clicks the grid's last column (the grid scrolls to it) and leaves the cell.
                grid.ActiveCell = grid.Rows[0].Cells[grid.DisplayLayout.Bands[0].Columns.Cast<UltraGridColumn>().Last(c => !c.Hidden).Key];
                grid.ActiveCell = null;
                // Fe is added while the standards view stays open, so the reload on closing the
                // editor happens with that view still showing.
                project.Dialogs.Handle = AddFromMasterList("Fe");

                ChemistryProject.MenuItem("Parameters").PerformClick();

                // Dialogs.All is the failure message, listing what was shown if the project did
                // not open again.
                Assert.True(CoreServices.Project.ProjectIsOpened, project.Dialogs.All);
                Assert.False(ShellForm.Instance.IsDisposed);
            }
        }

        [Fact]
        public void ParameterEditorCreatesEditsAndDeletesAParameterAndRefusesATakenShortName()
        {
            using (var project = new ChemistryProject("EditParameters", Catalog))
            {
                // Both stay null if their ticks are never reached, which fails the first two
                // asserts.
                string refusal = null, savedDescription = null;
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (form is ParameterEditorView editor)
                    {
                        // Editor timeline: tick 2 opens NewParameterForm, tick 8 edits and saves
                        // the description of the new Sr, tick 10 reads it back through the service
                        // and deletes Sr, and tick 14 closes. The gaps leave room for the child
                        // forms to be answered.
                        if (ticks == 2) Click(editor, ProductShell.Field<ToolStripButton>(editor, "buttonCreateParameter"));
                        if (ticks == 8)
                        {
                            ProductShell.Field<TextBox>(editor, "textBoxDescription").Text = "Strontium (dissolved)";
                            Click(editor, ProductShell.Field<ToolStripButton>(editor, "buttonSave"));
                        }
                        if (ticks == 10)
                        {
                            savedDescription = ChemicalServices.Parameters.GetParameter("Sr").Description;
                            Click(editor, ProductShell.Field<ToolStripButton>(editor, "buttonDelete"));
                        }
                        if (ticks == 14) Click(editor, ProductShell.Field<Button>(editor, "buttonClose"));
                        return true;
                    }
                    if (form is NewParameterForm create)
                    {
                        // Tick 2 offers Ca, a short name already in the project, so accepting is
                        // refused. Tick 3 reads that refusal, then fills a free name and the other
                        // fields, runs Calculate and accepts again.
                        var shortName = ProductShell.Field<ValidatingTextBox>(create, "textBoxShortName");
                        if (ticks == 2)
                        {
                            shortName.Value = "Ca";
                            create.AcceptButton.PerformClick();
                        }
                        if (ticks == 3)
                        {
                            refusal = shortName.ErrorMessage;
                            shortName.Value = "Sr";
                            ProductShell.Field<ValidatingTextBox>(create, "textBoxDisplayName").Value = "Strontium";
                            ProductShell.Field<ValidatingTextBox>(create, "textBoxFormula").Value = "Sr";
                            ProductShell.Field<ValidatingTextBox>(create, "textBoxCAS").Value = "7440-24-6";
                            ProductShell.Field<Button>(create, "buttonCalculate").PerformClick();
                            create.AcceptButton.PerformClick();
                        }
                        return true;
                    }
                    // The message box is matched by its type name and its text, so only the delete
                    // confirmation is answered, with Yes; any other message box is left unclaimed.
                    if (form.GetType().Name == "MessageBoxForm" && DialogAnswerer.TextOf(form) == "Delete this parameter?")
                    {
                        form.DialogResult = DialogResult.Yes;
                        form.Close();
                        return true;
                    }
                    return false;
                };

                ChemistryProject.MenuItem("Parameters").PerformClick();

                Assert.Equal("A parameter with this short name already exists.", refusal);
                Assert.Equal("Strontium (dissolved)", savedDescription);
                // Sr is gone after the delete at tick 10, which shows the confirmation was
                // answered Yes.
                Assert.Null(ChemicalServices.Parameters.GetParameter("Sr"));
            }
        }

        [Fact]
        public void ParameterGroupsTabMakesAGroupFromPickedParametersAndGroupsFromASampleField()
        {
            using (var project = new ChemistryProject("ParameterGroups", Catalog))
            {
                // The analyses of Ca and Mg come from lab A, those of Cl from lab B.
                foreach (var (key, lab) in new[] { ("KEY_Ca", "Lab A"), ("KEY_Mg", "Lab A"), ("KEY_Cl", "Lab B") })
                {
                    int id = GALMETRA.DataManagement.Chemistry.Data.KnownParameters.GetParameter(key).Id;
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(KnownFields.SampleAnalysis.QCFlag, lab)
                        .Where(Condition.Equal(KnownFields.SampleAnalysis.ParameterId, id)));
                }
                project.Dialogs.Handle = (form, ticks) =>
                {
                    // The field is chosen at tick 2 through a posted call, and OK is posted at
                    // tick 4; from tick 8 on, the form is no longer claimed.
                    if (form is FormSampleFieldGroups fieldGroups)
                    {
                        ListBox fields = ProductShell.Field<ListBox>(fieldGroups, "listBoxFields");
                        if (ticks == 2) fieldGroups.BeginInvoke(new MethodInvoker(() => fields.SelectedItem = KnownFields.SampleAnalysis.QCFlag.Alias));
                        if (ticks == 4) Click(fieldGroups, ProductShell.Field<Button>(fieldGroups, "buttonOk"));
                        return ticks < 8;
                    }
                    // Other forms are acted on only at tick 2: an InputBox gets the group name,
                    // and anything else is left unclaimed. On other ticks an InputBox stays
                    // claimed without any action.
                    if (ticks != 2) return form is InputBox;
                    if (form is InputBox input)
                    {
                        input.Value = "Major cations";
                        ProductShell.Field<Button>(input, "buttonOK").PerformClick();
                        return true;
                    }
                    return false;
                };

                ChemistryProject.MenuItem("Parameter Groups").PerformClick();
                // Parameter Groups opens an MDI child named ParameterListEditor that holds the
                // view; Single throws if it is missing or open twice.
                Form tab = ShellForm.Instance.MdiChildren.Single(f => f.Name == "ParameterListEditor");
                var view = ProductShell.Controls(tab).OfType<ParameterListEditorView>().Single();
                // New Group asks for the name through the InputBox answered above. The Cations
                // group is then chosen, every row of the existing-data grid is selected and added,
                // and the group is saved. Generate Group then opens the sample-field dialog.
                ProductShell.Field<ToolStripButton>(view, "m_buttonNewGroup").PerformClick();
                ToolStripComboBox allGroups = ProductShell.Field<ToolStripComboBox>(view, "m_comboBoxAllGroups");
                allGroups.SelectedItem = allGroups.Items.Cast<ParameterGroup>().Single(g => g.GroupType == ParameterGroupType.Cations);
                UltraGrid existing = ProductShell.Field<UltraGrid>(view, "m_gridExistingData");
                foreach (UltraGridRow row in existing.Rows)
                {
                    row.Selected = true;
                }
                ProductShell.Field<Button>(view, "m_buttonAddSelectedParameters").PerformClick();
                ProductShell.Field<ToolStripButton>(view, "m_buttonSave").PerformClick();
                ProductShell.Field<ToolStripButton>(view, "m_buttonGenerateGroup").PerformClick();

                // User groups are keyed by name with their members sorted, so the asserts do not
                // depend on stored order. Generated groups are named after the field alias and a
                // value joined by " - ", e.g. alias + " - Lab A" holds Ca and Mg.
                Dictionary<string, string[]> groups = ChemicalServices.Parameters.GetParametersGroupList(ParameterGroupType.User)
                    .ToDictionary(g => g.GroupName, g => g.ParameterCollection.Select(p => p.InternalName).OrderBy(n => n).ToArray());
                Assert.Equal(new[] { "Ca", "K", "Mg", "Na" }, groups["Major cations"]);
                string qcFlag = KnownFields.SampleAnalysis.QCFlag.Alias;
                Assert.Equal(new[] { "Ca", "Mg" }, groups[qcFlag + " - Lab A"]);
                Assert.Equal(new[] { "Cl" }, groups[qcFlag + " - Lab B"]);
            }
        }

        [Fact]
        public void ProgramSettingsPageSetsTheChemicalsListAndRefusesAMissingFile()
        {
            using (var project = new ChemistryProject("ParameterSettings", Catalog))
            {
                // The warning setting is saved here and restored in finally, because the test
                // clears it through the page.
                bool savedWarning = UserSettings.Default.ShowParameterEditorSaveWarning;
                string copy = System.IO.Path.Combine(project.Folder, "MyChemicals.dmt");
                // A copy of the current master list gives the page an existing file to accept.
                System.IO.File.Copy(UserSettings.Default.MasterChemicalsDatabasePath, copy);
                string shownPath = null;
                try
                {
                    project.Dialogs.Handle = (form, ticks) =>
                    {
                        if (!(form is ProgramSettings settings)) return false;
                        ListBox pages = ProductShell.Field<ListBox>(settings, "listBoxPages");
                        var page = pages.Items.OfType<ParameterSettingsControl>().Single();
                        // Tick 2 shows the page. Tick 4 records the path shown, enters a missing
                        // file and posts OK, which must be refused. Tick 8, with the settings form
                        // still open, enters the copy, clears the reload warning and posts OK
                        // again.
                        if (ticks == 2) pages.SelectedItem = page;
                        if (ticks == 4)
                        {
                            shownPath = ProductShell.Field<TextBox>(page, "textBoxChemicalsList").Text;
                            ProductShell.Field<TextBox>(page, "textBoxChemicalsList").Text = System.IO.Path.Combine(project.Folder, "missing.dmt");
                            Click(settings, ProductShell.Field<Button>(settings, "buttonOK"));
                        }
                        if (ticks == 8)
                        {
                            ProductShell.Field<TextBox>(page, "textBoxChemicalsList").Text = copy;
                            ProductShell.Field<CheckBox>(page, "checkBoxReloadWarning").Checked = false;
                            Click(settings, ProductShell.Field<Button>(settings, "buttonOK"));
                        }
                        return true;
                    };

                    // Program Settings is looked up in every top-level menu's items by its text
                    // prefix; First throws if no item matches.
                    ShellForm.Instance.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
                        .SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).First(i => i.Text.StartsWith("Program Settings")).PerformClick();

                    // Both paths are normalised with GetFullPath before they are compared.
                    Assert.Equal(System.IO.Path.GetFullPath(UserSettings.Default.MasterChemicalsDatabasePath), System.IO.Path.GetFullPath(copy));
                    Assert.Equal(copy, ChemistryServices.Parameter.MasterChemicalListPath);
                    Assert.False(UserSettings.Default.ShowParameterEditorSaveWarning);
                    // shownPath holds the path as first shown, before the test changed it.
                    Assert.EndsWith("ChemicalsList.dmt", shownPath);
                    Assert.Contains(project.Dialogs.Texts, t => t.Contains("missing.dmt' does not exist"));
                }
                finally
                {
                    UserSettings.Default.ShowParameterEditorSaveWarning = savedWarning;
                }
            }
        }

        [Fact]
        public void AddListFindsPastedNamesShortNamesAndCasNumbersInTheMasterListAndAddsThem()
        {
            using (var project = new ChemistryProject("BulkImport", Catalog))
            {
                List<string> matched = null;
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (form is ParameterEditorView editor)
                    {
                        // Add List is posted at tick 2 and Close at tick 14, after the bulk form
                        // has been worked through.
                        if (ticks == 2) Click(editor, ProductShell.Field<ToolStripButton>(editor, "buttonAddList"));
                        if (ticks == 14) Click(editor, ProductShell.Field<Button>(editor, "buttonClose"));
                        return true;
                    }
                    if (form is BulkImportForm bulk)
                    {
                        if (ticks == 2)
                        {
                            // Iron by its name, toluene by its CAS number, TCE by its short name;
                            // Ca is in the project already and nothing is called Unobtainium.
                            ProductShell.Field<TextBox>(bulk, "textBox").Text = "Iron\r\n108-88-3\r\nTCE\r\nCa\r\nUnobtainium\r\n";
                            // All three match fields are checked, so each line may match a name, a
                            // short name or a CAS number.
                            foreach (string box in new[] { "checkBoxName", "checkBoxShortName", "checkBoxCAS" }) ProductShell.Field<CheckBox>(bulk, box).Checked = true;
                            Click(bulk, ProductShell.Field<Button>(bulk, "buttonMap"));
                        }
                        if (ticks == 4)
                        {
                            UltraGrid grid = ProductShell.Field<DataManagementGrid>(bulk, "dataManagementGrid").UltraGrid;
                            // The ShortName of every mapped row is read before Import; Ca and
                            // Unobtainium must not be among them.
                            matched = grid.Rows.Cast<UltraGridRow>().Select(r => r.Cells["ShortName"].Value.ToString()).ToList();
                            Click(bulk, ProductShell.Field<Button>(bulk, "buttonImport"));
                        }
                        // The bulk form is still claimed at tick 8 and closed with Cancel.
                        if (ticks == 8) Click(bulk, ProductShell.Field<Button>(bulk, "buttonCancel"));
                        return true;
                    }
                    return false;
                };

                ChemistryProject.MenuItem("Parameters").PerformClick();

                // Ordinal order: 'C' (0x43) sorts below 'o' (0x6F), so TCE comes before Toluene.
                Assert.Equal(new[] { "Fe", "TCE", "Toluene" }, matched.OrderBy(n => n, StringComparer.Ordinal));
                Assert.Equal("7439-89-6", ChemicalServices.Parameters.GetParameter("Fe").CASRegistryNumber);
                Assert.Equal("Trichloroethylene", ChemicalServices.Parameters.GetParameter("TCE").Name);
                Assert.NotNull(ChemicalServices.Parameters.GetParameter("Toluene"));
                // The three matches are expected to be reported as "3 parameters".
                Assert.Contains(project.Dialogs.Texts, t => t.Contains("3 parameters"));
            }
        }
    }
}
