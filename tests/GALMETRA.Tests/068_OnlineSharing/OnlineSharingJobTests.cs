/*
 * Drives the Online Sharing wizard through a module project and modal handlers. The wizard saves a
 * named configuration and publishes the project as a web site, either to a local folder or to a
 * server; the configuration is then renamed and deleted from the project tree. The export service
 * is overridden so the site's script package comes from beside the test assembly. Each wizard
 * handler counts its calls as steps, and it waits while publishing runs or another modal form is
 * open before it cancels the wizard. MenuItem and Type are shared with other test classes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.Tests.EventPlanning;
using GALMETRA.Tests.QueryBuilder;
using Xunit;

namespace GALMETRA.Tests.OnlineSharing
{
    public class OnlineSharingJobTests
    {
        /// <summary>
        /// The project tree node that holds the saved configurations.
        /// </summary>
        private const string Node = "Online Sharing";

        internal static ToolStripItem MenuItem(string text)
        {
            // Searches the drop-down items of every top-level menu, comparing texts with their
            // access-key ampersands removed; First throws when no item matches.
            return ShellForm.Instance.MainMenuStrip.Items.OfType<ToolStripMenuItem>()
                .SelectMany(m => m.DropDownItems.OfType<ToolStripItem>()).First(i => i.Text.Replace("&", "") == text);
        }

        /// <summary>
        /// The next input box gets the value and OK (an input box that refuses it stays open and
        /// is cancelled on the next tick, its error noted in Seen).
        /// </summary>
        internal static void Type(ModalScript script, string value)
        {
            // Shared by all calls of the handler. It is false on the first call, when the value is
            // typed, and true on any later call, which means the box refused the value.
            bool typed = false;
            script.On("InputBox", f =>
            {
                var box = (InputBox)f;
                if (typed)
                {
                    // The box's private error provider holds the refusal text for its text box,
                    // and it is read here by reflection.
                    var errors = (ErrorProvider)typeof(InputBox).GetField("errorProvider1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                    script.Seen.Add("refused '" + value + "': " + errors.GetError(ProductShell.Find<TextBox>(f, "textBoxInput")));
                    box.DialogResult = DialogResult.Cancel;
                    box.Close();
                    return true;
                }
                box.Value = value;
                typed = true;
                ProductShell.Find<Button>(f, "buttonOK").PerformClick();
                // This returns true only when OK closed the box; otherwise the handler runs again
                // and takes the refusal branch.
                return box.DialogResult == DialogResult.OK;
            });
        }

        private static bool Publishing(Form form)
        {
            // Reads the wizard's private publishing flag, and the handlers wait while it is true.
            return (bool)form.GetType().GetField("m_isPublishing", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        // The menu opens the wizard with the project page (and the query builder's pages); a
        // named configuration is saved, the project is published as a web site to a folder, and
        // the configuration appears in the project tree, where it is renamed and deleted. A
        // second configuration under a name already used is refused.
        [Fact]
        public void TheMenuPublishesTheProjectAsAWebSiteAndTheTreeKeepsItsNamedConfigurations()
        {
            using (var script = new ModalScript())
            using (var project = new ModuleProject("OnlineSharingJob", "GALMETRA.DataManagement.OnlineSharing.dll", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                project.Dialogs.Dispose();
                // The web site's files lie beside the program (the test runner's folder is not it).
                new ServiceOverride<IExportService>(CoreServices.Export)
                {
                    Answers = { ["OnlineSharingScriptsZipSource"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OnlineSharing.zip") }
                }.Install("Export");
                // The local publish target, inside the project folder, which the assertions read
                // back.
                string site = Path.Combine(project.Folder, "Site");
                // Filled in by the first wizard call and checked after the menu click returns.
                string[] tabs = null;
                int step = 0;
                script.On("FormExportOnlineSharing", f =>
                {
                    // step++ moves the handler on at each call. Step 0 fills the project page and
                    // saves, step 1 publishes, and every later call waits and then cancels.
                    switch (step++)
                    {
                        case 0:
                            // The tab titles are recorded while the wizard is open, because the
                            // form is gone by the time the assertions run.
                            tabs = ProductShell.Find<TabControl>(f, "tabControlMain").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
                            // The tool strip's only text box holds the configuration name.
                            ProductShell.Find<ToolStrip>(f, "toolStripMain").Items.OfType<ToolStripTextBox>().Single().Text = "Site A";
                            ProductShell.Find<TextBox>(f, "textBoxProjectName").Text = "Nitrate survey";
                            ProductShell.Find<TextBox>(f, "textBoxContact").Text = "field@example.org";
                            ProductShell.Find<ToolStrip>(f, "toolStripMain").Items["buttonSave"].PerformClick();
                            // Returning false keeps the wizard open, so the next call can publish.
                            return false;
                        case 1:
                            // Registered only now, so the publish dialog is answered only after
                            // the save.
                            script.On("FormPublish", p =>
                            {
                                ProductShell.Find<RadioButton>(p, "radioButtonLocalFolder").Checked = true;
                                ProductShell.Find<TextBox>(p, "textBoxFolder").Text = site;
                                ProductShell.Find<Button>(p, "btnOK").PerformClick();
                                return true;
                            });
                            // After the publish: the completion note (OK), the question whether to
                            // save the configuration (No).
                            script.Press(DialogResult.OK);
                            script.Press(DialogResult.No);
                            ProductShell.Find<Button>(f, "buttonPublish").PerformClick();
                            return false;
                        default:
                            // Until the publish and its closing questions are over.
                            if (Publishing(f) || Application.OpenForms.Cast<Form>().Any(o => o.Modal && o != f && o.Visible))
                            {
                                // This undoes the increment, so the counter stays in place while
                                // the handler waits.
                                step--;
                                return false;
                            }
                            ProductShell.Find<Button>(f, "buttonCancel").PerformClick();
                            return true;
                    }
                });
                MenuItem("Online Sharing").PerformClick();

                Assert.Contains("Project", tabs);
                Assert.Contains("Site A", QueryBuilderJobTests.TreeItems(Node));
                // The index page lists the tabs in a script array and links each tab's HTML page.
                // The project page shows the project name as its heading, along with the contact.
                string index = File.ReadAllText(Path.Combine(site, "index.html"));
                Assert.Contains("var tabNames = [\"Project\"", index);
                Assert.Contains("\"./html/Project.html\"", index);
                string page = File.ReadAllText(Path.Combine(site, "html", "Project.html"));
                Assert.Contains("<h1>Nitrate survey</h1>", page);
                Assert.Contains("field@example.org", page);
                Assert.True(File.Exists(Path.Combine(site, "data", "Project", "Project.xml")));
                Assert.True(File.Exists(Path.Combine(site, "data", "Pages.xml")));

                // A new configuration under the same name is refused on Save.
                script.On("FormExportOnlineSharing", f =>
                {
                    // This is the same name as the configuration already saved.
                    ProductShell.Find<ToolStrip>(f, "toolStripMain").Items.OfType<ToolStripTextBox>().Single().Text = "Site A";
                    ProductShell.Find<ToolStrip>(f, "toolStripMain").Items["buttonSave"].PerformClick();
                    ProductShell.Find<Button>(f, "buttonCancel").PerformClick();
                    return true;
                });
                MenuItem("Online Sharing").PerformClick();
                // The refusal's message ends up in script.Seen.
                Assert.Contains(script.Seen, s => s.EndsWith("A configuration with this name already exists."));

                // Queued before the rename, so the input box that the rename opens gets the new
                // name.
                Type(script, "Site B");
                QueryBuilderJobTests.TreeCommand(Node, "Site A", "m_renameOnlineSharingConfigurationToolStripMenuItem");
                Assert.Equal(new[] { "Site B" }, QueryBuilderJobTests.TreeItems(Node));
                // Yes is queued for the delete confirmation.
                script.Press(DialogResult.Yes);
                QueryBuilderJobTests.TreeCommand(Node, "Site B", "m_deleteOnlineSharingConfigurationToolStripMenuItem");
                Assert.Empty(QueryBuilderJobTests.TreeItems(Node));
            }
        }

        // The web server destination: the site is built in the temporary folder, then the upload
        // through SSH.NET fails to connect to this machine's closed port with its error.
        [Fact]
        public void APublishToAWebServerThatDoesNotAnswerEndsInItsConnectionError()
        {
            using (var script = new ModalScript())
            using (var project = new ModuleProject("OnlineSharingFtp", "GALMETRA.DataManagement.OnlineSharing.dll"))
            {
                project.Dialogs.Dispose();
                new ServiceOverride<IExportService>(CoreServices.Export)
                {
                    Answers = { ["OnlineSharingScriptsZipSource"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OnlineSharing.zip") }
                }.Install("Export");
                // Counts wizard calls: the first opens the publish dialog, and later ones wait and
                // then cancel.
                int step = 0;
                script.On("FormExportOnlineSharing", f =>
                {
                    if (step++ == 0)
                    {
                        script.On("FormPublish", p =>
                        {
                            // Port 1 on the loopback address is expected to refuse the connection.
                            ProductShell.Find<RadioButton>(p, "radioButtonPublisFtp").Checked = true;
                            ProductShell.Find<TextBox>(p, "textBoxFTPSite").Text = "127.0.0.1";
                            ProductShell.Find<TextBox>(p, "textBoxPort").Text = "1";
                            ProductShell.Find<TextBox>(p, "textBoxUserName").Text = "field";
                            ProductShell.Find<TextBox>(p, "textBoxPassword").Text = "secret";
                            ProductShell.Find<TextBox>(p, "textBoxWebURL").Text = "http://127.0.0.1/";
                            ProductShell.Find<TextBox>(p, "textBoxWebLinkFolder").Text = "/survey";
                            ProductShell.Find<Button>(p, "btnOK").PerformClick();
                            return true;
                        });
                        ProductShell.Find<Button>(f, "buttonPublish").PerformClick();
                        return false;
                    }
                    if (Publishing(f) || Application.OpenForms.Cast<Form>().Any(o => o.Modal && o != f && o.Visible))
                    {
                        return false;
                    }
                    ProductShell.Find<Button>(f, "buttonCancel").PerformClick();
                    return true;
                });
                MenuItem("Online Sharing").PerformClick();

                // The connection error must reach a dialog the script saw. The site's index page
                // must exist in the export service's temporary folder, which shows the site was
                // built before the upload.
                Assert.Contains(script.Seen, s => s.Contains("refused"));
                Assert.True(File.Exists(Path.Combine(CoreServices.Export.OnlineSharingTemporaryFolder, "index.html")));
            }
        }
    }
}
