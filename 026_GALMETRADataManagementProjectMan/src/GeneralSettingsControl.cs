/*
 * Settings page that shows the current project's coordinate system, location name, database and
 * folder, and saves only a changed projection. Load (skipped in the designer) fills the fields
 * from the services and then sets m_loaded. Until then, SaveChanges does nothing and
 * ProjectReloadRequired is false. A changed system or unit is written through
 * UpdateProjectLocations.
 */
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Project;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using GALMETRA.DataManagement.Projection.Design;
using GALMETRA.Common;
using GALMETRA.DataManagement.ProjectManager.Properties;

namespace GALMETRA.DataManagement.ProjectManager;

public partial class GeneralSettingsControl : SettingsControl {
  /// <summary>
  /// System read at load; the selector is compared against it to detect a change.
  /// </summary>
  private ICoordinateSystem m_currentProjectionSystem;

  /// <summary>
  /// Set only after all three loaders succeed, so if Load throws, nothing is saved.
  /// </summary>
  private bool m_loaded = false;
  public override string Key => "GeneralSettings";

  public GeneralSettingsControl() {
    InitializeComponent();

    Text = Resources.GeneralSettingsTitle;
  }

  public override bool ProjectReloadRequired => m_loaded && ProjectionSettingsChanged;

  /// <summary>
  /// True when the selected system is a different reference, or its unit differs from the selected
  /// unit.
  /// </summary>
  private bool ProjectionSettingsChanged => (m_currentProjectionSystem != projectionSelector.SelectedCoordinateSystem || m_currentProjectionSystem.Unit != projectionSelector.SelectedUnit);

  /// <summary>
  /// Returns false if the selection is invalid or the update throws. Otherwise it returns true,
  /// including when not loaded or nothing changed.
  /// </summary>
  public override bool SaveChanges() {
    try {
      if (!m_loaded)
        return true;

      if (ProjectionSettingsChanged) {

        if (projectionSelector.ValidateSelection()) {
          // The trimmed location text is stored together with the chosen system and unit id.
          CoreServices.Data.Projects.UpdateProjectLocations(textBoxProjectLocation.Text.Trim(), projectionSelector.SelectedCoordinateSystem, projectionSelector.SelectedUnit.UnitId);
          Messaging.ShowInformationMessage(Resources.MsgCoordinateChanged);
        }
        else {
          return false;
        }
      }
    }
    catch (Exception ex) {
      Messaging.LogAndShowErrorMessage(ex, Resources.msgErrWhenUpdatingProjectLocation);
      return false;
    }

    return true;
  }

  private void LoadProjections() {
    m_currentProjectionSystem = CoreServices.Projection.ProjectCoordinateSystem;
    this.projectionSelector.SetDefaults(m_currentProjectionSystem, true);
    this.projectionSelector.EnableCoordinateSystemChange(false);
  }

  private void LoadProjectLocation() {
    string loc = CoreServices.Data.Projects.GetLocationName();
    this.textBoxProjectLocation.Text = loc;
  }

  private void LoadDataServer() {
    IProject Project = CoreServices.Project.CurrentProject;

    this.textBoxDBName.Text = Project.Database;
    // These two source types get no server field; the server panel is hidden.
    if (Project.DataSourceType == "Microsoft Access" || Project.DataSourceType == "SQLite") {
      this.panelServer.Visible = false;
    }
    else {
      this.textBoxDBServer.Text = Project.DataSource;
    }

    textBoxProjectPath.Text = Project.ProjectFolderPath;
  }

  private void ButtonOpenProjectFolder_Click(object sender, EventArgs e) {
    try {
      ProcessStartInfo psi = new ProcessStartInfo();

      psi.Arguments = textBoxProjectPath.Text;
      // The folder path is passed as Explorer's argument.
      psi.FileName = "explorer.exe";
      Process.Start(psi);
    }
    catch (Exception ex) {
      Messaging.LogAndShowErrorMessage(ex);
    }
  }

  private void GeneralSettingsControl_Load(object sender, EventArgs e) {
    try {
      // Stops the designer from calling the runtime services.
      if (this.IsDesignerHosted())
        return;

      LoadProjections();
      LoadProjectLocation();
      LoadDataServer();

      m_loaded = true;
    }
    catch (Exception ex) {
      Messaging.LogAndShowErrorMessage(ex);
    }
  }
}
