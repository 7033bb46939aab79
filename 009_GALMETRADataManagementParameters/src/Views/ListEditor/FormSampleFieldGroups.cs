using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.ParametersEditor.Views.ListEditor
{
    /// <summary>
    /// Form used to create parameter groups using an available sample field
    /// </summary>
    public partial class FormSampleFieldGroups : Core.BaseForm
    {
        /// <summary>
        /// The index of the create column
        /// </summary>
        public const int CREATE_COLUMN = 0;
        /// <summary>
        /// The index of the value column
        /// </summary>
        public const int FIELD_VALUE_COLUMN = 1;

        /// <summary>
        /// Gets the data table used for the grid
        /// </summary>
        public DataTable GroupData { get; private set; }
        /// <summary>
        /// Gets the selected field
        /// </summary>
        public Field SelectedField { get; private set; }
        private readonly Dictionary<string, Field> m_fields = new Dictionary<string, Field>();

        /// <summary>
        /// Instantiate the Form
        /// </summary>
        public FormSampleFieldGroups()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Event handler for the forms load event
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The event arguments</param>
        private void FormSampleFieldGroups_Load(object sender, EventArgs e)
        {
            try
            {
                if (this.IsDesignerHosted())
                    return;
                // Add the fields to the list box
                foreach (Field field in KnownTables.SampleAnalysis.Fields)
                {
                    // Id, ParameterId and SampleId are excluded, and only numeric or text fields
                    // are offered.
                    if (field != KnownFields.SampleAnalysis.Id && field != KnownFields.SampleAnalysis.ParameterId && field != KnownFields.SampleAnalysis.SampleId && (field.DataType.IsNumeric() || field.DataType == DataType.String))
                    {
                        listBoxFields.Items.Add(field.Alias);
                        // The list shows aliases, which map back to their Field. Dictionary.Add
                        // throws on a duplicate alias.
                        m_fields.Add(field.Alias, field);
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Event handler for the SelectedIndexChanged event of the fields list box
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The event arguments</param>
        private void ListBoxFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // OK is disabled before querying so a failed query leaves it off.
                buttonOk.Enabled = false;
                this.SelectedField = this.m_fields[listBoxFields.SelectedItem.ToString()];
                // Query all unique values
                var unique = Data.Query.SelectDistinct(SelectedField, KnownFields.SampleAnalysis.ParameterId).Where(Condition.NotNull(SelectedField));
                var uniqueField = unique[SelectedField];
                // The subquery holds distinct (value, ParameterId) pairs, so each value is counted
                // once per parameter. For example, the pairs (5,P1), (5,P2) and (7,P1) preview as
                // 5 → 2 and 7 → 1.
                // The value column is named through the aliases, as SelectFromSubQuery keeps only
                // the sub-query's own fields and functions over them.
                var query = Data.Query.SelectFromSubQuery(unique, new IQueryField[]
                {
                    uniqueField,
                    Function.Count(uniqueField).As(Properties.Resources.UniqueParameterCount)
                }, new[] { Properties.Resources.Value, Properties.Resources.UniqueParameterCount });
                // Query data
                CoreServices.QueryExecuter.ParseQuery(query);
                GroupData = CoreServices.QueryExecuter.ExecuteDataTable(query);
                GroupData.Columns.Add(Properties.Resources.CreateOrUpdateGroup, typeof(bool));
                // Moving the tick column to ordinal 0 makes CREATE_COLUMN point at it and shifts
                // the value to FIELD_VALUE_COLUMN (1) and the count to 2.
                GroupData.Columns[GroupData.Columns.Count - 1].SetOrdinal(0); // Move to the first column
                foreach (DataRow row in GroupData.Rows)
                    row[CREATE_COLUMN] = true;
                ultraGridGroups.DataSource = new BindingSource { DataSource = GroupData };
                // The value and count columns are ActivateOnly, so only the tick column can be
                // edited.
                ultraGridGroups.DisplayLayout.Bands[0].Columns[1].CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
                ultraGridGroups.DisplayLayout.Bands[0].Columns[2].CellActivation = Infragistics.Win.UltraWinGrid.Activation.ActivateOnly;
                // An empty result hides the grid, shows the no-data label and keeps OK disabled.
                buttonOk.Enabled = GroupData.Rows.Count > 0;
                this.labelNoData.Visible = GroupData.Rows.Count == 0;
                ultraGridGroups.Visible = GroupData.Rows.Count > 0;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Event handler for the AfterCellUpdate event of the UltraGridGroups
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The event arguments</param>
        private void UltraGridGroups_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            try
            {
                // OK stays enabled only while at least one row is ticked. It is disabled first so
                // that no ticks, or an exception, leave it off.
                buttonOk.Enabled = false;
                // At least one checked
                foreach (var row in ultraGridGroups.Rows)
                {
                    if ((bool)row.Cells[CREATE_COLUMN].Value) // Create column
                    {
                        buttonOk.Enabled = true;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Handle the change of the cells bypassing the edit
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The event arguments</param>
        private void UltraGridGroups_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Index != CREATE_COLUMN) return;
                // Leaving edit mode commits the checkbox at once, so AfterCellUpdate re-checks the
                // OK button on every click rather than when the cell loses focus.
                ultraGridGroups.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
