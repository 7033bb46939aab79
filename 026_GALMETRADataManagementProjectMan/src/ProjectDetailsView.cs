/*
 * Wizard page that collects a project's name, folder, coordinate system and soil (material)
 * specification, and writes them into the ProjectFile and NewProjectSettings objects passed in
 * through the wizard's Parameters dictionary. UpdateView loads the project, the reserved names,
 * the coordinate system and the soil lists. PerformValidation checks the projection and the name,
 * then sets the data source and the database extension. StartAction checks characters and copies
 * the fields into the project, through the presenter, and into the settings. Text-change handlers
 * keep the location equal to the parent folder plus the name, and toggle the reserved-name and
 * existing-folder icons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.IO;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DomainModel.Entities;
using GALMETRA.DataManagement.ProjectManager.Properties;

namespace GALMETRA.DataManagement.ProjectManager
{

    public partial class ProjectDetailsView : GALMETRA.DataManagement.Core.WizardUserControl, IProjectDetailsView
    {
        /// <summary>
        /// Parent folder that the project name is appended to. It starts as the default project
        /// folder and changes only when a folder is picked in the browse dialog.
        /// </summary>
        string m_projectParentFolderPath;
        /// <summary>
        /// Holds the shared ProjectFile and the reserved-name list, and is disposed in Dispose.
        /// </summary>
        ProjectDetailsViewPresenter m_presenter;

        /// <summary>
        /// Full project folder, normally the parent folder combined with the name, though the user
        /// can also edit the box directly.
        /// </summary>
        public string ProjectPath
        {
            get { return textBoxProjectLocation.Text; }
        }

        public string ProjectName
        {
            get { return textBoxProjectName.Text; }
        }


        public ProjectDetailsView()
        {
            InitializeComponent();

            // Created before the text boxes are filled, because setting textBoxProjectName.Text
            // fires TextBoxProjectName_TextChanged, which calls m_presenter.NameIsReserved. With
            // the reserved list still empty, that call returns false.
            m_presenter = new ProjectDetailsViewPresenter();
            m_presenter.View = this;

            m_projectParentFolderPath = CoreServices.Project.DefaultProjectFolder;

            // The name assignment below fires TextChanged, which replaces this with the parent
            // folder combined with the default name.
            textBoxProjectLocation.Text = m_projectParentFolderPath;
            textBoxProjectName.Text = Resources.DefaultNewProjectName;
            browserDialogProjectPath.SelectedPath = Resources.DefaultNewProjectName;

            // The tooltip texts are kept in the designer's Tag values; the name text is reused as
            // the message in PerformValidation.
            toolTipPath.SetToolTip(pictureBoxPathWarning, toolTipPath.Tag.ToString());
            toolTipName.SetToolTip(pictureBoxNameError, toolTipName.Tag.ToString());

            // The material specification panel is hidden when the current product's short name is
            // "AQC".
            if (Product.CurrentProduct.ShortName.Equals("AQC"))
            {
                panelMatSpec.Visible = false;
            }
        }

        #region WizardUserControl implementation

        /// <summary>
        /// FinishAction in the finally block always runs. It gets false after an invalid character
        /// (early return) or any exception, and true only after every assignment has succeeded.
        /// </summary>
        public override void StartAction()
        {
            bool actionCompleted = false;

            try
            {
                // The name is checked against file-name characters because it becomes the last
                // path segment, so a name containing a path separator is rejected and that
                // character is shown.
                var index = textBoxProjectName.Text.IndexOfAny(Path.GetInvalidFileNameChars());
                if (index >= 0)
                {
                    Messaging.ShowInformationMessage(string.Format(Resources.InvalidCharacterInFilePath,
                        textBoxProjectName.Text[index]));
                    textBoxProjectName.Focus();
                    return;
                }

                // The location uses the looser path-character set, since separators are allowed
                // there.
                index = textBoxProjectLocation.Text.IndexOfAny(Path.GetInvalidPathChars());
                if (index >= 0)
                {
                    Messaging.ShowInformationMessage(string.Format(Resources.InvalidCharacterInProjectName,
                        textBoxProjectLocation.Text[index]));
                    textBoxProjectLocation.Focus();
                    return;
                }

                // The project is re-read from Parameters here rather than relying on UpdateView;
                // UpdateProject then copies ProjectPath and ProjectName into it.
                this.m_presenter.Project = Parameters["Project"] as ProjectFile;
                this.m_presenter.UpdateProject();

                NewProjectSettings projectSettings = Parameters["ProjectSettings"] as NewProjectSettings;

                projectSettings.CoordinateSystem = projectionSelector.SelectedCoordinateSystem;
                projectSettings.ProjectionUnit = projectionSelector.SelectedUnit;

                // Only the display text of the selected soil list is stored; its int value is not
                // used.
                var matSpecItem = comboBoxMaterialSpecification.SelectedItem as ComboBoxItem<int>;
                projectSettings.SoilSpecificationName = matSpecItem.Text;

                actionCompleted = true;
            }
            finally
            {
                FinishAction(actionCompleted);
            }
        }

        public override string Title
        {
            get { return Resources.ProjectSettingsTitle; }
        }

        /// <summary>
        /// Returns false for an invalid projection or a reserved name. On success, it fixes up the
        /// project's data source and database name.
        /// </summary>
        public override bool PerformValidation()
        {
            // The temporary project.vbx file is deleted on every call, before any check and
            // whatever the outcome.
            string projectionFilePath = Path.Combine(FilesAndFolders.TemporaryFolderPath, "project.vbx");
            if (File.Exists(projectionFilePath))
            {
                File.Delete(projectionFilePath);
            }

            // Check to see that a valid projection is selected
            if (!projectionSelector.ValidateSelection())
            {
                return false;
            }

            // Case-insensitive, so "survey" is rejected if "Survey" is reserved.
            if (m_presenter.NameIsReserved(textBoxProjectName.Text))
            {
                Messaging.ShowInformationMessage(toolTipName.Tag.ToString());
                return false;
            }

            // For the two file-based types, the data source becomes the project location, and a
            // database name with no dot gets an extension: "Site1" becomes "Site1.accdb" for
            // Access or "Site1.aqcdb" for SQLite, while "Site1.db" is left as is. Other types keep
            // their data source.
            if (m_presenter.Project.DataSourceType == "Microsoft Access")
            {
                m_presenter.Project.DataSource = this.textBoxProjectLocation.Text;
                if (!m_presenter.Project.Database.Contains("."))
                {
                    m_presenter.Project.Database += ".accdb";
                }
            }
            else if (m_presenter.Project.DataSourceType == "SQLite")
            {
                m_presenter.Project.DataSource = this.textBoxProjectLocation.Text;
                if (!m_presenter.Project.Database.Contains("."))
                {
                    m_presenter.Project.Database += ".aqcdb";
                }
            }
            return true;
        }

        public override void UpdateView()
        {
            m_presenter.Project = Parameters["Project"] as ProjectFile;
            // Set before the name may change below, so the TextChanged handler that change
            // triggers checks against the current list.
            m_presenter.ReservedProjectNames = Parameters["ReservedProjectNames"] as List<string>;

            projectionSelector.ReloadUnits();

            // The name is replaced only while it still equals the default, so a name the user
            // typed survives repeated visits. For example, database "Survey.accdb" gives "Survey".
            if (textBoxProjectName.Text.Equals(Resources.DefaultNewProjectName))
            {
                if (m_presenter.Project.Database.Contains("."))
                {
                    textBoxProjectName.Text = Path.GetFileNameWithoutExtension(m_presenter.Project.Database);
                }
                else
                {
                    textBoxProjectName.Text = m_presenter.Project.Database;
                }
            }

            if (m_presenter.Project.DataSourceType == "Microsoft Access")
            {
                projectionSelector.SetDefaults(CoordinateSystems.Local, false);
            }

            // The list is cleared before items are added, so each call to UpdateView shows each
            // soil list once.
            Dictionary<string, int> soilLists = new Dictionary<string, int>();

            // A missing parameter converts to false and is treated as a new project.
            bool existingProject = Convert.ToBoolean(Parameters["IsProductDatabase"]);

            labelExistingProject.Visible = existingProject;
            // Hidden first; it is shown again below only for an existing geographic system, or
            // later by ProjectionSelector_CoordinateSystemChanged.
            labelSceneViewerWarning.Visible = false;

            if (existingProject)
            {
                soilLists = CoreServices.Data.GetSoilLists(this.m_presenter.Project);

                CoordinateType projectionType; int epsgCode; string name; int unitID;
                CoreServices.Data.GetExistingProjectCoordinateSystem(this.m_presenter.Project, out projectionType, out epsgCode, out name, out unitID);

                ICoordinateSystem existingProjectCoordinateSystem = null;

                // A non-earth system maps to local coordinates and locks the selector entirely.
                // Earth-based systems are looked up by EPSG code when no name is stored, otherwise
                // by name, and both of those hide the local option.
                if (projectionType == CoordinateType.NonEarth)
                {
                    existingProjectCoordinateSystem = CoordinateSystems.Local;
                    projectionSelector.Enabled = false;
                }
                else if (string.IsNullOrWhiteSpace(name))
                {
                    existingProjectCoordinateSystem = CoreServices.Projection.GetCoordinateSystem(epsgCode);
                    projectionSelector.EnableLocalOption = false;
                }
                else
                {
                    existingProjectCoordinateSystem = CoreServices.Projection.GetCoordinateSystem(name);
                    projectionSelector.EnableLocalOption = false;
                }

                // The stored unit ID is applied before the system is selected, so the selector
                // shows the project's unit.
                existingProjectCoordinateSystem.Unit = GALMETRA.DataManagement.Data.UnitManager.GetUnitItem(unitID);
                projectionSelector.SelectCoordinateSystem(existingProjectCoordinateSystem);

                if (existingProjectCoordinateSystem.CoordinateType == CoordinateType.Geographic)
                {
                    labelSceneViewerWarning.Visible = true;
                }
            }
            else // new project
            {
                // The local option is turned back on, since an earlier existing-project visit may
                // have hidden it.
                projectionSelector.EnableLocalOption = true;

                // load the soillists from the specified template
                string templatePath = (Parameters["ProjectSettings"] as NewProjectSettings).TemplatePath;
                // Soil lists come from the template file when it exists, otherwise from the
                // built-in defaults.
                if (File.Exists(templatePath))
                {
                    soilLists = CoreServices.Data.GetSoilLists(templatePath);
                }
                else
                {
                    soilLists = CoreServices.Data.GetDefaultSoilLists();
                }
            }

            comboBoxMaterialSpecification.Items.Clear();
            foreach (KeyValuePair<string, int> soilList in soilLists)
            {
                ComboBoxItem<int> comboBoxItem = new ComboBoxItem<int>(soilList.Key, soilList.Value);
                comboBoxMaterialSpecification.Items.Add(comboBoxItem);
            }

            // The first soil list is selected whenever any exist; an empty source leaves no
            // selection.
            if (comboBoxMaterialSpecification.Items.Count > 0)
            {
                comboBoxMaterialSpecification.SelectedIndex = 0;
            }
        }

        #endregion
        /// <summary>
        /// Protected overrides
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            m_presenter.OnViewReady();
            base.OnLoad(e);
        }

        /// <summary>
        /// Private methods
        /// </summary>
        void ButtonBrowse_Click(object sender, System.EventArgs e)
        {
            try
            {
                var oldpath = textBoxProjectLocation.Text;
                if (browserDialogProjectPath.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The picked folder becomes the new parent, and the location is rebuilt from
                    // it and the current name. For example, D:\Work with name "Survey" gives
                    // D:\Work\Survey.
                    m_projectParentFolderPath = browserDialogProjectPath.SelectedPath;
                    textBoxProjectLocation.Text = Path.Combine(m_projectParentFolderPath, textBoxProjectName.Text);
                }
                else
                {
                    // On cancel the previous location text is written back.
                    textBoxProjectLocation.Text = oldpath;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxProjectName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Every name edit rebuilds the location from the stored parent, so a location
                // edited by hand is overwritten on the next name change.
                textBoxProjectLocation.Text = Path.Combine(m_projectParentFolderPath, textBoxProjectName.Text);
                pictureBoxNameError.Visible = m_presenter.NameIsReserved(textBoxProjectName.Text);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxProjectLocation_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // An existing folder shows the warning icon whose tooltip was set in the
                // constructor.
                if (Directory.Exists(textBoxProjectLocation.Text))
                {
                    pictureBoxPathWarning.Visible = true;
                }
                else
                {
                    pictureBoxPathWarning.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ProjectionSelector_CoordinateSystemChanged(object sender, EventArgs e)
        {
            try
            {
                // The warning follows whether the newly selected system is geographic.
                labelSceneViewerWarning.Visible = projectionSelector.SelectedCoordinateSystem.CoordinateType == CoordinateType.Geographic;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region IDisposable Support

        /// <summary>
        /// The presenter and the designer components are disposed only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_presenter != null)
                {
                    m_presenter.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
