/*
 * Lets the user edit the value lists attached to template fields: picking a field in the template
 * tree loads its list into an Infragistics grid, and the toolbar, context menu and list combo box
 * add, import, export, save, create, rename or delete lists. Most state lives in m_presenter,
 * which holds the selected field, the selected list and its pending changes, while this control
 * mirrors that state through UpdateControls after its actions. A field change first goes through
 * AskToSaveChanges, and the m_cancelFieldSelect flag lets a refused change put the tree back on
 * the previous field. While rows are filled in code, m_insertMode keeps the grid's cell and row
 * events from refreshing the toolbar for each cell.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Resources;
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
    /// The UI for the list editor
    /// </summary>
    public partial class ListEditorView : UserControl, IListEditorView, ICanCloseView
    {
        #region Properties

        /// <summary>
        /// Enables (or disables) every control in the UI
        /// </summary>
        public bool ControlsEnabled
        {
            // Setter only. It touches just the direct children in Controls, and when enabling it
            // runs UpdateControls so that buttons which must stay off for the current field, list
            // or selection are turned off again after the blanket enable.
            set
            {
                foreach (Control c in Controls)
                {
                    c.Enabled = value;
                }

                if (value)
                {
                    UpdateControls();
                }
            }
        }

        private bool IsFieldSelected
        {
            get
            {
                // True exactly when the presenter holds a selected field; many handlers check it
                // before dereferencing SelectedField.
                if (m_presenter.SelectedField == null)
                    return false;
                else
                    return true;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Programatically selects a field in the template tree and sets the proper values in the UI
        /// </summary>
        /// <param name="field">Field object to set</param>
        public void SetValuesForSelectedField(Field field)
        {
            // Puts the layout in field-editing mode: the expandable list group and its panel are
            // hidden, and the list combo with its new, rename and delete buttons is shown in place
            // of the plain list name label.
            ultraExpandableGroupBoxList.Expanded = false;
            ultraExpandableGroupBoxList.Visible = false;
            panel1.Visible = false;
            labelListName.Visible = false;
            comboBoxLists.Visible = true;
            buttonNewList.Visible = true;
            buttonRenameList.Visible = true;
            buttonDeleteList.Visible = true;

            // The field is looked up again by table and field name in the tree's own template, and
            // nothing is selected when either is missing there.
            Table fieldTable = templateTreeView.Template.GetTableByName(field.Table.Name);

            if (fieldTable == null)
                return;
            Field fld = fieldTable.GetFieldByName(field.Name);
            if (fld != null)
            {
                // Selecting the field in the tree raises its field-selected handling, so the save
                // prompt and list loading in TemplateTreeView_FieldSelected follow from this call.
                templateTreeView.SelectField(field);
            }
        }

        public void RegisterTemplateTreeView()
        {
            GALMETRA.DataManagement.Core.Services.CoreServices.Shell.RegisterTemplateTreeView(
                templateTreeView);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Reloads the combox lists
        /// </summary>
        private void ReloadLists()
        {
            // The "<None>" entry with Id -1 is always added first, so index 0 stands for "no list"
            // in SelectList and in the fallback below.
            comboBoxLists.Items.Clear();
            List<ProjectList> projectLists = BaseServices.Lists.GetProjectLists();
            comboBoxLists.Items.Add(new ProjectList { Name = "<None>", Id = -1 });
            foreach (ProjectList projectList in projectLists)
            {
                comboBoxLists.Items.Add(projectList);
                // The entry whose Id equals the selected field's ListId becomes the selection; for
                // example a field with ListId 7 selects the list with Id 7, and a field with no
                // ListId matches nothing.
                if (IsFieldSelected && m_presenter.SelectedField.ListId == projectList.Id)
                    comboBoxLists.SelectedItem = projectList;
            }

            comboBoxLists.ComboBox.DisplayMember = "Name";
            // When no list matched, or no field is selected, the combo falls back to the "<None>"
            // entry at index 0.
            if (comboBoxLists.SelectedIndex < 0)
            {
                comboBoxLists.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Updates the UI to match the <see cref="Model"/> state
        /// </summary>
        private void UpdateControls()
        {
            // Commits any edit still open in the grid into the bound table, so ListHasChanges
            // below sees the value the user just typed.
            gridListItems.UpdateData();

            if (m_presenter.SelectedField == null)
            {
                labelListStyle.Text = string.Format(Properties.Resources.LabelListStyle, Properties.Resources.LabelNoFieldSelected);
                bindingNavigator.Enabled = (false);
            }
            else
            {
                // The label and the navigator follow the field's list style: Optional and Required
                // enable the navigator, any other style or no field disables it. A Required field
                // is labelled by the selected list's type, Soil, Chemical or otherwise plain
                // Required.
                if (m_presenter.SelectedField.ListStyle == ListStyle.Optional)
                {
                    labelListStyle.Text = string.Format(Properties.Resources.LabelListStyle, Properties.Resources.LabelOptional);
                    bindingNavigator.Enabled = (true);
                }
                else if (m_presenter.SelectedField.ListStyle == ListStyle.Required)
                {
                    if (m_presenter.SelectedList?.ListType == ListType.Soil)
                    {
                        labelListStyle.Text = string.Format(Properties.Resources.LabelListStyle, Properties.Resources.RequiredSoilList);
                    }
                    else if (m_presenter.SelectedList?.ListType == ListType.Chemical)
                    {
                        labelListStyle.Text = string.Format(Properties.Resources.LabelListStyle, Properties.Resources.RequiredChemicalList);
                    }
                    else
                    {
                        labelListStyle.Text = string.Format(Properties.Resources.LabelListStyle, Properties.Resources.LabelRequired);
                    }
                    bindingNavigator.Enabled = (true);
                }
                else
                {
                    labelListStyle.Text = string.Format(Properties.Resources.LabelListStyle, Properties.Resources.LabelNoList);
                    bindingNavigator.Enabled = (false);
                }
            }

            // The context menu follows the navigator as a whole, and its three items copy the
            // matching buttons at the end.
            contextMenuStrip1.Enabled = bindingNavigator.Enabled;

            // Only Generic lists, or a field with no list yet, may be edited here; a selected Soil
            // or Chemical list leaves add, load, import, export, update and save off even when it
            // has changes.
            bool canUpdateList = IsFieldSelected && (m_presenter.SelectedList == null || m_presenter.SelectedList.ListType == ListType.Generic);
            bindingNavigatorAddNewItem.Enabled = canUpdateList;
            bindingNavigatorLoadFromImageButton.Enabled = canUpdateList;
            bindingNavigatorImportButton.Enabled = canUpdateList;
            bindingNavigatorExportButton.Enabled = canUpdateList;
            toolStripButtonUpdateList.Enabled = canUpdateList;

            // Delete needs a target, either a selected row or an active row, on top of the edit
            // rule above.
            if ((gridListItems.Selected.Rows.Count > 0 || gridListItems.ActiveRow != null))
            {
                bindingNavigatorDeleteItem.Enabled = canUpdateList;
            }
            else
            {
                bindingNavigatorDeleteItem.Enabled = false;
            }

            if (m_presenter.ListHasChanges())
            {
                // Save is offered only when the presenter reports pending changes and the list may
                // be edited.
                bindingNavigatorSaveButton.Enabled = (canUpdateList);
            }
            else
            {
                bindingNavigatorSaveButton.Enabled = (false);
            }

            addToolStripMenuItem1.Enabled = bindingNavigatorAddNewItem.Enabled;
            deleteToolStripMenuItem1.Enabled = bindingNavigatorDeleteItem.Enabled;
            saveToolStripMenuItem1.Enabled = bindingNavigatorSaveButton.Enabled;
        }

        public void SetListData(DataTable listItems)
        {
            // A new BindingSource is made for every table, and the grid and the navigator share
            // it, so navigator add, delete and position act on the same rows the grid shows.
            BindingSource bindingSource1 = new BindingSource();
            bindingSource1.DataSource = listItems;
            // Clearing the grid's source first drops the previous binding before the new table is
            // attached; FormatGrid then runs on the freshly built columns.
            gridListItems.DataSource = null;
            gridListItems.DataSource = bindingSource1;
            bindingNavigator.BindingSource = bindingSource1;
            FormatGrid();
        }

        /// <summary>
        /// Sets the grid color and sort options
        /// </summary>
        private void FormatGrid()
        {
            // Column keys are matched ignoring case, and only Image, Value, Visible and
            // Description stay visible with resource captions; for example a column keyed "id"
            // falls into the last branch and is hidden and left out of the column chooser.
            foreach (UltraGridColumn column in gridListItems.DisplayLayout.Bands[0].Columns)
            {
                if (String.Compare(column.Key, "Image", true) == 0)
                {
                    column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Image;
                    column.Header.Caption = Properties.Resources.ListGridDibCaption;
                    column.Hidden = false;
                }
                else if (String.Compare(column.Key, "Value", true) == 0)
                {
                    column.Header.Caption = Properties.Resources.ListGridValCaption;
                    column.Hidden = false;
                }
                else if (String.Compare(column.Key, "Visible", true) == 0)
                {
                    column.Header.Caption = Properties.Resources.ListGridFlagCaption;
                    // New rows start with Visible checked.
                    column.DefaultCellValue = true;
                    column.Hidden = false;
                }
                else if (String.Compare(column.Key, "Description", true) == 0)
                {
                    column.Header.Caption = Properties.Resources.ListGridDescriptionCaption;
                    column.Hidden = false;
                }
                else if (String.Compare(column.Key, "List_Id", true) == 0)
                {
                    // New rows default to the selected field's list id so they belong to that
                    // list; this branch reads SelectedField, so a field must be selected when a
                    // List_Id column is bound.
                    column.DefaultCellValue = m_presenter.SelectedField.ListId;
                    column.Hidden = true;
                    column.ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
                }
                else
                {
                    column.Hidden = true;
                    column.ExcludeFromColumnChooser = ExcludeFromColumnChooser.True;
                }
            }
        }

        /// <summary>
        /// Asks the user if he wants to save, cancel or discard changes that were made
        /// </summary>
        /// <returns>true if user agrees to cancel active operation (such as switch to another list or close the list editor)</returns>
        private bool AskToSaveChanges()
        {
            // With no open project or no selected field nothing can be pending, so the caller may
            // go on without a prompt.
            if (!CoreServices.Project.ProjectIsOpened)
                return true;

            if (m_presenter.SelectedField == null)
                return true;

            bool result = true;
            if (m_presenter.ListHasChanges())
            {
                // Yes saves and lets the caller go on only if the save succeeds; No discards the
                // pending changes through the presenter and goes on; Cancel, which is also what
                // closing the dialog returns, keeps the caller where it is.
                DialogResult dr = MessageBox.Show(Properties.Resources.SaveChangesString, Properties.Resources.SaveChangesTitleString, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                switch (dr)
                {
                    case DialogResult.Yes:
                        {
                            result = SaveChanges();
                            break;
                        }

                    case DialogResult.No:
                        {
                            m_presenter.CancelChanges();
                            break;
                        }

                    case DialogResult.Cancel:
                        {
                            result = false;
                            break;
                        }
                }
            }

            // Runs on every path past the guards, so the buttons reflect a save or discard before
            // the caller continues.
            UpdateControls();
            return result;
        }

        /// <summary>
        /// Saves the list items to the database
        /// </summary>
        /// <returns>True if save successful</returns>
        private bool SaveChanges()
        {
            if (m_presenter.SelectedField == null)
                return true;

            // Pushes the grid's open edit into the table before validation, otherwise the value in
            // the cell being edited would be left out of the check and the save.
            gridListItems.UpdateData();

            // A true result means the list has errors; the save is refused and false keeps
            // AskToSaveChanges callers from leaving the list.
            if (m_presenter.CheckListForErrors())
            {
                Messaging.ShowErrorMessage(Properties.Resources.ListErrorsMessage);
                return false;
            }

            try
            {
                m_presenter.SaveChanges();

                UpdateControls();

                return true;
            }
            catch (QueryPermissionException qpex)
            {
                Logger.LogException(qpex);
                return false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, Properties.Resources.ListSaveFailure);

                return false;
            }
        }

        /// <summary>
        /// Adds all values from a list to the displayed list
        /// </summary>
        /// <param name="values"> A list of values to add</param>
        private void AddValueRange(System.Collections.Generic.List<string> values)
        {
            // Each value goes through AddValue, so list creation rules and the duplicate check
            // apply to every value one at a time.
            foreach (string value in values)
            {
                AddValue(value);
            }
        }

        /// <summary>
        /// Adds a new value to the list, either empty, or with a value specified
        /// Creates a new list if one does not exist for the current field
        /// </summary>
        /// <param name="value">string representing the new value, can be null</param>
        private void AddValue(string value)
        {
            // A field without a list gets one created on demand. Text fields get it without a
            // prompt. Numeric and date or time fields get it only if the user confirms. All other
            // types are refused.
            if (!m_presenter.SelectedField.ListId.HasValue)
            {
                // For example a String field gets a list without a question, an integer or date
                // field asks first and stops on No, and a type that is none of these shows a
                // message and adds nothing.
                if (m_presenter.SelectedField.DataType != DataType.String
                    && !m_presenter.SelectedField.DataType.IsNumeric()
                    && !m_presenter.SelectedField.DataType.IsDateAndOrTime())
                {
                    Messaging.ShowInformationMessage(string.Format(Properties.Resources.CannotCreateListForType, m_presenter.SelectedField.DataType.ToString()));
                    return;
                }
                else if (m_presenter.SelectedField.DataType.IsNumeric()
                        || m_presenter.SelectedField.DataType.IsDateAndOrTime())
                {
                    if (Messaging.ShowYesNoMessage(string.Format(Properties.Resources.CreateListForNumericField, m_presenter.SelectedField.DataType.ToString()), false) == DialogResult.No)
                        return;
                }

                m_presenter.AddListToField(m_presenter.SelectedField);
            }

            // Rows are added only once the field has a list id and the value is not already in the
            // grid.
            if (m_presenter.SelectedField.ListId.HasValue && !ValueAlreadyExists(value))
            {
                // Insert mode keeps AfterCellUpdate and AfterRowActivate from running
                // UpdateControls for each cell set below; a single refresh follows once the row is
                // filled.
                m_insertMode = true;
                UltraGridRow row = gridListItems.DisplayLayout.Bands[0].AddNew();

                row.Cells["List_Id"].Value = m_presenter.SelectedField.ListId;
                // Id 0 marks the row as new, and it starts visible.
                row.Cells["Id"].Value = 0;
                row.Cells["Visible"].Value = true;
                // A null or empty value leaves the Value cell unset, giving a blank row for the
                // user to fill in.
                if (!string.IsNullOrEmpty(value))
                {
                    row.Cells["Value"].Value = value;
                }
                m_insertMode = false;

                UpdateControls();
            }
        }

        private bool ValueAlreadyExists(string value)
        {
            foreach (UltraGridRow row in gridListItems.Rows)
            {
                // The match ignores case under the current culture, so "Clay" is found when "clay"
                // is present; DBNull cells are skipped, and a null value never matches because
                // Equals with null returns false.
                if (row.Cells["Value"].Value != System.DBNull.Value && row.Cells["Value"].Value.ToString().Equals(value, System.StringComparison.CurrentCultureIgnoreCase))
                    return true;
            }

            return false;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "string.Compare(System.String,System.String)", Justification = "By design, ComboBoxes use the String.Compare method. See http://msdn.microsoft.com/en-us/library/system.windows.forms.listcontrol.findstring(v=vs.71).aspx")]
        private void SelectList()
        {
            // An empty combo means ReloadLists has not filled it yet, so there is nothing to
            // select.
            if (comboBoxLists.Items.Count == 0)
                return;

            if (m_presenter.SelectedField == null || !m_presenter.SelectedField.ListId.HasValue)
            {
                // When "<None>" is already shown (the first field picked after the editor
                // opened) no change event hands it to the presenter, so it is handed here.
                if (comboBoxLists.SelectedIndex == 0 && m_presenter.SelectedField != null)
                {
                    m_presenter.SetList((ProjectList)comboBoxLists.SelectedItem);
                }
                // A field with no list, or no field, always shows "<None>".
                comboBoxLists.SelectedIndex = 0;
            }
            else
            {
                // The combo entry with the field's list id is selected when present.
                int id = m_presenter.SelectedField.ListId.Value;
                bool found = false;
                foreach (ProjectList list in comboBoxLists.Items)
                {
                    if (list.Id == id)
                    {
                        comboBoxLists.SelectedItem = list;
                        found = true;
                        break;
                    }
                }

                if (found == false)
                {
                    // When the field's list id has no combo entry, the presenter is given the id
                    // directly to load the list.
                    m_presenter.SetList(id);
                }
            }

            // The read-only label mirrors whatever the combo now shows.
            labelListName.Text = comboBoxLists.Text;
        }

        /// <summary>
        /// Gets the value from the name input box
        /// </summary>
        /// <param name="name">string representing the new list name</param>
        /// <returns></returns>
        private bool GetNewListName(out string name, bool keepCurrentName = false)
        {
            // Name stays null when the dialog is cancelled.
            name = null;

            using (InputBox inputBox = new InputBox())
            {
                // The dialog is prefilled with the selected list's name, so a selected list is
                // required even when creating a new one.
                inputBox.Value = m_presenter.SelectedList.Name;
                List<string> names = new List<string>();
                foreach (ProjectList list in comboBoxLists.Items)
                {
                    // A rename leaves the list's own current name out of the restricted values so
                    // that keeping it is accepted; a new list may not take it. The "<None>" entry
                    // (Id -1) is in the combo, so its name is restricted for every real list.
                    if (!keepCurrentName || list.Id != m_presenter.SelectedList.Id)
                        names.Add(list.Name);
                }
                inputBox.RestrictedValues = names;

                // Any result other than OK, including closing the dialog, returns false and the
                // caller makes no change.
                if (inputBox.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                name = inputBox.Value;
                return true;
            }
        }

        /// <summary>
        /// Adds a new list to the database
        /// </summary>
        private void CreateNewList()
        {
            string newListName;
            if (GetNewListName(out newListName))
            {
                // New lists are always Generic, and the selected field is pointed at the new id at
                // once, so a field must be selected.
                int newListId = m_presenter.ListService.AddList(newListName, ListType.Generic);
                m_presenter.SelectedField.ListId = newListId;
            }

            // Reloading runs whether or not a list was created; after a creation it selects the
            // new list because the field's ListId now matches it.
            ReloadLists();
        }

        // Selecting a field always resets the grid data. Call save/discard first;
        private void TemplateTreeView_FieldSelected(object sender, GALMETRA.DataManagement.Data.Design.FieldSelectedEventArgs e)
        {
            try
            {
                // When set, this event is consumed without a prompt or a field change and the flag
                // is cleared; it is set just before the tree is pointed back at the previous field
                // below.
                if (m_cancelFieldSelect)
                {
                    m_cancelFieldSelect = false;
                    return;
                }

                // A refused or failed save keeps the current field: the flag is raised and the
                // tree is told to select the previous field again.
                if (!AskToSaveChanges())
                {
                    m_cancelFieldSelect = true;
                    templateTreeView.SelectField(m_presenter.SelectedField);
                }
                else
                {
                    // The presenter must hold the new field before SelectList, which reads its
                    // ListId to choose the combo entry.
                    m_presenter.SetField(e.Field);

                    SelectList();

                    labelFieldName.Text = e.Field.Alias;
                }

                // Runs after both branches, so the buttons match whichever field ended up
                // selected.
                UpdateControls();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #region Toolbar Event Handlers

        private void GridListItems_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
        {
            try
            {
                // Selection changes decide whether Delete can be enabled.
                UpdateControls();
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
                // Skipped while rows are filled in code; the code that sets m_insertMode runs its
                // own refresh afterwards.
                if (m_insertMode == false)
                {
                    UpdateControls();
                }
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
        }

        private void GridListItems_DoubleClick(object sender, EventArgs e)
        {
            System.Drawing.ImageFile image = new System.Drawing.ImageFile();

            try
            {
                if (gridListItems.ActiveCell == null)
                    return;

                // Only byte array columns, the image column, respond to a double click; other
                // cells keep their normal editing.
                if (gridListItems.ActiveCell.Column.DataType == typeof(byte[]))
                {
                    image = System.Drawing.ImageLoader.PromptForImage();

                    if (image != null && image.Image != null)
                    {
                        ImageConverter imgConvert = new ImageConverter();
                        // The chosen image is converted to a byte array through ImageConverter
                        // before it is written to the cell.
                        byte[] imgArray = (byte[])imgConvert.ConvertTo(image.Image, typeof(byte[]));
                        gridListItems.ActiveCell.SetValue(imgArray, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                // The error message names the file when one was picked and has a path, and an
                // empty path otherwise.
                string filePath = string.Empty;
                if (image != null && !string.IsNullOrWhiteSpace(image.FilePath))
                {
                    filePath = image.FilePath;
                }
                System.Windows.Forms.MessageBox.Show(
                  string.Format(Properties.Resources.UnsupportedFileType, filePath),
                  Properties.Resources.UnsupportedFileTypeTitle,
                  System.Windows.Forms.MessageBoxButtons.OK,
                  MessageBoxIcon.Error);
            }
        }

        private void GridListItems_AfterRowActivate(object sender, EventArgs e)
        {
            try
            {
                // Same insert-mode guard as AfterCellUpdate, since AddNew activates the new row.
                if (m_insertMode == false)
                {
                    UpdateControls();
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
                return;

            List<System.Drawing.ImageFile> images = System.Drawing.ImageLoader.PromptForImages();

            if (images == null || images.Count <= 0)
                return;

            // Unlike AddValue, this path creates a list for the field without checking its data
            // type or asking first, and it does not check for duplicate values.
            if (!m_presenter.SelectedField.ListId.HasValue)
            {
                m_presenter.AddListToField(m_presenter.SelectedField);
            }

            m_insertMode = true;

            StringBuilder sb = new StringBuilder();
            try
            {
                foreach (System.Drawing.ImageFile item in images)
                {
                    // Each image has its own try, so one unreadable file is logged and listed
                    // while the rest are still added as rows named after the image.
                    try
                    {
                        ImageConverter imgConvert = new ImageConverter();
                        byte[] imgArray = (byte[])imgConvert.ConvertTo(item.Image, typeof(byte[]));

                        UltraGridRow lastRow = gridListItems.DisplayLayout.Bands[0].AddNew();
                        lastRow.Cells["Value"].Value = item.Name;
                        lastRow.Cells["Image"].Value = imgArray;
                    }
                    catch (Exception ex)
                    {
                        Logger.LogException(ex);
                        sb.AppendLine(string.Format(Properties.Resources.UnsupportedFileType, item.FilePath));
                    }
                }
            }
            finally
            {
                // Add a message denoting unsupported files
                if (!string.IsNullOrWhiteSpace(sb.ToString()))
                {
                    // The collected lines are shown once, after the title, instead of one message
                    // per failed file.
                    sb.Insert(0, Properties.Resources.UnsupportedFileTypeTitle);
                    Messaging.ShowErrorMessage(sb.ToString());
                }

                // In finally so insert mode is cleared and the buttons refreshed even when adding
                // rows throws.
                m_insertMode = false;
                UpdateControls();
            }
        }

        private void BindingNavigatorImportButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Filter = Properties.Resources.ImportListFileFilter;

            if (openFile.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // On a true result the last grid row is scrolled into view so the imported
                    // items are visible.
                    if (m_presenter.AddItemsFromCSV(openFile.FileName, false) == true)
                    {
                        gridListItems.ActiveRowScrollRegion.ScrollRowIntoView(gridListItems.Rows[gridListItems.Rows.Count - 1]);
                    }
                }
                catch (Exception ex)
                {
                    Messaging.LogAndShowErrorMessage(ex, Properties.Resources.ListImportFailure);
                }
                finally
                {
                    // The buttons are refreshed whether the import succeeded or failed, since part
                    // of the file may already have been added.
                    UpdateControls();
                }
            }
        }

        private void BindingNavigatorExportButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The grid itself is handed to the export service, so the export reflects the
                // grid's rows and columns.
                CoreServices.Export.Export(gridListItems, Properties.Resources.ListExportFilter, false);
            }
            catch (System.Exception ex)
            {
                GALMETRA.Common.Messaging.ShowErrorMessage(ex);
            }
        }

        private void GridListItems_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    // Delete clears the active cell only when it is not being edited, so inside an
                    // editor the key still deletes text. Image gets an empty byte array, Visible
                    // gets false and any other column an empty string.
                    if (gridListItems.ActiveCell != null && !gridListItems.ActiveCell.IsInEditMode)
                    {
                        if (String.Compare(gridListItems.ActiveCell.Column.Key, "Image", true) == 0)
                        {
                            gridListItems.ActiveCell.Value = new byte[0];
                        }
                        else if (String.Compare(gridListItems.ActiveCell.Column.Key, "Visible", true) == 0)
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
                    // Return leaves edit mode, which commits the cell value to the bound row.
                    gridListItems.PerformAction(UltraGridAction.ExitEditMode);
                }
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
                    return;

                // Sorts the underlying binding source on the change.
                foreach (UltraGridColumn col in e.Band.SortedColumns)
                {
                    bool descending = col.SortIndicator == SortIndicator.Descending;
                    string colKey = col.Key + (descending ? " DESC" : " ASC");
                    bindingNavigator.BindingSource.Sort = colKey;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            finally
            {
                // The cursor is reset to the default on every path.
                Cursor = Cursors.Default;
            }
        }

        private void ToolStripButtonUpdateList_Click(object sender, EventArgs e)
        {
            try
            {
                if (!IsFieldSelected)
                    return;

                // The dialog offers the field's distinct values, and the ones the user confirms
                // are added through the usual duplicate check.
                using (FormFieldDistinctValues form = new FormFieldDistinctValues(m_presenter.SelectedField))
                {
                    if (form.ShowDialog() != DialogResult.OK)
                        return;

                    AddValueRange(form.DistinctValues);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxLists_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // With no field selected the change is ignored; this is why SelectList hands
                // "<None>" to the presenter itself when that entry is already shown.
                if (!IsFieldSelected)
                    return;

                // Passes the chosen list, including the "<None>" entry with Id -1, to the
                // presenter, which loads that list for the field.
                m_presenter.SetList((ProjectList)comboBoxLists.SelectedItem);

                labelListName.Text = comboBoxLists.Text;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonNewList_Click(object sender, EventArgs e)
        {
            try
            {
                CreateNewList();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonRenameList_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_presenter.SelectedList == null)
                    return;

                string newListName;
                // Rename passes keepCurrentName so the list may keep its own name while all other
                // names stay restricted.
                if (GetNewListName(out newListName, true))
                {
                    m_presenter.ListService.RenameList(m_presenter.SelectedList.Id, newListName);
                    ReloadLists();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonDeleteList_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_presenter.SelectedList == null)
                    return;

                // Lists used by another project are not deleted; only a message is shown.
                if (m_presenter.SelectedList.OutOfProjectReference)
                {
                    Messaging.ShowInformationMessage(Properties.Resources.ListReferencedByOtherProject);
                    return;
                }

                string message = Properties.Resources.ConfirmDeleteList;
                // The confirmation lists each using field as table alias and field alias, for
                // example a tab-indented line "Samples.Depth" under the references text.
                if (m_presenter.SelectedList.UsedBy.Count > 0)
                {
                    message += " " + Properties.Resources.ListReferences;
                    foreach (Field field in m_presenter.SelectedList.UsedBy)
                    {
                        message += "\n\t" + field.Table.Alias + "." + field.Alias;
                    }
                }

                if (Messaging.ShowYesNoMessage(message, false) == DialogResult.Yes)
                {
                    // After the delete, the selected field and each field in UsedBy lose their
                    // list id, and reloading the combo then falls back to "<None>".
                    m_presenter.ListService.DeleteList(m_presenter.SelectedList.Id);
                    if (IsFieldSelected)
                    {
                        m_presenter.SelectedField.ListId = null;
                    }
                    foreach (Field field in m_presenter.SelectedList.UsedBy)
                    {
                        field.ListId = null;
                    }
                    ReloadLists();
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion

        #endregion
    }
}
