/*
 * Adds a "QC reports" menu item that starts a new QC report through a tree manager, and ties the
 * item and the tree to the project lifecycle. Load creates the tree manager and a disabled menu
 * item, then waits for the shell's ModulesLoaded event before placing the item in the Samples
 * menu. Opening a project enables the item and shows the tree, and closing it disables the item
 * and hides the tree.
 */
using System;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.QcReportModule
{
    public class ModuleController : ProjectListener, ISimpleModule
    {
        private System.Windows.Forms.ToolStripMenuItem m_qcReportMenuItem;
        private QcReportsTreeManager m_qcReportsTreeManager;

        private const string SamplesMenuText = "Samples";
        private const string SampleReportsItemText = "Sample reports";

        public void Load()
        {
            m_qcReportsTreeManager = new QcReportsTreeManager(CoreServices.Project);
            BuildMenuItem();

            // Until all modules have loaded, the menu item exists but sits in no menu.
            CoreServices.Shell.ModulesLoaded += OnModulesLoaded;
        }

        private void BuildMenuItem()
        {
            m_qcReportMenuItem = new System.Windows.Forms.ToolStripMenuItem("QC reports")
            {
                Enabled = false,
                Image = TryLoadIcon("book_16"),
            };
            m_qcReportMenuItem.Click += OpenQcReport;
        }

        /// <summary>
        /// Returns null if the resource is missing, is not an Image, or the lookup throws, so the
        /// item simply shows no icon.
        /// </summary>
        private static System.Drawing.Image TryLoadIcon(string name)
        {
            try
            {
                return Properties.Resources.ResourceManager.GetObject(name) as System.Drawing.Image;
            }
            catch
            {
                return null;
            }
        }

        private void OnModulesLoaded(object sender, EventArgs e)
        {
            CoreServices.Shell.AddMenuItemToMenu(SamplesMenuText, m_qcReportMenuItem, SampleReportsItemText);
        }

        /// <summary>
        /// The null checks skip the work when a project event arrives before Load has run.
        /// </summary>
        protected override void OnProjectOpened()
        {
            if (m_qcReportMenuItem != null)
            {
                m_qcReportMenuItem.Enabled = true;
            }

            m_qcReportsTreeManager?.ShowTree();
        }

        protected override void OnProjectClosed()
        {
            if (m_qcReportMenuItem != null)
            {
                m_qcReportMenuItem.Enabled = false;
            }

            m_qcReportsTreeManager?.HideTree();
        }

        /// <summary>
        /// Click is wired only after the tree manager is created, so the manager is set here, and
        /// any failure is logged and shown instead of escaping the handler.
        /// </summary>
        private void OpenQcReport(object sender, EventArgs e)
        {
            try
            {
                m_qcReportsTreeManager.NewReport();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
