/*
 * A wizard step that pairs each distinct value of the source field mapped to "Parameter_Id" with a
 * chemistry parameter and a unit. Building the grid queries those distinct values, matches each
 * one to a known parameter by name, stores the rows on the TableMigration, binds them to the grid,
 * and then hands them to a smart-match adapter whose per-name results tint the matched cells.
 * Users change the Parameter and Unit cells only through picker dialogs, and the toolbar button
 * creates measured parameters for unmatched rows. PerformValidation requires a parameter with a
 * non-negative Id on every row. UpdateView rebuilds the grid only when the mapped source field has
 * changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Design;
using GALMETRA.DataManagement.Chemistry.Properties;
using GALMETRA.DataManagement.Chemistry.SmartMatching;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Controls.Forms;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.SmartMatching;
using GALMETRA.DataManagement.SmartMatching.Models;
using Resources = GALMETRA.DataManagement.Chemistry.Properties.Resources;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    /// <summary>
    /// Control for mapping parameters from data importer to parameters in Waterdata.
    /// </summary>
    public class ParametersMappingStep : WizardUserControl
    {
        /// <summary>
        /// Cache of every parameter, loaded on first use by TryToMatch or
        /// ApplySmartParameterMatching. It is fetched again whenever it is null or empty, so an
        /// empty result from the service is re-queried on every call.
        /// </summary>
        private IList<IParameter> m_allParameters;
        /// <summary>
        /// These keys equal the ChemicalParameterMapping property names set in
        /// InitializeMappingGrid, because the grid names its bound columns after those properties.
        /// </summary>
        private const string ColumnParameter = "DestinationParameter";
        private const string ColumnChemicalName = "SourceChemicalName";
        private const string ColumnUnit = "UserSelectedUnit";
        /// <summary>
        /// "Table.Field" key of the source field the grid was last built from, for example
        /// "Samples.Name". UpdateView compares against it to decide whether to rebuild.
        /// </summary>
        private string m_currentParameterIdFieldMapped;
        /// <summary>
        /// Grid data source that wraps the list stored on the migration, so choices made in the
        /// grid land in the migration's mapping table.
        /// </summary>
        private BindingList<ChemicalParameterMapping> m_mappingTable;
        /// <summary>
        /// The migration whose source/destination mapping is read and whose
        /// ChemicalParameterMappingTable is replaced on each rebuild.
        /// </summary>
        private readonly TableMigration m_dataMigration;

        /// <summary>
        /// Besides the null check, construction throws InvalidOperationException when no source
        /// field is mapped to "Parameter_Id", so the step can only be created after that mapping
        /// exists.
        /// </summary>
        public ParametersMappingStep(TableMigration dataMigration)
        {
            // Must come first so that ultraGrid exists before BindMappingGrid assigns its data
            // source.
            InitializeComponent();
            m_dataMigration = dataMigration ?? throw new ArgumentNullException("data mapping cannot be null");
            BindMappingGrid(GetCurrentParameterIdMappingField());
        }

        /// <summary>
        /// The order matters: rows are built, then bound, then smart-matched. Smart matching
        /// returns early while m_mappingTable is null, and its tinting walks the grid rows that
        /// only exist after binding.
        /// </summary>
        private void BindMappingGrid(Field chemicalNameField)
        {
            m_mappingTable = InitializeMappingGrid(chemicalNameField);
            ultraGrid.DataSource = m_mappingTable;
            ApplySmartParameterMatching();
            // Runs after binding because it addresses the Unit column by key, and that column only
            // exists once the data source is set.
            SampleDataMappingPresenter.SetUnitValueList(ultraGrid, ColumnUnit);
        }

        /// <summary>
        /// Returns the selected field for the mapping of the parameter id.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        private Field GetCurrentParameterIdMappingField()
        {
            // Takes the first mapping whose destination name is exactly "Parameter_Id", compared
            // case-sensitively. Any later duplicates are ignored.
            MappingSourceDestination mapping =
                m_dataMigration.SourceDestinationMapping.Where(m => m.DestinationField.Name.Equals("Parameter_Id")).FirstOrDefault();
            if (mapping == null || mapping.SourceField == null)
            {
                throw new InvalidOperationException("Parameter id must be mapped!");
            }
            return mapping.SourceField;
        }

        /// <summary>
        /// Initializes the grid for mapping parameters and returns the list used for binding.
        /// </summary>
        public BindingList<ChemicalParameterMapping> InitializeMappingGrid(Field chemicalNameField)
        {
            // One result row per distinct source value, and each row becomes one mapping row.
            Query query = Query.SelectDistinct(chemicalNameField);
            DataTable table = CoreServices.QueryExecuter.ExecuteDataTable(query);

            // Every rebuild replaces the migration's list, which discards any parameters or units
            // the user picked earlier.
            m_dataMigration.ChemicalParameterMappingTable = new List<ChemicalParameterMapping>();

            foreach (DataRow dataRow in table.Rows)
            {
                IParameter matchedParameter = TryToMatch(dataRow[0].ToString());
                ChemicalParameterMapping mapping = new ChemicalParameterMapping()
                {
                    SourceChemicalName = dataRow[0].ToString(),
                    DestinationParameter = matchedParameter,
                    UserSelectedUnit = matchedParameter != null ? matchedParameter.Unit : null
                };
                m_dataMigration.ChemicalParameterMappingTable.Add(mapping);
            }

            m_currentParameterIdFieldMapped = chemicalNameField.Table.Name + "." + chemicalNameField.Name;
            // The BindingList wraps this same list instead of holding a separate one.
            return new BindingList<ChemicalParameterMapping>(m_dataMigration.ChemicalParameterMappingTable);
        }

        /// <summary>
        /// Returns matching parameter or null if match not found.
        /// </summary>
        private IParameter TryToMatch(string chemicalName)
        {
            // if parameters has not been initialized
            if (m_allParameters == null || m_allParameters.Count == 0)
            {
                m_allParameters = ChemicalServices.Parameters.GetAllParameters();
            }

            // Name is checked before InternalName, ignoring case under the current culture, and
            // the first parameter in list order wins. For example, "lead" matches a parameter
            // named "Lead".
            foreach (IParameter cp in m_allParameters)
            {
                if (cp.Name.Equals(chemicalName, StringComparison.CurrentCultureIgnoreCase) || 
                    cp.InternalName.Equals(chemicalName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return cp;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false if an error occured.
        /// </summary>
        private bool ValidateMapping()
        {
            // Every row is checked with no early exit, so each unmapped row gets its own error
            // marker.
            bool containsErrors = false;
            foreach (ChemicalParameterMapping mapping in m_mappingTable)
            {
                // Stale errors are cleared first, so rows fixed since the last check lose their
                // marker.
                mapping.ClearErrors();
                // A negative Id counts as unmapped, just like a missing parameter.
                if (mapping.DestinationParameter == null || mapping.DestinationParameter.Id < 0)
                {
                    mapping.SetColumnError(ParametersMappingStep.ColumnParameter, Resources.MappingRequired);
                    containsErrors = true;
                }
            }
            return !containsErrors;
        }

        /// <summary>
        /// Reloads the datasource for the parameters combolist.
        /// </summary>
        private void ReloadParametersValueList()
        {
            // Dropping the old list means the new one is filled with the current parameters,
            // including any created since the last load.
            if (ultraGrid.DisplayLayout.ValueLists.Exists("field_list"))
            {
                ultraGrid.DisplayLayout.ValueLists.Remove("field_list");
            }

            ValueList valueList = ultraGrid.DisplayLayout.ValueLists.Add("field_list");
            valueList.ValueListItems.Clear();

            foreach (IParameter p in ChemicalServices.Parameters.GetAllParameters())
            {
                // Each item's data value is the IParameter object and its display text is the
                // Name, so cell values are the same parameter objects that DestinationParameter
                // holds.
                valueList.ValueListItems.Add(p, p.Name);
            }

            ultraGrid.DisplayLayout.Bands[0].Columns[ColumnParameter].ValueList = valueList;
        }

        /// <summary>
        /// Let user pick parameter (unit if selected chemical) for the cell
        /// </summary>
        private void AssignParameterToCell(Infragistics.Win.UltraWinGrid.ClickCellEventArgs e)
        {
            using (ParameterPickerForm ppickerDialog = new ParameterPickerForm())
            {
                ppickerDialog.ShowStationParameters = false;
                ppickerDialog.ShowSampleParameters = false;
                // Only analyzed parameters are offered, with a single selection and without the
                // empty entry, and the dialog may create a new parameter.
                ppickerDialog.ShowAnalyzedParameters = true;
                ppickerDialog.ShowEmptyParameter = false;
                ppickerDialog.AllowMultiSelect = false;
                ppickerDialog.AllowNewParameter = true;
                ppickerDialog.StartPosition = FormStartPosition.CenterParent;

                DialogResult dialogResult = ppickerDialog.ShowDialog();
                // This is checked before the dialog result, so an empty selection leaves the cell
                // unchanged however the dialog closed.
                if (ppickerDialog.GetSelectedParameters().Count == 0)
                {
                    return;
                }

                // Mark the selected parameters in the table view.
                if (dialogResult == DialogResult.OK)
                {

                    IParameter selectedParameter = ppickerDialog.GetSelectedParameters()[0];
                    if (selectedParameter == null)
                    {
                        return;
                    }

                    // Update list of parameters only if a new parameter is created in db.
                    if (ppickerDialog.IsNewParameter)
                    {
                        ReloadParametersValueList();
                    }

                    // These values are set on the grid cells. UltraGrid_ClickCell then calls
                    // UpdateData to push them into the bound mapping row.
                    e.Cell.Value = selectedParameter;
                    // The picked parameter comes with its unit, as a matched one does.
                    e.Cell.Row.Cells[ColumnUnit].Value = selectedParameter.Unit;
                }
            }
        }

        private void AssignUnitToCell(Infragistics.Win.UltraWinGrid.ClickCellEventArgs e)
        {
            // The picker opens on concentration units, but LockCategory is false so other
            // categories can be chosen. The empty option lets the user clear the unit.
            using (UnitPickerForm unitPickerForm = new UnitPickerForm(Core.Units.Categories.Concentration))
            {
                unitPickerForm.LockCategory = false;
                unitPickerForm.AddEmptyUnitOption = true;
                if (unitPickerForm.ShowDialog() == DialogResult.OK)
                {
                    e.Cell.Value = unitPickerForm.SelectedUnit;
                }
            }
        }

        public override string Title
        {
            get
            {
                return Resources.Parameters;
            }
        }

        public override bool CanCloseWizard()
        {
            return true;
        }

        /// <summary>
        /// Errors are logged and shown here rather than passed on to the wizard.
        /// </summary>
        public override void StartAction()
        {
            try
            {
                FinishAction(true);
            }
            catch (Exception ex)
            {
                // Log and show error message.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public override bool PerformValidation()
        {
            try
            {
                // Commits pending cell edits to the bound rows and clears all filters so that
                // validation and the user see every row.
                ultraGrid.UpdateData();
                ultraGrid.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();

                bool succeededValidation = ValidateMapping();

                if (!succeededValidation)
                {
                    // On failure, the Parameter column is filtered on an empty value so that the
                    // rows without a parameter stand out.
                    ultraGrid.DisplayLayout.Bands[0].ColumnFilters[ColumnParameter].FilterConditions.Add(FilterComparisionOperator.Equals, "");
                }

                ultraGrid.Refresh();
                return succeededValidation;
            }
            catch (Exception ex)
            {
                // Log and show error message.
                Messaging.LogAndShowErrorMessage(ex);
                // Any exception counts as a failed validation, which keeps the wizard on this
                // step.
                return false;
            }
        }

        /// <summary>
        /// Skipped when the user navigates back. Otherwise the grid is rebuilt only if the
        /// "Parameter_Id" source field changed, compared ignoring case; a rebuild discards the
        /// user's choices.
        /// </summary>
        public override void UpdateView()
        {
            if (IsBackButtonClicked)
            {
                return;
            }

            // Not caught here, so a missing "Parameter_Id" mapping throws
            // InvalidOperationException to the caller.
            Field chemicalNameField = GetCurrentParameterIdMappingField();
            if (m_currentParameterIdFieldMapped.Equals(chemicalNameField.Table.Name + "." + chemicalNameField.Name,
                StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }

            BindMappingGrid(chemicalNameField);
            ultraGrid.Refresh();
        }

        #region Design Events

        // Handle click event on the cell (Parameter-column, Unit-column).
        private void UltraGrid_ClickCell(object sender, Infragistics.Win.UltraWinGrid.ClickCellEventArgs e)
        {
            try
            {
                // Make sure that the user actually clicks a cell in a data area and
                // not some other region of the UltraGrid.
                if (e.Cell.Row.Index < 0)
                    return;

                // Column keys are compared ignoring case. Clicks on any other column return before
                // UpdateData.
                if (e.Cell.Column.Key.Equals(ColumnParameter, StringComparison.CurrentCultureIgnoreCase))
                {
                    AssignParameterToCell(e);
                }
                else if (e.Cell.Column.Key.Equals(ColumnUnit, StringComparison.CurrentCultureIgnoreCase))
                {
                    AssignUnitToCell(e);
                }
                else
                {
                    return;
                }

                // Commits the values set by the dialog into the bound ChemicalParameterMapping.
                ultraGrid.UpdateData();
            }
            catch (Exception ex)
            {
                // Log and show error message.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGrid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            try
            {
                // Every column is hidden first, and then only the three keyed columns are shown,
                // so any other property of the mapping stays out of view.
                foreach (UltraGridColumn column in e.Layout.Bands[0].Columns)
                {
                    column.Hidden = true;
                }

                e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
                e.Layout.Override.AllowDelete = DefaultableBoolean.False;
                e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
                e.Layout.Bands[0].Columns[ColumnParameter].SortIndicator = SortIndicator.Ascending;
                e.Layout.Bands[0].Columns[ColumnChemicalName].Hidden = false;
                e.Layout.Bands[0].Columns[ColumnParameter].Hidden = false;
                e.Layout.Bands[0].Columns[ColumnUnit].Hidden = false;
                // The chemical name is disabled, while Parameter and Unit are NoEdit, so their
                // values change only through the dialogs opened in UltraGrid_ClickCell.
                e.Layout.Bands[0].Columns[ColumnChemicalName].CellActivation = Activation.Disabled;
                e.Layout.Bands[0].Columns[ColumnParameter].CellActivation = Activation.NoEdit;
                e.Layout.Bands[0].Columns[ColumnUnit].CellActivation = Activation.NoEdit;
                // Shows the row and cell errors reported by the bound rows, which is how the
                // markers from ValidateMapping appear.
                e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

                e.Layout.Bands[0].Columns[ColumnChemicalName].Header.Caption = Resources.ChemicalName;
                e.Layout.Bands[0].Columns[ColumnParameter].Header.Caption = Resources.Parameter;
                e.Layout.Bands[0].Columns[ColumnUnit].Header.Caption = Resources.ParameterUnit;

                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
                e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
                e.Layout.Override.RowAlternateAppearance.BackColor = System.Drawing.Color.Lavender;
                e.Layout.Override.AllowRowFiltering = DefaultableBoolean.True;

                // Filter behavior
                e.Layout.Override.FilterUIProvider = ultraGridFilterUIProvider1;
                e.Layout.Override.FilterUIType = FilterUIType.FilterRow;
                e.Layout.Override.FilterRowAppearance.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);

                // The parameter value list is attached here because the Parameter column exists
                // only once the layout is initialized.
                ReloadParametersValueList();
            }
            catch (Exception ex)
            {
                // Log and show error message.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Rows that already have a parameter are left alone. An exception stops the loop, but rows
        /// handled before it keep the parameters they received.
        /// </summary>
        private void ToolStripButtonCreate_Click(object sender, EventArgs e)
        {
            try
            {
                // Check all parameters and create if not created
                foreach (ChemicalParameterMapping map in m_mappingTable)
                {
                    if (map.DestinationParameter == null)
                    {
                        // parameter not found, new parameter will be created here as 
                        // parameter is null when matching.
                        ChemicalServices.Parameters.CreateNewMeasuredParameter(map.SourceChemicalName, null, null);
                        // The new parameter is looked up by the source name. If that lookup
                        // returns null, the row stays unmapped and ValidateMapping flags it later.
                        IParameter parameter = ChemicalServices.Parameters.GetParameter(map.SourceChemicalName);
                        if (parameter != null)
                        {
                            map.DestinationParameter = parameter;
                            map.UserSelectedUnit = parameter.Unit;
                        }
                    }
                }

                ReloadParametersValueList();
            }
            catch (Exception ex)
            {
                // Log and show error message.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGrid_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            try
            {
                // Typing into the filter row is not a mapping edit, so it is ignored.
                if (e.Cell.IsFilterRowCell)
                {
                    return;
                }

                // Going back with an open transaction rolls it back.
                if (IsBackButtonClicked && CoreServices.Data.General.IsInTransaction)
                {
                    CoreServices.Data.General.RollbackTransaction();
                }

                (e.Cell.Row.ListObject as ChemicalParameterMapping)?.ClearErrors();

                // After clearing the edited row's validation errors, a user edit also drops its
                // smart-match tint. While ApplySmartParameterMatching runs, m_applyingSmartMatch
                // keeps the tint in place.
                if (!m_applyingSmartMatch)
                {
                    ClearSmartMatchFlag(e.Cell.Row);
                }

                ultraGrid.Refresh();
            }
            catch (Exception ex)
            {
                // Log and show error message.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion

        #region Components
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonCreate;
        private Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider ultraGridFilterUIProvider1;
        private System.Windows.Forms.Label labelDescription;

        /// <summary>
        /// Releases the designer container, which owns ultraGridFilterUIProvider1.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout comes from the resource file, and the three grid handlers and the toolbar click
        /// handler are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParametersMappingStep));
            this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonCreate = new System.Windows.Forms.ToolStripButton();
            this.ultraGridFilterUIProvider1 = new Infragistics.Win.SupportDialogs.FilterUIProvider.UltraGridFilterUIProvider(this.components);
            this.labelDescription = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraGrid
            // 
            resources.ApplyResources(this.ultraGrid, "ultraGrid");
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.UltraGrid_InitializeLayout);
            this.ultraGrid.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.UltraGrid_CellChange);
            this.ultraGrid.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.UltraGrid_ClickCell);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCreate});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButtonCreate
            // 
            this.toolStripButtonCreate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCreate.Image = global::GALMETRA.DataManagement.Chemistry.Properties.Resources.document_new_16;
            resources.ApplyResources(this.toolStripButtonCreate, "toolStripButtonCreate");
            this.toolStripButtonCreate.Name = "toolStripButtonCreate";
            this.toolStripButtonCreate.Click += new System.EventHandler(this.ToolStripButtonCreate_Click);
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // ParametersMappingStep
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGrid);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.toolStrip1);
            this.Name = "ParametersMappingStep";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Smart matching

        /// <summary>
        /// Smart-match result per source chemical name, keyed case-insensitively. An entry is
        /// removed when the user edits that row, so what remains marks rows still showing the
        /// adapter's suggestion.
        /// </summary>
        private Dictionary<string, ParameterMatchResult> m_smartMatchProvenance;
        private bool m_applyingSmartMatch;
        /// <summary>
        /// Light violet tint for Parameter cells filled by smart matching.
        /// </summary>
        private static readonly System.Drawing.Color SmartMatchColor = System.Drawing.Color.FromArgb(230, 200, 255);

        private void ApplySmartParameterMatching()
        {
            try
            {
                if (m_mappingTable == null)
                {
                    return;
                }

                if (m_allParameters == null || m_allParameters.Count == 0)
                {
                    m_allParameters = ChemicalServices.Parameters.GetAllParameters();
                }

                ParameterSmartMatchAdapter adapter = new ParameterSmartMatchAdapter(m_allParameters);
                // Reset in finally, so an exception from Apply cannot leave CellChange permanently
                // skipping ClearSmartMatchFlag.
                m_applyingSmartMatch = true;
                try
                {
                    IReadOnlyDictionary<string, ParameterMatchResult> results = adapter.Apply(m_mappingTable, null, new SmartMatchOptions());
                    // The copy constructor takes an IDictionary, hence the cast, and the copy gets
                    // a case-insensitive comparer. Result keys that differ only in case make the
                    // copy throw, and the outer catch logs that error.
                    m_smartMatchProvenance = new Dictionary<string, ParameterMatchResult>((IDictionary<string, ParameterMatchResult>)results, StringComparer.CurrentCultureIgnoreCase);
                }
                finally
                {
                    m_applyingSmartMatch = false;
                }

                // Runs outside the flag's try block because it only changes cell appearance, not
                // values.
                ApplySmartMatchAppearance();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ApplySmartMatchAppearance()
        {
            if (m_smartMatchProvenance == null || m_smartMatchProvenance.Count == 0)
            {
                return;
            }

            // Only rows whose chemical name has a result are tinted, and each one gets the
            // result's Explanation as its tooltip.
            foreach (UltraGridRow row in ultraGrid.Rows)
            {
                // A cell value that is not a string yields null, and that row is skipped.
                string chemName = row.Cells[ColumnChemicalName].Value as string;
                if (chemName != null && m_smartMatchProvenance.TryGetValue(chemName, out ParameterMatchResult match))
                {
                    UltraGridCell cell = row.Cells[ColumnParameter];
                    cell.Appearance.BackColor = SmartMatchColor;
                    cell.ToolTipText = match.Explanation;
                }
            }
            ultraGrid.Refresh();
        }

        /// <summary>
        /// Remove returns false for names without an entry, so only tinted rows are reset. A row
        /// that is reset stays untinted until the next rebuild.
        /// </summary>
        private void ClearSmartMatchFlag(UltraGridRow row)
        {
            if (row == null || m_smartMatchProvenance == null)
            {
                return;
            }

            string chemName = row.Cells[ColumnChemicalName].Value as string;
            if (chemName != null && m_smartMatchProvenance.Remove(chemName))
            {
                UltraGridCell cell = row.Cells[ColumnParameter];
                // Color.Empty restores the grid's default back color for the cell.
                cell.Appearance.BackColor = System.Drawing.Color.Empty;
                cell.ToolTipText = string.Empty;
            }
        }

        #endregion
    }
}
