/*
 * Wizard page that decides what happens to the migrated source sample and analysis tables: they
 * are either deleted, optionally replaced by views, or kept and optionally renamed, hidden or
 * replaced by views. UpdateView proposes default new names from the source tables held in the
 * shared DataMigrationSettings. PerformValidation checks the chosen combination and only writes it
 * back into those settings if every check passes. The event handlers keep the option panels and
 * check boxes in step with the current choices.
 */
using System;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    public partial class CleanUpStep : WizardUserControl
    {
        /// <summary>
        /// Shared with the other wizard steps; it supplies the source tables and receives the
        /// clean-up choices.
        /// </summary>
        private DataMigrationSettings m_settings;

        public CleanUpStep(DataMigrationSettings settings)
        {
            InitializeComponent();

            m_settings = settings;
        }


        public override string Title => Properties.Resources.CleanUp;


        public override bool CanCloseWizard()
        {
            return true;
        }

        /// <summary>
        /// New names are only filled in while the boxes are blank, so names the user typed survive
        /// repeated calls. Example: a source table "X" gets the resource prefix in front of "X".
        /// </summary>
        public override void UpdateView()
        {
            base.UpdateView();

            if (string.IsNullOrWhiteSpace(textBoxNewSampleName.Text))
            {
                textBoxNewSampleName.Text = Properties.Resources.LegacyTablePrefix + m_settings.SourceSampleTable.Name;
            }

            if (string.IsNullOrWhiteSpace(textBoxNewAnalysisName.Text))
            {
                textBoxNewAnalysisName.Text = Properties.Resources.LegacyTablePrefix + m_settings.SourceAnalysisTable.Name;
            }

            labelOldSampleTable.Text = m_settings.SourceSampleTable.Name;
            labelOldAnalysisTable.Text = m_settings.SourceAnalysisTable.Name;
        }

        public override bool PerformValidation()
        {
            try
            {
                // This check runs before the radio buttons are read, so it applies whichever
                // option is selected. Views need the old names freed, so they require renaming.
                if (checkBoxAddViews.Checked && !checkBoxRenameTables.Checked)
                {
                    Messaging.ShowInformationMessage(Properties.Resources.DeleteOrRenameTables);
                    return false;
                }

                if (radioButtonKeep.Checked)
                {
                    if (checkBoxRenameTables.Checked)
                    {
                        // Names are checked in a fixed order: blank sample name, blank analysis
                        // name, then each name already in use. The first failure focuses its text
                        // box and stops.
                        if (string.IsNullOrWhiteSpace(textBoxNewSampleName.Text))
                        {
                            Messaging.ShowInformationMessage(string.Format(Properties.Resources.MissingNewNameForTable, labelOldSampleTable.Text));
                            textBoxNewSampleName.Focus();
                            return false;
                        }

                        if (string.IsNullOrWhiteSpace(textBoxNewAnalysisName.Text))
                        {
                            Messaging.ShowInformationMessage(string.Format(Properties.Resources.MissingNewNameForTable, labelOldAnalysisTable.Text));
                            textBoxNewAnalysisName.Focus();
                            return false;
                        }

                        if (CoreServices.Data.General.TableExists(textBoxNewSampleName.Text, true))
                        {
                            Messaging.ShowInformationMessage(string.Format(Properties.Resources.TableNameInUse, textBoxNewSampleName.Text));
                            textBoxNewSampleName.Focus();
                            return false;
                        }

                        if (CoreServices.Data.General.TableExists(textBoxNewAnalysisName.Text, true))
                        {
                            Messaging.ShowInformationMessage(string.Format(Properties.Resources.TableNameInUse, textBoxNewAnalysisName.Text));
                            textBoxNewAnalysisName.Focus();
                            return false;
                        }
                    }

                    // Keeping the tables with no rename, hide or views option needs an explicit
                    // Yes to continue. The No default means any other answer blocks the step.
                    if (!checkBoxAddViews.Checked &&
                       !checkBoxRenameTables.Checked &&
                       !checkBoxHideTables.Checked &&
                       Messaging.ShowYesNoMessage(Properties.Resources.ConfirmNoDataDuplicationResolution, false) != System.Windows.Forms.DialogResult.Yes)
                    {
                        return false;
                    }
                }

                // Both names are stored even when renaming is off; RenameOldTables tells later
                // code whether to use them.
                m_settings.NewSampleTableName = textBoxNewSampleName.Text;
                m_settings.NewAnalysisTableName = textBoxNewAnalysisName.Text;
                m_settings.DeleteOldTables = radioButtonDelete.Checked;
                m_settings.RenameOldTables = radioButtonKeep.Checked && checkBoxRenameTables.Checked;
                m_settings.HideOldTables = radioButtonKeep.Checked && checkBoxHideTables.Checked;
                // && binds tighter than ||. Example: Delete selected with checkBoxDeleteReplace
                // checked gives true, even if checkBoxAddViews in the disabled keep panel is also
                // checked.
                m_settings.ReplaceTablesWithViews = radioButtonKeep.Checked && checkBoxAddViews.Checked || radioButtonDelete.Checked && checkBoxDeleteReplace.Checked;

                return true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                return false;
            }
        }

        /// <summary>
        /// Radio buttons in the same panel uncheck each other and raise CheckedChanged on both
        /// check and uncheck, so this single handler also runs when Keep is chosen.
        /// </summary>
        private void RadioButtonDelete_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                panelDeleteOptions.Enabled = radioButtonDelete.Checked;
                panelKeepOptions.Enabled = radioButtonKeep.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxRenameTables_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                panelRename.Enabled = checkBoxRenameTables.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxAddViews_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Only forces renaming on; unchecking views leaves rename as the user set it, and
                // rename can still be cleared later, which PerformValidation catches.
                if (checkBoxAddViews.Checked)
                {
                    checkBoxRenameTables.Checked = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
