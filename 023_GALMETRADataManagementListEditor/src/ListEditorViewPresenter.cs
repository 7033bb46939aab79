using Microsoft.VisualBasic.FileIO;
using System;
using System.Data;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Library.Design;

namespace GALMETRA.DataManagement.ListEditorModule
{
    /// <summary>
    /// Presenter for the list editor view. It holds the selected field, its list and the editable
    /// item table that the view's grid is loaded with.
    /// </summary>
    public class ListEditorViewPresenter : Presenter<IListEditorView>
    {
        // Fields
        private Field m_selectedField;
        private DataTable m_dataTableListItems;
        private IListService m_listService;
        private ITemplateService m_templateService;

        // Constructor
        public ListEditorViewPresenter()
            : base()
        {
            // SetListData and OnProjectClosed replace this instance, so callers should re-read
            // ListItems after a list change rather than keep the old reference.
            this.m_dataTableListItems = new DataTable();
        }

        // Properties
        public Field SelectedField
        {
            get => m_selectedField;
        }
        public DataTable ListItems
        {
            get => m_dataTableListItems;
        }
        public IListService ListService
        {
            get => m_listService;
            set => m_listService = value;
        }
        public ITemplateService TemplateService
        {
            get => m_templateService;
            set => m_templateService = value;
        }
        public ProjectList SelectedList { get; set; }

        // Methods
        public override void OnViewReady()
        {
            base.OnViewReady();
            this.RegisterTreeView();
        }
        public override void OnCloseView()
        {
            if (this.ListHasChanges())
            {
                this.SaveChanges();
            }
        }

        protected override void OnProjectOpened()
        {
            base.View.ControlsEnabled = true;
            this.RegisterTreeView();
        }
        private void RegisterTreeView()
        {
            // Services are resolved only when unset, so values assigned through the properties
            // take precedence over BaseServices.
            if (m_listService == null)
            {
                m_listService = BaseServices.Lists;
            }

            // The template tree is registered only on the call that sets the template service, so
            // repeated ready or opened events register it once per project.
            if (TemplateService == null)
            {
                this.m_templateService = BaseServices.TemplateService;
                base.View.RegisterTemplateTreeView();
            }
        }

        protected override void OnProjectClosed()
        {
            // Clear list grid
            base.View.ClearForm();

            // View Related work
            base.View.ControlsEnabled = false;
            // Clearing the services makes the next RegisterTreeView resolve them again and
            // re-register the tree. With a null table, ListHasChanges returns false, so closing
            // the view afterwards saves nothing.
            this.m_selectedField = null;
            this.m_dataTableListItems = null;
            this.m_listService = null;
            this.m_templateService = null;
        }

        private void Map_MappingHelpButtonClicked(object sender, EventArgs e)
        {
            try
            {
                CoreServices.Help.ShowHelpTopic(null, "using_zalnevex_menu_bar_project_modules_list_editor.htm");
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public void SetField(Field field)
        {
            this.m_selectedField = field;
        }
        public void SetList(ProjectList list)
        {
            this.SelectedList = list;

            if (this.SelectedField != null)
            {
                // Ids below 1 are stored as null, so the field's ListId is either null or a
                // positive id.
                if (list.Id < 1)
                {
                    this.SelectedField.ListId = null;
                }
                else
                {
                    this.SelectedField.ListId = list.Id;
                }
            }

            this.SetListData(list.Id);
        }
        public void SetList(int listId)
        {
            // Unlike the ProjectList overload, this one leaves the selected field's ListId
            // untouched.
            this.SelectedList = m_listService.GetProjectList(listId);

            this.SetListData(listId);
        }
        public void AddListToField(Field field)
        {
            if (SelectedField != null)
            {
                // A list is created only when the selected field has none; the passed field then
                // becomes the selected field.
                if (this.SelectedField.ListId == null)
                {
                    this.m_listService.AddListToField(field);
                    this.SetField(field);
                }
            }
        }
        /// <summary>
        /// Appends CSV rows to the in-memory table only; nothing is stored until SaveChanges.
        /// Returns false if the mapping dialog is cancelled, and true otherwise, including for an
        /// empty file. Throws if Value is unmapped, if a row is shorter than a mapped index, or if
        /// an image cell is not valid base64. Rows added before the throw stay in the table.
        /// </summary>
        public bool AddItemsFromCSV(string filePath, bool autoMapWithOnlyRequiredFields = false)
        {
            // Start off assuming the first row is the header
            bool isHeader = true;

            // Initialize the mapped field integer values to -1
            int nameField = -1;
            int dscField = -1;
            int imgField = -1;
            int visibleField = -1;

            // If the list is null, try to add it one more time so we make sure one exists to add items to
            if (SelectedField.ListId == null)
            {
                // Every imported row copies ListId into List_Id, so the list must exist before the
                // loop.
                AddListToField(SelectedField);
            }

            TextFieldParser textParser = null;
            try
            {
                // Create a TextFieldParser object from the Microsoft.VisualBasic.FileIO namespace to handle proper parsing of the CSV file (deals with embedded commas)
                textParser = new TextFieldParser(filePath);
                textParser.TextFieldType = FieldType.Delimited;
                textParser.SetDelimiters(",");

                // Loop through all of the rows in the CSV
                while (!textParser.EndOfData)
                {
                    // Get fields for current row
                    string[] fields = textParser.ReadFields();

                    // If this is the first row, we need to map the list fields to the CSV fields
                    if (isHeader)
                    {
                        using (ValueListItemMapping map = new ValueListItemMapping(fields, ValueListItemMapping.ListType.ListEditor))
                        {
                            // Register the mapping help event to display the help for the list editor
                            map.MappingHelpButtonClicked += new EventHandler(Map_MappingHelpButtonClicked);

                            // If we already have all fields mapped, we can skip showing the form
                            bool showMappingForm = true;
                            // The dialog is skipped when every column auto-mapped, or when the
                            // caller allows it and the required columns auto-mapped.
                            if (map.AutoMappedAll) { showMappingForm = false; }
                            else if (map.AllRequiredFieldsAutoMapped && autoMapWithOnlyRequiredFields) { showMappingForm = false; }

                            // Only show the form if necessary
                            if (showMappingForm && map.ShowDialog() != DialogResult.OK)
                            {
                                // If the user does not want to map the fields, then we need to exit the function because we will not be able to continue the import
                                return false;
                            }

                            // Bind list integer values as mapped in the mapping form
                            nameField = map.CSVValueMappedField;
                            dscField = map.CSVDescriptionMappedField;
                            imgField = map.CSVImageMappedField;
                            visibleField = map.CSVVisibleMappedField;

                            // Make sure we don't do this again since it's only needed for the first row
                            isHeader = false;

                            // If this CSV file has a header row, then we continue to the next row
                            if (map.CSVHasHeader)
                            {
                                // The first row is used only as a header when the mapping says so.
                                // Otherwise it falls through and is imported as data.
                                continue;
                            }
                        }

                    }

                    // If we made it this far, we can add a new row to the list items table
                    DataRow listRow = m_dataTableListItems.NewRow();

                    // Populate column: List_Id
                    listRow["List_Id"] = m_selectedField.ListId;

                    // Populate ListItem value using mapping
                    if (nameField > -1)
                    {
                        listRow["Value"] = fields[nameField];
                    }
                    else
                    {
                        throw new IndexOutOfRangeException("Value (Name) field is a required field and must be mapped in order to continue the import");
                    }

                    // Populate ListItem description using mapping
                    if (dscField > -1)
                    {
                        listRow["Description"] = fields[dscField];
                    }

                    // Populate ListItem Visible using mapping
                    if (visibleField > -1)
                    {
                        // Only the text "True", in any case, gives true; "1" or "yes" give false.
                        // An unmapped column makes every item visible.
                        listRow["Visible"] = fields[visibleField].Equals("True", StringComparison.CurrentCultureIgnoreCase);
                    }
                    else
                    {
                        listRow["Visible"] = true;
                    }

                    // Populate ListItem photo using mapping
                    if (imgField > -1 && !string.IsNullOrWhiteSpace(fields[imgField]))
                    {
                        // The cell holds base64 text. Blank cells leave Image unset.
                        listRow["Image"] = Convert.FromBase64String(fields[imgField]);
                    }

                    // Add row to table
                    m_dataTableListItems.Rows.Add(listRow);
                }

                // Successful operation
                return true;
            }
            finally
            {
                // Runs on every exit, including the cancelled-mapping return and any exception.
                if (textParser != null)
                {
                    // Ensure the textparser is closed and disposed of properly
                    textParser.Close();
                    textParser.Dispose();
                }
            }
        }

        private void SetListData(int listId)
        {
            // Get list data from the list service
            this.m_dataTableListItems = m_listService.GetListData(listId, true);

            // Load the grid on the view
            base.View.SetListData(m_dataTableListItems);
        }
        /// <summary>
        /// Only Added rows count. Edits and deletions do not trigger the field refresh in
        /// SaveChanges.
        /// </summary>
        private bool HasNewRecords()
        {
            DataTable changedDataTable = m_dataTableListItems.GetChanges(DataRowState.Added);

            return (changedDataTable != null && changedDataTable.Rows.Count > 0);
        }
        public void SaveChanges()
        {
            // Determine if this is going to be the appropriate times to refresh the field's lookup list by tracking whether we insert rows
            bool refreshFieldListInfo = this.HasNewRecords();

            // Save list data first, this way the list id will be created if needed
            BaseServices.Lists.SaveListData(this.m_dataTableListItems);

            if (refreshFieldListInfo)
            {
                // Refresh list definition in case the list id changed
                this.SetField(this.m_selectedField);
            }
        }
        /// <summary>
        /// Returns true if any non-deleted row has an empty Value, or a Value equal to another
        /// non-deleted row's. DBNull reads as empty, but whitespace does not. The comparison is
        /// ordinal and case-sensitive, so "A" and "a" differ. Both rows of a duplicate pair get the
        /// error. Every row is compared with every other row.
        /// </summary>
        public bool CheckListForErrors()
        {
            bool errorFound = false;

            foreach (DataRow dr in m_dataTableListItems.Rows)
            {
                // Clear out the row's errors so we don't display leftover messages if this is called more than once.
                dr.ClearErrors();

                // Only check rows that won't be deleted anyways
                if (dr.RowState != DataRowState.Deleted)
                {
                    // Include an error when there isn't a list item name entered
                    if ((dr["Value"]).ToString().Equals(""))
                    {
                        dr.SetColumnError(m_dataTableListItems.Columns["Value"], Properties.Resources.ErrorListItemEmpty);
                        errorFound = true;
                    }
                    else
                    {
                        // Include an error when duplicate list items exit
                        foreach (DataRow drCompare in m_dataTableListItems.Rows)
                        {
                            // Set error if list item is a duplicate of another list item in the grid
                            if (drCompare.RowState != DataRowState.Deleted && drCompare != dr && dr["Value"].ToString().Equals(drCompare["Value"].ToString()))
                            {
                                dr.SetColumnError(m_dataTableListItems.Columns["Value"], Properties.Resources.ErrorListItemExists);
                                errorFound = true;
                                break;
                            }
                        }
                    }
                }
            }
            return errorFound;
        }
        /// <summary>
        /// Any added, modified or deleted row counts as a change.
        /// </summary>
        public bool ListHasChanges()
        {
            // If table is null it has no changes
            if (this.m_dataTableListItems == null)
            {
                return false;
            }

            // If there are changes the table will not be null
            if (this.m_dataTableListItems.GetChanges() != null)
            {
                return true;
            }

            // If get changes returns null then there are no changes.
            return false;
        }
        public void CancelChanges()
        {
            // This requires a loaded table. It restores every row to its last accepted state.
            this.m_dataTableListItems.RejectChanges();
        }
    }

}
