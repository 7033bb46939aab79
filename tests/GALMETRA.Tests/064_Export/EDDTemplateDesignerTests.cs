/*
 * Drives the EDD Template Designer through the shell's "EDD Template Designer" menu command and
 * checks what it leaves behind: a saved template file, a published mobile site with its template
 * and station JSON, the form's layout, and the type shown for a picked column. Each test sets
 * shell.Handle, a callback that receives each open form with a tick count. The callback moves the
 * form forward with local flags or a step counter, so the order of clicks comes from those
 * counters and not from waits. The assertions after PerformClick read the files, dialog texts and
 * values that the callback left behind.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.ExportModule.Views;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GALMETRA.Tests.Export
{
    /// <summary>
    /// Each test builds its own ProductShell over a SQLite TestProduct and a new "Wells" project,
    /// so no project state is shared between tests.
    /// </summary>
    public class EDDTemplateDesignerTests
    {
        [Fact]
        public void TheDesignerMenuBuildsAnEDDTemplateFromTheStationTableAndSavesItOnAProjectWithoutChemistry()
        {
            using (var shell = new ProductShell(new TestProduct("EDDDesignerJob", new string[0], "SQLite")))
            {
                // The core template alone: no sample-analysis table.
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                // The shell gives this path when the designer asks where to save; the assertions
                // read the template back from the same path.
                string file = Path.Combine(shell.Folder, "wells-edd.xml");
                shell.FileName = file;
                // added stops the add-and-save from running on a second tick; closing records that
                // Close was queued, so the save prompt that follows is answered and Close is not
                // queued again.
                bool added = false, closing = false;
                shell.Handle = (form, ticks) =>
                {
                    // Closing asks to save the changes: not again.
                    if (closing && form.GetType().Name == "MessageBoxForm" && ticks >= 2)
                    {
                        // Removing "&" makes a mnemonic caption such as "&No" match "No".
                        ProductShell.Click(ProductShell.Controls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == "No"));
                        return true;
                    }
                    if (!(form is ExportEDDTemplateForm)) return false;
                    // The first ticks leave the form alone until it has loaded.
                    if (ticks < 3) return true;
                    if (!added)
                    {
                        added = true;
                        var tree = ProductShell.Field<TemplateTreeView>(form, "treeViewCategories");
                        // buttonAddToTemplate adds whichever table is selected in the category
                        // tree, so the station table is selected first.
                        tree.SelectTable(tree.Template.GetTableByName("station"));
                        ProductShell.Click(ProductShell.Field<Button>(form, "buttonAddToTemplate"));
                        var save = ProductShell.Field<ToolStripButton>(form, "toolStripButtonSaveTemplate");
                        // BeginInvoke queues the save click on the form's message loop, so this
                        // callback returns before the save runs and any dialog it opens is handled
                        // on a later tick.
                        form.BeginInvoke(new MethodInvoker(save.PerformClick));
                        return true;
                    }
                    // Waits up to 60 ticks for the file; after that the form is closed anyway and
                    // the assertion below fails with shell.Seen as its message.
                    if (!File.Exists(file) && ticks < 60) return true;
                    if (!closing) form.BeginInvoke(new MethodInvoker(form.Close));
                    closing = true;
                    return true;
                };

                shell.Command("EDD Template Designer").PerformClick();

                Assert.True(File.Exists(file), shell.Seen);
                string xml = File.ReadAllText(file);
                // The saved XML names the station table and its Name column.
                Assert.Contains("station", xml);
                Assert.Contains("Name", xml);
            }
        }

        [Fact]
        public void PublishWritesTheTemplateAndAGroupsStationsBesideTheMobileSiteThenReportsTheAbsentFtpServer()
        {
            using (var shell = new ProductShell(new TestProduct("EDDPublishJob", new string[0], "SQLite")))
            {
                // Another test's helper supplies MobileDataCollection.zip; the assertions below
                // find its contents unpacked under the project folder.
                PlumeGenerator.PlumeGeneratorJobTests.BesideHost("MobileDataCollection.zip");
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                // Two stations are inserted, their ids read back by name, linked to the current
                // project, and then put into group "East", which the publish form selects later.
                var group = BaseServices.Stations.CreateNewStationGroup("East");
                var members = new List<int>();
                foreach (string name in new[] { "MW-1", "MW-2" })
                {
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.Station.Name }, new object[] { name }));
                    // The id is found by selecting on the name, so this relies on each name being
                    // unique in the station table.
                    members.Add(Convert.ToInt32(CoreServices.QueryExecuter.ExecuteScalar(Query.Select(KnownFields.Station.Id).Where(Condition.Equal(KnownFields.Station.Name, name)))));
                    CoreServices.QueryExecuter.ExecuteNonQuery(Query.Insert(new[] { KnownFields.ProjectStations.ProjectId, KnownFields.ProjectStations.StationId }, new object[] { CoreServices.Project.CurrentProject.Id, members.Last() }));
                }
                BaseServices.Stations.AddStationsToStationGroup(group, members);
                string file = Path.Combine(shell.Folder, "wells-edd.xml");
                shell.FileName = file;
                // An FTP server of this machine, on a port nothing listens on (the form takes a 16-bit port).
                int port = Enumerable.Range(21000, 1000).First(p =>
                {
                    var listener = new TcpListener(IPAddress.Loopback, p);
                    try { listener.Start(); listener.Stop(); return true; }
                    catch (SocketException) { return false; }
                });
                // step 0 builds and saves the template, 1 has asked for publish, 2 has filled the
                // publish form and clicked OK, 3 has closed it after the failure, 4 has queued the
                // designer's close, so the save prompt is answered only then.
                int step = 0;
                // Looks for the connection failure among the dialog texts; it ends step 2 and also
                // gives the final assertion.
                Func<bool> reported = () => shell.Dialogs.Texts.Any(t => t.Contains("The connection to the server failed."));
                shell.Handle = (form, ticks) =>
                {
                    if (form.GetType().Name == "MessageBoxForm" && step == 4 && ticks >= 2)
                    {
                        // Closing asks to save the changes: not again.
                        ProductShell.Click(ProductShell.Controls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == "No"));
                        return true;
                    }
                    if (form is FormPublishEDD publish)
                    {
                        // Fills the publish form once, three ticks after it opens, and moves to
                        // step 2 so this never runs again.
                        if (ticks >= 3 && step == 1)
                        {
                            step = 2;
                            ProductShell.Field<RadioButton>(publish, "radiobuttonPublicFtp").Checked = true;
                            ProductShell.Field<TextBox>(publish, "textBoxFTPHost").Text = "localhost";
                            ProductShell.Field<TextBox>(publish, "textBoxPort").Text = port.ToString();
                            ProductShell.Field<TextBox>(publish, "textBoxFTPServerFolder").Text = "edd";
                            ProductShell.Field<TextBox>(publish, "textBoxUser").Text = "field";
                            ProductShell.Field<TextBox>(publish, "textBoxPassword").Text = "secret";
                            ProductShell.Field<TextBox>(publish, "textBoxWebURL").Text = "http://localhost";
                            ProductShell.Field<CheckBox>(publish, "checkSelectStationGroups").Checked = true;
                            var tree = ProductShell.Field<TreeView>(publish, "treeViewQueries");
                            // Single throws if the first root node has no "East" child, or more
                            // than one.
                            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "East");
                            ProductShell.Click(ProductShell.Field<Button>(publish, "buttonOK"));
                        }
                        else if (step == 2 && (reported() || ticks > 200))
                        {
                            step = 3;
                            form.BeginInvoke(new MethodInvoker(form.Close));
                        }
                        return true;
                    }
                    if (!(form is ExportEDDTemplateForm)) return false;
                    if (ticks < 3) return true;
                    if (step == 0 && !File.Exists(file))
                    {
                        // Tick 3 adds the table and saves; on ticks 4 to 59 this returns true to
                        // keep waiting for the file, and from tick 60 it returns false.
                        if (ticks > 3) return ticks < 60;
                        var categories = ProductShell.Field<TemplateTreeView>(form, "treeViewCategories");
                        categories.SelectTable(categories.Template.GetTableByName("station"));
                        ProductShell.Click(ProductShell.Field<Button>(form, "buttonAddToTemplate"));
                        var save = ProductShell.Field<ToolStripButton>(form, "toolStripButtonSaveTemplate");
                        form.BeginInvoke(new MethodInvoker(save.PerformClick));
                    }
                    else if (step == 0)
                    {
                        // Once the file exists, publishing is requested a single time by moving to
                        // step 1.
                        step = 1;
                        var publishButton = ProductShell.Field<ToolStripButton>(form, "toolStripButtonMobilePublish");
                        form.BeginInvoke(new MethodInvoker(publishButton.PerformClick));
                    }
                    else if (step == 3 || (step == 1 && ticks > 300))
                    {
                        step = 4;
                        form.BeginInvoke(new MethodInvoker(form.Close));
                    }
                    return true;
                };

                shell.Command("EDD Template Designer").PerformClick();

                // The site is unpacked in the project and the template and stations written beside it.
                string site = Path.Combine(CoreServices.Project.CurrentProject.ProjectFolderPath, "MobileDataCollection", "MobileDataCollection");
                Assert.True(File.Exists(Path.Combine(site, "index.html")), shell.Seen);
                // The page title joins the project name and the template file name: "Wells" and
                // "wells-edd" give "Wells_wells-edd".
                Assert.Contains("Mobile EDD (Wells_wells-edd)", File.ReadAllText(Path.Combine(site, "index.html")));
                var template = JObject.Parse(File.ReadAllText(Path.Combine(site, "EddTemplate.json")));
                Assert.Equal("station", (string)template["template"]["sheet"]["Name"]);
                var stations = JObject.Parse(File.ReadAllText(Path.Combine(site, "ZalnevexStations.json")));
                // Names are sorted before comparing, so the order they are written in the JSON
                // does not matter.
                Assert.Equal(new[] { "MW-1", "MW-2" }, stations["Stations"].Select(t => (string)t["Name"]).OrderBy(n => n));
                // The upload then finds no server.
                Assert.True(reported(), shell.Seen);
            }
        }

        [Fact]
        public void TheDesignerMenuOpensTheFormWithEachControlInsideItsPanelAndClearOfTheOthers()
        {
            using (var shell = new ProductShell(new TestProduct("EDDDesignerLayout", new string[0], "SQLite")))
            {
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                string misplaced = null;
                shell.Handle = (form, ticks) =>
                {
                    // Before tick 3 this returns true for the designer; other forms get false, and
                    // at tick 3 the layout is read once before returning false.
                    if (!(form is ExportEDDTemplateForm) || ticks < 3) return form is ExportEDDTemplateForm;
                    // Each control lies inside its panel (a tab's inside the tab control's page area:
                    // the conditions stay hidden until a column is picked) and clear of the others.
                    var panels = new Control[] { form, ProductShell.Field<SplitContainer>(form, "splitContainer1").Panel2, ProductShell.Field<Panel>(form, "panelBotton"),
                        ProductShell.Field<Panel>(form, "panelLeft"), ProductShell.Field<Panel>(form, "panel1"), ProductShell.Field<TabPage>(form, "tabPageBasic"),
                        ProductShell.Field<TabPage>(form, "tabPageAdvanced"), ProductShell.Field<Panel>(form, "rangePanel") };
                    // Misplaced returns an empty string when every control fits; otherwise it
                    // returns the text shown on failure.
                    misplaced = ProductShell.Misplaced(panels);
                    return false;
                };

                shell.Command("EDD Template Designer").PerformClick();

                // misplaced stays null if the designer never reached tick 3, and null does not
                // equal "", so that case fails too.
                Assert.True(misplaced == "", misplaced);
            }
        }

        [Fact]
        public void AColumnPickedInTheTemplateShowsItsTypeWithoutAnErrorOnAProjectWithoutChemistry()
        {
            using (var shell = new ProductShell(new TestProduct("EDDColumnJob", new string[0], "SQLite")))
            {
                CoreServices.Project.OpenProjectFile(shell.NewProject("Wells"));
                string shown = null;
                shell.Handle = (form, ticks) =>
                {
                    // Closing asks to save the changes: not now.
                    if (shown != null && form.GetType().Name == "MessageBoxForm" && ticks >= 2)
                    {
                        ProductShell.Click(ProductShell.Controls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == "No"));
                        return true;
                    }
                    if (!(form is ExportEDDTemplateForm)) return false;
                    var template = ProductShell.Field<TreeView>(form, "treeViewTemplate");
                    // Tick 3 adds the station table, tick 5 selects a column, and tick 10 reads
                    // the result, which leaves the selection events a few ticks to run.
                    if (ticks == 3)
                    {
                        var tree = ProductShell.Field<TemplateTreeView>(form, "treeViewCategories");
                        tree.SelectTable(tree.Template.GetTableByName("station"));
                        ProductShell.Click(ProductShell.Field<Button>(form, "buttonAddToTemplate"));
                    }
                    else if (ticks == 5)
                    {
                        // The station's X column.
                        form.BeginInvoke(new MethodInvoker(() => template.SelectedNode = template.Nodes[0].Nodes[1]));
                    }
                    else if (ticks == 10)
                    {
                        // Joins the data type text and the parameter button's visibility with "|",
                        // for example "Double|False".
                        shown = ProductShell.Field<TextBox>(form, "textBoxDataType").Text + "|" + ProductShell.Field<Button>(form, "buttonSelectParameters").Visible;
                        form.BeginInvoke(new MethodInvoker(form.Close));
                    }
                    return true;
                };

                shell.Command("EDD Template Designer").PerformClick();

                // No error box once the designer is open (opening the project shows some here).
                var opened = shell.Dialogs.Texts.SkipWhile(t => !t.StartsWith("ExportEDDTemplateForm"));
                Assert.True(shown == "Double|False" && !opened.Any(t => t.Contains("Object reference")), shown + "\n" + shell.Seen);
            }
        }
    }
}
