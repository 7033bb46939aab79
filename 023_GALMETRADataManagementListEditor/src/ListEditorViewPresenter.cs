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
    public partial class ListEditorViewPresenter : Presenter<IListEditorView>
    {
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
    }

}
