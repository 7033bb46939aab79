using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.SampleModule.Properties;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.SampleModule
{
    public class WaterQualityStandardsPresenter : Presenter<IWaterQualityStandardsView>
    {

        private List<IWaterQualityStandard> m_standards = null;
        public bool NeedsSave { get; set; }
        public IWaterQualityStandard CurrentStandard { get; private set; }
        private DataTable m_standardParameters = null;

        private Dictionary<string, string> m_parameter_cas = new Dictionary<string, string>();

        public List<IWaterQualityStandard> Standards
        {
            get
            {
                if (m_standards == null)
                {
                    m_standards = ChemistryServices.Samples.GetWaterQualityStandards();
                }
                return m_standards;
            }

        }

        public DataTable StandardParameters { get { return m_standardParameters; } }

        public DataManagement.Data.Table WaterQualityStandardTable
        {
            get
            {
                return Core.Data.KnownTables.WaterQualityStandard;
            }
        }

        public DataManagement.Data.Table WaterQualityStandardItemTable
        {
            get
            {
                return Core.Data.KnownTables.WaterQualityStandardItem;
            }
        }
        public override void OnViewReady()
        {
            m_parameterUnitsAndIds = ChemicalServices.Parameters.GetAllParametersIdsAndUnits();
        }

        protected override void OnViewSet()
        {
            base.OnViewSet();
            View.SelectedStandardChanged += this.View_SelectedStandardChanged;
        }

        /// <summary>
        /// Each selection reloads the parameter rows from the service, which discards any unsaved
        /// edits held in the previous table.
        /// </summary>
        private void View_SelectedStandardChanged(IWaterQualityStandard standard)
        {
            CurrentStandard = standard;
            m_standardParameters = ChemistryServices.Samples.GetStandardParametersWithUnit(standard);
        }

        /// <summary>
        /// 新建标准
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public IWaterQualityStandard CreateNewStandard(string name)
        {
            var newStandard = ChemistryServices.Samples.AddWaterQualityStandard(name);
            if (newStandard == null)
            {
                throw new System.NullReferenceException("Error creating new standard");
            }
            // Reloaded so Standards includes the new standard before the view selects it by id.
            m_standards = ChemistryServices.Samples.GetWaterQualityStandards();
            // The returned value is whatever CurrentStandard holds after this call, which depends
            // on the view raising SelectedStandardChanged.
            View.UpdateControls(newStandard.Id, true);

            return CurrentStandard;
        }

        public void DeleteStandard(IWaterQualityStandard standard)
        {
            if (standard == null)
                return;

            // Reference comparison; a different instance with the same id keeps the current
            // selection and its parameters.
            if (CurrentStandard == standard)
            {
                CurrentStandard = null;
                m_standardParameters = null;
            }
            ChemistryServices.Samples.DeleteWaterQualityStandard(standard);
            m_standards = ChemistryServices.Samples.GetWaterQualityStandards();
        }

        /// <summary>
        /// Commits pending grid edits and checks whether there are unsaved changes.
        /// </summary>
        /// <returns>True if there are unsaved changes.</returns>
        public bool HasChanges(UltraGrid grid)
        {
            if (grid.DataSource == null || m_standardParameters == null)
                return false;

            // Leaving edit mode commits the active cell first; if validation keeps the cell in
            // edit mode, the check below stops with an exception instead of reporting a partial
            // state.
            grid.PerformAction(UltraGridAction.ExitEditMode);

            /// If when validating the ultragrid there is an issue, such as leaving a required field empty, an exception is thrown
            /// and we can't continue with saving any more records.
            if (grid.ActiveCell != null && grid.ActiveCell.IsInEditMode)
            {
                throw new Infragistics.InvalidGridDataException("Cannot check for changes while a cell is in edit mode with errors.");
            }

            // UpdateData pushes grid edits into m_standardParameters so that GetChanges sees them.
            grid.UpdateData();
            DataTable changes = m_standardParameters.GetChanges();

            // NeedsSave forces true even when the table holds no row changes, as after
            // AddNewStandardItem or an import.
            if (NeedsSave == false)
            {
                if (changes == null || changes.Rows.Count <= 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns all values in the grid to the state before the last save.
        /// </summary>
        /// <remarks><see cref="NeedsSave"/> will be set to false.</remarks>
        public void RejectChanges()
        {
            // Does nothing if nothing is selected, so NeedsSave can stay true in that case.
            if (CurrentStandard == null)
                return;

            if (m_standardParameters == null)
                return;

            m_standardParameters.RejectChanges();
            m_parameter_cas.Clear();
            NeedsSave = false;
        }

        /// <summary>
        /// Update the database with the information within the grid.
        /// </summary>
        /// <remarks><see cref="NeedsSave"/> will be set to false.</remarks>
        /// <exception cref="InvalidOperationException">No current standard has been set.</exception>
        public void SaveChanges()
        {
            if (CurrentStandard == null)
                throw new System.InvalidOperationException("No current standard has been set.");

            if (m_standardParameters == null)
                throw new System.InvalidOperationException("No current standard has been set.");

            // Captured before the update call so the reload below still knows whether rows were
            // added.
            var added = m_standardParameters.GetChanges(DataRowState.Added);
            bool hasNewRows = added is not null && added.Rows.Count > 0;

            if ( m_standardParameters.Columns.Contains("unitshortname") )
            {
                // The update gets a copy without the display-only unitshortname column;
                // m_standardParameters itself keeps that column for the grid.
                DataTable dataSource = m_standardParameters.Copy();
                dataSource.Columns.Remove("unitshortname");

                ChemistryServices.Samples.UpdateWaterQualityStandard(CurrentStandard, dataSource);

            }
            else
            {
                ChemistryServices.Samples.UpdateWaterQualityStandard(CurrentStandard, m_standardParameters);
            }

            NeedsSave = false;
            // The CAS map holds only import-time values and is dropped once the edits are saved or
            // rejected.
            m_parameter_cas.Clear();
            // The table is reloaded only when rows were added; otherwise the edited table stays
            // bound as is.
            if (hasNewRows) m_standardParameters = ChemistryServices.Samples.GetStandardParametersWithUnit(CurrentStandard);
        }

        public void AutoMap()
        {
            /// We may be here in design mode and not have any resulting standards.  So there is no reason to continue.
            if (m_standardParameters is null || m_standardParameters.Rows.Count <= 0)
                return;

            // Only rows without a Parameter_Id are mapped, so manual choices are kept; a row
            // mapped by import is skipped here too.
            foreach (DataRow wqsiRow in m_standardParameters.Rows)
            {
                /// Now we have our water quality sample type, a single row inside our m_standardParameters.
                /// If the Parameter_Id is not null then that means the user has manually specified
                /// a value.  We don't want to just over-write it here.
                if (wqsiRow["Parameter_Id"] == System.DBNull.Value)
                {
                    // No CAS is passed here, so this pass matches by Name or ShortName only.
                    AutoMap(wqsiRow);
                }
            }
        }

        /// <summary>
        /// The loop never stops at a match, so each later parameter that matches overwrites
        /// Parameter_Id and the effective values, and the last match in table order is what
        /// remains. An empty cas skips the CAS test and matches by name only.
        /// </summary>
        private void AutoMap(DataRow wqsiRow, string cas = "")
        {
            if (wqsiRow is null)
                return;

            /// This loop cycles through all actual parameter names until a match is
            /// found. If a match is found, the Parameter_Id is updated to reflect
            /// the new parameter_id (match).
            var parameters = CoreServices.Data.General.GetTableData("Parameter");
            foreach (DataRow row in parameters.Rows)
            {
                int parameter_Id = System.Convert.ToInt32(row["Id"]);

                if (!string.IsNullOrWhiteSpace(cas))
                {
                    /// Use CAS number since we have it.
                    if (!string.IsNullOrWhiteSpace(row["CAS"]?.ToString()) &&
                        row["CAS"].ToString().Trim().Equals(cas.Trim(), System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        wqsiRow["Parameter_Id"] = parameter_Id;
                        // Indexing throws KeyNotFoundException if this parameter id is missing
                        // from m_parameterUnitsAndIds, which is empty until OnViewReady or
                        // OnProjectOpened fills it.
                        SetEffectiveValues(wqsiRow, m_parameterUnitsAndIds[parameter_Id]);
                        // The continue only skips the name tests for this parameter row; the scan
                        // goes on through the remaining parameters.
                        continue;
                    }
                }

                /// Simple string comparison
                if (row["Name"].ToString().Trim().Equals(wqsiRow["StandardParameter"].ToString().Trim(), System.StringComparison.InvariantCultureIgnoreCase))
                {
                    wqsiRow["Parameter_Id"] = parameter_Id;
                    SetEffectiveValues(wqsiRow, m_parameterUnitsAndIds[parameter_Id]);
                    continue;
                }

                /// If the Parameter.Name column does not match, let's try to find the water quality sample type
                /// in our parameters in the Parameter.ShortName column.
                /// This will cycle through all parameter shortname until a match is found.  If a match is found,
                /// the Parameter_Id is updated to reflect the new parameter_id (match).
                if (row["ShortName"].ToString().Trim().Equals(wqsiRow["StandardParameter"].ToString().Trim(), System.StringComparison.InvariantCultureIgnoreCase))
                {
                    wqsiRow["Parameter_Id"] = parameter_Id;
                    SetEffectiveValues(wqsiRow, m_parameterUnitsAndIds[parameter_Id]);
                }
            }
        }
        public void AddNewStandardItem()
        {
            if (CurrentStandard == null)
                throw new System.InvalidOperationException("No current standard has been set.");

            if (m_standardParameters == null)
                throw new System.InvalidOperationException("No current standard has been set.");

            // NeedsSave is set because a fresh row may not yet show up in GetChanges when
            // HasChanges runs.
            View.AddNewRow();
            NeedsSave = true;
        }
        /// <summary>
        /// Returns false when the user cancels the mapping, and also when any limit fails to parse;
        /// in that second case the new standard is already created and the rows are filled, with
        /// NeedsSave set.
        /// </summary>
        public bool ImportStandard(string name, System.Data.DataTable dataSource, out List<string> importErrors)
        {
            importErrors = new List<string>();
            List<string> columnNames = new List<string>();
            // The leading empty entry lets the mapping dialog offer "no column" for optional
            // fields; an empty mapping is then treated as absent for LowerLimit and CAS.
            columnNames.Add("");
            foreach (System.Data.DataColumn column in dataSource.Columns)
            {
                columnNames.Add(column.ColumnName);
            }

            Dictionary<string, bool> criticalFields = new Dictionary<string, bool>()
            {

                { GALMETRA.DataManagement.SampleModule.Properties.Resources.Parameter, true },
                { GALMETRA.DataManagement.SampleModule.Properties.Resources.Unit, true },
                { GALMETRA.DataManagement.SampleModule.Properties.Resources.UpperLimit, true },
                { GALMETRA.DataManagement.SampleModule.Properties.Resources.CAS, false },
                { GALMETRA.DataManagement.SampleModule.Properties.Resources.LowerLimit, false },
            };

            ///This will present a modal dialog to the user with the possible mapping of columns to parameters
            /// in the case of a design-time import where a single user needs to intercede and desingate which
            /// columns map to which parameter.
            var mappedColumns = View.MapImportColumns(criticalFields, columnNames);

            /// For whatever reason, the user has cancelled this process
            if (mappedColumns == null)
                return false;

            // CreateNewStandard must leave CurrentStandard and m_standardParameters set to the new
            // standard, since both are used right below.
            CreateNewStandard(name);
            m_parameter_cas.Clear();
            m_standardParameters.Rows.Clear();

            int rowNumber = 0;
            foreach (DataRow sourceRow in dataSource.Rows)
            {
                // One-based count of source rows, reported in import error messages.
                rowNumber++;

                DataRow thisRow = m_standardParameters.NewRow();
                thisRow["Standard_Id"] = CurrentStandard.Id;

                thisRow["StandardParameter"] = sourceRow[mappedColumns[GALMETRA.DataManagement.SampleModule.Properties.Resources.Parameter]];

                // Both limits start at 0 so that a blank or unparsable value leaves 0 instead of
                // DBNull.
                thisRow["StandardLowerLimit"] = 0;
                thisRow["StandardUpperLimit"] = 0;

                // A blank unit leaves StandardUnit unset, so SetEffectiveValues skips conversion
                // for that row.
                if (!string.IsNullOrWhiteSpace(sourceRow[mappedColumns[GALMETRA.DataManagement.SampleModule.Properties.Resources.Unit]]?.ToString()))
                    thisRow["StandardUnit"] = sourceRow[mappedColumns[GALMETRA.DataManagement.SampleModule.Properties.Resources.Unit]];

                /// leave the thisRow [StandardUpper / StandardLower] values as 0 if
                /// the given values do not parse.  This should be fine since we are
                /// allowing them to be nullable in the database anyhow.
                string nameLowerLimit = mappedColumns[GALMETRA.DataManagement.SampleModule.Properties.Resources.LowerLimit];
                if ( !string.IsNullOrWhiteSpace(nameLowerLimit) )
                {
                    if (!string.IsNullOrWhiteSpace(sourceRow[nameLowerLimit]?.ToString()))
                    {
                        if (double.TryParse(sourceRow[mappedColumns[GALMETRA.DataManagement.SampleModule.Properties.Resources.LowerLimit]].ToString(), out double result))
                        {
                            thisRow["StandardLowerLimit"] = result;
                        }
                        else
                        {
                            importErrors.Add(string.Format(GALMETRA.DataManagement.SampleModule.Properties.Resources.InvalidValue,
                                                            sourceRow[mappedColumns[GALMETRA.DataManagement.SampleModule.Properties.Resources.Parameter]],
                                                            sourceRow[mappedColumns[GALMETRA.DataManagement.SampleModule.Properties.Resources.LowerLimit]],
                                                            GALMETRA.DataManagement.SampleModule.Properties.Resources.LowerLimit,
                                                            rowNumber));
                        }
                    }
                }

                if (!string.IsNullOrWhiteSpace(sourceRow[mappedColumns[GALMETRA.DataManagement.SampleModule.Properties.Resources.UpperLimit]]?.ToString()))
                {
                    if (double.TryParse(sourceRow[mappedColumns[GALMETRA.DataManagement.SampleModule.Properties.Resources.UpperLimit]].ToString(), out double result))
                    {
                        thisRow["StandardUpperLimit"] = result;
                    }
                    else
                    {
                        importErrors.Add(string.Format(GALMETRA.DataManagement.SampleModule.Properties.Resources.InvalidValue,
                                                        sourceRow[mappedColumns[GALMETRA.DataManagement.SampleModule.Properties.Resources.Parameter]],
                                                        sourceRow[mappedColumns[GALMETRA.DataManagement.SampleModule.Properties.Resources.UpperLimit]],
                                                        GALMETRA.DataManagement.SampleModule.Properties.Resources.UpperLimit,
                                                        rowNumber));
                    }
                }

                string cas = !string.IsNullOrWhiteSpace(mappedColumns[GALMETRA.DataManagement.SampleModule.Properties.Resources.CAS])
                           ? sourceRow[mappedColumns[GALMETRA.DataManagement.SampleModule.Properties.Resources.CAS]].ToString().Trim()
                           : "";
                // Keyed by parameter name, so a later row with the same name replaces the earlier
                // CAS.
                m_parameter_cas[thisRow["StandardParameter"].ToString()] = cas;

                // Mapping runs before the row is added to the table; SetEffectiveValues only needs
                // the row's table columns, which NewRow already provides.
                AutoMap(thisRow, cas);

                m_standardParameters.Rows.Add(thisRow);
            }



            NeedsSave = true;

            return importErrors?.Count <= 0;
        }
        
        /// <summary>
        /// Returns false without touching the row when a required column is missing. The limits
        /// stay unconverted when the unit is blank, toUnit is null or has UnitId 0 or less, the
        /// unit name is unknown, or the categories differ. The last two cases also set a column
        /// error on EffectiveUpperLimit.
        /// </summary>
        public bool SetEffectiveValues(DataRow dataRow, IUnitItem toUnit)
        {
            if (!dataRow.Table.Columns.Contains("EffectiveUpperLimit"))
                return false;

            if (!dataRow.Table.Columns.Contains("StandardParameter"))
                return false;

            if (!dataRow.Table.Columns.Contains("StandardUpperLimit"))
                return false;

            // StandardLowerLimit is read before its column is checked, so the row's table must
            // have that column or the indexer throws.
            bool convertLower = double.TryParse(dataRow["StandardLowerLimit"]?.ToString(), out double lowerValue);
            bool convertUpper = double.TryParse(dataRow["StandardUpperLimit"]?.ToString(), out double upperValue);

            if (!dataRow.Table.Columns.Contains("StandardUnit"))
                return false;

            var fromUnitName = dataRow["StandardUnit"]?.ToString();
            if (!string.IsNullOrWhiteSpace(fromUnitName))
            {
                if (toUnit is not null)
                {
                    if (toUnit.UnitId > 0)
                    {
                        var fromUnit = Data.UnitManager.GetUnitByName(fromUnitName);
                        if (fromUnit is not null)
                        {
                            // Conversion happens only within one unit category. Across categories,
                            // the original numbers are still written below, beside the error.
                            if (fromUnit.CategoryId == toUnit.CategoryId)
                            {
                                /// not all data rows will have a StandardUpperLimit or StandardLowerLimit,
                                /// hence the convert* boolean which is checked here.
                                if (convertLower)
                                    lowerValue = Data.UnitManager.Convert(fromUnit.UnitId, toUnit.UnitId, lowerValue);

                                if (convertUpper)
                                    upperValue = Data.UnitManager.Convert(fromUnit.UnitId, toUnit.UnitId, upperValue);
                            }
                            else
                            {
                                dataRow.SetColumnError("EffectiveUpperLimit",
                                                        string.Format(GALMETRA.DataManagement.SampleModule.Properties.Resources.IncompatibleUnits,
                                                        fromUnitName, toUnit.ShortName));
                            }
                        }
                        else
                        {
                            dataRow.SetColumnError("EffectiveUpperLimit",
                                                    string.Format(GALMETRA.DataManagement.SampleModule.Properties.Resources.UnknowUnit,
                                                    fromUnitName,
                                                    System.Windows.Forms.Application.ProductName));
                        }
                    }
                }
            }

            /// not all data rows will have a StandardUpperLimit or StandardLowerLimit,
            /// hence the convert* boolean which is checked here.
            if (convertLower && lowerValue != 0)
                dataRow["EffectiveLowerLimit"] = lowerValue;

            if (convertUpper && upperValue != 0)
                dataRow["EffectiveUpperLimit"] = upperValue;

            // Records the target parameter's unit for display; SaveChanges removes this column
            // before sending data to the database.
            if (dataRow.Table.Columns.Contains("unitshortname"))
                dataRow["unitshortname"] = toUnit?.ShortName;

            return true;
        }

        /// <summary>
        /// De-allocates any data structures used by this class.
        /// </summary>
        /// <remarks>Updates <see cref="Standards"/> to null.</remarks>
        /// <remarks>Updates <see cref="StandardParameters"/> to null.</remarks>
        public override void OnCloseView()
        {
            m_standards = null;
            m_standardParameters = null;
            m_parameter_cas.Clear();

            // Replaced with an empty map rather than null, so AutoMap lookups throw
            // KeyNotFoundException instead of NullReferenceException until a project is opened
            // again.
            m_parameterUnitsAndIds = new Dictionary<int, IUnitItem>();

            base.OnCloseView();
        }

        /// <summary>
        /// Refreshes all class data structures to match the current
        /// appropriate state.
        /// </summary>
        /// <remarks>Updates <see cref="Standards"/> to null.</remarks>
        /// <remarks>Updates <see cref="StandardParameters"/> to null.</remarks>
        protected override void OnProjectClosed()
        {
            try
            {
                View.Clear();
                // The view is cleared first, then the data is released; any failure is logged and
                // shown to the user and is not rethrown.
                OnCloseView();
            }
            catch (System.Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }
        protected override void OnProjectOpened()
        {
            try
            {
                // An id of -1 asks the view to update with no standard chosen.
                View.UpdateControls(-1, true);
                m_parameterUnitsAndIds = ChemicalServices.Parameters.GetAllParametersIdsAndUnits();
            }
            catch (System.Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private Dictionary<int, IUnitItem> m_parameterUnitsAndIds = new Dictionary<int, IUnitItem>();
    }
}
