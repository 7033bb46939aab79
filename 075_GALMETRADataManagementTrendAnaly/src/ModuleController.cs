/*
 * Plugs the trend analysis module into the host shell. Load registers the module identity with its
 * icons and a toolbar button, adds a disabled menu item, and registers a tree image keyed on the
 * TrendTestSettings type name. It also creates the tree manager and attaches
 * MannKendalSettingsEditor to MannKendallSettings, so property grids open the season dialog. The
 * ShowTab callback and the menu item both start a new trend test through the tree manager.
 * Project-opened and project-closed notifications from the ProjectListener base show or hide the
 * tree and enable or disable both entries.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.TrendAnalysis.Properties;

namespace GALMETRA.DataManagement.TrendAnalysis
{
    public class ModuleController : Core.Services.ProjectListener, ISimpleModule
    {
        private ToolStripButton m_trendAnalysisButton;
        private ToolStripMenuItem _trendAnalysisMenuItem;
        private TrendTestTreeManager m_treeManager;

        /// <summary>
        /// Load must run before any project notification, since the handlers below use the button,
        /// menu item and tree manager it creates.
        /// </summary>
        public void Load()
        {
            CreateModuleInfo();
            Core.Services.CoreServices.Project.AddProjectTreeImage(Resources.chart_trend_16, $"{typeof(TrendTestSettings).Name} ");

            m_treeManager = new TrendTestTreeManager();

            // The editor is registered at runtime through TypeDescriptor, so every property grid
            // that edits a MannKendallSettings value uses the modal editor without an attribute on
            // the class.
            TypeDescriptor.AddAttributes(typeof(MannKendallSettings), new EditorAttribute(typeof(MannKendalSettingsEditor), typeof(UITypeEditor)));
        }

        private void CreateModuleInfo()
        {
            var identity = new ModuleIdentity
            {
                Name = Resources.TrendAnalysisModuleName,
                Icon = Resources.chart_trend_32,
                AllowOnStartup = true,
                AllowOnToolStrip = true,
                Id = "TrendAnalysis",
                ShowTab = ShowTrendAnalysis
            };

            identity.Register();

            m_trendAnalysisButton = CoreServices.Shell.AddModuleButton(identity);

            _trendAnalysisMenuItem = new ToolStripMenuItem(Resources.TrendAnalysisModuleName);
            _trendAnalysisMenuItem.Image = Resources.chart_trend_16;
            // The menu item stays disabled until a project is opened.
            _trendAnalysisMenuItem.Enabled = false;
            _trendAnalysisMenuItem.Click += (o, s) => ShowTrendAnalysis();

            CoreServices.Shell.AddModuleMenuItem(_trendAnalysisMenuItem);
        }

        private void ShowTrendAnalysis()
        {
            m_treeManager.NewItem();
        }

        private void TrendAnalysisButton_Click(object sender, EventArgs e)
        {
            try
            {
                ShowTrendAnalysis();
            }
            catch (Exception ex)
            {
                // Errors are logged and shown instead of being passed on to the caller.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectOpened()
        {
            try
            {
                m_treeManager.Show();
                m_trendAnalysisButton.Enabled = true;
                _trendAnalysisMenuItem.Enabled = true;
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        protected override void OnProjectClosed()
        {
            try
            {
                m_trendAnalysisButton.Enabled = false;
                _trendAnalysisMenuItem.Enabled = false;
                m_treeManager.Hide();
            }
            catch (System.Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
