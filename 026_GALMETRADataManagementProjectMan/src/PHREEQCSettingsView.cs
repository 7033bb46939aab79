/*
 * Lists the thermodynamic database rows passed in through Parameters, lets the user check or
 * browse for each database file and shows its species mapping, then stores the found paths in the
 * project settings. UpdateView fills the three fields and the list, and the selection handler, the
 * browse handler and StartAction all read those fields. Each list item's ImageIndex tells whether
 * its file is found: 0 means found and 1 means missing. StartAction turns the items marked 0 into
 * the settings' PHREEQCDatabasePaths and asks for confirmation when any file is still missing.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.DomainModel.Entities;
using GALMETRA.DataManagement.ProjectManager.Properties;
using Resources = GALMETRA.DataManagement.ProjectManager.Properties.Resources;
using System.IO;

namespace GALMETRA.DataManagement.ProjectManager
{
    /// <summary>
    /// Implements the wizard step in which the user locates the thermodynamic database files to import.
    /// </summary>
    public partial class PHREEQCSettingsView : WizardUserControl
    {
        #region members

        /// <summary>
        /// Rows line up index for index with listBoxDatabase items, so a list index is used
        /// directly as a row index here.
        /// </summary>
        private DataTable m_databaseData;
        /// <summary>
        /// Species mapping rows for all databases, filtered per database by PMS_PHREEQC_File_ID
        /// when one is selected.
        /// </summary>
        private DataTable m_speciesData;
        /// <summary>
        /// Settings taken from Parameters in UpdateView and written to in StartAction.
        /// </summary>
        private NewProjectSettings m_settings;
        
        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PHREEQCSettingsView"/> class.
        /// </summary>
        public PHREEQCSettingsView()
        {
            InitializeComponent();
        }




        #endregion

        #region overridden Methods

        /// <summary>
        /// Start the action when the wizard start.
        /// </summary>
        public override void StartAction()
        {
            // Cleared first so that running this step again rebuilds the paths from the current
            // rows rather than adding to earlier ones.
            m_settings.PHREEQCDatabasePaths.Clear();
            //Available the user to skip this
            if (m_databaseData.Rows.Count > 0)
            {
                bool setToEmpty = false;
                for (int i = 0; i < listBoxDatabase.Items.Count;i++)
                {
                    // ImageIndex 0 is set only when the file existed during UpdateView or was
                    // chosen through Browse.
                    if ((listBoxDatabase.Items[i] as ImagedListBoxItem).ImageIndex == 0)
                    {
                        // Keyed by the row's PDB_ID, taken from the row at the same index as the
                        // list item.
                        m_settings.PHREEQCDatabasePaths.Add(Convert.ToInt32(m_databaseData.Rows[i]["PDB_ID"]), m_databaseData.Rows[i]["Path"].ToString());
                    }
                    else
                    {
                        setToEmpty = true;
                    }
                }
                
                // The question is asked only when at least one file is missing, and any answer
                // other than Yes ends the step as failed. Paths already collected stay in the
                // settings.
                if (setToEmpty && Messaging.ShowYesNoMessage(Resources.ConfirmSkipThermodynamicDatabaseImport, false) != DialogResult.Yes)
                {
                    FinishAction(false);
                    return;
                }
                
            }          

            // Reached when there are no database rows, when every file was found, or when the user
            // agreed to skip the missing ones.
            FinishAction(true);
        }

        /// <summary>
        /// Return the title of controller, overriden by subclasses.
        /// </summary>
        /// <value></value>
        public override string Title
        {
            get
            {
                return Resources.PHREEQCSettingsTitle;
            }
        }

        /// <summary>
        /// Perform the validation of input in this user controller.
        /// </summary>
        public override bool PerformValidation()
        {
            // Always passes, because missing files are handled in StartAction instead.
            return true;
        }
        /// <summary>
        /// Update the view data when needed.
        /// </summary>
        public override void UpdateView()
        {
            try
            {
                m_settings = Parameters["ProjectSettings"] as NewProjectSettings;                
                m_databaseData = Parameters["PHREEQCDatabaseData"] as DataTable;
                m_speciesData = Parameters["PHREEQCSpeciesData"] as DataTable;
                
                listBoxDatabase.Items.Clear();
                foreach (DataRow row in m_databaseData.Rows)
                {
                    // Defaults to the missing mark (1) and switches to 0 only if the stored path
                    // exists on disk.
                    int imageIndex = 1;
                    // DBNull is tested first so that an empty Path is treated as missing.
                    if (row["Path"] != DBNull.Value && File.Exists(row["Path"].ToString()))
                    {
                        imageIndex = 0;
                    }
                    listBoxDatabase.Items.Add(new ImagedListBoxItem(row["PDB_File"].ToString(), imageIndex));
                }
                // The placeholder item has no matching data row. The Rows.Count checks in
                // StartAction and in the selection handler keep it from being used as a row index.
                if (listBoxDatabase.Items.Count == 0)
                {
                    listBoxDatabase.Items.Add(new ImagedListBoxItem(Resources.NoPHREEQCDataToImport, 0));
                }
            }
            catch (Exception e)
            {
                Messaging.LogAndShowErrorMessage(e);
            }

        }
        #endregion

        private void ListBoxDatabase_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Returns early for the placeholder entry and when the selection has been cleared.
                if (m_databaseData.Rows.Count == 0 || listBoxDatabase.SelectedIndex < 0)
                {
                    return;
                }
                DataRow row = m_databaseData.Rows[listBoxDatabase.SelectedIndex];
                this.textBoxPath.Text = (row["Path"] == DBNull.Value)?"":row["Path"].ToString();
                this.labelFile.Text = string.Format(Resources.XFileLocation, row["PDB_File"].ToString());
                this.ultraGridSpecies.DataSource = null;

                DataView view = new DataView(m_speciesData);
                // For example, a row with PDB_ID 3 keeps only the species rows whose
                // PMS_PHREEQC_File_ID is 3.
                view.RowFilter = string.Format("PMS_PHREEQC_File_ID = {0}", Convert.ToInt32(row["PDB_ID"]));
                // ToTable with false keeps duplicate rows and projects only the two listed columns
                // into the grid.
                this.ultraGridSpecies.DataSource = view.ToTable(false, "PMS_Masterspecies","Par_Name");

                ColumnsCollection collection = ultraGridSpecies.DisplayLayout.Bands[0].Columns;
                foreach (var item in collection)
                {
                    // Makes the mapping grid read-only, because it only displays the mapping.
                    item.CellActivation = Activation.NoEdit;
                }
                collection["PMS_Masterspecies"].Header.Caption = Resources.MasterSpecies;
                collection["Par_Name"].Header.Caption = string.Format(Resources.MasterSpecies, Product.CurrentProduct.ProductName);
                this.buttonBrowse.Enabled = true;
                this.ultraGridSpecies.Enabled = true;
                // The warning is shown when the path is blank or the file no longer exists at that
                // location.
                if ((!string.IsNullOrWhiteSpace(textBoxPath.Text) && File.Exists(textBoxPath.Text)))
                {
                    labelPathNotFound.Visible = false;
                }
                else
                {
                    labelPathNotFound.Visible = true;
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
                using (OpenFileDialog openFileDialog = new OpenFileDialog() { Filter= "Dat File (*.dat)|*.dat" })
                {
                    // A cancelled dialog leaves the row, the item mark and the text box unchanged.
                    if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    textBoxPath.Text =  openFileDialog.FileName;
                    // Writes the path back into the shared table so that StartAction adds it.
                    // Marking the item 0 counts it as found.
                    m_databaseData.Rows[listBoxDatabase.SelectedIndex]["Path"] = openFileDialog.FileName;
                    (listBoxDatabase.SelectedItem as ImagedListBoxItem).ImageIndex = 0;
                    labelPathNotFound.Visible = false;
                    // Redraws the owner-drawn list so that the item's changed icon appears at
                    // once.
                    listBoxDatabase.Update();
                    listBoxDatabase.Refresh();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
