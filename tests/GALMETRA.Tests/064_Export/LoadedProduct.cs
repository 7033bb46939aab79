using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using InternalLog = GALMETRA.DataManagement.Internal;

namespace GALMETRA.Tests
{
    /// <summary>
    /// A test product whose ProfileCatalog names the given module DLLs, loaded as the shell loads
    /// them (DependentModuleLoaderService.Run) on a fresh shell state (ShellState), which Dispose
    /// puts back. Command finds a module's menu or toolbar item in the shell by its text; Show
    /// shows the shell window, which module views open in.
    /// </summary>
    internal sealed class LoadedProduct : IDisposable
    {
        private readonly ShellState m_state;

        public LoadedProduct(string name, params string[] catalog)
        {
            m_state = new ShellState(new TestProduct(name, catalog, "SQLite"));
            Logger.LogFileFolder = Path.Combine(Path.GetTempPath(), "GALMETRA.Tests." + name);
            Logger.LogFile = name + ".log";
            InternalLog.Logger.SetLogger(new InternalLog.NonLogger());
            DependentModuleLoaderService.Run();
        }

        private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                yield return item;
                if (item is ToolStripDropDownItem dropDown)
                    foreach (ToolStripItem sub in Items(dropDown.DropDownItems)) yield return sub;
            }
        }

        /// <summary>The menu item under this text, else the toolbar button.</summary>
        public ToolStripItem Command(string text)
        {
            ShellForm shell = ShellForm.Instance;
            return Items(shell.MainMenuStrip.Items).Concat(Items(shell.MainToolStrip.Items))
                .First(i => (i.Text ?? "").Replace("&", "") == text);
        }

        public LoadedProduct Show()
        {
            ShellForm.Instance.Show();
            Application.DoEvents();
            return this;
        }

        public void Dispose()
        {
            m_state.Dispose();
        }
    }
}
