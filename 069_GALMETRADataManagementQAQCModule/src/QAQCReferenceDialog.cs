/*
 * A modal editor for the reference rows of the "REF_Method" table, where each row pairs a method
 * name and a chemical name with an optional MDL and holding time. Execute builds the grid columns,
 * fills them with LoadData and shows the form. OK runs ValidateData, then CheckDuplicates, then
 * SaveData, which clears the stored table through the runner and writes every grid row back.
 * Import first offers to save pending edits, then takes XML from QAQCImportData through
 * OnImportDone. It merges that XML into a copy of the stored table and rewrites the table. The
 * flag m_is_data_changed, set by edits, adds and deletes, decides whether the save prompt appears.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using GALMETRA.DataManagement.Data;
using System.Xml;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.QAQCModule.Resources;

namespace GALMETRA.DataManagement.QAQCModule
{
    public partial class QAQCReferenceDialog : Form
    {
        /// <summary>
        /// Supplies the settings dialog, the reference-validity check, the list of reference fields
        /// and the delete and insert calls on the stored table.
        /// </summary>
        private QAQCSQLRunner m_qaqcsql_runner;
        /// <summary>
        /// Set by cell validation, Add and Delete. ButtonImport_Click reads it to decide whether to
        /// offer a save first, and Import clears it once the table has been rewritten.
        /// </summary>
        private bool m_is_data_changed;
        /// <summary>
        /// Holds the XML passed back by the import dialog. ButtonImport_Click empties it before
        /// each import, so Import runs only when OnImportDone supplied data during that run.
        /// </summary>
        private string m_import_data = string.Empty;

        /// <summary>
        /// The grid has no columns until Execute runs. The handlers cast Columns[1] and Columns[2]
        /// to combo columns, so Execute must come before any of them fire.
        /// </summary>
        public QAQCReferenceDialog(QAQCSQLRunner qaqcsql_runner)
        {
            InitializeComponent();
            m_qaqcsql_runner = qaqcsql_runner;
        }

        #region Events Section

        private void ButtonSettings_Click(object sender, EventArgs e)
        {
            try
            {
                // The handler is attached before ShowDialog so that the column lists refresh while
                // the grid is still open, as soon as the settings dialog raises OnSettingsDone.
                using (var settings_dialog = new QAQCModelSettingsDialog(m_qaqcsql_runner))
                {
                    settings_dialog.OnSettingsDone += Qaqc_model_settings_dialog_OnSettingsDone;
                    settings_dialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Refills the method and chemical combo lists from the chosen fields' list values. It then
        /// puts back every value already in the grid, because a combo cell whose value is missing
        /// from its column's Items cannot display it.
        /// </summary>
        private void Qaqc_model_settings_dialog_OnSettingsDone(object sender, EventArgs e, Field methodsField, Field chemicalsField)
        {
            try
            {
                var dgcmcolumnMet = (DataGridViewComboBoxColumn)dataGridViewRef.Columns[1];
                var dgcmcolumnChem = (DataGridViewComboBoxColumn)dataGridViewRef.Columns[2];

                LoadLists(dgcmcolumnMet, methodsField);
                LoadLists(dgcmcolumnChem, chemicalsField);
                
                if (dataGridViewRef.Rows.Count > 0)
                {
                    int count_1 = dataGridViewRef.Rows.Count;
                    for (int x = 0; x < count_1; x++)
                    {
                        // Null cells become empty strings first, so that the ToString calls below
                        // cannot throw and an empty entry is added to the list.
                        if (dataGridViewRef.Rows[x].Cells[1].Value == null)
                            dataGridViewRef.Rows[x].Cells[1].Value = string.Empty;

                        if (dataGridViewRef.Rows[x].Cells[2].Value == null)
                            dataGridViewRef.Rows[x].Cells[2].Value = string.Empty;

                        string val_1 = dataGridViewRef.Rows[x].Cells[1].Value.ToString().Trim();
                        string val_2 = dataGridViewRef.Rows[x].Cells[2].Value.ToString().Trim();

                        if (!dgcmcolumnMet.Items.Contains(val_1))
                        {    
                            dgcmcolumnMet.Items.Add(val_1);
                        }
                        if (!dgcmcolumnChem.Items.Contains(val_2))
                        {    
                            dgcmcolumnChem.Items.Add(val_2);
                        }
                    }
                }
                // The warning strip shows when the methods field has no list, or when the
                // chemicals field has no list and is not the parameter short-name field. For
                // example, methods with a list plus chemicals set to Parameter.ShortName hides it.
                this.statusStrip.Visible = !methodsField.ListId.HasValue ||
                    ((!chemicalsField.ListId.HasValue) && (chemicalsField != Core.Data.KnownFields.Parameter.ShortName));
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Builds the five columns in the fixed order hidden ID, method, chemical, MDL and holding
        /// time. Indices 1 to 4 are hard-coded in every other method, so this order must not
        /// change.
        /// </summary>
        public void Execute()
        {
            //Set up a few properties for the DataGridView
            dataGridViewRef.AllowUserToAddRows = false;

            //Create and set up the columns.
            var dgcmcolumn0 = new DataGridViewComboBoxColumn();
            var dgcmcolumn2 = new DataGridViewComboBoxColumn();
            var dgcmcolumn3 = new DataGridViewTextBoxColumn();
            var dgcmcolumn4 = new DataGridViewTextBoxColumn();
            var idtxtbxclm = new DataGridViewTextBoxColumn();
            idtxtbxclm.Visible = false;
            idtxtbxclm.HeaderText = "ID";

            dgcmcolumn0.HeaderText = QAQCModuleResource.MethodName;
            dgcmcolumn2.HeaderText = QAQCModuleResource.ChemicalName;
            dgcmcolumn3.HeaderText = QAQCModuleResource.MDL;
            dgcmcolumn4.HeaderText = QAQCModuleResource.HoldingTime;

            //Add the columns to the DataGridView
            this.dataGridViewRef.Columns.Add(idtxtbxclm);
            this.dataGridViewRef.Columns.Add(dgcmcolumn0);
            this.dataGridViewRef.Columns.Add(dgcmcolumn2);
            this.dataGridViewRef.Columns.Add(dgcmcolumn3);
            this.dataGridViewRef.Columns.Add(dgcmcolumn4);

            // Sizing runs after all columns are added, because the width is divided by the column
            // count.
            ResizeColumns();
            // The status strip starts out visible whenever the runner reports the project
            // references as invalid.
            this.statusStrip.Visible = !m_qaqcsql_runner.ProjectReferencesAreValid();
            LoadData();
            this.ShowDialog();
        }


        private void ParseWords(ref List<string> lst, string line)
        {
            string delimiter = " ";
            string buffer_string = string.Empty;
            for (int i1 = 0; i1 < line.Length; i1++)
            {
                if (line[i1].ToString() == "[")
                    continue;

                if (line[i1].ToString() != "]")
                    buffer_string = buffer_string + line[i1].ToString();
                else
                    buffer_string = buffer_string + " ";
            }

            Int32 length = buffer_string.Length;
            char[] allchr = new char[length];
            buffer_string.CopyTo(0, allchr, 0, length);

            string s1 = "";
            for (int i = 0; i < allchr.Length; i++)
            {
                if (allchr[0].ToString() == delimiter)
                    continue;

                if (allchr[i].ToString() != delimiter)
                    s1 = s1 + allchr[i].ToString();
                else
                {
                    if (s1.Trim() != string.Empty)
                        lst.Add(s1);

                    s1 = "";
                }
            }
            lst.Add(s1);
        }

        /// <summary>
        /// Replaces the column's items with the field's list values. Callers must add back the
        /// values already in cells afterwards.
        /// </summary>
        private void LoadLists(DataGridViewComboBoxColumn column, Field field)
        {
            var lst = field.GetListValues(false);
            column.Items.Clear();
            foreach (var item in lst)
            {
                column.Items.Add(item);
            }
        }

        /// <summary>
        /// Switching the editing combo to DropDown style lets the user type a value that is not in
        /// the list, instead of only picking one.
        /// </summary>
        private void dataGridViewRef_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                // Allow current cell values to be added to combo box data source
                if (e.Control.GetType() == typeof(DataGridViewComboBoxEditingControl))
                {
                    ((DataGridViewComboBoxEditingControl)e.Control).DropDownStyle = ComboBoxStyle.DropDown;
                }
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Adds a newly typed method or chemical to its column's items and writes it back to the
        /// cell. Without this, a combo cell would reject a value outside its list.
        /// </summary>
        private void dataGridViewRef_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                // Only add new values to combo box when cell value changes
                if (e.ColumnIndex == this.dataGridViewRef.Columns[1].Index)
                {
                    var cb = (DataGridViewComboBoxColumn)dataGridViewRef.Columns[1];
                    if (!cb.Items.Contains(e.FormattedValue.ToString()))
                    {
                        cb.Items.Add(e.FormattedValue);
                        dataGridViewRef.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = e.FormattedValue;
                    }
                }
                if (e.ColumnIndex == this.dataGridViewRef.Columns[2].Index)
                {
                    var cb = (DataGridViewComboBoxColumn)dataGridViewRef.Columns[2];
                    if (!cb.Items.Contains(e.FormattedValue.ToString()))
                    {
                        cb.Items.Add(e.FormattedValue);
                        dataGridViewRef.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = e.FormattedValue;
                    }
                }
                // This is reached on every validation of any cell, whether or not its value
                // changed, so just moving between cells marks the data as changed.
                m_is_data_changed = true;
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        
        /// <summary>
        /// Copies table column k into grid column k, so the table's columns must come in the same
        /// order as the grid's: ID, method, chemical, MDL, holding time. All rows are added in one
        /// call and then filled.
        /// </summary>
        private void LoadData()
        {
            var dt = DataManagement.Core.Services.CoreServices.Data.General.GetTable("REF_Method");
            if (dt.Rows.Count == 0)
            return;

            dataGridViewRef.Rows.Add(dt.Rows.Count);
            for (int y = 0; y < dt.Rows.Count; y++)
            {
                for (int k = 0; k < dt.Columns.Count; k++)
                {
                    // A DBNull value turns into an empty string here, so blank database fields
                    // show as empty cells.
                    string storedVal = dt.Rows[y][k].ToString();
                    // Each stored value is added to the combo column's items before it is
                    // assigned, so that the cell accepts it.
                    if (dataGridViewRef.Columns[k] is DataGridViewComboBoxColumn)
                    {
                        var dgvCb0 = (DataGridViewComboBoxColumn)dataGridViewRef.Columns[k];
                        if (!dgvCb0.Items.Contains(storedVal))
                            dgvCb0.Items.Add(storedVal);
                    }
                    dataGridViewRef.Rows[y].Cells[k].Value = storedVal;
                }
            }
        }
        
        /// <summary>
        /// Appends one blank row. Its combo cells stay null until filled, which ValidateData then
        /// reports as blank.
        /// </summary>
        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                dataGridViewRef.Rows.Add(1);
                m_is_data_changed = true;
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        
        private void ButtonDel_Click(object sender, EventArgs e)
        {
            try
            {
                bool is_data_changed = false;
                foreach (DataGridViewRow row in dataGridViewRef.SelectedRows)
                {
                    dataGridViewRef.Rows.Remove(row);
                    is_data_changed = true;
                }
                // Once set, the flag stays set. A Delete that removes nothing does not clear an
                // earlier change.
                m_is_data_changed = m_is_data_changed || is_data_changed;
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        
        /// <summary>
        /// Checks the grid row by row and stops at the first bad cell, which it reports and whose
        /// row it selects. Method and chemical must be non-blank after trimming. MDL and holding
        /// time may be blank, but otherwise must convert to double using the current culture.
        /// </summary>
        private bool ValidateData()
        {
            for (int y = 0; y < dataGridViewRef.Rows.Count; y++)
            {
                for (int x = 0; x < dataGridViewRef.Columns.Count; x++)
                {
                    // The hidden ID column is recognised only by the header text "ID" set in
                    // Execute.
                    if (dataGridViewRef.Columns[x].HeaderText == "ID")
                        continue;

                    if (dataGridViewRef.Columns[x] is DataGridViewComboBoxColumn)
                    {
                        if (dataGridViewRef.Rows[y].Cells[x].Value == null)
                        {
                            MessageBox.Show(QAQCModuleResource.CannotBeBlank, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            dataGridViewRef.Rows[y].Selected = true;
                            return false;
                        }
                        if (dataGridViewRef.Rows[y].Cells[x].Value.ToString().Trim() == string.Empty)
                        {
                            MessageBox.Show(QAQCModuleResource.CannotBeBlank, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            dataGridViewRef.Rows[y].Selected = true;
                            return false;
                        }
                    }
                    else
                    {
                        // Only string values are checked. A null or whitespace-only cell, or one
                        // holding a non-string value, counts as blank and is skipped.
                        if (string.IsNullOrWhiteSpace(dataGridViewRef.Rows[y].Cells[x].Value as string))
                            continue;
                        var cell_value = dataGridViewRef.Rows[y].Cells[x].Value.ToString().Trim();
                        try
                        {
                            Convert.ToDouble(cell_value);
                        }
                        catch
                        {
                            MessageBox.Show(QAQCModuleResource.MustBeNumeric, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            dataGridViewRef.Rows[y].Selected = true;
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// Rejects two rows whose trimmed method and chemical, joined together, match regardless of
        /// case. For example, "M1"/"Lead" in row 0 and "m1"/"LEAD" in row 2 flags row 2. It relies
        /// on ValidateData having run first, so that those cells are not null.
        /// </summary>
        private bool CheckDuplicates()
        {
            if (dataGridViewRef.Rows.Count == 0) 
                return true;

            var lst = new List<string>();
            // Row 0 seeds the list, and the loop starts at row 1.
            var val1 = dataGridViewRef.Rows[0].Cells[1].Value.ToString().Trim();
            var val2 = dataGridViewRef.Rows[0].Cells[2].Value.ToString().Trim();
            lst.Add(val1 + val2);
            int count = dataGridViewRef.Rows.Count;
            for (int k = 1; k < count; k++)
            {
                val1 = dataGridViewRef.Rows[k].Cells[1].Value.ToString().Trim();
                val2 = dataGridViewRef.Rows[k].Cells[2].Value.ToString().Trim();
                var newValue = val1 + val2;
                if (lst.Contains(newValue, StringComparer.OrdinalIgnoreCase))
                {
                    MessageBox.Show(QAQCModuleResource.YouHaveDuplicate, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    dataGridViewRef.Rows[k].Selected = true;
                    return false;
                }
                lst.Add(newValue);
            }
            return true;
        }
        
        /// <summary>
        /// The dialog closes only after a save succeeds. A failed check returns and keeps it open,
        /// and an exception from SaveData is logged and also keeps it open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                var isOk = ValidateData();
                if (isOk)
                {
                    isOk = CheckDuplicates();
                }
                if (isOk)
                {
                    SaveData();
                }
                else
                {
                    return;
                }
                this.Close();
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        
        /// <summary>
        /// Replaces the whole stored table. The existing rows are deleted, then each grid row is
        /// inserted with a fresh ID from 1 to n in grid order, and the hidden ID column is ignored.
        /// </summary>
        private void SaveData()
        {
            m_qaqcsql_runner.DeleteRefTableData();
            int k = 1;
            for (int x = 0; x < dataGridViewRef.Rows.Count; x++)
            {
                string New_ID_str = k.ToString();
                // Method and chemical are saved untrimmed. MDL and holding time below are trimmed,
                // and null becomes an empty string.
                string New_Method_name = dataGridViewRef.Rows[x].Cells[1].Value.ToString();
                string New_Chemical_Name = dataGridViewRef.Rows[x].Cells[2].Value.ToString();
                string _MDL;
                if (dataGridViewRef.Rows[x].Cells[3].Value == null)
                    _MDL = string.Empty;
                else
                    _MDL = dataGridViewRef.Rows[x].Cells[3].Value.ToString().Trim();

                string _Holding_Time;
                if (dataGridViewRef.Rows[x].Cells[4].Value == null) 
                    _Holding_Time = string.Empty; 
                else
                    _Holding_Time = dataGridViewRef.Rows[x].Cells[4].Value.ToString().Trim();

                m_qaqcsql_runner.SaveRefTableData(New_ID_str, New_Method_name, New_Chemical_Name, _MDL, _Holding_Time);
                k++;
            }
        }
        
        /// <summary>
        /// Shares the grid width equally among the visible columns, skipping the hidden ID column
        /// at index 0. The text columns are 40 pixels narrower. For example, width 800 with five
        /// columns gives 800 / 4 = 200 for the combo columns and 160 for the text columns.
        /// </summary>
        private void ResizeColumns()
        {
            // The division is done on integers before the result becomes a double, so any
            // remainder is dropped. For example, 803 / 4 gives 200.
            double columnWidth = dataGridViewRef.Size.Width / (dataGridViewRef.Columns.Count - 1);
            for (int k = 1; k < dataGridViewRef.Columns.Count; k++)
            {
                if (dataGridViewRef.Columns[k] is DataGridViewComboBoxColumn)
                {
                    dataGridViewRef.Columns[k].Width = (int)columnWidth;
                }
                else
                {
                    dataGridViewRef.Columns[k].Width = ((int)columnWidth) - 40;
                }
            }
        }
        
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        
        private void ButtonImport_Click(object sender, EventArgs e)
        {
            // The wait cursor is reset in the finally block, which also runs on each early return
            // below.
            Cursor = Cursors.WaitCursor;

            try
            {
                // Choosing Cancel in this prompt skips the save, but the import still goes ahead.
                // Import rebuilds from the stored table and reloads the grid, so unsaved grid
                // edits are replaced.
                if (m_is_data_changed)
                {
                    if (MessageBox.Show(QAQCModuleResource.SaveData, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        var isOk = ValidateData();
                        if (isOk)
                        {
                            isOk = CheckDuplicates();
                        }
                        if (isOk)
                        {
                            SaveData();
                        }
                        else
                        {
                            // A failed validation or duplicate check stops the import and leaves
                            // the grid as it is.
                            return;
                        }
                    }
                }

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string filename = openFileDialog1.FileName;
                    MSACEEEngineChecker eng = new MSACEEEngineChecker();
                    bool IsAccessEngineInstalled = eng.ISMSACEEEngineInstalled();

                    var arr1 = System.IO.Path.GetExtension(filename);
                    arr1 = arr1.Trim().ToLower();

                    // Only .xlsx files need the Access database engine. Without it the checker
                    // dialog is shown and the import stops. Other files go ahead, and the engine
                    // flag is passed on to the import dialog.
                    if (IsAccessEngineInstalled == false)
                        if (arr1 == ".xlsx") { eng.ShowDialog(); return; }

                    var refrnce_fields = GetReferencesFields();

                    QAQCImportData qaqc_imp_dlg = new QAQCImportData();
                    qaqc_imp_dlg.OnImportDone += QAQC_imp_dlg_OnImportDone;
                    // The field is cleared before Execute, so leftover data from an earlier import
                    // cannot start Import.
                    m_import_data = string.Empty;
                    qaqc_imp_dlg.Execute(refrnce_fields, filename, IsAccessEngineInstalled);
                    // after the import file is saved, the m_import_data will have 
                    // value so we can proceed with import
                    if (m_import_data != string.Empty)
                        Import();
                }
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        #endregion Events Section

        #region Utility Methods
        /// <summary>
        /// Merges the imported items into an XML copy of the stored table and then rewrites the
        /// table from that copy. Items are matched on their lower-cased method and chemical keys. A
        /// match updates only MDL and holding time, and an item with no match is appended.
        /// </summary>
        private void Import()
        {
            XmlDocument target_xml = GetTargetDocument();
            XmlDocument ref_xml = new XmlDocument();
            ref_xml.LoadXml(m_import_data);
            XmlNodeList nodelst1 = ref_xml.DocumentElement.SelectNodes("Item");
            for (int i = 0; i < nodelst1.Count; i++)
            {
                var itm = (XmlElement)nodelst1.Item(i);
                var Method_Name = itm.GetAttribute("MethodName");
                var Chemical_Name = itm.GetAttribute("ChemicalName");
                var MDL = itm.GetAttribute("MDL");
                var Hold_Time = itm.GetAttribute("HoldingTime");
                var Method_Key = itm.GetAttribute("MethodName_Key");
                var Chemical_Key = itm.GetAttribute("ChemicalName_Key");

                // Items whose method or chemical is the placeholder "NULL" are skipped, so an
                // incomplete imported row is never inserted or matched.
                if (Method_Name == "NULL" || Chemical_Name == "NULL")
                    continue;

                var existing_item = FindItem(target_xml, Method_Key, Chemical_Key);
                if (existing_item == null)
                {
                    // not exist so insert
                    var new_item = target_xml.CreateElement("Item");
                    new_item.SetAttribute("MethodName", Method_Name);
                    new_item.SetAttribute("ChemicalName", Chemical_Name);
                    new_item.SetAttribute("MDL", MDL);
                    new_item.SetAttribute("HoldingTime", Hold_Time);
                    // Appended items have no _Key attributes, so FindItem cannot match them again
                    // during this merge.
                    target_xml.DocumentElement.AppendChild(new_item);
                }
                else
                {
                    // it exist so update
                    existing_item.SetAttribute("MDL", MDL);
                    existing_item.SetAttribute("HoldingTime", Hold_Time);
                }
            }
            SaveAfterImport(target_xml);
            // data imported set the IsChanged to false
            m_is_data_changed = false;
        }
        /// <summary>
        /// Returns the first Item element whose MethodName_Key and ChemicalName_Key equal the given
        /// keys by exact string comparison, or null if none does. The target's keys are stored
        /// lower-cased by GetTargetDocument.
        /// </summary>
        private XmlElement FindItem(XmlDocument target_xml, string method_key, string chemical_key)
        {
            foreach (XmlNode node in target_xml.DocumentElement.SelectNodes("Item"))
            {
                var element = node as XmlElement;
                if (element == null)
                    continue;
                if (element.HasAttribute("MethodName_Key") && element.GetAttribute("MethodName_Key") == method_key &&
                    element.HasAttribute("ChemicalName_Key") && element.GetAttribute("ChemicalName_Key") == chemical_key)
                    return element;
            }
            return null;
        }
        /// <summary>
        /// The field names from the runner are passed to the import dialog as the reference columns
        /// to map.
        /// </summary>
        private List<string> GetReferencesFields()
        {
            return m_qaqcsql_runner.GetQAQCRefFields();
        }
        
        /// <summary>
        /// Called by the import dialog with its result XML, which ButtonImport_Click checks after
        /// Execute returns.
        /// </summary>
        private void QAQC_imp_dlg_OnImportDone(object sender, string import_data)
        {
            try
            {
                m_import_data = import_data;
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
        /// <summary>
        /// Turns each table row into an Item element with one attribute per column, named after the
        /// column, plus a lower-cased "_Key" copy. Empty values are stored as "NULL". Import and
        /// SaveAfterImport read the names MethodName, ChemicalName, MDL and HoldingTime, so the
        /// table columns must use those names.
        /// </summary>
        private XmlDocument GetTargetDocument()
        {
            // create and load xml doc for target
            var xmldoc = "<?xml version='1.0'?><Root/>";
            XmlDocument target_xml = new XmlDocument();
            target_xml.LoadXml(xmldoc);
            // load new values to xml
            var dt = DataManagement.Core.Services.CoreServices.Data.General.GetTable("REF_Method");
            for (int k = 0; k < dt.Rows.Count; k++)
            {
                var item = target_xml.CreateElement("Item");
                for (int x = 0; x < dt.Columns.Count; x++)
                {
                    var fld_name = dt.Columns[x].ColumnName;
                    var fld_data = dt.Rows[k][x].ToString().Trim();
                    if (fld_data == string.Empty)
                        fld_data = "NULL";
                    item.SetAttribute(fld_name, fld_data);
                    item.SetAttribute(fld_name + "_Key", fld_data.ToLower());
                }
                target_xml.DocumentElement.AppendChild(item);
            }
            return target_xml;

        }
        /// <summary>
        /// Clears the stored table and writes every Item back with IDs 1 to n in document order. It
        /// then empties the grid and reloads it from the table, so the grid shows exactly what was
        /// saved.
        /// </summary>
        private void SaveAfterImport(XmlDocument target_xml)
        {
            m_qaqcsql_runner.DeleteRefTableData();
            string store_id;
            string method;
            string chemical;
            string mdl;
            string holding;

            var arr0 = target_xml.DocumentElement.SelectNodes("Item");
            int k = 1;
            for (int i = 0; i < arr0.Count; i++)
            {
                store_id = k.ToString();
                method = ((XmlElement)arr0.Item(i)).GetAttribute("MethodName");
                chemical = ((XmlElement)arr0.Item(i)).GetAttribute("ChemicalName");
                mdl = ((XmlElement)arr0.Item(i)).GetAttribute("MDL");
                holding = ((XmlElement)arr0.Item(i)).GetAttribute("HoldingTime");

                // MDL and holding time become empty when they are "NULL" or do not convert to a
                // number. For example, "0.5" is kept and "n/a" is saved as empty.
                if (mdl == "NULL")
                    mdl = string.Empty;
                else if (!IsNumericValue(mdl))
                    mdl = string.Empty;

                if (holding == "NULL")
                    holding = string.Empty;
                else if (!IsNumericValue(holding))
                    holding = string.Empty;

                m_qaqcsql_runner.SaveRefTableData(store_id, method, chemical, mdl, holding);
                k++;
            }

            while (dataGridViewRef.Rows.Count > 0)
                dataGridViewRef.Rows.RemoveAt(0);

            LoadData();
        }
        private bool IsNumericValue(string value)
        {
            try
            {
                Convert.ToDouble(value);
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion Utility Methods


    }

}
