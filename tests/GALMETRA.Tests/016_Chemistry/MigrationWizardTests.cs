/*
 * Builds projects whose template also holds the old tables parameter_sample and parameter_result,
 * fills them with plain inserts, and moves their data into the chemistry tables. The first test
 * runs the whole wizard from SampleDataMigration. A Handle callback on the project's
 * DialogAnswerer gets each open form with a tick count; it answers the message boxes, picks a
 * parameter in the picker and walks the wizard steps. It fixes each mapping a step refuses, and it
 * posts its clicks through BeginInvoke so a window that a click opens cannot block the callback.
 * The other two tests fill SampleAnalysisMigration by hand and call Migrate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.DataMigration;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using KnownFields = GALMETRA.DataManagement.Core.Data.KnownFields;
using KnownTables = GALMETRA.DataManagement.Core.Data.KnownTables;

namespace GALMETRA.Tests.Chemistry
{
    /// <summary>
    /// A project whose samples sit in the old tables parameter_sample and parameter_result
    /// is offered the migration, and the wizard the sample service opens moves them into the
    /// chemistry tables, as a user goes through it.
    /// </summary>
    public class MigrationWizardTests
    {
        /// <summary>The old tables as a project of the earlier layout holds them.</summary>
        private static void AddLegacyTables(ITemplate template)
        {
            // The station table comes from the template being built, so the foreign key points at
            // that project's own station table.
            Table station = template.GetTableByName("station");

            // parameter_sample is keyed by an identity ID and ties each sample to a station by
            // foreign key; sample_id holds the sample's name as text.
            Table sample = template.AddNewTable("parameter_sample");
            Field sampleKey = sample.AddNewField("ID", DataType.Integer);
            sampleKey.Identity = true;
            sample.SetPrimaryKey(sampleKey);
            Field sampleStation = sample.AddNewField("Station", DataType.Integer);
            sample.AddForeignKey(sampleStation, station, station.PrimaryKeyFields[0]);
            sample.AddNewField("sample_id", DataType.String).Size = 50;
            sample.AddNewField("sample_date", DataType.DateTime);
            sample.AddNewField("comment", DataType.String).Size = 255;

            // parameter_result has no key link to parameter_sample: each result names its sample
            // by the sample_id text, so L1's results belong to the sample whose sample_id is L1.
            // The remaining columns are the ones the wizard maps: chemical name to a parameter,
            // then unit, qualifier, lab flag and detection limit.
            Table result = template.AddNewTable("parameter_result");
            Field resultKey = result.AddNewField("ID", DataType.Integer);
            resultKey.Identity = true;
            result.SetPrimaryKey(resultKey);
            result.AddNewField("sample_id", DataType.String).Size = 50;
            result.AddNewField("chemical_name", DataType.String).Size = 100;
            result.AddNewField("result_value", DataType.Double);
            result.AddNewField("result_unit", DataType.String).Size = 20;
            result.AddNewField("qualifier", DataType.String).Size = 10;
            result.AddNewField("comment", DataType.String).Size = 255;
            result.AddNewField("lab_flag", DataType.String).Size = 50;
            result.AddNewField("reporting_detection_limit", DataType.Double);
            result.AddNewField("sampling_precision", DataType.Double);
        }

        private static void Press(Form messageBox, DialogResult answer)
        {
            // The DialogResult set before Close is the answer that the code which showed the box
            // reads.
            messageBox.DialogResult = answer;
            messageBox.Close();
        }

        /// <summary>Runs the click after the answerer's tick, from the message loop (a modal it opens must not block the tick).</summary>
        private static void Click(Control owner, Button button) => owner.BeginInvoke(new MethodInvoker(button.PerformClick));

        /// <summary>
        /// The UltraGrid keeps a DataGridView in its non-public View field; cell clicks and the
        /// editing combo are reached through it.
        /// </summary>
        private static DataGridView View(UltraGrid grid) =>
            (DataGridView)typeof(UltraGridBase).GetField("View", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);

        /// <summary>A click on a grid cell, as the grid's own cell click raises it.</summary>
        internal static void ClickCell(UltraGrid grid, UltraGridCell cell)
        {
            DataGridView view = View(grid);
            // The column is found by the UltraGrid column key and the row by the UltraGridRow's
            // index, which relies on both grids holding their rows in the same order.
            int column = view.Columns[cell.Column.Key].Index;
            // OnCellClick is not public, so it is invoked by reflection; it raises CellClick as a
            // mouse click on that cell does.
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(view, new object[] { new DataGridViewCellEventArgs(column, cell.Row.Index) });
        }

        /// <summary>Plain SQL run as a query record is.</summary>
        private sealed class RawSql : IExecutable
        {
            public bool IsDesigned => false;
            public string SQL { get; set; }
            public IQueryXML Design => null;
            public bool IsStale => false;
            public void DeleteDesign() { }
        }

        // A project without samples whose template also holds the old sample tables, and what
        // extend adds.
        private static ChemistryProject LegacyProject(string name, Action<ITemplate> extend = null)
        {
            // ExtendTemplate and WithoutSamples are thread-static settings that the
            // ChemistryProject constructor reads. Through them the old tables, and whatever extend
            // adds, join the template, and only the stations MW-1 to MW-3 are made.
            ChemistryProject.ExtendTemplate = template =>
            {
                AddLegacyTables(template);
                extend?.Invoke(template);
            };
            ChemistryProject.WithoutSamples = true;
            try
            {
                return new ChemistryProject(name);
            }
            finally
            {
                // Both are cleared in finally, so a later ChemistryProject on this thread gets the
                // plain template and its samples even if construction threw.
                ChemistryProject.ExtendTemplate = null;
                ChemistryProject.WithoutSamples = false;
            }
        }

        /// <summary>
        /// Used to read the views that hold the old table names after the clean-up step.
        /// </summary>
        private static DataTable Sql(string sql) => CoreServices.QueryExecuter.ExecuteDataTable(new RawSql { SQL = sql });

        [Fact]
        public void MigrationWizardMovesTheOldSampleTablesIntoTheChemistryTables()
        {
            using (var project = LegacyProject("Migration"))
            {
                Table oldSamples = BaseServices.TemplateService.GetTableByName("parameter_sample");
                Table oldResults = BaseServices.TemplateService.GetTableByName("parameter_result");
                Field F(Table t, string name) => t.GetFieldByName(name);
                // Two old samples are inserted, L1 on MW-1 and L2 on MW-2; their dates and
                // comments are checked again after the migration.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                    new[] { F(oldSamples, "Station"), F(oldSamples, "sample_id"), F(oldSamples, "sample_date"), F(oldSamples, "comment") },
                    project.StationIds[0], "L1", new DateTime(2019, 5, 14), "spring round"));
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(
                    new[] { F(oldSamples, "Station"), F(oldSamples, "sample_id"), F(oldSamples, "sample_date"), F(oldSamples, "comment") },
                    project.StationIds[1], "L2", new DateTime(2019, 11, 2), "autumn round"));
                // The field order matches the column order of each results row below.
                Field[] resultFields = new[] { "sample_id", "chemical_name", "result_value", "result_unit", "qualifier", "comment", "lab_flag", "reporting_detection_limit", "sampling_precision" }
                    .Select(n => F(oldResults, n)).ToArray();
                // Ca by its short name, Mg by its name with the CAS number (found by the smart
                // matching), sulphate by a name the user has to map; L2's calcium came in ug/L.
                object[][] results =
                {
                    new object[] { "L1", "Ca", 80.0, "mg/L", null, null, "OK", 0.1, 5.0 },
                    new object[] { "L1", "Magnesium (7439-95-4)", 20.0, "mg/L", null, null, "OK", 0.1, 5.0 },
                    new object[] { "L1", "Sulphate", 60.0, "mg/L", null, "filtered", "OK", 0.5, 5.0 },
                    new object[] { "L2", "Ca", 45000.0, "ug/L", null, null, "CHECK", 100.0, 5.0 },
                    new object[] { "L2", "Sulphate", 0.4, "mg/L", "<", null, "OK", 0.5, 5.0 },
                };
                foreach (object[] row in results)
                {
                    // The nulls leave the qualifier and the comment empty in those rows.
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(resultFields, row));
                }

                // With rows in the old tables the project is offered the migration; at the end of
                // the test it no longer is.
                Assert.True(ChemistryServices.Samples.IsMigrationCandidate());

                // seen records each step once, in the order the wizard first showed it. The two
                // flags record that the Analysis and Parameters steps held the user back before
                // their mapping was fixed.
                var seen = new List<string>();
                bool parametersRefused = false, analysisRefused = false;
                // Fetched before the handler so that the picker branch can set SO4.
                IParameter so4 = KnownParameters.GetParameter(ParameterNames.SO4);
                project.Dialogs.Handle = (form, ticks) =>
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        // The two known texts get No and Yes; for any other message box the
                        // handler returns false.
                        string text = DialogAnswerer.TextOf(form);
                        if (text.StartsWith("The sample data will be moved")) Press(form, DialogResult.No);
                        else if (text.StartsWith("Some source columns")) Press(form, DialogResult.Yes);
                        else return false;
                        return true;
                    }
                    if (form is ParameterPickerForm picker)
                    {
                        // The picker is given SO4 and OK only on its second tick; on other ticks
                        // the handler returns true and leaves the picker alone.
                        if (ticks == 2)
                        {
                            ProductShell.Field<ParameterPicker>(picker, "parameterPicker").SetSelectedParameter(so4);
                            ProductShell.Field<Button>(picker, "buttonOk").PerformClick();
                        }
                        return true;
                    }
                    if (!(form is FormWizard wizard)) return false;
                    // The wizard itself is acted on only on ticks that are multiples of three.
                    if (ticks % 3 != 0) return true;
                    // Nothing is done on the wizard while a window of its own is open over it.
                    if (Application.OpenForms.Cast<Form>().Any(f => f != wizard && f.Visible && f.TopLevel && !(f is ShellForm))) return true;
                    // The visible WizardUserControl is the current step. While none is visible, or
                    // while Next is disabled, the handler waits for a later tick.
                    var step = ProductShell.Controls(wizard).OfType<WizardUserControl>().FirstOrDefault(c => c.Visible);
                    var next = ProductShell.Field<Button>(wizard, "buttonNext");
                    if (step == null || !next.Enabled) return true;
                    // Both mapping steps share one type, so the title is appended to tell Samples
                    // from Analysis apart; a step is recorded once however many ticks it stays.
                    string name = step.GetType().Name + (step is SampleDataMappingStep ? ":" + step.Title : "");
                    if (!seen.Contains(name)) seen.Add(name);

                    if (step is SampleDataMappingStep mapping && step.Title == "Analysis")
                    {
                        // The QC flag has no source column of its name: the step refuses to go on
                        // until the user maps it to lab_flag.
                        UltraGrid grid = ProductShell.Field<UltraGrid>(mapping, "ultraGrid");
                        // The comparison is made by reference against the known QCFlag field, and
                        // Single throws unless exactly one row maps to it.
                        UltraGridRow qcFlag = grid.Rows.Cast<UltraGridRow>().Single(r => r.Cells["DestinationField"].Value == KnownFields.SampleAnalysis.QCFlag);
                        // Once lab_flag is chosen, the cell holds a Field and Next is clicked.
                        // Before that, HasError marks the step's refusal to go on.
                        if (qcFlag.Cells["SourceField"].Value is Field)
                        {
                            Click(wizard, next);
                        }
                        else if (((MappingSourceDestination)qcFlag.ListObject).HasError)
                        {
                            analysisRefused = true;
                            // The user drops the source list of the QC flag and picks lab_flag.
                            wizard.BeginInvoke(new MethodInvoker(() =>
                            {
                                qcFlag.Cells["SourceField"].Activate();
                                grid.PerformAction(UltraGridAction.EnterEditMode);
                                // In edit mode the source cell shows a ComboBox as the
                                // DataGridView's editing control.
                                var combo = (ComboBox)View(grid).EditingControl;
                                combo.DroppedDown = true;
                                combo.SelectedIndex = combo.FindStringExact("lab_flag");
                                // Setting SelectedIndex from code does not raise
                                // SelectionChangeCommitted, so the protected handler is invoked to
                                // commit the choice as a user pick would.
                                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(combo, new object[] { EventArgs.Empty });
                                combo.DroppedDown = false;
                                // Leaving edit mode ends the cell edit. On a later tick the source
                                // cell holds a Field and the first branch clicks Next.
                                grid.PerformAction(UltraGridAction.ExitEditMode);
                            }));
                        }
                        else
                        {
                            // If the QC flag is neither mapped nor in error, Next is clicked as it
                            // stands.
                            Click(wizard, next);
                        }
                        return true;
                    }
                    if (step is ParametersMappingStep parameters)
                    {
                        UltraGrid grid = ProductShell.Field<UltraGrid>(parameters, "ultraGrid");
                        // Calling Equals on the literal allows name cells that are null. Single
                        // needs one Sulphate row although two old results name it, so the step
                        // lists each chemical name once.
                        UltraGridRow sulphate = grid.Rows.Cast<UltraGridRow>().Single(r => "Sulphate".Equals(r.Cells["SourceChemicalName"].Value));
                        if (sulphate.Cells["DestinationParameter"].Value != null)
                        {
                            Click(wizard, next);
                        }
                        else if (((ChemicalParameterMapping)sulphate.ListObject).HasError)
                        {
                            // The user clicks the parameter cell and picks sulfate in the picker.
                            parametersRefused = true;
                            // The posted click opens the ParameterPickerForm, which the picker
                            // branch answers with SO4; after that the cell holds a parameter and a
                            // later pass clicks Next.
                            wizard.BeginInvoke(new MethodInvoker(() => ClickCell(grid, sulphate.Cells["DestinationParameter"])));
                        }
                        else
                        {
                            Click(wizard, next);
                        }
                        return true;
                    }
                    if (step is UnitMappingStep units)
                    {
                        UltraGrid grid = ProductShell.Field<UltraGrid>(units, "ultraGrid");
                        foreach (UnitMapping unit in grid.Rows.Cast<UltraGridRow>().Select(r => r.ListObject).Cast<UnitMapping>())
                        {
                            // When the step left L2's ug/L unmatched, it is mapped to the unit
                            // item with short name µg/L; First throws if no such item exists.
                            if (unit.SourceMappedUnit == null && unit.SourceUnitName == "ug/L")
                            {
                                unit.SourceMappedUnit = UnitManager.GetAllUnitItems().First(u => u.ShortName == "µg/L");
                            }
                        }
                        Click(wizard, next);
                        return true;
                    }
                    if (step is CleanUpStep cleanUp)
                    {
                        // Keep the old tables under new names, with views of the old names in
                        // their place.
                        ProductShell.Field<RadioButton>(cleanUp, "radioButtonKeep").Checked = true;
                        ProductShell.Field<CheckBox>(cleanUp, "checkBoxAddViews").Checked = true;
                        Click(wizard, next);
                        return true;
                    }
                    // The start page, the Samples mapping and the migrate step need no input here.
                    Click(wizard, next);
                    return true;
                };

                bool refresh;
                // SampleDataMigration opens the wizard and returns whether the data was moved;
                // refresh is not checked.
                bool migrated = ChemistryServices.Samples.SampleDataMigration(out refresh);
                // On failure the message lists every dialog the answerer saw.
                Assert.True(migrated, project.Dialogs.All);
                Assert.True(analysisRefused, "the unmapped QC flag was not refused");
                Assert.True(parametersRefused, "the unmapped sulphate was not refused");
                Assert.Equal(new[]
                    {
                        "MigrationStartPage", "SampleDataMappingStep:Samples", "SampleDataMappingStep:Analysis", "ParametersMappingStep",
                        "UnitMappingStep", "CleanUpStep", "MigrateStep"
                    }, seen);

                // The samples with their stations, dates and comments.
                DataTable samples = CoreServices.QueryExecuter.ExecuteDataTable(
                    Query.Select(KnownFields.Sample.Id, KnownFields.Sample.Name, KnownFields.Sample.StationId, KnownFields.Sample.SampleDate, KnownFields.Sample.Comment)
                        .OrderByAscending(KnownFields.Sample.Name));
                // Rows are ordered by name, so row 0 is L1 and row 1 is L2. By position, the
                // columns are Id, Name, StationId, SampleDate and Comment.
                Assert.Equal(new[] { "L1", "L2" }, samples.Rows.Cast<DataRow>().Select(r => r[1].ToString()));
                Assert.Equal(project.StationIds[0], Convert.ToInt32(samples.Rows[0][2]));
                Assert.Equal(project.StationIds[1], Convert.ToInt32(samples.Rows[1][2]));
                Assert.Equal(new DateTime(2019, 5, 14), Convert.ToDateTime(samples.Rows[0][3]));
                Assert.Equal("autumn round", samples.Rows[1][4]);

                // The analyses on their parameters, L2's calcium converted from 45000 ug/L to
                // 45 mg/L, the lab flag in the QC flag.
                DataTable analyses = CoreServices.QueryExecuter.ExecuteDataTable(
                    Query.Select(KnownFields.Sample.Name, KnownFields.Parameter.ShortName, KnownFields.SampleAnalysis.Value, KnownFields.SampleAnalysis.QCFlag,
                            KnownFields.SampleAnalysis.Qualifier, KnownFields.SampleAnalysis.MDL)
                        .InnerJoin(KnownTables.Sample, KnownTables.SampleAnalysis, Condition.Equal(KnownFields.Sample.Id, KnownFields.SampleAnalysis.SampleId))
                        .InnerJoin(KnownTables.SampleAnalysis, KnownTables.Parameter, Condition.Equal(KnownFields.SampleAnalysis.ParameterId, KnownFields.Parameter.Id)));
                // Each key is the sample name with the parameter short name; ToDictionary throws
                // on a repeated key, so each sample must hold one analysis per parameter.
                var byKey = analyses.Rows.Cast<DataRow>().ToDictionary(r => r[0] + " " + r[1]);
                // Magnesium, which came in under its name with the CAS number, ends on Mg;
                // Sulphate ends on SO4.
                Assert.Equal(new[] { "L1 Ca", "L1 Mg", "L1 SO4", "L2 Ca", "L2 SO4" }, byKey.Keys.OrderBy(k => k));
                Assert.Equal(80.0, Convert.ToDouble(byKey["L1 Ca"][2]), 6);
                Assert.Equal(20.0, Convert.ToDouble(byKey["L1 Mg"][2]), 6);
                // The unit mapping converts 45000 ug/L to 45000 ÷ 1000 = 45 mg/L.
                Assert.Equal(45.0, Convert.ToDouble(byKey["L2 Ca"][2]), 6);
                // Column 3 is the QC flag, filled from lab_flag; column 4 holds the qualifier and
                // column 5 the MDL, taken from reporting_detection_limit.
                Assert.Equal("CHECK", byKey["L2 Ca"][3]);
                Assert.Equal("<", byKey["L2 SO4"][4]);
                Assert.Equal(0.5, Convert.ToDouble(byKey["L2 SO4"][5]), 6);

                // The old tables kept under new names, views of the old names reading the new
                // tables, and the migration no longer offered.
                Assert.True(CoreServices.Data.General.TableExists("Old_parameter_sample", true));
                Assert.True(CoreServices.Data.General.TableExists("Old_parameter_result", true));
                Assert.False(CoreServices.Data.General.TableExists("parameter_sample"));
                Assert.True(CoreServices.Data.General.TableExists("parameter_sample", true));
                Assert.True(CoreServices.Data.General.TableExists("parameter_result", true));
                // Reading through the old name gives back both samples with their comments.
                Assert.Equal(new[] { "L1 spring round", "L2 autumn round" }, Sql("SELECT sample_id, comment FROM parameter_sample ORDER BY sample_id").Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]));
                // The view reads the new tables, so L2's calcium shows the converted 45 and not
                // 45000, and the sulphate row shows the short name SO4, which sorts after Ca.
                // InvariantCulture keeps 0.4 written with a point.
                Assert.Equal(new[] { "L2 Ca 45", "L2 SO4 0.4" }, Sql("SELECT sample_id, chemical_name, result_value FROM parameter_result WHERE sample_id = 'L2' ORDER BY chemical_name").Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1] + " " + Convert.ToDouble(r[2]).ToString(System.Globalization.CultureInfo.InvariantCulture)));
                Assert.False(ChemistryServices.Samples.IsMigrationCandidate());
            }
        }

        [Fact]
        public void AnalysisMigrationReadsTheUnitColumnUnderTheNameOfTheFieldItIsMappedTo()
        {
            // extend adds a text field Unit to SYS_SampleAnalysis before the project opens, giving
            // result_unit a destination.
            using (var project = LegacyProject("MigrationUnit", template => template.GetTableByName("SYS_SampleAnalysis").AddNewField("Unit", DataType.String).Size = 20))
            {
                // The sample L1 exists beforehand; the old result names it by sample_id, and the
                // stored row must carry its Id.
                int sampleId = ChemistryServices.Samples.AddSample(project.StationIds[0], "L1").Id;
                Table oldResults = BaseServices.TemplateService.GetTableByName("parameter_result");
                Field F(string name) => oldResults.GetFieldByName(name);
                Field unit = KnownTables.SampleAnalysis["Unit"];
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { F("sample_id"), F("chemical_name"), F("result_value"), F("result_unit") }, "L1", "Ca", 45000.0, "ug/L"));
                // The old unit column goes into the project's Unit field.
                var migration = new SampleAnalysisMigration(F("result_unit"))
                {
                    SourceDestinationMapping = new List<MappingSourceDestination>
                    {
                        new MappingSourceDestination { SourceField = F("sample_id"), DestinationField = KnownFields.SampleAnalysis.SampleId },
                        new MappingSourceDestination { SourceField = F("chemical_name"), DestinationField = KnownFields.SampleAnalysis.ParameterId },
                        new MappingSourceDestination { SourceField = F("result_value"), DestinationField = KnownFields.SampleAnalysis.Value },
                        new MappingSourceDestination { SourceField = F("result_unit"), DestinationField = unit },
                    },
                    ChemicalParameterMappingTable = new List<ChemicalParameterMapping> { new ChemicalParameterMapping { SourceChemicalName = "Ca", DestinationParameter = KnownParameters.GetParameter(ParameterNames.Ca) } },
                    UnitMappingTable = new List<UnitMapping> { new UnitMapping { SourceUnitName = "ug/L", SourceMappedUnit = UnitManager.GetAllUnitItems().First(u => u.ShortName == "µg/L") } },
                };

                // Migrate runs directly, with no wizard and no dialogs.
                migration.Migrate();

                DataTable analyses = CoreServices.QueryExecuter.ExecuteDataTable(
                    Query.Select(KnownFields.SampleAnalysis.Value, unit).Where(Condition.Equal(KnownFields.SampleAnalysis.SampleId, sampleId)));
                // 45000 ug/L, mapped to µg/L, is stored as 45, while the Unit field keeps the
                // source text ug/L.
                Assert.Equal(45.0, Convert.ToDouble(analyses.Rows.Cast<DataRow>().Single()[0]), 6);
                Assert.Equal("ug/L", analyses.Rows[0][1]);
            }
        }

        [Fact]
        public void AnalysisMigrationLeavesOutTheRowOfAChemicalWithoutAMapping()
        {
            using (var project = LegacyProject("MigrationUnmapped"))
            {
                // The old results name this sample by L1; only the Ca row has a parameter to go
                // to.
                int sampleId = ChemistryServices.Samples.AddSample(project.StationIds[0], "L1").Id;
                Table oldResults = BaseServices.TemplateService.GetTableByName("parameter_result");
                Field F(string name) => oldResults.GetFieldByName(name);
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { F("sample_id"), F("chemical_name"), F("result_value") }, "L1", "Ca", 80.0));
                // Xx has no entry in the parameter mapping.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { F("sample_id"), F("chemical_name"), F("result_value") }, "L1", "Xx", 5.0));
                // Only Ca has an entry in the parameter mapping.
                var migration = new SampleAnalysisMigration(null)
                {
                    SourceDestinationMapping = new List<MappingSourceDestination>
                    {
                        new MappingSourceDestination { SourceField = F("sample_id"), DestinationField = KnownFields.SampleAnalysis.SampleId },
                        new MappingSourceDestination { SourceField = F("chemical_name"), DestinationField = KnownFields.SampleAnalysis.ParameterId },
                        new MappingSourceDestination { SourceField = F("result_value"), DestinationField = KnownFields.SampleAnalysis.Value },
                    },
                    ChemicalParameterMappingTable = new List<ChemicalParameterMapping> { new ChemicalParameterMapping { SourceChemicalName = "Ca", DestinationParameter = KnownParameters.GetParameter(ParameterNames.Ca) } },
                };

                migration.Migrate();

                DataTable analyses = CoreServices.QueryExecuter.ExecuteDataTable(Query.Select(KnownFields.SampleAnalysis.SampleId, KnownFields.SampleAnalysis.Value));
                // The select reads every analysis in the project, so a single row shows that the
                // Xx row was left out entirely; 80 prints as "80".
                Assert.Equal(new[] { sampleId + " 80" }, analyses.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]));
            }
        }
    }
}
