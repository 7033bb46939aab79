using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.AquaChem;
using GALMETRA.DataManagement.AquaChem.Views;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using Xunit;

namespace GALMETRA.Tests.AquaChem
{
    /// <summary>
    /// The project commands of the AquaChem shell on a SQLite project, from its menus.
    /// </summary>
    public class AquaChemProjectJobsTests
    {
        [Fact]
        public void AnOpenProjectClosesAndReopensFromTheRecentList()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                string file = shell.NewProject("Wells");

                // What Open Project does with the file chosen in its dialog.
                CoreServices.Project.OpenProjectFile(file);
                Assert.True(CoreServices.Project.ProjectIsOpened, shell.Seen);
                Assert.Contains("[Wells]", ShellForm.Instance.Text);

                shell.Command("Close Project").PerformClick();
                Assert.False(CoreServices.Project.ProjectIsOpened);

                var recent = (ToolStripMenuItem)shell.Command("Re-open Project");
                recent.DropDownItems.Cast<ToolStripItem>().First(i => i.Text.EndsWith(file)).PerformClick();
                Assert.True(CoreServices.Project.ProjectIsOpened, shell.Seen);
                Assert.Equal("Wells", CoreServices.Project.CurrentProject.Name);
            }
        }

        [Fact]
        public void ABackupRestoredIntoAnotherFolderOpensItsOwnDatabase()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                string file = shell.NewProject("Wells");
                CoreServices.Project.OpenProjectFile(file);
                string backup = Path.Combine(shell.Folder, "Wells.bakx");

                shell.FileName = backup;
                shell.Command("Backup Project").PerformClick();
                Assert.True(File.Exists(backup), shell.Seen);
                CoreServices.Project.CloseProject();
                // The original is gone: only the restored copy can open.
                Directory.Delete(Path.GetDirectoryName(file), true);

                string restored = Path.Combine(shell.Folder, "Restored");
                shell.Handle = (form, ticks) =>
                {
                    if (!(form is OpenFromBackupForm restore) || ticks < 2) return false;
                    restore.BackupFilePath = backup;
                    restore.RestoreFolder = restored;
                    ProductShell.Click(restore.AcceptButton);
                    return true;
                };
                shell.Command("Restore Database from Backup").PerformClick();

                Assert.True(CoreServices.Project.ProjectIsOpened, shell.Seen);
                Assert.Equal(restored, CoreServices.Project.CurrentProject.ProjectFolderPath);
                Assert.Equal(restored, CoreServices.Project.CurrentProject.DataSource);
            }
        }
    }
}
