using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using System.Windows.Forms;
using GALMETRA.Common.WinForms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using Infragistics.Win.UltraWinGrid;
using System.Media;
using Microsoft.VisualBasic.FileIO;
using GALMETRA.DataManagement.Data;
using Microsoft.VisualBasic;
using GALMETRA.DataManagement.Interface;
using System.Drawing;

namespace GALMETRA.DataManagement.MaterialSpecificationModule
{
    [SmartPart]
    public class SoilSpecificationView : UserControl, ISoilSpecificationView, ICanCloseView
    {
        private SoilSpecificationViewPresenter _presenter = null;

        [CreateNew]
        public SoilSpecificationViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public bool ControlsEnabled
        {
            set
            {
                foreach (Control control in this.Controls)
                    control.Enabled = value;
                
                if (value)
                {
                    UpdateControls(true);
                }
            }
        }

        #region Constructor and Loading

        public SoilSpecificationView()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            _presenter.SoilService = CoreServices.Soil;
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        private void SoilSpecificationView_Load(object sender, EventArgs e)
        {
            ControlsEnabled = CoreServices.Project.ProjectIsOpened;

            LoadProjectInformation();
        }

        public void LoadProjectInformation()
        {
            //If there is no project opened, return
            if (!CoreServices.Project.ProjectIsOpened)
                return;
            
            this.LoadSoilSpecifications();
            this.ShowCurrentSoilSpecification();
        }

        public void UpdateControls(bool enabled)
        {
            this.DisableControls();
            
            if (enabled)
            {
                this.UpdateExistingSoilControls(); 
                this.UpdateActiveSoilControls();
            }
        }

        public void LoadSoilSpecifications()
        {
            comboBoxSpecifications.Items.Clear();
            comboBoxSpecifications.Items.AddRange(_presenter.GetSoilSpecificationNames().ToArray());
        }

        public void ClearForm()
        {
            comboBoxSpecifications.Items.Clear();

            gridExistingSoils.DataSource = null;
            bindingNavigatorExistingSpecification.BindingSource = null;
            gridActiveSoils.DataSource = null;
            bindingNavigatorActiveSpecification.BindingSource = null;

            textBoxSpecificationName.Text = String.Empty;

            ClearView();
        }

        public bool CanCloseView()
        {
            if (_presenter.ActiveSpecificationHasChanges())
            {
                DialogResult askResult = AskToSaveChanges();

                if (askResult == DialogResult.Cancel)
                {
                    return false;
                }
                else if (askResult == DialogResult.Yes)
                {
                    if (!SaveChanges())
                    {
                        return false;
                    }
                }
                else
                {
                    DiscardChanges();
                }
                ClearView();
                return true;
            }
            else
            {
                return true;
            }
        }

        #endregion Constructor and Loading

        #region Form Updating

        /// <summary>
        /// Updates the controls on the Active Soil Grid.
        /// </summary>
        private void UpdateActiveSoilControls()
        {
            var activated = _presenter.SpecificationActivated;
            if (gridActiveSoils.DataSource == null)
            {
                toolStripButtonNewSpecification.Enabled = true;
                return;
            }

            //Update the grid with the proper column order/formatting
            gridActiveSoils.UpdateData();

            _presenter.CheckListForErrors();

            //Update the buttons
            buttonMoveAllSoils.Enabled = activated;
            buttonMoveSelectedSoils.Enabled = activated;
            toolStripButtonAddNewItem.Enabled = activated;
            toolStripButtonLoadFromImage.Enabled = activated;
            toolStripButtonImport.Enabled = activated;
            toolStripButtonExportActive.Enabled = activated;

            //Update the Delete Item button
            if (gridActiveSoils.ActiveRow != null ||
                (gridActiveSoils.Selected != null && gridActiveSoils.Selected.Rows.Count > 0))
            {
                toolStripButtonDeleteItem.Enabled = true;
            }
            else
            {
                toolStripButtonDeleteItem.Enabled = false;
            }

            //Update the save button
            if (_presenter.ActiveSpecificationHasChanges())
            {
                toolStripButtonSave.Enabled = true;
            }
            else
            {
                toolStripButtonSave.Enabled = false;
            }

            //Update the active Specification Name text box
            textBoxSpecificationName.Enabled = activated;
            if(!activated)
            {
                textBoxSpecificationName.Text = String.Empty;
            }

            if (_presenter.SpecificationExists(textBoxSpecificationName.Text) &&
           _presenter.ActiveSpecificationIsNew)
            {
                labelSpecificationExistsWarning.Visible = true;
            }
            else
            {
                labelSpecificationExistsWarning.Visible = false;
            }
        }

        /// <summary>
        /// Updates the controls on the Existing Soil Grid.
        /// </summary>
        private void UpdateExistingSoilControls()
        {
            bool isStandard = _presenter.SpecificationIsStandard(comboBoxSpecifications.Text);
            bool existingSelected = comboBoxSpecifications.SelectedIndex >= 0;
            bool currentSpecSelected = _presenter.GetCurrentSoilSpecification().Equals(comboBoxSpecifications.Text);

            toolStripButtonEditSpecification.Enabled = !isStandard && existingSelected;
            toolStripButtonDeleteSpecification.Enabled = !isStandard && existingSelected;
            toolStripButtonSetSpecification.Enabled = existingSelected;
            toolStripButtonExportExisting.Enabled = existingSelected;
            pictureBoxCurrentSpecification.Visible = currentSpecSelected;
            toolStripButtonSetSpecification.Enabled = !currentSpecSelected;

            //Set the Standard Warning Label
            SetStandardWarning(isStandard);
           
        }

        private void SetStandardWarning(bool enabled)
        {
            if (enabled)
            {
                labelStandardWarning.Visible = true;
            }
            else
            {
                labelStandardWarning.Visible = false;
            }
        }

        private void ShowCurrentSoilSpecification()
        {
            var currentSoilSpecification = _presenter.GetCurrentSoilSpecification();
            for (int i = 0; i < comboBoxSpecifications.Items.Count; i++)
            {
                if (comboBoxSpecifications.Items[i].ToString() == currentSoilSpecification)
                {
                    comboBoxSpecifications.SelectedIndex = i;
                    return;
                }
            }
        }

        #endregion Form Updating

        #region Active Specification Handling

        private void CreateNewSpecification()
        {
            _presenter.CreateNewSoilSpecification();
            this.FormatActiveSoilsGrid();
            this.textBoxSpecificationName.Text = Properties.Resources.NewSpecificationName;
            this.UpdateControls(true);
        }

        private void FormatActiveSoilsGrid()
        {
            BindingSource bindingSource = new BindingSource();
            bindingSource.DataSource = _presenter.ActiveSoilItems;
            this.gridActiveSoils.DataSource = null;
            this.gridActiveSoils.DataSource = bindingSource;
            this.bindingNavigatorActiveSpecification.BindingSource = bindingSource;
            this.FormatGrid(this.gridActiveSoils);
        }

        private void FormatExistingSoilsGrid()
        {
                var bindingSource = new BindingSource();
                bindingSource.DataSource = _presenter.ExistingSoilItems;
                gridExistingSoils.DataSource = null;
                gridExistingSoils.DataSource = bindingSource;
                bindingNavigatorExistingSpecification.BindingSource = bindingSource;

                FormatGrid(this.gridExistingSoils);
                gridExistingSoils.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
        }

        private void FormatGrid(UltraGrid grid)
        {
            //Set the columns
            foreach (var col in grid.DisplayLayout.Bands[0].Columns)
            {
                if (String.Compare(col.Key, "Image", true) == 0)
                {
                    col.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Image;
                    col.Header.Caption = Properties.Resources.SoilGridDibCaption;
                    col.Hidden = false;
                    foreach (var row in grid.Rows)
                    {
                        try
                        {
                            ImageHelper.BytesToBitmap(row.Cells[col].Value as byte[]);
                            row.Cells[col].Appearance.Image = row.Cells[col].Value;
                        }
                        catch
                        {
                            Logger.LogWarning(String.Format("Unable to convert image '{0}' from list '{1}'", row.Cells["Value"].Value.ToString(), comboBoxSpecifications.Text));
                        }
                    }
                }
                else if (String.Compare(col.Key, "Value", true) == 0)
                {
                    col.Header.Caption = Properties.Resources.SoilGridNameCaption;
                    col.Hidden = false;
                }
                else
                {
                    col.Hidden = true;
                    col.ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
                }
            }
            //Set the grid
            grid.DisplayLayout.Override.DefaultRowHeight = 40;
            grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            //Select the first row
            if (grid.Rows.Count > 0)
            {
                grid.Rows[0].Selected = true;
            }
        }

        #endregion Active Soil Handling

        #region Form Handling

        private DialogResult AskToSaveChanges()
        {
            return MessageBox.Show(String.Format(Properties.Resources.SaveChangesString, textBoxSpecificationName.Text),
                 Properties.Resources.SaveChangesTitle,
                System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
        }
     
        private void ClearView()
        {
            _presenter.ClearActivateSpecification();
            UpdateControls(false);
        }

        private void DiscardChanges()
        {
            _presenter.DiscardChanges();
            UpdateControls(true);
        }

        private bool SaveChanges()
        {
            string comboSpecification = comboBoxSpecifications.Text;
            bool success = false;

            if (string.IsNullOrWhiteSpace(textBoxSpecificationName.Text))
            {
                Messaging.ShowInformationMessage(Properties.Resources.SoilSpecificationNameEmpty);
                return false;
            }

            gridActiveSoils.UpdateData();

            if (!_presenter.CheckListForErrors())
            {
                //If the item has a new name and the specification exists already, ask to overwrite the specification.
                if (_presenter.ActiveSpecificationIsNew && _presenter.SpecificationExists(textBoxSpecificationName.Text))
                {
                    if (_presenter.GetCurrentSoilSpecification().Equals(textBoxSpecificationName.Text, StringComparison.OrdinalIgnoreCase))
                    {
                        Messaging.ShowInformationMessage(String.Format(Properties.Resources.CannotOverwriteProjectSoilList, textBoxSpecificationName.Text));
                        return false;
                    }
                    else if (Messaging.ShowYesNoMessage(String.Format(Properties.Resources.SoilListExistsMessage, textBoxSpecificationName.Text), false) ==
                     DialogResult.Yes)
                    {
                        _presenter.DeleteSpecification(textBoxSpecificationName.Text);
                    }
                    else
                    {
                        return false;
                    }
                }

                try
                {
                    _presenter.SaveChanges(textBoxSpecificationName.Text);  
                    success = true;
                }
                catch (QueryPermissionException permissionException)
                {
                    Logger.LogException(permissionException);
                    return false;
                }
                catch (Exception soilSaveException)
                {
                    Messaging.LogAndShowErrorMessage(soilSaveException, Properties.Resources.SoilSaveFailure);
                    success = false;
                }
                
                this.LoadSoilSpecifications();
                _presenter.SetActiveSpecification(textBoxSpecificationName.Text);
                this.FormatActiveSoilsGrid();
                this.UpdateControls(true);
                this.comboBoxSpecifications.Text = comboSpecification;

            }
            else
            {
                Messaging.ShowErrorMessage(Properties.Resources.SoilListsErrors);
                success = false;
            }
            return success;
        }

        #endregion Form Handling

        private void DisableControls()
        {
            toolStripButtonSetSpecification.Enabled = false;
            toolStripButtonDeleteSpecification.Enabled = false;
            toolStripButtonEditSpecification.Enabled = false;
            toolStripButtonExportExisting.Enabled = false;
            toolStripButtonAddNewItem.Enabled = false;
            toolStripButtonDeleteItem.Enabled = false;
            toolStripButtonSave.Enabled = false;
            toolStripButtonLoadFromImage.Enabled = false;
            toolStripButtonImport.Enabled = false;
            toolStripButtonExportActive.Enabled = false;
            textBoxSpecificationName.Enabled = false;
            buttonMoveAllSoils.Enabled = false;
            buttonMoveSelectedSoils.Enabled = false;
        }

        #region Event Handlers

        private void ComboBoxSpecifications_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                _presenter.ExistingSpecificationChanged(comboBoxSpecifications.Text);
                this.FormatExistingSoilsGrid();
                this.UpdateControls(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void GridActiveSoils_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    //If the key is delete, set the active cell to its empty value.
                    if (String.Compare(gridActiveSoils.ActiveCell.Column.Key, "Image", true) == 0)
                    {
                        gridActiveSoils.ActiveCell.Value = new Byte[0];
                    }
                    else if (String.Compare(gridActiveSoils.ActiveCell.Column.Key, "Visible", true) == 0)
                    {
                        gridActiveSoils.ActiveCell.Value = false;
                    }
                    else
                    {
                        gridActiveSoils.ActiveCell.Value = string.Empty;
                    }
                }
                //If the key is return, enter the grid to expose the arrow keys.
                else if (e.KeyCode == Keys.Return)
                {
                    gridActiveSoils.PerformAction(UltraGridAction.EnterEditMode);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void GridActiveSoils_AfterRowActivate(object sender, EventArgs e)
        {
            try
            {
                this.UpdateControls(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void GridActiveSoils_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                this.UpdateControls(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void GridActiveSoils_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            ImageFile imageFile = new ImageFile();
            try
            {
                if (e.Cell.Column.DataType == typeof(byte[]))
                {
                    imageFile = ImageFile.LoadImage();

                    if (imageFile != null && imageFile.Image != null)
                        e.Cell.SetValue(imageFile.ToByteArray(), false);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);

                MessageBox.Show(String.Format(Properties.Resources.UnsupportedFileType, imageFile.FilePath),
                               Properties.Resources.UnsupportedFileTypeTitle,
                               MessageBoxButtons.OK,
                               MessageBoxIcon.Error);
            }
        }

        private void GridActiveSoils_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            try
            {
                UpdateControls(CoreServices.Project.ProjectIsOpened);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void GridExistingSoils_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.Bands[0].Override.CellClickAction = CellClickAction.RowSelect;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxSpecificationName_TextChanged(object sender, EventArgs e)
        {

            try
            {
                if (!CoreServices.Project.ProjectIsOpened) return;

                _presenter.ActiveSpecificationNameChanged(textBoxSpecificationName.Text);
                UpdateControls(true);
                textBoxSpecificationName.Focus();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonEditSpecification_Click(object sender, EventArgs e)
        {
            if (_presenter.ActiveSpecificationHasChanges())
            {
                DialogResult askResult = AskToSaveChanges();

                if (askResult == DialogResult.Cancel)
                {
                    //Cancel!
                    return;
                }
                else if (askResult == DialogResult.Yes)
                {
                    //Save Changes
                    if (!SaveChanges())
                    {
                        return;
                    }
                }
                //else discard chnages
            }

            _presenter.SetActiveSpecification(comboBoxSpecifications.Text);
            this.FormatActiveSoilsGrid();
            this.textBoxSpecificationName.Text = comboBoxSpecifications.Text;
        }

        private void ToolStripButtonSetSpecification_Click(object sender, EventArgs e)
        {
            try
            {
                _presenter.SetCurrentSoilSpecification(comboBoxSpecifications.Text);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonAddNewItem_Click(object sender, EventArgs e)
        {
            try
            {
                this.gridActiveSoils.DisplayLayout.Bands[0].AddNew();
                this.UpdateControls(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.SoilAddFailure);
            }
        }

        private void ToolStripButtonDeleteItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (gridActiveSoils.Selected.Rows.Count > 0)
                {
                    gridActiveSoils.DeleteSelectedRows(false);
                }
                else if (gridActiveSoils.ActiveRow != null)
                {
                    gridActiveSoils.ActiveRow.Delete(false);
                }
                this.UpdateControls(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.SoilDeleteFailure);
            }
        }

        private void ToolStripButtonSaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.SaveChanges();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.SoilSaveFailure);
            }
        }

        private void ToolStripButtonLoadFromImageButton_Click(object sender, EventArgs e)
        {
            foreach (var imageFile in ImageFile.LoadBatchImage())
            {
                try
                {
                    UltraGridRow newSoilRow = gridActiveSoils.DisplayLayout.Bands[0].AddNew();
                    newSoilRow.Cells["Value"].Value = imageFile.Name;
                    newSoilRow.Cells["Image"].Value = imageFile.ToByteArray();
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);

                    MessageBox.Show(String.Format(Properties.Resources.UnsupportedFileType, imageFile.FilePath),
                                   Properties.Resources.UnsupportedFileTypeTitle,
                                   MessageBoxButtons.OK,
                                   MessageBoxIcon.Error);
                }
            } 
        }

        private void ToolStripButtonImportButton_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ultrasoundPickerDialog = new OpenFileDialog();
                ultrasoundPickerDialog.Filter = Properties.Resources.CSVFileFilter;
                if (ultrasoundPickerDialog.ShowDialog() == DialogResult.OK)
                {
                    _presenter.ImportCSV(ultrasoundPickerDialog.FileName);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.SpecificationImportFailure);
            }
        }

        private void ToolStripButtonExportButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_presenter.CheckListForErrors())
                {
                    Messaging.ShowInformationMessage(Properties.Resources.SoilListsErrorsExport);
                }
                else
                {
                    CoreServices.Export.Export(gridActiveSoils, Properties.Resources.ExportUltraGridFilter, false);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.ExportFailureMessage);
            }
        }

        private void ToolStripButtonNewSpecification_Click(object sender, EventArgs e)
        {
            try
            {
                if (_presenter.ActiveSpecificationHasChanges())
                {
                    DialogResult askResult = AskToSaveChanges();

                    if (askResult == DialogResult.Cancel)
                    {
                        //Cancel!
                        return;
                    }
                    else if (askResult == DialogResult.Yes)
                    {
                        //Save Changes
                        if (!this.SaveChanges())
                        {
                            return;
                        }
                    }
                    //else discard chnages
                }

                this.CreateNewSpecification();
                this.UpdateControls(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);

            }
        }

        private void ToolStripButtonExportExisting_ButtonClick(object sender, EventArgs e)
        {
            try
            {
                CoreServices.Export.Export(gridExistingSoils, Properties.Resources.ExportUltraGridFilter, false);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.ExportFailureMessage);
            }
        }

        private void ToolStripButtonDeleteSpecification_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show(Properties.Resources.DeleteSpecificationString, Properties.Resources.DeleteSpecificationTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    _presenter.DeleteSpecification(comboBoxSpecifications.Text);
                    this.LoadSoilSpecifications();


                    gridExistingSoils.Selected.Rows.AddRange((UltraGridRow[])gridExistingSoils.Rows.All);
                    gridExistingSoils.DeleteSelectedRows(false);

                    if (comboBoxSpecifications.Items.Count > 0)
                    {
                        comboBoxSpecifications.SelectedIndex = 0;                       
                    }
                    this.UpdateControls(true);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonMoveSelectedSoils_Click(object sender, EventArgs e)
        {
            try
            {
                if (gridExistingSoils.Selected == null || gridExistingSoils.Selected.Rows == null || gridExistingSoils.Selected.Rows.Count == 0)
                    return;

                foreach (UltraGridRow row in gridExistingSoils.Selected.Rows)
                {
                    var newSoilRow = gridActiveSoils.DisplayLayout.Bands[0].AddNew();
                    newSoilRow.Cells["Value"].Value = row.Cells["Value"].Value;
                    newSoilRow.Cells["Image"].Value = row.Cells["Image"].Value;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonMoveAllSoils_Click(object sender, EventArgs e)
        {
            try
            {
                if (gridExistingSoils.Selected == null || gridExistingSoils.Selected.Rows == null || gridExistingSoils.Selected.Rows.Count == 0)
                    return;

                foreach (UltraGridRow row in gridExistingSoils.Rows)
                {
                    var newSoilRow = gridActiveSoils.DisplayLayout.Bands[0].AddNew();
                    newSoilRow.Cells["Value"].Value = row.Cells["Value"].Value;
                    newSoilRow.Cells["Image"].Value = row.Cells["Image"].Value;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void GridExistingSoils_AfterRowActivate(object sender, EventArgs e)
        {
            try
            {
                if (this.gridActiveSoils.DataSource != null)
                {
                    this.buttonMoveAllSoils.Enabled = true;
                    this.buttonMoveSelectedSoils.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion Event Handlers

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    ((ProjectListener)_presenter).Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoilSpecificationView));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBoxCurrentSpecification = new System.Windows.Forms.PictureBox();
            this.labelStandardWarning = new System.Windows.Forms.Label();
            this.comboBoxSpecifications = new System.Windows.Forms.ComboBox();
            this.labelExistingSpecification = new System.Windows.Forms.Label();
            this.gridExistingSoils = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.bindingNavigatorExistingSpecification = new System.Windows.Forms.BindingNavigator(this.components);
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSetSpecification = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDeleteSpecification = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEditSpecification = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExportExisting = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonMoveAllSoils = new System.Windows.Forms.Button();
            this.buttonMoveSelectedSoils = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.labelSpecificationExistsWarning = new System.Windows.Forms.Label();
            this.textBoxSpecificationName = new System.Windows.Forms.TextBox();
            this.contextMenuStripSave = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelActiveSpecification = new System.Windows.Forms.Label();
            this.bindingNavigatorActiveSpecification = new System.Windows.Forms.BindingNavigator(this.components);
            this.bindingNavigatorCountItem = new System.Windows.Forms.ToolStripLabel();
            this.bindingNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.bindingNavigatorPositionItem = new System.Windows.Forms.ToolStripTextBox();
            this.bindingNavigatorSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.bindingNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonNewSpecification = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAddNewItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLoadFromImage = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExportActive = new System.Windows.Forms.ToolStripButton();
            this.gridActiveSoils = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCurrentSpecification)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridExistingSoils)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorExistingSpecification)).BeginInit();
            this.bindingNavigatorExistingSpecification.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.contextMenuStripSave.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorActiveSpecification)).BeginInit();
            this.bindingNavigatorActiveSpecification.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridActiveSoils)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.groupBox2);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.pictureBoxCurrentSpecification);
            this.groupBox1.Controls.Add(this.labelStandardWarning);
            this.groupBox1.Controls.Add(this.comboBoxSpecifications);
            this.groupBox1.Controls.Add(this.labelExistingSpecification);
            this.groupBox1.Controls.Add(this.gridExistingSoils);
            this.groupBox1.Controls.Add(this.bindingNavigatorExistingSpecification);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // pictureBoxCurrentSpecification
            // 
            resources.ApplyResources(this.pictureBoxCurrentSpecification, "pictureBoxCurrentSpecification");
            this.pictureBoxCurrentSpecification.Image = Properties.Resources.accept;
            this.pictureBoxCurrentSpecification.Name = "pictureBoxCurrentSpecification";
            this.pictureBoxCurrentSpecification.TabStop = false;
            this.toolTip.SetToolTip(this.pictureBoxCurrentSpecification, resources.GetString("pictureBoxCurrentSpecification.ToolTip"));
            // 
            // labelStandardWarning
            // 
            resources.ApplyResources(this.labelStandardWarning, "labelStandardWarning");
            this.labelStandardWarning.Name = "labelStandardWarning";
            // 
            // comboBoxSpecifications
            // 
            resources.ApplyResources(this.comboBoxSpecifications, "comboBoxSpecifications");
            this.comboBoxSpecifications.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSpecifications.FormattingEnabled = true;
            this.comboBoxSpecifications.Name = "comboBoxSpecifications";
            this.comboBoxSpecifications.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSpecifications_SelectedIndexChanged);
            // 
            // labelExistingSpecification
            // 
            resources.ApplyResources(this.labelExistingSpecification, "labelExistingSpecification");
            this.labelExistingSpecification.Name = "labelExistingSpecification";
            // 
            // gridExistingSoils
            // 
            resources.ApplyResources(this.gridExistingSoils, "gridExistingSoils");
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridExistingSoils.DisplayLayout.Appearance = appearance1;
            this.gridExistingSoils.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridExistingSoils.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.gridExistingSoils.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridExistingSoils.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.gridExistingSoils.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridExistingSoils.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.gridExistingSoils.DisplayLayout.MaxColScrollRegions = 1;
            this.gridExistingSoils.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridExistingSoils.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridExistingSoils.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.gridExistingSoils.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridExistingSoils.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.gridExistingSoils.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridExistingSoils.DisplayLayout.Override.CellAppearance = appearance8;
            this.gridExistingSoils.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridExistingSoils.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.gridExistingSoils.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            resources.ApplyResources(appearance10, "appearance10");
            this.gridExistingSoils.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.gridExistingSoils.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridExistingSoils.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.gridExistingSoils.DisplayLayout.Override.RowAppearance = appearance11;
            this.gridExistingSoils.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.gridExistingSoils.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gridExistingSoils.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridExistingSoils.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.gridExistingSoils.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridExistingSoils.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridExistingSoils.Name = "gridExistingSoils";
            this.gridExistingSoils.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.GridExistingSoils_InitializeLayout);
            this.gridExistingSoils.AfterRowActivate += new System.EventHandler(this.GridExistingSoils_AfterRowActivate);
            // 
            // bindingNavigatorExistingSpecification
            // 
            this.bindingNavigatorExistingSpecification.AddNewItem = null;
            this.bindingNavigatorExistingSpecification.CountItem = this.toolStripLabel1;
            this.bindingNavigatorExistingSpecification.DeleteItem = null;
            this.bindingNavigatorExistingSpecification.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.bindingNavigatorExistingSpecification.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2,
            this.toolStripSeparator1,
            this.toolStripTextBox1,
            this.toolStripLabel1,
            this.toolStripSeparator2,
            this.toolStripButton3,
            this.toolStripButton4,
            this.toolStripSeparator3,
            this.toolStripButtonSetSpecification,
            this.toolStripButtonDeleteSpecification,
            this.toolStripButtonEditSpecification,
            this.toolStripButtonExportExisting});
            resources.ApplyResources(this.bindingNavigatorExistingSpecification, "bindingNavigatorExistingSpecification");
            this.bindingNavigatorExistingSpecification.MoveFirstItem = this.toolStripButton1;
            this.bindingNavigatorExistingSpecification.MoveLastItem = this.toolStripButton4;
            this.bindingNavigatorExistingSpecification.MoveNextItem = this.toolStripButton3;
            this.bindingNavigatorExistingSpecification.MovePreviousItem = this.toolStripButton2;
            this.bindingNavigatorExistingSpecification.Name = "bindingNavigatorExistingSpecification";
            this.bindingNavigatorExistingSpecification.PositionItem = this.toolStripTextBox1;
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripTextBox1
            // 
            resources.ApplyResources(this.toolStripTextBox1, "toolStripTextBox1");
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton3, "toolStripButton3");
            this.toolStripButton3.Name = "toolStripButton3";
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton4, "toolStripButton4");
            this.toolStripButton4.Name = "toolStripButton4";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonSetSpecification
            // 
            this.toolStripButtonSetSpecification.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSetSpecification.Image = Properties.Resources.accept;
            resources.ApplyResources(this.toolStripButtonSetSpecification, "toolStripButtonSetSpecification");
            this.toolStripButtonSetSpecification.Name = "toolStripButtonSetSpecification";
            this.toolStripButtonSetSpecification.Click += new System.EventHandler(this.ToolStripButtonSetSpecification_Click);
            // 
            // toolStripButtonDeleteSpecification
            // 
            this.toolStripButtonDeleteSpecification.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDeleteSpecification.Image = Properties.Resources.delete;
            resources.ApplyResources(this.toolStripButtonDeleteSpecification, "toolStripButtonDeleteSpecification");
            this.toolStripButtonDeleteSpecification.Name = "toolStripButtonDeleteSpecification";
            this.toolStripButtonDeleteSpecification.Click += new System.EventHandler(this.ToolStripButtonDeleteSpecification_Click);
            // 
            // toolStripButtonEditSpecification
            // 
            this.toolStripButtonEditSpecification.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEditSpecification.Image = Properties.Resources.document_edit;
            resources.ApplyResources(this.toolStripButtonEditSpecification, "toolStripButtonEditSpecification");
            this.toolStripButtonEditSpecification.Name = "toolStripButtonEditSpecification";
            this.toolStripButtonEditSpecification.Click += new System.EventHandler(this.ToolStripButtonEditSpecification_Click);
            // 
            // toolStripButtonExportExisting
            // 
            this.toolStripButtonExportExisting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExportExisting.Image = Properties.Resources.export;
            resources.ApplyResources(this.toolStripButtonExportExisting, "toolStripButtonExportExisting");
            this.toolStripButtonExportExisting.Name = "toolStripButtonExportExisting";
            this.toolStripButtonExportExisting.Click += new System.EventHandler(this.ToolStripButtonExportExisting_ButtonClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonMoveAllSoils);
            this.panel1.Controls.Add(this.buttonMoveSelectedSoils);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // buttonMoveAllSoils
            // 
            resources.ApplyResources(this.buttonMoveAllSoils, "buttonMoveAllSoils");
            this.buttonMoveAllSoils.Image = Properties.Resources.moveAll;
            this.buttonMoveAllSoils.Name = "buttonMoveAllSoils";
            this.buttonMoveAllSoils.UseVisualStyleBackColor = true;
            this.buttonMoveAllSoils.Click += new System.EventHandler(this.ButtonMoveAllSoils_Click);
            // 
            // buttonMoveSelectedSoils
            // 
            resources.ApplyResources(this.buttonMoveSelectedSoils, "buttonMoveSelectedSoils");
            this.buttonMoveSelectedSoils.Image = Properties.Resources.moveOne;
            this.buttonMoveSelectedSoils.Name = "buttonMoveSelectedSoils";
            this.buttonMoveSelectedSoils.UseVisualStyleBackColor = true;
            this.buttonMoveSelectedSoils.Click += new System.EventHandler(this.ButtonMoveSelectedSoils_Click);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.labelSpecificationExistsWarning);
            this.groupBox2.Controls.Add(this.textBoxSpecificationName);
            this.groupBox2.Controls.Add(this.labelActiveSpecification);
            this.groupBox2.Controls.Add(this.bindingNavigatorActiveSpecification);
            this.groupBox2.Controls.Add(this.gridActiveSoils);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // labelSpecificationExistsWarning
            // 
            resources.ApplyResources(this.labelSpecificationExistsWarning, "labelSpecificationExistsWarning");
            this.labelSpecificationExistsWarning.Name = "labelSpecificationExistsWarning";
            // 
            // textBoxSpecificationName
            // 
            resources.ApplyResources(this.textBoxSpecificationName, "textBoxSpecificationName");
            this.textBoxSpecificationName.ContextMenuStrip = this.contextMenuStripSave;
            this.textBoxSpecificationName.Name = "textBoxSpecificationName";
            this.textBoxSpecificationName.TextChanged += new System.EventHandler(this.TextBoxSpecificationName_TextChanged);
            // 
            // contextMenuStripSave
            // 
            this.contextMenuStripSave.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem});
            this.contextMenuStripSave.Name = "contextMenuStripSave";
            resources.ApplyResources(this.contextMenuStripSave, "contextMenuStripSave");
            this.contextMenuStripSave.Click += new System.EventHandler(this.ToolStripButtonSaveButton_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.ToolStripButtonSaveButton_Click);
            // 
            // labelActiveSpecification
            // 
            resources.ApplyResources(this.labelActiveSpecification, "labelActiveSpecification");
            this.labelActiveSpecification.Name = "labelActiveSpecification";
            // 
            // bindingNavigatorActiveSpecification
            // 
            this.bindingNavigatorActiveSpecification.AddNewItem = null;
            this.bindingNavigatorActiveSpecification.CountItem = this.bindingNavigatorCountItem;
            this.bindingNavigatorActiveSpecification.DeleteItem = null;
            this.bindingNavigatorActiveSpecification.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.bindingNavigatorActiveSpecification.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bindingNavigatorMoveFirstItem,
            this.bindingNavigatorMovePreviousItem,
            this.bindingNavigatorSeparator,
            this.bindingNavigatorPositionItem,
            this.bindingNavigatorCountItem,
            this.bindingNavigatorSeparator1,
            this.bindingNavigatorMoveNextItem,
            this.bindingNavigatorMoveLastItem,
            this.bindingNavigatorSeparator2,
            this.toolStripButtonNewSpecification,
            this.toolStripButtonAddNewItem,
            this.toolStripButtonDeleteItem,
            this.toolStripButtonSave,
            this.toolStripButtonLoadFromImage,
            this.toolStripButtonImport,
            this.toolStripButtonExportActive});
            resources.ApplyResources(this.bindingNavigatorActiveSpecification, "bindingNavigatorActiveSpecification");
            this.bindingNavigatorActiveSpecification.MoveFirstItem = this.bindingNavigatorMoveFirstItem;
            this.bindingNavigatorActiveSpecification.MoveLastItem = this.bindingNavigatorMoveLastItem;
            this.bindingNavigatorActiveSpecification.MoveNextItem = this.bindingNavigatorMoveNextItem;
            this.bindingNavigatorActiveSpecification.MovePreviousItem = this.bindingNavigatorMovePreviousItem;
            this.bindingNavigatorActiveSpecification.Name = "bindingNavigatorActiveSpecification";
            this.bindingNavigatorActiveSpecification.PositionItem = this.bindingNavigatorPositionItem;
            // 
            // bindingNavigatorCountItem
            // 
            this.bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
            resources.ApplyResources(this.bindingNavigatorCountItem, "bindingNavigatorCountItem");
            // 
            // bindingNavigatorMoveFirstItem
            // 
            this.bindingNavigatorMoveFirstItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.bindingNavigatorMoveFirstItem, "bindingNavigatorMoveFirstItem");
            this.bindingNavigatorMoveFirstItem.Name = "bindingNavigatorMoveFirstItem";
            // 
            // bindingNavigatorMovePreviousItem
            // 
            this.bindingNavigatorMovePreviousItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.bindingNavigatorMovePreviousItem, "bindingNavigatorMovePreviousItem");
            this.bindingNavigatorMovePreviousItem.Name = "bindingNavigatorMovePreviousItem";
            // 
            // bindingNavigatorSeparator
            // 
            this.bindingNavigatorSeparator.Name = "bindingNavigatorSeparator";
            resources.ApplyResources(this.bindingNavigatorSeparator, "bindingNavigatorSeparator");
            // 
            // bindingNavigatorPositionItem
            // 
            resources.ApplyResources(this.bindingNavigatorPositionItem, "bindingNavigatorPositionItem");
            this.bindingNavigatorPositionItem.Name = "bindingNavigatorPositionItem";
            // 
            // bindingNavigatorSeparator1
            // 
            this.bindingNavigatorSeparator1.Name = "bindingNavigatorSeparator1";
            resources.ApplyResources(this.bindingNavigatorSeparator1, "bindingNavigatorSeparator1");
            // 
            // bindingNavigatorMoveNextItem
            // 
            this.bindingNavigatorMoveNextItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.bindingNavigatorMoveNextItem, "bindingNavigatorMoveNextItem");
            this.bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
            // 
            // bindingNavigatorMoveLastItem
            // 
            this.bindingNavigatorMoveLastItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.bindingNavigatorMoveLastItem, "bindingNavigatorMoveLastItem");
            this.bindingNavigatorMoveLastItem.Name = "bindingNavigatorMoveLastItem";
            // 
            // bindingNavigatorSeparator2
            // 
            this.bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
            resources.ApplyResources(this.bindingNavigatorSeparator2, "bindingNavigatorSeparator2");
            // 
            // toolStripButtonNewSpecification
            // 
            this.toolStripButtonNewSpecification.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNewSpecification.Image = Properties.Resources.document_new;
            resources.ApplyResources(this.toolStripButtonNewSpecification, "toolStripButtonNewSpecification");
            this.toolStripButtonNewSpecification.Name = "toolStripButtonNewSpecification";
            this.toolStripButtonNewSpecification.Click += new System.EventHandler(this.ToolStripButtonNewSpecification_Click);
            // 
            // toolStripButtonAddNewItem
            // 
            this.toolStripButtonAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddNewItem.Image = Properties.Resources.@add;
            this.toolStripButtonAddNewItem.Name = "toolStripButtonAddNewItem";
            resources.ApplyResources(this.toolStripButtonAddNewItem, "toolStripButtonAddNewItem");
            this.toolStripButtonAddNewItem.Click += new System.EventHandler(this.ToolStripButtonAddNewItem_Click);
            // 
            // toolStripButtonDeleteItem
            // 
            this.toolStripButtonDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDeleteItem.Image = Properties.Resources.delete;
            this.toolStripButtonDeleteItem.Name = "toolStripButtonDeleteItem";
            resources.ApplyResources(this.toolStripButtonDeleteItem, "toolStripButtonDeleteItem");
            this.toolStripButtonDeleteItem.Click += new System.EventHandler(this.ToolStripButtonDeleteItem_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = Properties.Resources.save;
            resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Click += new System.EventHandler(this.ToolStripButtonSaveButton_Click);
            // 
            // toolStripButtonLoadFromImage
            // 
            this.toolStripButtonLoadFromImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLoadFromImage.Image = Properties.Resources.image;
            resources.ApplyResources(this.toolStripButtonLoadFromImage, "toolStripButtonLoadFromImage");
            this.toolStripButtonLoadFromImage.Name = "toolStripButtonLoadFromImage";
            this.toolStripButtonLoadFromImage.Click += new System.EventHandler(this.ToolStripButtonLoadFromImageButton_Click);
            // 
            // toolStripButtonImport
            // 
            this.toolStripButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonImport.Image = Properties.Resources.import;
            resources.ApplyResources(this.toolStripButtonImport, "toolStripButtonImport");
            this.toolStripButtonImport.Name = "toolStripButtonImport";
            this.toolStripButtonImport.Click += new System.EventHandler(this.ToolStripButtonImportButton_Click);
            // 
            // toolStripButtonExportActive
            // 
            this.toolStripButtonExportActive.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExportActive.Image = Properties.Resources.export;
            resources.ApplyResources(this.toolStripButtonExportActive, "toolStripButtonExportActive");
            this.toolStripButtonExportActive.Name = "toolStripButtonExportActive";
            this.toolStripButtonExportActive.Click += new System.EventHandler(this.ToolStripButtonExportButton_Click);
            // 
            // gridActiveSoils
            // 
            resources.ApplyResources(this.gridActiveSoils, "gridActiveSoils");
            this.gridActiveSoils.ContextMenuStrip = this.contextMenuStripSave;
            appearance13.BackColor = System.Drawing.SystemColors.Window;
            appearance13.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.gridActiveSoils.DisplayLayout.Appearance = appearance13;
            this.gridActiveSoils.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridActiveSoils.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance14.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance14.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance14.BorderColor = System.Drawing.SystemColors.Window;
            this.gridActiveSoils.DisplayLayout.GroupByBox.Appearance = appearance14;
            appearance15.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridActiveSoils.DisplayLayout.GroupByBox.BandLabelAppearance = appearance15;
            this.gridActiveSoils.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance16.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance16.BackColor2 = System.Drawing.SystemColors.Control;
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance16.ForeColor = System.Drawing.SystemColors.GrayText;
            this.gridActiveSoils.DisplayLayout.GroupByBox.PromptAppearance = appearance16;
            this.gridActiveSoils.DisplayLayout.MaxColScrollRegions = 1;
            this.gridActiveSoils.DisplayLayout.MaxRowScrollRegions = 1;
            appearance17.BackColor = System.Drawing.SystemColors.Window;
            appearance17.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gridActiveSoils.DisplayLayout.Override.ActiveCellAppearance = appearance17;
            appearance18.BackColor = System.Drawing.SystemColors.Highlight;
            appearance18.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.gridActiveSoils.DisplayLayout.Override.ActiveRowAppearance = appearance18;
            this.gridActiveSoils.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridActiveSoils.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance19.BackColor = System.Drawing.SystemColors.Window;
            this.gridActiveSoils.DisplayLayout.Override.CardAreaAppearance = appearance19;
            appearance20.BorderColor = System.Drawing.Color.Silver;
            appearance20.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridActiveSoils.DisplayLayout.Override.CellAppearance = appearance20;
            this.gridActiveSoils.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridActiveSoils.DisplayLayout.Override.CellPadding = 0;
            appearance21.BackColor = System.Drawing.SystemColors.Control;
            appearance21.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance21.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance21.BorderColor = System.Drawing.SystemColors.Window;
            this.gridActiveSoils.DisplayLayout.Override.GroupByRowAppearance = appearance21;
            resources.ApplyResources(appearance22, "appearance22");
            this.gridActiveSoils.DisplayLayout.Override.HeaderAppearance = appearance22;
            this.gridActiveSoils.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridActiveSoils.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance23.BackColor = System.Drawing.SystemColors.Window;
            appearance23.BorderColor = System.Drawing.Color.Silver;
            this.gridActiveSoils.DisplayLayout.Override.RowAppearance = appearance23;
            this.gridActiveSoils.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.gridActiveSoils.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gridActiveSoils.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
            this.gridActiveSoils.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            appearance24.BackColor = System.Drawing.SystemColors.ControlLight;
            this.gridActiveSoils.DisplayLayout.Override.TemplateAddRowAppearance = appearance24;
            this.gridActiveSoils.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridActiveSoils.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridActiveSoils.Name = "gridActiveSoils";
            this.gridActiveSoils.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.GridActiveSoils_AfterCellUpdate);
            this.gridActiveSoils.AfterRowActivate += new System.EventHandler(this.GridActiveSoils_AfterRowActivate);
            this.gridActiveSoils.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.GridActiveSoils_AfterSelectChange);
            this.gridActiveSoils.DoubleClickCell += new Infragistics.Win.UltraWinGrid.DoubleClickCellEventHandler(this.GridActiveSoils_DoubleClickCell);
            this.gridActiveSoils.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GridActiveSoils_KeyUp);
            // 
            // SoilSpecificationView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "SoilSpecificationView";
            this.Load += new System.EventHandler(this.SoilSpecificationView_Load);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCurrentSpecification)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridExistingSoils)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorExistingSpecification)).EndInit();
            this.bindingNavigatorExistingSpecification.ResumeLayout(false);
            this.bindingNavigatorExistingSpecification.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.contextMenuStripSave.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigatorActiveSpecification)).EndInit();
            this.bindingNavigatorActiveSpecification.ResumeLayout(false);
            this.bindingNavigatorActiveSpecification.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridActiveSoils)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelStandardWarning;
        private System.Windows.Forms.ComboBox comboBoxSpecifications;
        private System.Windows.Forms.Label labelExistingSpecification;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridExistingSoils;
        private System.Windows.Forms.BindingNavigator bindingNavigatorExistingSpecification;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonSetSpecification;
        private System.Windows.Forms.ToolStripButton toolStripButtonDeleteSpecification;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditSpecification;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox textBoxSpecificationName;
        private System.Windows.Forms.Label labelActiveSpecification;
        private System.Windows.Forms.BindingNavigator bindingNavigatorActiveSpecification;
        private System.Windows.Forms.ToolStripLabel bindingNavigatorCountItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMoveFirstItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMovePreviousItem;
        private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator;
        private System.Windows.Forms.ToolStripTextBox bindingNavigatorPositionItem;
        private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator1;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMoveNextItem;
        private System.Windows.Forms.ToolStripButton bindingNavigatorMoveLastItem;
        private System.Windows.Forms.ToolStripSeparator bindingNavigatorSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddNewItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonDeleteItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.ToolStripButton toolStripButtonLoadFromImage;
        private System.Windows.Forms.ToolStripButton toolStripButtonImport;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridActiveSoils;
        private System.Windows.Forms.Button buttonMoveAllSoils;
        private System.Windows.Forms.Button buttonMoveSelectedSoils;
        private System.Windows.Forms.ToolStripButton toolStripButtonNewSpecification;
        private System.Windows.Forms.Label labelSpecificationExistsWarning;
        private System.Windows.Forms.ToolStripButton toolStripButtonExportActive;
        private System.Windows.Forms.ToolStripButton toolStripButtonExportExisting;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSave;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.PictureBox pictureBoxCurrentSpecification;
        private System.Windows.Forms.ToolTip toolTip;

        #endregion
    }
}
