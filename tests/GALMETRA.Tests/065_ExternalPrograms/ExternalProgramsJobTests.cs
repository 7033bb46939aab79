/*
 * Runs two user jobs of the external-programs module. In the first, the whole shell is driven:
 * Program Settings adds a shell script as a program, and the script's toolbar button runs it. In
 * the second, the manager control alone is hosted in a bare form. The first test works through
 * modal handlers registered on a script before the menu click. Its finally block restores the
 * product's stored list of programs whatever happens.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.Tests.EventPlanning;
using GALMETRA.Tests.OnlineSharing;
using GALMETRA.Tests.QueryBuilder;
using Xunit;

namespace GALMETRA.Tests.ExternalPrograms
{
    public class ExternalProgramsJobTests
    {
        // A program added on the module's External Programs page of Program Settings (its file
        // picked with the page's browse button, arguments typed) gets a toolbar button, which runs
        // it with those arguments.
        [Fact]
        public void AProgramAddedInProgramSettingsRunsFromItsToolbarButton()
        {
            using (var script = new ModalScript())
            using (var project = new ModuleProject("ExternalPrograms", "GALMETRA.DataManagement.ExternalProgramsModule.dll"))
            {
                // The product's list of programs, put back afterwards.
                string list = Path.Combine(FilesAndFolders.UserApplicationFolder, "ExternalPrograms.json");
                // A null here means that no list existed, so the finally block deletes the file
                // instead of writing it back.
                string saved = File.Exists(list) ? File.ReadAllText(list) : null;
                try
                {
                    // The project's own dialog answerer is disposed before the handlers are
                    // registered, leaving this test's dialogs to the script.
                    project.Dialogs.Dispose();
                    string marker = Path.Combine(project.Folder, "ran.txt");
                    string program = Path.Combine(project.Folder, "level-export");
                    // The program is a shell script that writes all of its arguments to the marker
                    // file, so with "Tollwitz" as the arguments the marker holds that one word.
                    File.WriteAllText(program, "#!/bin/sh\necho \"$*\" > '" + marker + "'\n");
                    // chmod makes the script executable, and WaitForExit makes sure the permission
                    // is set before the toolbar button tries to run it.
                    System.Diagnostics.Process.Start("chmod", "+x '" + program + "'").WaitForExit();
                    // The browse button's file dialog is answered with the script's path.
                    script.On("DialogForm", f => GALMETRA.Tests.ImportData.ImportProject.AnswerFileDialog(f, program));
                    Control page = null;
                    script.On("ProgramSettings", f =>
                    {
                        var pages = ProductShell.Field<ListBox>(f, "listBoxPages");
                        // On the first call the handler selects the page, adds a program and opens
                        // the file dialog, then returns false so the form stays open. The next
                        // call finds page set, types the arguments and presses OK.
                        if (page == null)
                        {
                            page = pages.Items.Cast<Control>().First(c => c.Text == "External Programs");
                            pages.SelectedItem = page;
                            ProductShell.Field<ToolStripButton>(page, "toolStripButtonAddProgram").PerformClick();
                            ProductShell.Field<Button>(page, "buttonBrowseForExe").PerformClick();
                            return false;
                        }
                        ProductShell.Field<TextBox>(page, "textBoxProgramArgs").Text = "Tollwitz";
                        ProductShell.Field<Button>(f, "buttonOK").PerformClick();
                        return true;
                    });
                    OnlineSharingJobTests.MenuItem("Program Settings").PerformClick();

                    ModuleProject.ToolbarButton("level-export").PerformClick();
                    // The program runs in its own process, so the test pumps messages for up to
                    // ten seconds until the marker appears.
                    DateTime end = DateTime.Now.AddSeconds(10);
                    while (!File.Exists(marker) && DateTime.Now < end)
                    {
                        Application.DoEvents();
                    }
                    // If the marker never appears, the compared text is the list of forms the
                    // script saw, which then shows in the failure message.
                    Assert.Equal("Tollwitz", File.Exists(marker) ? File.ReadAllText(marker).Trim() : string.Join(" | ", script.Seen));
                }
                finally
                {
                    if (saved == null) File.Delete(list); else File.WriteAllText(list, saved);
                }
            }
        }

        // Moving a program up keeps it selected, so the arguments typed next are its own.
        [Fact]
        public void AProgramMovedUpKeepsTheArgumentsTypedAfterTheMove()
        {
            using (var form = new Form { ShowInTaskbar = false })
            {
                var manager = new GALMETRA.DataManagement.ExternalProgramsModule.ExternalProgramManager();
                form.Controls.Add(manager);
                form.Show();
                ProductShell.Field<ToolStripButton>(manager, "toolStripButtonAddProgram").PerformClick();
                ProductShell.Field<ToolStripButton>(manager, "toolStripButtonAddProgram").PerformClick();
                // After two adds the second program is the selected one. Moving it up puts it at
                // index 0, which is the item checked below.
                ProductShell.Field<ToolStripButton>(manager, "toolStripButtonMoveProgramUp").PerformClick();
                ProductShell.Field<TextBox>(manager, "textBoxProgramArgs").Text = "Tollwitz";

                var moved = (GALMETRA.DataManagement.Core.Controls.ImagedListBoxItem)ProductShell.Field<ListBox>(manager, "imagedListBoxPrograms").Items[0];
                Assert.Equal("Tollwitz", ((GALMETRA.DataManagement.Infrastructure.Library.Utility.ExternalProgram)moved.Tag).Args);
            }
        }
    }
}
