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
            using (var shell = new ProductShell(new TestProduct("DatabaseManagerTest", new[] { "GALMETRA.DataManagement.DatabaseManager.dll" }, "SQLite")))
            {
                string seen = null;
                shell.Handle = (form, ticks) =>
                {
                    if (!(form is ManageDatabasesView)) return false;
                    // The picker looks for SQL servers in the background; the view stays open until
                    // that search is done.
                    var servers = ProductShell.Controls(form).Single(c => c.GetType().Name == "SQLServerConnectionView");
                    if (ticks < 3 || (bool)ProductShell.Field<object>(servers, "m_presenter").GetType().GetProperty("IsBusy").GetValue(ProductShell.Field<object>(servers, "m_presenter"))) return true;
                    var picker = form.Controls.OfType<DataSourcePicker>().Single();
                    var grid = form.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<UltraGrid>()).Single();
                    seen = form.Text + "|" + picker.DataSourceType + "|" + (grid.Rows?.Count ?? 0);
                    return false;
                };

                shell.Command("Manage Databases").PerformClick();

                // SQLite projects are files: the manager lists server databases alone.
                Assert.True(seen != null, shell.Seen);
                Assert.Equal("Manage Databases|Microsoft SQLServer|0", seen);
            }
        }
    }
}
