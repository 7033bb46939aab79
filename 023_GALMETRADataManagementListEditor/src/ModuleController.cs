/*
 * Registers a list editor module with the application shell and ties its launch controls to the
 * project lifecycle. Load builds the module identity and toolbar button, adds generic lists to the
 * template service's supported types, then adds a menu item that starts disabled. The
 * project-opening and project-closed overrides enable and disable both the button and the menu
 * item. The identity's tab callback and the menu click both go through ShowListEditorForm, which
 * reuses a tab the shell can select and otherwise creates a new view.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using static GALMETRA.DataManagement.Core.AnonymousUsageAPI;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ListEditorModule.Properties;

namespace GALMETRA.DataManagement.ListEditorModule
{
    public class ModuleController : ProjectListener, ISimpleModule
    {
        private ToolStripButton m_listEditorToolStripButton;
        private ToolStripMenuItem m_listEditorMenuItem;

        #region ISimpleModule Members

        /// <summary>
        /// The button and menu item fields are assigned only in these steps, so a project event
        /// handled before Load would touch null fields and end in the logged error path.
        /// </summary>
        public void Load()
        {
            CreateModuleInfo();
            AddServices();
            ExtendMenu();
            AddViews();
        }

        #endregion

        #region Private Methods

        private void CreateModuleInfo()
        {
            ModuleIdentity moduleInfo = new ModuleIdentity();
            moduleInfo.Name = Resources.ListEditorViewText;
            moduleInfo.Icon = Resources.drop_down_list_edit_32;
            moduleInfo.AllowOnStartup = true;
            moduleInfo.AllowOnToolStrip = true;
            // ShowListEditorForm uses the same "ListEditor" id to select or create the tab, so the
            // strings must match.
            moduleInfo.Id = "ListEditor";
            moduleInfo.ShowTab = () => ShowListEditorForm();
            moduleInfo.Register();

            m_listEditorToolStripButton = CoreServices.Shell.AddModuleButton(moduleInfo);
        }

        private void AddServices()
        {
            BaseServices.TemplateService.AddSupportedListType(ListType.Generic);
        }

        private void ExtendMenu()
        {
            m_listEditorMenuItem = new ToolStripMenuItem(Resources.ModuleNameAccelerated);
            m_listEditorMenuItem.Image = Resources.drop_down_list_edit_32;
            m_listEditorMenuItem.Click += new EventHandler(LaunchListEditorClickHandler);
            // The item stays disabled until OnProjectOpening enables it.
            m_listEditorMenuItem.Enabled = false;

            CoreServices.Shell.AddModuleMenuItem(m_listEditorMenuItem);
        }

        private void AddViews()
        {
        }

        /// <summary>
        /// Exceptions are logged and shown instead of escaping the click event.
        /// </summary>
        public void LaunchListEditorClickHandler(object sender, EventArgs e)
        {
            try
            {
                ShowListEditorForm();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectOpening()
        {
            try
            {
                m_listEditorToolStripButton.Enabled = true;
                m_listEditorMenuItem.Enabled = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectClosed()
        {
            try
            {
                m_listEditorToolStripButton.Enabled = false;
                m_listEditorMenuItem.Enabled = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ShowListEditorForm()
        {
            // When SelectTab returns false, a new view is built from the shared list and template
            // services and opened under the same id.
            if (!CoreServices.Shell.SelectTab("ListEditor"))
            {
                //Create a new List Editor View user control
                ListEditorView listEditorView = new ListEditorView(BaseServices.Lists, BaseServices.TemplateService);
                CoreServices.Shell.CreateModuleForm(listEditorView, "ListEditor", Resources.ListEditorViewText, true, AnonymousUsageAPI.Module.ListEditor);
            }
        }

        #endregion
    }
}
