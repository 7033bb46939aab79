/*
 * A Windows Forms dialog for choosing a server database, listing its projects in a grid, and then
 * deleting one project, deleting all data or compressing the database. The form implements
 * IManageDatabasesView and sends each action to ManageDatabasesViewPresenter. The interface gives
 * out the picker's connection settings, the chosen delete mode and the folder list, and takes in
 * the project table and operation status. Changing the data source reloads the projects. Each
 * toolbar action returns early when no database is selected, and the delete actions ask for Yes/No
 * confirmation before calling the presenter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DatabaseManager.Properties;
using Product = GALMETRA.DataManagement.Core.Product;
using GALMETRA.DataManagement.DomainModel;

namespace GALMETRA.DataManagement.DatabaseManager
{
  /// <summary>
  /// Contract between the form and its presenter: getters report the picker's connection settings
  /// and the user's delete mode, while Projects, StartOperation and StopOperation let the caller
  /// update the form.
  /// </summary>
  public interface IManageDatabasesView
  {
    string Server { get; }
    string UserName { get; }
    string Password { get; }

    string Database { get; set; }

    /// <summary>
    /// Write-only: assigning a table rebinds the grid and relabels the project list.
    /// </summary>
    DataTable Projects { set; }

    bool DeleteProjectFolder { get; }

    /// <summary>
    /// The delete handlers fill this with the Path values of the rows to delete, just before they
    /// call the presenter.
    /// </summary>
    List<string> FoldersToDelete { get; set; }

    void StartOperation(string operationMessage);

    void StopOperation(string operationMessage);

    void RefreshDataSources();
  }

  public partial class ManageDatabasesView : BaseForm, IManageDatabasesView
  {
    private ManageDatabasesViewPresenter _presenter;


    #region -- Constructors --

    /// <summary>
    /// Builds the controls and attaches a presenter. The delete-mode combo gets two entries, so
    /// index 0, the default, means data only and index 1 means folder and data.
    /// </summary>
    public ManageDatabasesView()
    {
      InitializeComponent();

      _presenter = new ManageDatabasesViewPresenter {View = this};
      labelProjects.Text = Properties.Resources.NoDatabaseSelectedLabel;

      toolStripComboBox.Items.Add(Properties.Resources.DeleteDataOnly);
      toolStripComboBox.Items.Add(Properties.Resources.DeleteProjectFolderAndData);
      toolStripComboBox.SelectedIndex = 0;
    }

    #endregion

    #region -- Public properties --


    public List<string> FoldersToDelete { get; set; }

    public string Server
    {
      get { return dataSourcePicker.DataSource; }
    }

    public string Database
    {
      get { return dataSourcePicker.Database; }
      set { dataSourcePicker.Database = value; }
    }

    public string UserName
    {
      get { return dataSourcePicker.UserName; }
    }

    public string Password
    {
      get { return dataSourcePicker.Password; }
    }

    public bool DeleteProjectFolder
    {
      // True only when the combo's text equals the folder-and-data resource string, so with the
      // default selection at index 0 it is false.
      get { return toolStripComboBox.Text.Equals(Properties.Resources.DeleteProjectFolderAndData); }
    }

    public DataTable Projects
    {
      set
      {
        // Create a new binding source to bind the grid to
        BindingSource bindingSource = new BindingSource();
        
        bindingSource.DataSource = value;
        
        // clear out the previous data bindings in the grid
        ultraGridProjects.DataSource = null;

        ultraGridProjects.DataSource = bindingSource;

        // The label is the ProjectsLabel format filled with the picker's current database name.
        labelProjects.Text = string.Format(Properties.Resources.ProjectsLabel, dataSourcePicker.Database);
      }
    }

    #endregion

    #region -- Public methods --

    /// <summary>
    /// Disables the panel that holds the grid and toolbar, so no second action can start, and shows
    /// the marquee progress bar next to the message.
    /// </summary>
    public void StartOperation(string operationMessage)
    {
      panelProjects.Enabled = false;
      toolStripStatusLabel.Text = operationMessage;
      toolStripProgressBar.Visible = true;
    }

    /// <summary>
    /// Reverses StartOperation: re-enables the panel, hides the progress bar and leaves the final
    /// message in the status label.
    /// </summary>
    public void StopOperation(string operationMessage)
    {
      panelProjects.Enabled = true;
      toolStripStatusLabel.Text = operationMessage;
      toolStripProgressBar.Visible = false;
    }

    public void RefreshDataSources()
    {
      dataSourcePicker.RefreshDataSources();
    }


    #endregion

    #region -- Event Handlers --

    /// <summary>
    /// Creates a presenter bound to this view and calls OnViewReady before the base OnLoad raises
    /// the Load event. Any exception is logged and shown instead of escaping.
    /// </summary>
    protected override void OnLoad(System.EventArgs e)
    {
      try
      {
        _presenter = new ManageDatabasesViewPresenter();
        _presenter.View = this;
        _presenter.OnViewReady();

        base.OnLoad(e);
        // Single-project deletion is offered only for the product whose short name is ZALNEVEX.
        toolStripButtonDeleteProject.Visible =
          Product.CurrentProduct.ShortName.Equals("ZALNEVEX");
      }
      catch (Exception x)
      {
        Messaging.LogAndShowErrorMessage(x);
      }
    }

    /// <summary>
    /// Deletes the project in the active grid row after confirmation, and does nothing if no
    /// database is selected or no row is active.
    /// </summary>
    private void ToolStripButtonDeleteProject_Click(object sender, EventArgs e)
    {
      try
      {
        if (String.IsNullOrWhiteSpace(dataSourcePicker.Database))
        {
          return;
        }

        if (ultraGridProjects.ActiveRow == null)
        {
          return;
        }

        DialogResult result;

        if (DeleteProjectFolder)
        {
          string projPath = string.Empty;
          FoldersToDelete = new List<string>();

          // The Path column is optional: if it is absent, no folder is queued and the confirmation
          // shows an empty path.
          if (ultraGridProjects.DisplayLayout.Bands[0].Columns.Exists("Path"))
          {
            FoldersToDelete.Add(ultraGridProjects.ActiveRow.Cells["Path"].Value.ToString());
            projPath = ultraGridProjects.ActiveRow.Cells["Path"].Value.ToString();

          }
          result = Common.Messaging.ShowYesNoMessage(string.Format(Properties.Resources.DeleteProjectFolderAndDataConfrim, 
            projPath, ultraGridProjects.ActiveRow.Cells["Name"].Value.ToString()));
        }
        else
        {
          // Data-only mode reads the project name from column index 1, while folder mode reads the
          // Name column by key.
          result = Common.Messaging.ShowYesNoMessage(string.Format(Properties.Resources.DeleteDataOnlyConfirm, 
            ultraGridProjects.ActiveRow.Cells[1].Value.ToString()));
        }

        if (result == DialogResult.Yes)
        {
          // Column 0 holds the integer project key, so a cell value of "42" becomes 42 passed to
          // DeleteProject. A non-numeric value throws and is caught below.
          int projectKey = Convert.ToInt32(ultraGridProjects.ActiveRow.Cells[0].Value.ToString());
          _presenter.DeleteProject(projectKey);
        }
      }
      catch (Exception x)
      {
        Messaging.LogAndShowErrorMessage(x);
      }
    }


    /// <summary>
    /// Deletes every project's data in the selected database. In folder mode it queues the Path of
    /// each row currently in the grid.
    /// </summary>
    private void ToolStripButtonDeleteDatabase_Click(object sender, EventArgs e)
    {
      try
      {
        if (String.IsNullOrWhiteSpace(dataSourcePicker.Database))
        {
          return;
        }

        DialogResult result;

        if (DeleteProjectFolder)
        {
          result = Common.Messaging.ShowYesNoMessage(string.Format(Properties.Resources.DeleteAllDataAndFoldersConfirm, dataSourcePicker.Database));

          // The folder list is rebuilt after the prompt whether or not the user confirmed, but
          // only Yes leads to the presenter call.
          FoldersToDelete = new List<string>();
          if (ultraGridProjects.DisplayLayout.Bands[0].Columns.Exists("Path"))
          {
            foreach (UltraGridRow row in ultraGridProjects.Rows)
            {
              FoldersToDelete.Add(row.Cells["Path"].Value.ToString());
            }
          }
        }
        else
        {
          result = Common.Messaging.ShowYesNoMessage(string.Format(
            Properties.Resources.DeleteAllDataOnlyConfirm, dataSourcePicker.Database));

        }

        if (result == DialogResult.Yes)
        {
          _presenter.DeleteDatabase();
        }
      }
      catch (Exception x)
      {
        Messaging.LogAndShowErrorMessage(x);
      }
    }

    /// <summary>
    /// Compression runs only when a database name is set, and the presenter does the work.
    /// </summary>
    private void ToolStripButtonCompress_Click(object sender, EventArgs e)
    {
      try
      {
        if (String.IsNullOrWhiteSpace(dataSourcePicker.Database))
        {
          return;
        }

        _presenter.CompressDatabase();
      }
      catch (Exception x)
      {
        Messaging.LogAndShowErrorMessage(x);
      }
    }

    /// <summary>
    /// Reloads the project list each time the picker's source changes.
    /// </summary>
    private void dataSourcePicker_OnDataSourceChanged(object sender)
    {
      _presenter.GetProjects();
    }

    #endregion

    #region -- Protected override methods --

    /// <summary>
    /// Disposes the presenter before the designer components, then lets the base form release the
    /// rest.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_presenter != null)
        {
          _presenter.Dispose();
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
