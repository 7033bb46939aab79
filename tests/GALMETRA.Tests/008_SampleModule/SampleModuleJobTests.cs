/*
 * Drives the sample module through the shell the way a user would. Each test reopens a chemistry
 * project through Open, clicks menu items and toolbar buttons reached by their private field names
 * with ProductShell.Field, then checks the grids, the project database through
 * CoreServices.QueryExecuter, or the ChemistryServices sample API. Dialogs the clicks raise are
 * answered by project.Dialogs, either with a preset MessageAnswer or a Handle callback. Its All
 * text is passed as the assertion message, so a failure shows which dialogs appeared. Tests that
 * change process-wide state (ExtendTemplate, UserSettings.Default) restore it in finally blocks,
 * so later tests see the defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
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
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.DataManagement.Infrastructure.Library;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using static GALMETRA.Tests.QcReportModule.QcReportJobTests;

namespace GALMETRA.Tests.SampleModule
{
    /// <summary>
    /// Each test wraps its project in a using block, so the project is disposed even when an
    /// assertion throws.
    /// </summary>
    public class SampleModuleJobTests
    {
        /// <summary>
        /// The chemistry project with 008 loaded from the catalog (and the projection module),
        /// reopened as a user opens a project that has its parameters and samples.
        /// </summary>
        internal static ChemistryProject Open(string name, params string[] catalog)
        {
            // The projection and sample module assemblies always come first and any catalog
            // entries follow, so Open("X", "Other.dll") loads three modules.
            var project = new ChemistryProject(name, new[] { "GALMETRA.DataManagement.DotSpatialProjection.dll", "GALMETRA.DataManagement.SampleModule.dll" }.Concat(catalog).ToArray());
            // Single throws unless the project folder holds exactly one file with the project
            // extension, so a second project file fails the test here.
            string file = Directory.GetFiles(project.Folder, "*" + GALMETRA.DataManagement.Infrastructure.Library.FilesAndFolders.ProjectExtension).Single();
            // The created project is closed first, so OpenProjectFile loads it afresh from its
            // file with the module list above.
            CoreServices.Project.CloseProject();
            CoreServices.Project.OpenProjectFile(file);
            return project;
        }

        [Fact]
        public void TheSampleListListsTheProjectsSamples()
        {
            using (var project = Open("SampleList"))
            {
                // The menu click opens the view, and OpenView, imported statically from the QC
                // report tests, returns that open view for inspection.
                ChemistryProject.MenuItem("Sample List").PerformClick();
                SampleManagerView view = OpenView<SampleManagerView>();
                DataManagementGrid grid = ProductShell.Field<DataManagementGrid>(view, "samplesGrid");
                // The twelve rows are the samples the project is created with; the pager test
                // below names them S1 to S12.
                Assert.True(12 == grid.UltraGrid.Rows.Count, project.Dialogs.All);

                // S2 with Ca twice: "Find Duplicate Analyses…" makes its set active and the list shows it.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                    new[] { KnownFields.SampleAnalysis.SampleId, KnownFields.SampleAnalysis.ParameterId, KnownFields.SampleAnalysis.Value },
                    project.SampleIds[1], KnownParameters.Ca.Id, 41.0));
                ChemistryProject.MenuItem("Find Duplicate Analyses…").PerformClick();
                // GetSetSamples of the now active set must return exactly one sample, compared by
                // name.
                Assert.Equal(new[] { "S2" }, ChemistryServices.Samples.GetSetSamples(ChemistryServices.Samples.ActiveSampleSet).Select(s => s.Name));
                // The same grid object is checked again without reopening the view, so it must
                // have followed the active set from 12 rows down to 1.
                Assert.Equal(1, grid.UltraGrid.Rows.Count);
            }
        }
    
        [Fact]
        public void ASampleDeletedInTheSampleListIsGoneWithItsAnalysesOnSave()
        {
            using (var project = Open("SampleDelete"))
            {
                ChemistryProject.MenuItem("Sample List").PerformClick();
                SampleManagerView view = OpenView<SampleManagerView>();
                UltraGrid grid = ProductShell.Field<DataManagementGrid>(view, "samplesGrid").UltraGrid;
                // Single picks the row whose Id cell equals the first sample's id and throws if no
                // such row exists; Convert.ToInt32 accepts whatever numeric type the cell holds.
                grid.Rows.Single(r => Convert.ToInt32(r.Cells[KnownFields.Sample.Id.Name].Value) == project.SampleIds[0]).Selected = true;
                // Yes is preset for the confirmation the delete button raises.
                project.Dialogs.MessageAnswer = DialogResult.Yes;
                ProductShell.Field<ToolStripButton>(view, "toolStripButtonDeleteSamples").PerformClick();
                // The check below runs after Save, so it covers what reached the database rather
                // than only the grid.
                ProductShell.Field<ToolStripButton>(view, "toolStripButtonSave").PerformClick();
                // The sample row and its analyses are gone (the analyses' key refused the delete).
                Func<Field, int> count = f => Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(Function.Count(f)).Where(Condition.Equal(f, project.SampleIds[0]))));
                // Both counts are non-negative, so their sum is zero only when neither a sample
                // row nor an analysis row still carries the deleted id.
                Assert.True(count(KnownFields.Sample.Id) + count(KnownFields.SampleAnalysis.SampleId) == 0, project.Dialogs.All);
            }
        }

        /// <summary>
        /// Samples > Sample reports on all samples (the current selection) for Na and Cl against
        /// the given standards, run.
        /// </summary>
        internal static SamplesReportView RunSampleReport(ChemistryProject project, params int[] standardIds)
        {
            // All project samples become the selection, so UseCurrentSelectedSamples below reports
            // on every sample.
            ChemistryServices.Samples.ReplaceSampleSelection(project.SampleIds);
            ChemistryProject.MenuItem("Sample reports").PerformClick();
            SamplesReportView report = OpenView<SamplesReportView>();
            // The settings object is read from the report's private field and edited. It is then
            // passed back through LoadSampleReportSettings, so the view's controls show it before
            // Execute is clicked.
            var settings = ProductShell.Field<ISampleReport>(report, "m_sampleReport");
            settings.UseCurrentSelectedSamples = true;
            settings.SelectedParameters = new List<IParameter> { KnownParameters.Na, KnownParameters.Cl };
            // An empty standardIds array gives an empty list, which is a report against no
            // standard.
            settings.SelectedStandardsIds = standardIds.ToList();
            report.LoadSampleReportSettings(settings);
            ProductShell.Field<ToolStripButton>(report, "toolStripButtonExecute").PerformClick();
            return report;
        }

        [Fact]
        public void AStandardImportedInTheViewerFlagsTheExceedancesOfTheSampleReport()
        {
            using (var project = Open("Exceedance"))
            {
                // The limits file: Na above 180 and Cl above 250 mg/L exceed; only S4 (Na 200, Cl 300) does.
                string file = Path.Combine(project.Folder, "limits.csv");
                // The empty lower limit and CAS cells leave those columns blank in both data rows.
                File.WriteAllLines(file, new[] { "Parameter,Unit,Upper limit,Lower limit,CAS", "Na,mg/L,180,,", "Cl,mg/L,250,," });
                // The handler acts only when ticks is 2. On other calls it returns true for the
                // import dialog and the string mapping form, and false for anything else.
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (ticks != 2) return form is ImportStandardDialog || form is StringMappingForm;
                    // At that call the import dialog gets its standard name and the limits file.
                    // The code then falls through and returns false for it, as it does for the
                    // mapping form.
                    if (form is ImportStandardDialog dialog)
                    {
                        ProductShell.Field<TextBox>(dialog, "textBoxName").Text = "Drinking water";
                        dialog.FileName = file;
                    }
                    if (!(form is SampleDialog)) return false;
                    // OK is posted with BeginInvoke, so it runs from the dialog's own message loop
                    // after the handler has returned.
                    form.BeginInvoke(new Action(() => ProductShell.Field<Button>(form, "buttonOk").PerformClick()));
                    return true;
                };
                ChemistryProject.MenuItem("Water Quality Standards").PerformClick();
                WaterQualityStandardsView standards = OpenView<WaterQualityStandardsView>();
                ProductShell.Field<ToolStripButton>(standards, "toolStripButtonImport").PerformClick();
                ProductShell.Field<ToolStripButton>(standards, "toolStripButtonSave").PerformClick();
                // SingleOrDefault yields null when no standard of that name was saved, which the
                // next assertion reports together with the dialog log.
                IWaterQualityStandard standard = ChemistryServices.Samples.GetWaterQualityStandards().SingleOrDefault(s => s.Name == "Drinking water");
                Assert.True(standard != null, project.Dialogs.All);
                // Two rows are expected, the Na and Cl lines of the file.
                Assert.True(2 == ChemistryServices.Samples.GetStandardParameters(standard).Rows.Count, project.Dialogs.All);

                SamplesReportView report = RunSampleReport(project, standard.Id);

                // The tabular grid must be bound directly to a DataTable with IsExceedance,
                // Parameter and Sample columns, or this cast throws.
                var tabular = (DataTable)ProductShell.Field<DataManagementGrid>(report, "dataManagementGridTabular").UltraGrid.DataSource;
                Assert.True(tabular != null, project.Dialogs.All);
                // Both sides are sorted, so the table's row order does not matter; the Na and Cl
                // rows of S4 must be the only flagged ones.
                Assert.Equal(new[] { "Na S4", "Cl S4" }.OrderBy(x => x),
                    tabular.Rows.Cast<DataRow>().Where(r => Convert.ToInt32(r["IsExceedance"]) == 1).Select(r => r["Parameter"] + " " + r["Sample"]).OrderBy(x => x));
                var pivot = (DataTable)ProductShell.Field<DataManagementGrid>(report, "dataManagementGridPivot").UltraGrid.DataSource;
                // The pivot has one row per parameter, in the order RunSampleReport chose: Na,
                // then Cl.
                Assert.Equal(new[] { "Na", "Cl" }, pivot.Rows.Cast<DataRow>().Select(r => r["Parameter"].ToString()));
                // Pivot value columns are named from the sample name, the sample id and Value,
                // such as "S4 " + the id of S4 + " Value". Row 0 is Na, whose S4 value is 200.
                Assert.Equal(200.0, pivot.Rows[0]["S4 " + project.SampleIds[3] + " Value"]);
            }
        }
    
        [Fact]
        public void AStandardPickedAfterCancellingTheSavePromptKeepsTheUnsavedLimits()
        {
            using (var project = Open("StandardCancel"))
            {
                // Two standards with an Na limit each.
                foreach (string name in new[] { "Drinking", "Irrigation" })
                {
                    // Each standard gets one limit row built on the table GetStandardParameters
                    // returns, so the row's columns match. UpdateWaterQualityStandard then writes
                    // that table back.
                    IWaterQualityStandard standard = ChemistryServices.Samples.AddWaterQualityStandard(name);
                    DataTable limits = ChemistryServices.Samples.GetStandardParameters(standard);
                    DataRow limit = limits.NewRow();
                    limit["Standard_Id"] = standard.Id;
                    limit["Parameter_Id"] = KnownParameters.Na.Id;
                    // The chained assignment gives both the standard upper limit and the effective
                    // upper limit the value 200.
                    limit["StandardUpperLimit"] = limit["EffectiveUpperLimit"] = 200.0;
                    limits.Rows.Add(limit);
                    ChemistryServices.Samples.UpdateWaterQualityStandard(standard, limits);
                }
                ChemistryProject.MenuItem("Water Quality Standards").PerformClick();
                WaterQualityStandardsView view = OpenView<WaterQualityStandardsView>();
                ToolStripComboBox standards = ProductShell.Field<ToolStripComboBox>(view, "toolStripComboBoxStandard");
                UltraGrid grid = ProductShell.Field<DataManagementGrid>(view, "dataManagementGridParameters").UltraGrid;
                // This is the standard shown when the view opens, compared after the switch has
                // been refused.
                string shown = standards.Text;

                // The limit is changed, the list opened, the save prompt cancelled (its Cancel
                // button: Mono's No button also answers Cancel) and the other standard picked: the
                // first stays, with the changed limit.
                grid.Rows[0].Cells["StandardUpperLimit"].Value = 150.0;
                // Only the message box form is handled. At ticks 2 its Cancel button is clicked;
                // on other calls the form is just claimed.
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (form.GetType().Name != "MessageBoxForm") return false;
                    if (ticks == 2) form.Controls.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick();
                    return true;
                };
                // The drop-down is opened before the change and closed after it, as with a pick
                // from the open list.
                standards.ComboBox.DroppedDown = true;
                // 1 minus the index toggles between the two standards: 0 becomes 1 and 1 becomes
                // 0.
                standards.SelectedIndex = 1 - standards.SelectedIndex;
                standards.ComboBox.DroppedDown = false;
                // Dialogs.All holds the prompt's text, so this proves the save prompt was shown.
                Assert.True(project.Dialogs.All.Contains("Save the changes"), project.Dialogs.All);
                Assert.Equal(shown, standards.Text);
                // The edited cell keeps 150, not the saved 200.
                Assert.Equal(150.0, Convert.ToDouble(grid.Rows[0].Cells["StandardUpperLimit"].Value));
            }
        }
    
        [Fact]
        public void TheWaterTypeOfAllSamplesListsTheMajorIonsAboveTheThreshold()
        {
            // A 50-character WaterType text column is added to the sample table template before
            // the project is created. The finally block clears the hook, so later projects get the
            // plain template.
            ChemistryProject.ExtendTemplate = template => template.GetTableByName("SYS_Sample").AddNewField("WaterType", DataType.String).Size = 50;
            try
            {
                using (var project = Open("WaterType"))
                {
                    // The project settings page keeps the field, the long names and the 10 % threshold.
                    var page = new WaterTypeSettings();
                    // The page's field combo is set to the new column; SaveChanges returning true
                    // means the page accepted its values.
                    ProductShell.Field<ComboBox>(page, "m_field").SelectedItem = "WaterType";
                    Assert.True(page.SaveChanges());

                    // Calculate Water Type opens a submenu, and the item for all samples is picked
                    // by its text.
                    ChemistryProject.MenuItem("Calculate Water Type").DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "For All Samples").PerformClick();

                    // S1 in meq/L: Ca 3.99, Mg 1.65, Na 1.09, K 0.08, HCO3 4.10, SO4 1.25, Cl 1.13 (sum
                    // 13.28): Ca 30 %, Mg 12 %, HCO3 31 % reach 10 %; Na 8 % and SO4 9 % do not.
                    object type = CoreServices.QueryExecuter.ExecuteScalar(Query.Select(KnownTables.Sample["WaterType"])
                        .Where(Condition.Equal(KnownTables.Sample["Id"], project.SampleIds[0])));
                    // A separate non-empty check reports the dialog log when nothing was written,
                    // before the exact value is compared.
                    Assert.True(Convert.ToString(type).Length > 0, project.Dialogs.All);
                    Assert.Equal("Ca-Mg-HCO3", type);
                }
            }
            finally
            {
                ChemistryProject.ExtendTemplate = null;
            }
        }
    
        [Fact]
        public void TheRegionalChemistryAndWaterTypePagesOfTheProjectSettingsStoreTheirValues()
        {
            using (var project = Open("Settings"))
            {
                // Only the project settings form is handled. On calls other than ticks 2 it is
                // just claimed.
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (form.GetType().Name != "ProjectSettings") return false;
                    if (ticks != 2) return true;
                    // The pages are items of the dialog's list box. OfType picks each settings
                    // page by its type, and Single requires exactly one of each.
                    ListBox pages = ProductShell.Field<ListBox>(form, "listBoxPages");
                    var regional = pages.Items.OfType<RegionalChemistrySettingsControl>().Single();
                    ((RegionalChemistrySettings)ProductShell.Field<PropertyGrid>(regional, "m_grid").SelectedObject).AreaOfStudy = "North valley";
                    var waterType = pages.Items.OfType<WaterTypeSettings>().Single();
                    // A threshold of 20 replaces the 10 used elsewhere, so the stored value is
                    // distinguishable.
                    ProductShell.Field<NumericUpDown>(waterType, "m_threshold").Value = 20;
                    // OK is posted, so it runs from the dialog's loop after the handler returns.
                    form.BeginInvoke(new Action(() => ProductShell.Field<Button>(form, "buttonOK").PerformClick()));
                    return true;
                };
                // ShowSettings opens the dialog that the handler above edits and confirms.
                CoreServices.Project.ShowSettings("RegionalChemistrySettings");

                Assert.True("North valley" == ChemicalServices.Samples.GetRegionalSettings().AreaOfStudy, project.Dialogs.All);
                // The water type settings are stored as a JSON project property, so the saved
                // threshold shows as its MajorIonThreshold member.
                Assert.Contains("\"MajorIonThreshold\":20", CoreServices.Data.Projects.GetProjectProperty("WaterTypeCalculationSettings"));
            }
        }
    
        [Fact]
        public void TheAquaChemSamplesMenuNamesItsSampleSetEditor()
        {
            // The statics, the licence and the shell are disposed in reverse order at the end of
            // the using chain. No project is opened; only the product's menus are built.
            using (new ChemistryStatics())
            using (new ChemistryLicence())
            using (var shell = new ProductShell(new GALMETRA.DataManagement.AquaChem.AquaChemProduct()))
            {
                // Single throws unless exactly one top-level menu is titled Samples.
                ToolStripMenuItem samples = ShellForm.Instance.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text == "Samples");
                Assert.Contains("Sample Set Editor", samples.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            }
        }

        [Fact]
        public void TheShellStartingWithTheSampleListInItsStartUpTabsOpensItOnce()
        {
            // The 001 product's start-up tabs: the module makes the list as it loads, and the
            // shell's start-up tabs then ask for it again.
            string startUpTabs = UserSettings.Default.StartUpTabList;
            // Entries are separated by semicolons, and the sample list is the entry under test.
            UserSettings.Default.StartUpTabList = "SampleList;StationList;";
            try
            {
                using (var project = Open("StartUpTabs"))
                {
                    // Assert.Single with a predicate fails on zero or on two SampleListView
                    // children, so a second opening is caught.
                    Assert.Single(ShellForm.Instance.MdiChildren, f => f.Name == "SampleListView");
                }
            }
            finally
            {
                // The old value is restored and then saved, so the persisted user settings end as
                // they started.
                UserSettings.Default.StartUpTabList = startUpTabs;
                UserSettings.Default.Save();
            }
        }

        [Fact]
        public void TheSampleListShowsTheAnalysesPanelBesideTheList()
        {
            using (var project = Open("SampleListLayout"))
            {
                ChemistryProject.MenuItem("Sample List").PerformClick();
                SampleManagerView view = OpenView<SampleManagerView>();
                Control list = ProductShell.Field<Control>(view, "samplesGrid"), results = ProductShell.Field<Control>(view, "ultraExpandableGroupBoxResults");
                // The list must start at the left edge and end strictly before the results panel
                // starts, and the panel must reach the view's right edge. The message prints all
                // three rectangles.
                Assert.True(list.Left == 0 && list.Right < results.Left && results.Right == view.ClientSize.Width, list.Bounds + " " + results.Bounds + " in " + view.ClientSize);
            }
        }

        // The list's tool strips caption the water type buttons and the analyses' parameter groups.
        [Fact]
        public void TheSampleListCaptionsTheWaterTypeButtonsAndTheParameterGroups()
        {
            using (var project = Open("SampleListCaptions"))
            {
                ChemistryProject.MenuItem("Sample List").PerformClick();
                SampleManagerView view = OpenView<SampleManagerView>();
                // The two label texts are joined with " | ", so one comparison checks both;
                // toolStripLabel2 is the water type caption.
                Assert.Equal("Water type: | Group:", ProductShell.Field<ToolStripLabel>(view, "toolStripLabel2").Text + " | " + ProductShell.Field<ToolStripLabel>(view, "toolStripLabel1").Text);
            }
        }

        // The report's settings captions stand just above what they name (the result fields, the
        // summary statistics, the standards) and the percentile range reads "25 to 75" in a row.
        [Fact]
        public void TheSampleReportSettingsCaptionsStandAboveWhatTheyName()
        {
            using (var project = Open("SampleReportSettings"))
            {
                ChemistryProject.MenuItem("Sample reports").PerformClick();
                SamplesReportView report = OpenView<SamplesReportView>();
                Func<string, Control> c = n => ProductShell.Field<Control>(report, n);
                // Yields the label's text when the label is left-aligned with the named control,
                // ends at or above its top and leaves less than 10 pixels between them; otherwise
                // " misplaced" is added. For example, a label bottom of 40 passes against a
                // control top of 45 but fails against 55.
                Func<string, string, string> above = (label, named) => c(label).Text + (c(label).Left == c(named).Left && c(label).Bottom <= c(named).Top && c(named).Top - c(label).Bottom < 10 ? "" : " misplaced");
                Control from = c("numericUpDownPercentFrom"), to = c("numericUpDownPercentTo"), label1 = c("label1");
                // The range reads "from label to" only when both boxes share a top and label1 lies
                // between them horizontally; otherwise it reads "not in a row".
                string range = from.Top == to.Top && from.Right <= label1.Left && label1.Right <= to.Left ? from.Text + " " + label1.Text + " " + to.Text : "not in a row";
                // All four results are joined, so one comparison reports every misplaced caption
                // at once.
                Assert.Equal("Result fields, Summary statistics, Standards, 25 to 75", string.Join(", ", above("label2", "parameterSelectorResult"),
                    above("labelstats", "checkedListBoxSummaryStats"), above("labelStandards", "checkedLisBoxtWaterQualityStandards"), range));
            }
        }

        [Fact]
        public void TheSampleListPagerReachesTheLastPageAndComesBackToTheFirst()
        {
            // The maximum number of records to load acts as the pager's page size. At 5, the
            // twelve samples split into S1 to S5, S6 to S10 and S11 to S12.
            int pageSize = UserSettings.Default.HghMaximumRecordsToLoad;
            UserSettings.Default.HghMaximumRecordsToLoad = 5;
            try
            {
                using (var project = Open("SamplePages"))
                {
                    ChemistryProject.MenuItem("Sample List").PerformClick();
                    DataManagementGrid grid = ProductShell.Field<DataManagementGrid>(OpenView<SampleManagerView>(), "samplesGrid");
                    // Returns the names of the rows the grid shows on its current page.
                    string[] Shown() => grid.UltraGrid.Rows.Cast<UltraGridRow>().Select(r => r.Cells["Name"].Value.ToString()).ToArray();
                    // Two Next clicks move from the first page to the third page, which is the
                    // last.
                    ProductShell.Field<ToolStripButton>(grid.PageableGrid, "moveNextButton").PerformClick();
                    ProductShell.Field<ToolStripButton>(grid.PageableGrid, "moveNextButton").PerformClick();
                    Assert.Equal(new[] { "S11", "S12" }, Shown());
                    ProductShell.Field<ToolStripButton>(grid.PageableGrid, "moveFirstButton").PerformClick();
                    Assert.Equal(new[] { "S1", "S2", "S3", "S4", "S5" }, Shown());
                }
            }
            finally
            {
                // The old value is restored and saved, so the page size persists unchanged for
                // later runs.
                UserSettings.Default.HghMaximumRecordsToLoad = pageSize;
                UserSettings.Default.Save();
            }
        }

        [Fact]
        public void ASampleSetMadeInAFolderOfTheTreeDrivesTheSampleListAndIsDeletedThere()
        {
            using (var project = Open("SampleSetTree"))
            {
                // Names are dequeued in prompt order: the folder is named Wells, then the set
                // inside it North wells.
                var names = new Queue<string>(new[] { "Wells", "North wells" });
                project.Dialogs.Handle = (form, ticks) =>
                {
                    // Only input boxes are handled. At ticks 2 each one gets the next name and its
                    // OK is posted.
                    if (!(form is InputBox input)) return false;
                    if (ticks == 2)
                    {
                        input.Value = names.Dequeue();
                        form.BeginInvoke(new Action(() => ProductShell.Field<Button>(input, "buttonOK").PerformClick()));
                    }
                    return true;
                };
                // The tree node's Tag carries the item object, which is cast to IActivable so the
                // item can be selected and its context menu read.
                var root = (IActivable)GALMETRA.Tests.ReportEditor.ReportEditorJobTests.Node("Sample Sets", "").Tag;
                root.Select();
                // Create a New Folder must be listed and available once the root is selected; the
                // message lists every item with its Available flag.
                Assert.True(root.GetContextMenu().Items.Cast<ToolStripItem>().Any(i => i.Text == "Create a New Folder" && i.Available),
                    string.Join(", ", root.GetContextMenu().Items.Cast<ToolStripItem>().Select(i => i.Text + ":" + i.Available)) + "\n" + project.Dialogs.All);
                // The folder is made at the root, then a static set is made inside the Wells
                // folder.
                GALMETRA.Tests.ReportEditor.ReportEditorJobTests.Command("Sample Sets", "", "Create a New Folder");
                GALMETRA.Tests.ReportEditor.ReportEditorJobTests.Command("Sample Sets", "Wells", "New static sample set");
                // SingleOrDefault gives null if the set was not created, which is reported with
                // the dialog log.
                IStationGroup set = ChemistryServices.Samples.GetSampleSets().SingleOrDefault(g => g.Name == "North wells");
                Assert.True(set != null, project.Dialogs.All);
                // The first two samples become members of the set.
                ChemistryServices.Samples.AddSamplesToSet(set, project.SampleIds.Take(2).ToList());

                // Opening the set from the tree makes it the active set; the sample list shows its samples.
                ChemistryProject.MenuItem("Sample List").PerformClick();
                ((IActivable)GALMETRA.Tests.ReportEditor.ReportEditorJobTests.Node("Sample Sets", "Wells/North wells").Tag).Activate();
                // ActiveSampleSet is read through the service, so the activation is checked apart
                // from the tree.
                Assert.Equal("North wells", ChemistryServices.Samples.ActiveSampleSet.Name);
                DataManagementGrid grid = ProductShell.Field<DataManagementGrid>(OpenView<SampleManagerView>(), "samplesGrid");
                // Two rows are expected, exactly the two samples added above.
                Assert.Equal(2, grid.UltraGrid.Rows.Count);

                // Its Delete, Yes: the set goes with its members' rows (whose key refused it).
                project.Dialogs.MessageAnswer = DialogResult.Yes;
                // Delete is issued on the set's path under its folder, with Yes preset for the
                // confirmation.
                GALMETRA.Tests.ReportEditor.ReportEditorJobTests.Command("Sample Sets", "Wells/North wells", "Delete");
                // No set named North wells may remain after the delete.
                Assert.True(ChemistryServices.Samples.GetSampleSets().All(g => g.Name != "North wells"), project.Dialogs.All);
            }
        }
    }
}
