/*
 * Computes saturation indices and activities for the checked samples with the chosen thermodynamic
 * database and lists one line per sample with its outcome. It reuses the base dialog's layout but
 * hides OK, so the window only runs calculations and is closed with Cancel, which is renamed
 * Close. Each calculation goes through the chemistry modeling service, and the sample list is then
 * reloaded.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Modeling;
using CoreChemistry = GALMETRA.DataManagement.Core.Services.ChemicalServices;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// Runs PHREEQC on the checked samples with the chosen thermodynamic database; the saturation
    /// indices and activities it returns are stored as the samples' modeled parameters. Each
    /// sample's outcome is listed.
    /// </summary>
    public class SaturationIndiciesAndActivitesForm : SampleDialog
    {
        private readonly ThermodynamicDatabaseBox comboBoxDatabase = new ThermodynamicDatabaseBox();
        private readonly SampleChecklist listSamples = new SampleChecklist();
        private readonly Button buttonRun = new Button { Text = "Calculate" };
        private readonly ListView listResults = new ListView { View = View.Details, FullRowSelect = true };

        public SaturationIndiciesAndActivitesForm() : base("Saturation Indices and Activities", 520)
        {
            AddRow("Database:", comboBoxDatabase);
            AddRow("Samples:", listSamples, 140);
            AddRow(null, buttonRun);
            AddRow(null, listResults, 140);
            // Accept is never called because OK is hidden; the form does its work only through the
            // Calculate button.
            buttonOk.Visible = false;
            buttonCancel.Text = "Close";
            listResults.Columns.Add("Sample", 150);
            listResults.Columns.Add("Result", 330);
            buttonRun.Click += (s, e) => Run();
        }

        private void Run()
        {
            try
            {
                var database = comboBoxDatabase.Database;
                if (database == null || listSamples.CheckedSamples.Count == 0)
                {
                    Messaging.ShowInformationMessage("Choose the database and at least one sample.");
                    return;
                }
                listResults.Items.Clear();
                // The cursor is put back in the finally block, so an exception cannot leave the
                // wait cursor showing.
                Cursor = Cursors.WaitCursor;
                // Progress<T> captures the UI synchronization context when it is created here, so
                // each report is posted back to the UI thread, where adding to the ListView is
                // allowed.
                var progress = new Progress<SimulationResult>(r =>
                    listResults.Items.Add(new ListViewItem(new[] { r.Sample?.Name, r.Success ? "Calculated" : r.Error })));
                CoreChemistry.Modeling.CalculateSaturationIndices(listSamples.CheckedSamples, progress, database, CancellationToken.None);
                // Pumps pending messages so that reports posted by Progress<T> can reach the list
                // before the sample list is reloaded.
                Application.DoEvents();
                ChemistryServices.SampleList.ReloadList();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
