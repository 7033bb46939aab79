using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using InternalLog = GALMETRA.DataManagement.Internal;
using Timer = System.Windows.Forms.Timer;

namespace GALMETRA.Tests.ImportData
{
    /// <summary>
    /// A SQLite project opened the way the shell opens one: the core modules loaded, a project
    /// created from the core template (with the chemistry tables, as a chemistry licence gives,
    /// plus any tables a test adds), its file saved and opened through the project service. The
    /// import module is one of the core modules. Disposing closes the project and puts the shell
    /// state back.
    /// </summary>
    internal sealed class ImportProject : IDisposable
    {
        private readonly ShellState m_state;
        private readonly Form m_owner = new Form { Text = "owner", ShowInTaskbar = false };

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "GalmetraImport" + Guid.NewGuid().ToString("N"));

        public ImportProject(Action<ITemplate> addTables = null)
        {
            // Named per process: a shell empties its product's temporary folder when it starts,
            // and test runs of other checkouts may run at the same time.
            m_state = new ShellState(new TestProduct("ImportTest" + System.Diagnostics.Process.GetCurrentProcess().Id, new[] { "GALMETRA.DataManagement.DotSpatialProjection.dll" }, "SQLite"));
            Logger.LogFileFolder = Folder;
            Logger.LogFile = "import.log";
            InternalLog.Logger.SetLogger(new InternalLog.NonLogger());
            Directory.CreateDirectory(Folder);
            DependentModuleLoaderService.Run();

            CoreServices.Data.General.LoadDefaultUnits();
            ITemplate template = CoreTemplate.GetTemplate(true);
            addTables?.Invoke(template);
            string projectFile = ProductShell.NewProject(Folder, "Import", template);
            // Opening asks questions in message boxes (a project view to create), answered OK as
            // the shell's user would; a shown window stands for the shell as their owner.
            m_owner.Show();
            Answering(() => CoreServices.Project.OpenProjectFile(projectFile), form => { OpenDialogs.Add(MessageText(form)); form.DialogResult = DialogResult.OK; form.Close(); });
        }

        /// <summary>
        /// A command of the shell's "Import Data" menu.
        /// </summary>
        public static ToolStripMenuItem ImportCommand(string text)
        {
            ToolStripMenuItem menu = ShellForm.Instance.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text == "Import Data");
            return menu.DropDownItems.OfType<ToolStripMenuItem>().Single(m => m.Text == text);
        }

        /// <summary>
        /// Clicks a command that opens modal windows: on every tick of a timer running in the modal
        /// loop, each open window (the shell aside) is handed to the script, which moves it on
        /// (and may open further windows, handed over in turn). A script call still running when
        /// the next tick comes is not entered again.
        /// </summary>
        public static void RunModal(ToolStripItem command, Action<Form> script)
        {
            Answering(command.PerformClick, script);
        }

        /// <summary>
        /// As RunModal for a command, for an action that opens modal windows.
        /// </summary>
        public static void RunModal(Action action, Action<Form> script)
        {
            Answering(action, script);
        }

        private static readonly Dictionary<Form, DateTime> s_answered = new Dictionary<Form, DateTime>();

        /// <summary>
        /// Answers a file dialog (Mono's open or save window) with the given name (several
        /// files quoted and apart) once, again when it is still open seconds later (a busy machine
        /// may drop the first answer); false when the window is no file dialog.
        /// </summary>
        public static bool AnswerFileDialog(Form form, string fileName)
        {
            Label label = form.Controls.OfType<Label>().FirstOrDefault(l => l.Text == "File name:");
            if (label == null)
            {
                return false;
            }
            if (s_answered.TryGetValue(form, out DateTime answered) && (DateTime.Now - answered).TotalSeconds < 3)
            {
                return true;
            }
            s_answered[form] = DateTime.Now;
            form.Controls.OfType<ComboBox>().OrderBy(c => Math.Abs(c.Top - label.Top)).First().Text = fileName;
            Button open = form.Controls.OfType<Button>().Single(b => b.Text == "Open" || b.Text == "Save");
            form.BeginInvoke(new MethodInvoker(open.PerformClick));
            return true;
        }

        public readonly List<string> OpenDialogs = new List<string>();

        /// <summary>The rows of a project table, their values in the columns joined, sorted.</summary>
        public static IEnumerable<string> Rows(string table, params string[] columns)
        {
            return CoreServices.Data.General.GetTableData(table).Rows.Cast<System.Data.DataRow>().Select(r => string.Join(" ", columns.Select(c => r[c]))).OrderBy(r => r);
        }

        /// <summary>
        /// The text a message box or dialog shows.
        /// </summary>
        public static string MessageText(Form form)
        {
            return form.Text + ": " + DialogAnswerer.TextOf(form);
        }

        private static void Answering(Action action, Action<Form> script)
        {
            var busy = new HashSet<Form>();
            Exception failure = null;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.TopLevel && f != ShellForm.Instance && f.Text != "owner" && !busy.Contains(f)).ToList())
                    {
                        busy.Add(form);
                        try
                        {
                            script(form);
                        }
                        catch (Exception ex)
                        {
                            failure = failure ?? ex;
                            form.Close();
                        }
                        finally
                        {
                            busy.Remove(form);
                        }
                    }
                };
                timer.Start();
                action();
            }
            if (failure != null)
            {
                throw new Exception("script failed", failure);
            }
        }

        public void Dispose()
        {
            try
            {
                CoreServices.Project.CloseProject();
                CoreServices.Data?.CloseDatabaseConnection();
            }
            finally
            {
                m_owner.Dispose();
                m_state.Dispose();
            }
        }
    }
}
