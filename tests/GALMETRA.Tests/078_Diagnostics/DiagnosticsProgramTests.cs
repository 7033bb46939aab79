/*
 * Starts the diagnostics program through its assembly entry point and drives its window with a
 * WinForms timer. The timer ticks on this thread's message loop while the program runs. The first
 * tick that finds MainForm records the selected profile and clicks Run All. Later ticks wait until
 * Run All is enabled again, then read each grid row's Status and close the form, which lets
 * EntryPoint.Invoke return to the assertions.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.Diagnostics;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace GALMETRA.Tests.Diagnostics
{
    public class DiagnosticsProgramTests
    {
        // The program's start opens the window on the Standard profile; Run All runs its four
        // checks, none failing in the test's folder (free disk space may only warn).
        [Fact]
        public void TheProgramOpensTheStandardProfileAndRunAllRunsItsChecks()
        {
            string profile = null;
            string[] statuses = null;
            bool clicked = false;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                MainForm form = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
                if (form == null) return;
                var runAll = (Button)form.Controls.Find("ultraButtonRunAll", true).Single();
                if (!clicked)
                {
                    clicked = true;
                    profile = form.Controls.Find("comboBoxProfile", true).Single().Text;
                    runAll.PerformClick();
                    return;
                }
                // The button is disabled while the checks run, so the tick reads an enabled button
                // as a finished run.
                if (!runAll.Enabled) return;
                var grid = (UltraGrid)form.Controls.Find("ultraGridDiagnostics", true).Single();
                statuses = grid.Rows.Select(r => r.Cells["Status"].Text).ToArray();
                timer.Stop();
                form.Close();
            };
            timer.Start();

            typeof(MainForm).Assembly.EntryPoint.Invoke(null, null);

            timer.Dispose();
            Assert.Equal("Standard", profile);
            Assert.Equal(4, statuses.Length);
            Assert.DoesNotContain("Error", statuses);
        }
    }
}
