/*
 * Checks that the program-level modeling settings page saves only what it has shown. Saved without
 * being displayed, it leaves the stored PHREEQC paths as they were. Once shown, it loads the
 * stored path into its box and saves an edit of it. Both stored paths are put back in the finally
 * block.
 */
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.SampleModule.Views;
using Xunit;

namespace GALMETRA.Tests.SampleModule
{
    public class ProgramModelingSettingsTests
    {
        [Fact]
        public void AnUnshownPageKeepsTheStoredPathsAndAShownOneSavesTheEnteredPaths()
        {
            string oldPath = UserSettings.Default.PHREEQCPath, oldIPath = UserSettings.Default.PHREEQCIPath;
            try
            {
                // Known values are stored first so the test can tell a kept path from an
                // overwritten one.
                UserSettings.Default.PHREEQCPath = "/opt/phreeqc/phreeqc.exe";
                UserSettings.Default.PHREEQCIPath = "/opt/phreeqc/phreeqci.exe";

                using (var page = new ProgramModelingSettings())
                {
                    // The page has never been shown here; SaveChanges still succeeds and the
                    // stored path is unchanged.
                    Assert.True(page.SaveChanges());
                    Assert.Equal("/opt/phreeqc/phreeqc.exe", UserSettings.Default.PHREEQCPath);

                    using (var form = new Form())
                    {
                        form.Controls.Add(page);
                        form.Show();
                        // The text box is read by reflection from the page's private instance
                        // field.
                        var text = (TextBox)typeof(ProgramModelingSettings)
                            .GetField("textBoxPHREEQCPath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
                        // Showing the page fills its box from the stored path.
                        Assert.Equal("/opt/phreeqc/phreeqc.exe", text.Text);

                        text.Text = "/usr/local/bin/phreeqc.exe";
                        Assert.True(page.SaveChanges());
                    }
                }
                // Only the edited PHREEQC path changes; the PHREEQCI path, whose box was left
                // alone, keeps its stored value.
                Assert.Equal("/usr/local/bin/phreeqc.exe", UserSettings.Default.PHREEQCPath);
                Assert.Equal("/opt/phreeqc/phreeqci.exe", UserSettings.Default.PHREEQCIPath);
            }
            finally
            {
                UserSettings.Default.PHREEQCPath = oldPath;
                UserSettings.Default.PHREEQCIPath = oldIPath;
            }
        }
    }
}
