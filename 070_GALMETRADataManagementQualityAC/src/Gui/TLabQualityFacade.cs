/*
 * Exposes lab quality template editing, template selection and data validation to a COM host, with
 * each call opening a modal Windows Forms dialog over one TLabQualityController that the facade
 * owns. The host is expected to call SetTemplate and SelectLabQualityTemplateForApplication, which
 * hand templates and a data schema to that shared controller, before
 * ValidateLabQualityUsingSelectedTemplate feeds it data and quality codes. The controller's
 * template, save, remove and help events are relayed to the host through the facade's own events,
 * which the ILabQualityEvents source interface publishes. Public methods catch exceptions, log
 * them and show them in a message box rather than letting them reach the COM caller; the bool
 * methods then report false. Before each dialog opens, the floating point control word is reset
 * through the C runtime's _controlfp.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.QualityAC.Business;
using GALMETRA.DataManagement.QualityAC.Io;
using GALMETRA.DataManagement.Infrastructure.Library.Utility;
using GALMETRA.DataManagement.QualityAC.Gui;
using GALMETRA.DataManagement.Core.WinForms;

namespace GALMETRA.DataManagement.QualityAC.Gui
{
    /// <summary>
    /// Lab quality module facade providing lab quality module functionality 
    /// to other 3rd parties in unmanaged C++ environment
    /// </summary>
    [ComSourceInterfaces(typeof(ILabQualityEvents))]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1FFB95F4-A3E7-4bea-8D75-92E30176B016")]
    public class TLabQualityFacade : ILabQuality
    {
        #region Class attributes

        // Configuration file name for this module
        private static readonly string m_config_file_name;

        #endregion //Class attributes


        #region Controller

        /// <summary>
        /// Created once per facade and shared by every editor, selector and viewer dialog, so state
        /// set on it by one public call (template, schema, data, quality codes) is what the next
        /// dialog works with.
        /// </summary>
        private TLabQualityController labQualityController;

        #endregion // Controller

        #region Low-level floating point unit management

        // Use this to reset the coprocessor returning the /original unmasked 
        // exceptions (including double overflow, which can mess things badly up
        // in unmanaged code)
        [DllImport("msvcrt.dll", EntryPoint = "_controlfp", CallingConvention = CallingConvention.Cdecl)]
        private static extern int _controlfp(int n, int mask);

        #endregion // Low-level floating point unit management

        #region Static members

        /// <summary>
        /// Static constructor, needed for start up settings (also defaults)
        /// as well as configuration settings
        /// </summary>
        static TLabQualityFacade()
        {
            // Runs once, before the first instance is created, so logging is ready for the
            // constructor and every method.
            GALMETRA.DataManagement.QualityAC.Io.TLoggingManager.InitializeLogging();
            // Copied here so ValidateLabQualityUsingSelectedTemplate can later give it to the
            // validation viewer.
            m_config_file_name = GALMETRA.DataManagement.QualityAC.Io.TLoggingManager.m_config_file_name;
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <remarks>
        /// The constructor also creates the TLabQualityController for managing the lab quality module.
        /// </remarks>
        public TLabQualityFacade()
        {
            // Instantiates controller
            labQualityController = new TLabQualityController();

            // Registers itself as a listener of controller events
            labQualityController.TemplateSelected += new TLabQualityController.TemplateSelectedEventHandler(labQualityController_TemplateSelected);
            // Each handler only forwards to the matching facade event, so a host that attaches no
            // listener still gets a working controller and only log lines.
            labQualityController.SaveTemplate += new TLabQualityController.SaveTemplateEventHandler(labQualityController_SaveTemplate);
            labQualityController.TemplateRemoved += new TLabQualityController.TemplateRemovedEventHandler(labQualityController_TemplateRemoved);
            labQualityController.ActivateHelp += new TLabQualityController.ActivateHelpEventHandler(LabQualityController_ActivateHelp);
        }

        #endregion // Constructor

        #region Events raised to other components

        /// <summary>
        /// Event raised to save a given template
        /// </summary>
        #pragma warning disable 1591
        [ComVisible(false)]
        public delegate void SaveTemplateEventHandler(string templateName, ref string serializedTemplate);
        /// <summary>
        /// The template string travels by ref through the controller, the forwarding handler and
        /// the host listener, so a change the host makes to it reaches the controller's variable.
        /// </summary>
        public event SaveTemplateEventHandler SaveTemplate;

        /// <summary>
        /// Event raised when a template is selected (mainly)
        /// </summary>
        [ComVisible(false)]
        public delegate void TemplateSelectedEventHandler(string templateName);
        /// <summary>
        /// The delegate types are hidden from COM; the host receives these events through the
        /// ILabQualityEvents source interface named on the class.
        /// </summary>
        public event TemplateSelectedEventHandler TemplateSelected;

        /// <summary>
        /// Event raised when a template is removed (mainly)
        /// </summary>
        [ComVisible(false)]
        public delegate void TemplateRemovedEventHandler(string templateName);
        public event TemplateRemovedEventHandler TemplateRemoved;

        /// <summary>
        /// Event raised when a help topic is requested
        /// </summary>
        [ComVisible(false)]
        public delegate void ActivateHelpEventHandler(string helpTopic);
        public event ActivateHelpEventHandler ActivateHelp;
        #pragma warning restore 1591

        #endregion // Events

        #region Public methods
        
        /// <summary>
        /// Makes a template available to the lab quality controller from an external source
        /// </summary>
        /// <param name="serializedTemplate">Reference to serialized template</param>
        public void SetTemplate(ref string serializedTemplate)
        {
            // The string is passed on by ref, so if the controller replaces it the COM caller sees
            // the new value; a failure only shows an error box, and the caller gets no return
            // value that signals it.
            try
            {
                Logger.LogInformation("SetTemplate: Template received, setting to lab quality controller");
                Logger.LogWarning("SetTemplate: Received template: " + serializedTemplate);
                labQualityController.SetTemplate(ref serializedTemplate);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Gives the possibility of editing lab quality validation templates.
        /// </summary>
        /// <param name="templateNames">Array of return template names</param>
        public void EditLabQualityTemplates(ref string[] templateNames)
        {
            try
            {
                // Needs read access; without it the method returns before any dialog or usage
                // action, leaving templateNames as given.
                if (!TAccessControlManager.GetInstance().LabQualityReadAccessControl) {
                    Logger.LogWarning("EditLabQualityTemplates: Read access control not enabled, unable to proceed");
                    return;
                }

                // Done immediately before the modal editor runs.
                ResetFPU();

                TLabQualityTemplateEditor editor = new TLabQualityTemplateEditor(labQualityController);
                Logger.LogInformation("EditLabQualityTemplates: Template names received, launching editor");
                // The name list is built only at Verbose level and only when there are names; for
                // {"A","B"} the logged text is "<A> <B> ".
                if (Logger.LoggingLevel == LoggingLevel.Verbose && templateNames.Length > 0) {
                    string templates = "";
                    foreach (string name in templateNames) {
                        templates += "<";
                        templates += name;
                        templates += "> ";
                    }
                    Logger.LogWarning("EditLabQualityTemplates: Editing templates: " + templates);
                }
                editor.TemplateNames = templateNames;

                // The Opened action is sent only once the access check has passed and the editor
                // is ready to show.
                Core.AnonymousUsageAPI.SendUserAction(Core.AnonymousUsageAPI.Module.LabQAQC, "Opened", new System.Collections.Generic.Dictionary<string, string> { { "Window", "Lab Quality Control - Lab QAQC Templates" } });
                // Blocks until the editor closes; controller events raised meanwhile reach the
                // host through the forwarding handlers.
                editor.ShowDialog();

                Logger.LogInformation("EditLabQualityTemplates: Template editing completed");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                // A finally block runs on every exit from the try, including the early return on
                // missing access and after a caught exception.
                Core.AnonymousUsageAPI.SendUserAction(Core.AnonymousUsageAPI.Module.LabQAQC, "Closed", new System.Collections.Generic.Dictionary<string, string> { { "Window", "Lab Quality Control - Lab QAQC Templates" } });
            }
        }

        /// <summary>
        /// Invokes selector for lab quality template to be applied to given data
        /// </summary>
        /// <param name="templateNames">List of templates to be applied</param>
        /// <param name="serializedDataSchema">XML data schema for templates when applying</param>
        /// <returns>Selection confirmation/not confirmation</returns>
        public bool SelectLabQualityTemplateForApplication(ref string[] templateNames, ref string serializedDataSchema)
        {
            try
            {
                // Uses the allow (execution) access flag rather than the read flag checked by the
                // editor.
                if (!TAccessControlManager.GetInstance().LabQualityAllowAccessControl)
                {
                    Logger.LogWarning("SelectLabQualityTemplateForApplication: Execution access control not enabled, unable to proceed");
                    return false;
                }

                // An empty list ends the call before the schema is handed over; a null array
                // throws here and the catch returns false.
                if (templateNames.Length == 0)
                {
                    Logger.LogWarning("SelectLabQualityTemplateForApplication: Template names list is empty, unable to continue");
                    return false;
                }

                ResetFPU();

                Logger.LogInformation("Data schema received, loading schema");
                // The schema goes to the shared controller before the selector dialog is created.
                labQualityController.SetDataSchema(serializedDataSchema);

                TLabQualityTemplateApplication templateApplication = new TLabQualityTemplateApplication(labQualityController);
                Logger.LogInformation("SelectLabQualityTemplateForApplication: Template names received, launching selector");
                if (Logger.LoggingLevel == LoggingLevel.Verbose)
                {
                    string templates = "";
                    foreach (string name in templateNames)
                    {
                        templates += "<";
                        templates += name;
                        templates += "> ";
                    }
                    Logger.LogWarning("SelectLabQualityTemplateForApplication: Editing templates: " + templates);
                }
                templateApplication.TemplateNames = templateNames;

                Core.AnonymousUsageAPI.SendUserAction(Core.AnonymousUsageAPI.Module.LabQAQC, "Opened", new System.Collections.Generic.Dictionary<string, string> { { "Window", "Lab Quality Control - Lab QAQC Assessment" } });

                DialogResult result = templateApplication.ShowDialog();
                // Only OK counts as a confirmed selection; any other dialog result leaves the try,
                // runs finally and falls through to the false return at the end.
                if (DialogResult.OK == result)
                {
                    Logger.LogInformation("SelectLabQualityTemplateForApplication: Template selection completed");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                // The Closed action in finally is still sent before this value is returned.
                return false;
            }
            finally
            {
                Core.AnonymousUsageAPI.SendUserAction(Core.AnonymousUsageAPI.Module.LabQAQC, "Closed", new System.Collections.Generic.Dictionary<string, string> { { "Window", "Lab Quality Control - Lab QAQC Assessment" } });
            }

            // Reached only when the selector closed with a result other than OK.
            Logger.LogInformation("SelectLabQualityTemplateForApplication: Template selection cancelled or failed");
            return false;
        }

        /// <summary>
        /// Takes data and starts lab quality validation using selected template, returns summary diagram with recommendation for the user
        /// </summary>
        /// <param name="dataHeaders">Data headers for tested time series</param>
        /// <param name="dataColumns">Data for the above headers</param>
        /// <param name="qualityCodes">Codes to be replaced during lab quality validation</param>
        /// <returns>Validation successful/not successful</returns>
        public bool ValidateLabQualityUsingSelectedTemplate(ref object[] dataHeaders, ref object[] dataColumns, ref string[] qualityCodes)
        {
            try
            {
                // Same allow access flag as template selection; no dialog is shown when it is off.
                if (!TAccessControlManager.GetInstance().LabQualityAllowAccessControl)
                {
                    Logger.LogWarning("ValidateLabQualityUsingSelectedTemplate: Execution access control not enabled, unable to proceed");
                    return false;
                }

                // Set data to selected template
                Logger.LogInformation("ValidateLabQualityUsingSelectedTemplate: Loading data to lab quality controller");
                if (Logger.LoggingLevel == LoggingLevel.Verbose)
                {
                    string headers = "";
                    // Each header is turned into text with ToString, so a null element throws and
                    // the method returns false through the catch.
                    foreach (object header in dataHeaders)
                    {
                        headers += "<";
                        headers += header.ToString();
                        headers += "> ";
                    }
                    Logger.LogWarning("ValidateLabQualityUsingSelectedTemplate: Received headers: " + headers);

                    Logger.LogWarning("ValidateLabQualityUsingSelectedTemplate: Number of data columns received: " + dataColumns.Length);
                }

                // When the controller rejects the headers and columns, the user sees a localized
                // warning box and the quality code and viewer steps never run.
                if (!labQualityController.SetData(ref dataHeaders, ref dataColumns))
                {
                    TResourceManager resourceMgr = TResourceManager.GetInstance();
                    string caption = resourceMgr.GetResource(TResourceManager.LanguageResources.LAB_QUALITY_VALIDATION);
                    MessageBox.Show(resourceMgr.GetResource(TResourceManager.LanguageResources.LAB_QUALITY_VALIDATION_WRONG_MAPPING), caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Logger.LogWarning("ValidateLabQualityUsingSelectedTemplate: Unable to set the given data, validation failed");
                    return false;
                }

                // Setting quality codes
                if (qualityCodes == null)
                {
                    // By this point the data is already set on the controller even though the call
                    // returns false.
                    Logger.LogWarning("ValidateLabQualityUsingSelectedTemplate: Quality codes are null, validation failed");
                    return false;
                }

                if (Logger.LoggingLevel == LoggingLevel.Verbose)
                {
                    string codes = "";
                    foreach (string code in qualityCodes)
                    {
                        codes += "<";
                        codes += code;
                        codes += "> ";
                    }
                    Logger.LogWarning("ValidateLabQualityUsingSelectedTemplate: Received quality codes: " + codes);
                }

                // An empty array skips the assignments entirely; a length other than five, for
                // example three, only logs warnings and also assigns nothing, so in both cases the
                // controller's existing code values stay in use.
                if (qualityCodes.Length > 0)
                {
                    if (qualityCodes.Length != 5)
                    {
                        Logger.LogWarning(string.Format("ValidateLabQualityUsingSelectedTemplate: Wrong number of quality codes given (expected {0}, given {1})", 5, qualityCodes.Length));
                        Logger.LogWarning("ValidateLabQualityUsingSelectedTemplate: Falling back to default quality codes");
                    }
                    else
                    {
                        // Position fixes meaning: index 0 and 1 are the duplicate original and
                        // measured codes, 2 and 3 the spike theoretical and measured codes, 4 the
                        // blank measured code.
                        labQualityController.DuplicateOriginalQualityCode = qualityCodes[0];
                        labQualityController.DuplicateMeasuredQualityCode = qualityCodes[1];
                        labQualityController.SpikeTheoreticalQualityCode = qualityCodes[2];
                        labQualityController.SpikeMeasuredQualityCode = qualityCodes[3];
                        labQualityController.BlankMeasuredQualityCode = qualityCodes[4];
                    }
                }

                // Done after all data and codes are set and immediately before the viewer dialog
                // opens.
                ResetFPU();

                TLabQualityValidationViewerNew form = new TLabQualityValidationViewerNew(labQualityController);
                // The viewer receives the name read from the logging manager in the static
                // constructor.
                form.m_config_file = m_config_file_name;
                Logger.LogInformation("ValidateLabQualityUsingSelectedTemplate: Starting lab quality validation");
                DialogResult result = form.ShowDialog();
                // Only Cancel counts as failure; any other dialog result, not just OK, leads to
                // the true return below.
                if (DialogResult.Cancel == result)
                {
                    Logger.LogInformation("ValidateLabQualityUsingSelectedTemplate: Validation was cancelled or failed");
                    return false;
                }

                Logger.LogInformation("ValidateLabQualityUsingSelectedTemplate: Validation completed");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                // Unlike the other two dialog methods, this one sends no usage actions, so nothing
                // follows in a finally block.
                return false;
            }

            // Reached only after the viewer closed with a result other than Cancel.
            return true;
        }

        #endregion // Public methods

        #region Controller event handling

        // Passes the event to the registered listeners, if any
        private void labQualityController_TemplateSelected(string templateName)
        {
            // Without a listener the selection is only logged and nothing else happens.
            if (this.TemplateSelected != null)
            {
                Logger.LogInformation("labQualityController_TemplateSelected: Template selected, notifying host");
                this.TemplateSelected(templateName);
            }
            else
            {
                Logger.LogInformation("labQualityController_TemplateSelected: Template selected, no listener to notify");
            }
        }

        // Passes the event to the registered listeners, if any
        private void labQualityController_SaveTemplate(string templateName, ref string serializedTemplate)
        {
            if (SaveTemplate != null)
            {
                Logger.LogInformation("labQualityController_SaveTemplate: Template to be saved, notifying host");
                Logger.LogVerbose("labQualityController_SaveTemplate: Template to save: " + serializedTemplate);
                // Because the argument is by ref, a template string changed by the host listener
                // flows back into the controller's own ref argument.
                SaveTemplate(templateName, ref serializedTemplate);
            }
            else
            {
                Logger.LogInformation("labQualityController_SaveTemplate: Template to be saved, no listener to notify");
            }
        }

        // Passes the event to the registered listeners, if any
        private void labQualityController_TemplateRemoved(string templateName)
        {
            // An exception thrown by a host listener here is not caught in this handler and
            // propagates back into the controller's raising code.
            if (TemplateRemoved != null)
            {
                Logger.LogInformation("labQualityController_TemplateRemoved: Template removed, notifying host");
                Logger.LogVerbose("labQualityController_TemplateRemoved: Template to be removed: " + templateName);
                TemplateRemoved(templateName);
            }
            else
            {
                Logger.LogInformation("labQualityController_TemplateRemoved: Template removed, no listener to notify");
            }
        }

        // Passes the event to the registered listeners, if any
        private void LabQualityController_ActivateHelp(string helpTopic)
        {
            // Of the four forwarding handlers, only the help handler catches exceptions, so a
            // failing host help listener shows an error box instead of propagating into the
            // controller.
            try
            {
                if (ActivateHelp != null)
                {
                    Logger.LogInformation("labQualityController_ActivateHelp: Help requested, notifying host");
                    Logger.LogVerbose("labQualityController_ActivateHelp: Requested help topic: " + helpTopic);
                    ActivateHelp(helpTopic);
                }
                else
                {
                    Logger.LogInformation("labQualityController_ActivateHelp: Help requested, no listener to notify");
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion // Controller events

        #region Low-level floating point unit management
        
        // Resets the floating point control word to its original settings
        private void ResetFPU()
        {
            Logger.LogWarning("ResetFPUResetting FPU");
            // Sets the floating point control word with a fixed value and mask and ignores the
            // returned previous word; EditLabQualityTemplates,
            // SelectLabQualityTemplateForApplication and ValidateLabQualityUsingSelectedTemplate
            // each call this before showing their dialog.
            _controlfp(589855, 1048575);
        }

        #endregion // Low-level floating point unit management
    }
}
