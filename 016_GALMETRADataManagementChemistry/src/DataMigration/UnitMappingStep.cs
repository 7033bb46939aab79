/*
 * Wizard page that lists each distinct unit name found in the migration's source unit field and
 * lets the user map each one to a unit. UpdateView builds the grid on forward navigation and
 * pre-fills rows whose names match a known unit. Clicking a Destination cell opens a unit picker.
 * PerformValidation requires every row to have a unit with a non-negative id, and on success
 * stores the mapping list in the wizard Parameters under the page title. The same list object is
 * also the migration's UnitMappingTable, so choices made in the grid reach the migration directly.
 */
namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Shared;
    using Infragistics.Win.UltraWinGrid;
    using GALMETRA.Common;
    using GALMETRA.DataManagement.Core.Controls.Forms;
    using GALMETRA.DataManagement.Core.Import;
    using GALMETRA.DataManagement.Core.Services;
    using GALMETRA.DataManagement.Data;

    /// <summary>
    /// Wizard page to map unit names to units.
    /// </summary>
    public partial class UnitMappingStep : Core.WizardUserControl
    {
        private TableMigration m_dataMigration;
        /// <summary>
        /// Holds the table-qualified name of the unit field the grid was last built from. It starts
        /// empty, so the first UpdateView always runs the query.
        /// </summary>
        private string m_currentFieldUnitSelected = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitMappingStep" /> class.
        /// </summary>
        /// <param name="dataMigration">The custom import settings.</param>
        public UnitMappingStep(TableMigration dataMigration)
        {
            this.InitializeComponent();
            m_dataMigration = dataMigration ?? throw new ArgumentNullException("data mapping cannot be null"); ;
        }

        /// <summary>
        /// Holds the rows bound to the grid. The list is created in InitializeGrid and is the same
        /// object as the migration's UnitMappingTable.
        /// </summary>
        private BindingList<UnitMapping> m_unitsMapping;

        private void InitializeGrid()
        {
            // An earlier wizard step must set SourceUnitField before this page is shown.
            if (m_dataMigration.SourceUnitField == null)
            {
                throw new InvalidOperationException("Unit field cannot be null");
            }

            // Rebuilding is skipped when the unit field is unchanged (compared
            // case-insensitively), which keeps the mappings the user already chose.
            if (m_currentFieldUnitSelected.Equals(m_dataMigration.SourceUnitField.Table.Name + "." + m_dataMigration.SourceUnitField.Name, StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }

            // Each distinct value of the unit column becomes one grid row.
            Query sourceUnitNameQuery = Query.SelectDistinct(new IQueryField[] { m_dataMigration.SourceUnitField });
            var dataTable = CoreServices.QueryExecuter.ExecuteDataTable(sourceUnitNameQuery);

            m_unitsMapping = new BindingList<UnitMapping>();

            foreach (DataRow row in dataTable.Rows)
            {
                var unitName = row[0]?.ToString();
                // Null, empty and whitespace-only values are left out, so they never need a
                // mapping.
                if (string.IsNullOrWhiteSpace(unitName))
                {
                    continue;
                }

                UnitMapping mapping = new UnitMapping { SourceUnitName = unitName };
                m_unitsMapping.Add(mapping);
            }

            // A new list replaces the migration's UnitMappingTable, so earlier choices are dropped
            // whenever the unit field changes.
            m_dataMigration.UnitMappingTable = m_unitsMapping;
            ultraGrid.DataSource = m_unitsMapping;
            SampleDataMappingPresenter.SetUnitValueList(this.ultraGrid, "SourceMappedUnit");
            this.TryMatchingUnits();
            // The field name is recorded only after a successful build, so if the query throws,
            // the next UpdateView tries again.
            m_currentFieldUnitSelected = m_dataMigration.SourceUnitField.Table.Name + "." + m_dataMigration.SourceUnitField.Name;
        }

        /// <summary>
        /// Fills only rows that have no unit yet, looking each unit up by its source name. Names
        /// with no matching unit stay empty and later fail validation.
        /// </summary>
        private void TryMatchingUnits()
        {
            foreach (UnitMapping mapping in m_unitsMapping)
            {
                if (mapping.SourceMappedUnit == null)
                {
                    IUnitItem matchingUnit = UnitManager.GetUnitByName(mapping.SourceUnitName);
                    if (matchingUnit != null)
                    {
                        mapping.SourceMappedUnit = matchingUnit;
                    }
                }
            }
        }

        private bool ValidateMapping()
        {
            bool errorClusterFound = false;
            foreach (UnitMapping mapping in m_unitsMapping)
            {
                DataErrorInfoBase item = mapping;
                // Errors from the previous validation are cleared first, so rows fixed since then
                // lose their error mark.
                item.ClearErrors();

                // A unit whose UnitId is negative counts as unmapped, the same as a null unit.
                if (mapping.SourceMappedUnit == null || mapping.SourceMappedUnit.UnitId < 0)
                {
                    item.SetColumnError("SourceMappedUnit", Properties.Resources.MappingRequired);
                    errorClusterFound = true;
                }
            }

            // Returns true only when every row has a unit. Each failing row keeps a column error,
            // which the grid displays because SupportDataErrorInfo is enabled.
            return !errorClusterFound;
        }

        /// <inheritdoc/>
        public override string Title
        {
            get { return Properties.Resources.Units; }
        }

        /// <inheritdoc/>
        public override void UpdateView()
        {
            // Going back to this page leaves the grid as it is. Forward navigation rebuilds it,
            // unless InitializeGrid finds the unit field unchanged.
            if (!this.IsBackButtonClicked)
            {
                this.InitializeGrid();
            }
        }

        /// <inheritdoc/>
        public override bool CanCloseWizard()
        {
            return true;
        }

        /// <inheritdoc/>
        public override bool PerformValidation()
        {
            try
            {
                // Commits any pending cell edit to the bound UnitMapping before the rows are
                // checked.
                ultraGrid.UpdateData();

                bool errorsFound = !this.ValidateMapping();
                ultraGrid.Refresh();
                if (errorsFound)
                {
                    // On errors, a filter condition comparing the Destination column with an empty
                    // value is added to the grid.
                    ultraGrid.DisplayLayout.Bands[0].ColumnFilters["SourceMappedUnit"].FilterConditions.Add(FilterComparisionOperator.Equals, string.Empty);
                    return false;
                }
                else
                {
                    // The list is stored under the page title by adding or overwriting, so
                    // repeated validation leaves a single entry.
                    if (!this.Parameters.ContainsKey(this.Title))
                    {
                        this.Parameters.Add(this.Title, m_unitsMapping);
                    }
                    else
                    {
                        this.Parameters[this.Title] = m_unitsMapping;
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                return false;
            }
        }

        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                // All columns are hidden first, and then only SourceUnitName and SourceMappedUnit
                // are shown, so no other UnitMapping property appears.
                foreach (UltraGridColumn column in e.Layout.Bands[0].Columns)
                {
                    column.Hidden = true;
                }

                e.Layout.Override.AllowAddNew = AllowAddNew.No;
                e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;

                e.Layout.Bands[0].Columns["SourceUnitName"].Hidden = false;
                e.Layout.Bands[0].Columns["SourceMappedUnit"].Hidden = false;

                // The destination cell cannot be typed into; its value changes only through the
                // picker opened in UltraGrid_ClickCell.
                e.Layout.Bands[0].Columns["SourceMappedUnit"].CellActivation = Activation.NoEdit;
                e.Layout.Bands[0].Columns["SourceMappedUnit"].Header.Caption = Properties.Resources.Destination;
                e.Layout.Bands[0].Columns["SourceUnitName"].Header.Caption = Properties.Resources.Source;
                e.Layout.ScrollBounds = ScrollBounds.ScrollToFill;
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                e.Layout.Override.RowAlternateAppearance.BackColor = Color.Lavender;

                // Row and cell error display is what makes the errors set in ValidateMapping
                // visible.
                e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

                e.Layout.Override.HeaderClickAction = HeaderClickAction.Select;
                e.Layout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
                e.Layout.Override.FilterUIProvider = ultraGridFilterUIProvider1;
                e.Layout.Override.FilterUIType = FilterUIType.FilterRow;
                e.Layout.Override.FilterRowAppearance.BackColor = Color.FromArgb(192, 192, 255);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGrid_ClickCell(object sender, ClickCellEventArgs e)
        {
            try
            {
                // Only rows with a non-negative index open the picker.
                if (e.Cell.Row.Index < 0)
                {
                    return;
                }

                if (!e.Cell.Column.Key.Equals("SourceMappedUnit", StringComparison.CurrentCultureIgnoreCase))
                {
                    return;
                }

                // The picker opens on the concentration category without locking it and offers an
                // empty option. A unit confirmed with OK is written into the cell.
                using (UnitPickerForm selectUnitForm = new UnitPickerForm(Core.Units.Categories.Concentration) { LockCategory = false })
                {
                    selectUnitForm.AddEmptyUnitOption = true;
                    if (selectUnitForm.ShowDialog() == DialogResult.OK)
                    {
                        // Setting the cell value updates the bound mapping, and that row's errors
                        // are cleared at once rather than at the next validation.
                        e.Cell.Value = selectUnitForm.SelectedUnit;

                        (e.Cell.Row.ListObject as UnitMapping)?.ClearErrors();
                    }
                }

                ultraGrid.Refresh();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
