/*
 * Wizard page that picks an AQC file, checks its samples on a background thread through
 * AQCImportPresenter, and offers ways to resolve conflicting sample ids. Browsing starts the
 * check. The completion handler either reports no conflicts or shows the conflicting rows and
 * fills the field choices. StartAction then writes the chosen source file, resolution choice,
 * sample-name fields and PHREEQC tables into the wizard parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ProjectManager.Properties;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.ProjectManager
{
    public partial class ImportAQCView : Core.WizardUserControl, IAQCImport
    {
        private AQCImportPresenter m_presenter;
        private String m_aqcFile = String.Empty;

        public ImportAQCView()
        {
            InitializeComponent();

            // The presenter lives as long as the page and is disposed with it in Dispose.
            m_presenter = new AQCImportPresenter();
            m_presenter.View = this;

            // The conflict grid is only a preview, so adding, editing and deleting rows are turned
            // off.
            ultraGridBadSamples.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            ultraGridBadSamples.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
            ultraGridBadSamples.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
        }
        public Core.Project.IProject Project { get; set; }

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                var fd = new OpenFileDialog();
                fd.Filter = "AQC Files|*.aqc";
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    textBoxAQCFile.Text = fd.FileName;
                    // Needs UpdateView to have set Project first, otherwise this line throws and
                    // the error is shown to the user.
                    Project.Name = System.IO.Path.GetFileNameWithoutExtension(fd.FileName);
                    m_aqcFile = fd.FileName;

                    // Next and the whole page stay disabled until RunWorkerCompleted turns them
                    // back on in its finally block.
                    FormWizard.NextEnabled = false;
                    Enabled = false;
                    labelProcessing.Text = GALMETRA.DataManagement.ProjectManager.Properties.Resources.ProcessingSamples;
                    labelProcessing.Visible = true;
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void RadioButtonResoltion_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The field choices only apply to the concatenation option, so they are enabled
                // only while it is checked.
                comboBoxField1.Enabled = radioButtonConcat.Checked;
                comboBoxField2.Enabled = radioButtonConcat.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UpdateConflictingRowsPreview()
        {
            labelDuplicateRows.Text = String.Format("{0} ({1})", GALMETRA.DataManagement.ProjectManager.Properties.Resources.ConflictingSamples, m_presenter.ConflictingSamples.Rows.Count);
            BindingSource source = new BindingSource();
            source.DataSource = m_presenter.ConflictingSamples;
            ultraGridBadSamples.DataSource = source;

            // Hide some columns
            ultraGridBadSamples.DisplayLayout.Bands[0].Columns["SEL"].Hidden = true;
            ultraGridBadSamples.DisplayLayout.Bands[0].Columns["ACT"].Hidden = true;
            ultraGridBadSamples.DisplayLayout.Bands[0].Columns["ID"].Hidden = true;

            // AutoSize all columns
            ultraGridBadSamples.DisplayLayout.Bands[0].PerformAutoResizeColumns(false, PerformAutoSizeType.VisibleRows);
        }

        public override void StartAction()
        {
            var projectSettings = Parameters["ProjectSettings"] as GALMETRA.DataManagement.DomainModel.Entities.NewProjectSettings;
            // The chosen AQC file becomes the import source, read as a Microsoft Access database.
            projectSettings.ImportSource = new ConnectionSettings
            {
                DataSourceType = "Microsoft Access",
                DataSource = String.Empty,
                Database = textBoxAQCFile.Text,
            };

            projectSettings.IgnoreEmptySampleNames = radioButtonIgnore.Checked;
            projectSettings.SampleNameFields = GetSampleNameFields();

            // Add the PHREEQC Database data
            Parameters["PHREEQCDatabaseData"] = this.m_presenter.PhreeqcDatabases;
            // May be null when the AQC file has no PHREEQC tables.
            Parameters["PHREEQCSpeciesData"] = this.m_presenter.PhreeqcSpecies;

            FinishAction (true);
        }

        public override string Title
        {
            get { return Properties.Resources.SelectImportProject; }
        }

        public override bool PerformValidation()
        {
            // Only checks that the file exists. Sample conflicts do not block the page.
            if(!System.IO.File.Exists(this.textBoxAQCFile.Text))
            {
                Messaging.ShowErrorMessage( GALMETRA.DataManagement.ProjectManager.Properties.Resources.InvalidProjectFile );
                return false;
            }

            return true;
        }

        public override void UpdateView()
        {
            Project = this.Parameters["Project"] as Core.Project.IProject;
        }

        public List<string> GetSampleNameFields()
        {
            var fieldNames = new List<String>();
            if(radioButtonConcat.Checked)
            {
                // Uses the displayed text of the selected items. The second field is left out when
                // "None" is selected, and the list is empty unless concatenation is chosen.
                fieldNames.Add(comboBoxField1.Text);
                if(!comboBoxField2.Text.Equals( GALMETRA.DataManagement.ProjectManager.Properties.Resources.None ))
                {
                    fieldNames.Add(comboBoxField2.Text);
                }
            }
            return fieldNames;
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {            
            // Runs on the worker thread, so it touches no controls. The bool result is read back
            // in RunWorkerCompleted.
            e.Result = m_presenter.ValidateAQCFile(m_aqcFile);
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if ((bool)e.Result)
                {
                    panelDuplicates.Visible = false;
                    // The processing label stays visible and now shows the no-conflicts message.
                    labelProcessing.Text = GALMETRA.DataManagement.ProjectManager.Properties.Resources.NoSampleConflicts;
                }
                else
                {
                    labelProcessing.Visible = false;
                    UpdateConflictingRowsPreview();
                    comboBoxField1.Items.Clear();
                    comboBoxField2.Items.Clear();
                    // "None" is added before any fields, so index 0 below always exists in the
                    // second list, even when there are no combinable fields.
                    comboBoxField2.Items.Add(new ComboBoxItem<GALMETRA.DataManagement.Data.Field>(GALMETRA.DataManagement.ProjectManager.Properties.Resources.None, null));

                    foreach (GALMETRA.DataManagement.Data.Field field in m_presenter.CombinableFields)
                    {
                        comboBoxField1.Items.Add(new ComboBoxItem<GALMETRA.DataManagement.Data.Field>(field.Alias, field));
                        comboBoxField2.Items.Add(new ComboBoxItem<GALMETRA.DataManagement.Data.Field>(field.Alias, field));
                    }

                    if (comboBoxField1.Items.Count > 0)
                    {
                        comboBoxField1.SelectedIndex = 0;
                    }
                    comboBoxField2.SelectedIndex = 0;
                    panelDuplicates.Visible = true;
                }
            }
            finally
            {
                FormWizard.NextEnabled = true;
                Enabled = true;
            }
        }
    }
}
