/*
 * Runs the Diver MON import end to end on a project built from a changed template, and once
 * abandons it from the mapping page. ImportProject.RunModal starts the shell command and passes
 * each form it shows to a callback. Import and the closing test use a `done` set so that each form
 * is acted on only the first time it is seen. Each form is answered with deferred clicks or
 * reflection calls. The names, grid rows and message texts met along the way go into a list for
 * the test to check. Readings and the readings table then confirm what was written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Data;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.Tests.ImportData;
using Xunit;

namespace GALMETRA.Tests.MONDTS
{
    public class MonImportTests
    {
        /// <summary>
        /// The MON text is written to disk by both tests. Its Location value MW-1 is the name
        /// seeded for station 1. The second import rewrites the two reading lines by their
        /// "2017/08/15 16" and "2017/08/15 17" prefixes, so those prefixes must stay unique among
        /// the lines.
        /// </summary>
        private static readonly string[] MonFile =
        {
            "Data file for DataLogger.",
            "==============================================================================",
            "COMPANY      : Test",
            "DATE         : 15/08/2017",
            "Created by   : Diver-Office 2017",
            "=====================================BEGINNING OF DATA==========================",
            "[Logger settings]",
            "  Instrument type    =2",
            "  Location           =MW-1",
            "  Number of channels =2",
            "[Channel 1]",
            "  Identification     =PRESSURE",
            "  Range              =    1000 cm",
            "[Series settings]",
            "  Serial number      =AB123",
            "  Location           =MW-1",
            "[Data]",
            "      2",
            "2017/08/15 16:47:10     1012.5     10.2",
            "2017/08/15 17:47:10     1013.0     10.3",
            "END OF DATA FILE OF DATALOGGER FOR WINDOWS",
        };

        /// <summary>
        /// The whole MON import on a SQLite project that has screens and a table of readings:
        /// the file read, the logger's location mapped to the station name and the data's time,
        /// level and temperature to the readings table (the mapping package saved in the
        /// project), the file's station and screen found by its location, and the readings
        /// written by the import; a second file imported with the saved package.
        /// </summary>
        [Fact]
        public void MonReadingsAreImportedIntoTheProject()
        {
            // The template callback adds the screen and readings tables. Both tables link to the
            // first primary-key field of the existing station table.
            using (var project = new ImportProject(template =>
            {
                Table station = template.GetTableByName("station");
                Table screen = template.AddNewTable("screen");
                screen.AddForeignKey(screen.AddNewField("Station", DataType.Integer), station, station.PrimaryKeyFields[0]);
                screen.AddNewField("Screen_id", DataType.Integer);
                screen.AddNewField("from_", DataType.Double);
                screen.AddNewField("to_", DataType.Double);
                screen.SetPrimaryKey(screen.GetFieldByName("Station"), screen.GetFieldByName("Screen_id"));
                Table readings = template.AddNewTable("readings");
                readings.AddForeignKey(readings.AddNewField("Station", DataType.Integer), station, station.PrimaryKeyFields[0]);
                readings.AddNewField("Screen_id", DataType.Integer);
                readings.AddNewField("Time", DataType.DateTime);
                readings.AddNewField("Level", DataType.Double);
                readings.AddNewField("Temperature", DataType.Double);
                // Time is part of the key, so a second reading for the same station, screen and
                // time cannot sit beside the first. The second run expects it to replace the
                // stored row.
                readings.SetPrimaryKey(readings.GetFieldByName("Station"), readings.GetFieldByName("Screen_id"), readings.GetFieldByName("Time"));
            }))
            {
                string projectId = CoreServices.Project.CurrentProject.Id.ToString();
                // Seeds station 1 named MW-1, its pstation row tied to the current project id, and
                // screen 1 of that station. The expected rows "1 1 ..." come from these values.
                CoreServices.Data.General.InsertDataIntoDB("station", new[] { "id", "name" }, new[] { "1", "MW-1" });
                CoreServices.Data.General.InsertDataIntoDB("pstation", new[] { "ID", "SID", "prj_sys" }, new[] { projectId, "1", projectId });
                CoreServices.Data.General.InsertDataIntoDB("screen", new[] { "Station", "Screen_id", "from_", "to_" }, new[] { "1", "1", "2", "4" });
                string mon = Path.Combine(project.Folder, "mw1.MON");
                File.WriteAllLines(mon, MonFile);
                // The first run makes the mapping by hand and checks chkSaveMapping, which keeps
                // the package for the second run.
                string[] run = Import(mon, true);

                // The file, its location and the station found by it, and the import's report.
                Assert.Equal(new[] { "FormDataFile", "FormEditMapping", "FormImportData", "mw1.MON MW-1 MW-1" }, run.Take(4));
                // Index 4 holds the message text. The entries are FormDataFile, FormEditMapping
                // and FormImportData, then one grid row, then the message form's name, which
                // Import overwrites with its text.
                Assert.Contains("were imported successfully", run[4]);
                Assert.Equal(new[] { "1 1 2017-08-15 16:47:10 1012.5 10.2", "1 1 2017-08-15 17:47:10 1013 10.3" }, Readings());

                // A later file with the package kept in the project: a reading of a time already
                // there replaces it, the other is added.
                File.WriteAllLines(mon, MonFile.Select(l => l.StartsWith("2017/08/15 16") ? "2017/08/15 18:47:10     1015.0     10.5" : l.StartsWith("2017/08/15 17") ? "2017/08/15 17:47:10     1014.0     10.4" : l));
                // With map false the mapping loop runs zero times. This run depends on the package
                // saved by the first run.
                run = Import(mon, false);
                Assert.Equal(new[] { "FormDataFile", "FormEditMapping", "FormImportData", "mw1.MON MW-1 MW-1" }, run.Take(4));
                Assert.Contains("were imported successfully", run[4]);
                // Worked through: 16:47 keeps 1012.5/10.2, 17:47 becomes 1014/10.4 and 18:47 is
                // new, which gives three rows.
                Assert.Equal(new[] { "1 1 2017-08-15 16:47:10 1012.5 10.2", "1 1 2017-08-15 17:47:10 1014 10.4", "1 1 2017-08-15 18:47:10 1015 10.5" }, Readings());
                Assert.Single(CoreServices.Data.General.GetTableData("welldts_import").Rows);
            }
        }

        /// <summary>
        /// The mapping page's window closed from its title bar while the import is not done: the
        /// user is asked, and Yes ends the import.
        /// </summary>
        [Fact]
        public void ClosingTheMappingPageWindowAsksAndEndsTheImport()
        {
            using (var project = new ImportProject())
            {
                string mon = Path.Combine(project.Folder, "mw1.MON");
                File.WriteAllLines(mon, MonFile);
                var seen = new List<string>();
                var done = new HashSet<Form>();
                // MaxValue acts as "not closed yet". Now minus MaxValue is negative, so the
                // elapsed-seconds test below stays false until the mapping form's close is
                // requested.
                DateTime closed = DateTime.MaxValue;
                ImportProject.RunModal(ImportProject.ImportCommand("Diver Logger Files (MON)..."), form =>
                {
                    if (ImportProject.AnswerFileDialog(form, mon))
                    {
                        return;
                    }
                    // A false Add means this form instance was already handled and is being shown
                    // again.
                    if (!done.Add(form))
                    {
                        // The page back on screen after its window was closed: ended with its Cancel.
                        if (form.GetType().Name == "FormEditMapping" && (DateTime.Now - closed).TotalSeconds > 2)
                        {
                            closed = DateTime.MaxValue;
                            seen.Add("FormEditMapping again");
                            form.BeginInvoke(new MethodInvoker(ProductShell.Field<Button>(form, "btnCancel").PerformClick));
                        }
                        return;
                    }
                    seen.Add(form.GetType().Name);
                    switch (form.GetType().Name)
                    {
                        case "FormDataFile":
                            // BeginInvoke posts the steps to the form's message queue, so they run
                            // once the form is processing messages. They do not run inside the
                            // callback.
                            form.BeginInvoke(new MethodInvoker(() =>
                            {
                                // The open handler is non-public, so it is reached by reflection
                                // with a null sender and null arguments. Next is clicked only
                                // after the handler returns.
                                form.GetType().GetMethod("TBarOpen_ButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
                                ProductShell.Field<Button>(form, "btnNext").PerformClick();
                            }));
                            break;
                        case "FormEditMapping":
                            closed = DateTime.Now;
                            // Closing the window, rather than pressing a button, leads to the
                            // question whose text is checked below.
                            form.BeginInvoke(new MethodInvoker(form.Close));
                            break;
                        default:
                            // Any other form is taken as the question box. Its name entry is
                            // replaced by its text, and it is closed with Yes.
                            seen[seen.Count - 1] = ImportProject.MessageText(form);
                            form.DialogResult = DialogResult.Yes;
                            form.BeginInvoke(new MethodInvoker(form.Close));
                            break;
                    }
                });

                // Exactly three entries are expected. On failure the message joins them all to
                // show what was met.
                Assert.True(seen.Count == 3, string.Join(" | ", seen));
                Assert.Equal(new[] { "FormDataFile", "FormEditMapping" }, seen.Take(2));
                Assert.Contains("The importing is not complete", seen[2]);
            }
        }

        /// <summary>
        /// Runs the shell's MON command on a file: the windows it shows, the files it lists and
        /// the import's report, in that order. The mapping is made on the mapping page when asked
        /// for, and saved.
        /// </summary>
        private static string[] Import(string mon, bool map)
        {
            var seen = new List<string>();
            var done = new HashSet<Form>();
            // The template is read before the wizard starts. The mapping step looks up target
            // fields in it by table and field name.
            ITemplate template = BaseServices.TemplateService.Template;
            ImportProject.RunModal(ImportProject.ImportCommand("Diver Logger Files (MON)..."), form =>
            {
                // File dialogs answered by AnswerFileDialog, and forms already handled, are left
                // alone.
                if (ImportProject.AnswerFileDialog(form, mon) || !done.Add(form))
                {
                    return;
                }
                seen.Add(form.GetType().Name);
                switch (form.GetType().Name)
                {
                    case "FormDataFile":
                        form.BeginInvoke(new MethodInvoker(() =>
                        {
                            form.GetType().GetMethod("TBarOpen_ButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
                            ProductShell.Field<Button>(form, "btnNext").PerformClick();
                        }));
                        break;
                    case "FormEditMapping":
                        form.BeginInvoke(new MethodInvoker(() =>
                        {
                            TreeView file = ProductShell.Field<TreeView>(form, "tvFileSectionField");
                            var fields = ProductShell.Field<TemplateTreeView>(form, "templateTreeView");
                            // Each tuple maps a file section and item to a table and field.
                            // Where(m => map) empties the sequence when map is false, yet
                            // chkSaveMapping is still checked and Next pressed.
                            foreach (var (section, item, table, field) in new[] { ("Logger settings", "Location", "station", "Name"), ("Data", "Data_DateTime", "readings", "Time"), ("Data", "Level", "readings", "Level"), ("Data", "Temperature", "readings", "Temperature") }.Where(m => map))
                            {
                                // The node must be a leaf with the item's text whose parent
                                // carries the section's text. Nodes flattens the whole tree, so
                                // depth does not matter. First throws when no such node exists.
                                file.SelectedNode = Nodes(file.Nodes).First(n => n.Text == item && n.Parent?.Text == section && n.Nodes.Count == 0);
                                fields.SelectField(template.GetTableByName(table).GetFieldByName(field));
                                // ButtonMap_Click is non-public and is invoked by reflection with
                                // a null sender, pairing the selected file node with the selected
                                // field.
                                form.GetType().GetMethod("ButtonMap_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                            }
                            ProductShell.Field<CheckBox>(form, "chkSaveMapping").Checked = true;
                            ProductShell.Field<Button>(form, "btnNext").PerformClick();
                        }));
                        break;
                    case "FormImportData":
                        // Each grid row becomes cells 1, 3 and 6 joined by spaces, giving "mw1.MON
                        // MW-1 MW-1" for the single file here.
                        seen.AddRange(ProductShell.Field<Infragistics.Win.UltraWinGrid.UltraGrid>(form, "ugridFiles").Rows.Select(r => r.Cells[1].Value + " " + r.Cells[3].Value + " " + r.Cells[6].Value));
                        form.BeginInvoke(new MethodInvoker(ProductShell.Field<Button>(form, "btnImport").PerformClick));
                        break;
                    default:
                        seen[seen.Count - 1] = ImportProject.MessageText(form);
                        form.DialogResult = DialogResult.Yes;
                        form.BeginInvoke(new MethodInvoker(form.Close));
                        // The import's report: the wizard is done.
                        Form import = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "FormImportData");
                        if (import != null)
                        {
                            import.BeginInvoke(new MethodInvoker(ProductShell.Field<Button>(import, "btnCancel").PerformClick));
                        }
                        break;
                }
            });

            // The order is the order seen: form names, then grid rows, then the report text in
            // place of its form's name.
            return seen.ToArray();
        }

        private static IEnumerable<string> Readings()
        {
            // Rows are formatted and sorted as strings. The yyyy-MM-dd HH:mm:ss format sorts by
            // time when station and screen match. Doubles print without trailing zeros, so 1013.0
            // reads "1013".
            return CoreServices.Data.General.GetTableData("readings").Rows.Cast<DataRow>().Select(r => $"{r["Station"]} {r["Screen_id"]} {(DateTime)r["Time"]:yyyy-MM-dd HH:mm:ss} {r["Level"]} {r["Temperature"]}").OrderBy(r => r);
        }

        /// <summary>
        /// Walks the tree depth-first and lazily, yielding each node before its children at every
        /// level.
        /// </summary>
        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in Nodes(node.Nodes))
                {
                    yield return child;
                }
            }
        }
    }
}
