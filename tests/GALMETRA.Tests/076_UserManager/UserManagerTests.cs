using System;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.UserManagerModule;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace GALMETRA.Tests.UserManager
{
    public class UserManagerTests
    {
        [Fact]
        public void TheUserManagerListsTheProjectDatabaseUsersAndTakesANewUser()
        {
            using (var shell = new ProductShell(new TestProduct("UserManagerTest", new[] { "GALMETRA.DataManagement.UserManagerModule.dll" }, "SQLite")))
            {
                Assert.False(shell.Command("User Manager").Enabled);
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                shell.Command("User Manager").PerformClick();

                // The tab of the shell's window is shown in a window of its own (a test does not show the shell).
                var manager = ShellForm.Instance.MdiChildren.Single(f => f.Name == "UserManager").Controls.OfType<UserManagerControl>().Single();
                using (var window = new Form())
                {
                    window.Controls.Add(manager);
                    var entered = new System.Collections.Generic.List<string>();
                    shell.Handle = (form, ticks) =>
                    {
                        if (form == window) return true;
                        if (!(form is NewUserForm) || ticks < 2) return false;
                        var boxes = ProductShell.Controls(form).OfType<TextBox>().ToList();
                        boxes[0].Text = "jdoe";
                        // First the passwords differ (refused with a message), then they match.
                        boxes[1].Text = "secret";
                        boxes[2].Text = entered.Count == 0 ? "secrte" : "secret";
                        entered.Add(boxes[2].Text);
                        ProductShell.Click(form.AcceptButton);
                        return entered.Count < 3;
                    };
                    window.Show();

                    // A SQLite project is a file: its one user is the login that runs the program, with full access.
                    var grid = ProductShell.Controls(manager).OfType<UltraGrid>().Single();
                    Assert.Equal(new object[] { Environment.UserName }, grid.Rows.Select(r => r.Cells["Name"].Value).ToArray());

                    ((ToolStrip)manager.Controls["toolStrip"]).Items["buttonAddUser"].PerformClick();

                    Assert.Contains("The given passwords did not match", shell.Dialogs.All);
                    Assert.False(manager.IsDisposed);
                    // The file database holds no users of its own: the new one is not listed.
                    Assert.Equal(1, grid.Rows.Count);
                }
            }
        }
    }
}
