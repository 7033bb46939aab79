using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.AquiferTestModule;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace GALMETRA.Tests.AquiferTest
{
    public class AquiferTestJobTests
    {
        [Fact]
        public void TheAquiferTestCommandAsksForTheProgramThenForTheQueriesToMap()
        {
            string previousPath = UserSettings.Default.AquiferTestPath;
            using (var shell = new ProductShell(new TestProduct("AquiferTestJob", new[] { "GALMETRA.DataManagement.AquiferTestModule.dll" }, "SQLite")))
            {
                try
                {
                    CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                    // The program is not installed: the command asks where it is.
                    UserSettings.Default.AquiferTestPath = "";
                    string program = Path.Combine(shell.Folder, "WH_AquiferTest4.exe");
                    File.WriteAllText(program, "");
                    shell.FileName = program;

                    string[] mapping = null;
                    shell.Handle = (form, ticks) =>
                    {
                        if (!(form is PumpingTestView)) return false;
                        if (ticks < 3) return true;
                        if (mapping == null)
                        {
                            var grid = ProductShell.Controls(form).OfType<UltraGrid>().Single(g => g.Name == "ultraGridPumpingWellsMapping");
                            mapping = grid.Rows.Select(r => r.Cells[0].Text).ToArray();
                            // Analyze with no query chosen asks for the pumping wells query first.
                            ProductShell.Click(ProductShell.Controls(form).OfType<Button>().Single(b => b.Name == "buttonAnalyze"));
                            return true;
                        }
                        return !shell.Dialogs.Texts.Any(t => t.StartsWith("QueryPickerForm"));
                    };
                    shell.Command("AquiferTest").PerformClick();

                    Assert.Equal(program, UserSettings.Default.AquiferTestPath);
                    Assert.True(mapping != null, shell.Dialogs.All);
                    Assert.Equal(new[] { "Name *", "X/Easting *", "Y/Northing *", "Screen Diameter", "Borehole Diameter", "Elevation" }, mapping);
                    Assert.Contains(shell.Dialogs.Texts, t => t.StartsWith("QueryPickerForm"));
                }
                finally
                {
                    UserSettings.Default.AquiferTestPath = previousPath;
                    UserSettings.Default.Save();
                }
            }
        }
    }
}
