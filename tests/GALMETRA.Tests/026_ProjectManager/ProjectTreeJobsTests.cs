/*
 * Drives the shell's project tree through its real controls. Each test opens a ProductShell or
 * ModuleProject and finds the tree in the shell's panelTree. Nodes are worked through the context
 * menus that their tags supply. Forms that open during a command go to shell.Handle, a callback
 * given each form and a tick count; tests set it before the command that raises the form.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement;
using GALMETRA.DataManagement.AquaChem;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ProjectManager;
using GALMETRA.DataManagement.ProjectManager.ProjectTree;
using GALMETRA.Tests.AquaChem;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace GALMETRA.Tests.ProjectManager
{
    public class ProjectTreeJobsTests
    {
        /// <summary>
        /// Walks the controls of the shell's panelTree; Single throws when there is no
        /// ProjectTreeControl, or more than one.
        /// </summary>
        private static UltraTree Tree()
        {
            Control panel = ProductShell.Field<Control>(ShellForm.Instance, "panelTree");
            return ProductShell.Controls(panel).OfType<ProjectTreeControl>().Single().UltraTree;
        }

        /// <summary>
        /// Lets LINQ run over an UltraTree node collection, which is only a non-generic IEnumerable
        /// here.
        /// </summary>
        private static IEnumerable<UltraTreeNode> Nodes(TreeNodesCollection nodes) => nodes.Cast<UltraTreeNode>();

        /// <summary>Right-clicks the node and clicks the command of that name in its menu.</summary>
        private static void Command(UltraTreeNode node, string name)
        {
            // Asks the node's tag for its menu instead of right-clicking, so the tag must be an
            // IActivable or the cast throws.
            ContextMenuStrip menu = ((IActivable)node.Tag).GetContextMenu();
            // Names are trimmed before matching, and a null Name is read as empty, so it never
            // matches a command name.
            ToolStripItem item = menu.Items.Cast<ToolStripItem>().FirstOrDefault(i => (i.Name ?? "").Trim() == name);
            // On a miss, the message lists every item text of the menu, which shows what the node
            // does offer.
            Assert.True(item != null, node.Text + ": " + string.Join(", ", menu.Items.Cast<ToolStripItem>().Select(i => i.Text)));
            item.PerformClick();
        }

        [Fact]
        public void TheProjectTreeFillsItsPanelOnceTheShellIsOpen()
        {
            using (new ProductShell(new AquaChemProduct()))
            {
                Control panel = ProductShell.Field<Control>(ShellForm.Instance, "panelTree");
                // The tree's tabs take the panel's width but for the group box header, and its top
                // part above the station list.
                Control tabs = ProductShell.Controls(panel).OfType<ProjectTreeControl>().Single().Parent.Parent;
                // The tabs may be up to 30 pixels narrower than the panel, the allowance for the
                // group box header.
                Assert.InRange(tabs.Width, panel.Width - 30, panel.Width);
                // The tabs must be taller than a third of the panel; for a 600-pixel panel that
                // means more than 200.
                Assert.True(tabs.Height > panel.Height / 3, tabs.Size + " in " + panel.Size);
            }
        }

        [Fact]
        public void TheQueryBuilderShowsItsQueriesRootInTheProjectTree()
        {
            using (new GALMETRA.Tests.QueryBuilder.ModuleProject("QueriesRoot", "GALMETRA.DataManagement.QueryBuilder.dll"))
            {
                Assert.Contains(Nodes(Tree().Nodes), n => n.Visible && n.Text == "Queries");
            }
        }

        [Fact]
        public void TheStartPageOpensFromTheViewMenuWithTheRecentProjects()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                shell.Command("Start Page").PerformClick();

                Form tab = ShellForm.Instance.MdiChildren.SingleOrDefault(f => f.Name == "StartPage");
                Assert.True(tab != null, shell.Seen);
                var page = ProductShell.Controls(tab).OfType<GALMETRA.DataManagement.ProjectManager.StartPage>().Single();
                // The page lists a project as it opens.
                string file = shell.NewProject("Wells");
                // The project opens after the page is shown, so the history list must refresh on
                // its own to pass.
                CoreServices.Project.OpenProjectFile(file);
                var recent = ProductShell.Field<FlowLayoutPanel>(page, "flowLayoutPanelHistory").Controls.OfType<Button>();
                Assert.Contains(recent, b => file.Equals(b.Tag));
                // A MessageBoxForm appearing while the project opened would mean the opening
                // reported a problem.
                Assert.DoesNotContain(shell.Dialogs.Texts, t => t.StartsWith("MessageBoxForm"));
            }
        }

        [Fact]
        public void AnOpenProjectShowsTheModulesRootNodesAndTheirFolderCommandsWork()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                string name = "Site A";
                shell.Handle = (form, ticks) =>
                {
                    // Only an InputBox is answered, and only from tick 2 on. The handler reads
                    // name when it runs, so the later rename enters "Site B".
                    if (form.GetType().Name != "InputBox" || ticks < 2) return false;
                    ProductShell.Field<TextBox>(form, "textBoxInput").Text = name;
                    ProductShell.Click(form.AcceptButton);
                    return true;
                };
                // With no project open, no module root may be visible.
                Assert.DoesNotContain(Nodes(Tree().Nodes), n => n.Visible);

                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));

                // Every module's root shows once a project is open (those of the statistics, plot
                // and report modules among them).
                var roots = Nodes(Tree().Nodes).ToList();
                Assert.All(roots, n => Assert.True(n.Visible, n.Text));
                // Assert.Subset checks that these three roots are among the ones shown; other
                // roots may appear as well.
                Assert.Subset(new HashSet<string>(roots.Select(n => n.Text)), new HashSet<string> { "R Scripts", "Plot collections", "Office Reports" });
                UltraTreeNode plots = Nodes(Tree().Nodes).First(n => n.Text == "Plot collections");

                Command(plots, "newFolderToolStripMenuItem");
                UltraTreeNode folder = Nodes(plots.Nodes).Single();
                Assert.Equal("Site A", folder.Text);

                name = "Site B";
                Command(folder, "renameFolderToolStripMenuItem");
                Assert.Equal("Site B", Nodes(plots.Nodes).Single().Text);

                Command(Nodes(plots.Nodes).Single(), "deleteFolderToolStripMenuItem");
                Assert.Empty(Nodes(plots.Nodes));
                // The deleted folder must also be gone from the folder service for the Plot
                // module, not just from the tree.
                Assert.Empty(BaseServices.Folders.GetFolderList((int)ModuleId.Plot));
            }
        }

        // An upgrade question answered No while a project opens: a later question that has no
        // Cancel is put to the user too, not answered Yes for them.
        [Fact]
        public void AfterNoToTheUpgradeQuestionTheNextQuestionIsAsked()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                shell.Handle = (form, ticks) =>
                {
                    if (form.GetType().Name != "MessageBoxForm") return false;
                    // No is clicked only at tick 2; every MessageBoxForm is claimed, and the
                    // ampersand that marks the mnemonic is stripped before comparing.
                    if (ticks == 2) ProductShell.Click(ProductShell.Controls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == "No"));
                    return true;
                };
                var acknowledger = (IAcknowledger)CoreServices.Project;

                // The second argument differs between the two calls; the test asserts that both
                // answers come back No.
                Assert.Equal(AcknowledgeResult.No, acknowledger.Confirm("The project must be upgraded.", true));
                Assert.Equal(AcknowledgeResult.No, acknowledger.Confirm("A view could not be made. Go on?", false));
                // Two message boxes prove the second question was put to the user rather than
                // answered for them.
                Assert.Equal(2, shell.Dialogs.Texts.Count(t => t.StartsWith("MessageBoxForm")));
            }
        }

        // New Project > template page > Browse: a legacy template that cannot be upgraded. Once the
        // upgrade has failed the page takes a template again.
        [Fact]
        public void TheTemplatePageTakesATemplateAgainAfterALegacyUpgradeFails()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                string legacy = Path.Combine(shell.Folder, "Legacy.xml");
                File.WriteAllText(legacy, "<template/>");
                // A .mdb beside the template holds text instead of a database, so upgrading the
                // legacy template fails.
                File.WriteAllText(Path.ChangeExtension(legacy, ".mdb"), "not a database");
                System.Func<Form, int, bool> wizard = AquaChemProjectJobsTests.NewProjectWizard("Site", Path.Combine(shell.Folder, "Site"), new List<string>());
                int browsed = 0;
                bool? enabled = null;
                shell.Handle = (form, ticks) =>
                {
                    if (!(form is FormWizard)) return false;
                    // Pages other than the template page go to the shared wizard answerer.
                    TemplateSettingsView step = ProductShell.Controls(form).OfType<TemplateSettingsView>().FirstOrDefault(c => c.Visible);
                    if (step == null) return wizard(form, ticks);
                    // Waits while either background worker runs, or while another visible
                    // top-level form is up, such as the failure's message box. The form titled
                    // "shell" is not counted.
                    bool busy = ProductShell.Field<BackgroundWorker>(step, "backgroundWorkerRefreshTree").IsBusy || ProductShell.Field<BackgroundWorker>(step, "backgroundWorkerUpgradeLegacyTemplate").IsBusy
                        || Application.OpenForms.Cast<Form>().Any(f => f != form && f.Visible && f.TopLevel && f.Text != "shell");
                    if (!step.Created || busy) return true;
                    // On the first idle pass, records the tick, sets shell.FileName to the legacy
                    // template and clicks Browse.
                    if (browsed == 0)
                    {
                        browsed = ticks;
                        shell.FileName = legacy;
                        ProductShell.Click(ProductShell.Field<Button>(step, "buttonBrowse"));
                        return true;
                    }
                    // Allows ten ticks after Browse before looking, so the failed upgrade has
                    // finished.
                    if (ticks - browsed < 10) return true;
                    // Records whether the template list is enabled and the page validates, then
                    // returns false once its result is kept.
                    enabled = ProductShell.Field<ComboBox>(step, "comboBoxTemplates").Enabled && step.PerformValidation();
                    return false;
                };

                shell.Command("New Project").PerformClick();

                Assert.Contains(shell.Dialogs.Texts, t => t.StartsWith("MessageBoxForm"));
                Assert.True(enabled == true, enabled + "\n" + shell.Seen);
            }
        }

        // New Project whose database cannot be opened once made (here no longer a database when
        // its install has finished): the project does not load, and the service says no project
        // is open.
        [Fact]
        public void ANewProjectThatFailsToLoadLeavesNoProjectOpen()
        {
            using (var shell = new ProductShell(new AquaChemProduct()))
            {
                string folder = Path.Combine(shell.Folder, "Site");
                System.Func<Form, int, bool> wizard = AquaChemProjectJobsTests.NewProjectWizard("Site", folder, new List<string>());
                bool installed = false;
                shell.Handle = (form, ticks) =>
                {
                    // The install page is found through the Tag of the wizard's step links, and
                    // its handler is hooked only once.
                    var install = ProductShell.Controls(form).OfType<LinkLabel>().Select(l => l.Tag).OfType<InstallingProjectView>().FirstOrDefault();
                    if (install != null && !installed)
                    {
                        installed = true;
                        // When installation finishes, the new database is overwritten with text,
                        // so it cannot be opened when the project loads.
                        install.ActionFinished += done => File.WriteAllText(Path.Combine(folder, "Site.aqcdb"), "not a database");
                    }
                    return wizard(form, ticks);
                };

                shell.Command("New Project").PerformClick();

                // The project file exists, which shows the wizard got through installing before
                // the load failed.
                Assert.True(File.Exists(Path.Combine(folder, "Site.aqcx")), shell.Seen);
                Assert.False(CoreServices.Project.ProjectIsOpened, shell.Seen);
            }
        }
    }
}
