using System;
using System.Collections.Generic;
using System.IO;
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
        /// <summary>
        /// "Manage Databases" in a shell with the module: what look reads from the manager once it
        /// stands (the picker looks for SQL servers in the background; the view stays open until
        /// that search is done; a look that returns null is asked again on the next tick).
        /// </summary>
        private static string Open(string name, Func<Form, string> look)
        {
            using (var shell = new ProductShell(new TestProduct(name, new[] { "GALMETRA.DataManagement.DatabaseManager.dll" }, "SQLite")))
            {
                string seen = null;
                shell.Handle = (form, ticks) =>
                {
                    if (!(form is ManageDatabasesView)) return false;
                    var servers = ProductShell.Controls(form).Single(c => c.GetType().Name == "SQLServerConnectionView");
                    if (ticks < 3 || (bool)ProductShell.Field<object>(servers, "m_presenter").GetType().GetProperty("IsBusy").GetValue(ProductShell.Field<object>(servers, "m_presenter"))) return true;
                    seen = look(form);
                    return seen == null;
                };

                shell.Command("Manage Databases").PerformClick();

                Assert.True(seen != null, shell.Seen);
                return seen;
            }
        }

        [Fact]
        public void TheManageDatabasesCommandOpensTheManagerOnServerDatabasesOnly()
        {
            string seen = Open("DatabaseManagerTest", form =>
            {
                var picker = form.Controls.OfType<DataSourcePicker>().Single();
                var grid = form.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<UltraGrid>()).Single();
                return form.Text + "|" + picker.DataSourceType + "|" + (grid.Rows?.Count ?? 0);
            });

            // SQLite projects are files: the manager lists server databases alone.
            Assert.Equal("Manage Databases|Microsoft SQLServer|0", seen);
        }

        // With SQL Server authentication chosen, the user name and password show inside the
        // picker's authentication panel.
        [Fact]
        public void SqlServerAuthenticationShowsTheUserNameAndPassword()
        {
            string seen = Open("DatabaseManagerCredentials", form =>
            {
                ProductShell.Find<RadioButton>(form, "radioButtonSQLServerAuthentication").Checked = true;
                Panel credentials = ProductShell.Find<Panel>(form, "panelCredentials");
                return credentials.Enabled + " " + (credentials.Bottom <= credentials.Parent.ClientSize.Height);
            });

            Assert.Equal("True True", seen);
        }

        // A project delete with its folder, on a server that cannot be reached: the project stays,
        // and so does its folder.
        [Fact]
        public void AFailedProjectDeleteKeepsTheProjectFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.Shell", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            ManageDatabasesViewPresenter presenter = null;
            string seen = Open("DatabaseManagerDeleteProject", form =>
            {
                if (presenter == null)
                {
                    ProductShell.Field<ToolStripComboBox>(form, "toolStripComboBox").SelectedIndex = 1;
                    ((ManageDatabasesView)form).FoldersToDelete = new List<string> { folder };
                    presenter = ProductShell.Field<ManageDatabasesViewPresenter>(form, "_presenter");
                    presenter.DeleteProject(1);
                    return null;
                }
                return presenter.IsBusy ? null : Directory.Exists(folder).ToString();
            });

            Assert.Equal("True", seen);
        }
    }
}
