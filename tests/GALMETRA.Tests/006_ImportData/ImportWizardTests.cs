using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportData;
using GALMETRA.DataManagement.ImportData.Interfaces;
using GALMETRA.DataManagement.ImportData.Views;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ImportData.SmartMatching;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.DataSourceReader;
using Microsoft.CSharp;
using Xunit;

namespace GALMETRA.Tests.ImportData
{
    /// <summary>
    /// Moves a FormWizard on: each step shown is given once to its script, then Next is pressed
    /// (posted, so that the windows Next opens are handed over too); a step that Next does not
    /// leave ends the run. Other windows are recorded and closed.
    /// </summary>
    internal sealed class WizardDriver
    {
        private readonly Dictionary<Type, Action<WizardUserControl>> m_steps;
        private readonly HashSet<WizardUserControl> m_done = new HashSet<WizardUserControl>();
        private bool m_posted;
        public readonly List<string> Steps = new List<string>();
        public readonly List<string> Dialogs = new List<string>();
        public readonly List<ValidationLog> Logs = new List<ValidationLog>();

        public WizardDriver(Dictionary<Type, Action<WizardUserControl>> steps)
        {
            m_steps = steps;
        }

        /// <summary>
        /// Set by a step script that has posted work of its own (which may open windows); Next
        /// waits until it is cleared.
        /// </summary>
        public bool Hold;

        /// <summary>
        /// Handles a window other than the wizard and the validation log; false leaves it to be
        /// recorded and closed.
        /// </summary>
        public Func<Form, bool> Dialog;

        private WizardUserControl m_held;

        private readonly System.Diagnostics.Stopwatch m_sinceNext = new System.Diagnostics.Stopwatch();

        private readonly System.Diagnostics.Stopwatch m_sinceHeld = new System.Diagnostics.Stopwatch();

        private void PostNext(FormWizard wizard)
        {
            m_posted = true;
            wizard.BeginInvoke(new MethodInvoker(() =>
            {
                typeof(FormWizard).GetMethod("ButtonNext_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard, new object[] { null, EventArgs.Empty });
                m_sinceNext.Restart();
                m_posted = false;
            }));
        }

        public void Tick(Form form)
        {
            if (form is FormWizard wizard)
            {
                WizardUserControl step = ProductShell.Controls(wizard).OfType<WizardUserControl>().FirstOrDefault(c => c.Visible);
                if (step == null || m_posted)
                {
                    return;
                }
                if (m_held == step)
                {
                    // Next is pressed once the step's work is done (an import running on a busy
                    // machine keeps it disabled), or after a while in any case.
                    if (!Hold && (wizard.NextEnabled || m_sinceHeld.Elapsed.TotalSeconds > 20))
                    {
                        m_held = null;
                        PostNext(wizard);
                    }
                    return;
                }
                if (!m_done.Add(step))
                {
                    // Next has run and the step is still shown (a busy machine may take a while
                    // to finish its work): the run ends here.
                    if (m_sinceNext.Elapsed.TotalSeconds < 10)
                    {
                        return;
                    }
                    Steps.Add("stuck at " + step.GetType().Name);
                    m_posted = true;
                    wizard.BeginInvoke(new MethodInvoker(wizard.Close));
                    return;
                }
                Steps.Add(step.GetType().Name);
                if (m_steps.TryGetValue(step.GetType(), out Action<WizardUserControl> script))
                {
                    script(step);
                }
                m_held = step;
                m_sinceHeld.Restart();
                return;
            }
            if (Dialog != null && Dialog(form))
            {
                return;
            }
            if (form is FormShowLogBox logBox)
            {
                Logs.AddRange(logBox.ValidationLogs);
                Continue(logBox, Answers);
                return;
            }
            Dialogs.Add(ImportProject.MessageText(form));
            form.Close();
        }

        /// <summary>
        /// The choices made in the validation log, by the kind of question.
        /// </summary>
        public readonly Dictionary<ValidationLogActionRequiredType, ValidationUserSelection> Answers = new Dictionary<ValidationLogActionRequiredType, ValidationUserSelection>();

        /// <summary>
        /// Leaves the validation log with Continue, the given choices made, when it lets the user
        /// go on, else with Cancel.
        /// </summary>
        public static void Continue(FormShowLogBox logBox, Dictionary<ValidationLogActionRequiredType, ValidationUserSelection> answers = null)
        {
            foreach (ValidationLog log in logBox.ValidationLogs.Where(l => answers != null && answers.ContainsKey(l.ValidationLogResultActionRequiredType)))
            {
                log.ValidationUserSelection = answers[log.ValidationLogResultActionRequiredType];
            }
            // The state the list gives the button once its choices are made.
            typeof(FormShowLogBox).GetMethod("SetContinueButtonState", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(logBox, null);
            Button go = ProductShell.Find<Button>(logBox, "buttonContinue");
            (go.Enabled ? go : ProductShell.Find<Button>(logBox, "buttonCancel")).PerformClick();
        }
    }

    public class ImportWizardTests
    {
        /// <summary>
        /// The station table mapped by name; X and Y, in the project's length unit, given in
        /// that unit, as picked in the source unit lists.
        /// </summary>
        private static void MapStations(DataMappingView view)
        {
            Table station = BaseServices.TemplateService.Template.GetTableByName("station");
            view.AddParentAndTableTabs(station.Alias, null);
            var importer = (IDataImport)typeof(DataMappingView).GetField("_importer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            foreach (DataRow row in importer.DataMapping.MappingTables[station.Alias].Rows)
            {
                Field field = station.GetFieldByAlias(row["colDestination"].ToString());
                if (field.IsStationXorY() && field.UnitId > 0)
                {
                    row["colSourceUnit"] = UnitManager.GetUnitItem(field.UnitId).ShortName;
                }
            }
        }

        /// <summary>
        /// The shell's Import Data, General Data command on a csv of stations: the comma delimiter
        /// picked, the station table mapped by name with the unit of X and Y; the station whose X
        /// is not a number reported and its row rejected, the others imported, in one run.
        /// </summary>
        [Fact]
        public void GeneralImportWizardImportsStationsFromTheShellCommand()
        {
            using (var project = new ImportProject())
            {
                string csv = Path.Combine(project.Folder, "stations.csv");
                File.WriteAllLines(csv, new[] { "Name,X,Y", "MW-1,1.5,2.5", "MW-2,3,4", "MW-3,abc,5" });
                var driver = new WizardDriver(new Dictionary<Type, Action<WizardUserControl>>
                {
                    { typeof(DataSourceView), s => { ((DataSourceView)s).SelectFiles(csv); ProductShell.Find<CheckBox>(s, "checkBoxComma").Checked = true; } },
                    { typeof(DataMappingView), s => MapStations((DataMappingView)s) },
                });
                driver.Answers.Add(ValidationLogActionRequiredType.RemoveSourceTableRowsWithErrors, ValidationUserSelection.Reject);

                ImportProject.RunModal(ImportProject.ImportCommand("General Data..."), driver.Tick);

                Assert.Equal(new[] { "DataSourceView", "DataMappingView", "ImportExecutionView" }, driver.Steps);
                Assert.Empty(driver.Dialogs);
                // X "abc" is no number: the row is reported, then rejected.
                ValidationLog log = Assert.Single(driver.Logs);
                Assert.Equal(ValidationLogActionRequiredType.RemoveSourceTableRowsWithErrors, log.ValidationLogResultActionRequiredType);
                Assert.Equal("MW-3", Assert.Single(log.ValidationData.Rows.Cast<DataRow>())["Name"]);
                DataTable stations = CoreServices.Data.General.GetTableData("station");
                Assert.Equal(new[] { "MW-1 1.5 2.5", "MW-2 3 4" }, stations.Rows.Cast<DataRow>().Select(r => r["Name"] + " " + r["X"] + " " + r["Y"]));
            }
        }

        /// <summary>
        /// General Data on a csv whose header is on its second line: read from the header and
        /// start rows picked, its TOC column split into qualifier and value, and the value
        /// imported into the station's TOC.
        /// </summary>
        [Fact]
        public void GeneralImportReadsFromTheHeaderRowAndSplitsAColumn()
        {
            using (var project = new ImportProject())
            {
                string csv = Path.Combine(project.Folder, "survey.csv");
                File.WriteAllLines(csv, new[] { "Survey of 2024,,,", "Name,X,Y,TOC", "MW-1,1,2,<5.5", "MW-2,3,4,6" });
                var driver = new WizardDriver(new Dictionary<Type, Action<WizardUserControl>>
                {
                    { typeof(DataSourceView), s =>
                        {
                            ((DataSourceView)s).SelectFiles(csv);
                            ProductShell.Find<CheckBox>(s, "checkBoxComma").Checked = true;
                            ProductShell.Find<NumericUpDown>(s, "numericUpDownHeaderRow").Value = 2;
                            ProductShell.Find<CheckBox>(s, "checkBoxSplitString").Checked = true;
                            ProductShell.Find<ComboBox>(s, "comboBoxColumnToSplit").SelectedItem = "TOC";
                        } },
                    { typeof(DataMappingView), s =>
                        {
                            MapStations((DataMappingView)s);
                            var importer = (IDataImport)typeof(DataMappingView).GetField("_importer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s);
                            importer.DataMapping.MappingTables.Values.Single().Rows.Cast<DataRow>().Single(r => r["colDestination"].ToString() == "TOC")["colSource"] = "TOC_Value";
                        } },
                });

                ImportProject.RunModal(ImportProject.ImportCommand("General Data..."), driver.Tick);

                Assert.Equal(new[] { "DataSourceView", "DataMappingView", "ImportExecutionView" }, driver.Steps);
                Assert.Empty(driver.Dialogs);
                Assert.Equal(new[] { "MW-1 1 2 5.5", "MW-2 3 4 6" }, ImportProject.Rows("station", "Name", "X", "Y", "TOC"));
            }
        }

        /// <summary>
        /// The shell's Import Data, Images command: two pictures named after stations, put by
        /// station name into the station table's image field picked from the template.
        /// </summary>
        [Fact]
        public void ImagesNamedAfterStationsGoIntoTheStationImageField()
        {
            using (var project = new ImportProject(template =>
            {
                template.GetTableByName("station").AddNewField("Photo", DataManagement.Data.DataType.Image);
                template.AddNewTable("logo").AddNewField("Picture", DataManagement.Data.DataType.Image);
            }))
            {
                foreach (var (id, name) in new[] { ("1", "MW-1"), ("2", "MW-2") })
                {
                    CoreServices.Data.General.InsertDataIntoDB("station", new[] { "id", "name" }, new[] { id, name });
                    CoreServices.Data.General.InsertDataIntoDB("pstation", new[] { "ID", "SID", "prj_sys" }, new[] { CoreServices.Project.CurrentProject.Id.ToString(), id, CoreServices.Project.CurrentProject.Id.ToString() });
                }
                var files = new List<string>();
                foreach (var (name, color) in new[] { ("MW-1", System.Drawing.Color.Red), ("MW-2", System.Drawing.Color.Blue) })
                {
                    string file = Path.Combine(project.Folder, name + ".png");
                    using (var bitmap = new System.Drawing.Bitmap(4, 3))
                    {
                        using (var g = System.Drawing.Graphics.FromImage(bitmap))
                        {
                            g.Clear(color);
                        }
                        bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    files.Add(file);
                }
                Field photo = BaseServices.TemplateService.Template.GetTableByName("station").GetFieldByName("Photo");
                // The harmless mistake first: a field of a table without stations is refused.
                var picks = new Queue<Field>(new[] { BaseServices.TemplateService.Template.GetTableByName("logo").GetFieldByName("Picture"), photo });
                string warning = null;
                WizardDriver driver = null;
                driver = new WizardDriver(new Dictionary<Type, Action<WizardUserControl>>
                {
                    { typeof(SelectImages), s => ProductShell.Find<ListBox>(s, "listBoxFiles").Items.AddRange(files.ToArray()) },
                    { typeof(ConfigureImages), s =>
                        {
                            ((ConfigureImages)s).IsImportUsingStationName = true;
                            driver.Hold = true;
                            s.BeginInvoke(new MethodInvoker(() =>
                            {
                                while (picks.Count > 0)
                                    typeof(ConfigureImages).GetMethod("ButtonSelectField_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s, new object[] { null, EventArgs.Empty });
                                warning = ProductShell.Find<Label>(s, "labelWarning").Text;
                                driver.Hold = false;
                            }));
                        } },
                });
                driver.Dialog = form =>
                {
                    if (!(form is SelectTemplateObjectForm picker))
                    {
                        return false;
                    }
                    ProductShell.Controls(picker).OfType<TemplateTreeView>().Single().SelectField(picks.Dequeue());
                    picker.BeginInvoke(new MethodInvoker(ProductShell.Find<Button>(picker, "buttonOK").PerformClick));
                    return true;
                };

                ImportProject.RunModal(ImportProject.ImportCommand("Images..."), driver.Tick);

                Assert.Equal(new[] { "SelectImages", "ConfigureImages" }, driver.Steps);
                Assert.Equal(2, driver.Dialogs.Count);
                Assert.Contains("The chosen element is not a station table", driver.Dialogs[0]);
                Assert.Contains("Image successfully Imported", driver.Dialogs[1]);
                Assert.Equal("The data will be imported to the station related table. Samples and Sample Results will be created.", warning);
                DataTable stations = CoreServices.Data.General.GetTableData("station");
                var colors = stations.Rows.Cast<DataRow>().ToDictionary(r => (string)r["Name"], r =>
                {
                    using (var image = new System.Drawing.Bitmap(new MemoryStream((byte[])r["Photo"])))
                    {
                        return image.GetPixel(1, 1).ToArgb();
                    }
                });
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), colors["MW-1"]);
                Assert.Equal(System.Drawing.Color.Blue.ToArgb(), colors["MW-2"]);
            }
        }

        /// <summary>
        /// Maps the given source columns to fields of the tables' mapping tabs, as picked in their
        /// source lists.
        /// </summary>
        private static void MapColumns(DataMappingView view, Dictionary<string, Dictionary<string, string>> tables)
        {
            var importer = (IDataImport)typeof(DataMappingView).GetField("_importer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            foreach (var table in tables)
            {
                string alias = BaseServices.TemplateService.Template.GetTableByName(table.Key).Alias;
                foreach (DataRow row in importer.DataMapping.MappingTables[alias].Rows)
                {
                    Field field = BaseServices.TemplateService.Template.GetTableByName(table.Key).GetFieldByAlias(row["colDestination"].ToString());
                    row["colSource"] = table.Value.TryGetValue(field.Name, out string source) ? source : "";
                }
            }
        }

        /// <summary>
        /// Import Samples' steps on a csv of analysed values (station, sample, date, parameter,
        /// value, unit): the file read as comma-separated, the sample and value columns mapped and
        /// the unit column named.
        /// </summary>
        private static Dictionary<Type, Action<WizardUserControl>> SampleSteps(string csv)
        {
            return new Dictionary<Type, Action<WizardUserControl>>
            {
                { typeof(DataSourceView), s => { ((DataSourceView)s).SelectFiles(csv); ProductShell.Find<CheckBox>(s, "checkBoxComma").Checked = true; } },
                { typeof(DataMappingView), s =>
                    {
                        MapColumns((DataMappingView)s, new Dictionary<string, Dictionary<string, string>>
                        {
                            { "SYS_SampleAnalysis", new Dictionary<string, string> { { "Parameter_Id", "Parameter" }, { "Value", "Value" }, { "Sample_Id", "Sample" } } },
                            { "SYS_Sample", new Dictionary<string, string> { { "Name", "Sample" }, { "SampleDate", "Date" }, { "Station", "Station" } } },
                        });
                        ((ComboBox)typeof(DataMappingView).GetField("comboBoxUnitColumn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s)).SelectedItem = "Unit";
                    } },
            };
        }

        /// <summary>
        /// The shell's Import Data, Import Samples command on a csv of analysed values with their
        /// units: samples and their stations added, each value under the project parameter its
        /// name matches (the parameters tab left as matched); the active symbol group (by Ca)
        /// given the symbol a new value needs, and the new samples their symbols.
        /// </summary>
        [Fact]
        public void SamplesImportAddsSamplesAndTheirValues()
        {
            using (var project = new ImportProject())
            {
                ChemicalServices.Parameters.CreateNewMeasuredParameter("Ca", "Ca", null, null, null, null, null, null, null, null);
                ChemicalServices.Parameters.CreateNewMeasuredParameter("Mg", "Mg", null, null, null, null, null, null, null, null);
                ChemicalServices.Symbols.ApplySymbolGroup(ChemicalServices.Symbols.CreateSymbolGroup("By calcium", ChemicalServices.Parameters.GetParameter("Ca"), new List<Tuple<string, string, string>> { Tuple.Create("Low", "0", "11") }));
                string csv = Path.Combine(project.Folder, "samples.csv");
                File.WriteAllLines(csv, new[] { "Station,Sample,Date,Parameter,Value,Unit", "MW-1,S1,2024-01-02,Ca,10,mg/L", "MW-1,S1,2024-01-02,Mg,1.5,mg/L", "MW-2,S2,2024-01-03,Ca,12,mg/L" });
                var driver = new WizardDriver(SampleSteps(csv));
                driver.Answers.Add(ValidationLogActionRequiredType.StationMissingInDB_AppendOrReject, ValidationUserSelection.Append);

                ImportProject.RunModal(ImportProject.ImportCommand("Import Samples."), driver.Tick);

                Assert.Equal(new[] { "DataSourceView", "DataMappingView", "UnitMappingStep", "SymbolAssignmentStep", "ImportExecutionView" }, driver.Steps);
                Assert.Empty(driver.Dialogs);
                Assert.Equal(new[] { "MW-1", "MW-2" }, ImportProject.Rows("station", "Name"));
                Assert.Equal(new[] { "S1 MW-1", "S2 MW-2" }, CoreServices.Data.General.GetTableData("SYS_Sample").Rows.Cast<DataRow>()
                    .Select(r => r["Name"] + " " + BaseServices.Stations.GetStationById(Convert.ToInt32(r["Station"]), false).Name));
                int ca = ChemicalServices.Parameters.GetParameter("Ca").Id, mg = ChemicalServices.Parameters.GetParameter("Mg").Id;
                Assert.Equal(new[] { $"1 {ca} 10", $"1 {mg} 1.5", $"2 {ca} 12" }, ImportProject.Rows("SYS_SampleAnalysis", "Sample_Id", "Parameter_Id", "Value"));
                // Ca 12 is past the group's one range: its symbol is made, and each sample takes
                // the symbol of its Ca value.
                Assert.Equal(new[] { "1 Low", "2 Ca 11 - 22" }, ImportProject.Rows(KnownTables.Symbol.Name, "Id", "Label"));
                Assert.Equal(new[] { "S1 1", "S2 2" }, ImportProject.Rows(KnownTables.Sample.Name, "Name", "Symbol"));
            }
        }

        /// <summary>
        /// Import Samples on a csv whose values name a parameter the project does not hold: the
        /// unit step converts the other values and the import goes on.
        /// </summary>
        [Fact]
        public void ValueOfAParameterNotInTheProjectLeavesTheUnitStepGoing()
        {
            using (var project = new ImportProject())
            {
                ChemicalServices.Parameters.CreateNewMeasuredParameter("Ca", "Ca", null, null, null, null, null, null, null, null);
                string csv = Path.Combine(project.Folder, "samples.csv");
                File.WriteAllLines(csv, new[] { "Station,Sample,Date,Parameter,Value,Unit", "MW-1,S1,2024-01-02,Ca,10,mg/L", "MW-1,S1,2024-01-02,Zn,3,mg/L" });
                var driver = new WizardDriver(SampleSteps(csv));
                driver.Answers.Add(ValidationLogActionRequiredType.StationMissingInDB_AppendOrReject, ValidationUserSelection.Append);

                ImportProject.RunModal(ImportProject.ImportCommand("Import Samples."), driver.Tick);

                Assert.Equal(new[] { "DataSourceView", "DataMappingView", "UnitMappingStep", "SymbolAssignmentStep", "ImportExecutionView" }, driver.Steps);
                Assert.Empty(driver.Dialogs);
                Assert.Contains($"1 {ChemicalServices.Parameters.GetParameter("Ca").Id} 10", ImportProject.Rows("SYS_SampleAnalysis", "Sample_Id", "Parameter_Id", "Value"));
            }
        }

        /// <summary>
        /// Runs the shell's General Data command on a source, its mapping step given to the script.
        /// </summary>
        private static WizardDriver RunGeneralImport(string source, Action<DataMappingView, WizardDriver> map)
        {
            WizardDriver driver = null;
            driver = new WizardDriver(new Dictionary<Type, Action<WizardUserControl>>
            {
                { typeof(DataSourceView), s => { ((DataSourceView)s).SelectFiles(source.Split('|')); ProductShell.Find<CheckBox>(s, "checkBoxComma").Checked = true; } },
                { typeof(DataMappingView), s =>
                    {
                        // The mapping buttons open windows: their clicks are posted and Next waits.
                        driver.Hold = true;
                        s.BeginInvoke(new MethodInvoker(() => { map((DataMappingView)s, driver); driver.Hold = false; }));
                    } },
            });
            ImportProject.RunModal(ImportProject.ImportCommand("General Data..."), driver.Tick);
            return driver;
        }

        private static void Click(Control step, string name)
        {
            typeof(DataMappingView).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(step, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// General Data on an xlsx of stations: at the slider's strictest Smart Match maps X and Y
        /// alone, at its loosest its button maps Names to Name too; the mapping is saved as
        /// a .dts file and opened in a second run on a csv, then a legacy XML settings file in a
        /// third run.
        /// </summary>
        [Fact]
        public void XlsxImportMappingIsSavedAsDtsAndReloadedWithLegacyXml()
        {
            using (var project = new ImportProject())
            {
                string xlsx = GALMETRA.Tests.ImportChem.ChemicalImportTests.WriteWorkbook(project.Folder, new object[] { "Names", "X", "Y" }, new object[] { "MW-1", 1.5, 2.5 });
                string dts = Path.Combine(project.Folder, "stations.dts");
                var matched = new List<string>();
                WizardDriver first = RunGeneralImport(xlsx, (view, driver) =>
                {
                    var toolbar = ProductShell.Controls(view).OfType<SmartMatchToolbar>().Single();
                    toolbar.Threshold = 100;
                    MapStations(view);
                    var importer = (IDataImport)typeof(DataMappingView).GetField("_importer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                    Func<string> mapped = () => string.Join(",", importer.DataMapping.MappingTables.Values.Single().Rows.Cast<DataRow>().Where(r => r["colSource"].ToString().Length > 0 && r["colSource"].ToString() != "<None>").Select(r => r["colDestination"] + "=" + r["colSource"]));
                    matched.Add(mapped());
                    toolbar.Threshold = 50;
                    ProductShell.Controls(toolbar).OfType<Button>().Single().PerformClick();
                    matched.Add(mapped());
                    driver.Dialog = form => ImportProject.AnswerFileDialog(form, dts);
                    Click(view, "ButtonSaveFile_Click");
                    driver.Dialog = null;
                });
                Assert.Equal(new[] { "X=X,Y=Y", "Name=Names,X=X,Y=Y" }, matched);
                Assert.Contains("Name <- Names", Assert.Single(first.Dialogs));

                string csv = Path.Combine(project.Folder, "more.csv");
                File.WriteAllLines(csv, new[] { "Names,X,Y", "MW-2,3,4" });
                RunGeneralImport(csv, (view, driver) =>
                {
                    driver.Dialog = form => ImportProject.AnswerFileDialog(form, dts);
                    Click(view, "ButtonLoadFile_Click");
                    driver.Dialog = null;
                });

                string xml = Path.Combine(project.Folder, "legacy.xml");
                File.WriteAllText(xml, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<ArrayOfImportSettings>\n"
                    + "  <ImportSettings><TargetTableAlias>Station</TargetTableAlias><SourceFieldName>Names</SourceFieldName><TargetFieldAlias>Name</TargetFieldAlias></ImportSettings>\n"
                    + "  <ImportSettings><TargetTableAlias>Station</TargetTableAlias><SourceFieldName>X</SourceFieldName><SourceUnit>m</SourceUnit><TargetFieldAlias>X</TargetFieldAlias></ImportSettings>\n"
                    + "</ArrayOfImportSettings>\n");
                File.WriteAllLines(csv, new[] { "Names,X,Y", "MW-3,5,6" });
                RunGeneralImport(csv, (view, driver) =>
                {
                    driver.Dialog = form => ImportProject.AnswerFileDialog(form, xml);
                    Click(view, "ButtonLoadFile_Click");
                    driver.Dialog = null;
                });

                Assert.Equal(new[] { "MW-1 1.5 2.5", "MW-2 3 4", "MW-3 5 " }, ImportProject.Rows("station", "Name", "X", "Y"));
            }
        }

        /// <summary>
        /// General Data on two csv files naming the same station: the second file's row is a
        /// duplicate of the first's, rejected as chosen on the multi-file step (Replace is the
        /// step's default).
        /// </summary>
        [Fact]
        public void SecondFileOfAMultiFileImportRejectsItsDuplicates()
        {
            using (var project = new ImportProject())
            {
                string a = Path.Combine(project.Folder, "a.csv"), b = Path.Combine(project.Folder, "b.csv");
                File.WriteAllLines(a, new[] { "Name,X,Y", "MW-1,1,1", "MW-2,2,2" });
                File.WriteAllLines(b, new[] { "Name,X,Y", "MW-1,7,7" });
                var driver = new WizardDriver(new Dictionary<Type, Action<WizardUserControl>>
                {
                    { typeof(DataSourceView), s => { ((DataSourceView)s).SelectFiles(a, b); ProductShell.Find<CheckBox>(s, "checkBoxComma").Checked = true; } },
                    { typeof(DataMappingView), s => MapStations((DataMappingView)s) },
                    { typeof(MultiFileSettingsView), s => ProductShell.Find<ComboBox>(s, "comboBoxDuplicateAction").SelectedItem = ValidationUserSelection.Reject },
                });

                ImportProject.RunModal(ImportProject.ImportCommand("General Data..."), driver.Tick);

                Assert.Equal(new[] { "DataSourceView", "DataMappingView", "MultiFileSettingsView", "ImportExecutionView" }, driver.Steps);
                Assert.Equal(new[] { "MW-1 1 1", "MW-2 2 2" }, ImportProject.Rows("station", "Name", "X", "Y"));
            }
        }

        /// <summary>
        /// General Data on an Access database picked in the source step's file dialog: the
        /// Access reader cannot open it here (no OleDb provider), and the step says so.
        /// </summary>
        [Fact]
        public void AccessSourceIsRefusedOnTheSourceStep()
        {
            using (var project = new ImportProject())
            {
                string mdb = Path.Combine(project.Folder, "data.mdb");
                File.WriteAllBytes(mdb, new byte[16]);
                WizardDriver driver = null;
                driver = new WizardDriver(new Dictionary<Type, Action<WizardUserControl>>
                {
                    { typeof(DataSourceView), s =>
                        {
                            driver.Hold = true;
                            driver.Dialog = form => ImportProject.AnswerFileDialog(form, mdb);
                            s.BeginInvoke(new MethodInvoker(() =>
                            {
                                typeof(DataSourceView).GetMethod("ButtonSelectFile_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s, new object[] { null, EventArgs.Empty });
                                s.FindForm().Close();
                            }));
                        } },
                });

                ImportProject.RunModal(ImportProject.ImportCommand("General Data..."), driver.Tick);

                Assert.Contains("OleDb is not implemented", Assert.Single(driver.Dialogs));
                Assert.Empty(CoreServices.Data.General.GetTableData("station").Rows);
            }
        }

        /// <summary>
        /// The source step's Access reader in a program that runs with a product's configuration
        /// (its .exe.config): the refusal leaves a half-made OLE DB connection whose finalizer
        /// throws under Mono, and the program goes on past it.
        /// </summary>
        [Theory]
        [InlineData("GALMETRA.DataManagement.AquaChem.exe.config")]
        [InlineData("GALMETRA.DataManagement.ZALNEVEX.exe.config")]
        public void AnAccessSourceRefusedUnderAProductsConfigurationLeavesTheProgramRunning(string config)
        {
            string bin = Path.GetDirectoryName(typeof(MSAccessReader).Assembly.Location);
            string folder = Path.Combine(Path.GetTempPath(), "GalmetraOleDb" + Guid.NewGuid().ToString("N"));
            string program = Path.Combine(folder, "program.exe");
            Directory.CreateDirectory(folder);
            try
            {
                var compiler = new CompilerParameters(new[] { typeof(MSAccessReader).Assembly.Location, "System.dll", "System.Data.dll", "System.Xml.dll" }, program) { GenerateExecutable = true };
                Assert.False(new CSharpCodeProvider().CompileAssemblyFromSource(compiler, "class P { static void Main(string[] a) { try { new "
                    + typeof(MSAccessReader).FullName + "(a[0]).ReadData(); } catch (System.Exception e) { System.Console.Write(e.Message); }"
                    + " System.GC.Collect(); System.GC.WaitForPendingFinalizers(); System.Console.Write(\" | running\"); } }").Errors.HasErrors);
                File.Copy(Path.Combine(bin, config), program + ".config");
                var start = new ProcessStartInfo("mono", "\"" + program + "\" data.mdb") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
                start.EnvironmentVariables["MONO_PATH"] = bin;
                using (Process process = Process.Start(start))
                {
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    Assert.Equal("OleDb is not implemented. | running", output);
                    Assert.Equal(0, process.ExitCode);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Import Samples where two stations of the project bear the sample's station name: the
        /// import asks which one is meant, and the sample goes to the station picked.
        /// </summary>
        [Fact]
        public void AmbiguousStationOfASampleIsTheOnePicked()
        {
            using (var project = new ImportProject())
            {
                ChemicalServices.Parameters.CreateNewMeasuredParameter("Ca", "Ca", null, null, null, null, null, null, null, null);
                string projectId = CoreServices.Project.CurrentProject.Id.ToString();
                foreach (var (id, x) in new[] { ("1", "10"), ("2", "20") })
                {
                    CoreServices.Data.General.InsertDataIntoDB("station", new[] { "id", "name", "x" }, new[] { id, "MW-1", x });
                    CoreServices.Data.General.InsertDataIntoDB("pstation", new[] { "ID", "SID", "prj_sys" }, new[] { projectId, id, projectId });
                }
                string csv = Path.Combine(project.Folder, "samples.csv");
                File.WriteAllLines(csv, new[] { "Station,Sample,Date,Parameter,Value,Unit", "MW-1,S1,2024-01-02,Ca,10,mg/L" });
                var picked = new List<string>();
                var driver = new WizardDriver(SampleSteps(csv));
                driver.Dialog = form =>
                {
                    if (!(form is AmbiguousDataPickerForm picker))
                    {
                        return false;
                    }
                    var grid = ProductShell.Controls(picker).OfType<Infragistics.Win.UltraWinGrid.UltraGrid>().Single();
                    picked.AddRange(grid.Rows.Select(r => ((IStation)r.ListObject).X.ToString()));
                    grid.Rows[1].Selected = true;
                    picker.BeginInvoke(new MethodInvoker(ProductShell.Find<Button>(picker, "buttonOK").PerformClick));
                    return true;
                };

                ImportProject.RunModal(ImportProject.ImportCommand("Import Samples."), driver.Tick);

                Assert.Empty(driver.Dialogs);
                Assert.Equal(new[] { "10", "20" }, picked);
                Assert.Equal(new[] { "S1 2" }, ImportProject.Rows(KnownTables.Sample.Name, "Name", "Station"));
            }
        }
    }
}
