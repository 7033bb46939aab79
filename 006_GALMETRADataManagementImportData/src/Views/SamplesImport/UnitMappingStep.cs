/*
 * Builds one mapping row for each distinct non-blank source unit name, binds the rows to a grid
 * whose mapped-unit column offers every project unit as a dropdown, checks that each row has a
 * unit, and then hands the rows to the import's data mapping for value conversion. m_unitsMapping
 * is the shared state: UpdateUnits rebuilds it, the user edits it through the grid, and
 * PerformValidation and StartAction both read it. StartAction does not check the mappings itself;
 * it relies on PerformValidation having rejected rows that have no unit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ImportData.Interfaces;
using Resources = GALMETRA.DataManagement.ImportData.Properties.Resources;

namespace GALMETRA.DataManagement.ImportData.Views.SamplesImport
{
    /// <summary>
    /// Samples import step that maps each unit named in the source's unit column to a unit of the
    /// project; on Next the sample analysis values are converted to their parameters' units.
    /// </summary>
    public class UnitMappingStep : WizardUserControl
    {
        /// <summary>
        /// Key of the grid value list that holds all project units; UpdateUnits replaces it on
        /// every call.
        /// </summary>
        private const string UNIT_LIST = "UnitList";
        /// <summary>
        /// Must match the UnitMapping property name, because the grid column is looked up by it and
        /// validation errors are attached to it.
        /// </summary>
        private const string MAPPED_UNIT_COLUMN = "SourceMappedUnit";

        private readonly IDataImport _importer;
        private BindingList<UnitMapping> m_unitsMapping = new BindingList<UnitMapping>();
        private UltraGrid ultraGrid;
        private Label labelUnits;

        public UnitMappingStep(IDataImport importer)
        {
            InitializeComponent();
            _importer = importer;
        }

        public override string Title
        {
            get { return Resources.MapUnitOfField; }
        }

        /// <summary>
        /// Lists each source unit name once; a unit mapped in the saved settings, else a project
        /// unit of the same name, is chosen at once.
        /// </summary>
        public void UpdateUnits(List<string> sourceUnits, ImportMappingSettings savedSettings)
        {
            m_unitsMapping = new BindingList<UnitMapping>();
            // A null source list gives an empty grid. For example, "mg/l", "MG/L", " " and null
            // reduce to a single row "mg/l", keeping the first spelling seen.
            foreach (string unitName in (sourceUnits ?? new List<string>()).Where(u => !string.IsNullOrWhiteSpace(u)).Distinct(StringComparer.CurrentCultureIgnoreCase))
            {
                // The saved mapping is matched case-insensitively; if it has no unit, the project
                // unit found by the same name is used instead.
                UnitMapping saved = savedSettings?.UnitMappings?.FirstOrDefault(m => unitName.Equals(m.SourceUnitName, StringComparison.CurrentCultureIgnoreCase));
                m_unitsMapping.Add(new UnitMapping
                {
                    SourceUnitName = unitName,
                    SourceMappedUnit = saved?.SourceMappedUnit ?? UnitManager.GetUnitByName(unitName)
                });
            }

            ultraGrid.DataSource = m_unitsMapping;
            // Binding the list creates the columns; if no band or mapped-unit column exists, the
            // dropdown is not attached.
            if (ultraGrid.DisplayLayout.Bands.Count > 0 && ultraGrid.DisplayLayout.Bands[0].Columns.Exists(MAPPED_UNIT_COLUMN))
            {
                // A list left by an earlier call under the same key is dropped, so the units are
                // reloaded rather than added twice.
                if (ultraGrid.DisplayLayout.ValueLists.Exists(UNIT_LIST))
                {
                    ultraGrid.DisplayLayout.ValueLists.Remove(UNIT_LIST);
                }
                var valueList = ultraGrid.DisplayLayout.ValueLists.Add(UNIT_LIST);
                foreach (var unit in UnitManager.GetAllUnitItems())
                {
                    // The stored value is the unit object itself and the displayed text is its
                    // short name, so the cell holds a unit and not a string.
                    valueList.ValueListItems.Add(unit, unit.ShortName);
                }
                ultraGrid.DisplayLayout.Bands[0].Columns[MAPPED_UNIT_COLUMN].ValueList = valueList;
            }
        }

        public override void UpdateView()
        {
            try
            {
                // Coming back keeps the user's choices.
                if (!IsBackButtonClicked)
                {
                    var dataMapping = _importer.DataMapping as IDataMappingSampleAnalysis;
                    // If the data mapping is not a sample analysis mapping, the source units are
                    // null and the grid stays empty, but the saved settings are still read.
                    UpdateUnits(dataMapping?.GetSourceUnits(), _importer.DataMapping.GetImportSettings());
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        public override bool PerformValidation()
        {
            // Commits a cell still being edited, so a unit that was just picked is counted.
            ultraGrid.UpdateData();
            bool unmapped = false;
            foreach (UnitMapping mapping in m_unitsMapping)
            {
                // Errors from an earlier attempt are cleared first, so rows fixed since then no
                // longer show as failing.
                mapping.ClearErrors();
                // A unit with a negative id counts as unmapped, the same as no unit at all.
                if (mapping.SourceMappedUnit == null || mapping.SourceMappedUnit.UnitId < 0)
                {
                    mapping.SetColumnError(MAPPED_UNIT_COLUMN, Resources.MappingRequired);
                    unmapped = true;
                }
            }
            // Redraws the grid so that the cell errors appear, since the grid shows data error
            // info for rows and cells.
            ultraGrid.Refresh();
            return !unmapped;
        }

        /// <summary>
        /// Converts the mapped sample analysis values; conversion notes are shown before moving on.
        /// </summary>
        public override void StartAction()
        {
            try
            {
                string conversionWarnings = null;
                var dataMapping = _importer.DataMapping as IDataMappingSampleAnalysis;
                // If the mapping is not a sample analysis mapping, nothing is converted, the
                // warnings stay null and the step still finishes successfully.
                dataMapping?.ConvertSampleAnalysisValues(m_unitsMapping.ToList(), out conversionWarnings);
                if (!string.IsNullOrEmpty(conversionWarnings))
                {
                    Messaging.ShowWarningMessage(conversionWarnings);
                }
                FinishAction(true);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
                // Any failure during conversion is logged and shown, and the step reports that it
                // did not finish.
                FinishAction(false);
            }
        }

        private void InitializeComponent()
        {
            labelUnits = new Label();
            ultraGrid = new UltraGrid();
            ((ISupportInitialize)ultraGrid).BeginInit();
            SuspendLayout();
            labelUnits.Dock = DockStyle.Top;
            labelUnits.Height = 20;
            labelUnits.Text = Resources.MapUnitOfField;
            ultraGrid.Dock = DockStyle.Fill;
            ultraGrid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            ultraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            ultraGrid.DisplayLayout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            ultraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            Controls.Add(ultraGrid);
            Controls.Add(labelUnits);
            Name = "UnitMappingStep";
            Size = new System.Drawing.Size(600, 400);
            ((ISupportInitialize)ultraGrid).EndInit();
            ResumeLayout(false);
        }
    }
}
