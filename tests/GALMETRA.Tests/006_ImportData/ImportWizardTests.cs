using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.Core.Units;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportData;
using GALMETRA.DataManagement.ImportData.Interfaces;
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

        public void Tick(Form form)
        {
            if (form is FormWizard wizard)
            {
                WizardUserControl step = All(wizard).OfType<WizardUserControl>().FirstOrDefault(c => c.Visible);
                if (step == null || m_posted)
                {
                    return;
                }
                if (!m_done.Add(step))
                {
                    // Next has run and the step is still shown: the run ends here.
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
                m_posted = true;
                wizard.BeginInvoke(new MethodInvoker(() =>
                {
                    typeof(FormWizard).GetMethod("ButtonNext_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard, new object[] { null, EventArgs.Empty });
                    m_posted = false;
                }));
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
            Button go = Find<Button>(logBox, "buttonContinue");
            (go.Enabled ? go : Find<Button>(logBox, "buttonCancel")).PerformClick();
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return All(root).OfType<T>().Single(c => c.Name == name);
        }

        public static IEnumerable<Control> All(Control c)
        {
            yield return c;
            foreach (Control child in c.Controls)
            {
                foreach (Control d in All(child))
                {
                    yield return d;
                }
            }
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
                ImportProject.LoadModule("GALMETRA.DataManagement.ImportData.dll");
                string csv = Path.Combine(project.Folder, "stations.csv");
                File.WriteAllLines(csv, new[] { "Name,X,Y", "MW-1,1.5,2.5", "MW-2,3,4", "MW-3,abc,5" });
                var driver = new WizardDriver(new Dictionary<Type, Action<WizardUserControl>>
                {
                    { typeof(DataSourceView), s => { ((DataSourceView)s).SelectFiles(csv); WizardDriver.Find<CheckBox>(s, "checkBoxComma").Checked = true; } },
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
    }
}
