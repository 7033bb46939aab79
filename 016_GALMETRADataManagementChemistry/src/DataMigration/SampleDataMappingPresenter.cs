/*
 * Drives the field-mapping step of a table migration: it lists the destination table's mappable
 * fields, proposes a source field for each, checks the finished mapping and fills a grid column
 * with a list of units. The source table, destination table and migration object are shared state:
 * the constructor requires all three, and SetSourceTable can swap the source later.
 * InitializeMappingGrid hands the same BindingList it returns to DataMigration, so edits made
 * through the grid are visible to the migration. FindMatch tries fixed column pairings for two
 * known table pairs first, then falls back to loose name and alias comparison. ValidateMapping
 * flags unmapped required fields before deferring to the migration's own validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Import;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Chemistry.Properties;
using Resources = GALMETRA.DataManagement.Chemistry.Properties.Resources;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    public class SampleDataMappingPresenter : Presenter<IDataMappingStep>
    {
        public const string DESTINATION_FIELD_LIST = "dest_field_list";
        public const string SOURCE_FIELD_LIST = "source_field_list";
        public const string FIELD_LIST = "field_list";
        /// <summary>
        /// Key of the grid value list that SetUnitValueList removes and rebuilds on each call.
        /// </summary>
        public const string UNIT_LIST = "unit_list";
        public TableMigration DataMigration { get; set; }
        public Table SourceTable { get; private set; }
        public Table DestinationTable { get; }
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        /// <summary>
        /// The arguments are checked in order, so a null source table is reported before a null
        /// destination table or migration.
        /// </summary>
        public SampleDataMappingPresenter(Table sourceTable, Table destinationTable, TableMigration dataMigration)
        {
            SourceTable = sourceTable ?? throw new System.Exception("Source table cannot be null");
            DestinationTable = destinationTable ?? throw new System.Exception("Destination table cannot be null");
            DataMigration = dataMigration ?? throw new System.Exception("Data migration controller cannot be null");
        }

        /// <summary>
        /// Only the source table is replaced; rows already in the mapping list keep whatever source
        /// fields they had, while later FindMatch calls search the new table.
        /// </summary>
        public void SetSourceTable(Table sourceTable)
        {
            SourceTable = sourceTable ?? throw new System.Exception("Source table cannot be null");
        }

        /// <summary>
        /// Each new row starts with only the destination side and its alias filled in. Calling this
        /// again builds a fresh list and replaces the one held by DataMigration.
        /// </summary>
        public BindingList<MappingSourceDestination> InitializeMappingGrid()
        {
            var mappingList = new BindingList<MappingSourceDestination>();
            foreach (Field field in DestinationTable.Fields)
            {
                // Identity fields and the sample symbol field never get a row, so they cannot be
                // picked as targets in the grid.
                if (!field.Identity && field != KnownFields.Sample.Symbol)
                {
                    var mapping = new MappingSourceDestination { DestinationField = field, DestinationAlias = field.Alias };
                    mappingList.Add(mapping);
                }
            }
            DataMigration.SourceDestinationMapping = mappingList;
            return mappingList;
        }

        /// <summary>
        /// Returns null for a null destination field, or when no special rule or fallback
        /// comparison finds a source field.
        /// </summary>
        public Field FindMatch(Field destinationField)
        {
            if ((destinationField == null))
            {
                return null;
            }

            // Table names are compared ignoring case, but the field names in these rules use
            // case-sensitive Equals. A source column spelled "Sample_ID" therefore skips the rule
            // and can only be found by the fallback loop. Example: destination "Name" in
            // SYS_Sample maps to "sample_id", which the fallback would never pair.
            if (SourceTable.Name.Equals("parameter_sample", StringComparison.CurrentCultureIgnoreCase) && DestinationTable.Name.Equals("SYS_Sample", StringComparison.CurrentCultureIgnoreCase))
            {
                if (destinationField.Name.Equals("Name"))
                {
                    if (SourceTable.Fields.Any(f => f.Name.Equals("sample_id")))
                    {
                        return SourceTable.Fields.Where(f => f.Name.Equals("sample_id")).First();
                    }
                }

                if (destinationField.Name.Equals("SampleDate"))
                {
                    if (SourceTable.Fields.Any(f => f.Name.Equals("sample_date")))
                    {
                        return SourceTable.Fields.Where(f => f.Name.Equals("sample_date")).First();
                    }
                }

                if (destinationField.Name.Equals("Station"))
                {
                    if (SourceTable.Fields.Any(f => f.Name.Equals("Station")))
                    {
                        return SourceTable.Fields.Where(f => f.Name.Equals("Station")).First();
                    }
                }

            }

            // Same idea for result rows. For example, destination "Value" takes "result_value" and
            // "MDL" takes "reporting_detection_limit". If a rule's source column is absent,
            // control falls through to the fallback loop rather than returning null.
            if (SourceTable.Name.Equals("parameter_result", StringComparison.CurrentCultureIgnoreCase) && DestinationTable.Name.Equals("SYS_SampleAnalysis", StringComparison.CurrentCultureIgnoreCase))
            {
                if (destinationField.Name.Equals("Sample_Id"))
                {
                    if (SourceTable.Fields.Any(f => f.Name.Equals("sample_id")))
                    {
                        return SourceTable.Fields.Where(f => f.Name.Equals("sample_id")).First();
                    }
                }

                // The parameter reference is filled from the chemical name column, not from any ID
                // column of the source.
                if (destinationField.Name.Equals("Parameter_Id"))
                {
                    if (SourceTable.Fields.Any(f => f.Name.Equals("chemical_name")))
                    {
                        return SourceTable.Fields.Where(f => f.Name.Equals("chemical_name")).First();
                    }
                }

                if (destinationField.Name.Equals("Value"))
                {
                    if (SourceTable.Fields.Any(f => f.Name.Equals("result_value")))
                    {
                        return SourceTable.Fields.Where(f => f.Name.Equals("result_value")).First();
                    }
                }

                if (destinationField.Name.Equals("Qualifier"))
                {
                    if (SourceTable.Fields.Any(f => f.Name.Equals("qualifier")))
                    {
                        return SourceTable.Fields.Where(f => f.Name.Equals("qualifier")).First();
                    }
                }

                if (destinationField.Name.Equals("Precision"))
                {
                    if (SourceTable.Fields.Any(f => f.Name.Equals("sampling_precision")))
                    {
                        return SourceTable.Fields.Where(f => f.Name.Equals("sampling_precision")).First();
                    }
                }

                if (destinationField.Name.Equals("MDL"))
                {
                    if (SourceTable.Fields.Any(f => f.Name.Equals("reporting_detection_limit")))
                    {
                        return SourceTable.Fields.Where(f => f.Name.Equals("reporting_detection_limit")).First();
                    }
                }

                if (destinationField.Name.Equals("Comment"))
                {
                    if (SourceTable.Fields.Any(f => f.Name.Equals("comment")))
                    {
                        return SourceTable.Fields.Where(f => f.Name.Equals("comment")).First();
                    }
                }
            }

            // Fallback: the first source field in table order that passes the comparison wins, so
            // an earlier loose match hides a later exact one.
            foreach (Field field in SourceTable.Fields)
            {
                if (IsFieldNameCloseEnough(field, destinationField))
                {
                    return field;
                }
            }

            return null;
        }

        /// <summary>
        /// Strips spaces from both names and aliases, then checks every pairing of raw and
        /// spaceless name or alias, ignoring case. Example: source alias "Sample Date" becomes
        /// "SampleDate" and matches destination name "SampleDate". Underscores are not stripped, so
        /// "sample_date" does not match "SampleDate". Name and Alias must be non-null on both
        /// fields, or Replace throws.
        /// </summary>
        private bool IsFieldNameCloseEnough(Field sourceField, Field destinationField)
        {
            string sourceAlias = sourceField.Alias.Replace(" ", "");
            string sourceName = sourceField.Name.Replace(" ", "");
            string destinationAlias = destinationField.Alias.Replace(" ", "");
            string destinationName = destinationField.Name.Replace(" ", "");

            if (sourceField.Name.Equals(destinationField.Name, StringComparison.CurrentCultureIgnoreCase) ||
                sourceField.Name.Equals(destinationField.Alias, StringComparison.CurrentCultureIgnoreCase) ||
                sourceField.Alias.Equals(destinationField.Alias, StringComparison.CurrentCultureIgnoreCase) ||
                sourceField.Alias.Equals(destinationField.Name, StringComparison.CurrentCultureIgnoreCase) ||
                sourceName.Equals(destinationField.Alias, StringComparison.CurrentCultureIgnoreCase) ||
                sourceName.Equals(destinationField.Name, StringComparison.CurrentCultureIgnoreCase) ||
                sourceName.Equals(destinationName, StringComparison.CurrentCultureIgnoreCase) ||
                sourceName.Equals(destinationAlias, StringComparison.CurrentCultureIgnoreCase) ||
                sourceAlias.Equals(destinationField.Alias, StringComparison.CurrentCultureIgnoreCase) ||
                sourceAlias.Equals(destinationField.Name, StringComparison.CurrentCultureIgnoreCase) ||
                sourceAlias.Equals(destinationName, StringComparison.CurrentCultureIgnoreCase) ||
                sourceAlias.Equals(destinationAlias, StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every row is checked before returning, so all missing mappings are marked at once rather
        /// than only the first. Errors from an earlier run are cleared first.
        /// </summary>
        internal bool ValidateMapping(IList<MappingSourceDestination> mappingDataTable)
        {
            bool errorFound = false;

            foreach (MappingSourceDestination mapping in mappingDataTable)
            {
                mapping.ClearErrors();
                if (mapping.SourceField == null)
                {
                    if (mapping.DestinationField != null)
                    {
                        var field = mapping.DestinationField;
                        // Because && binds tighter than ||, a source is needed when the field is
                        // Required, or when it is non-nullable with no default value. Example: a
                        // nullable, non-required field with no default passes unmapped.
                        if (field.Required || !field.Nullable && string.IsNullOrEmpty(field.DefaultValue))
                        {
                            mapping.SetColumnError("SourceField", Resources.RequiredField);
                            errorFound = true;
                        }
                    }
                }
            }

            // Row errors short-circuit validation, so DataMigration.Validate runs only when every
            // required destination field has a source.
            if (errorFound)
            {
                return false;
            }
            return DataMigration.Validate();
        }
        /// <summary>
        /// Static and independent of presenter state. Removing the existing list first keeps
        /// repeated calls from failing on a duplicate key. The list is attached to the named column
        /// in the first band only.
        /// </summary>
        public static void SetUnitValueList(UltraGrid ultraGrid, string columnName)
        {
            if (ultraGrid.DisplayLayout.ValueLists.Exists(UNIT_LIST))
                ultraGrid.DisplayLayout.ValueLists.Remove(UNIT_LIST);

            var valueList = ultraGrid.DisplayLayout.ValueLists.Add(UNIT_LIST);
            valueList.ValueListItems.Clear();

            foreach (var unit in UnitManager.GetAllUnitItems())
            {
                // Each item stores the unit object as its data value and shows its ShortName, so
                // the cell value is the unit object itself.
                valueList.ValueListItems.Add(unit, unit.ShortName);
            }

            ultraGrid.DisplayLayout.Bands[0].Columns[columnName].ValueList = valueList;
        }

    }
}
