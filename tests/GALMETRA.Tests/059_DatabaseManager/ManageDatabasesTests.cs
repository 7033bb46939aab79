using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.DatabaseManager;
using GALMETRA.DataManagement.DomainModel;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace GALMETRA.Tests.DatabaseManager
{
    public class ManageDatabasesTests
    {
        [Fact]
        public void TheManageDatabasesCommandOpensTheManagerOnServerDatabasesOnly()
        {
            using (var product = new LoadedProduct("DatabaseManagerTest", "GALMETRA.DataManagement.DatabaseManager.dll"))
            using (var dialogs = new DialogAnswerer())
            {
                string seen = null;
                dialogs.Handle = (form, ticks) =>
                {
                    if (!(form is ManageDatabasesView)) return false;
                    // The picker looks for SQL servers in the background; the view stays open until
                    // that search has reported (Mono has no server enumerator: a message says so).
                    if (ticks < 3 || (ticks < 40 && !dialogs.Texts.Any(t => t.StartsWith("MessageBoxForm")))) return true;
                    var picker = form.Controls.OfType<DataSourcePicker>().Single();
                    var grid = form.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<UltraGrid>()).Single();
                    seen = form.Text + "|" + picker.DataSourceType + "|" + (grid.Rows?.Count ?? 0);
                    return false;
                };

                product.Command("Manage Databases").PerformClick();

                // SQLite projects are files: the manager lists server databases alone.
                Assert.True(seen != null, dialogs.All);
                Assert.Equal("Manage Databases|Microsoft SQLServer|0", seen);
            }
        }
    }
}
