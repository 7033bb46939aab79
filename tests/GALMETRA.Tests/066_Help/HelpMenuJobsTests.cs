/*
 * Drives the Help menu of the AquaChem shell through its commands and reads the dialog texts the
 * shell recorded. The three help-related user settings are read when each test's instance is
 * built. Dispose writes them back and saves them, and xUnit calls it after every test, so a test
 * may change them freely. Each dialog handler leaves a form alone until it has been open for two
 * ticks before pressing a button, and it returns false for every other form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.AquaChem;
using GALMETRA.DataManagement.HelpModule.Views;
using GALMETRA.DataManagement.Infrastructure.Library;
using Xunit;

namespace GALMETRA.Tests.Help
{
    /// <summary>
    /// The Help menu of the AquaChem shell, as a user clicks it here: no help file, no network
    /// and no mail program on this machine.
    /// </summary>
    public class HelpMenuJobsTests : IDisposable
    {
        /// <summary>
        /// These values are captured per test instance, before the test body runs, so Dispose has
        /// them to put back.
        /// </summary>
        private readonly bool m_helpSourceSelected = UserSettings.Default.HelpSourceSelected;
        private readonly bool m_useOnlineHelp = UserSettings.Default.UseOnlineHelp;
        private readonly string m_emailAddress = UserSettings.Default.UserEmailAddress;

        public void Dispose()
        {
            UserSettings.Default.HelpSourceSelected = m_helpSourceSelected;
            UserSettings.Default.UseOnlineHelp = m_useOnlineHelp;
            UserSettings.Default.UserEmailAddress = m_emailAddress;
            // Save persists the restored values, undoing any save the product made during the
            // test.
            UserSettings.Default.Save();
        }

        [Fact]
        public void ContentsAsksForTheHelpSourceOnceThenTellsThatNoHelpIsThere()
        {
            // Setting this to false makes the Contents command ask for the help source first.
            UserSettings.Default.HelpSourceSelected = false;
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                shell.Handle = (form, ticks) =>
                {
                    // Other forms, and the first ticks of this one, are left alone; returning true
                    // reports that the form has been answered.
                    if (!(form is SelectHelpSourceForm) || ticks < 2) return false;
                    ProductShell.Click(ProductShell.Field<Button>(form, "buttonOK"));
                    return true;
                };

                shell.Command("Contents").PerformClick();

                Assert.True(UserSettings.Default.HelpSourceSelected, shell.Seen);
                // The source dialog must be the first dialog the command shows.
                Assert.StartsWith("SelectHelpSourceForm", shell.Dialogs.Texts.First());
                // Online help cannot be reached, so the local file is opened: it is not there.
                Assert.Contains(shell.Dialogs.Texts, t => t.StartsWith("MessageBoxForm") && t.Contains("AQCHelp.chm"));
            }
        }

        [Fact]
        public void AboutShowsTheProductAndReleaseNotesTellWhichPageCouldNotOpen()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                // Both commands run before any assertion, and each adds its dialog text to
                // shell.Dialogs.
                shell.Command("About").PerformClick();
                shell.Command("Release Notes").PerformClick();

                Assert.Contains(shell.Dialogs.Texts, t => t.StartsWith("AboutForm 'About AquaChem'"));
                // A fresh product instance supplies the URL the Release Notes command tried to
                // open, and the message must name it.
                Assert.Contains(shell.Dialogs.Texts, t => t.StartsWith("MessageBoxForm") && t.Contains(new AquaChemProduct().ReadMeUrl));
            }
        }

        [Fact]
        public void EmailLogFileWritesAMessageWithTheLogForTheAddressGiven()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                shell.Handle = (form, ticks) =>
                {
                    if (form.GetType().Name != "InputBox" || ticks < 2) return false;
                    ProductShell.Field<TextBox>(form, "textBoxInput").Text = "user@example.org";
                    ProductShell.Click(form.AcceptButton);
                    return true;
                };
                // The start time is set one second early, so a message whose file time stamp falls
                // in the same second as the click still counts.
                DateTime start = DateTime.Now.AddSeconds(-1);

                shell.Command("E-mail Log File...").PerformClick();

                // Of the .eml files in the temporary folder written since start, the latest is
                // taken. A null result means no message was written, and the failure then shows
                // what the shell saw.
                string eml = Directory.GetFiles(Path.GetTempPath(), "*.eml").Select(f => new FileInfo(f))
                    .Where(f => f.LastWriteTime >= start).OrderBy(f => f.LastWriteTime).Select(f => f.FullName).LastOrDefault();
                Assert.True(eml != null, shell.Seen);
                string message = File.ReadAllText(eml);
                // The file is deleted right after reading, so later runs do not pick up this
                // message.
                File.Delete(eml);
                Assert.Contains("From: user@example.org", message);
                Assert.Contains("To: support@helpdesk.example", message);
                Assert.Contains("filename=\"AquaChem.log\"", message);
                // The typed address is also kept as the user's address, which Dispose later
                // restores.
                Assert.Equal("user@example.org", UserSettings.Default.UserEmailAddress);
            }
        }

        [Fact]
        public void TheFeedbackButtonsOpenTheFeedbackForm()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                // Only right-aligned items of the main menu count as feedback buttons. There must
                // be exactly two of them, and each click must add one feedback form.
                var buttons = ShellForm().MainMenuStrip.Items.OfType<ToolStripMenuItem>().Where(i => i.Alignment == ToolStripItemAlignment.Right).ToList();
                Assert.Equal(2, buttons.Count);
                foreach (ToolStripMenuItem button in buttons) button.PerformClick();

                Assert.Equal(2, shell.Dialogs.Texts.Count(t => t.StartsWith("FormUserFeedback")));
            }
        }

        private static GALMETRA.DataManagement.Core.ShellForm ShellForm() => GALMETRA.DataManagement.Core.ShellForm.Instance;
    }
}
