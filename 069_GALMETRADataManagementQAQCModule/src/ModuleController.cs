/*
 * Adds a "Quality Control" menu with three entries to the shell and keeps them disabled until a
 * project opens. Opening a project enables them and builds a QAQCRunner over a TLabQualityFacade.
 * Closing the project disables them and drops the runner. Each handler passes its work to the
 * runner and logs and shows any exception. An assessment first checks the project references and
 * may show the reference dialog. It then has the user pick a query and sets that query's name on
 * the runner before template selection. The report editor's query command enters the same steps
 * after the query-picking stage.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.EventBroker;

using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Core.WinForms.Query;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.QualityAC.Gui;

namespace GALMETRA.DataManagement.QAQCModule
{
    public class ModuleController : WorkItemController
    {
        #region members
        private ToolStripMenuItem m_qaqcMenuItem     = null;
		private ToolStripMenuItem m_qaqcAssessmentMenuItem  = null;
		private ToolStripMenuItem m_qaqcPropertiesMenuItem  = null;
        private ToolStripMenuItem m_qaqcTemplatesMenuItem   = null;
        
        /// <summary>
        /// Only assigned in InitializeQAQCRunner and set to null in OnProjectClosed. It is
        /// therefore null outside an open project, the same span in which the menu items are
        /// disabled.
        /// </summary>
        private QAQCRunner m_qaqcRunner;
        #endregion

        #region WorkItemController
        
        /// <summary>
        /// Only builds the menu here. The runner does not exist until OnProjectOpening runs.
        /// </summary>
        public override void Run()
        {
			ExtendMenu();
        }

        /// <summary>
        /// Makes a new facade and runner on each project opening, so nothing held by the previous
        /// runner carries over.
        /// </summary>
        private void InitializeQAQCRunner()
        {
            var qualityFacade = new TLabQualityFacade();
            m_qaqcRunner = new QAQCRunner(qualityFacade);
        }

        #endregion

        #region extending menu
        private void ExtendMenu()
        {
            m_qaqcMenuItem = new ToolStripMenuItem("&Quality Control");
			m_qaqcMenuItem.Image = Resources.QAQCModuleResource.pass_16;
            
			m_qaqcPropertiesMenuItem = new ToolStripMenuItem("&QAQC References");
			m_qaqcPropertiesMenuItem.Image = Resources.QAQCModuleResource.preferences_16;
			m_qaqcPropertiesMenuItem.Click += new EventHandler(LaunchQAQCPropertiesClickHandler);

            m_qaqcTemplatesMenuItem = new ToolStripMenuItem("&Manage Lab QC Templates");
			m_qaqcTemplatesMenuItem.Image = Resources.QAQCModuleResource.document_pass_16;
			m_qaqcTemplatesMenuItem.Click += new EventHandler(LaunchQAQCTemplatesClickHandler);

            m_qaqcAssessmentMenuItem = new ToolStripMenuItem("&Perform Lab QC Assessment");
			m_qaqcAssessmentMenuItem.Image = Resources.QAQCModuleResource.pass_16;
            m_qaqcAssessmentMenuItem.Click += new EventHandler(LaunchQAQCAssessmentClickHandler);

			m_qaqcMenuItem.DropDownItems.Add(m_qaqcPropertiesMenuItem);
            m_qaqcMenuItem.DropDownItems.Add(m_qaqcTemplatesMenuItem);
			m_qaqcMenuItem.DropDownItems.Add(m_qaqcAssessmentMenuItem);

			// The menu is registered with the shell once, at Run. Later project changes only
			// toggle Enabled on the same items.
			CoreServices.Shell.AddModuleMenuItem(m_qaqcMenuItem);

			//Launch the assessment from a query's QA/QC command also
			CoreServices.ReportEditor.LaunchPerformLabQCAssessmentFromDataQuery += (sender, query) => LaunchPerformLabQCAssessmentFromDataQuery(sender, new EventArgs<object>(query));

			// keep disabled until project is open
			m_qaqcMenuItem.Enabled           = false;
			// These flags are set to true in OnProjectOpening and back to false in
			// OnProjectClosed.
			m_qaqcPropertiesMenuItem.Enabled = false;
			m_qaqcTemplatesMenuItem.Enabled  = false;
			m_qaqcAssessmentMenuItem.Enabled = false;

		}

        /// <summary>
        /// Like every handler here, a failure inside the runner is logged and shown rather than
        /// escaping the click event.
        /// </summary>
        private void LaunchQAQCTemplatesClickHandler(object sender, EventArgs e)
        {
            try
            {
                m_qaqcRunner.EditLabQualityTemplates();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void LaunchQAQCAssessmentClickHandler(object sender, EventArgs e)
        {
            try
            {
                // If the references are invalid, the reference dialog is shown once. The
                // assessment goes on only if the references are valid after the user closes it.
                if (!m_qaqcRunner.ProjectReferencesAreValid())
                {
                    m_qaqcRunner.ShowQAQCReferenceDialog();

                    if (!m_qaqcRunner.ProjectReferencesAreValid())
                        return;
                }

                // Any dialog result other than OK ends the assessment. Nothing is set on the
                // runner in that case.
                using (QueryPickerForm queryPickerForm = new QueryPickerForm(true, (List<string>)null))
                {
                    if (queryPickerForm.ShowDialog() != DialogResult.OK)
                        return;

                    // A picked query whose record is not an IQueryRecord is ignored without any
                    // message. Otherwise its Name is set before template selection, in the same
                    // order as the query-command path.
                    IQueryRecord queryRecord = queryPickerForm.Query.QueryRecord as IQueryRecord;
                    if (queryRecord != null)
                    {
                        m_qaqcRunner.QueryName = queryRecord.Name;
                        m_qaqcRunner.SelectLabQualityTemplateFromApplication();
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A query's QA/QC command reaches this through the report editor's event (joined in
        /// ExtendMenu); nothing publishes the broker topic.
        /// </summary>
        [EventSubscription("LaunchPerformLabQCAccessmentFromDataQuery", ThreadOption.UserInterface)]
        public void LaunchPerformLabQCAssessmentFromDataQuery(object sender, GALMETRA.DataManagement.Core.EventArgs<object> e)
        {
            try
            {
                // Data carries the query object from the report editor, and anything that is not
                // an IQueryRecord is skipped. Unlike the menu path, no reference check is made
                // before template selection.
                IQueryRecord queryRecord = e.Data as IQueryRecord;
                if (queryRecord != null)
                {
                    m_qaqcRunner.QueryName = queryRecord.Name;
                    m_qaqcRunner.SelectLabQualityTemplateFromApplication();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void LaunchQAQCPropertiesClickHandler(object sender, EventArgs e)
        {
            try
            {
                // Shows the same dialog the assessment falls back to when references are invalid.
                m_qaqcRunner.ShowQAQCReferenceDialog();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion

        #region Project notification
        protected override void OnProjectOpening()
        {
            try
            {
                // The status text is reset in finally, so it clears even when enabling the items
                // or building the runner throws and the error is shown.
                CoreServices.Shell.SetStatusText(Properties.Resources.LoadingModule);

                m_qaqcMenuItem.Enabled           = true;
                m_qaqcPropertiesMenuItem.Enabled = true;
                m_qaqcTemplatesMenuItem.Enabled  = true;
                m_qaqcAssessmentMenuItem.Enabled = true;

                InitializeQAQCRunner();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                CoreServices.Shell.ResetStatusText();
            }	
        }
        /// <summary>
        /// The items are disabled before the runner is cleared. This returns the menu to the state
        /// ExtendMenu left it in before any project was opened.
        /// </summary>
        protected override void OnProjectClosed()
        {
            try
            {
				m_qaqcMenuItem.Enabled           = false;
				m_qaqcPropertiesMenuItem.Enabled = false;
				m_qaqcTemplatesMenuItem.Enabled  = false;
				m_qaqcAssessmentMenuItem.Enabled = false;

                m_qaqcRunner = null;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
		#endregion
	}
}
