/*
 * Lets the user link chemistry parameter keys to database parameters and map three sample-side
 * report fields to table columns, then writes those choices back. On load, the required and
 * optional key tables are filled from parameter lookups, along with m_newMapping (key → parameter
 * Id). A built-in Sample Fields tab is added too. Clicking a cell, or using auto-map, changes the
 * displayed name and m_newMapping together. SaveChanges later reads m_newMapping to move each
 * Parameter Key, and the sample-field grid to rename ShortName values, all between one
 * BeginTransaction and CommitTransaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.SampleModule.Properties;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using Resources = GALMETRA.DataManagement.SampleModule.Properties.Resources;
using KnownFields = GALMETRA.DataManagement.Chemistry.Data.KnownFields;
using KnownTables = GALMETRA.DataManagement.Chemistry.Data.KnownTables;

namespace GALMETRA.DataManagement.SampleModule.Views
{
    public class ParameterSettingsControl : SettingsControl
    {
        /// <summary>
        /// Display rows for the required and optional keys; both share one schema because the
        /// optional table is a Clone of the required one.
        /// </summary>
        private DataTable m_requiredData;
        private DataTable m_optionalData;

        /// <summary>
        /// Column positions in the display tables and grids, matching the order the columns are
        /// added in the Load handler: alias, chosen parameter name, hidden key.
        /// </summary>
        private const int KeyNameColumn = 0;
        private const int ParameterColumn = 1;
        private const int KeyColumn = 2;

        #region Public properties

        /// <summary>
        /// Settings key for this page, taken from the project settings constants.
        /// </summary>
        public override string Key
        {
            get { return Constants.ProjectSettings.ParameterSettings; }
        }

        public override string Text
        {
            get { return Resources.ParameterSettingsTitle; }
        }

        #endregion

        /// <summary>
        /// Parameter key → parameter Id. It is filled in Load from the database and changed by the
        /// picker and by auto-map. SaveChanges reads it to decide which parameter receives each
        /// key.
        /// </summary>
        private Dictionary<string, int> m_newMapping = new Dictionary<string, int>();

        #region Sample field → column mapping

        private UltraGrid m_sampleFieldsGrid;
        private DataTable m_sampleFieldsData;
        private List<SampleFieldRole> m_sampleFieldRoles;
        /// <summary>
        /// Set once the two dropdown value lists exist, so a repeated InitializeLayout event does
        /// not add them again.
        /// </summary>
        private bool m_sfValueListsBuilt;

        /// <summary>
        /// One sample field shown in the Sample Fields grid. Type picks the dropdown list and
        /// filters the ShortName update. Canonical is the fallback name to match when no current
        /// column was found.
        /// </summary>
        private sealed class SampleFieldRole
        {
            public string Display; public Table Table; public ParameterType Type; public string Canonical; public string CurrentColumn;
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private UltraGrid gridParameters;
        private ToolStrip toolStrip;
        private ToolStripButton buttonAutoMap;
        private ToolStripButton buttonCreateMissing;
        private Label labelWarning;
        private TabControl tabControl;
        private TabPage tabPageRequired;
        private TabPage tabPageOptional;
        private UltraGrid gridOptional;
        private Label label1;

        /// <summary>
        /// Only builds the designer controls; the data is loaded later in the Load handler.
        /// </summary>
        public ParameterSettingsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here: the required grid is bound before its empty cells are coloured,
        /// because the rows only exist after binding. Any exception, such as a duplicate key added
        /// to m_newMapping, is logged and shown instead of being thrown.
        /// </summary>
        private void ParameterSettingsControl_Load(object sender, EventArgs e)
        {
            try
            {
                m_requiredData = new DataTable();
                m_requiredData.Columns.Add("Required parameter", typeof(String)); //Name on the display grid
                m_requiredData.Columns.Add("Database parameter", typeof(String)); //Parameter selected from list
                m_requiredData.Columns.Add("key", typeof(String));
                // Clone copies the columns but not the rows, so the optional table starts empty
                // with the same layout.
                m_optionalData = m_requiredData.Clone();

                foreach (var item in ParameterNames.Required)
                {
                    AddParameterKeyToTable(m_requiredData, item);
                }
                BindDataToGrid(m_requiredData, gridParameters);

                foreach (UltraGridRow row in gridParameters.Rows)
                {
                    // A key with no matching parameter has a null cell. It is shaded salmon and
                    // the warning label is shown.
                    if (row.Cells[ParameterColumn].Value == null || row.Cells[ParameterColumn].Value == DBNull.Value)
                    {
                        row.Cells[ParameterColumn].Appearance.BackColor = Color.Salmon;
                        labelWarning.Visible = true;
                    }
                }
                foreach (var item in ParameterNames.Optional)
                {
                    AddParameterKeyToTable(m_optionalData, item);
                }
                BindDataToGrid(m_optionalData, gridOptional);

                // Tab captions are set here, overriding any designer resource text.
                tabPageRequired.Text = "Required Chemistry";
                tabPageOptional.Text = "Optional Chemistry";
                BuildSampleFieldsTab();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }

        }

        /// <summary>
        /// Looks up parameters whose Key equals parameterKey and adds one display row. If any
        /// match, the first row's short name and Id are used. Otherwise the parameter cell stays
        /// null and nothing enters m_newMapping. Dictionary.Add throws if the same key was already
        /// added.
        /// </summary>
        private void AddParameterKeyToTable(DataTable displayTable, String parameterKey)
        {
            var data = CoreServices.QueryExecuter.ExecuteDataTable(
                Query.Select(KnownFields.Parameter.Id, KnownFields.Parameter.ShortName)
                .Where(Condition.Equal(KnownFields.Parameter.Key, parameterKey)));

            string displayName = ParameterNames.GetKnownParameterAlias(parameterKey);
            if (data.Rows.Count >= 1)
            {
                displayTable.Rows.Add(displayName, data.Rows[0][1], parameterKey);
                m_newMapping.Add(parameterKey, Convert.ToInt32(data.Rows[0][0])); // add to newMapping dict the parameterkey & first parameter ID that matched               
            }
            else
            {
                displayTable.Rows.Add(displayName, null, parameterKey);
            }
        }

        /// <summary>
        /// The parameter column is plain text, so it can't be typed into; values come only from the
        /// picker or auto-map. The key column stays hidden and the alias column is greyed.
        /// </summary>
        private void BindDataToGrid(DataTable displayTable, UltraGrid grid)
        {
            grid.DataSource = new BindingSource { DataSource = displayTable };
            grid.DisplayLayout.Bands[0].Columns[ParameterColumn].CellDisplayStyle
                = CellDisplayStyle.PlainText;
            grid.DisplayLayout.Bands[0].Columns[KeyColumn].Hidden = true;
            grid.DisplayLayout.Bands[0].Columns[KeyNameColumn].CellAppearance.ForeColor = Color.DarkGray;
        }

        /// <summary>
        /// Returns true without saving when m_requiredData is null, which means the Load handler
        /// never built the tables.
        /// </summary>
        public override bool SaveChanges()
        {
            if (m_requiredData == null)
            {
                return true;
            }

            // UpdateData pushes any pending cell edit into the bound DataTables before their rows
            // are read.
            gridParameters.UpdateData();
            gridOptional.UpdateData();

            // All key-linkage updates and the sample-field writes run between BeginTransaction and
            // CommitTransaction. Any exception rolls back and is reported, and the method still
            // returns true.
            try
            {
                CoreServices.Data.General.BeginTransaction();
                foreach (DataRow row in m_requiredData.Rows)
                {
                    AddQueryToUpdateKeyLinkage(row);
                }
                foreach (DataRow row in m_optionalData.Rows)
                {
                    AddQueryToUpdateKeyLinkage(row);
                }
                SaveSampleFieldMappings();
                CoreServices.Data.General.CommitTransaction();

            }
            catch (Exception ex)
            {
                CoreServices.Data.General.RollbackTransaction();
                Messaging.LogAndShowErrorMessage(ex);
            }

            return true;
        }

        /// <summary>
        /// Keys absent from m_newMapping are left untouched in the database.
        /// </summary>
        private void AddQueryToUpdateKeyLinkage(DataRow row)
        {
            if (row[ParameterColumn] == null)
            {
                return;
            }

            string parameterKey = row[KeyColumn].ToString();
            int parameterID;
            // Clearing first, then setting by Id, leaves the key on exactly the chosen parameter.
            // This holds even when that parameter already carried it.
            if (m_newMapping.TryGetValue(parameterKey, out parameterID))
            {
                // clear the Key for any existing parameter first.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(KnownFields.Parameter.Key, string.Empty)
                    .Where(Condition.Equal(KnownFields.Parameter.Key, parameterKey)));

                // assign the parameter to specified field.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(KnownFields.Parameter.Key, parameterKey)
                    .Where(Condition.Equal(KnownFields.Parameter.Id, parameterID)));
            }
        }

        /// <summary>
        /// Shared by both grids. Only a click on the parameter cell of a real data row opens the
        /// picker. Station and sample parameters are hidden in the picker.
        /// </summary>
        private void GridParameters_ClickCell(object sender, ClickCellEventArgs e)
        {
            try
            {
                if (e.Cell.Row.Index < 0)
                {
                    return;
                }

                if (e.Cell.Column.Index != ParameterColumn)
                {
                    return;
                }

                using (var form = new ParameterPickerForm
                {
                    ShowStationParameters = false,
                    ShowSampleParameters = false
                })
                {
                    DialogResult result = form.ShowDialog();
                    // Selections are checked before the dialog result, so an empty selection
                    // returns whichever button closed the form.
                    if (form.GetSelectedParameters().Count == 0)
                    {
                        return;
                    }
                    if (result == DialogResult.OK)
                    {
                        // Add names to map between key names and id's
                        int newMappedId = form.GetSelectedParameters()[0].Id;
                        string existingMapKey = e.Cell.Row.Cells[KeyColumn].Text; // key to identify the grid cell to update
                        string name = form.GetSelectedParameters()[0].InternalName;

                        // The check covers every key, including this row's own key. Re-picking the
                        // parameter already in this row therefore shows the information message
                        // and changes nothing.
                        if (m_newMapping.ContainsValue(newMappedId))
                        {
                            // for now:- can't have same parameter in multiple cells, at a later stage 
                            //this should be allowed as newMapping uses parameterkey as key rather than newMapID
                            string displayName = ParameterNames.GetKnownParameterAlias(m_newMapping.First(x => x.Value == newMappedId).Key);
                            Messaging.ShowInformationMessage(string.Format(Resources.ParameterMappingInfo,
                                name, displayName, e.Cell.Row.Cells[KeyNameColumn].Text));
                            return;
                        }

                        //Display the Caption as the Selected parameter (By default InternalName is displayed)
                        e.Cell.Value = name;

                        //Make the mapping between the key in the grid cell and the selected parameter & update the DB accordingly
                        int dummy; // variable to test if parameter is already in mapping
                        if (m_newMapping.TryGetValue(existingMapKey, out dummy))
                        {
                            m_newMapping[existingMapKey] = form.GetSelectedParameters()[0].Id; //add selected parameter to the mapping

                        }
                        else
                        {
                            m_newMapping.Add(existingMapKey, form.GetSelectedParameters()[0].Id);

                        }
                        // Lets the caller know the project must be reloaded after the new linkage
                        // is saved.
                        ProjectReloadRequired = true;
                    }

                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonAutoMap_Click(object sender, EventArgs e)
        {
            try
            {
                AutoMapParameters();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Works only on the grid of the selected tab and only on rows whose parameter cell is
        /// empty; rows that are already mapped are never overwritten.
        /// </summary>
        private void AutoMapParameters()
        {
            var grid = (tabControl.SelectedTab == tabPageRequired) ? gridParameters : gridOptional;
            foreach (UltraGridRow row in grid.Rows)
            {
                // For example, a key "KEY_Calcium" is searched as "Calcium".
                string searchstring = row.Cells[KeyColumn].Value.ToString().Replace("KEY_", "");

                if (row.Cells[ParameterColumn].Value == null || row.Cells[ParameterColumn].Value == DBNull.Value)
                {
                    // First try a key match, then the short name, then the name
                    if (!IsMatch(KnownFields.Parameter.Key, searchstring, row))
                    {
                        if (!IsMatch(KnownFields.Parameter.ShortName, searchstring, row))
                        {
                            if (!IsMatch(KnownFields.Parameter.Name, searchstring, row))
                            {
                                //Ignore and leave blank
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Runs one query on the given field and takes the first matching row. Its short name goes
        /// into the cell and its Id goes into m_newMapping through the indexer, which adds or
        /// replaces the entry.
        /// </summary>
        private bool IsMatch(Field field, string searchString, UltraGridRow row)
        {
            var table = CoreServices.QueryExecuter.ExecuteDataTable(
                    Query.Select(KnownFields.Parameter.Id, KnownFields.Parameter.ShortName)
                    .Where(Condition.Equal(field, searchString)));
            if (table.Rows.Count >= 1)
            {
                int parameterID = Convert.ToInt32(table.Rows[0][0]);
                string caption = table.Rows[0][1].ToString();

                //Display the Caption as the Selected parameter
                row.Cells[ParameterColumn].Value = caption;

                //Make the mapping between the key in the grid cell and the selected parameter                  
                var key = row.Cells[KeyColumn].Value.ToString();
                m_newMapping[key] = parameterID; //add selected parameter to the mapping
                ProjectReloadRequired = true;
                return true;
            }

            return false;
        }

        private void GridParameters_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                // Pale yellow marks any cell that changed, whether it was picked by hand or filled
                // by auto-map.
                e.Cell.Appearance.BackColor = Color.FromArgb(255, 255, 128);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// The required tab is selected first because AutoMapParameters works on whichever grid's
        /// tab is selected. The newly created parameters can then be mapped into the required grid.
        /// </summary>
        private void ButtonCreateMissing_Click(object sender, EventArgs e)
        {
            try
            {
                tabControl.SelectedTab = tabPageRequired;
                ChemicalServices.Parameters.CreateRequiredMeasuredParameters();
                AutoMapParameters();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        #region Sample field → database column mapping

        /// <summary>
        /// The tab is built in code rather than in the designer. The handlers are attached before
        /// PopulateSampleFieldsGrid sets DataSource, so InitializeLayout and InitializeRow fire for
        /// that binding.
        /// </summary>
        private void BuildSampleFieldsTab()
        {
            var page = new TabPage("Sample Fields")
            {
                Name = "tabPageSampleFields",
                UseVisualStyleBackColor = true,
                Padding = new Padding(8)
            };

            var help = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 32, Text = "Table columns the QC report reads. Defaults apply automatically — change a row only if a column was renamed." };

            m_sampleFieldsGrid = new UltraGrid { Dock = DockStyle.Fill };
            m_sampleFieldsGrid.InitializeLayout += SampleFieldsGrid_InitializeLayout;
            m_sampleFieldsGrid.InitializeRow += SampleFieldsGrid_InitializeRow;

            var notes = new Label
            {
                Dock = DockStyle.Bottom,
                AutoSize = false,
                Height = 20,
                ForeColor = SystemColors.GrayText,
                Text = "Leave a row blank to leave its report line blank."
            };

            // The Fill grid is added before the two docked labels; WinForms docks the last-added
            // control first, so the grid takes the space left between them.
            page.Controls.Add(m_sampleFieldsGrid);
            page.Controls.Add(notes);
            page.Controls.Add(help);
            tabControl.TabPages.Add(page);

            PopulateSampleFieldsGrid();
        }

        /// <summary>Catalogues the sample-side fields and binds the grid rows to them.</summary>
        private void PopulateSampleFieldsGrid()
        {
            // Row order in m_sampleFieldsData follows this list. SaveSampleFieldMappings and
            // InitializeRow both pair rows and roles by index.
            m_sampleFieldRoles = new List<SampleFieldRole>
            {
                MakeSampleFieldRole("Sampling date", KnownTables.Sample, ParameterType.Sample, "SampleDate"),
                MakeSampleFieldRole("Analysis date", KnownTables.Sample, ParameterType.Sample, "AnalysisDate"),
                MakeSampleFieldRole("MDL", KnownTables.SampleAnalysis, ParameterType.Measured, "MDL")
            };

            m_sampleFieldsData = new DataTable();
            m_sampleFieldsData.Columns.Add("Sample field", typeof(String));
            m_sampleFieldsData.Columns.Add("Database column", typeof(String));

            // One row per sample field, showing its current column (blank when not found).
            foreach (var role in m_sampleFieldRoles)
            {
                // A null CurrentColumn shows as an empty cell.
                m_sampleFieldsData.Rows.Add(role.Display, role.CurrentColumn ?? string.Empty);
            }
            m_sampleFieldsGrid.DataSource = m_sampleFieldsData;
        }

        /// <summary>
        /// CurrentColumn is the name of the field the table returns for the canonical name, or null
        /// when none is found.
        /// </summary>
        private SampleFieldRole MakeSampleFieldRole(string display, Table table, ParameterType type, string canonical)
        {
            return new SampleFieldRole
            {
                Display = display,
                Table = table,
                Type = type,
                Canonical = canonical,
                CurrentColumn = table.GetFieldByName(canonical)?.Name
            };
        }

        // Builds the two value lists once (the exposed columns of the sample table and of the
        // sample-analysis table, each with a blank first entry) and sets up the grid columns.
        private void SampleFieldsGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            if (!m_sfValueListsBuilt)
            {
                var sampleDropDown = e.Layout.ValueLists.Add("sampleCols");
                sampleDropDown.ValueListItems.Add(string.Empty); // a blank choice = leave this field unmapped (blank in the report)
                foreach (var name in KnownTables.Sample.Fields.Where(f => f.Exposed).Select(f => f.Name))
                {
                    sampleDropDown.ValueListItems.Add(name);
                }

                var analysisDropDown = e.Layout.ValueLists.Add("analysisCols");
                analysisDropDown.ValueListItems.Add(string.Empty); // a blank choice = leave this field unmapped (blank in the report)
                foreach (var name in KnownTables.SampleAnalysis.Fields.Where(f => f.Exposed).Select(f => f.Name))
                {
                    analysisDropDown.ValueListItems.Add(name);
                }

                m_sfValueListsBuilt = true;
            }

            UltraGridBand band = e.Layout.Bands[0];
            band.Columns["Sample field"].Header.Caption = "Sample field";
            band.Columns["Sample field"].CellActivation = Activation.NoEdit;

            // The database column is picked from the value list of the field's own table,
            // which the per-row handler below assigns.
            band.Columns["Database column"].Header.Caption = "Database column";
            band.Columns["Database column"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;

            // Fixed size — no add/delete (the set of sample fields is fixed) and no row resizing.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.Fixed;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
        }

        /// <summary>Picks the per-row value list for the Database column dropdown: chemical
        /// fields use the sample table's columns; the remaining rows use the sample-analysis
        /// table's columns. Both carry a blank first entry = leave it unmapped.</summary>
        private void SampleFieldsGrid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            int index = e.Row.Index;
            if (m_sampleFieldRoles == null || index < 0 || index >= m_sampleFieldRoles.Count)
            {
                return;
            }
            // Sample-type roles get the sample table's columns and all other types get the
            // sample-analysis columns. Here only MDL, a Measured role, uses the analysis list.
            string listKey = m_sampleFieldRoles[index].Type == ParameterType.Sample ? "sampleCols" : "analysisCols";
            e.Row.Cells["Database column"].ValueList = m_sampleFieldsGrid.DisplayLayout.ValueLists[listKey];
        }

        /// <summary>Persists the chosen mappings to the ShortName of the matching parameters.
        /// Only fields whose column actually changed are written, and the reload-required flag
        /// is only raised when something did.</summary>
        private void SaveSampleFieldMappings()
        {
            // Does nothing if the tab was never built, for example when the Load handler failed
            // before reaching it.
            if (m_sampleFieldsGrid == null || m_sampleFieldRoles == null)
            {
                return;
            }

            m_sampleFieldsGrid.UpdateData();

            for (int i = 0; i < m_sampleFieldRoles.Count; i++)
            {
                var role = m_sampleFieldRoles[i];
                // Reads the DataTable row at the same index as the role. The grid's own display
                // order doesn't affect which role a value belongs to.
                var chosen = m_sampleFieldsData.Rows[i]["Database column"] as string;
                // A blank choice or an unchanged column writes nothing. Clearing a row here
                // therefore does not remove an existing mapping in the database.
                if (string.IsNullOrWhiteSpace(chosen) || chosen == role.CurrentColumn)
                {
                    continue;
                }

                // Renames the ShortName of parameters of the role's type that currently carry the
                // old column name, or the canonical name when none was found. For example,
                // Sampling date with no current column and a pick of "Collected" turns ShortName
                // "SampleDate" into "Collected" for Sample-type parameters.
                CoreServices.QueryExecuter.ExecuteNonQuery(Query.Update(KnownFields.Parameter.ShortName, chosen)
                    .Where(Condition.And(
                        Condition.Equal(KnownFields.Parameter.ShortName, role.CurrentColumn ?? role.Canonical),
                        Condition.Equal(KnownFields.Parameter.Type, (int)role.Type))));
                ProjectReloadRequired = true;
            }
        }

        #endregion

        /// <summary>
        /// Disposes the designer container; the grid and labels built in code are children of the
        /// tab page and go with the control tree.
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
        /// Designer layout. Both grids share the AfterCellUpdate and ClickCell handlers, and the
        /// control's Load event starts the data loading.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterSettingsControl));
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
            gridParameters = new UltraGrid();
            toolStrip = new ToolStrip();
            buttonAutoMap = new ToolStripButton();
            buttonCreateMissing = new ToolStripButton();
            labelWarning = new Label();
            tabControl = new TabControl();
            tabPageRequired = new TabPage();
            tabPageOptional = new TabPage();
            gridOptional = new UltraGrid();
            label1 = new Label();
            ((System.ComponentModel.ISupportInitialize)gridParameters).BeginInit();
            toolStrip.SuspendLayout();
            tabControl.SuspendLayout();
            tabPageRequired.SuspendLayout();
            tabPageOptional.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridOptional).BeginInit();
            SuspendLayout();
            // 
            // gridParameters
            // 
            appearance1.BackColor = SystemColors.Window;
            appearance1.BorderColor = SystemColors.InactiveCaption;
            gridParameters.DisplayLayout.Appearance = appearance1;
            gridParameters.DisplayLayout.BorderStyle = UIElementBorderStyle.Solid;
            gridParameters.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
            appearance2.BackColor = SystemColors.ActiveBorder;
            appearance2.BackColor2 = SystemColors.ControlDark;
            appearance2.BackGradientStyle = GradientStyle.Vertical;
            appearance2.BorderColor = SystemColors.Window;
            gridParameters.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = SystemColors.GrayText;
            gridParameters.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            gridParameters.DisplayLayout.GroupByBox.BorderStyle = UIElementBorderStyle.Solid;
            appearance4.BackColor = SystemColors.ControlLightLight;
            appearance4.BackColor2 = SystemColors.Control;
            appearance4.BackGradientStyle = GradientStyle.Horizontal;
            appearance4.ForeColor = SystemColors.GrayText;
            gridParameters.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            gridParameters.DisplayLayout.MaxColScrollRegions = 1;
            gridParameters.DisplayLayout.MaxRowScrollRegions = 1;
            gridParameters.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
            gridParameters.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            gridParameters.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            appearance5.BackColor = SystemColors.Window;
            gridParameters.DisplayLayout.Override.CardAreaAppearance = appearance5;
            appearance6.BorderColor = Color.Silver;
            appearance6.TextTrimming = TextTrimming.EllipsisCharacter;
            gridParameters.DisplayLayout.Override.CellAppearance = appearance6;
            gridParameters.DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
            gridParameters.DisplayLayout.Override.CellPadding = 0;
            gridParameters.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
            appearance7.BackColor = SystemColors.Control;
            appearance7.BackColor2 = SystemColors.ControlDark;
            appearance7.BackGradientAlignment = GradientAlignment.Element;
            appearance7.BackGradientStyle = GradientStyle.Horizontal;
            appearance7.BorderColor = SystemColors.Window;
            gridParameters.DisplayLayout.Override.GroupByRowAppearance = appearance7;
            resources.ApplyResources(appearance8, "appearance8");
            gridParameters.DisplayLayout.Override.HeaderAppearance = appearance8;
            gridParameters.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            gridParameters.DisplayLayout.Override.HeaderStyle = HeaderStyle.WindowsXPCommand;
            appearance9.BackColor = SystemColors.Window;
            appearance9.BorderColor = Color.Silver;
            gridParameters.DisplayLayout.Override.RowAppearance = appearance9;
            gridParameters.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
            gridParameters.DisplayLayout.Override.SelectTypeCell = SelectType.None;
            gridParameters.DisplayLayout.Override.SelectTypeCol = SelectType.None;
            gridParameters.DisplayLayout.Override.SummaryDisplayArea = SummaryDisplayAreas.None;
            appearance10.BackColor = SystemColors.ControlLight;
            gridParameters.DisplayLayout.Override.TemplateAddRowAppearance = appearance10;
            gridParameters.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToLastItem;
            gridParameters.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            resources.ApplyResources(gridParameters, "gridParameters");
            gridParameters.Name = "gridParameters";
            gridParameters.AfterCellUpdate += GridParameters_AfterCellUpdate;
            gridParameters.ClickCell += GridParameters_ClickCell;
            // 
            // toolStrip
            // 
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { buttonAutoMap, buttonCreateMissing });
            resources.ApplyResources(toolStrip, "toolStrip");
            toolStrip.Name = "toolStrip";
            // 
            // buttonAutoMap
            // 
            buttonAutoMap.DisplayStyle = ToolStripItemDisplayStyle.Image;
            buttonAutoMap.Image = Resources.pieces_16;
            resources.ApplyResources(buttonAutoMap, "buttonAutoMap");
            buttonAutoMap.Name = "buttonAutoMap";
            buttonAutoMap.Click += ButtonAutoMap_Click;
            // 
            // buttonCreateMissing
            // 
            buttonCreateMissing.DisplayStyle = ToolStripItemDisplayStyle.Image;
            buttonCreateMissing.Image = Resources.cube_molecule_add_16;
            resources.ApplyResources(buttonCreateMissing, "buttonCreateMissing");
            buttonCreateMissing.Name = "buttonCreateMissing";
            buttonCreateMissing.Click += ButtonCreateMissing_Click;
            // 
            // labelWarning
            // 
            labelWarning.AutoEllipsis = true;
            resources.ApplyResources(labelWarning, "labelWarning");
            labelWarning.Name = "labelWarning";
            // 
            // tabControl
            // 
            tabControl.Controls.Add(tabPageRequired);
            tabControl.Controls.Add(tabPageOptional);
            resources.ApplyResources(tabControl, "tabControl");
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            // 
            // tabPageRequired
            // 
            tabPageRequired.Controls.Add(gridParameters);
            tabPageRequired.Controls.Add(labelWarning);
            resources.ApplyResources(tabPageRequired, "tabPageRequired");
            tabPageRequired.Name = "tabPageRequired";
            tabPageRequired.UseVisualStyleBackColor = true;
            // 
            // tabPageOptional
            // 
            tabPageOptional.Controls.Add(gridOptional);
            tabPageOptional.Controls.Add(label1);
            resources.ApplyResources(tabPageOptional, "tabPageOptional");
            tabPageOptional.Name = "tabPageOptional";
            tabPageOptional.UseVisualStyleBackColor = true;
            // 
            // gridOptional
            // 
            appearance11.BackColor = SystemColors.Window;
            appearance11.BorderColor = SystemColors.InactiveCaption;
            gridOptional.DisplayLayout.Appearance = appearance11;
            gridOptional.DisplayLayout.BorderStyle = UIElementBorderStyle.Solid;
            gridOptional.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
            appearance12.BackColor = SystemColors.ActiveBorder;
            appearance12.BackColor2 = SystemColors.ControlDark;
            appearance12.BackGradientStyle = GradientStyle.Vertical;
            appearance12.BorderColor = SystemColors.Window;
            gridOptional.DisplayLayout.GroupByBox.Appearance = appearance12;
            appearance13.ForeColor = SystemColors.GrayText;
            gridOptional.DisplayLayout.GroupByBox.BandLabelAppearance = appearance13;
            gridOptional.DisplayLayout.GroupByBox.BorderStyle = UIElementBorderStyle.Solid;
            appearance14.BackColor = SystemColors.ControlLightLight;
            appearance14.BackColor2 = SystemColors.Control;
            appearance14.BackGradientStyle = GradientStyle.Horizontal;
            appearance14.ForeColor = SystemColors.GrayText;
            gridOptional.DisplayLayout.GroupByBox.PromptAppearance = appearance14;
            gridOptional.DisplayLayout.MaxColScrollRegions = 1;
            gridOptional.DisplayLayout.MaxRowScrollRegions = 1;
            gridOptional.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
            gridOptional.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            gridOptional.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            appearance15.BackColor = SystemColors.Window;
            gridOptional.DisplayLayout.Override.CardAreaAppearance = appearance15;
            appearance16.BorderColor = Color.Silver;
            appearance16.TextTrimming = TextTrimming.EllipsisCharacter;
            gridOptional.DisplayLayout.Override.CellAppearance = appearance16;
            gridOptional.DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
            gridOptional.DisplayLayout.Override.CellPadding = 0;
            gridOptional.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
            appearance17.BackColor = SystemColors.Control;
            appearance17.BackColor2 = SystemColors.ControlDark;
            appearance17.BackGradientAlignment = GradientAlignment.Element;
            appearance17.BackGradientStyle = GradientStyle.Horizontal;
            appearance17.BorderColor = SystemColors.Window;
            gridOptional.DisplayLayout.Override.GroupByRowAppearance = appearance17;
            resources.ApplyResources(appearance18, "appearance18");
            gridOptional.DisplayLayout.Override.HeaderAppearance = appearance18;
            gridOptional.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            gridOptional.DisplayLayout.Override.HeaderStyle = HeaderStyle.WindowsXPCommand;
            appearance19.BackColor = SystemColors.Window;
            appearance19.BorderColor = Color.Silver;
            gridOptional.DisplayLayout.Override.RowAppearance = appearance19;
            gridOptional.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
            gridOptional.DisplayLayout.Override.SelectTypeCell = SelectType.None;
            gridOptional.DisplayLayout.Override.SelectTypeCol = SelectType.None;
            gridOptional.DisplayLayout.Override.SummaryDisplayArea = SummaryDisplayAreas.None;
            appearance20.BackColor = SystemColors.ControlLight;
            gridOptional.DisplayLayout.Override.TemplateAddRowAppearance = appearance20;
            gridOptional.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToLastItem;
            gridOptional.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            resources.ApplyResources(gridOptional, "gridOptional");
            gridOptional.Name = "gridOptional";
            gridOptional.AfterCellUpdate += GridParameters_AfterCellUpdate;
            gridOptional.ClickCell += GridParameters_ClickCell;
            // 
            // label1
            // 
            label1.AutoEllipsis = true;
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // ParameterSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabControl);
            Controls.Add(toolStrip);
            Name = "ParameterSettingsControl";
            Load += ParameterSettingsControl_Load;
            ((System.ComponentModel.ISupportInitialize)gridParameters).EndInit();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            tabControl.ResumeLayout(false);
            tabPageRequired.ResumeLayout(false);
            tabPageOptional.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gridOptional).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
