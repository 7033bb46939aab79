/*
 * Wizard page that collects a new project's name, folder and database type and writes them into
 * the shared "Project" wizard parameter. On load it picks a default folder from user settings or
 * the documents folder, and until the user types a path or browses, the folder follows the name as
 * that default plus the name. The path handler shows a warning icon whenever the folder already
 * exists, and StartAction asks the user to confirm an overwrite while the icon is visible.
 * StartAction validates the input, fills the project, saves the default path the first time, and
 * calls FinishAction with the outcome from its finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.AquaChem.Properties;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Project;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DomainModel.Entities;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ProjectManager;

namespace GALMETRA.DataManagement.AquaChem.Views
{
    public partial class NewProjectView : WizardUserControl
    {
        /// <summary>
        /// Demo mode hides the projection selector, fills the name automatically on load and forces
        /// the creation mode to Demo.
        /// </summary>
        private bool m_isDemo;
        /// <summary>
        /// Set once the user types in the path box or browses; after that, name edits stop
        /// rewriting the path. Nothing resets it.
        /// </summary>
        private bool m_pathEdited;
        /// <summary>
        /// Base folder the path follows while it is unedited; assigned in NewProjectView_Load.
        /// </summary>
        private string m_defaultDirectory = string.Empty;

        public NewProjectView(bool isDemo = false)
        {
            InitializeComponent();
            m_isDemo = isDemo;
            projectionSelector.Visible = !m_isDemo;
        }

        public override string Title => Resources.NewProjectLocation;

        public override void StartAction()
        {
            // Remains false on every early return and on any exception, so the finally block
            // reports failure to the wizard.
            bool succeeded = false;

            try
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(textBoxName.Text))
                    {
                        Messaging.ShowInformationMessage(Resources.MissingProjectName);
                        textBoxName.Focus();
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(textBoxPath.Text))
                    {
                        Messaging.ShowInformationMessage(Resources.MissingProjectPath);
                        textBoxPath.Focus();
                        return;
                    }

                    // The name becomes a file name, so it is checked against the file-name-invalid
                    // characters plus quote, double quote and semicolon. The array holds those
                    // three first, and the system set is copied in from index 3.
                    var invalidPathChars = Path.GetInvalidFileNameChars().Length;
                    var invalidChars = new char[invalidPathChars + 3];
                    invalidChars[0] = '\'';
                    invalidChars[1] = '"';
                    invalidChars[2] = ';';

                    Path.GetInvalidFileNameChars().CopyTo(invalidChars, 3);
                    // IndexOfAny gives the position of the first bad character, which the message
                    // shows; for "A;B" the index is 1 and ';' is reported.
                    var index = textBoxName.Text.IndexOfAny(invalidChars);
                    if (index >= 0)
                    {
                        Messaging.ShowInformationMessage(
                            string.Format(Resources.InvalidCharacterInFilePath, textBoxName.Text[index]));
                        textBoxName.Focus();
                        return;
                    }

                    // The path gets only the path-invalid check, so directory separators are
                    // allowed.
                    index = textBoxPath.Text.IndexOfAny(Path.GetInvalidPathChars());
                    if (index >= 0)
                    {
                        Messaging.ShowInformationMessage(
                            string.Format(Resources.InvalidCharacterInProjectName, textBoxPath.Text[index]));
                        textBoxPath.Focus();
                        return;
                    }

                    // The icon's visibility is the last folder-exists result from
                    // TextBoxPath_TextChanged; any answer other than Yes cancels.
                    if (pictureBoxPathWarning.Visible &&
                        Messaging.ShowYesNoMessage(Resources.ConfirmOverWriteProjectFolder, false) != DialogResult.Yes)
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // Only validation errors are caught here. Exceptions from filling the project
                    // propagate after FinishAction(false) runs.
                    Messaging.LogAndShowErrorMessage(ex);
                    return;
                }

                // Project settings are optional; the projection choice is copied only when that
                // parameter exists.
                if (Parameters.ContainsKey("ProjectSettings"))
                {
                    var projectSettings = Parameters["ProjectSettings"] as NewProjectSettings;
                    projectSettings.CoordinateSystem = projectionSelector.SelectedCoordinateSystem;
                    projectSettings.ProjectionUnit = projectionSelector.SelectedUnit;
                }

                var project = Parameters["Project"] as IProject;
                project.Name = textBoxName.Text;

                // The existing creation mode is kept unless this is a demo.
                project.CreationMode = m_isDemo ? ProjectCreationMode.Demo : project.CreationMode;
                project.DataSourceType = radioButtonAccess.Checked ? "Microsoft Access" : "SQLite";
                project.DataSource = textBoxPath.Text;
                // With name "Well", Access gives "Well.accdb" and SQLite gives "Well.aqcdb".
                project.Database = textBoxName.Text + (radioButtonAccess.Checked ? ".accdb" : ".aqcdb");
                project.ProjectFolderPath = textBoxPath.Text;
                project.UsesIntegratedSecurity = true;
                // The connection string is the folder joined with the name, not with the database
                // file name.
                project.ConnectionString = Path.Combine(textBoxPath.Text, textBoxName.Text);

                // Only the first saved folder becomes the default; later projects leave the
                // setting unchanged.
                if (string.IsNullOrWhiteSpace(UserSettings.Default.DefaultProjectsPath))
                {
                    UserSettings.Default.DefaultProjectsPath = textBoxPath.Text;
                    UserSettings.Default.Save();
                }

                succeeded = true;
            }
            finally
            {
                FinishAction(succeeded);
            }
        }

        public override void UpdateView()
        {
            base.UpdateView();
            // A name already in the box is kept, so revisiting the page does not overwrite what
            // the user typed.
            if (!string.IsNullOrWhiteSpace(textBoxName.Text))
            {
                return;
            }

            if (Parameters == null || !Parameters.ContainsKey("Project"))
            {
                return;
            }

            var project = Parameters["Project"] as IProject;
            // Setting the name fires TextBoxName_TextChanged, which may also rewrite the path.
            textBoxName.Text = project.Name;
        }

        private void NewProjectView_Load(object sender, EventArgs e)
        {
            try
            {
                // load units
                CoreServices.Data.LoadDefaultUnits();

                if (string.IsNullOrWhiteSpace(UserSettings.Default.DefaultProjectsPath))
                {
                    m_defaultDirectory = Path.Combine(FilesAndFolders.UserDocumentsFolder, Resources.Projects);
                }
                else
                {
                    m_defaultDirectory = UserSettings.Default.DefaultProjectsPath;
                }

                // Setting the path here runs TextBoxPath_TextChanged while the box is unfocused,
                // so the warning icon updates but m_pathEdited stays false.
                textBoxPath.Text = m_defaultDirectory;
                browserDialogProjectPath.SelectedPath = m_defaultDirectory;
                projectionSelector.ReloadUnits();

                if (m_isDemo)
                {
                    // Assigning the demo name also moves the path through the name handler to the
                    // default folder plus this name.
                    textBoxName.Text = Product.CurrentProduct.ShortName + "_"
                                       + Product.CurrentProduct.ProductVersion + "_" + Resources.Demo;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_pathEdited)
                {
                    return;
                }

                // With default "C:\Docs\Projects" and name "Well", the path becomes
                // "C:\Docs\Projects\Well", which then updates the warning icon.
                textBoxPath.Text = Path.Combine(m_defaultDirectory, textBoxName.Text);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxPath_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Typing in the path box (or browsing) stops the path from following the name. Text
                // set by code (on load or by name edits) arrives while the box is unfocused and
                // does not set this.
                if (textBoxPath.Focused)
                {
                    m_pathEdited = true;
                }

                // This runs on every change, so the icon tracks each keystroke.
                if (Directory.Exists(textBoxPath.Text))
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

        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                if (browserDialogProjectPath.ShowDialog() == DialogResult.OK)
                {
                    textBoxPath.Text = browserDialogProjectPath.SelectedPath;
                    // The path box is not focused while the dialog sets its text, so the path
                    // handler does not mark the edit; this line does.
                    m_pathEdited = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void LinkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                CoreServices.Help.ShowHelpTopic(this, "creating_new_projects.htm");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
