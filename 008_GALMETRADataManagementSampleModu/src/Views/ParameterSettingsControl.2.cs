/*
 * Lets the user link each required and optional parameter key to a database parameter, using two
 * grids on separate tabs. On load, each key's current link is looked up, written into a display
 * table and recorded in m_newMapping. The picker dialog, automatic mapping and the create-missing
 * button then change both the grid cells and that dictionary. SaveChanges flushes pending grid
 * edits, then rewrites the parameter Key field from m_newMapping inside one transaction; the grid
 * text itself is never written back.
 */
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Data;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.SampleModule.Views
{
    public partial class ParameterSettingsControl : SettingsControl
    {
        private DataTable m_requiredData;
        private DataTable m_optionalData;
        /// <summary>
        /// These column positions follow the order in which the Load handler adds the three
        /// columns. The hidden key column holds the parameter key and ties each row back to
        /// m_newMapping.
        /// </summary>
        private const int KeyNameColumn = 0;
        private const int ParameterColumn = 1;
        private const int KeyColumn = 2;

        public override string Key
        {
            get
            {
                return Chemistry.Constants.ProjectSettings.ParameterSettings;
            }
        }
        public override string Text
        {
            get
            {
                return Properties.Resources.ParameterSettingsTitle;
            }
        }

        /// <summary>
        /// Maps a parameter key to the Id of the database parameter linked to it. It is shared by
        /// both grids, seeded in AddParameterKeyToTable, changed by the picker and IsMatch, and
        /// read by SaveChanges.
        /// </summary>
        private readonly Dictionary<string, int> m_newMapping = new Dictionary<string, int>();

        public ParameterSettingsControl()
        {
            InitializeComponent();
        }

        private void ParameterSettingsControl_Load(object sender, EventArgs e)
        {
            try
            {
                m_requiredData = new DataTable();
                m_requiredData.Columns.Add("Required parameter", typeof(string));
                m_requiredData.Columns.Add("Database parameter", typeof(string));
                m_requiredData.Columns.Add("key", typeof(string));
                // Clone copies only the schema, so the optional table starts empty with the same
                // three columns.
                m_optionalData = m_requiredData.Clone();

                foreach (string key in ParameterNames.Required)
                {
                    AddParameterKeyToTable(m_requiredData, key);
                }

                BindDataToGrid(m_requiredData, gridParameters);

                // Only the required grid is checked. Each required key still without a linked
                // parameter gets a salmon cell and makes the warning label visible.
                foreach (UltraGridRow row in gridParameters.Rows)
                {
                    if (row.Cells[ParameterColumn].Value == null ||
                        row.Cells[ParameterColumn].Value == DBNull.Value)
                    {
                        row.Cells[ParameterColumn].Appearance.BackColor = System.Drawing.Color.Salmon;
                        labelWarning.Visible = true;
                    }
                }


                foreach (string key in ParameterNames.Optional)
                {
                    AddParameterKeyToTable(m_optionalData, key);
                }

                BindDataToGrid(m_optionalData, gridOptional);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        /// <summary>
        /// Looks up which database parameter carries the given key and appends a row of alias,
        /// short name and key. Only the first result row is used: column 0 is the Id and column 1
        /// the short name, in the order of the Select.
        /// </summary>
        private void AddParameterKeyToTable(DataTable displayTable, string parameterKey)
        {
            // Find parameter key
            DataTable resultTable = CoreServices.QueryExecuter.ExecuteDataTable(
                Query.Select(KnownFields.Parameter.Id, KnownFields.Parameter.ShortName).Where(
                    Condition.Equal(KnownFields.Parameter.Key, parameterKey)));

            // Get the right name
            string name = ParameterNames.GetKnownParameterAlias(parameterKey);

            if (resultTable.Rows.Count >= 1)
            {
                displayTable.Rows.Add(name, resultTable.Rows[0][1], parameterKey);

                m_newMapping.Add(parameterKey, Convert.ToInt32(resultTable.Rows[0][0]));
            }
            else
            {
                // A null given to Rows.Add is stored as DBNull, which is why the callers test for
                // both null and DBNull.
                displayTable.Rows.Add(name, null, parameterKey);
            }
        }

        /// <summary>
        /// The column indexes assume the layout built in the Load handler. The parameter column
        /// shows its editor in full, the key column is hidden, and the name column is greyed out.
        /// </summary>
        private void BindDataToGrid(DataTable displayTable, UltraGrid ultraGrid)
        {
            System.Windows.Forms.BindingSource bs = new System.Windows.Forms.BindingSource { DataSource = displayTable };
            ultraGrid.DataSource = bs;

            ultraGrid.DisplayLayout.Bands[0].Columns[ParameterColumn].CellDisplayStyle = CellDisplayStyle.FullEditorDisplay;

            ultraGrid.DisplayLayout.Bands[0].Columns[KeyColumn].Hidden = true;
            ultraGrid.DisplayLayout.Bands[0].Columns[KeyNameColumn].CellAppearance.ForeColor = System.Drawing.Color.DarkGray;
        }

        /// <summary>
        /// Returns at once when the control was never loaded. UpdateData pushes any cell still
        /// being edited into the bound tables. Every row of both tables is then processed in one
        /// transaction, which is rolled back and reported if any statement throws.
        /// </summary>
        public override bool SaveChanges()
        {
            if (m_requiredData == null)
            {
                return true;
            }

            this.gridParameters.UpdateData();
            this.gridOptional.UpdateData();

            try
            {
                CoreServices.Data.General.BeginTransaction();

                foreach (DataRow row in m_requiredData.Rows)
                {
                    this.AddQueryToUpdateKeyLinkage(row);
                }

                foreach (DataRow row in m_optionalData.Rows)
                {
                    this.AddQueryToUpdateKeyLinkage(row);
                }

                CoreServices.Data.General.CommitTransaction();
            }
            catch (Exception e)
            {
                CoreServices.Data.General.RollbackTransaction();
                Messaging.LogAndShowErrorMessage(e);
            }

            return true;
        }

        /// <summary>
        /// Adds query to update a parameter to have a specific key.
        /// </summary>
        private void AddQueryToUpdateKeyLinkage(DataRow row)
        {
            if (row[ParameterColumn] == null)
            {
                return;
            }

            // Column 2 is the key column. Only keys present in m_newMapping produce updates.
            string parameterKey = row[2].ToString();
            int parameterId;
            if (m_newMapping.TryGetValue(parameterKey, out parameterId))
            {
                // First the key is cleared from whatever parameter holds it, then it is set on the
                // mapped Id, so afterwards only that one parameter carries the key. The reverse
                // order would clear the key that had just been written.
                CoreServices.QueryExecuter.ExecuteNonQuery(
                    Query.Update(KnownFields.Parameter.Key, "")
                    .Where(Condition.Equal(KnownFields.Parameter.Key, parameterKey)));

                CoreServices.QueryExecuter.ExecuteNonQuery(
                    Query.Update(KnownFields.Parameter.Key, parameterKey)
                        .Where(Condition.Equal(KnownFields.Parameter.Id, parameterId)));
            }
        }

        /// <summary>
        /// Opens the parameter picker when a data cell in the parameter column is clicked. Both
        /// grids route ClickCell to this handler.
        /// </summary>
        private void GridParameters_ClickCell(object sender, ClickCellEventArgs e)
        {
            try
            {
                // Rows with a negative index are not rows of the bound table, so they are ignored.
                if (e.Cell.Row.Index < 0)
                    return;

                if (e.Cell.Column.Index != ParameterColumn)
                    return;

                using (ParameterPickerForm parameterPickerForm = new ParameterPickerForm())
                {
                    parameterPickerForm.ShowStationParameters = false;
                    parameterPickerForm.ShowSampleParameters = false;
                    System.Windows.Forms.DialogResult result = parameterPickerForm.ShowDialog();

                    // An empty selection ends here, whatever the dialog result.
                    if (parameterPickerForm.GetSelectedParameters().Count == 0)
                    {
                        return;
                    }
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        int newMappedId = parameterPickerForm.GetSelectedParameters()[0].Id;
                        string key = e.Cell.Row.Cells[2].Text;
                        string text = parameterPickerForm.GetSelectedParameters()[0].InternalName;

                        // A parameter Id may be linked to only one key. If the chosen Id is
                        // already in m_newMapping, even for this same row, nothing changes and a
                        // message names the key that holds it.
                        if (this.m_newMapping.ContainsValue(newMappedId))
                        {
                            string existingKey = ParameterNames.GetKnownParameterAlias(m_newMapping.First(x => x.Value == newMappedId).Key);
                            Messaging.ShowInformationMessage(string.Format(Properties.Resources.ParameterMappingInfo, text, existingKey, e.Cell.Row.Cells[0].Text));
                        }
                        else
                        {
                            // Setting the cell only updates the display. The entry in m_newMapping
                            // is what SaveChanges writes, so it is added or replaced here as well.
                            e.Cell.Value = text;
                            if (m_newMapping.TryGetValue(key, out int index))
                            {
                                m_newMapping[key] = parameterPickerForm.GetSelectedParameters()[0].Id;
                            }
                            else
                            {
                                m_newMapping.Add(key, parameterPickerForm.GetSelectedParameters()[0].Id);
                            }

                            ProjectReloadRequired = true;
                        }
                    }
                }
            }

            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonAutoMap_Click(object sender, EventArgs e)
        {
            try
            {
                this.AutoMapParameters();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Fills only the empty parameter cells in the grid on the selected tab. Each key is
        /// searched with its KEY_ prefix removed, first in Key, then ShortName, then Name, and the
        /// first field with a match wins. For example, KEY_ABC is searched as ABC.
        /// </summary>
        private void AutoMapParameters()
        {
            UltraGrid activeGrid = tabControl.SelectedTab == tabPageRequired ? gridParameters : gridOptional;

            foreach (UltraGridRow row in activeGrid.Rows)
            {
                string key = row.Cells[KeyColumn].Value.ToString().Replace("KEY_", "");
                if (row.Cells[ParameterColumn].Value == null ||
                    row.Cells[ParameterColumn].Value == DBNull.Value)
                {
                    if (IsMatch(KnownFields.Parameter.Key, key, row))
                        continue;

                    if (IsMatch(KnownFields.Parameter.ShortName, key, row))
                        continue;

                    if (IsMatch(KnownFields.Parameter.Name, key, row))
                        continue;
                }
            }
        }

        /// <summary>
        /// Runs one query for parameters whose given field equals searchString. On a hit it writes
        /// the short name into the row and stores the Id in m_newMapping under the row's full,
        /// unstripped key, the form SaveChanges reads.
        /// </summary>
        private bool IsMatch(Field field, string searchString, UltraGridRow row)
        {
            Query q = Query.Select(KnownFields.Parameter.Id, KnownFields.Parameter.ShortName).Where(Condition.Equal(field, searchString));
            DataTable resultTable = CoreServices.QueryExecuter.ExecuteDataTable(q);
            object shortname = resultTable.Rows.Count > 0 ? resultTable.Rows[0][1] : null;

            // Only the first returned row is used. A null or DBNull result means no parameter
            // matched.
            if (shortname != null && shortname != DBNull.Value)
            {
                row.Cells[ParameterColumn].Value = shortname;
                m_newMapping[row.Cells[KeyColumn].Value.ToString()] = Convert.ToInt32(resultTable.Rows[0][0]);
                ProjectReloadRequired = true;
                return true;
            }
            return false;
        }

        private void GridParameters_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                // Both grids route AfterCellUpdate here, so a changed cell in either grid is
                // tinted light yellow.
                e.Cell.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
            }
            catch (Exception exception)
            {
                Messaging.LogAndShowErrorMessage(exception);
            }
        }

        private void ButtonCreateMissing_Click(object sender, EventArgs e)
        {
            try
            {
                // AutoMapParameters picks its grid from the selected tab, so the tab is switched
                // first. This way the newly created parameters are mapped into the required grid.
                this.tabControl.SelectedTab = this.tabPageRequired;
                ChemicalServices.Parameters.CreateRequiredMeasuredParameters();
                this.AutoMapParameters();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
