/*
 * Turns this control into a wizard step that previews mapped chemistry data and then writes it to
 * the database. When the control becomes visible, the table mapped in DataMappingFormat is copied
 * into a preview grid, with base64 image columns decoded into pictures, and a second tab is built
 * for a mapped parent table. PerformValidation drives the import. Import opens a transaction, and
 * SemiImport then inserts missing stations, then missing parent records, then the selected table
 * itself, committing only when no stage fails or throws and rolling back otherwise. Rows are
 * skipped, replaced or updated according to error texts already attached to them, and per-row
 * insert failures are written back to the row and the error list. Station names become IDs through
 * two dictionaries shared by these steps, which is why stations are inserted first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Infragistics;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WinForms;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.DomainModel.Interface;
using GALMETRA.DataManagement.ImportChemicalData.Properties;
using GALMETRA.DataManagement.Infrastructure.Library;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Resources = GALMETRA.DataManagement.ImportChemicalData.Properties.Resources;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    public class UserControlValidateData : MyWizardControlTabs, IStationDisambiguator
    {
        /// <summary>
        /// Grid created at runtime for the parent-table tab. A new one is built each time the
        /// control is shown with a parent mapping.
        /// </summary>
        private UltraGrid m_ultraGridParent;
        /// <summary>
        /// Record-count label on the parent tab, placed at the same location as labelNRecords on
        /// the first tab.
        /// </summary>
        private Label m_labelNRecordsParent;
        /// <summary>
        /// Maps station name to ID for stations inserted by the parameterless
        /// InsertNewStationsIntoDB during the current import. It stays null until that method runs.
        /// GetStationId checks it after the cache, so names inserted earlier in the same
        /// transaction resolve to their new IDs. It uses the default case-sensitive comparer.
        /// </summary>
        private Dictionary<string, int> m_stationNamesAddedInThisTransaction;

        private IContainer components;
        private Panel panelTop;
        private Label labelStep3;
        private PictureBox pictureBox1;
        private Panel panelClient;
        private GroupBox groupBoxErrors;
        private GroupBox groupBoxDataPreview;
        private ListBox listBoxErrors;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem copyToClipboardToolStripMenuItem;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private Label labelNRecords;
        private UltraGrid ultraGridPreview;

        public List<GALMETRA.DataManagement.EDDTemplate.UnitItem> UnitItems { get; set; }
        /// <summary>
        /// Supplies the Parameter_Id dropdown in sample analysis grids. When it is null or empty,
        /// that column keeps showing raw IDs.
        /// </summary>
        public List<GALMETRA.DataManagement.EDDTemplate.ParameterItem> ParameterItems { get; set; }

        public string ZALNEVEXProjectFile { get; set; }

        /// <summary>
        /// VisibleChanged does nothing while this is null, and Clear empties and disposes its
        /// SelectedDataTable.
        /// </summary>
        public FileFormat FileData { get; set; }

        /// <summary>
        /// Copied into the error list each time the control is shown, so it must be non-null by
        /// then; otherwise the handler's catch reports the exception.
        /// </summary>
        public List<string> LogErrors { get; set; }

        /// <summary>
        /// Holds the mapped tables, field mappings, missing stations and foreign keys, and import
        /// options. Almost every method reads it, and several methods change its tables in place.
        /// </summary>
        public DataFormat DataMappingFormat { get; set; }

        /// <summary>
        /// Applied on every visibility change, including when the control is being hidden.
        /// </summary>
        public bool HideHeader { get; set; }

        /// <summary>
        /// Caches station name to ID, filled by GetStationId from service lookups. Keys are
        /// compared case-insensitively under the current culture. Nothing in this class clears it,
        /// so entries last for the life of the control.
        /// </summary>
        private Dictionary<string, int> m_stationIdNameList = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
        
        public UserControlValidateData()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Calls the visibility handler directly with null arguments so the preview can be rebuilt
        /// on demand. The handler still returns early unless Visible is true.
        /// </summary>
        public void InitializeVariables()
        {
            UserControlValidateData_VisibleChanged(null, null);
        }

        /// <summary>
        /// Decodes the base64 text into bytes and builds a Bitmap from a MemoryStream over them.
        /// The stream is left open because a GDI+ bitmap keeps reading from its source stream.
        /// Invalid base64 or non-image bytes throw, and the caller catches this per row.
        /// </summary>
        public Bitmap StringToImage(string inputString)
        {
            var imageBytes = Convert.FromBase64String(inputString);
            var ms = new MemoryStream(imageBytes);
            return new Bitmap(ms);
        }

        /// <summary>
        /// A column counts as an image when its extended property "templateDataType" exists and,
        /// converted to Int16, equals DataType.Image.
        /// </summary>
        private bool IsImageColumn(DataColumn column)
        {
            return column.ExtendedProperties.ContainsKey("templateDataType") &&
                   Convert.ToInt16(column.ExtendedProperties["templateDataType"]) == (int) DataType.Image;
        }

        /// <summary>
        /// Works on a copy of SelectedTableMapped, so preview-only columns never reach the table
        /// that gets imported. For each image column it adds "&lt;name&gt;_image" of type Image,
        /// filled with decoded bitmaps. The source column name goes into addedColumnNames once per
        /// row that decoded, so a name can repeat. For example, column Photo with two valid rows
        /// yields Photo_image and the list {Photo, Photo}.
        /// </summary>
        private DataTable AddSupportForBase64Images(out IList<string> addedColumnNames)
        {
            var temp = DataMappingFormat.SelectedTableMapped.Copy();
            addedColumnNames = new List<string>();

            foreach (DataColumn c in DataMappingFormat.SelectedTableMapped.Columns)
            {
                if (IsImageColumn(c))
                {
                    var imageColumnName = c.ColumnName + "_image";
                    temp.Columns.Add(imageColumnName, typeof(Image));

                    foreach (DataRow row in temp.Rows)
                    {
                        // Empty cells come back as DBNull rather than null, so they reach the
                        // decoder as empty text, fail to form a bitmap and end in the catch below.
                        if (row[c.ColumnName] != null)
                        {
                            try
                            {
                                row[imageColumnName] = StringToImage(row[c.ColumnName].ToString());
                                temp.Columns[c.ColumnName].Caption = c.ColumnName;
                                addedColumnNames.Add(c.ColumnName);
                            }
                            catch (Exception ex)
                            {
                                Logger.LogException(ex, "invalid image");
                            }
                        }
                    }
                }
            }

            return temp;
        }

        /// <summary>
        /// Rebuilds the whole preview each time the control becomes visible. It fills the error
        /// list, binds the image-enhanced copy to the grid, sets the table name and record count,
        /// then rebuilds the optional parent tab. Any exception is shown to the user, and the wait
        /// cursor is always restored in finally.
        /// </summary>
        private void UserControlValidateData_VisibleChanged(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                // Set before the visibility check so HideHeader also takes effect when the control
                // is hidden.
                panelTop.Visible = !HideHeader;

                if (!Visible)
                {
                    return;
                }

                // this should never be the case but just to be safe ...
                if (FileData == null)
                {
                    return;
                }

                // The list is replaced rather than appended to, so messages from an earlier visit
                // do not pile up.
                listBoxErrors.Items.Clear();
                listBoxErrors.Items.AddRange(LogErrors.ToArray());

                IList<string> addedColumnNames;
                var temp = AddSupportForBase64Images(out addedColumnNames);
                ultraGridPreview.DataSource = temp;

                // Swaps each base64 text column for its picture column. The original is hidden and
                // the image column takes its caption and image style. Repeated names in the list
                // just apply the same settings again.
                foreach (var c in addedColumnNames)
                {
                    ultraGridPreview.DisplayLayout.Bands[0].Columns[c].Hidden = true;
                    ultraGridPreview.DisplayLayout.Bands[0].Columns[c + "_image"].Header.Caption = c;
                    ultraGridPreview.DisplayLayout.Bands[0].Columns[c + "_image"].DataType = typeof(Image);
                    ultraGridPreview.DisplayLayout.Bands[0].Columns[c + "_image"].Style = ColumnStyle.Image;
                }

				// Runs after the image columns are set up, formatting the grid against the
				// template's definition of the selected table.
				UltraGridFormatter.Format(ultraGridPreview, temp, DataMappingFormat.SelectedTable);

                ultraGridPreview.DisplayLayout.Override.CellClickAction = CellClickAction.CellSelect;
                tabControl1.TabPages[0].Text = DataMappingFormat.SelectedTable.Name;

                if (DataMappingFormat.SelectedTableMapped != null)
                {
                    labelNRecords.Text = string.Format(Resources.Records, DataMappingFormat.SelectedTableMapped.Rows.Count);
                }

                // Removes every tab after the first, counting down so the remaining indices stay
                // valid. With three tabs, index 2 goes first, then index 1. Without this, each
                // showing would add another parent tab.
                for (int i = tabControl1.TabPages.Count; i > 1; i--)
                {
                    tabControl1.TabPages.RemoveAt(i - 1);
                }

                // The parent grid is built from scratch and shares the InitializeLayout handler,
                // so it gets the same read-only and dropdown rules. It also copies the preview
                // grid's size, anchor and position.
                if (DataMappingFormat.UserChooseToMapParent)
                {
                    tabControl1.TabPages.Add(DataMappingFormat.ParentTableMapped.TableName);
                    m_ultraGridParent = new UltraGrid();
                    m_ultraGridParent.InitializeLayout += UltraGridPreview_InitializeLayout;
                    SetDataGridViewDefaultSettings(m_ultraGridParent);
                    tabControl1.TabPages[1].Controls.Add(m_ultraGridParent);
                    m_labelNRecordsParent = new Label { Location = labelNRecords.Location };
                    tabControl1.TabPages[1].Controls.Add(m_labelNRecordsParent);

                    m_ultraGridParent.DataSource = DataMappingFormat.ParentTableMapped;

                    m_labelNRecordsParent.Text = string.Format(Resources.Records, DataMappingFormat.ParentTableMapped.Rows.Count);
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Acts only on SelectedTableMapped of a sample analysis table when DBSamples is non-empty.
        /// It replaces sample names in Sample_Id with database IDs, changing the column to int. For
        /// example, a row holding "S-01" with DBSamples {"S-01": 42} ends up with Sample_Id 42. The
        /// table is changed in place; the ref parameter is never reassigned.
        /// </summary>
        private void UpdateSampleIdIfNeeded(ref DataTable dataTable)
        {
            if (!DataMappingFormat.SelectedTable.IsSampleAnalysisTable() || DataMappingFormat.DBSamples.Count == 0 ||
                dataTable != DataMappingFormat.SelectedTableMapped)
            {
                return;
            }

            // Renaming the old column and re-adding one under the same name keeps the column name
            // while changing its type. Names absent from DBSamples leave DBNull in the new column.
            dataTable.Columns["Sample_Id"].ColumnName = "Name";
            dataTable.Columns.Add("Sample_Id", typeof(int));

            foreach (DataRow r in dataTable.Rows)
            {
                var sampleName = r["Name"].ToString();
                if (DataMappingFormat.DBSamples.ContainsKey(sampleName))
                {
                    r["Sample_Id"] = DataMappingFormat.DBSamples[sampleName];
                }
            }
            dataTable.AcceptChanges();
            dataTable.Columns.Remove("Name");

        }

        /// <summary>
        /// Copies size, anchor and location from the designer-built preview grid so the runtime
        /// grid fills the same area in its tab.
        /// </summary>
        private void SetDataGridViewDefaultSettings(UltraGrid dgv)
        {
            dgv.Size = ultraGridPreview.Size;
            dgv.Anchor = ultraGridPreview.Anchor;
            dgv.Location = ultraGridPreview.Location;
        }

        /// <summary>
        /// Wizard validation hook that performs the import. It returns false when there are no rows
        /// or the import fails. On success it writes a summary framed by dashed lines into the
        /// error list and shows it in a message box.
        /// </summary>
        public override bool PerformValidation()
        {
            // data is already validated
            if (DataMappingFormat.SelectedTableMapped.Rows.Count <= 0)
            {
                // Stops before any transaction is begun.
                MessageBox.Show(Resources.msgNoDataToBeImported, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Cleared so that after the import the list shows only import-time row failures and
            // the summary.
            listBoxErrors.Items.Clear();

            var recordsAdded = 0;
            var recordsUpdated = 0;

            if (Import(out recordsAdded, out recordsUpdated))
            {
                // The third figure is the total number of mapped rows, so added plus updated can
                // be smaller when rows were skipped.
                var messageAfterImport = string.Format(Resources.msgRecordsImporteds,
                                                      recordsAdded.ToString(), recordsUpdated.ToString(), DataMappingFormat.SelectedTableMapped.Rows.Count);
                listBoxErrors.Items.Add("----------------------------------------");
                listBoxErrors.Items.Add(messageAfterImport);
                listBoxErrors.Items.Add("----------------------------------------");
                MessageBox.Show(messageAfterImport, Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs the three import stages in order inside a transaction the caller must already have
        /// begun. It never begins or commits one itself. If a stage returns false or throws, the
        /// counters are set to 0 and the transaction is rolled back in finally. Exceptions are
        /// rethrown after that.
        /// </summary>
        public bool SemiImport(out int recordsImported, out int recordsUpdated)
        {
            var success = true;

            recordsImported = 0;
            recordsUpdated = 0;

            try
            {
                

                // Stations go first so GetStationId can find them in
                // m_stationNamesAddedInThisTransaction when parent and selected rows are written.
                if (HasNewStationsToBeIncluded())
                {
                    InsertNewStationsIntoDB();
                }

                // Parent records are written before the selected table so its foreign key values
                // refer to rows already in the database.
                if (DataMappingFormat.FKsMissingOnDBByTable != null &&
                    DataMappingFormat.FKsMissingOnDBByTable.Count > 0)
                {
                    if (!InsertParentRecordIntoDB())
                    {
                        success = false;
                        return false;
                    }
                }

                if (!InsertTheActualSelectedTable(out recordsImported, out recordsUpdated))
                {
                    success = false;
                    return false;
                }
            }
            catch (Exception)
            {
                // Marks failure so finally rolls back, then rethrows the original exception.
                success = false;
                throw;
            }
            finally
            {
                if (!success)
                {
                    try
                    {
                        // setting this to 0 when rolling back
                        recordsImported = 0;
                        recordsUpdated = 0;

                        CoreServices.Data.General.RollbackTransaction();
                    }
                    catch (Exception ex1)
                    {
                        // A failing rollback is only logged, so the original exception or false
                        // result still reaches the caller.
                        var selectedTableName = "";
                        if (DataMappingFormat != null && DataMappingFormat.SelectedTable != null)
                        {
                            selectedTableName = DataMappingFormat.SelectedTable.Name;
                        }
                        Logger.LogException(ex1,
                                            string.Format("error when rolling back semi import of table '{0}'...",
                                                          selectedTableName));
                    }
                }

                ultraGridPreview.Refresh();
            }

            return success;
        }

        /// <summary>
        /// Wraps SemiImport in a transaction and commits only when it returns true. Rollback for
        /// both failure paths happens inside SemiImport, so this method has nothing to undo.
        /// </summary>
        public bool Import(out int recordsAdded, out int recordsUpdated)
        {
            CoreServices.Data.General.BeginTransaction();
            var success = SemiImport(out recordsAdded, out recordsUpdated);
            
            if (success)
            {
                CoreServices.Data.General.CommitTransaction();
            }

            return success;
        }

        /// <summary>
        /// Inserts a station row and a pstation link row for each name in StationsMissingOnDB, and
        /// records each new name and ID for GetStationId.
        /// </summary>
        private void InsertNewStationsIntoDB()
        {
            if (IgnoreNotExistentStations())
            {
                return;
            }
            var fields = new[] { "id", "name" };
            var fieldsFKs = new[] { "ID", "SID", "prj_sys" };

            m_stationNamesAddedInThisTransaction = new Dictionary<string, int>();
            foreach (var stationName in DataMappingFormat.StationsMissingOnDB)
            {
                var values = new string[2];
                var valuesFKs = new string[3];
                // When names are not the key, the missing value is itself the ID and must parse as
                // an int. The name is derived from it: 17 becomes ID 17 with name Station_17.
                if (!DataMappingFormat.UseStationNameAsKey)
                {
                    //if ID is not included as key just set the Name field
                    values[0] = stationName;
                    values[1] = "Station_" + stationName;
                }
                else
                {
                    // When names are the key, a fresh ID comes from the data service and the
                    // missing value is stored as the name.
                    values[0] = CoreServices.Data.General.GetNextValidId(KnownFields.Station.Id).ToString();
                    values[1] = stationName;
                }

                // Dictionary.Add throws on a repeated name, which aborts the import and triggers
                // rollback in SemiImport.
                m_stationNamesAddedInThisTransaction.Add(values[1], Convert.ToInt32(values[0]));

                // The link row places the project ID in both ID and prj_sys and the station ID in
                // SID.
                valuesFKs[0] = ProjectID;
                valuesFKs[1] = values[0];
                valuesFKs[2] = ProjectID;
                CoreServices.Data.General.InsertDataIntoDB("station", fields, values);
                CoreServices.Data.General.InsertDataIntoDB("pstation", fieldsFKs, valuesFKs);
            }
        }

        /// <summary>
        /// Insert-or-update for a single row of a station-table import. The station is looked up by
        /// the value under "Name". If none exists, a new one is inserted with a generated ID and a
        /// project link. Otherwise the existing station is updated with the mapped fields.
        /// </summary>
        private void InsertNewStationsIntoDB(string[] fields, object[] values)
        {
            string[] fullFields = null;
            object[] fullValues = null;
            var indexOfName = Array.IndexOf(fields, "Name");
            // Passing this as the disambiguator lets several stations with the same name open the
            // picker in GetUnambiguousStation.
            var s = BaseServices.Stations.GetStationByName(values[indexOfName]?.ToString(), this);
            if (s == null)
            {
                // Puts an ID column in front when the mapping lacks one. Fields {Name, X} with
                // values {"W1", 3.2} become {ID, Name, X} and {id, "W1", 3.2}.
                if (!fields.Contains("ID"))
                {
                    fullFields = new string[fields.Length + 1];
                    fullValues = new object[fields.Length + 1];

                    fullFields[0] = "ID";

                    for (var i = 0; i < fields.Length; i++)
                    {
                        fullFields[i + 1] = fields[i];
                        fullValues[i + 1] = values[i];
                    }
                }
                else
                {
                    fullFields = fields;
                    fullValues = values;
                }

                // A generated ID always replaces any ID from the file. When fields already held
                // ID, fullValues is the caller's own array, so the new ID is written into it.
                var indexOfId = Array.IndexOf(fullFields, "ID");
                var id = CoreServices.Data.Stations.GetNextValidId(KnownFields.Station.Id).ToString();

                fullValues[indexOfId] = id;

                CoreServices.Data.General.InsertDataIntoDB("station", fullFields, fullValues);
                var fieldsFKs = new[] { "ID", "SID", "prj_sys" };
                var valuesFKs = new string[3];
                valuesFKs[0] = ProjectID;
                valuesFKs[1] = id;
                valuesFKs[2] = ProjectID;
                CoreServices.Data.General.InsertDataIntoDB("pstation", fieldsFKs, valuesFKs);
            }
            else
            {
                //just update the station
                CoreServices.Data.General.UpdateDataInDB("station", fields, values, new[] { "ID" },
                                                          new object[] { s.Id });
            }
        }

        /// <summary>
        /// Writes rows into each parent table named in FKsMissingOnDBByTable. A parent table with
        /// required non-key fields throws, which propagates through SemiImport and rolls the import
        /// back. If the user mapped a parent table with rows, those rows are inserted and the
        /// method returns at once. Otherwise one row is built per missing foreign-key combination.
        /// </summary>
        private bool InsertParentRecordIntoDB()
        {
            var ignoringStations = HasIgnoredStations();
            foreach (var k in DataMappingFormat.FKsMissingOnDBByTable.Keys)
            {
                var tableName = k;
                var tableParent = BaseServices.TemplateService.Template.GetTableByName(tableName);
                // check if table cannot be included on the parent table because it has required fields with no default value
                var requiredFields = tableParent.NotNullableFieldNamesOtherThanPks;

                if (requiredFields.Count > 0)
                {
                    throw new ParentTableHasRequiredFieldException($"Cannot add record into parent table '{tableParent.Alias}'. It has required field(s), other than primary key(s), with no default values.", DataMappingFormat.SelectedTable.Alias, tableParent.Alias,
                                                                   requiredFields);
                }

                if (DataMappingFormat.ParentTableMapped != null && DataMappingFormat.ParentTableMapped.Rows.Count > 0)
                {
                    // insert only one row in parent per row in selected
                    return InsertDataIntoTable(tableName, DataMappingFormat.ParentTableMapped, DataMappingFormat.ParentTableFieldsMapping, false, out int temp);
                }
                // Each entry is one column whose Values list holds one value per row, and entries
                // are read in parallel. The row count comes from the first entry, so at least one
                // entry is required. Every entry must have at least that many values.
                var numberOfColumnsToBeAdded = DataMappingFormat.FKsMissingOnDBByTable[tableName].Count;
                var numberOfRowsToBeAdded = DataMappingFormat.FKsMissingOnDBByTable[tableName][0].Values.Count;

                var fields = new string[numberOfColumnsToBeAdded];
                var types = new DataType[numberOfColumnsToBeAdded];
                var values = new string[numberOfColumnsToBeAdded];
                var allNewMandatoryFields = "";

                var i = 0;
                foreach (var item in DataMappingFormat.FKsMissingOnDBByTable[tableName])
                {
                    // A field unknown to the template keeps its given name and is typed as String.
                    var field = tableParent.GetFieldByName(item.Field);
                    if (field == null)
                    {
                        fields[i] = item.Field;
                        allNewMandatoryFields += item.Field + ",";
                        types[i] = DataType.String;

                    }
                    else
                    {
                        fields[i] = field.Name;
                        allNewMandatoryFields += field.Name + ",";
                        types[i] = field.DataType;
                    }

                    i++;
                }
                allNewMandatoryFields = allNewMandatoryFields.Substring(0, allNewMandatoryFields.Length - 1);

                // Fills values column by column for row r and inserts it. With entries Station
                // ["W1", "W2"] and Date [d1, d2], two rows are inserted: (W1, d1) and (W2, d2).
                for (var r = 0; r < numberOfRowsToBeAdded; r++)
                {
                    var ignoreRecordBecauseMandatoryStation = false;

                    for (var c = 0; c < numberOfColumnsToBeAdded; c++)
                    {
                        values[c] = DataMappingFormat.FKsMissingOnDBByTable[tableName][c].Values[r];
                        // When missing stations are being ignored, a row referring to one is not
                        // written. This check compares the field name "Station" exactly, while the
                        // conversion below ignores case.
                        if (ignoringStations && fields[c] == "Station" &&
                            DataMappingFormat.StationsMissingOnDB.Contains(values[c]))
                        {
                            ignoreRecordBecauseMandatoryStation = true;
                            break;
                        }

                        // Replaces the station name with its ID. GetStationId returns null for
                        // names it cannot resolve, so null is then written.
                        if (String.Compare(fields[c], "Station", StringComparison.CurrentCultureIgnoreCase) == 0 && DataMappingFormat.UseStationNameAsKey)
                        {
                            var stationName = DataMappingFormat.FKsMissingOnDBByTable[tableName][c].Values[r];
                            values[c] = GetStationId(stationName);
                        }
                    }

                    if (!ignoreRecordBecauseMandatoryStation)
                    {
                        CoreServices.Data.General.InsertDataIntoDB(tableName, fields, values);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Resolves a station name to its ID as text. It checks the case-insensitive cache first,
        /// then stations added in this transaction, then the station service. It returns null when
        /// nothing matches.
        /// </summary>
        public string GetStationId(string stationName)
        {
            if (m_stationIdNameList.Keys.Contains(stationName))
            {
                var id1 = m_stationIdNameList[stationName];
                return id1.ToString();
            }

            if (m_stationNamesAddedInThisTransaction != null && m_stationNamesAddedInThisTransaction.ContainsKey(stationName))
            {
                var id2 = m_stationNamesAddedInThisTransaction[stationName];
                return id2.ToString();
            }

            // Surrounding single quotes are trimmed only for the service lookup. The result is
            // cached under the name the service returns, so later lookups by that name skip the
            // service.
            var newStation = BaseServices.Stations.GetStationByName(stationName.Trim('\''), this);
            if (newStation == null)
            {
                return null;
            }

            m_stationIdNameList[newStation.Name] = newStation.Id;
            var stationId = newStation.Id;
            return stationId.ToString();
        }

        /// <summary>
        /// Returns true when any table in the selected table's template has a foreign key whose
        /// referenced table name equals the selected table's name, compared case-sensitively.
        /// Tables without foreign keys are skipped.
        /// </summary>
        private bool SelectedTableHasChildren()
        {
            bool result = false;
            foreach (var t in DataMappingFormat.SelectedTable.Category.Template.Tables)
            {
                if (t.ForeignKeys == null)
                {
                    continue;
                }
                foreach (var fk in t.ForeignKeys)
                {
                    if (fk.ReferencedTable.Name.Equals(DataMappingFormat.SelectedTable.Name))
                    {
                        return true;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Converts values of a sample analysis import from the unit given in the source column
        /// "Parameter#Unit_ID" into each parameter's own unit, overwriting Value. It does nothing
        /// for other tables or when that source column is not mapped. Conversion failures never
        /// stop the import.
        /// </summary>
        private void PerformUnitConversion()
        {
            if (!DataMappingFormat.SelectedTable.IsSampleAnalysisTable())
            {
                return;
            }

            var unitColumn = "Parameter#Unit_ID";
            if (!DataMappingFormat.SelectedTableFieldsMapping.Any(f => string.Equals(f.SourceColumnName, unitColumn, StringComparison.CurrentCultureIgnoreCase)))
            {
                return;
            }

            Logger.LogVerbose("PerformUnitConversion - source file contains unit column");

            try
            {
                foreach (DataRow r in DataMappingFormat.SelectedTableMapped.Rows)
                {
                    // A row is converted only when its unit ID, parameter ID and value all parse.
                    // Value is parsed with current-culture rules, and rows that fail any check are
                    // left unchanged.
                    if (int.TryParse(r[unitColumn]?.ToString(), out var fromUnitId))
                    {
                        if (int.TryParse(r["Parameter_Id"]?.ToString(), out var parameterId))
                        {
                            if (double.TryParse(r["Value"]?.ToString(), out var value))
                            {
                                var p = ChemicalServices.Parameters.GetParameter(parameterId);
                                if (p == null)
                                {
                                    // An unknown parameter ID marks the cell with an error, and
                                    // the row keeps its original value.
                                    r.SetColumnError("Parameter_Id", Resources.InvalidParameterId);
                                    continue;
                                }
                                else if (p.Unit == null)
                                {
                                    continue;
                                }

                                // If the source unit ID is unknown to UnitManager, the value is
                                // left as it is.
                                var u = UnitManager.GetUnitItem(fromUnitId);
                                if (u != null)
                                {
                                    var convertedValue = ConcentrationConverter.Convert(u, p.Unit, value, p, out _);
                                    r["Value"] = convertedValue;
                                }
                            }
                        }
                    }
                }
                // Commits the converted values. If anything throws before this point,
                // RejectChanges below reverts every conversion made in this pass and the import
                // continues with the original values.
                DataMappingFormat.SelectedTableMapped.AcceptChanges();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex, "unable to perform unit conversion for sample analysis");
                DataMappingFormat.SelectedTableMapped.RejectChanges();
            }
        }

        /// <summary>
        /// Writes SelectedTableMapped after unit conversion, first handling rows flagged as
        /// duplicates when ReplaceDuplicatedPKsOnSelectedTable is set. It returns the insert result
        /// and reports added and updated counts to SemiImport.
        /// </summary>
        private bool InsertTheActualSelectedTable(out int addedRecords, out int updatedRecords)
        {
            var removedRecords = 0;

            addedRecords = 0;
            updatedRecords = 0;
            var justUpdate = false;

            PerformUnitConversion();

            // When other tables reference the selected table, duplicates are updated in place, so
            // the referenced rows stay. Otherwise the duplicates are deleted and later inserted
            // again as new rows.
            if (DataMappingFormat.ReplaceDuplicatedPKsOnSelectedTable)
            {
                if (SelectedTableHasChildren())
                {
                    updatedRecords = UpdateDBDuplicatedRecords();
                }
                else
                {
                    removedRecords = RemoveDuplicatedIfAny();
                    if (removedRecords > 0)
                    {
                        // Forcing inserts makes InsertDataIntoTable write rows flagged
                        // Duplicated_internal, which replaces the rows just deleted.
                        justUpdate = true;
                        addedRecords = addedRecords - removedRecords;
                        updatedRecords = removedRecords;
                    }
                }
            }

            // When every row was updated in place and nothing was deleted, there is nothing left
            // to insert.
            if (updatedRecords == DataMappingFormat.SelectedTableMapped.Rows.Count && removedRecords == 0)
            {
                // nothing else to be inserted
                return true;
            }

            var success = InsertDataIntoTable(DataMappingFormat.SelectedTable.Name, DataMappingFormat.SelectedTableMapped,
                                              DataMappingFormat.SelectedTableFieldsMapping, justUpdate, out addedRecords);

            // this is hack to fix when editing not added recorded
            addedRecords = addedRecords - removedRecords;
            // Example: with 10 rows of which 3 were deleted as duplicates, 10 inserts give 7 added
            // and 3 updated. Negative results are clamped to 0.
            if (addedRecords < 0)
            {
                addedRecords = 0;
            }
            return success;
        }

        /// <summary>
        /// Applies only to rows of a table named "station". It returns true, and sets the row's
        /// error text, when column x or y carries an error equal to Resources.InvalidXValues. Such
        /// rows are left out of the insert.
        /// </summary>
        private bool InvalidXY(DataRow row)
        {
            if (row.Table.TableName.Equals("station", StringComparison.CurrentCultureIgnoreCase) && row.HasErrors && row.GetColumnsInError() != null && row.GetColumnsInError().Length != 0)
            {
                foreach (var c in row.GetColumnsInError())
                {
                    if ((c.ColumnName.Equals("x", StringComparison.CurrentCultureIgnoreCase) && row.GetColumnError(c).Equals(Resources.InvalidXValues))
                        ||
                        (c.ColumnName.Equals("y", StringComparison.CurrentCultureIgnoreCase) && row.GetColumnError(c).Equals(Resources.InvalidXValues)))
                    {
                        row.RowError = Resources.RowHasInvalidData;
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Inserts each eligible row of table into tableName using the mapped destination columns,
        /// converting values by destination type. Rows that fail to insert get an error text on the
        /// row and in the error list, and the loop goes on. It returns true whenever the loop
        /// finishes. Any other exception is logged and rethrown, so SemiImport rolls back.
        /// </summary>
        private bool InsertDataIntoTable(string tableName, DataTable table, List<FieldMapping> mapping, bool forceInsert, out int recordsAdded)
        {
            recordsAdded = 0;

            try
            {
                // Only SelectedTableMapped of a sample analysis table is affected. Sample names
                // become IDs before any values are read.
                UpdateSampleIdIfNeeded(ref table);

                // The field list is built once in mapping order. values is a single array refilled
                // for each row in that same order.
                int numOfCols = mapping.Where(oo => oo.UseField).Count();
                string[] fields = new string[numOfCols];
                int c1 = 0;
                foreach (FieldMapping f in mapping.Where(oo => oo.UseField))
                {
                    fields[c1] = f.DestinationColumnName;
                    c1++;
                }

                object[] values = new object[numOfCols];

                foreach (DataRow r in table.Rows)
                {
                    // Rows are skipped when flagged Duplicated_internal (unless forceInsert is
                    // set), when InvalidXY rejects them, or when their error text marks them as
                    // not to be imported.
                    if (table.Columns.Contains("Duplicated_internal") && r["Duplicated_internal"].Equals(true) &&
                        !forceInsert)
                    {
                        continue;
                    }

                    if (InvalidXY(r))
                    {
                        continue;
                    }

                    // do not add if row has errors and errors is because duplication or null keys
                    if (r.HasErrors && r.RowError.Contains(Resources.msgRecordWillNotBeImported))
                    {
                        continue;
                    }

                    var ind = 0;
                    var ignoreRecordBecauseMandatoryStation = false;

                    foreach (FieldMapping f in mapping.Where(oo => oo.UseField))
                    {
                        // The null-key test is about the whole row, but it sits inside the field
                        // loop. It runs before the first value is filled, and the break leaves
                        // values partly built for a row that is skipped anyway.
                        if (HasNullKey(r, tableName))
                        {
                            ignoreRecordBecauseMandatoryStation = true;
                            break;
                        }

                        if (HasIgnoredStations() && f.DestinationColumnName == "Station" &&
                            DataMappingFormat.StationsMissingOnDB.Contains(r[f.DestinationColumnName].ToString()))
                        {
                            ignoreRecordBecauseMandatoryStation = true;
                            break;
                        }

                        // Image columns hold base64 text and are stored as decoded bytes.
                        // Undecodable text is stored as an empty string and logged.
                        if (table.Columns[f.DestinationColumnName].ExtendedProperties.ContainsKey("templateDataType") &&
                            Convert.ToInt16(
                                table.Columns[f.DestinationColumnName].ExtendedProperties["templateDataType"]) ==
                            (int) DataType.Image)
                        {
                            try
                            {
                                values[ind] = Convert.FromBase64String(r[f.DestinationColumnName].ToString());
                            }
                            catch (Exception ex)
                            {
                                values[ind] = "";
                                Logger.LogException(ex, "Invalid data on image field");
                            }
                        }
                        else
                        {
                            values[ind] = r[f.DestinationColumnName];
                        }

                        // Numeric columns other than Station are only validated: text that parses
                        // is passed on as it is, not as a double, while "n/a" becomes null.
                        // Station is excluded because it may hold a name that is converted below.
                        if ((string.Compare(f.DestinationColumnName, "Station", true) != 0) && f.DestinationType.IsNumeric())
                        {
                            double outValue;
                            if (!double.TryParse(values[ind]?.ToString(), NumberStyles.Any,
                                CultureInfo.CurrentCulture, out outValue))
                            {
                                values[ind] = null;
                            }
                        }
                        else if (f.DestinationType.IsDateAndOrTime())
                        {
                            // Dates: DBNull is not null, so it reaches TryParse as empty text,
                            // fails and becomes null. Parsed text becomes a DateTime, or TimeOfDay
                            // for Time columns. Values that are already DateTime pass unchanged,
                            // even for Time columns.
                            var dt = DateTime.MinValue;
                            if (values[ind] == null)
                            {
                                values[ind] = null;
                            }
                            else if (values[ind] is DateTime)
                            {
                                dt = (DateTime)values[ind];
                            }
                            else if (DateTime.TryParse(values[ind]?.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
                            {
                                if (f.DestinationType == DataType.Time)
                                {
                                    values[ind] = dt.TimeOfDay;
                                }
                                else
                                {
                                    values[ind] = dt;
                                }
                            }
                            else
                            {
                                values[ind] = null;
                            }
                        }

                        // Station names are swapped for IDs after type handling. Unknown names
                        // become null.
                        if (DataMappingFormat.UseStationNameAsKey && f.DestinationColumnName ==
                            "Station")
                        {
                            values[ind] = GetStationId(values[ind]?.ToString());
                        }
                        ind++;
                    }

                    if (ignoreRecordBecauseMandatoryStation)
                    {
                        continue;
                    }

                    try
                    {
                        // Station-table rows go through the insert-or-update overload, so
                        // recordsAdded also counts stations that were only updated.
                        if (tableName.Equals("station", StringComparison.CurrentCultureIgnoreCase))
                        {
                            InsertNewStationsIntoDB(fields, values);
                        }
                        else
                        {
                            CoreServices.Data.General.InsertDataIntoDB(tableName, fields, values);
                        }

                        recordsAdded++;
                        // A successful write clears any duplicate-related errors left on the row.
                        if (r.HasErrors)
                        {
                            // just cleaning errors added when replacing duplicates...
                            r.ClearErrors();
                        }
                    }
                    catch (InvalidOperationException ioe)
                    {
                        // A failed row is marked on the row and in the error list. The loop
                        // continues and the transaction is not rolled back for it.
                        r.RowError = "ERROR: Row was not imported! " + ioe.Message;
                        listBoxErrors.Items.Add("ERROR: Row was not imported!: " + ioe.Message);
                    }
                    catch (Exception exc)
                    {
                        r.RowError = "ERROR: Row was not imported! " + exc.Message;
                        listBoxErrors.Items.Add("ERROR: Row was not imported!: " + exc.Message);
                    }

                }
            }
            catch (Exception e)
            {
                Logger.LogException(e, "InsertDataIntoTable(" + tableName + ")");
                throw;
            }

            return true;
        }

        /// <summary>
        /// Reports whether a key column of the row has an error containing
        /// Resources.msgKeyContainsNullValue. It uses the parent table's key mappings when
        /// tableName matches the mapped parent table and the selected table's otherwise. Rows
        /// without errors return false at once.
        /// </summary>
        private bool HasNullKey(DataRow row, string tableName)
        {
            List<FieldMapping> mapping;
            if (DataMappingFormat.ParentTableMapped != null &&
                tableName.Equals(DataMappingFormat.ParentTableMapped.TableName, StringComparison.CurrentCultureIgnoreCase))
            {
                mapping = DataMappingFormat.ParentTablePKFieldsMappingOnly;
            }
            else
            {
                mapping = DataMappingFormat.SelectedTablePKFieldsMappingOnly;
            }

            if (row.HasErrors)
            {
                foreach (var f in mapping)
                {
                    if (row.GetColumnError(f.DestinationColumnName).Contains(Resources.msgKeyContainsNullValue))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Updates existing database rows for every mapped row whose error marks it as a duplicate,
        /// matching on the key columns. It returns the number of such rows, including ones for
        /// which no field remained to update.
        /// </summary>
        private int UpdateDBDuplicatedRecords()
        {
            // using "Replace duplicated" option
            var pksStr = DataMappingFormat.PKFieldsSeparatedByComma;

            var records = 0;

            //Update duplicated PKs
            foreach (DataRow r in DataMappingFormat.SelectedTableMapped.Rows)
            {
                if (r.HasErrors)
                {
                    // A row counts as a duplicate only if its error contains msgDuplication
                    // formatted with PKFieldsSeparatedByComma, so a different key text would match
                    // no rows.
                    if (r.RowError.Contains(String.Format(Resources.msgDuplication, pksStr)))
                    {
                        var pksFields = new string[DataMappingFormat.SelectedTablePKFieldsMappingOnly.Count];
                        var pksFieldsValue = new object[DataMappingFormat.SelectedTablePKFieldsMappingOnly.Count];

                        for (var i = 0; i < DataMappingFormat.SelectedTablePKFieldsMappingOnly.Count; i++)
                        {
                            var f = DataMappingFormat.SelectedTablePKFieldsMappingOnly[i];
                            var newStationValue = r[f.DestinationColumnName];
                            var field = DataMappingFormat.SelectedTable.GetFieldByName(f.DestinationColumnName);

                            // Station names in key columns become numeric IDs so the condition
                            // matches the stored value.
                            if ((f.DestinationColumnName == "Station" && DataMappingFormat.UseStationNameAsKey) || field != null && field.IsStationName())
                            {
                                newStationValue = Convert.ToInt32(GetStationId(r[f.DestinationColumnName].ToString()));
                            }

                            // For the station table, the name key is matched through the ID
                            // column.
                            if (field != null && field.Table.IsStationTable() && field.IsStationName())
                            {
                                // for station we must use the field ID and not NAME as update condition... 
                                pksFields[i] = "ID";
                            }
                            else
                            {
                                pksFields[i] = f.DestinationColumnName;
                            }

                            pksFieldsValue[i] = newStationValue;
                        }

                        //update duplicated values...
                        var fieldsToBeUpdated = DataMappingFormat.SelectedTableFieldsMapping.Where(oo => oo.UseField).Count();
                        var fieldsToBeUpdatedOnly = fieldsToBeUpdated -
                                                    DataMappingFormat.SelectedTablePKFieldsMappingOnly.Count;

                        var fields = new string[fieldsToBeUpdatedOnly];
                        var values = new object[fieldsToBeUpdatedOnly];

                        var i1 = 0;
                        foreach (FieldMapping f in DataMappingFormat.SelectedTableFieldsMapping.Where(oo => oo.UseField))
                        {
                            if (!f.IsPK && !f.DestinationColumnName.Equals("Station"))
                            {
                                if (DataMappingFormat.SelectedTable.Name.Equals("station", StringComparison.CurrentCultureIgnoreCase) &&
                                    f.DestinationColumnName.Equals("Name"))
                                {
                                    // just ignore it for station...
                                    continue;
                                }
                                fields[i1] = f.DestinationColumnName;
                                if (DataMappingFormat.SelectedTableMapped.Columns[f.DestinationColumnName].ExtendedProperties.ContainsKey("templateDataType") &&
                                   Convert.ToInt16(DataMappingFormat.SelectedTableMapped.Columns[f.DestinationColumnName].ExtendedProperties["templateDataType"]) ==
                                   (int)DataType.Image)
                                {
                                    try
                                    {
                                        values[i1] = Convert.FromBase64String(r[f.DestinationColumnName].ToString());
                                    }
                                    catch (Exception ex)
                                    {
                                        values[i1] = "";
                                        Logger.LogException(ex, "Invalid data on image field");
                                    }
                                }
                                else if (f.DestinationType.IsDateAndOrTime())
                                {
                                    // An unparsable or empty date leaves the slot at its default
                                    // null, which then clears the column.
                                    var dvalue = r[f.DestinationColumnName] is System.DBNull ?
                                        null :
                                        r[f.DestinationColumnName];

                                    System.DateTime outdate = System.DateTime.MinValue;
                                    if (System.DateTime.TryParse(dvalue == null ? null : dvalue.ToString(), System.Globalization.CultureInfo.CurrentCulture,
                                                System.Globalization.DateTimeStyles.None, out outdate))
                                    {
                                        if (f.DestinationType == DataType.Time)
                                        {
                                            values[i1] = outdate.TimeOfDay;
                                        }
                                        else
                                        {
                                            values[i1] = outdate;
                                        }
                                    }
                                }
                                else
                                {
                                    values[i1] = r[f.DestinationColumnName] is System.DBNull ? null : r[f.DestinationColumnName];
                                }

                                i1++;
                            }
                        }

                        Array.Resize(ref fields, i1);
                        Array.Resize(ref values, i1);
                        // When no non-key field remains, no update is sent, but the row is still
                        // counted.
                        if (fields.Length != 0)
                        {
                            CoreServices.Data.General.UpdateDataInDB(DataMappingFormat.SelectedTable.Name, fields, values, pksFields,
                                                            pksFieldsValue);
                        }
                        records++;
                    }
                }
            }
            return records;
        }

        /// <summary>
        /// Reads the whole station table into a name-to-ID dictionary. When names repeat, the first
        /// row read wins. The comparer is the default case-sensitive one.
        /// </summary>
        private Dictionary<string, int> GetStationNamesAndIds()
        {
            var stations = new Dictionary<string, int>();

            var data = CoreServices.Data.Stations.GetTableData("station");

            foreach (DataRow r in data.Rows)
            {
                if (!stations.ContainsKey(r["Name"].ToString()))
                {
                    stations.Add(r["Name"].ToString(), Convert.ToInt32(r["ID"]));
                }
            }
            return stations;
        }

        /// <summary>
        /// Deletes from the database every existing row that a mapped duplicate row would replace,
        /// returning how many duplicate rows were handled. It runs before InsertDataIntoTable, so
        /// Sample_Id still holds sample names here.
        /// </summary>
        private int RemoveDuplicatedIfAny()
        {
            var pksStr = "";

            foreach (FieldMapping f in DataMappingFormat.SelectedTablePKFieldsMappingOnly)
            {
                // Builds the key list with a trailing comma, so keys Station and Date give
                // "Station,Date,". Duplicate detection depends on the row errors containing
                // msgDuplication formatted with exactly this text.
                pksStr += f.DestinationColumnName + ",";
            }

            var stations = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            // When names are keys, the case-insensitive dictionary is replaced by the
            // case-sensitive one GetStationNamesAndIds returns.
            if (DataMappingFormat.UseStationNameAsKey)
            {
                stations = GetStationNamesAndIds();
            }

            var records = 0;

            // check if existing records must be replaced...
            foreach (DataRow r in DataMappingFormat.SelectedTableMapped.Rows)
            {
                if (!r.HasErrors)
                {
                    continue;
                }

                if (!r.RowError.Contains(String.Format(Resources.msgDuplication, pksStr)))
                {
                    continue;
                }

                var pksFields = new List<string>();
                var pksFieldsValue = new List<object>();

                foreach (FieldMapping f in DataMappingFormat.SelectedTablePKFieldsMappingOnly)
                {
                    pksFields.Add(f.DestinationColumnName);
                    //just storing COl1 = value... Col2 = value in array
                    object rowValue = r[f.DestinationColumnName];
                    if (f.DestinationColumnName == "Station" && DataMappingFormat.UseStationNameAsKey)
                    {
                        if (stations.ContainsKey(r[f.DestinationColumnName].ToString()))
                        {
                            rowValue = stations[r[f.DestinationColumnName].ToString()];
                        }
                        else
                        {
                            // A station name not in the database becomes -1 in the delete
                            // condition.
                            rowValue = -1;
                        }
                    }
                    else if (f.DestinationColumnName.Equals("Sample_Id", StringComparison.CurrentCultureIgnoreCase)
                             && DataMappingFormat.SelectedTable.Name.Equals("SYS_SampleAnalysis", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Sample names are looked up in DBSamples. A name that is absent throws
                        // KeyNotFoundException, which aborts the import and rolls it back.
                        rowValue = DataMappingFormat.DBSamples[rowValue.ToString()];
                    }
                    pksFieldsValue.Add(rowValue);
                }

                //removed all existing PKs value
                CoreServices.Data.Stations.DeleteDataFromDB(DataMappingFormat.SelectedTable, pksFields, pksFieldsValue);
                records++;
            }

            return records;
        }

        /// <summary>
        /// True when stations are to be created automatically and at least one is missing.
        /// HasIgnoredStations is the same test with the flag reversed, so at most one of the two
        /// holds.
        /// </summary>
        private bool HasNewStationsToBeIncluded()
        {
            return DataMappingFormat.AutoCreateNewStations && DataMappingFormat.StationsMissingOnDB != null &&
                   DataMappingFormat.StationsMissingOnDB.Count > 0;
        }

        private bool HasIgnoredStations()
        {
            return !DataMappingFormat.AutoCreateNewStations && DataMappingFormat.StationsMissingOnDB != null &&
                   DataMappingFormat.StationsMissingOnDB.Count > 0;
        }

        /// <summary>
        /// Guards the station insert: with auto-creation off, no station rows are written.
        /// </summary>
        private bool IgnoreNotExistentStations()
        {
            return DataMappingFormat.AutoCreateNewStations == false;
        }

        /// <summary>
        /// Copies every error-list line, each followed by a line break, to the clipboard. A
        /// clipboard failure is shown to the user instead of propagating.
        /// </summary>
        private void CopyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var sbErrors = new StringBuilder();
                for (int i = 0; i < listBoxErrors.Items.Count; i++)
                {
                    sbErrors.AppendLine(listBoxErrors.Items[i].ToString());
                }
                Clipboard.SetText(sbErrors.ToString());
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }


        /// <summary>
        /// Empties and disposes FileData.SelectedDataTable and ParentTableMapped, and clears the
        /// mapping, duplicate and missing-station collections. The references themselves are kept,
        /// and SelectedTableMapped, DBSamples and both station dictionaries are left untouched.
        /// </summary>
        public void Clear()
        {
            if (FileData != null)
            {
                if (FileData.SelectedDataTable != null)
                {
                    FileData.SelectedDataTable.Clear();
                    FileData.SelectedDataTable.Dispose();
                }
            }
            if (DataMappingFormat == null)
            {
                return;
            }

            if (DataMappingFormat.FKsMissingOnDBByTable != null)
            {
                DataMappingFormat.FKsMissingOnDBByTable.Clear();
            }

            if (DataMappingFormat.ListOfDuplicatedPKsOnSelectedTable != null)
            {
                DataMappingFormat.ListOfDuplicatedPKsOnSelectedTable.Clear();
            }

            if (DataMappingFormat.ParentTableFieldsMapping != null)
            {
                DataMappingFormat.ParentTableFieldsMapping.Clear();
            }

            if (DataMappingFormat.ParentTableMapped != null)
            {
                DataMappingFormat.ParentTableMapped.Clear();
                DataMappingFormat.ParentTableMapped.Dispose();
            }

            if (DataMappingFormat.ParentTablePKFieldsMappingOnly != null)
            {
                DataMappingFormat.ParentTablePKFieldsMappingOnly.Clear();
            }

            if (DataMappingFormat.SelectedTableFieldsMapping != null)
            {
                DataMappingFormat.SelectedTableFieldsMapping.Clear();
            }

            if (DataMappingFormat.StationsMissingOnDB != null)
            {
                DataMappingFormat.StationsMissingOnDB.Clear();
            }
        }

        /// <summary>
        /// IStationDisambiguator implementation. It shows every matching station in a picker and
        /// returns the chosen one, or null when the dialog is closed without OK.
        /// </summary>
        public IStation GetUnambiguousStation(List<IStation> ambiguousStations)
		{
			using (AmbiguousDataPickerForm form = new AmbiguousDataPickerForm())
			{
				form.SetDataSource(ambiguousStations);
				if (form.ShowDialog() == DialogResult.OK)
				{
					return form.GetSelectedRow<IStation>();
				}
			}

			return null;
		}

        /// <summary>
        /// Layout for both the preview and the parent grid. Rows are read-only and no rows can be
        /// added or deleted, and rows and cells show data errors. For sample analysis tables, IDs
        /// are shown through dropdowns and the unit column is hidden.
        /// </summary>
        private void UltraGridPreview_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGridBand band = e.Layout.Bands[0];  
            band.Override.AllowUpdate = DefaultableBoolean.False;
            band.Override.AllowAddNew = AllowAddNew.No;
            band.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

            // Grids with fewer than seven columns stretch to fit. Wider ones keep their natural
            // widths and scroll.
            if (band.Columns.Count < 7)
            {
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            }

            e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;
            e.Layout.Override.RowAlternateAppearance.BackColor = Color.AliceBlue;

            if (band.Columns.Exists("Duplicated_internal"))
            {
                band.Columns["Duplicated_internal"].Hidden = true;
            }

            if (DataMappingFormat.SelectedTable.IsSampleAnalysisTable())
            {
                var idColumn = "Parameter_Id";
                // The null ValueList check builds each dropdown only once per grid, so a repeated
                // layout pass keeps the existing list.
                if (ParameterItems?.Count > 0 && band.Columns.Exists(idColumn) && band.Columns[idColumn].ValueList == null)
                {
                    band.Columns[idColumn].Header.Caption = Resources.Parameter;
                    var parameter = UltraGridHelper.GetDropdownItems(ParameterItems, "Name", "Id");
                    band.Columns[idColumn].ValueList = parameter;
                }

                if (DataMappingFormat.DBSamples?.Count > 0 && band.Columns.Exists("Sample_Id") && band.Columns["Sample_Id"].ValueList == null)
                {
                    // Shows sample names for their IDs and moves the column to the second
                    // position.
                    band.Columns["Sample_Id"].Header.VisiblePosition = 1;
                    band.Columns["Sample_Id"].Header.Caption = Resources.Sample;
                    var samples = UltraGridHelper.GetDropdownItems(DataMappingFormat.DBSamples, "Key", "Value");
                    band.Columns["Sample_Id"].ValueList = samples;
                }

                var unitColumn = "Parameter#Unit_ID";
                if (band.Columns.Exists(unitColumn))
                {
                    band.Columns[unitColumn].Hidden = true;
                }
            }
        }

        /// <summary>
        /// Disposes the designer container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout: a header panel with a step label and picture, an error list
        /// with a copy menu, and a tab control whose first tab holds the preview grid and record
        /// count. It also wires the grid layout, copy and visibility events.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserControlValidateData));
            panelTop = new Panel();
            labelStep3 = new Label();
            pictureBox1 = new PictureBox();
            panelClient = new Panel();
            groupBoxErrors = new GroupBox();
            listBoxErrors = new ListBox();
            contextMenuStrip = new ContextMenuStrip(components);
            copyToClipboardToolStripMenuItem = new ToolStripMenuItem();
            groupBoxDataPreview = new GroupBox();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            ultraGridPreview = new UltraGrid();
            labelNRecords = new Label();
            panelTop.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            panelClient.SuspendLayout();
            groupBoxErrors.SuspendLayout();
            contextMenuStrip.SuspendLayout();
            groupBoxDataPreview.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            ((ISupportInitialize)ultraGridPreview).BeginInit();
            SuspendLayout();
            // 
            // panelTop
            // 
            panelTop.Controls.Add(labelStep3);
            panelTop.Controls.Add(pictureBox1);
            resources.ApplyResources(panelTop, "panelTop");
            panelTop.Name = "panelTop";
            // 
            // labelStep3
            // 
            resources.ApplyResources(labelStep3, "labelStep3");
            labelStep3.Name = "labelStep3";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // panelClient
            // 
            panelClient.Controls.Add(groupBoxErrors);
            panelClient.Controls.Add(groupBoxDataPreview);
            resources.ApplyResources(panelClient, "panelClient");
            panelClient.Name = "panelClient";
            // 
            // groupBoxErrors
            // 
            resources.ApplyResources(groupBoxErrors, "groupBoxErrors");
            groupBoxErrors.Controls.Add(listBoxErrors);
            groupBoxErrors.Name = "groupBoxErrors";
            groupBoxErrors.TabStop = false;
            // 
            // listBoxErrors
            // 
            resources.ApplyResources(listBoxErrors, "listBoxErrors");
            listBoxErrors.BackColor = Color.White;
            listBoxErrors.ContextMenuStrip = contextMenuStrip;
            listBoxErrors.FormattingEnabled = true;
            listBoxErrors.Name = "listBoxErrors";
            // 
            // contextMenuStrip
            // 
            contextMenuStrip.Items.AddRange(new ToolStripItem[] { copyToClipboardToolStripMenuItem });
            contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(contextMenuStrip, "contextMenuStrip");
            // 
            // copyToClipboardToolStripMenuItem
            // 
            copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
            resources.ApplyResources(copyToClipboardToolStripMenuItem, "copyToClipboardToolStripMenuItem");
            copyToClipboardToolStripMenuItem.Click += CopyToClipboardToolStripMenuItem_Click;
            // 
            // groupBoxDataPreview
            // 
            resources.ApplyResources(groupBoxDataPreview, "groupBoxDataPreview");
            groupBoxDataPreview.Controls.Add(tabControl1);
            groupBoxDataPreview.Name = "groupBoxDataPreview";
            groupBoxDataPreview.TabStop = false;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage1);
            resources.ApplyResources(tabControl1, "tabControl1");
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(ultraGridPreview);
            tabPage1.Controls.Add(labelNRecords);
            resources.ApplyResources(tabPage1, "tabPage1");
            tabPage1.Name = "tabPage1";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // ultraGridPreview
            // 
            resources.ApplyResources(ultraGridPreview, "ultraGridPreview");
            ultraGridPreview.Name = "ultraGridPreview";
            ultraGridPreview.InitializeLayout += UltraGridPreview_InitializeLayout;
            // 
            // labelNRecords
            // 
            resources.ApplyResources(labelNRecords, "labelNRecords");
            labelNRecords.Name = "labelNRecords";
            // 
            // UserControlValidateData
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelClient);
            Controls.Add(panelTop);
            Name = "UserControlValidateData";
            VisibleChanged += UserControlValidateData_VisibleChanged;
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            panelClient.ResumeLayout(false);
            groupBoxErrors.ResumeLayout(false);
            contextMenuStrip.ResumeLayout(false);
            groupBoxDataPreview.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            ((ISupportInitialize)ultraGridPreview).EndInit();
            ResumeLayout(false);
        }
    }
}
