using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DomainModel.Entities;
using InternalLog = GALMETRA.DataManagement.Internal;
using UserFolders = GALMETRA.DataManagement.Infrastructure.Library.FilesAndFolders;

namespace GALMETRA.Tests
{
    /// <summary>
    /// A product's shell as ShellApplication.Start leaves it behind the licence check: the product
    /// set, its project extension, every module of its catalog loaded by DependentModuleLoaderService
    /// into a fresh shell state (put back on Dispose), and a user who answers the windows the
    /// commands open (Dialogs: a Yes/No question with Yes, other message boxes with OK; a file
    /// dialog with the path set in FileName).
    /// </summary>
    internal sealed class ProductShell : IDisposable
    {
        private readonly ShellState m_state;

        public readonly string Folder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests.Shell", Guid.NewGuid().ToString("N"));
        public readonly DialogAnswerer Dialogs;

        // A window stands open as the shell's does in the program (messages are owned by the last
        // one); the shell form itself is not shown, as its Load reads the program's build version,
        // which the test runner's is not.
        private readonly Form m_window = new Form { ShowInTaskbar = false, Text = "shell" };

        /// <summary>The path the next file dialog is answered with.</summary>
        public string FileName;

        public ProductShell(IProduct product)
        {
            m_state = new ShellState(product);
            Directory.CreateDirectory(Folder);
            Logger.LogFileFolder = Folder;
            Logger.LogFile = product.ProductName + ".log";
            InternalLog.Logger.SetLogger(new InternalLog.NonLogger());
            UserFolders.ProjectExtension = product.ProjectExtension;
            UserFolders.ProjectFilter = product.ProjectFilter;
            DependentModuleLoaderService.Run();
            m_window.Show();
            Dialogs = new DialogAnswerer { Handle = Answer };
        }

        /// <summary>Answers and closes the form, or returns false to leave it to Handle.</summary>
        public Func<Form, int, bool> Handle = (f, n) => false;

        private bool Answer(Form form, int ticks)
        {
            if (Handle(form, ticks)) return true;
            if (ticks < 2) return true;
            if (form.GetType().Name == "MessageBoxForm")
            {
                Button yes = Controls(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                if (yes == null) return false;
                Click(yes);
                return true;
            }
            FieldInfo owner = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
            if (owner?.GetValue(form) is FileDialog dialog && FileName != null)
            {
                // Mono lists the folder on a thread of its own, which must be done before the
                // dialog closes.
                if (ticks < 6) return true;
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text = FileName;
                FileName = null;
                Click((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clicks the button once the answering tick has returned, so a window the click opens is
        /// answered by the next ticks.
        /// </summary>
        public static void Click(IButtonControl button)
        {
            ((Control)button).BeginInvoke(new MethodInvoker(button.PerformClick));
        }

        /// <summary>
        /// A field of an object, private ones and those of its base types too (e.g. a button of a
        /// form), else a property of that name.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            for (System.Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, any);
                if (field != null) return (T)field.GetValue(owner);
            }
            for (System.Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                PropertyInfo property = type.GetProperty(name, any);
                if (property != null) return (T)property.GetValue(owner, null);
            }
            throw new MissingMemberException(owner.GetType().Name, name);
        }

        /// <summary>
        /// The names of the controls of the panels that stick out of their panel (a tab page's: out
        /// of its tab control's page area) or overlap a sibling.
        /// </summary>
        public static string Misplaced(params Control[] panels)
        {
            return string.Join(", ", panels.SelectMany(p => p.Controls.Cast<Control>().Where(c => !(p is TabPage ? new System.Drawing.Rectangle(System.Drawing.Point.Empty, ((TabControl)p.Parent).DisplayRectangle.Size) : p.ClientRectangle).Contains(c.Bounds)
                || p.Controls.Cast<Control>().Any(o => o != c && o.Bounds.IntersectsWith(c.Bounds)))).Select(c => c.Name));
        }

        /// <summary>The first control of the type (and name, when given) of root and all under it, depth first; null when none.</summary>
        public static T Find<T>(Control root, string name = null) where T : Control
        {
            return new[] { root }.Concat(Controls(root)).OfType<T>().FirstOrDefault(c => name == null || c.Name == name);
        }

        /// <summary>What the user saw and the program logged, for a failing assertion.</summary>
        public string Seen => Dialogs.All + "\n" + (File.Exists(Logger.LogFilePath) ? File.ReadAllText(Logger.LogFilePath) : "");

        public static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandchild in Controls(child)) yield return grandchild;
            }
        }

        /// <summary>The items of a menu or tool strip and, in turn, of their drop-downs.</summary>
        internal static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                yield return item;
                if (item is ToolStripDropDownItem dropDown)
                    foreach (ToolStripItem sub in Items(dropDown.DropDownItems)) yield return sub;
            }
        }

        /// <summary>A menu or toolbar command of the shell by its text.</summary>
        public ToolStripItem Command(string text)
        {
            ShellForm shell = ShellForm.Instance;
            return Items(shell.MainMenuStrip.Items).Concat(Items(shell.MainToolStrip.Items))
                .First(i => (i.Text ?? "").Replace("&", "") == text);
        }

        /// <summary>
        /// A SQLite project made as the new-project wizard's install page makes it (the core template
        /// alone, a local coordinate system in meters); returns its project file.
        /// </summary>
        public string NewProject(string name)
        {
            CoreServices.Data.LoadDefaultUnits();
            return NewProject(Path.Combine(Folder, name), name, CoreServices.Data.GetCoreTemplate());
        }

        /// <summary>
        /// A SQLite project of the template in the folder, made as the new-project wizard's install
        /// page makes it (a local coordinate system in meters); returns its project file.
        /// </summary>
        public static string NewProject(string folder, string name, GALMETRA.DataManagement.Data.ITemplate template)
        {
            Directory.CreateDirectory(folder);
            var project = new ProjectFile { Name = name, ProjectFolderPath = folder, DataSourceType = "SQLite", DataSource = folder, Database = name + ".db", UsesIntegratedSecurity = true };
            CoreServices.Data.CreateProject(project, new NewProjectSettings
            {
                MergedTemplate = template,
                CoordinateSystem = CoordinateSystems.Local,
                ProjectionUnit = GALMETRA.DataManagement.Core.Units.LengthUnits.Meters
            });
            project.SaveProjectFile();
            return project.FullProjectPath;
        }

        /// <summary>
        /// A table of station data added to the template (its alias the name unless given): an
        /// identity ID key and the given column keyed to the station table's ID.
        /// </summary>
        public static GALMETRA.DataManagement.Data.Table AddStationTable(GALMETRA.DataManagement.Data.ITemplate template, string name, GALMETRA.DataManagement.Data.Category category, string stationColumn, string alias = null)
        {
            GALMETRA.DataManagement.Data.Table station = template.GetTableByName("station");
            GALMETRA.DataManagement.Data.Table table = template.AddNewTable(name, alias ?? name, category);
            GALMETRA.DataManagement.Data.Field id = table.AddNewField("ID", GALMETRA.DataManagement.Data.DataType.Integer);
            id.Identity = true;
            table.SetPrimaryKey(id);
            table.AddForeignKey(table.AddNewField(stationColumn, GALMETRA.DataManagement.Data.DataType.Integer), station, station.GetFieldByName("ID"));
            return table;
        }

        public void Dispose()
        {
            Dialogs.Dispose();
            if (CoreServices.Project != null && CoreServices.Project.ProjectIsOpened)
            {
                CoreServices.Project.CloseProject();
            }
            m_window.Dispose();
            m_state.Dispose();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
