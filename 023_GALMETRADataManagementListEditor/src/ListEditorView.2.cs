using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Data.Design;
using GALMETRA.DataManagement.Interface;
using GALMETRA.DataManagement.ListEditorModule.Views;

namespace GALMETRA.DataManagement.ListEditorModule
{
    /// <summary>
    /// Contains the list of options for a Field with ListType=List, in a data table
    /// (along with a display value for each option)
    /// </summary>
    public partial class ListEditorView : UserControl, IListEditorView, ICanCloseView
    {
        #region PRIVATE FIELDS

        /// <summary>
        /// Set just before the tree is moved back to the previous field. If that move raises
        /// FieldSelected again, the next handler call only clears this flag, so the user is not
        /// asked to save a second time.
        /// </summary>
        private bool m_cancelFieldSelect = false;
        /// <summary>
        /// While true, AfterCellUpdate and AfterRowActivate skip UpdateControls. Code that fills
        /// several cells of a new row sets it so the controls refresh once at the end instead of
        /// after every cell.
        /// </summary>
        private bool m_insertMode = false;
        private ListEditorViewPresenter m_presenter;

        #endregion

        #region Control Property

        // Sets the Enabled property for all controls at one
        public bool ControlsEnabled
        {
            set
            {
                // Only top-level controls are switched. Toolbar items inside bindingNavigator
                // follow its Enabled state.
                foreach (Control control in Controls)
                {
                    control.Enabled = value;
                }

                // When enabling, the per-button rules are applied again so buttons that need a
                // field or a change stay disabled.
                if (value)
                {
                    UpdateControls();
                }
            }
        }

        /************************************************************************/
        // Property to indicate the list currently open in the editor (if any)
        public string ActiveListName
        {
            get
            {
                // Null when there is no presenter or no list is open.
                return m_presenter?.SelectedList?.Name;
            }
        }

        #endregion

        #region Private Members

        private bool IsFieldSelected
        {
            get
            {
                return m_presenter.SelectedField != null;
            }
        }

        #endregion

        #region Constructor

        // Creates the view for the given services
        public ListEditorView(IListService listService, ITemplateService templateService)
        {
            InitializeComponent();

            //initialize the presenter and pass it over
            m_presenter = new ListEditorViewPresenter();
            m_presenter.View = this;
            m_presenter.ListService = listService;
            m_presenter.TemplateService = templateService;

            // Registered after the presenter is wired, so tree events that arrive from then on
            // find a presenter.
            RegisterTemplateTreeView();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Ensures the presenter has loaded the list and field when this control gets OnLoad event
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The presenter is readied before base.OnLoad. base.OnLoad raises Load, whose handler
            // reloads the lists and reads presenter state.
            m_presenter.OnViewReady();

            base.OnLoad(e);
            UpdateControls();
        }

        /// <summary>
        /// Resets the grid
        /// </summary>
        public void ClearForm()
        {
            // Dropping the data source leaves the grid empty and unbound.
            gridListItems.DataSource = null;
            labelFieldName.Text = Properties.Resources.LabelNone;
            labelListName.Text = Properties.Resources.LabelNone;
        }

        /// <summary>
        /// Closing the form.
        /// Prompt user to save the changes they made.
        /// </summary>
        public bool CanCloseView()
        {
            // False keeps the view open, either because the user cancelled or because the save
            // failed.
            return this.AskToSaveChanges();
        }

        /// <summary>
        /// Populates the forms control with the passed in Field Values
        /// </summary>
        public void SetValuesForSelectedField(Field field)
        {
            // The tree group box and the style panel are hidden, and only the list toolbar is
            // shown.
            ultraExpandableGroupBoxList.Expanded = false;
            ultraExpandableGroupBoxList.Visible = false;
            panel1.Visible = false;
            this.labelListName.Visible = false;
            this.comboBoxLists.Visible = true;
            this.buttonNewList.Visible = true;
            this.buttonRenameList.Visible = true;
            this.buttonDeleteList.Visible = true;

            // The field is matched by name against the template the tree currently shows. Nothing
            // is selected if its table or the field is missing there.
            Table table = templateTreeView.Template.GetTableByName(field.Table.Name);

            if (table == null)
            {
                return;
            }

            if (table.GetFieldByName(field.Name) != null)
            {
                templateTreeView.SelectField(field);
            }
        }

        /// <summary>
        /// registers template tree view with the shell
        /// </summary>
        public void RegisterTemplateTreeView()
        {
            CoreServices.Shell.RegisterTemplateTreeView(templateTreeView);
        }

        #endregion

        #region VIEW Event Handlers

        /// <summary>
        /// View ready.  Load the presenter
        /// </summary>
        private void ListEditorView_Load(object sender, EventArgs e)
        {
            ControlsEnabled = CoreServices.Project.ProjectIsOpened;
            ReloadLists();
        }

        /// <summary>
        /// Loads the Lists combo box control on view open
        /// </summary>
        private void ReloadLists()
        {
            comboBoxLists.Items.Clear();

            List<ProjectList> lists = BaseServices.Lists.GetProjectLists();

            // The placeholder always sits at index 0 with Id -1. SelectList and ReloadLists use
            // index 0 to mean "no list".
            comboBoxLists.Items.Add(new ProjectList
            {
                Name = "<None>",
                Id = -1
            });

            foreach (ProjectList list in lists)
            {
                comboBoxLists.Items.Add(list);

                // Setting SelectedItem raises SelectedIndexChanged, which passes the list to the
                // presenter.
                if (IsFieldSelected)
                {
                    if (m_presenter.SelectedField.ListId == list.Id)
                    {
                        comboBoxLists.SelectedItem = list;
                    }
                }
            }

            comboBoxLists.ComboBox.DisplayMember = "Name";
            // Falls back to the placeholder when the field has no list or its list id matches none
            // of the loaded lists.
            if (comboBoxLists.SelectedIndex < 0)
            {
                comboBoxLists.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Enables and disables various elements of the view based on the state of the field/list
        /// </summary>
        private void UpdateControls()
        {
            // Commits any pending cell edit first, so ListHasChanges below sees it.
            gridListItems.UpdateData();

            // Update the list label to include the list style used
            if (m_presenter.SelectedField == null)
            {
                labelListStyle.Text = string.Format(Properties.Resources.LabelListStyle, Properties.Resources.LabelNoFieldSelected);
                bindingNavigator.Enabled = false;
            }
            else if (m_presenter.SelectedField.ListStyle == ListStyle.Optional)
            {
                labelListStyle.Text = string.Format(Properties.Resources.LabelListStyle, Properties.Resources.LabelOptional);
                bindingNavigator.Enabled = true;
            }
            else if (m_presenter.SelectedField.ListStyle == ListStyle.Required)
            {
                labelListStyle.Text = string.Format(Properties.Resources.LabelListStyle, Properties.Resources.LabelRequired);
                bindingNavigator.Enabled = true;
            }
            else
            {
                // Any other list style means the field has no list, so the whole navigator is
                // disabled. The item states set below only matter while it is enabled.
                labelListStyle.Text = string.Format(Properties.Resources.LabelListStyle, Properties.Resources.LabelNoList);
                bindingNavigator.Enabled = false;
            }

            // The context menu offers the same add, delete and save actions, so it follows the
            // navigator.
            contextMenuStrip1.Enabled = bindingNavigator.Enabled;

            // Set the enabled state of various browsing controls for the list
            bindingNavigatorAddNewItem.Enabled = IsFieldSelected;
            // The add, image, import, export and distinct-value actions all need a selected field.
            bindingNavigatorLoadFromImageButton.Enabled = IsFieldSelected;
            bindingNavigatorImportButton.Enabled = IsFieldSelected;
            bindingNavigatorExportButton.Enabled = IsFieldSelected;
            toolStripButtonUpdateList.Enabled = IsFieldSelected;

            // Delete works on the selected rows, or on the active row when none are selected,
            // matching BindingNavigatorDeleteItem_Click.
            if (gridListItems.Selected.Rows.Count > 0 || gridListItems.ActiveRow != null)
            {
                bindingNavigatorDeleteItem.Enabled = true;
            }
            else
            {
                bindingNavigatorDeleteItem.Enabled = false;
            }

            if (m_presenter.ListHasChanges())
            {
                bindingNavigatorSaveButton.Enabled = true;
            }
            else
            {
                bindingNavigatorSaveButton.Enabled = false;
            }
        }

        /// <summary>
        /// Sets the List Data to be displayed into the details grid
        /// </summary>
        public void SetListData(DataTable listItems)
        {
            BindingSource bindingSource = new BindingSource();
            bindingSource.DataSource = listItems;

            // Clearing first makes the grid rebind even when the same DataTable is passed again.
            // The grid and the navigator share one BindingSource, so a sort set through the
            // navigator orders the grid's rows.
            gridListItems.DataSource = null;
            gridListItems.DataSource = bindingSource;
            bindingNavigator.BindingSource = bindingSource;
            // Must run after binding, because it walks the columns of band 0 that binding creates.
            this.FormatGrid();
        }

        /// <summary>
        /// Formats the grid for the List Details data grid control
        /// </summary>
        private void FormatGrid()
        {
            // Column keys are matched case-insensitively. List_Id is hidden and defaults to the
            // selected field's list, so this requires a selected field. Visible defaults to true.
            // Any column not named here is hidden and kept out of the column chooser.
            using (ColumnEnumerator enumerator = gridListItems.DisplayLayout.Bands[0].Columns.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    UltraGridColumn column = enumerator.Current;

                    if (string.Compare(column.Key, "Image", true) == 0)
                    {
                        // Display as a picture.
                        column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Image;
                        column.Header.Caption = Properties.Resources.ListGridDibCaption;
                        column.Hidden = false;
                    }
                    else if (string.Compare(column.Key, "Value", true) == 0)
                    {
                        column.Header.Caption = Properties.Resources.ListGridValCaption;
                        column.Hidden = false;
                    }
                    else if (string.Compare(column.Key, "Visible", true) == 0)
                    {
                        column.Header.Caption = Properties.Resources.ListGridFlagCaption;
                        column.DefaultCellValue = true;
                        column.Hidden = false;
                    }
                    else if (string.Compare(column.Key, "Description", true) == 0)
                    {
                        column.Header.Caption = Properties.Resources.ListGridDescriptionCaption;
                        column.Hidden = false;
                    }
                    else if (string.Compare(column.Key, "List_Id", true) == 0)
                    {
                        // Hide this field
                        column.DefaultCellValue = m_presenter.SelectedField.ListId;
                        column.Hidden = true;
                        column.ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
                    }
                    else
                    {
                        // Hide all other columns
                        column.Hidden = true;
                        column.ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Prompt the user to save changes to a field with changed list items (if there are any changes)
        /// </summary>
        private bool AskToSaveChanges()
        {
            // Nothing to save without an open project or a selected field, so closing or switching
            // proceeds.
            if (!CoreServices.Project.ProjectIsOpened)
            {
                return true;
            }

            if (m_presenter.SelectedField == null)
            {
                return true;
            }

            bool saveSucceeded = true;

            if (m_presenter.ListHasChanges())
            {
                DialogResult dialogResult = MessageBox.Show(Properties.Resources.SaveChangesString,
                    Properties.Resources.SaveChangesTitleString,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                // Yes returns the save result. No discards the edits and returns true. Cancel,
                // which is also the result when the box is closed, returns false.
                if (dialogResult == DialogResult.Yes)
                {
                    saveSucceeded = this.SaveChanges();
                }
                else if (dialogResult == DialogResult.No)
                {
                    m_presenter.CancelChanges();
                }
                else if (dialogResult == DialogResult.Cancel)
                {
                    saveSucceeded = false;
                }
            }

            UpdateControls();
            return saveSucceeded;
        }

        /// <summary>
        /// Saves changes to the list through the presenter
        /// </summary>
        private bool SaveChanges()
        {
            // Returns false when the list has errors or the save throws, and true otherwise.
            // Pending grid edits are committed before the error check so the check covers them.
            if (m_presenter.SelectedField == null)
            {
                return true;
            }

            // Validate the In-synch
            gridListItems.UpdateData();

            // Check First for Errors
            if (m_presenter.CheckListForErrors())
            {
                Messaging.ShowErrorMessage(Properties.Resources.ListErrorsMessage);
                return false;
            }

            try
            {
                m_presenter.SaveChanges();

                // Update the control state
                UpdateControls();

                // Check Ok
                return true;
            }
            catch (QueryPermissionException queryException)
            {
                // A permission failure is only logged here; no message is shown in this method.
                Logger.LogException(queryException);
                return false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.ListSaveFailure);
                return false;
            }
        }

        /// <summary>
        /// Prompts the user for a new value and adds that to the list.
        /// Creates the list if required.
        /// </summary>
        private void AddNewValue()
        {
            AddValue(null);
        }

        /// <summary>
        /// Values are added one at a time, so each goes through the duplicate check. Of "Red" and
        /// "RED" in one batch, only the first is added.
        /// </summary>
        private void AddValueRange(List<string> values)
        {
            foreach (string value in values)
            {
                AddValue(value);
            }
        }

        /// <summary>
        /// A null value adds a blank row for the user to fill. A field without a list gets one
        /// created first.
        /// </summary>
        private void AddValue(string value)
        {
            // If there aren't any lists yet, ask to create one
            if (!m_presenter.SelectedField.ListId.HasValue)
            {
                // A list can only be created for Char, numeric and date/time fields. Numeric and
                // date/time fields need the user's confirmation.
                if (m_presenter.SelectedField.DataType != DataType.Char
                    && !m_presenter.SelectedField.DataType.IsNumeric()
                    && !m_presenter.SelectedField.DataType.IsDateAndOrTime())
                {
                    Messaging.ShowInformationMessage(string.Format(Properties.Resources.CannotCreateListForType, m_presenter.SelectedField.DataType.ToString()));
                    return;
                }

                if (m_presenter.SelectedField.DataType.IsNumeric() || m_presenter.SelectedField.DataType.IsDateAndOrTime())
                {
                    DialogResult result = Messaging.ShowYesNoMessage(string.Format(Properties.Resources.CreateListForNumericField, m_presenter.SelectedField.DataType.ToString()), false);
                    if (result == DialogResult.No)
                    {
                        return;
                    }
                }

                // Add the list (creates a new row in the PROJECT_LISTS table)
                m_presenter.AddListToField(m_presenter.SelectedField);
            }

            // Only add the value if it isn't in the list already
            if (m_presenter.SelectedField.ListId.HasValue && !this.ValueAlreadyExists(value))
            {
                // The list id is checked again because creating the list may not have set it. New
                // rows get Id 0 and start visible.
                this.m_insertMode = true;
                UltraGridRow row = gridListItems.DisplayLayout.Bands[0].AddNew();
                row.Cells["List_Id"].Value = m_presenter.SelectedField.ListId;
                row.Cells["Id"].Value = 0;
                row.Cells["Visible"].Value = true;

                // Null and empty values leave the Value cell unset.
                if (!string.IsNullOrEmpty(value))
                {
                    row.Cells["Value"].Value = value;
                }

                this.m_insertMode = false;
                UpdateControls();
            }
        }

        /// <summary>
        /// Case-insensitive in the current culture, so "Red" matches "red". DBNull cells are
        /// skipped. A null value never matches, so a blank row can always be added.
        /// </summary>
        private bool ValueAlreadyExists(string value)
        {
            foreach (UltraGridRow row in gridListItems.Rows)
            {
                if ((row.Cells["Value"].Value != DBNull.Value)
                    && (row.Cells["Value"].Value).ToString().Equals(value, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the selected list based on the selected field
        /// </summary>
        private void SelectList()
        {
            // Nothing to select if the comboBox is empty
            if (comboBoxLists.Items.Count == 0)
            {
                // No items means ReloadLists has not run yet.
                return;
            }

            // Check if the selected field is null
            if (m_presenter.SelectedField == null || !m_presenter.SelectedField.ListId.HasValue)
            {
                // Index 0 is the "<None>" placeholder.
                comboBoxLists.SelectedIndex = 0;
            }
            else
            {
                // If it isn't, select the corresponding list
                int listId = m_presenter.SelectedField.ListId.Value;
                // If no item has the field's list id, the current selection is left unchanged.
                foreach (ProjectList projectList in comboBoxLists.Items)
                {
                    if (projectList.Id == listId)
                    {
                        comboBoxLists.SelectedItem = projectList;
                        break;
                    }
                }
            }

            // The label mirrors whatever the combo box now shows.
            labelListName.Text = comboBoxLists.Text;
        }

        /// <summary>
        /// Gets a new unique list name
        /// </summary>
        private bool GetNewListName(out string name)
        {
            // Returns false, with name set to null, when the dialog is cancelled.
            name = null;

            // Prompt the user for a new list name, restricting values that are already in use
            using (InputBox inputBox = new InputBox())
            {
                // Prefilled with the current list's name.
                inputBox.Value = m_presenter.SelectedList.Name;
                List<string> restrictedValues = new List<string>();

                // Every other list's name is blocked, including the "<None>" placeholder. The
                // current list's own name stays allowed, so keeping it unchanged is accepted.
                foreach (ProjectList projectList in comboBoxLists.Items)
                {
                    if (projectList.Id != m_presenter.SelectedList.Id)
                    {
                        restrictedValues.Add(projectList.Name);
                    }
                }

                inputBox.RestrictedValues = restrictedValues;

                if (inputBox.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                name = inputBox.Value;
                return true;
            }
        }

        /// <summary>
        /// Creates a new list
        /// </summary>
        private void CreateNewList()
        {
            // New lists are created as Strict and assigned straight to the selected field. The
            // lists are reloaded even when the name dialog is cancelled.
            if (this.GetNewListName(out string newName))
            {
                // Create a new list
                int newListId = m_presenter.ListService.AddList(newName, ListType.Strict);

                // Set it as the list for the selected field
                m_presenter.SelectedField.ListId = newListId;
            }

            // And reload the lists
            this.ReloadLists();
        }

        #endregion

        #region Control Started Events and Handlers

        /// <summary>
        /// Switches between fields
        /// </summary>
        private void TemplateTreeView_FieldSelected(object sender, FieldSelectedEventArgs e)
        {
            try
            {
                // This call was raised by the revert below, so only the flag is cleared.
                if (m_cancelFieldSelect)
                {
                    m_cancelFieldSelect = false;
                    return;
                }

                // Prompt user to save changes (if there are any)
                if (!this.AskToSaveChanges())
                {
                    // The flag is set before SelectField because moving the tree back may call
                    // this handler again.
                    m_cancelFieldSelect = true;
                    templateTreeView.SelectField(m_presenter.SelectedField);    // revert back to currently selected field
                }
                else
                {
                    // Select the field
                    m_presenter.SetField(e.Field);
                    // SetField must come first, because SelectList reads the selected field's list
                    // id.
                    this.SelectList();
                    labelFieldName.Text = e.Field.Alias;
                }

                // Update controls
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void BindingNavigatorSaveButton_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                this.SaveChanges();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.ListSaveFailure);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void BindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_presenter.SelectedField == null)
                {
                    return; // happens when right button is clicked without having a field selected
                }

                // A null value adds a blank row.
                this.AddNewValue();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.ListAddItemFailure);
            }
        }

        private void BindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_presenter.SelectedField == null)
                {
                    return; // happens when right button is clicked without having a field selected
                }

                // Selected rows take precedence over the active row. false deletes without the
                // grid's confirmation prompt.
                if (gridListItems.Selected.Rows.Count > 0)
                {
                    gridListItems.DeleteSelectedRows(false);
                }
                else if (gridListItems.ActiveRow != null)
                {
                    gridListItems.ActiveRow.Delete(false);
                }

                // Update controls
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.ListDeleteItemFailure);
            }
        }

        private void GridListItems_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            try
            {
                // Refresh 
                this.UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void GridListItems_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                // Cell writes made while adding a row are skipped here. The add code refreshes the
                // controls once when it is done.
                if (!this.m_insertMode)
                {
                    // Update the state of the controls
                    this.UpdateControls();
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void GridListItems_DoubleClick(object sender, EventArgs e)
        {
            // Starts non-null so the catch block can read FilePath. If the user cancels,
            // PromptForImage may replace it with null.
            ImageFile imageFile = new ImageFile();

            try
            {
                // Only cells of a byte[] column open the image prompt.
                if (gridListItems.ActiveCell == null)
                {
                    return;
                }

                // Image.
                if (gridListItems.ActiveCell.Column.DataType == typeof(byte[]))
                {
                    imageFile = ImageLoader.PromptForImage();
                    if (imageFile != null)
                    {
                        if (imageFile.Image != null)
                        {
                            ImageConverter converter = new ImageConverter();
                            // The image is stored as bytes in the cell. false means the value is
                            // not treated as a user edit.
                            byte[] imageData = (byte[])converter.ConvertTo(imageFile.Image, typeof(byte[]));
                            gridListItems.ActiveCell.SetValue(imageData, false);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);

                // The path stays empty when the failure happened before a file was chosen.
                string imagePath = string.Empty;
                if (imageFile != null)
                {
                    if (!string.IsNullOrWhiteSpace(imageFile.FilePath))
                    {
                        imagePath = imageFile.FilePath;
                    }
                }

                MessageBox.Show(string.Format(Properties.Resources.UnsupportedFileType, imagePath),
                    Properties.Resources.UnsupportedFileTypeTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Update binding for the new record
        /// </summary>
        private void GridListItems_AfterRowActivate(object sender, EventArgs e)
        {
            try
            {
                if (!this.m_insertMode)
                {
                    // Update the state of the controls
                    this.UpdateControls();
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void BindingNavigatorLoadFromImageButton_Click(object sender, EventArgs e)
        {
            if (m_presenter.SelectedField == null)
            {
                return;
            }

            // Nothing happens, and no list is created, when the user picks no files.
            List<ImageFile> imageFiles = ImageLoader.PromptForImages();

            if (imageFiles == null || imageFiles.Count <= 0)
            {
                return;
            }

            // Here a missing list is created without the data type check or confirmation that
            // AddValue does.
            if (!m_presenter.SelectedField.ListId.HasValue)
            {
                // Add the list (creates a new row in the PROJECT_LISTS table)
                m_presenter.AddListToField(m_presenter.SelectedField);
            }

            // Suppresses the per-cell refresh while the rows are filled. It is reset in the
            // finally block.
            this.m_insertMode = true;

            StringBuilder errorForImages = new StringBuilder();

            try
            {
                // Load each file into the grid.
                foreach (ImageFile imageFile in imageFiles)
                {
                    // Each file is converted on its own, so one unreadable image is recorded and
                    // the rest are still added.
                    try
                    {
                        ImageConverter converter = new ImageConverter();
                        byte[] imageData = (byte[])converter.ConvertTo(imageFile.Image, typeof(byte[]));

                        UltraGridRow row = gridListItems.DisplayLayout.Bands[0].AddNew();
                        // The file name becomes the item's value.
                        row.Cells["Value"].Value = imageFile.Name;
                        row.Cells["Image"].Value = imageData;
                    }
                    catch (Exception exception)
                    {
                        Logger.LogException(exception);
                        errorForImages.AppendLine(string.Format(Properties.Resources.UnsupportedFileType, imageFile.FilePath));
                    }
                }
            }
            finally
            {
                // Display info message if need.
                if (!string.IsNullOrWhiteSpace(errorForImages.ToString()))
                {
                    // All failures are shown in one message with the title line first.
                    errorForImages.Insert(0, Properties.Resources.UnsupportedFileTypeTitle);
                    Messaging.ShowErrorMessage(errorForImages.ToString());
                }

                this.m_insertMode = false;
                this.UpdateControls();
            }
        }

        private void BindingNavigatorImportButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = Properties.Resources.ImportListFileFilter;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Return false if user decide to stop import because data not match with column
                    if (m_presenter.AddItemsFromCSV(openFileDialog.FileName, false))
                    {
                        // Only after a completed import does the view scroll the last row into
                        // view.
                        gridListItems.ActiveRowScrollRegion.ScrollRowIntoView(gridListItems.Rows[gridListItems.Rows.Count - 1]);
                    }
                }
                catch (Exception ex)
                {
                    Messaging.LogAndShowErrorMessage(ex, Properties.Resources.ListImportFailure);
                }
                finally
                {
                    UpdateControls();
                }
            }
        }

        private void BindingNavigatorExportButton_Click(object sender, EventArgs e)
        {
            try
            {
                CoreServices.Export.Export(gridListItems, Properties.Resources.ListExportFilter, false);
            }
            catch (Exception exception)
            {
                Messaging.ShowErrorMessage(exception);
            }
        }

        private void GridListItems_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Delete Key
                if (e.KeyCode == Keys.Delete)
                {
                    if (gridListItems.ActiveCell != null)
                    {
                        // Image.
                        if (string.Compare(gridListItems.ActiveCell.Column.Key, "Image", true) == 0)
                        {
                            // Delete clears a cell instead of removing the row. Images become an
                            // empty byte array, the Visible flag becomes false, and other cells
                            // become empty strings rather than null.
                            gridListItems.ActiveCell.Value = new byte[0];
                        }
                        // Boolean
                        else if (string.Compare(gridListItems.ActiveCell.Column.Key, "Visible", true) == 0)
                        {
                            gridListItems.ActiveCell.Value = false;
                        }
                        else
                        {
                            gridListItems.ActiveCell.Value = string.Empty;
                        }
                    }
                }
                else if (e.KeyCode == Keys.Return)
                {
                    // Enter commits the current row and starts a new one.
                    gridListItems.PerformAction(UltraGridAction.CommitAndAddRow);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void GridListItems_CellChange(object sender, CellEventArgs e)
        {
            try
            {
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void GridListItems_AfterSortChange(object sender, BandEventArgs e)
        {
            try
            {
                if (gridListItems.DataSource == null)
                {
                    return;
                }

                foreach (UltraGridColumn sortedCol in e.Band.SortedColumns)
                {
                    bool isDescending = sortedCol.SortIndicator == SortIndicator.Descending;
                    string sortKey = sortedCol.Key + (isDescending ? " DESC" : " ASC");
                    // The sort string has the form "Value ASC" or "Description DESC".
                    bindingNavigator.BindingSource.Sort = sortKey;
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void ToolStripButtonUpdateList_Click(object sender, EventArgs e)
        {
            try
            {
                if (!IsFieldSelected)
                {
                    return;
                }

                // Chosen values go through AddValue, so values already in the list are skipped and
                // a list is created if needed.
                using (FormFieldDistinctValues formFieldDistinctValues = new FormFieldDistinctValues(m_presenter.SelectedField))
                {
                    if (formFieldDistinctValues.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    // Add the distinct values to the list
                    AddValueRange(formFieldDistinctValues.DistinctValues);
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Fired when the selected value in the Lists combo box changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBoxLists_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Without a selected field there is nothing to attach a list to. ReloadLists can
                // fire this event before any field is chosen.
                if (!IsFieldSelected)
                {
                    return;
                }

                var list = (ProjectList)comboBoxLists.SelectedItem;

                // Selecting "<None>" passes the placeholder with Id -1.
                m_presenter.SetList(list);

                labelListName.Text = comboBoxLists.Text;
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Called when the new button is pressed
        /// </summary>
        private void ButtonNewList_Click(object sender, EventArgs e)
        {
            try
            {
                this.CreateNewList();
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Renames a list
        /// </summary>
        private void ButtonRenameList_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_presenter.SelectedList == null)
                {
                    return;
                }

                // Get a new name
                if (this.GetNewListName(out string newName))
                {
                    // The lists are reloaded so the combo box shows the new name.
                    m_presenter.ListService.RenameList(m_presenter.SelectedList.Id, newName);
                    this.ReloadLists();
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }


        private void ButtonDeleteList_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_presenter.SelectedList == null)
                {
                    return;
                }

                // A list used by another project cannot be deleted from here.
                if (m_presenter.SelectedList.OutOfProjectReference)
                {
                    Messaging.ShowInformationMessage(Properties.Resources.ListReferencedByOtherProject);
                    return;
                }

                string message = Properties.Resources.ConfirmDeleteList;
                // The confirmation names each field that uses the list, one per line as
                // Table.Field.
                if (m_presenter.SelectedList.UsedBy.Count > 0)
                {
                    message = message + " " + Properties.Resources.ListReferences;
                    foreach (Field field in m_presenter.SelectedList.UsedBy)
                    {
                        message = message + "\n\t" + field.Table.Alias + "." + field.Alias;
                    }
                }

                if (Messaging.ShowYesNoMessage(message, false) == DialogResult.Yes)
                {
                    m_presenter.ListService.DeleteList(m_presenter.SelectedList.Id);

                    if (IsFieldSelected)
                    {
                        // Field list ids are cleared after the delete, so no field still points at
                        // the removed list. ReloadLists then falls back to "<None>".
                        m_presenter.SelectedField.ListId = null;
                    }
                    foreach (Field field in m_presenter.SelectedList.UsedBy)
                    {
                        field.ListId = null;
                    }
                    this.ReloadLists();
                }
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The presenter is owned by this view and is disposed with it.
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
