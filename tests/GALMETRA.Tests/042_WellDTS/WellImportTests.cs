/*
 * Drives the shell's well data (LAS) import wizard end to end inside an ImportProject and checks
 * the rows it leaves behind; it also tests the LAS reader on its own. RunModal hands every form
 * the wizard shows to a callback. The callback records the form's type name in "seen" and acts on
 * the form through Post, which queues the action on the form's message loop. The "done" set makes
 * sure each form is handled only once per showing. Private handlers and controls are reached by
 * reflection through Call and ProductShell.Field. At the end, the recorded sequence of forms is
 * asserted, with any errors that Post caught shown in the failure message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.Tests.ImportData;
using Xunit;

namespace GALMETRA.Tests.WellDTS
{
    public class WellImportTests
    {
        /// <summary>
        /// Exceptions from posted actions are collected here instead of escaping the message loop,
        /// and they appear in the assertion messages. The list is static, so it collects across all
        /// tests of the class.
        /// </summary>
        private static readonly List<string> s_errors = new List<string>();

        /// <summary>Posted actions still running (a file dialog may take long to come up).</summary>
        private static int s_running;

        private static void Post(Form form, Action action)
        {
            // BeginInvoke returns at once, so the callback finishes before the action runs.
            // s_running counts the action only while it runs, not while it waits in the queue.
            form.BeginInvoke(new MethodInvoker(() =>
            {
                s_running++;
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    s_errors.Add(ex.ToString());
                }
                finally
                {
                    s_running--;
                }
            }));
        }

        /// <summary>
        /// Invokes a private instance method by name. An ambiguous name throws
        /// AmbiguousMatchException, and an exception inside the method arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        private static void Call(object owner, string name, params object[] args)
        {
            owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>
        /// The shell's Import Data, Well Data (LAS) command on a LAS 2.0 file: a new mapping
        /// package, the well name into a new station and the depth log into a table of the
        /// project, previewed and imported.
        /// </summary>
        [Fact]
        public void LasFileIsImportedAsANewStationWithItsLog()
        {
            // The welllog table is keyed by Station and Depth, and Station is a foreign key to the
            // station table's primary key, so every imported log row belongs to one station.
            using (var project = new ImportProject(template =>
            {
                Table log = template.AddNewTable("welllog");
                Table station = template.GetTableByName("station");
                log.AddForeignKey(log.AddNewField("Station", DataType.Integer), station, station.PrimaryKeyFields[0]);
                log.AddNewField("Depth", DataType.Double);
                log.AddNewField("GR", DataType.Double);
                log.SetPrimaryKey(log.GetFieldByName("Station"), log.GetFieldByName("Depth"));
            }))
            {
                string las = Path.Combine(project.Folder, "mw9.las");
                // A LAS 2.0 file with three depth steps (10, 11 and 12 m), each with one GR value.
                // Its WELL line names the station MW-9.
                File.WriteAllLines(las, new[]
                {
                    "~VERSION INFORMATION",
                    " VERS.   2.0 : CWLS LOG ASCII STANDARD - VERSION 2.0",
                    " WRAP.   NO  : ONE LINE PER DEPTH STEP",
                    "~WELL INFORMATION",
                    " STRT.M  10.0 : START DEPTH",
                    " STOP.M  12.0 : STOP DEPTH",
                    " STEP.M  1.0 : STEP",
                    " NULL.   -999.25 : NULL VALUE",
                    " WELL.   MW-9 : WELL",
                    "~CURVE INFORMATION",
                    " DEPT.M      : DEPTH",
                    " GR  .GAPI   : GAMMA RAY",
                    "~A  DEPTH  GR",
                    " 10.0  45.1",
                    " 11.0  50.2",
                    " 12.0  48.0",
                });
                // "seen" lists form type names in the order they first show. The text of a message
                // box is appended after a colon.
                var seen = new List<string>();
                // Holds the forms handled in their current showing. Each form's VisibleChanged
                // handler removes it, so a page shown again is handled afresh.
                var done = new HashSet<Form>();
                // Set once the preview form shows, and cleared when its Close click is posted.
                Form preview = null;
                // Time since the last new form was handled; it drives the "stuck" check below.
                var watch = System.Diagnostics.Stopwatch.StartNew();
                // Time since each page's Next was clicked.
                var ready = new Dictionary<Form, System.Diagnostics.Stopwatch>();
                ImportProject.RunModal(ImportProject.ImportCommand("Well Log Files (LAS)..."), form =>
                {
                    // When AnswerFileDialog reports it took this form, the callback does nothing
                    // more with it.
                    if (ImportProject.AnswerFileDialog(form, las))
                    {
                        return;
                    }
                    // This check runs on every call, before the "done" check, so the
                    // already-handled preview is still caught once Cancel is enabled and reads
                    // Close.
                    if (form == preview && ProductShell.Field<Button>(form, "btnCancel").Enabled && ProductShell.Field<Button>(form, "btnCancel").Text == "Close")
                    {
                        // Imported: the preview is closed with its Close button.
                        preview = null;
                        Post(form, () => ProductShell.Field<Button>(form, "btnCancel").PerformClick());
                    }
                    // A form already handled in this showing only gets the timed checks below.
                    if (!done.Add(form))
                    {
                        // More than 2 seconds have passed since Next, and the page is still shown.
                        if (ready.TryGetValue(form, out var since) && since.Elapsed.TotalSeconds > 2)
                        {
                            // A page done but still shown (its Next click may be lost on a busy
                            // machine): Next again.
                            since.Restart();
                            Post(form, () => Call(form, "btnNext_Click", null, EventArgs.Empty));
                        }
                        // No new form for 15 seconds, or for 120 while a posted action runs,
                        // counts as stuck. Only type names starting with "Form" are checked, so a
                        // MessageBoxForm never triggers it.
                        if (watch.Elapsed.TotalSeconds > (s_running > 0 ? 120 : 15) && form.GetType().Name.StartsWith("Form"))
                        {
                            watch.Restart();
                            // The stuck line lists the visible forms. On the data source page it
                            // adds the file box, whether Next is enabled and whether Next was
                            // pressed, and the wizard is then cancelled.
                            seen.Add("stuck " + string.Join(", ", Application.OpenForms.Cast<Form>().Where(f => f.Visible).Select(f => f.GetType().Name + " " + f.Text + " " + f.Enabled))
                                + (form.GetType().Name == "FormDataSource" ? " file " + ProductShell.Field<TextBox>(form, "txtFileName").Text + " next " + ProductShell.Field<Button>(form, "btnNext").Enabled + " ready " + ready.ContainsKey(form) : ""));
                            Post(form, () => ProductShell.Field<Button>(form, "btnCancel").PerformClick());
                        }
                        return;
                    }
                    // A newly handled form resets the stuck timer.
                    watch.Restart();
                    // A page shown again (after a refused step) is handled again, up to a point.
                    form.VisibleChanged += (s, e) => done.Remove(form);
                    seen.Add(form.GetType().Name);
                    switch (form.GetType().Name)
                    {
                        case "FormDataSource":
                            // The package, the open and the Next click run in one posted action,
                            // so they happen in that order.
                            Post(form, () =>
                            {
                                // A new package, as the New Package... entry adds it once named.
                                Call(form, "AddNewPackageName", "LAS");
                                Call(form, "tbarOpen_ButtonClick", null, null);
                                ready[form] = System.Diagnostics.Stopwatch.StartNew();
                                ProductShell.Field<Button>(form, "btnNext").PerformClick();
                            });
                            break;
                        case "FormFieldMapping":
                            Post(form, () =>
                            {
                                var files = ProductShell.Field<TreeView>(form, "tvFileSectionField");
                                var fields = ProductShell.Field<TemplateTreeView>(form, "templateTreeView");
                                // The first mapping (the grid's current row) is deleted, asked first, and made again.
                                foreach (var (source, table, field) in new[] { ("Well.WELL", "station", "Name"), ("Log.DEPT", "welllog", "Depth"), ("Log.GR", "welllog", "GR"), (null, null, null), ("Well.WELL", "station", "Name") })
                                {
                                    // A null entry calls the delete handler for the current
                                    // mapping. That raises the MessageBoxForm recorded as seen[2]
                                    // and later checked against "Well.WELL-->station.Name".
                                    if (source == null)
                                    {
                                        Call(form, "tbarDel_ButtonClick", null, null);
                                        continue;
                                    }
                                    // "Well.WELL" splits into the section node "Well" and its
                                    // child "WELL". Single throws if either node is missing or
                                    // appears twice.
                                    TreeNode section = files.Nodes.Cast<TreeNode>().Single(n => n.Text == source.Split('.')[0]);
                                    files.SelectedNode = section.Nodes.Cast<TreeNode>().Single(n => n.Text == source.Split('.')[1]);
                                    fields.SelectField(BaseServices.TemplateService.Template.GetTableByName(table).GetFieldByName(field));
                                    ProductShell.Field<Button>(form, "btnMap").PerformClick();
                                }
                                ready[form] = System.Diagnostics.Stopwatch.StartNew();
                                ProductShell.Field<Button>(form, "btnNext").PerformClick();
                            });
                            break;
                        // Kept so the Close check above recognises this form after the import.
                        case "FormPreview":
                            preview = form;
                            Post(form, () =>
                            {
                                ProductShell.Field<Button>(form, "btnImport").PerformClick();
                            });
                            break;
                        // Any other form, here the message boxes, gets its text appended to the
                        // last "seen" entry and is answered Yes.
                        default:
                            seen[seen.Count - 1] += ": " + ImportProject.MessageText(form);
                            form.DialogResult = DialogResult.Yes;
                            // Close is queued rather than called, so it runs after the callback
                            // returns.
                            form.BeginInvoke(new MethodInvoker(form.Close));
                            break;
                    }
                });

                // The entries are compared on the text before the first colon. A failure prints
                // every entry together with the caught errors.
                Assert.True(new[] { "FormDataSource", "FormFieldMapping", "MessageBoxForm", "FormPreview", "MessageBoxForm" }.SequenceEqual(seen.Select(t => t.Split(':')[0])), string.Join("\n", seen.Concat(s_errors)));
                Assert.EndsWith(": Are you sure you want to delete the following field mapping?" + Environment.NewLine + "Well.WELL-->station.Name", seen[2]);
                DataTable stations = CoreServices.Data.General.GetTableData("station");
                // Exactly one station row must exist, named from the LAS WELL line.
                Assert.True(stations.Rows.Count == 1, string.Join("\n", seen.Concat(s_errors)));
                DataRow station = stations.Rows[0];
                Assert.Equal("MW-9", station["Name"]);
                // Only the rows whose Station matches the new station's ID are kept. Depth and GR
                // are joined as text, and a double such as 12.0 prints as "12".
                Assert.Equal(new[] { "10 45.1", "11 50.2", "12 48" }, CoreServices.Data.General.GetTableData("welllog").Rows.Cast<DataRow>()
                    .Where(r => Convert.ToInt32(r["Station"]) == Convert.ToInt32(station["ID"])).Select(r => r["Depth"] + " " + r["GR"]));
            }
        }
    
        /// <summary>
        /// Cancel on a page of the well data wizard asks and, answered Yes, ends the wizard (the
        /// page's confirmation let a Cancel close silently and showed the page again, while Back
        /// asked and ended the wizard).
        /// </summary>
        [Fact]
        public void CancelOnAWizardPageAsksAndEndsTheWizard()
        {
            // A plain project, because the wizard is only opened and cancelled.
            using (new ImportProject())
            {
                var seen = new List<string>();
                var done = new HashSet<Form>();
                ImportProject.RunModal(ImportProject.ImportCommand("Well Log Files (LAS)..."), form =>
                {
                    // A form already handled in this showing needs nothing more.
                    if (!done.Add(form))
                    {
                        return;
                    }
                    form.VisibleChanged += (s, e) => done.Remove(form);
                    seen.Add(form.GetType().Name);
                    // Every form other than the data source page, here the cancel confirmation, is
                    // answered Yes. On its first showing the page gets Cancel, because "seen" then
                    // holds one entry.
                    if (form.GetType().Name != "FormDataSource")
                    {
                        form.DialogResult = DialogResult.Yes;
                        form.BeginInvoke(new MethodInvoker(form.Close));
                    }
                    else
                    {
                        // Shown again, it is left as Back leaves it.
                        Post(form, () => Call(form, seen.Count == 1 ? "btnCancel_Click" : "btnBack_Click", null, EventArgs.Empty));
                    }
                });

                // Only the page and one message box appear, so after Yes to the Cancel question
                // the page never shows again.
                Assert.Equal(new[] { "FormDataSource", "MessageBoxForm" }, seen);
            }
        }

        /// <summary>
        /// The data source page holds still while a new mapping package is named (its one-button
        /// toolbars, filling their 28-pixel panels, fought their own height and resized without
        /// end: the page could hang).
        /// </summary>
        [Fact]
        public void TheDataSourcePageHoldsStillWhileANewPackageIsNamed()
        {
            using (new ImportProject())
            {
                // Counts the SizeChanged events of tbarOpen from the page's first showing onward.
                int resizes = 0;
                bool named = false;
                var done = new HashSet<Form>();
                ImportProject.RunModal(ImportProject.ImportCommand("Well Log Files (LAS)..."), form =>
                {
                    // The data source page is visited on every call. Only the first visit hooks
                    // the counter and selects the first package entry.
                    if (form.GetType().Name == "FormDataSource")
                    {
                        ComboBox packages = ProductShell.Field<ComboBox>(form, "cboxPackagename");
                        if (done.Add(form))
                        {
                            ProductShell.Field<ToolBar>(form, "tbarOpen").SizeChanged += (s, e) => resizes++;
                            Post(form, () => packages.SelectedIndex = 0);
                        }
                        else if (packages.Items.Contains("LAS") && !named)
                        {
                            // Once the package list holds "LAS", Cancel is called a single time;
                            // "named" keeps later calls from calling it again.
                            named = true;
                            Post(form, () => Call(form, "btnCancel_Click", null, EventArgs.Empty));
                        }
                    }
                    else if (done.Add(form))
                    {
                        // New Package... asks for the name; the Cancel that follows asks too.
                        if (form.GetType().Name == "FormInput")
                        {
                            ProductShell.Field<TextBox>(form, "txtInput").Text = "LAS";
                        }
                        // FormInput is answered OK with the name typed in, and the cancel question
                        // is answered Yes.
                        form.DialogResult = form.GetType().Name == "FormInput" ? DialogResult.OK : DialogResult.Yes;
                        form.BeginInvoke(new MethodInvoker(form.Close));
                    }
                });

                // The package must exist as exactly one row of welldts_import, so the naming
                // completed before the cancel.
                Assert.Equal(new[] { "LAS" }, ImportProject.Rows("welldts_import", "Name"));
                // Fewer than 10 resizes means the toolbar layout settled instead of repeating.
                Assert.True(resizes < 10, resizes + " resizes");
            }
        }

        /// <summary>
        /// The LAS reader reads each section up to the next header, a '+' as written and the value
        /// of a line up to its last colon.
        /// </summary>
        [Fact]
        public void TheLasReaderReadsEachSectionUpToTheNextHeader()
        {
            // GetTempFileName makes the file, which is deleted right after LoadData.
            string las = Path.GetTempFileName();
            File.WriteAllLines(las, new[]
            {
                "~VERSION INFORMATION",
                " VERS.   2.0 : CWLS LOG ASCII STANDARD - VERSION 2.0",
                " WRAP.   NO  : ONE LINE PER DEPTH STEP",
                "~WELL INFORMATION",
                " WELL.   MW+9 : WELL",
                " DATE.   15/08/2017 10:30 : LOG DATE",
                "~OTHER",
                " Drilled by hand",
                "~CURVE INFORMATION",
                " DEPT.M      : DEPTH",
                " GR  .GAPI   : GAMMA RAY",
                "~A  DEPTH  GR",
                " 10.0  +45.1",
            });
            var reader = new Velroren.WellDTS.LASFileReader();
            reader.LoadData(las);
            File.Delete(las);
            // Each table becomes "Table: name.unit,... = value,...", and the tables are joined
            // with " | ", so one string shows sections, fields and values.
            var text = string.Join(" | ", reader.GetTableList().Select(t => t + ": " + string.Join(",", reader.GetFields(t).Select(f => f.m_strName + "." + f.m_strUnit)) + " = " + string.Join(",", reader.GetData(t))));
            ((CUSTDATAREADERLib.ICustDataReader)reader).GetDescription(out string other);
            // The "~OTHER" text is not a table but comes back as the description. The DATE value
            // keeps the colon inside its time part, because only the last colon ends the value.
            // Fields without a unit end with a bare dot, as in "WELL.".
            Assert.Equal("Well: WELL.,DATE. = MW+9,15/08/2017 10:30 | Log: DEPT.M,GR.GAPI = 10.0,+45.1", text);
            Assert.Equal("Drilled by hand", other);
        }
    }
}
