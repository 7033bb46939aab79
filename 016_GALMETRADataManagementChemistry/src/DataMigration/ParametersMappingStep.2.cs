/*
 * Builds the wizard page that maps each distinct source chemical name to a destination parameter
 * and unit for a table migration. The source column is the one mapped to "Parameter_Id"; its
 * distinct values are queried, auto-matched against existing parameters by name or internal name,
 * and stored in the migration's ChemicalParameterMappingTable, which the grid edits through a
 * BindingList wrapper. Users fill gaps by clicking cells to open parameter or unit pickers, or by
 * creating measured parameters for every unmatched name at once. PerformValidation flags rows
 * without a usable parameter, and UpdateView rebuilds the rows only when the mapped source column
 * has changed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.Common.WinForms.LibraryApp;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.Forms;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    public partial class ParametersMappingStep : WizardUserControl
    {
        /// <summary>
        /// Parameter cache for TryToMatch, loaded on first use and loaded again whenever it is
        /// empty.
        /// </summary>
        private System.Collections.Generic.IList<IParameter> m_allParameters;
        /// <summary>
        /// The three column keys must equal the ChemicalParameterMapping property names, because
        /// the grid builds its columns from the bound objects.
        /// </summary>
        private const string ColumnParameter = "DestinationParameter";
        private const string ColumnChemicalName = "SourceChemicalName";
        private const string ColumnUnit = "UserSelectedUnit";
        /// <summary>
        /// "Table.Field" key of the source column the rows were built from, compared in UpdateView
        /// to decide whether to rebuild.
        /// </summary>
        private string m_currentParameterIdFieldMapped;
        /// <summary>
        /// Wraps the same list held by m_dataMigration, so grid edits reach the migration directly.
        /// </summary>
        private System.ComponentModel.BindingList<ChemicalParameterMapping> m_mappingTable;
        private TableMigration m_dataMigration;
        
        public ParametersMappingStep(TableMigration dataMigration)
        {
            InitializeComponent();

            m_dataMigration = dataMigration ?? throw new System.ArgumentNullException("data mapping cannot be null");
            // Throws InvalidOperationException when Parameter_Id is unmapped, so the page cannot
            // be constructed without that mapping.
            Field chemicalNameField = GetCurrentParameterIdMappingField();


            m_mappingTable = InitializeMappingGrid(chemicalNameField);
            ultraGrid.DataSource = m_mappingTable;
            // Called after DataSource is assigned, and again in UpdateView after every rebind.
            SampleDataMappingPresenter.SetUnitValueList(ultraGrid, ColumnUnit);
        }

        private Field GetCurrentParameterIdMappingField()
        {
            // Matches the destination field name exactly and takes the first hit, so any later
            // duplicate mapping is ignored.
            var destMapping = m_dataMigration.SourceDestinationMapping.Where(m => m.DestinationField.Name.Equals("Parameter_Id")).FirstOrDefault();
            if (destMapping == null || destMapping.SourceField == null)
            {
                throw new System.InvalidOperationException("Parameter id must be mapped!");
            }

            return destMapping.SourceField;
        }

        public BindingList<ChemicalParameterMapping> InitializeMappingGrid(Field chemicalNameField)
        {
            // Only one field is selected, so row[0] below is the distinct chemical name.
            Query q = Query.SelectDistinct(chemicalNameField);
            var uniqueChemicalNameTable = CoreServices.QueryExecuter.ExecuteDataTable(q);

            // Replaces the migration's list on every call, so choices made before a rebuild are
            // discarded.
            m_dataMigration.ChemicalParameterMappingTable = new System.Collections.Generic.List<ChemicalParameterMapping>();

            foreach (DataRow row in uniqueChemicalNameTable.Rows)
            {
                // A row with no match gets a null parameter and null unit, which leaves it open
                // for the picker or the create button.
                var parameter = TryToMatch(row[0].ToString());
                var mapping = new ChemicalParameterMapping()
                {
                    SourceChemicalName = row[0].ToString(),
                    DestinationParameter = parameter,
                    UserSelectedUnit = parameter?.Unit
                };
                m_dataMigration.ChemicalParameterMappingTable.Add(mapping);
            }

            // For example, table "Samples" and field "Chem" give "Samples.Chem".
            m_currentParameterIdFieldMapped = chemicalNameField.Table.Name + "." + chemicalNameField.Name;

            return new BindingList<ChemicalParameterMapping>(m_dataMigration.ChemicalParameterMappingTable);
        }

        /// <summary>
        /// Returns the first parameter whose Name or InternalName equals the text in a
        /// current-culture, case-insensitive comparison, so "NITRATE" matches a parameter named
        /// "Nitrate", or null when none matches.
        /// </summary>
        private IParameter TryToMatch(string chemicalName)
        {
            // try to match by name or internalname
            if (m_allParameters == null || m_allParameters.Count == 0)
            {
                m_allParameters = ChemicalServices.Parameters.GetAllParameters();
            }

            foreach (var parameter in m_allParameters)
            {
                if (parameter.Name.Equals(chemicalName, StringComparison.CurrentCultureIgnoreCase)
                    || parameter.InternalName.Equals(chemicalName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return parameter;
                }
            }
            return null;
        }

        /// <summary>
        /// Clears and re-checks every row, setting a column error where the parameter is missing or
        /// has a negative Id. The local flag records that at least one row failed, and the negated
        /// result is true only when none did, which includes an empty table.
        /// </summary>
        private bool ValidateMapping()
        {
            bool isValid = false;
            foreach (var row in m_mappingTable)
            {
                row.ClearErrors();
                if (row.DestinationParameter == null || row.DestinationParameter.Id < 0)
                {
                    row.SetColumnError(ColumnParameter, Resources.MappingRequired);
                    isValid = true;
                }
            }

            return !isValid;
        }

        /// <summary>
        /// Drops and re-creates "field_list" from a fresh service query so a newly created
        /// parameter can be shown in the parameter column. Items store the parameter object with
        /// its Name as display text.
        /// </summary>
        private void ReloadParametersValueList()
        {
            if (ultraGrid.DisplayLayout.ValueLists.Exists("field_list"))
                ultraGrid.DisplayLayout.ValueLists.Remove("field_list");

            var valueList = ultraGrid.DisplayLayout.ValueLists.Add("field_list");
            valueList.ValueListItems.Clear();
            foreach (IParameter parameter in ChemicalServices.Parameters.GetAllParameters())
            {
                valueList.ValueListItems.Add(parameter, parameter.Name);
            }
            ultraGrid.DisplayLayout.Bands[0].Columns[ColumnParameter].ValueList = valueList;
        }

        private void AssignParameterToCell(ClickCellEventArgs e)
        {
            using (var dlg = new ParameterPickerForm())
            {
                dlg.ShowStationParameters = false;
                dlg.ShowSampleParameters = false;
                dlg.ShowAnalyzedParameters = true;
                dlg.ShowEmptyParameter = false;
                dlg.AllowMultiSelect = false;
                dlg.AllowNewParameter = true;
                dlg.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                
                System.Windows.Forms.DialogResult result = dlg.ShowDialog();
                // Checked before the dialog result, so an empty selection returns whether the user
                // pressed OK or not.
                if (dlg.GetSelectedParameters().Count == 0)
                {
                    //we want to return if none were selected and it is possible to select none
                    return;
                }

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    IParameter parameter = dlg.GetSelectedParameters()[0];
                    if (parameter == null)
                        return;
                    
                    // A new parameter is not yet in the value list, so the list is rebuilt before
                    // the cell is given the parameter.
                    if (dlg.IsNewParameter)
                        ReloadParametersValueList();

                    // The caller, UltraGrid_ClickCell, runs UpdateData afterwards to push this
                    // value into the bound mapping.
                    e.Cell.Value = parameter;
                }
            }
        }

        private void AssignUnitToCell(ClickCellEventArgs e)
        {
            // The picker opens on the category returned for 6 but is unlocked, and the empty
            // option lets the user clear the unit.
            using(var dlg = new UnitPickerForm(GALMETRA.DataManagement.Data.UnitManager.GetUnitCategory(6)))
            {
                dlg.LockCategory = false;
                dlg.AddEmptyUnitOption = true;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    e.Cell.Value = dlg.SelectedUnit;
            }
        }

        public override string Title => Resources.Parameters;

        public override bool CanCloseWizard()
        {
            return true;
        }

        /// <summary>
        /// Exceptions from FinishAction are logged and shown rather than passed on to the wizard.
        /// </summary>
        public override void StartAction()
        {
            try
            {
                FinishAction(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public override bool PerformValidation()
        {
            try
            {
                // Commits pending cell edits to the bound objects before they are validated.
                ultraGrid.UpdateData();
                // Validation reads m_mappingTable, not the visible rows, so clearing filters only
                // removes the filter left by an earlier failed validation.
                ultraGrid.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();

                var isValid = ValidateMapping();
                if (!isValid)
                {
                    // Adds an equals-empty condition on the parameter column, the only filter
                    // active after the clear above.
                    ultraGrid.DisplayLayout.Bands[0].ColumnFilters[ColumnParameter].FilterConditions.Add(FilterComparisionOperator.Equals, "");
                }
                ultraGrid.Refresh();
                return isValid;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                return false;
            }
        }

        public override void UpdateView()
        {
            // Going back keeps the current rows unchanged.
            if (IsBackButtonClicked)
                return;

            Field chemicalNameField = GetCurrentParameterIdMappingField();
            // Case-insensitive, so "Samples.Chem" and "samples.chem" count as the same column and
            // keep the user's mappings.
            if (m_currentParameterIdFieldMapped.Equals(chemicalNameField.Table.Name + "." + chemicalNameField.Name, StringComparison.CurrentCultureIgnoreCase))
            {
                return; // no need to reload parameter ids since none have changed
            }

            m_mappingTable = InitializeMappingGrid(chemicalNameField);
            ultraGrid.DataSource = m_mappingTable;
            SampleDataMappingPresenter.SetUnitValueList(ultraGrid, ColumnUnit);
            ultraGrid.Refresh();
        }

        private void UltraGrid_ClickCell(object sender, ClickCellEventArgs e)
        {
            try
            {
                // Negative indexes are skipped, as the existing comment notes.
                if (e.Cell.Row.Index < 0)
                    return; //filter row or something we do not want to handle now

                if (e.Cell.Column.Key.Equals(ColumnParameter, StringComparison.CurrentCultureIgnoreCase))
                {
                    AssignParameterToCell(e);
                }
                else if (e.Cell.Column.Key.Equals(ColumnUnit, StringComparison.CurrentCultureIgnoreCase))
                {
                    AssignUnitToCell(e);
                }
                else
                    return;

                // Runs only after one of the two pickers has been shown.
                ultraGrid.UpdateData();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                // Every column is hidden first so that only the three listed below appear.
                foreach (var col in e.Layout.Bands[0].Columns)
                {
                    col.Hidden = true;
                }

                e.Layout.Override.AllowAddNew = AllowAddNew.No;
                e.Layout.Override.AllowDelete = DefaultableBoolean.False;
                e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;

                e.Layout.Bands[0].Columns[ColumnParameter].SortIndicator = SortIndicator.None;

                e.Layout.Bands[0].Columns[ColumnChemicalName].Hidden = false;
                e.Layout.Bands[0].Columns[ColumnParameter].Hidden = false;
                e.Layout.Bands[0].Columns[ColumnUnit].Hidden = false;

                e.Layout.Bands[0].Columns[ColumnChemicalName].CellActivation = Activation.Disabled;
                // ActivateOnly blocks typing in these cells, so their values change only through
                // the click handlers and the create button.
                e.Layout.Bands[0].Columns[ColumnParameter].CellActivation = Activation.ActivateOnly;
                e.Layout.Bands[0].Columns[ColumnUnit].CellActivation = Activation.ActivateOnly;

                // Lets the grid show the errors that ValidateMapping sets on rows.
                e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

                e.Layout.Bands[0].Columns[ColumnChemicalName].Header.Caption = Resources.ChemicalName;
                e.Layout.Bands[0].Columns[ColumnParameter].Header.Caption = Resources.Parameter;
                e.Layout.Bands[0].Columns[ColumnUnit].Header.Caption = Resources.ParameterUnit;

                e.Layout.ScrollBounds = ScrollBounds.ScrollToFill;
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

                //Alernate row backcolor
                e.Layout.Override.RowAlternateAppearance.BackColor = System.Drawing.Color.Lavender;

                //Filter cell back color
                e.Layout.Override.AllowRowFiltering = DefaultableBoolean.True;
                e.Layout.Override.FilterUIProvider = ultraGridFilterUIProvider1;
                e.Layout.Override.FilterUIType = FilterUIType.FilterRow;
                e.Layout.Override.FilterRowAppearance.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);

                // Binds the parameter column to the value list so cells holding parameter objects
                // show their names.
                ReloadParametersValueList();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ToolStripButtonCreate_Click(object sender, EventArgs e)
        {
            try
            {
                // Only rows without a parameter are handled. Each gets a new measured parameter
                // named after its source chemical name, which is then looked up by that name and
                // type, and a failed lookup leaves the row unmapped.
                foreach (var mapping in m_mappingTable)
                {
                    if (mapping.DestinationParameter == null)
                    {
                        ChemicalServices.Parameters.CreateNewMeasuredParameter(mapping.SourceChemicalName);
                        IParameter parameter = ChemicalServices.Parameters.GetParameter(mapping.SourceChemicalName, ParameterType.MeasuredParameter);
                        if (parameter != null)
                        {
                            mapping.DestinationParameter = parameter;
                            mapping.UserSelectedUnit = parameter.Unit;
                        }
                    }
                }

                // Rebuilt once after the loop so that all the newly created parameters are listed.
                ReloadParametersValueList();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGrid_CellChange(object sender, CellEventArgs e)
        {
            try
            {
                if (e.Cell.IsFilterRowCell)
                    return;
                
                // When the user has navigated back and a data transaction is still open, any edit
                // rolls that transaction back.
                if (IsBackButtonClicked && CoreServices.Data.General.IsInTransaction)
                {
                    CoreServices.Data.General.RollbackTransaction();
                }

                (e.Cell.Row.ListObject as ChemicalParameterMapping)?.ClearErrors();
                // Clearing row errors above removes stale error marks as soon as the row is
                // edited, and the refresh redraws them.
                ultraGrid.Refresh();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
