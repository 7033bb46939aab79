/*
 * Connects the lab quality GUI facade to the database and XML work in QAQCSQLRunner. The editing
 * and applying workflows first write helper XML to the temporary folder, hook the facade's events
 * to handlers here, and switch on all four lab quality access rights. They then pass the current
 * project's template names to the facade. The event handlers load, save and delete template XML
 * through the same runner and show any exception to the user rather than letting it reach the
 * facade. QueryName must be set before a template is applied, because the runner reads its data
 * from that saved query.
 */
using GALMETRA.DataManagement.QualityAC.Gui;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.QAQCModule
{
    public class QAQCRunner
    {
        /// <summary>
        /// Name of the saved query that a template is applied to. It stays null until QueryName is
        /// set and is copied into the runner only when a template is applied.
        /// </summary>
        private string m_query_name = null;

        /// <summary>
        /// Created once per instance and shared by both workflows, the reference dialog and the
        /// event handlers.
        /// </summary>
        private QAQCSQLRunner m_qaqcsql_runner;
        private TLabQualityFacade m_qaqc_facade;


        /// <summary>
        /// No events are subscribed here; that happens only when one of the workflows runs.
        /// </summary>
        public QAQCRunner(TLabQualityFacade qaqc_facade)
        {
            this.m_qaqc_facade = qaqc_facade;
            this.m_qaqcsql_runner = new QAQCSQLRunner();
        }


        public void EditLabQualityTemplates()
        {
            // Writes the template-summary XML to the temporary folder before the facade is shown.
            this.m_qaqcsql_runner.MakeQAQCTemplateData();

            // Removing before adding keeps one subscription per event when this method runs more
            // than once, because delegates with the same target and method compare equal. Without
            // the removal, every call would add another handler and each event would run the
            // handler several times.
            this.m_qaqc_facade.TemplateSelected -= new GALMETRA.DataManagement.QualityAC.Gui.TLabQualityFacade.TemplateSelectedEventHandler(QAQC_facade_TemplateSelected);
            this.m_qaqc_facade.TemplateSelected += new GALMETRA.DataManagement.QualityAC.Gui.TLabQualityFacade.TemplateSelectedEventHandler(QAQC_facade_TemplateSelected);

            this.m_qaqc_facade.SaveTemplate -= new GALMETRA.DataManagement.QualityAC.Gui.TLabQualityFacade.SaveTemplateEventHandler(QAQC_facade_SaveTemplate);
            this.m_qaqc_facade.SaveTemplate += new GALMETRA.DataManagement.QualityAC.Gui.TLabQualityFacade.SaveTemplateEventHandler(QAQC_facade_SaveTemplate);

            this.m_qaqc_facade.TemplateRemoved -= new GALMETRA.DataManagement.QualityAC.Gui.TLabQualityFacade.TemplateRemovedEventHandler(QAQC_facade_TemplateRemoved);
            this.m_qaqc_facade.TemplateRemoved += new GALMETRA.DataManagement.QualityAC.Gui.TLabQualityFacade.TemplateRemovedEventHandler(QAQC_facade_TemplateRemoved);



            GALMETRA.DataManagement.QualityAC.TQualityACSecurity security =
                new GALMETRA.DataManagement.QualityAC.TQualityACSecurity();
            security.LabQualityAllowAccessControl(true);
            security.LabQualityDeleteAccessControl(true);
            security.LabQualityReadAccessControl(true);
            security.LabQualityWriteAccessControl(true);

            // The array is passed by ref, so the facade may replace it, but the result is not read
            // back here.
            string[] templates = this.m_qaqcsql_runner.GetTemplates();
            this.m_qaqc_facade.EditLabQualityTemplates(ref templates);
        }

        /// <summary>
        /// Applies a chosen template to the rows of the saved query named by QueryName.
        /// </summary>
        public void SelectLabQualityTemplateFromApplication()
        {
            // Only selection is hooked here; in this class the save and remove handlers are
            // attached only by EditLabQualityTemplates.
            this.m_qaqc_facade.TemplateSelected -= new GALMETRA.DataManagement.QualityAC.Gui.TLabQualityFacade.TemplateSelectedEventHandler(QAQC_facade_TemplateSelected);
            this.m_qaqc_facade.TemplateSelected += new GALMETRA.DataManagement.QualityAC.Gui.TLabQualityFacade.TemplateSelectedEventHandler(QAQC_facade_TemplateSelected);


            GALMETRA.DataManagement.QualityAC.TQualityACSecurity security =
                new GALMETRA.DataManagement.QualityAC.TQualityACSecurity();
            security.LabQualityAllowAccessControl(true);
            security.LabQualityDeleteAccessControl(true);
            security.LabQualityReadAccessControl(true);
            security.LabQualityWriteAccessControl(true);


            // Writes the reference XML file from the reference-method table before the facade is
            // asked to choose a template.
            this.m_qaqcsql_runner.MakeQAQCReferencesData();

            this.m_qaqcsql_runner.QueryName = this.m_query_name;
            string[] templates = this.m_qaqcsql_runner.GetTemplates();
            // The schema is an XML list of the query's columns, with their types mapped to DOUBLE,
            // STRING or UNKNOWN.
            string serialized_schema = this.m_qaqcsql_runner.GetSerializedSchema();

            // A false result skips validation, so the query data is never read.
            bool allow_template_application = this.m_qaqc_facade.SelectLabQualityTemplateForApplication(ref templates, ref serialized_schema);
            if (allow_template_application == true)
            {
                // Headers and data each re-run the query, so they line up only if it returns the
                // same columns both times. table_data holds one array per column.
                object[] data_headers = this.m_qaqcsql_runner.GetDataHeaders();
                object[] table_data = this.m_qaqcsql_runner.GetTableData();

                // An empty mapping is passed to the facade by ref.
                string[] proposed_mapping = new string[0];

                this.m_qaqc_facade.ValidateLabQualityUsingSelectedTemplate(ref data_headers, ref table_data, ref proposed_mapping);

            }//applyTemplate

        }

        public void ShowQAQCReferenceDialog()
        {
            // Usage events are sent when the dialog opens and after it closes. If Execute throws,
            // the using block still disposes the dialog, but the Closed event is not sent.
            Core.AnonymousUsageAPI.SendUserAction(Core.AnonymousUsageAPI.Module.LabQAQC, "Opened", new System.Collections.Generic.Dictionary<string, string> { { "Window", "Lab Quality Control - QAQC References" } });
            using (QAQCReferenceDialog dialog = new QAQCReferenceDialog(this.m_qaqcsql_runner))
            {
                dialog.Execute();
            }
            Core.AnonymousUsageAPI.SendUserAction(Core.AnonymousUsageAPI.Module.LabQAQC, "Closed", new System.Collections.Generic.Dictionary<string, string> { { "Window", "Lab Quality Control - QAQC References" } });
        }

        /// <summary>
        /// True only when the project's method field has a list and its chemical field either has a
        /// list or is the parameter short-name field.
        /// </summary>
        public bool ProjectReferencesAreValid()
        {
            return this.m_qaqcsql_runner.ProjectReferencesAreValid();
        }

        /// <summary>
        /// Write-only; the value reaches the runner only when
        /// SelectLabQualityTemplateFromApplication runs.
        /// </summary>
        public string QueryName
        {
            set { this.m_query_name = value; }
        }







        #region Events
        /// <summary>
        /// Loads the named template's XML for the current project and hands it back to the facade.
        /// An unknown name returns no row, so the lookup throws and the error is shown to the user
        /// instead.
        /// </summary>
        void QAQC_facade_TemplateSelected(string template_name)
        {
            try
            {
                string xml_template = this.m_qaqcsql_runner.GetXMLTemplate(template_name);
                this.m_qaqc_facade.SetTemplate(ref xml_template);
            }
            catch (System.Exception ex)
            {

                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);

            }
        }

        /// <summary>
        /// Inserts or updates the XML under this name for the current project. The ref parameter is
        /// not reassigned here.
        /// </summary>
        void QAQC_facade_SaveTemplate(string template_name, ref string template_xml)
        {
            try
            {
                this.m_qaqcsql_runner.SaveUpdateQAQCTemplate(template_name, template_xml);
            }
            catch (System.Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Deletes every row with this name in the current project; a name with no rows deletes
        /// nothing.
        /// </summary>
        void QAQC_facade_TemplateRemoved(string template_name)
        {
            try
            {
                this.m_qaqcsql_runner.DeleteTemplate(template_name);

            }
            catch (System.Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }

        }
        #endregion




    }
}
