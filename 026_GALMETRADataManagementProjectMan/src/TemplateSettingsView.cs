/*
 * Implements the wizard page where the user chooses a project database template and previews its
 * structure in a tree before the project is created. The page and a TemplateSettingsViewPresenter
 * are wired to each other: the page forwards user choices to the presenter, and the presenter
 * calls back into PopulateAvailableTemplates and PopulateTemplateView. Choosing a combo item or
 * browsing to a file both go through AddTemplate. AddTemplate either upgrades a legacy .xml
 * template on one background worker or loads a template on the other. The completion handlers
 * repaint the tree, check the template against the data source and enable or disable the wizard's
 * Next button. UpdatingTemplateTree is the busy flag they all share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.DomainModel.Entities;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager.Properties;
using GALMETRA.DataManagement.ProjectManager.Views.NewProjectWizard.TemplateSettingsView;
using StringComparison = System.StringComparison;

namespace GALMETRA.DataManagement.ProjectManager
{
    public partial class TemplateSettingsView : WizardUserControl, ITemplateSettingsView
    {
        /// <summary>
        /// Written only through UpdatingTemplateTree, so the enabled state of the selectors always
        /// matches it.
        /// </summary>
        private bool m_updatingTemplate;

        /// <summary>
        /// Created in the constructor and disposed in Dispose; it holds the template path, the
        /// merged template and the view data that this page shows and passes on.
        /// </summary>
        private TemplateSettingsViewPresenter m_presenter;

        /// <summary>
        /// While true, the template selectors and tree are disabled and PerformValidation refuses
        /// to continue. It is set before a background refresh or upgrade starts and cleared when
        /// that refresh or upgrade completes.
        /// </summary>
        private bool UpdatingTemplateTree {
            get => m_updatingTemplate;
            // The busy flag is stored first, so the three controls below and PerformValidation all
            // see the same value.
            set {
                m_updatingTemplate = value;
                comboBoxTemplates.Enabled = !m_updatingTemplate;
                buttonBrowse.Enabled = !m_updatingTemplate;
                templateTreeView.Enabled = !m_updatingTemplate;
                // The progress bar is an item of toolStrip1, so only its visibility depends on the
                // strip having items; the enabled states above are set in every case.
                if (toolStrip1.Items.Count < 1)
                    return;
                progressBar.Visible = m_updatingTemplate;
            }
        }
        /// <summary>
        /// Name of the last template whose load was started: the file name without extension, or
        /// the presenter's NoTemplateName. AddTemplate compares against it without regard to case
        /// to skip reloading.
        /// </summary>
        private string m_displayedTemplate = string.Empty;

        /// <summary>
        /// Designer controls are built before the presenter gets its View, because presenter
        /// callbacks write to those controls.
        /// </summary>
        public TemplateSettingsView()
        {
            InitializeComponent();
            m_presenter = new TemplateSettingsViewPresenter();
            m_presenter.View = this;
        }

        /// <summary>
        /// The presenter is told the view is ready before base.OnLoad runs. Any exception in these
        /// steps is logged, not shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                m_presenter.OnViewReady();
                base.OnLoad(e);
                openFileDialog.InitialDirectory = FilesAndFolders.DatabaseTemplatesFolder;
                // Replaces the designer filter with two entries: native *.hgat templates and
                // legacy *.xml templates, which AddTemplate sends to the upgrade path.
                string fileFilterType = $"ZALNEVEX Project Templates|*{".hgat"}|Legacy Templates|*.xml";
                openFileDialog.Filter = fileFilterType;
                // The schema download link is shown for only one product value.
                linkLabelTemplates.Visible = Product.CurrentProduct.Equals("ZALNEVEX");                        
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Fills the combo with key/value pairs whose Key is the template path passed to
        /// AddTemplate and whose Value is the display name. The items stay KeyValuePair objects so
        /// that the selection handler can cast them back.
        /// </summary>
        public void PopulateAvailableTemplates(Dictionary<string, string> availableTemplates)
        {
            // The combo box contains templates that can be selected to update the tree view
            comboBoxTemplates.Items.Clear();
            comboBoxTemplates.DisplayMember = "Value";
            comboBoxTemplates.ValueMember = "Key";
            foreach (KeyValuePair<string, string> template in availableTemplates) {
                comboBoxTemplates.Items.Add(template);
            }

            // A product database takes its template from the database through SetDatabaseTemplate
            // in UpdateView, so no selection is made here.
            if (m_presenter.IsProductDatabase)
                return;

            // Select a template
            if (comboBoxTemplates.Items.Count > 0 && comboBoxTemplates.SelectedIndex == -1) {
                // The DefaultTemplate parameter is matched against display names, ignoring case:
                // "standard" selects an item shown as "Standard". Setting SelectedIndex raises
                // SelectedIndexChanged, which loads the chosen template. With no match, the first
                // item is used.
                bool found = false;
                if (Parameters.ContainsKey("DefaultTemplate")) {
                    string defaultTemp = Parameters["DefaultTemplate"].ToString();
                    for (int index = 0; index < (comboBoxTemplates.Items.Count); index++) {
                        if (((KeyValuePair<string, string>)comboBoxTemplates.Items[index]).Value.Equals(defaultTemp, StringComparison.InvariantCultureIgnoreCase)) {
                            comboBoxTemplates.SelectedIndex = index;
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                    comboBoxTemplates.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Called after a load completes. It gives the template to the tree and then builds the
        /// views combo from the presenter's view-id to view-name map.
        /// </summary>
        public void PopulateTemplateView(ITemplate template, string templateName)
        {
            // The tree view must display the template
            templateTreeView.Template = template;
            templateTreeView.Refresh();

            // When the project is already built, views are available
            if (m_presenter.AvailableProjectViews.Count > 0) {
                if (toolStrip1.Items.Count < 1)
                    return;
                // The controls are visible when the project is already built
                comboBoxViews.Visible = m_presenter.AvailableProjectViews.Count > 1;
                viewsLabel.Visible = m_presenter.AvailableProjectViews.Count > 1;
                comboBoxViews.Items.Clear();
                comboBoxViews.ComboBox.DisplayMember = "Text";
                comboBoxViews.ComboBox.ValueMember = "Value";
                foreach (int viewId in m_presenter.AvailableProjectViews.Keys) {
                    // Each item shows the view name and carries the view id, which
                    // ComboBoxViews_SelectedIndexChanged passes to ChangeView.
                    ComboBoxItem<int> item = new ComboBoxItem<int>(m_presenter.AvailableProjectViews[viewId], viewId);
                    comboBoxViews.Items.Add(item);
                }

                // Shows the name stored under the presenter's SelectedViewId.
                comboBoxViews.Text = m_presenter.AvailableProjectViews[m_presenter.SelectedViewId];
            } else {
                if (toolStrip1.Items.Count < 1)
                    return;
                // The controls are hidden when the project is yet to be created
                comboBoxViews.Visible = false;
                viewsLabel.Visible = false;
            }

            // The early returns above leave the preview caption as it was.
            UpdateLabel(templateName);
        }

        /// <summary>
        /// SelectedIndex is -1 when the list has just been cleared or has no selection, and nothing
        /// is loaded then.
        /// </summary>
        private void ComboBoxTemplates_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (comboBoxTemplates.SelectedIndex < 0)
                    return;
                Logger.LogMessage("TemplateSettingsView comboBoxTemplates_SelectedIndexChanged", LoggingLevel.Debug);
                string templatePath = ((KeyValuePair<string, string>)comboBoxTemplates.SelectedItem).Key;
                AddTemplate(templatePath);
                Logger.LogMessage("TemplateSettingsView comboBoxTemplates_SelectedIndexChanged ends", LoggingLevel.Debug);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The chosen full path goes to AddTemplate, which may upgrade the file or copy it into the
        /// templates folder.
        /// </summary>
        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                    AddTemplate(openFileDialog.FileName);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens the schema document in the system's default handler. A failure is shown to the
        /// user instead of being thrown.
        /// </summary>
        private void LinkLabelTemplates_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start("https://www.vendor-docs.example/wp-content/uploads/PDFs/zalnevex/Hydro_GeoAnalyst_Environmental_Data_Model.pdf");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// An empty name gives the bare caption. "Wells" gives the caption followed by " (Wells)".
        /// Progress messages are passed through here in the same way.
        /// </summary>
        private void UpdateLabel(string templateName)
        {
            if (templateName == string.Empty) {
                previewLabel.Text = Resources.TemplatePreviewLabel;
            } else {
                previewLabel.Text = string.Format(Resources.TemplatePreviewLabel + " ({0})", templateName);
            }
        }

        /// <summary>
        /// Turns a path or the no-template name into a background load or upgrade.
        /// "C:\T\Wells.hgat" becomes the name "Wells". The check against m_displayedTemplate uses
        /// the name only, so "Wells" from another folder or with another extension is also skipped
        /// while "Wells" is shown.
        /// </summary>
        private void AddTemplate(string templateFilePath)
        {
            labelTemplateIncompatible.Visible = false;
            string templateName = m_presenter.NoTemplateName;
            if (!templateFilePath.Equals(m_presenter.NoTemplateName, StringComparison.InvariantCultureIgnoreCase)) {
                templateName = Path.GetFileNameWithoutExtension(templateFilePath);
            }
            if (templateName.Equals(m_displayedTemplate, StringComparison.InvariantCultureIgnoreCase))
                return;

            // Set before any branch. Each early return that starts no worker clears it again. The
            // fresh-copy branch below leaves it set for the selection it triggers.
            UpdatingTemplateTree = true;

            // Only a path with a dot can have an extension. Other paths go on to the load steps
            // below.
            if (templateFilePath.Contains(".")) {
                string extension = Path.GetExtension(templateFilePath);
                if (extension.Equals(".xml", StringComparison.OrdinalIgnoreCase)) {
                    // Convert the xml template to the new format
                    string mdbPath = Path.ChangeExtension(templateFilePath, ".mdb");
                    if (!File.Exists(mdbPath)) {
                        Messaging.ShowInformationMessage(Resources.UpgradeTemplateMissingMdb);
                        UpdatingTemplateTree = false;
                        return;
                    }
                    string outputPath = Path.Combine(FilesAndFolders.DatabaseTemplatesFolder, Path.ChangeExtension(Path.GetFileName(templateFilePath), ".hgat"));
                    if (File.Exists(outputPath)) {
                        // Declining to overwrite an earlier upgrade output cancels the whole
                        // selection.
                        if (Messaging.ShowYesNoMessage(string.Format(Resources.OverWriteExistingFile, outputPath), false) != DialogResult.Yes) {
                            UpdatingTemplateTree = false;
                            return;
                        }
                    }
                    UpgradeArguments upgradeArguments = new UpgradeArguments();
                    upgradeArguments.XmlPath = templateFilePath;
                    upgradeArguments.MdbPath = mdbPath;
                    upgradeArguments.OutputPath = outputPath;
                    // The upgrade runs asynchronously, and its completion handler clears the busy
                    // flag. m_displayedTemplate is not updated on this path.
                    UpdateLabel(Resources.UpgradingTemplateMessage);
                    backgroundWorkerUpgradeLegacyTemplate.RunWorkerAsync(upgradeArguments);
                    return;
                }
            }

            // This template exists elsewhere so copy it to the Templates folder
            if (templateFilePath.Equals(m_presenter.NoTemplateName)) {
                // No need to copy the None template
                UpdateLabel(Resources.UpdatingTemplateMessage);
                // The no-template name is passed to the presenter unchanged.
                backgroundWorkerRefreshTree.RunWorkerAsync(templateFilePath);
                // Recorded when the load starts, not when it finishes.
                m_displayedTemplate = templateName;
                return;
            }

            // No copy is made in three cases. If the file is in the installed templates folder, it
            // is used where it is. If it is already at its target in the templates folder, it is
            // used there. If the path is a bare file name, it resolves to the templates folder
            // through newPath.
            string templateFile = Path.GetFileName(templateFilePath);
            string newPath = Path.Combine(FilesAndFolders.DatabaseTemplatesFolder, templateFile);
            bool moveTemplate = true;
            if (FilesAndFolders.InstallDatabaseTemplatesFolderPath.Equals(Path.GetDirectoryName(templateFilePath), StringComparison.OrdinalIgnoreCase)) {
                moveTemplate = false;
                // Already in the standard templates folder
                newPath = templateFilePath;
            } else if (newPath.Equals(templateFilePath, StringComparison.OrdinalIgnoreCase)) {
                moveTemplate = false;
            } else if (string.IsNullOrWhiteSpace(Path.GetDirectoryName(templateFilePath))) {
                moveTemplate = false;
            }

            if (moveTemplate) {
                // Copy the file
                if (File.Exists(newPath)) {
                    // Yes overwrites the copy in the templates folder. No loads the file from
                    // where it is, without copying.
                    if (Messaging.ShowYesNoMessage(string.Format(Resources.MessageOverwriteExistingTemplate, templateFile), false) == DialogResult.Yes) {
                        File.Copy(templateFilePath, newPath, true);
                    } else {
                        newPath = templateFilePath;
                    }
                } else {
                    // After a fresh copy, an item keyed by the bare file name is added and
                    // selected. That selection runs AddTemplate again with, for example,
                    // "Wells.hgat". That call takes the bare-name case and starts the load, which
                    // is why this call returns here.
                    File.Copy(templateFilePath, newPath);
                    KeyValuePair<string, string> newItem = new KeyValuePair<string, string>(templateFile, Path.GetFileNameWithoutExtension(templateFile));
                    comboBoxTemplates.Items.Add(newItem);
                    comboBoxTemplates.SelectedItem = newItem;
                    return;
                }
            }
            UpdateLabel(Resources.UpdatingTemplateMessage);
            backgroundWorkerRefreshTree.RunWorkerAsync(newPath);
            m_displayedTemplate = templateName;
        }


        /// <summary>
        /// Page title, read from resources.
        /// </summary>
        public override string Title
        {
            get { return Resources.ProjectTemplateSettingsTitle;}
        }

        /// <summary>
        /// While a worker runs, the user is asked to wait and the page refuses to continue.
        /// </summary>
        public override bool PerformValidation()
        {
            if (UpdatingTemplateTree) {
                Messaging.ShowInformationMessage(Resources.WaitForTemplatePreviewMessage);
            }

            return !UpdatingTemplateTree;
        }

        /// <summary>
        /// Copies the presenter's template path, the merged template and the checkbox state into
        /// the shared NewProjectSettings, then completes the page. The checkbox value is copied
        /// even when its panel is hidden.
        /// </summary>
        public override void StartAction()
        {
            NewProjectSettings projectSettings = Parameters["ProjectSettings"] as NewProjectSettings;
            projectSettings.TemplatePath = m_presenter.TemplatePath;
            projectSettings.MergedTemplate = m_presenter.MergedTemplate;
            projectSettings.CopyExistingStations = checkBoxCopyExistingStations.Checked;
            FinishAction(true);
        }

        /// <summary>
        /// Runs RefreshTemplateList before the panel and toolstrip changes. The presenter's
        /// callback fills the combo and can start a template load at that point.
        /// </summary>
        public override void UpdateView()
        {
            if (Parameters.ContainsKey("IsProductDatabase")) {
                // Convert.ToBoolean accepts a bool or the strings "True" and "False". Without the
                // parameter, the page works as for a new database.
                m_presenter.IsProductDatabase = Convert.ToBoolean(Parameters["IsProductDatabase"]);
            } else {
                m_presenter.IsProductDatabase = false;
            }

            // Create the list view contents
            m_presenter.RefreshTemplateList();

            // Visible controls
            panelExistingDatabase.Visible = m_presenter.IsProductDatabase;
            panelNewDatabase.Visible = !m_presenter.IsProductDatabase;

            if (toolStrip1.Items.Count < 1)
                return;

            // The toolstrip shows some controls
            toolStripSeparator1.Visible = m_presenter.IsProductDatabase;
            viewsLabel.Visible = m_presenter.IsProductDatabase;
            comboBoxViews.Visible = m_presenter.IsProductDatabase;

            m_presenter.Project = Parameters["Project"] as ProjectFile;
            if (m_presenter.IsProductDatabase) {
                m_presenter.SetDatabaseTemplate();
            }
        }

        /// <summary>
        /// Runs on the worker thread and uses only the presenter. The Boolean result reports
        /// whether the template was added.
        /// </summary>
        private void BackgroundWorkerRefreshTree_DoWork(object sender, DoWorkEventArgs e)
        {
            string templateFilePath = Convert.ToString(e.Argument);
            e.Result = m_presenter.AddNewTemplate(templateFilePath);
        }

        /// <summary>
        /// Runs on the UI thread. If DoWork threw, reading e.Result throws again and the catch
        /// below shows the error. After a failed load, the tree is still repainted from the
        /// presenter's current state.
        /// </summary>
        private void BackgroundWorkerRefreshTree_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try {
                if (!Convert.ToBoolean(e.Result)) {
                    Messaging.ShowErrorMessage(Resources.UpdateTemplateFailure);
                }
                PopulateTemplateView(m_presenter.MergedTemplate, m_presenter.TemplateName);
                // The project parameter is used as the connection settings for validation. An
                // incompatible template shows the warning label, which AddTemplate hides again at
                // the next selection.
                IConnectionSettings dataSource = Parameters["Project"] as IConnectionSettings;
                bool isValid = m_presenter.ValidateTemplate(dataSource);                
                if (!isValid)
                {
                    labelTemplateIncompatible.Visible = true;
                    FormWizard.NextEnabled = false;
                }
                else
                    FormWizard.NextEnabled = true;
                UpdatingTemplateTree = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Two steps run on the worker thread: convert the legacy template, then load the converted
        /// output. A failed conversion skips the load.
        /// </summary>
        private void BackgroundWorkerUpgradeLegacyTemplate_DoWork(object sender, DoWorkEventArgs e)
        {
            UpgradeArguments args = (UpgradeArguments)e.Argument;

            bool updateXmlResult = m_presenter.UpgradeLegacyTemplate(args.XmlPath, args.MdbPath, args.OutputPath);
            if (updateXmlResult)
            {
                Logger.LogMessage("TemplateSettingsView backgroundWorker_RunWorkerCompleted UpgradeLegacyTemplate = TRUE", LoggingLevel.Debug);
                e.Result = m_presenter.AddNewTemplate(args.OutputPath);
            }
            else
            {
                Logger.LogMessage("TemplateSettingsView backgroundWorker_RunWorkerCompleted UpgradeLegacyTemplate = FALSE", LoggingLevel.Debug);

                e.Result = false;
            }            
        }

        /// <summary>
        /// The item is null when nothing is selected. Otherwise its view id is passed to the
        /// presenter.
        /// </summary>
        private void ComboBoxViews_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                Logger.LogMessage("TemplateSettingsView comboBoxViews_SelectedIndexChanged UpgradeLegacyTemplate", LoggingLevel.Debug);
                ComboBoxItem<int> item = comboBoxViews.SelectedItem as ComboBoxItem<int>;
                if (item == null)
                    return;
                m_presenter.ChangeView(item.Value);
                Logger.LogMessage("TemplateSettingsView comboBoxViews_SelectedIndexChanged UpgradeLegacyTemplate2", LoggingLevel.Debug);
                
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A false result covers both a failed conversion and a failed load of the converted file.
        /// </summary>
        private void BackgroundWorkerUpgradeLegacyTemplate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try {
                Logger.LogMessage("TemplateSettingsView backgroundWorkerUpgradeLegacyTemplate_RunWorkerCompleted 1", LoggingLevel.Debug);

                // The upgrade is over; a selection that starts a refresh below sets the flag again.
                UpdatingTemplateTree = false;
                if (!Convert.ToBoolean(e.Result)) {
                    Messaging.ShowErrorMessage(Resources.UpdateTemplateFailure);
                }
                // The refreshed list repopulates the combo box and drives the next selection.
                m_presenter.RefreshTemplateList();
                Logger.LogMessage("TemplateSettingsView backgroundWorkerUpgradeLegacyTemplate_RunWorkerCompleted 2", LoggingLevel.Debug);
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// A null table from the presenter means the template has no parameters. Otherwise the
        /// table is shown in a modal form that is disposed when it closes.
        /// </summary>
        private void ButtonViewParameters_Click(object sender, EventArgs e)
        {
            try {
                DataTable parameters = m_presenter.GetTemplateParameters();
                if (parameters == null) {
                    Messaging.ShowInformationMessage(Resources.TemplateHasNoParameters);
                    return;
                }

                using (ViewParametersForm form = new ViewParametersForm(parameters)) {
                    form.ShowDialog();
                }
            } catch (Exception ex) {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The presenter and the designer components are disposed only on an explicit Dispose, not
        /// from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (m_presenter != null) {
                    m_presenter.Dispose();
                }
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
