/*
 * Wizard step where the user picks Replace or Reject for duplicated table rows across several
 * files. UpdateView restores the combo box from the importer's ResolutionSettings entry for
 * TableContainsDuplication_ReplaceOrReject, and StartAction writes the current choice back under
 * that key before finishing the step. Errors in either path are logged and shown to the user
 * instead of propagating.
 */
using System;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ImportChemicalData;
using GALMETRA.DataManagement.ImportData.Interfaces;
using GALMETRA.DataManagement.ImportData.Properties;

namespace GALMETRA.DataManagement.ImportData
{
    /// <summary>
    /// Wizard step for importing several files. The user picks how duplicates
    /// (TableContainsDuplication_ReplaceOrReject) are resolved, and the choice is stored in the importer's ResolutionSettings.
    /// </summary>
    public class MultiFileSettingsView : WizardUserControl
    {
        private const string DATETIME_FORMAT_LIST = "DateTimeFormatList";
        private const string SOURCE_FIELD_LIST = "SourceList";
        private const string UNIT_LIST = "UnitList";
        private const string SAMPLE_ANALYSIS_WARNING_TAB = "SampleAnalysisWarningTab";

        private bool m_initializing;
        private bool m_mapChanged;
        private bool m_mappingValidated;
        private bool m_dataValidated;

        private IDataImport _importer;

        public MultiFileSettingsView(IDataImport importer)
        {
            InitializeComponent();
            _importer = importer;
            // The items are the enum values themselves, so SelectedItem can later be cast straight
            // back to ValidationUserSelection; index 0 makes Replace the default.
            comboBoxDuplicateAction.Items.Add(ValidationUserSelection.Replace);
            comboBoxDuplicateAction.Items.Add(ValidationUserSelection.Reject);
            comboBoxDuplicateAction.SelectedIndex = 0;
        }


        public override void UpdateView()
        {
            try
            {
                if (_importer.ResolutionSettings.ContainsKey(ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject))
                {
                    // Setting SelectedItem matches the stored value against the enum items by
                    // equality; with no stored value the current selection is kept.
                    comboBoxDuplicateAction.SelectedItem = _importer.ResolutionSettings[ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject];
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public override bool CanCloseWizard()
        {
            return base.CanCloseWizard();
        }

        public override void StartAction()
        {
            try
            {
                if (_importer.ResolutionSettings.ContainsKey(ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject))
                {
                    // Update-or-add keeps exactly one entry for this key, since Add alone would
                    // throw once a value had already been stored. The DropDownList style and the
                    // index set in the constructor keep SelectedItem on one of the two enum values
                    // for the cast.
                    _importer.ResolutionSettings[ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject] = (ValidationUserSelection)comboBoxDuplicateAction.SelectedItem;
                }
                else
                {
                    _importer.ResolutionSettings.Add(ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject, (ValidationUserSelection)comboBoxDuplicateAction.SelectedItem);
                }

                // The step finishes only after the resolution setting has been stored.
                FinishAction(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public override string Title
        {
            get
            {
                return Resources.MultiFileSettingsTitle;
            }
        }

        public override bool PerformValidation()
        {
            try
            {
                // This step has nothing to validate, so it always lets the wizard continue.
                return true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                return false;
            }
        }

        #region VS Generated

        private System.ComponentModel.IContainer components;
        private Panel panelSampleAnalysisWarning;
        private Label label1;
        private Label labelSampleAnalysisNotSupported;
        private Label label2;
        private ComboBox comboBoxDuplicateAction;
        private Label label3;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiFileSettingsView));
            this.panelSampleAnalysisWarning = new Panel();
            this.labelSampleAnalysisNotSupported = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.comboBoxDuplicateAction = new ComboBox();
            this.label3 = new Label();
            this.panelSampleAnalysisWarning.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSampleAnalysisWarning
            // 
            this.panelSampleAnalysisWarning.Controls.Add(this.labelSampleAnalysisNotSupported);
            this.panelSampleAnalysisWarning.Controls.Add(this.label1);
            resources.ApplyResources(this.panelSampleAnalysisWarning, "panelSampleAnalysisWarning");
            this.panelSampleAnalysisWarning.Name = "panelSampleAnalysisWarning";
            // 
            // labelSampleAnalysisNotSupported
            // 
            resources.ApplyResources(this.labelSampleAnalysisNotSupported, "labelSampleAnalysisNotSupported");
            this.labelSampleAnalysisNotSupported.Name = "labelSampleAnalysisNotSupported";
            // 
            // label1
            // 
            this.label1.Image = Resources.sign_forbidden_16;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxDuplicateAction
            // 
            this.comboBoxDuplicateAction.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxDuplicateAction.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxDuplicateAction, "comboBoxDuplicateAction");
            this.comboBoxDuplicateAction.Name = "comboBoxDuplicateAction";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // MultiFileSettingsView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxDuplicateAction);
            this.Controls.Add(this.label2);
            this.Name = "MultiFileSettingsView";
            this.panelSampleAnalysisWarning.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
