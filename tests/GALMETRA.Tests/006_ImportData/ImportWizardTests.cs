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
using GALMETRA.DataManagement.ImportData;
using Xunit;

namespace GALMETRA.Tests.ImportData
{
    /// <summary>
    /// Moves a FormWizard on: each step shown is given once to its script, then Next is pressed
    /// (posted, so that the windows Next opens are handed over too). Other windows go to the dialog
    /// script, or are recorded and closed.
    /// </summary>
    internal sealed class WizardDriver
    {
        private readonly Dictionary<Type, Action<WizardUserControl>> m_steps;
        private readonly HashSet<WizardUserControl> m_done = new HashSet<WizardUserControl>();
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
                if (step == null || !m_done.Add(step))
                {
                    return;
                }
                Steps.Add(step.GetType().Name);
                if (m_steps.TryGetValue(step.GetType(), out Action<WizardUserControl> script))
                {
                    script(step);
                }
                wizard.BeginInvoke(new MethodInvoker(() => typeof(FormWizard).GetMethod("ButtonNext_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard, new object[] { null, EventArgs.Empty })));
                return;
            }
            if (form is FormShowLogBox logBox)
            {
                // The problems are accepted with the choices the log offers first.
                Logs.AddRange(logBox.ValidationLogs);
                logBox.DialogResult = DialogResult.OK;
                logBox.Close();
                return;
            }
            Dialogs.Add(ImportProject.MessageText(form));
            form.Close();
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
        /// The shell's Import Data, General Data command on a csv of stations: the comma delimiter
        /// picked, the station table mapped by name, the station whose X is not a number reported as
        /// one without coordinates and imported without them, all in one run.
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
                    { typeof(DataMappingView), s => ((DataMappingView)s).AddParentAndTableTabs(BaseServices.TemplateService.Template.GetTableByName("station").Alias, null) },
                });

                ImportProject.RunModal(ImportProject.ImportCommand("General Data..."), driver.Tick);

                Assert.Equal(new[] { "DataSourceView", "DataMappingView", "ImportExecutionView" }, driver.Steps);
                Assert.Empty(driver.Dialogs);
                // X "abc" is no number: the station is reported as one without coordinates.
                ValidationLog log = Assert.Single(driver.Logs);
                Assert.Contains(log.ValidationData.Rows.Cast<DataRow>(), r => r.ItemArray.Contains("MW-3"));
                DataTable stations = CoreServices.Data.General.GetTableData("station");
                Assert.Equal(new[] { "MW-1 1.5", "MW-2 3", "MW-3 " }, stations.Rows.Cast<DataRow>().Select(r => r["Name"] + " " + r["X"]));
            }
        }
    }
}
