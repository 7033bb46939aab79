/*
 * A wizard step control that lets the user pair each destination field of the Sample or
 * SampleAnalysis table with a field of a chosen source table, for a data migration. The
 * constructor picks a SampleDataMappingPresenter, and InitializeMappingGrid binds the presenter's
 * list of MappingSourceDestination rows to the grid, prefilled with the presenter's suggested
 * matches. Grid events check each choice as it is made: BeforeCellUpdate settles a source field
 * used twice, and CellChange records type mismatches on the row. PerformValidation runs when the
 * wizard advances and checks row errors, duplicates, unmapped fields and the presenter's own
 * validation, then publishes the migration in Parameters. m_mappingTable is the state shared by
 * the grid and every handler, and m_initializing turns off the duplicate prompt while code fills
 * the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.SupportDialogs.FilterUIProvider;
using Infragistics.Win.UltraWinGrid;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls;
using GALMETRA.DataManagement.Core.Controls.Forms;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using Resources = GALMETRA.DataManagement.Chemistry.Properties.Resources;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    /// <summary>
    /// One instance maps either samples or analyses; which one is fixed in the constructor and
    /// cannot change afterwards.
    /// </summary>
    public class SampleDataMappingStep : WizardUserControl, IDataMappingStep
    {
        /// <summary>
        /// True only while InitializeMappingGrid assigns cells, so BeforeCellUpdate skips its
        /// prompt for those assignments; the finally block resets it even when the fill throws.
        /// </summary>
        private bool m_initializing;
        /// <summary>
        /// Also the key under which PerformValidation stores the migration in Parameters, so each
        /// step's entry is kept under its own title.
        /// </summary>
        private string m_title ="";
        SampleDataMappingPresenter m_presenter;
        /// <summary>
        /// Set once the user agrees to go on with unmapped source fields and never reset, so later
        /// validations of this step do not ask again.
        /// </summary>
        bool m_continueWithUnmappedFields;
        /// <summary>
        /// The rows bound to the grid, which is the same list the presenter returned and later
        /// receives in ValidateMapping; adding or removing items here updates the grid through the
        /// BindingList.
        /// </summary>
        BindingList<MappingSourceDestination> m_mappingTable;

        private IContainer components;
        private UltraGrid ultraGrid;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButtonCreateField;
        private Panel panel1;
        private Label labelTableName;
        private Button buttonTemplateTree;
        private TextBox textBoxTableSource;
        private ComboBox comboBoxSourceFields;
        private Label labelSourceUnit;
        private ToolStripButton toolStripButtonRemoveFields;
        private UltraGridFilterUIProvider ultraGridFilterUIProvider1;
        private ErrorProvider errorProvider;
        private Label labelDescription;

        /// <summary>
        /// isSample selects the source sample table, the Sample destination and the sample
        /// migration; false selects the analysis counterparts. Any failure is logged and shown
        /// rather than rethrown, so the control can exist with only part of its setup done.
        /// </summary>
        public SampleDataMappingStep(DataMigrationSettings settings, bool isSample)
        {
            try
            {
                InitializeComponent();

                if (isSample)
                {
                    m_presenter = new SampleDataMappingPresenter(settings.SourceSampleTable, KnownTables.Sample, settings.SampleMigration);
                    m_title = Properties.Resources.Samples;
                }
                else
                {
                    m_presenter = new SampleDataMappingPresenter(settings.SourceAnalysisTable, KnownTables.SampleAnalysis, settings.AnalysisMigration);
                    m_title = Properties.Resources.Analysis;
                }
                m_presenter.View = this;
                labelTableName.Text = string.Format(Properties.Resources.SourceTable, m_title);

                InitializeMappingGrid(m_presenter.SourceTable);
                // A null unit field hides the unit label and combo, which later makes
                // ButtonTemplateTree_Click skip its combo update.
                UpdateUnit(m_presenter.DataMigration.SourceUnitField);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Binds the unit combo to every field of the unit field's own table and selects it.
        /// Assigning DataSource and SelectedIndex raises SelectedIndexChanged, so that handler's
        /// string-type check and error marker also apply to this field.
        /// </summary>
        void UpdateUnit(Field unitField)
        {
            if (unitField == null)
            {
                labelSourceUnit.Visible = false;
                comboBoxSourceFields.Visible = false;
                return;
            }

            comboBoxSourceFields.DataSource = unitField.Table.Fields;
            comboBoxSourceFields.DisplayMember = "Alias";
            int index = unitField.Table.Fields.IndexOf(unitField);
            comboBoxSourceFields.SelectedIndex = index;
            m_presenter.DataMigration.SourceUnitField = unitField;
        }

        /// <summary>
        /// Rebuilds the grid for one source table; it runs from the constructor and again each time
        /// the user picks another table in the template tree. The order matters: the presenter
        /// learns the table, then hands back a fresh row list, and only then can the value list and
        /// the suggested matches be built on it.
        /// </summary>
        void InitializeMappingGrid(Table sourceTable)
        {
            const string c_sourceFieldKey = "SourceField";

            try
            {
                m_initializing = true;
                m_presenter.SetSourceTable(sourceTable);

                textBoxTableSource.Text = sourceTable.Alias;

                m_mappingTable = m_presenter.InitializeMappingGrid();

                ultraGrid.DataSource = m_mappingTable;

                // Removing the old list means a rerun for a new table starts from a list that
                // holds only the new table's fields, instead of adding a second list under the
                // same key.
                if (ultraGrid.DisplayLayout.ValueLists.Exists("source_field_list"))
                {
                    ultraGrid.DisplayLayout.ValueLists.Remove("source_field_list");
                }

                var vl1 = ultraGrid.DisplayLayout.ValueLists.Add("source_field_list");
                // The None entry's data value is a bare object rather than a Field, so picking it
                // makes the `as Field` casts in CellChange and BeforeCellUpdate yield null, which
                // those handlers treat as no source.
                vl1.ValueListItems.Add(new object(), Properties.Resources.None);

                foreach (Field sourceField in m_presenter.SourceTable.Fields)
                {
                    vl1.ValueListItems.Add(sourceField, sourceField.Alias);
                }

                // The key "SourceField" must match the bound row property; the drop-down list
                // style lets the user choose only from the value list.
                ultraGrid.DisplayLayout.Bands[0].Columns[c_sourceFieldKey].ValueList = ultraGrid.DisplayLayout.ValueLists["source_field_list"];
                ultraGrid.DisplayLayout.Bands[0].Columns[c_sourceFieldKey].Style = ColumnStyle.DropDownList;

                // FindMatch proposes a source field for each destination row, and rows with no
                // match stay empty. These assignments happen while m_initializing is set, so no
                // duplicate prompt appears.
                foreach (UltraGridRow row in ultraGrid.Rows)
                {
                    Field match = m_presenter.FindMatch(row.Cells["DestinationField"].Value as Field);
                    if (match != null)
                    {
                        row.Cells[c_sourceFieldKey].Value = match;
                    }
                }

                // Commits the cell values into the bound row objects before the rows are colored.
                ultraGrid.UpdateData();

                MakeRequiredFieldsGreen();
            }
            finally
            {
                m_initializing = false;
            }

        }

        /// <summary>
        /// Only rows whose destination field is Required turn green. Rows the user added have no
        /// destination field and keep the default or alternate color.
        /// </summary>
        void MakeRequiredFieldsGreen()
        {
            string destinationFieldKey = "DestinationField";

            foreach (UltraGridRow row in ultraGrid.Rows)
            {
                var field = row.Cells[destinationFieldKey].Value as Field;
                if (field != null && field.Required)
                {
                    row.Appearance.BackColor = System.Drawing.Color.LightGreen;
                }
            }
        }

        /// <summary>
        /// Offers only the source fields not yet mapped. Each checked field becomes a row whose
        /// destination alias is the field's alias and whose destination field is null, and such
        /// rows are the only ones the remove button can delete.
        /// </summary>
        void ShowMappingForm()
        {
            using (var form = new FormSelectFields(GetUnMappedSourceFields().ToArray()))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    foreach (Field field in form.CheckedFields)
                    {
                        var newrow = new MappingSourceDestination()
                        {
                            DestinationAlias = field.Alias,
                            SourceField = field
                        };
                        m_mappingTable.Add(newrow);
                    }
                }
            }
        }

        /// <summary>
        /// Sizes the drop-down to the column width when the cell's list is an UltraDropDown; the
        /// source list built in InitializeMappingGrid is a ValueList, so this branch does not act
        /// on it.
        /// </summary>
        private void UltraGrid_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            try
            {
                if (e.Cell.ValueListResolved is UltraDropDown drpdn)
                {
                    drpdn.DropDownWidth = e.Cell.Column.CellSizeResolved.Width;
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Every column is hidden first and then only DestinationAlias (read-only) and SourceField
        /// are shown. Adding and deleting in the grid are switched off, so rows change only through
        /// the two toolbar buttons.
        /// </summary>
        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            string destinationFieldKey = "DestinationAlias";
            string sourceFieldKey = "SourceField";

            try
            {
                foreach (UltraGridColumn col in e.Layout.Bands[0].Columns)
                {
                    col.Hidden = true;
                }

                e.Layout.Override.AllowAddNew = AllowAddNew.No;
                e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
                e.Layout.Bands[0].Columns[destinationFieldKey].CellActivation = Activation.Disabled;
                e.Layout.Bands[0].Columns[destinationFieldKey].Hidden = false;
                e.Layout.Bands[0].Columns[sourceFieldKey].Hidden = false;

                e.Layout.Bands[0].Columns[sourceFieldKey].Header.Caption = Properties.Resources.Source;
                e.Layout.Bands[0].Columns[destinationFieldKey].Header.Caption = Properties.Resources.Destination;

                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

                //Style the data rows to have alternate backcolors
                e.Layout.Override.RowAlternateAppearance.BackColor = Color.Lavender;

                // Lets the grid show row and cell errors reported by the bound objects, which is
                // how the messages set by SetColumnError in CellChange become visible.
                e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

                e.Layout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;

                e.Layout.Override.FilterUIProvider = ultraGridFilterUIProvider1;
                // The filter row set up here is the one PerformValidation fills after a failed
                // validation.
                e.Layout.Override.FilterUIType = FilterUIType.FilterRow;
                e.Layout.Override.FilterRowAppearance.BackColor = Color.FromArgb(192, 192, 255);
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Runs while a source cell is being edited. It clears the row's earlier errors and then
        /// checks the new choice: None empties the source, a user-added row takes the source alias
        /// as its name, and any other row is checked for type fit. The finally block redraws rows
        /// after every path, including early returns and exceptions.
        /// </summary>
        private void UltraGrid_CellChange(object sender, CellEventArgs e)
        {
            try
            {
                if (e.Cell.IsFilterRowCell)
                {
                    return;
                }

                // When the base step reports that its back button was clicked and a data
                // transaction is open, that transaction is rolled back before the edit is handled.
                if (base.IsBackButtonClicked && CoreServices.Data.General.IsInTransaction)
                {
                    CoreServices.Data.General.RollbackTransaction();
                }

                MappingSourceDestination row = e.Cell.Row.ListObject as MappingSourceDestination;

                if (row == null)
                {
                    // Every grid row is bound to a MappingSourceDestination; anything else ends
                    // here and is reported through the catch block.
                    throw new InvalidOperationException("Row is expected to be type of MappingSourceDestination");
                }

                row.ClearErrors();

                object cellValue = e.Cell.EditorResolved.Value;
                Field newSourceField = cellValue as Field;

                if (newSourceField == null)
                {
                    row.SourceField = null;
                    return;
                }

                if (row.DestinationField == null)
                {
                    // The rename is skipped if any row, this one included, already has that alias
                    // in any letter case. For example, picking source "Depth" when another row is
                    // named "DEPTH" keeps the current alias.
                    if (!m_mappingTable.Any(m => m.DestinationAlias.Equals(newSourceField.Alias, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        row.DestinationAlias = newSourceField.Alias;
                    }

                    return;
                }

                const string SourceFieldKey = "SourceField";

                // A ParameterId destination accepts only a string source, whatever its own data
                // type; every other destination is checked only when the two data types differ.
                if (row.DestinationField == KnownFields.SampleAnalysis.ParameterId)
                {
                    if (newSourceField.DataType != DataType.String)
                    {
                        row.SetColumnError(SourceFieldKey, Properties.Resources.ParameterIdMapping);

                        return;
                    }
                }
                else if (row.DestinationField.DataType != newSourceField.DataType)
                {
                    // The first matching category sets the error. Two different numeric types
                    // pass, for example an integer source into a decimal destination, and pairs
                    // outside these five categories get no error.
                    if (row.DestinationField.DataType.IsDateAndOrTime() && !newSourceField.IsDateAndOrTime())
                    {
                        row.SetColumnError(SourceFieldKey, string.Format(Properties.Resources.DateTimeMapping, row.DestinationField.Alias));
                    }
                    else if (row.DestinationField.IsNumeric() && !newSourceField.IsNumeric())
                    {
                        row.SetColumnError(SourceFieldKey, string.Format(Properties.Resources.NumericMapping, row.DestinationField.Alias));
                    }
                    else if (row.DestinationField.DataType == DataType.Image && newSourceField.DataType != DataType.Image)
                    {
                        row.SetColumnError(SourceFieldKey, string.Format(Properties.Resources.ImageMapping, row.DestinationField.Alias));
                    }
                    else if (row.DestinationField.DataType == DataType.Geography && newSourceField.DataType != DataType.Geography)
                    {
                        row.SetColumnError(SourceFieldKey, string.Format(Properties.Resources.GeographicMapping, row.DestinationField.Alias));
                    }
                    else if (row.DestinationField.DataType == DataType.Geometry && newSourceField.DataType != DataType.Geometry)
                    {
                        row.SetColumnError(SourceFieldKey, string.Format(Properties.Resources.GeometryMapping, row.DestinationField.Alias));
                    }
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
            finally
            {
                // Fires InitializeRow on all rows so that errors set or cleared above are drawn,
                // even after an early return or an exception.
                ultraGrid.Rows.Refresh(RefreshRow.FireInitializeRow);
            }
        }


        /// <summary>
        /// A source field counts as mapped when its Name equals a row's destination alias,
        /// destination field name or source field name, compared case-sensitively in the current
        /// culture. A field "ph" beside a row whose alias is "pH" therefore stays unmapped. For
        /// analysis migrations, station foreign key fields are never listed.
        /// </summary>
        List<Field> GetUnMappedSourceFields()
        {
            List<Field> unmappedSourceFields = new List<Field>();

            foreach (Field sourceField in m_presenter.SourceTable.Fields)
            {
                if (m_presenter.DestinationTable == KnownTables.SampleAnalysis && sourceField.IsStationFK())
                {
                    continue;
                }

                bool found = false;
                foreach (MappingSourceDestination row in m_mappingTable)
                {
                    if (row.DestinationAlias.Equals(sourceField.Name, StringComparison.CurrentCulture) ||
                        (row.DestinationField != null && row.DestinationField.Name.Equals(sourceField.Name, StringComparison.CurrentCulture)) ||
                        (row.SourceField != null && row.SourceField.Name.Equals(sourceField.Name, StringComparison.CurrentCulture)))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    unmappedSourceFields.Add(sourceField);
                }
            }

            return unmappedSourceFields;
        }

        private void ToolStripButtonCreateField_Click(object sender, EventArgs e)
        {
            try
            {
                ShowMappingForm();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Walks the rows from the last index down so that removing one does not shift the rows
        /// still to be visited.
        /// </summary>
        private void ToolStripButtonRemoveFields_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> rowsCannotBeRemoved = new List<string>();
                for (int i = ultraGrid.Rows.Count - 1; i >= 0; i--)
                {
                    UltraGridRow row = ultraGrid.Rows[i];
                    if (row.Selected)
                    {
                        MappingSourceDestination mappingRow = row.ListObject as MappingSourceDestination;
                        if (mappingRow == null)
                        {
                            throw new InvalidOperationException("rows are expected to be of type MappingSourceDestination");
                        }

                        // Only user-added rows, which have no destination field, are removed. The
                        // others are collected by destination alias and reported together in one
                        // message.
                        if (mappingRow.DestinationField == null)
                        {
                            m_mappingTable.Remove(mappingRow);
                        }
                        else
                        {
                            rowsCannotBeRemoved.Add(mappingRow.DestinationField.Alias);
                        }
                    }
                }

                if (rowsCannotBeRemoved.Count > 0)
                {
                    Messaging.ShowInformationMessage(string.Format(Properties.Resources.FieldsCannotBeDeleted, string.Join(",", rowsCannotBeRemoved)));
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Lets the user pick another source table and rebuilds the grid for it. When the unit
        /// combo was hidden it stays hidden and untouched.
        /// </summary>
        private void ButtonTemplateTree_Click(object sender, EventArgs e)
        {
            try
            {
                using (var tt = new TemplateTreeForm())
                {
                    tt.SelectedTemplateObject = m_presenter.SourceTable;
                    tt.TemplateDisplayLevel = TemplateDisplayLevel.Table;
                    if (tt.ShowDialog() == DialogResult.OK)
                    {
                        if (tt.SelectedTemplateObject is Table table)
                        {
                            InitializeMappingGrid(table);

                            if (!comboBoxSourceFields.Visible)
                            {
                                return;
                            }

                            comboBoxSourceFields.DataSource = table.Fields;
                            comboBoxSourceFields.DisplayMember = "Alias";

                            // Only a table named parameter_result (any case) gets its result_unit
                            // field (exact case) preselected as the unit. For other tables the
                            // combo keeps the selection that rebinding gave it, and
                            // SelectedIndexChanged stores that field.
                            if (table.Name.Equals("parameter_result", StringComparison.CurrentCultureIgnoreCase))
                            {
                                Field field = table.Fields.Where(f => f.Name.Equals("result_unit")).FirstOrDefault();

                                if (field != null)
                                {
                                    int index = table.Fields.IndexOf(field);
                                    comboBoxSourceFields.SelectedIndex = index;
                                    m_presenter.DataMigration.SourceUnitField = field;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Stores the chosen unit field and marks it with the error provider when it is not a
        /// string; PerformValidation refuses to continue while that mark is set. A selection that
        /// is not a Field throws, and the exception is shown as an error.
        /// </summary>
        private void ComboBoxSourceFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (comboBoxSourceFields.SelectedValue is Field unitField)
                {
                    m_presenter.DataMigration.SourceUnitField = unitField;

                    if (unitField.DataType != DataType.String)
                    {
                        errorProvider.SetError(comboBoxSourceFields, Properties.Resources.UnitFieldShouldContainNames);
                    }
                    else
                    {
                        errorProvider.SetError(comboBoxSourceFields, "");
                    }
                }
                else
                {
                    throw new InvalidOperationException("Must select a field");
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        public override string Title => m_title;

        /// <summary>
        /// This step never blocks closing the wizard.
        /// </summary>
        public override bool CanCloseWizard()
        {
            return true;
        }

        /// <summary>
        /// Runs before a new source value is committed. If a row already holds the same Field
        /// instance, the user is asked: Yes clears that row's source and redraws, and No cancels
        /// the edit so the cell keeps its old value.
        /// </summary>
        private void UltraGrid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            try
            {
                if (m_initializing)
                {
                    return;
                }

                object cellValue = e.Cell.EditorResolved.Value;
                Field newSourceField = cellValue as Field;

                if (newSourceField == null)
                {
                    return;
                }

                MappingSourceDestination newRow = e.Cell.Row.ListObject as MappingSourceDestination;

                if (newRow == null)
                {
                    return;
                }

                var oldRow = m_mappingTable.Where(m => m.SourceField == newSourceField).FirstOrDefault();

                if (oldRow != null)
                {
                    var dialogResult = Messaging.ShowYesNoMessage(string.Format(Properties.Resources.SourceAlreadyUsed, newSourceField.Alias, oldRow.DestinationAlias, newRow.DestinationAlias), false);

                    if (dialogResult == DialogResult.Yes)
                    {
                        oldRow.SourceField = null;
                        ultraGrid.Rows.Refresh(RefreshRow.FireInitializeRow);
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Leaving edit mode as soon as the list closes commits the choice, so BeforeCellUpdate
        /// runs at once. Failures here are only logged and are not shown.
        /// </summary>
        private void UltraGrid_AfterCellListCloseUp(object sender, CellEventArgs e)
        {
            try
            {
                ultraGrid.PerformAction(UltraGridAction.ExitEditMode);
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }
        }

        /// <summary>
        /// The step has no work of its own to start, so it reports itself finished right away with
        /// success.
        /// </summary>
        public override void StartAction()
        {
            try
            {
                base.FinishAction(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public override void UpdateView()
        {
            base.UpdateView();
            // Names the destination table in the instruction text each time the view is refreshed.
            labelDescription.Text = string.Format(Properties.Resources.MapSourceDestinationColumns, m_presenter.DestinationTable.Alias);
        }

        /// <summary>
        /// Checks run in this order, and any failure returns false and keeps the user on the step:
        /// unit field error, row errors, duplicate sources, unmapped fields, and then the
        /// presenter's ValidateMapping. Exceptions also return false after being shown.
        /// </summary>
        public override bool PerformValidation()
        {
            try
            {
                const string SourceFieldKey = "SourceField";

                if (!string.IsNullOrWhiteSpace(errorProvider.GetError(comboBoxSourceFields)))
                {
                    return false;
                }

                if (m_mappingTable.Any(m => m.HasError))
                {
                    return false;
                }

                // Groups by Field reference. Two rows both mapped to source field X put X in the
                // message once, formatted through its ToString.
                IEnumerable<IGrouping<Field, MappingSourceDestination>> duplicatedSourceFields = m_mappingTable.Where(m => m.SourceField != null).GroupBy(m => m.SourceField).Where(g => g.Count() > 1);
                var duplicatedSource = duplicatedSourceFields?.Select(g => g.Key).ToList();

                if (duplicatedSource.Count > 0)
                {
                    string message = string.Join(",", duplicatedSource);
                    Messaging.ShowInformationMessage(string.Format(Properties.Resources.DuplicatedSource, message));
                    return false;
                }

                if (GetUnMappedSourceFields().Count > 0 && !m_continueWithUnmappedFields)
                {
                    // Yes remembers the choice for later validations; No opens the field picker so
                    // the user can add rows, and the step stays in place.
                    if (Messaging.ShowYesNoMessage(Properties.Resources.ConfirmUnmappedMigrationFields, false) == DialogResult.Yes)
                    {
                        m_continueWithUnmappedFields = true;
                    }
                    else
                    {
                        ShowMappingForm();
                        return false;
                    }
                }

                ultraGrid.UpdateData();
                // Commits pending edits and removes any filter left by an earlier failed attempt
                // before the presenter checks the list.
                ultraGrid.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();

                bool success = m_presenter.ValidateMapping(m_mappingTable);

                ultraGrid.Rows.Refresh(RefreshRow.FireInitializeRow);

                if (!success)
                {
                    // After a failed check, adds a SourceField filter comparing to an empty
                    // string, which narrows the grid to the rows that condition matches.
                    ultraGrid.DisplayLayout.Bands[0].ColumnFilters[SourceFieldKey].FilterConditions.Add(FilterComparisionOperator.Equals,"");
                    return false;
                }

                // Returning to this step and validating again replaces the earlier entry instead
                // of adding a second one.
                if (!Parameters.ContainsKey(this.Title))
                {
                    Parameters.Add(Title, m_presenter.DataMigration);
                }
                else
                {
                    Parameters[Title] = m_presenter.DataMigration;
                }

                return true;
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
                return false;
            }
        }

        /// <summary>
        /// Disposes the presenter together with the designer components, which include the error
        /// provider and the filter provider.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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

        /// <summary>
        /// Builds the controls and wires the grid events and toolbar and button clicks to the
        /// handlers above. The error provider and the filter UI provider are created in components,
        /// so Dispose releases them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SampleDataMappingStep));
            this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonCreateField = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemoveFields = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxSourceFields = new System.Windows.Forms.ComboBox();
            this.labelSourceUnit = new System.Windows.Forms.Label();
            this.textBoxTableSource = new System.Windows.Forms.TextBox();
            this.buttonTemplateTree = new System.Windows.Forms.Button();
            this.labelTableName = new System.Windows.Forms.Label();
            this.ultraGridFilterUIProvider1 = new Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.labelDescription = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGrid
            // 
            resources.ApplyResources(this.ultraGrid, "ultraGrid");
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.UltraGrid_InitializeLayout);
            this.ultraGrid.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.UltraGrid_CellChange);
            this.ultraGrid.AfterCellListCloseUp += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.UltraGrid_AfterCellListCloseUp);
            this.ultraGrid.BeforeCellListDropDown += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.UltraGrid_BeforeCellListDropDown);
            this.ultraGrid.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.UltraGrid_BeforeCellUpdate);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCreateField,
            this.toolStripButtonRemoveFields});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButtonCreateField
            // 
            this.toolStripButtonCreateField.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCreateField.Image = Properties.Resources.document_new_16;
            resources.ApplyResources(this.toolStripButtonCreateField, "toolStripButtonCreateField");
            this.toolStripButtonCreateField.Name = "toolStripButtonCreateField";
            this.toolStripButtonCreateField.Click += new System.EventHandler(this.ToolStripButtonCreateField_Click);
            // 
            // toolStripButtonRemoveFields
            // 
            this.toolStripButtonRemoveFields.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemoveFields.Image = Properties.Resources.delete_16;
            resources.ApplyResources(this.toolStripButtonRemoveFields, "toolStripButtonRemoveFields");
            this.toolStripButtonRemoveFields.Name = "toolStripButtonRemoveFields";
            this.toolStripButtonRemoveFields.Click += new System.EventHandler(this.ToolStripButtonRemoveFields_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.comboBoxSourceFields);
            this.panel1.Controls.Add(this.labelSourceUnit);
            this.panel1.Controls.Add(this.textBoxTableSource);
            this.panel1.Controls.Add(this.buttonTemplateTree);
            this.panel1.Controls.Add(this.labelTableName);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // comboBoxSourceFields
            // 
            resources.ApplyResources(this.comboBoxSourceFields, "comboBoxSourceFields");
            this.comboBoxSourceFields.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSourceFields.FormattingEnabled = true;
            this.comboBoxSourceFields.Name = "comboBoxSourceFields";
            this.comboBoxSourceFields.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSourceFields_SelectedIndexChanged);
            // 
            // labelSourceUnit
            // 
            resources.ApplyResources(this.labelSourceUnit, "labelSourceUnit");
            this.labelSourceUnit.Name = "labelSourceUnit";
            // 
            // textBoxTableSource
            // 
            resources.ApplyResources(this.textBoxTableSource, "textBoxTableSource");
            this.textBoxTableSource.Name = "textBoxTableSource";
            this.textBoxTableSource.ReadOnly = true;
            // 
            // buttonTemplateTree
            // 
            this.buttonTemplateTree.Image = Properties.Resources.text_tree_16;
            resources.ApplyResources(this.buttonTemplateTree, "buttonTemplateTree");
            this.buttonTemplateTree.Name = "buttonTemplateTree";
            this.buttonTemplateTree.UseVisualStyleBackColor = true;
            this.buttonTemplateTree.Click += new System.EventHandler(this.ButtonTemplateTree_Click);
            // 
            // labelTableName
            // 
            resources.ApplyResources(this.labelTableName, "labelTableName");
            this.labelTableName.Name = "labelTableName";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // SampleDataMappingStep
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGrid);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.panel1);
            this.Name = "SampleDataMappingStep";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
