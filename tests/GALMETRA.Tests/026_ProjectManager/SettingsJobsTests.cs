using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.AquaChem;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using Xunit;

namespace GALMETRA.Tests.ProjectManager
{
    /// <summary>
    /// The settings dialogs of the AquaChem shell, with the pages its modules add.
    /// </summary>
    public class SettingsJobsTests
    {
        /// <summary>Notes the pages of a settings dialog and closes it with OK.</summary>
        private static System.Func<Form, int, bool> OkSettings(string typeName, List<string> pages)
        {
            return (form, ticks) =>
            {
                if (form.GetType().Name != typeName) return false;
                if (ticks != 3) return true;
                pages.AddRange(ProductShell.Field<ListBox>(form, "listBoxPages").Items.Cast<Control>().Select(c => c.Text));
                ProductShell.Click(ProductShell.Field<Button>(form, "buttonOK"));
                return true;
            };
        }

        [Fact]
        public void ProjectSettingsShowsTheGeneralPageAndThePagesModulesAddAndSaves()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                var pages = new List<string>();
                shell.Handle = OkSettings("ProjectSettings", pages);

                shell.Command("Project Settings").PerformClick();

                Assert.Equal("General", pages.First());
                Assert.True(pages.Count > 1, string.Join(", ", pages) + "\n" + shell.Seen);
                Assert.DoesNotContain(shell.Dialogs.Texts, t => t.StartsWith("MessageBoxForm"));
            }
        }

        [Fact]
        public void ProjectSettingsOpensTitledWithItsButtonsAndTheWholePageBesideTheList()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                string seen = null;
                System.Func<Form, int, bool> ok = OkSettings("ProjectSettings", new List<string>());
                shell.Handle = (form, ticks) =>
                {
                    if (form.GetType().Name == "ProjectSettings" && ticks == 3)
                    {
                        // The General page shows in the page area at no less than its designed size.
                        Control page = ProductShell.Field<SplitContainer>(form, "splitContainer1").Panel2.Controls[0];
                        var designed = new GALMETRA.DataManagement.ProjectManager.GeneralSettingsControl().Size;
                        seen = form.Text + "|" + ProductShell.Field<Button>(form, "buttonOK").Text + "|" + ProductShell.Field<Button>(form, "buttonCancel").Text
                            + "|" + (page.Width >= designed.Width && page.Height >= designed.Height);
                    }
                    return ok(form, ticks);
                };

                shell.Command("Project Settings").PerformClick();

                Assert.Equal("Project Settings|OK|Cancel|True", seen);
            }
        }

        [Fact]
        public void ProgramSettingsShowsItsPagesAndThePagesModulesAddAndSaves()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                var pages = new List<string>();
                shell.Handle = OkSettings("ProgramSettings", pages);

                shell.Command("Program Settings").PerformClick();

                Assert.Equal(new[] { "General Settings", "Help Settings", "Start Page Settings", "Template Settings" }, pages.Take(4));
                Assert.True(pages.Contains("Plugins"), string.Join(", ", pages) + "\n" + shell.Seen);
                Assert.DoesNotContain(shell.Dialogs.Texts, t => t.StartsWith("MessageBoxForm"));
            }
        }
    }
}
