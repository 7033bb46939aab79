/*
 * Adds an EDD Template Designer entry to the shell's module menu and ties it to the project
 * lifecycle. Load builds the item disabled, opening a project enables it, closing one disables it,
 * and a click opens the designer form modally.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ExportModule.Properties;
using GALMETRA.DataManagement.ExportModule.Views;

namespace GALMETRA.DataManagement.ExportModule
{
    public class ModuleController : ProjectListener, ISimpleModule
    {
        #region Fields
       
        private ToolStripMenuItem m_exportEDDTemplateMenuItem;

        #endregion

        #region Construction

        public void Load()
        {
            ExtendMenu();
        }

        #endregion

        #region Event Handlers

        private void ExtendMenu()
        {
            // The item is created and wired for every product, but it is only registered with the
            // shell when the product short name is not AQC.
            m_exportEDDTemplateMenuItem = new ToolStripMenuItem("&EDD Template Designer");
            m_exportEDDTemplateMenuItem.Image = Resources.document_checkbox_checked_16;
            m_exportEDDTemplateMenuItem.Enabled = false;
            m_exportEDDTemplateMenuItem.Click += ExportEDDTemplateClickHandler;

            if (!Product.CurrentProduct.ShortName.Equals("AQC"))
            {
                CoreServices.Shell.AddModuleMenuItem(m_exportEDDTemplateMenuItem);
            }

            m_exportEDDTemplateMenuItem.Visible = true;
        }

        /// <summary>
        /// Errors from creating or showing the form are logged and shown rather than passed on.
        /// </summary>
        private void ExportEDDTemplateClickHandler(object sender, EventArgs e)
        {
            try
            {
                ExportEDDTemplateForm form = new ExportEDDTemplateForm();
                form.ShowDialog();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Relies on Load having run first, since the menu item is created there.
        /// </summary>
        protected override void OnProjectOpening()
        {
            try
            {
                m_exportEDDTemplateMenuItem.Enabled = true;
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
                m_exportEDDTemplateMenuItem.Enabled = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion
    }
}
