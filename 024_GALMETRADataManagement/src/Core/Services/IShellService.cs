/*
 * Main shell contract: adds and removes menu items, toolbar buttons and module forms, manages
 * tabs, project tree docking and the about and settings dialogs, and enables, disables or removes
 * installed modules. It also receives status updates through IStatusListener and exposes events
 * for settings, page size, module loading and online sharing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.Core;
using static GALMETRA.DataManagement.Core.AnonymousUsageAPI;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IShellService : IStatusListener
    {
        event EventHandler<SettingsLaunchingEventArgs> ProgramSettingsLaunching;
        event EventHandler ProgramSettingsChanged;
        event EventHandler PageSizeChanged;
        event EventHandler ModulesLoaded;
        event EventHandler<OnlineSharingLaunchingEventArgs> OnlineSharingLaunching;
        void FireModulesLoadedEvent();
        void AddModuleMenuItem(ToolStripMenuItem menuItem);
        void AddViewMenuItem(ToolStripMenuItem button);
        void AddMenuItem(ToolStripMenuItem menuItem);
        /// <summary>
        /// Puts menuItem into the main menu named menuText, after the item named afterItemText.
        /// </summary>
        void AddMenuItemToMenu(string menuText, ToolStripMenuItem menuItem, string afterItemText);
        /// <summary>
        /// AddModuleButton returns a ToolStripButton, and RemoveModuleButton accepts that button,
        /// so callers keep the returned reference in order to remove it later.
        /// </summary>
        ToolStripButton AddModuleButton(ModuleIdentity module);
        void RemoveModuleButton(ToolStripButton button);
        /// <summary>
        /// singleInstance is chosen per form, and moduleName is an anonymous usage module value
        /// rather than a string.
        /// </summary>
        Form CreateModuleForm(
            UserControl formContent,
            string formName,
            string formTitle,
            bool singleInstance,
            AnonymousUsageAPI.Module moduleName);
        void DockProjectTreeLeft();
        void DockProjectTreeRight();
        void SetProjectTree(Control control);
        void CloseTab(string tabName);
        /// <summary>
        /// SelectTab returns a bool, and ContainsTab checks by the same tab name.
        /// </summary>
        bool SelectTab(string tabName);
        bool ContainsTab(string tabName);
        void ShowAboutForm();
        bool CanCloseAll();
        void ShowProgramSettings();
        void ShowProgramSettings(string settingsPageKey);

        IEnumerable<ICustomModule> GetInstalledModules();

        void EnableModule(ICustomModule module);
        void DisableModule(ICustomModule module);
        void RemoveModule(ICustomModule module);
        void ResetTabLayout();
        void RegisterTemplateTreeView(TemplateTreeView treeView);
        bool AdvancedTemplateViewMode();
        /// <summary>
        /// defaultName is optional and defaults to null.
        /// </summary>
        string PromptForFolderName(ModuleId module, string defaultName = null);
        void SetPageSize(int pageSize);
        void GetOnlineSharingControls(IOnlineSharingHost host);
    }
    
}
