/*
 * Dialog that lets the user pair CSV columns with list item fields (Name and Image, plus
 * Description and Include for ListEditor) and reports each pairing as a zero-based column index.
 * The constructor builds a DataTable with one row per destination field, binds it to the grid and
 * pre-fills matches from the header names. The grid's layout handler fills each Source cell's
 * drop-down with either the header names or generated column labels, depending on the header
 * checkbox. Toggling that checkbox rebuilds the choices and clears every pairing. Closing with OK
 * is refused while Name is unmapped.
 */
using Infragistics;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Data;
using System.Linq;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.Infrastructure.Library.Design
{
    public partial class ValueListItemMapping : System.Windows.Forms.Form
    {
        /// <summary>
        /// One row per destination field, with the columns named by the constants below; row
        /// positions follow the ROW_ constants.
        /// </summary>
        private DataTable m_mapping;
        /// <summary>
        /// Field names or values from the CSV's first line; the header checkbox decides which. The
        /// same array also sets how many generated column labels are offered.
        /// </summary>
        private string[] m_csvFileFieldNames;
        private ListType m_listType;

        public int CSVValueMappedField
        {
            get
            {
                // An unset cell is DBNull, whose ToString is empty, so an untouched row returns -1
                // just like a cleared one.
                string csvColumnName = m_mapping.Rows[ROW_VALUE][CSV_COLUMN_NAME].ToString();
                if (string.IsNullOrEmpty(csvColumnName))
                    return (-1);
                // With a header the stored text is a field name, so the index is its position in
                // the array; without one it is a generated label such as Column_3, whose number
                // after the underscore gives 3 - 1 = 2.
                if (checkBoxHasHeader.Checked)
                    return m_csvFileFieldNames.ToList().IndexOf(csvColumnName);
                else
                    return (Convert.ToInt32(csvColumnName.Split('_')[1]) - 1);
            }
        }
        public int CSVDescriptionMappedField
        {
            get
            {
                // Row 2 exists only for ListEditor dialogs, so this is only meaningful there.
                string csvColumnName = m_mapping.Rows[ROW_DESCRIPTION][CSV_COLUMN_NAME].ToString();
                if (string.IsNullOrEmpty(csvColumnName))
                    return (-1);
                if (checkBoxHasHeader.Checked)
                    return m_csvFileFieldNames.ToList().IndexOf(csvColumnName);
                else
                    return (Convert.ToInt32(csvColumnName.Split('_')[1]) - 1);
            }
        }
        public int CSVImageMappedField
        {
            get
            {
                string csvColumnName = m_mapping.Rows[ROW_IMAGE][CSV_COLUMN_NAME].ToString();
                if (string.IsNullOrEmpty(csvColumnName))
                    return (-1);
                if (checkBoxHasHeader.Checked)
                    return m_csvFileFieldNames.ToList().IndexOf(csvColumnName);
                else
                    return (Convert.ToInt32(csvColumnName.Split('_')[1]) - 1);
            }
        }

        /// <summary>
        /// Row 3 is the Include row and exists only for ListEditor dialogs.
        /// </summary>
        public int CSVVisibleMappedField
        {
            get
            {
                string csvColumnName = m_mapping.Rows[ROW_VISIBLE][CSV_COLUMN_NAME].ToString();
                if (string.IsNullOrEmpty(csvColumnName))
                    return (-1);
                if (checkBoxHasHeader.Checked)
                    return m_csvFileFieldNames.ToList().IndexOf(csvColumnName);
                else
                    return (Convert.ToInt32(csvColumnName.Split('_')[1]) - 1);
            }
        }

        public bool AutoMappedAll
        {
            get
            {
                // ListEditor counts as fully mapped only when all four rows have a source;
                // MaterialSpecification needs just Name and Image.
                if(m_listType == ListType.ListEditor)
                {
                    foreach(DataRow mapRow in m_mapping.Rows)
                    {
                        if(string.IsNullOrWhiteSpace(mapRow[CSV_COLUMN_NAME].ToString()))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                else
                {
                    if(!string.IsNullOrWhiteSpace(m_mapping.Rows[ROW_VALUE][CSV_COLUMN_NAME].ToString()) &&
                        !string.IsNullOrWhiteSpace(m_mapping.Rows[ROW_IMAGE][CSV_COLUMN_NAME].ToString()))
                    {
                        return true;
                    }
                    return false;
                }
            }
        }

        public const string LIST_ITEM_FIELD_NAME = "listItemFieldName";
        public const string CSV_COLUMN_NAME = "csvColumnName";
        public const string MAPPING_REQUIRED = "mappingRequired";

        /// <summary>
        /// Callers need this to know whether the first CSV line holds data or names.
        /// </summary>
        public bool CSVHasHeader
        {
            get { return checkBoxHasHeader.Checked; }
        }
        /// <summary>
        /// Only Name is required, matching the single row flagged in MAPPING_REQUIRED.
        /// </summary>
        public bool AllRequiredFieldsAutoMapped
        {
            get { return (CSVValueMappedField >= 0); }
        }

        /// <summary>
        /// Raised with the Help button as sender; the dialog itself shows no help.
        /// </summary>
        public event EventHandler MappingHelpButtonClicked;

        public ValueListItemMapping(string[] fileFields, ListType listType)
        {
            // The grid must exist before InitializeMappingTable binds to it, and the field names
            // and list type are set first because the mapping table and auto-mapping read them.
            InitializeComponent();
            m_mapping = new DataTable();
            this.m_csvFileFieldNames = fileFields;
            this.m_listType = listType;
            InitializeMappingTable();
        }

        private void InitializeMappingTable()
        {
            m_mapping.Columns.Add(LIST_ITEM_FIELD_NAME).Caption = Properties.Resources.Destination;
            m_mapping.Columns.Add(CSV_COLUMN_NAME).Caption = Properties.Resources.Source;
            m_mapping.Columns.Add(MAPPING_REQUIRED);

            DataRow row = m_mapping.NewRow();
            row[LIST_ITEM_FIELD_NAME] = "Name";
            // Stored as text in an untyped column; the layout handler turns it back into a bool to
            // colour the row.
            row[MAPPING_REQUIRED] = true;
            m_mapping.Rows.Add(row);

            row = m_mapping.NewRow();
            row[LIST_ITEM_FIELD_NAME] = "Image";
            row[MAPPING_REQUIRED] = false;
            m_mapping.Rows.Add(row);

            // Description and Include are added after Name and Image so they land at
            // ROW_DESCRIPTION and ROW_VISIBLE.
            if(m_listType == ListType.ListEditor)
            {
                row = m_mapping.NewRow();
                row[LIST_ITEM_FIELD_NAME] = "Description";
                row[MAPPING_REQUIRED] = false;
                m_mapping.Rows.Add(row);

                row = m_mapping.NewRow();
                row[LIST_ITEM_FIELD_NAME] = "Include";
                row[MAPPING_REQUIRED] = false;
                m_mapping.Rows.Add(row);
            }

            m_mapping.AcceptChanges();
            ultraGrid.DataSource = m_mapping;
            // Runs with the header checkbox in its default checked state, so pre-filled values are
            // header names.
            TryAutoMapping();
        }

        private void TryAutoMapping()
        {
            if (m_csvFileFieldNames == null)
                return;
            if (m_csvFileFieldNames.Length == 0)
                return;
            if (m_mapping == null)
                return;
            if (m_mapping.Rows.Count == 0)
                return;

            // Matching is exact and case-sensitive, so a header Name fills the Name row but a
            // header name does not.
            foreach (string element in m_csvFileFieldNames)
            {
                foreach (DataRow destinationRow in m_mapping.Rows)
                {
                    if (destinationRow[LIST_ITEM_FIELD_NAME] != null)
                    {
                        if (destinationRow[LIST_ITEM_FIELD_NAME].Equals(element))
                        {
                            destinationRow[CSV_COLUMN_NAME] = element;
                        }
                    }
                }
            }

            //try and map ItemName header when header equals Item Name
            if (string.IsNullOrWhiteSpace(m_mapping.Rows[ROW_VALUE][CSV_COLUMN_NAME].ToString()) &&
                        m_csvFileFieldNames.ToList().Contains("Item Name", StringComparer.OrdinalIgnoreCase))
            {                   
                // Stores the header's own spelling, such as ITEM NAME, so that it matches an entry
                // in the drop-down list and IndexOf finds it later.
                m_mapping.Rows[ROW_VALUE][CSV_COLUMN_NAME] = m_csvFileFieldNames.ToList().Where(oo => oo.Equals("Item Name", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            }
        }

        private void LoadCSVHeaders()
        {
            System.Collections.Generic.List<string> strings = new System.Collections.Generic.List<string>();
            // The empty first entry lets the user clear a pairing, which the index properties
            // report as -1.
            strings.Add(string.Empty);
            if (checkBoxHasHeader.Checked)
            {
                strings.AddRange(m_csvFileFieldNames);
            }
            else
            {
                // One label per CSV field, numbered from 1: with three fields the list is empty,
                // Column_1, Column_2, Column_3, where Column is the localized resource text.
                for (int numColumn = 1; numColumn <= m_csvFileFieldNames.Length; numColumn++)
                {
                    strings.Add($"{Properties.Resources.Column}_{numColumn}");
                }
            }

            var list = Infragistics.UltraGridHelper.GetDropdownItems(strings);
            ultraGrid.DisplayLayout.Bands[0].Columns[CSV_COLUMN_NAME].ValueList = list;
        }      

        private void UltraGrid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            try
            {                                
                ultraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
                // Destination names are fixed; only the Source column is editable, and only by
                // picking from its list.
                e.Layout.Bands[0].Columns[LIST_ITEM_FIELD_NAME].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;                
                e.Layout.Bands[0].Columns[CSV_COLUMN_NAME].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;

                // Must run after the Source column is styled as a drop-down list so the value list
                // has a column to attach to.
                LoadCSVHeaders();

                e.Layout.Bands[0].Columns[MAPPING_REQUIRED].Hidden = true;
                e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;

                //set the green color for required fields
                foreach(UltraGridRow oo in e.Layout.Rows)
                {
                    // Required rows turn green to match the green panel beside the warning label
                    // in the bottom bar.
                    if(Convert.ToBoolean(oo.Cells[MAPPING_REQUIRED].Value))
                    {
                        oo.Appearance.BackColor = System.Drawing.Color.LightGreen;
                    }
                    else
                    {
                        oo.Appearance.BackColor = System.Drawing.Color.White;
                    }
                }
            }
            catch(Exception oo)
            {
                Messaging.LogAndShowErrorMessage(oo);
            }
        }
        private void UltraGrid_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            try
            {
                var ddb = e.Cell.ValueListResolved as UltraDropDown;
                if (ddb != null)
                {
                    // Widens the drop-down to the column width so long field names are not cut
                    // off; failures are only logged because the list still opens.
                    ddb.DropDownWidth = e.Cell.Column.CellSizeResolved.Width;
                }
            }
            catch (Exception oo)
            {
                Logger.LogException(oo);
            }
        }

        private void ValueListItemMapping_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            try
            {
                // Only an OK close is checked; Cancel or the window's close button leaves without
                // validation.
                if(this.DialogResult == System.Windows.Forms.DialogResult.OK && this.CSVValueMappedField < 0)
                {
                    e.Cancel = true;
                    Messaging.ShowInformationMessage("All required fields must be mapped");
                }
            }
            catch(Exception oo)
            {
                Messaging.LogAndShowErrorMessage(oo);    
            }
        }

        private void checkBoxHasHeader_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Old selections are cleared because header names and generated labels never match
                // each other, so a stored value would not be in the new list.
                LoadCSVHeaders();
                
                foreach (DataRow destinationRow in m_mapping.Rows)
                {
                   destinationRow[CSV_COLUMN_NAME] = "";
                }
                
                // Auto-mapping only runs with headers, since generated labels never equal a
                // destination field name.
                if(CSVHasHeader)
                {
                    TryAutoMapping();
                }
            }
            catch(Exception oo)
            {
                Messaging.LogAndShowErrorMessage(oo);
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens when no handler is attached.
                this.MappingHelpButtonClicked?.Invoke(sender, e);
            }
            catch(Exception oo)
            {
                Messaging.LogAndShowErrorMessage(oo);
            }
        }
    }
}
