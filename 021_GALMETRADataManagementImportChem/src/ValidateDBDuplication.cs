/*
 * Checks a mapped import table against the database before it is written, and reports problems
 * without returning them. Validate stores the data, file and template in fields, then runs three
 * checks in order: station existence, missing foreign-key parents (or, for sample analysis tables,
 * a sample-name lookup), and per-row field and duplicate-key checks. Each finding is raised
 * through the Validated event as a ValidationLog, often with a DataTable of offending values and
 * an action the caller must take. Row and column errors are written straight onto the mapped rows.
 * The checks also write results back into the shared DataFormat, such as the sample name-to-id map
 * that the duplicate check reads later.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.ImportChemicalData.Properties;
using GALMETRA.DataManagement.DomainModel.Interface;
using Environment = System.Environment;

namespace GALMETRA.DataManagement.ImportChemicalData
{
    /// <summary>
    /// Implements both the validation contract and the sample disambiguation contract.
    /// GetUnambiguousSample fulfils the second by showing a modal picker, so validating sample
    /// analysis data can block while it waits for the user.
    /// </summary>
    public class ValidateDBDuplication : IValidateDBDuplication, GALMETRA.DataManagement.Chemistry.ISampleDisambiguator
    {
        /// <summary>
        /// When true, the foreign-key check still records missing parent values in the shared data
        /// but does not raise the confirmation event for them.
        /// </summary>
        public bool IsEDDInstance { get; set; }
        /// <summary>
        /// Validate raises this event directly with no subscriber check, so a handler must be
        /// attached before Validate is called.
        /// </summary>
        public event ValidatationEventHandler Validated;
        /// <summary>
        /// Used for findings that carry a table of offending values and an action the caller is
        /// expected to take on them.
        /// </summary>
        private void FireValidatedEvent(ValidationResultType type, string messageValidation, string messageValidationLog, DataTable data, ValidationLogActionRequiredType action)
        {
            FireValidatedEvent(new ValidationLog(type, messageValidation, messageValidationLog, action, data));
        }
        private void FireValidatedEvent(ValidationResultType type, string messageValidation, string messageValidationLog)
        {
            FireValidatedEvent(new ValidationLog(type, messageValidation, messageValidationLog));
        }
        private void FireValidatedEvent(ValidationLog validationLog)
        {
            Validated(validationLog);
        }
        /// <summary>
        /// Set by each Validate call and read by every check. The checks also write their results
        /// back into it: missing stations, missing foreign keys per table, and the sample map.
        /// </summary>
        private DataFormat m_data;
        private FileFormat m_file;
        /// <summary>
        /// Captured from the template service on each Validate call.
        /// </summary>
        private ITemplate m_template;
        /// <summary>
        /// Caches parameter id to short name. It is never cleared, so entries persist across
        /// Validate calls on the same instance.
        /// </summary>
        private Dictionary<int, string> m_parameterIdName = new Dictionary<int, string>();

        /// <summary>
        /// The order matters. The station check fills StationsMissingOnDB first. For sample
        /// analysis tables the foreign-key step builds DBSamples, which ValidateSelectedTable then
        /// uses to turn sample names into ids. The first exception thrown ends the remaining
        /// checks.
        /// </summary>
        public void Validate(string projectID, DataFormat data, FileFormat file)
        {
            m_data = data;
            m_file = file;
            m_template = BaseServices.TemplateService.Template;
            try
            {
                CheckIfParentStationsFromFileAlreadyExistsInDatabase();
                VerifyMissingFKsOfParentTables();
                ValidateSelectedTable();
            }
            catch(InvalidOperationException ex)
            {
                // InvalidOperationException from any of the checks is reported under the
                // ambiguous-samples heading, with the exception's own text.
                FireValidatedEvent(ValidationResultType.Error, Resources.AmbiguousSamplesFound, ex.Message);
            }
            catch (MandatoryFieldsNotMappedException)
            {
                FireValidatedEvent(ValidationResultType.Error, Resources.msgValidationParentRelationship, Resources.msgErrValidatingParentRelationshipStationNotMappeed);
            }
            catch(InvalidTemplateVersionException)
            {
                // Template mismatches from GetListOfFKFieldsWithValuesFromSourceAsDataTable are
                // passed to the caller rather than turned into a validation event.
                throw;
            }
            catch (Exception ex)
            {
                // All other failures, such as the FormatException from parsing station ids, are
                // logged and then reported as an error carrying the exception message.
                Common.Logger.LogException(ex);
                FireValidatedEvent(ValidationResultType.Error, Resources.msgValidationParentRelationship, ex.Message);
            }
        }
        /// <summary>
        /// Builds m_data.DBSamples, a case-insensitive map from sample name to database id, for the
        /// sample names in the file. Rows whose sample is unknown are marked as errors, and a
        /// warning lists those names. Returns true when the table is not a sample analysis table or
        /// when every sample was found.
        /// </summary>
        private bool CheckIfParentSampleFromFileAlreadyExistsInDatabase()
        {
            if(!m_data.SelectedTable.IsSampleAnalysisTable())
            {
                return true;
            }
            var sourceSampleNameColumn = "SYS_Sample#Name";
            // Interpolation turns DBNull into an empty string. Distinct uses the default
            // case-sensitive comparer, so "A" and "a" are both queried.
            List<string> sourceSamples = m_file.SelectedDataTable.AsEnumerable().Select(r => $"{r[sourceSampleNameColumn]}").Distinct().ToList();
            Query samplesQuery = Query.SelectAllFrom(KnownTables.Sample).Where(Condition.In(KnownFields.Sample.Name, sourceSamples));
            DataTable samplesOnDBWithSourceSamples = CoreServices.QueryExecuter.ExecuteDataTable(samplesQuery);
            // Finds names that occur more than once in the database, compared case-insensitively.
            // For example, DB rows "S1", "s1" and "S2" yield one duplicated name, taken from the
            // first member of the "S1" group.
            IEnumerable<string> duplicatedSamples = samplesOnDBWithSourceSamples.AsEnumerable().Select(dr => dr.Field<string>("Name"))
                .GroupBy(g => g, StringComparer.CurrentCultureIgnoreCase)
                .Where(g => g.Count() > 1)
                .Select(g => g.Key);

            // duplicatedSamples is a deferred query, so Count and each later use run the grouping
            // again over the same table.
            if (duplicatedSamples != null && duplicatedSamples.Count() > 0)
            {
                List<ISample> sampleDisambiguators = new List<ISample>();
                // The user must pick one sample for every duplicated name. Cancelling any picker
                // raises an error that lists all duplicated names and returns before DBSamples is
                // assigned.
                foreach (string sampleName in duplicatedSamples)
                {
                    List<ISample> samples = ChemistryServices.Samples.GetSamplesByName(sampleName);
                    ISample sampleDisambiguator = GetUnambiguousSample(samples);

                    if (sampleDisambiguator == null)
                    {
                        string duplicatedSampleNames = string.Join(",", duplicatedSamples);
                        FireValidatedEvent(ValidationResultType.Error, Resources.Error, "ambiguous samples found! -> " + duplicatedSampleNames);
                        return false;
                    }
                    sampleDisambiguators.Add(sampleDisambiguator);
                }

                // Duplicated names are left out first and then added back once each with the
                // chosen sample's id. This keeps the map unique despite the case-insensitive
                // comparer, which would reject a second Add of the same name.
                m_data.DBSamples = DataTableToDictionaryWithExceptions("Name", "Id", samplesOnDBWithSourceSamples, duplicatedSamples);

                foreach (ISample sampleDisambiguator in sampleDisambiguators)
                {
                    m_data.DBSamples.Add(sampleDisambiguator.Name, sampleDisambiguator.Id);
                }
            }
            else
            {
                // No duplicates exist, so every database row can be added without a key clash.
                m_data.DBSamples = DataTableToDictionary("Name", "Id", samplesOnDBWithSourceSamples);
            }

            DataTable missSamples = new DataTable();
            missSamples.Columns.Add(Resources.MissingSamples, typeof(string));

            // At this point Sample_Id in the mapped table still holds sample names, not ids. Rows
            // whose name has no database match get a row error, which the later
            // RemoveMappedTableRowsWithErrors action relies on.
            foreach (DataRow row in m_data.SelectedTableMapped.Rows)
            {
                if(!m_data.DBSamples.ContainsKey(row["Sample_Id"].ToString()))
                {
                    row.RowError = Resources.RowContainsError;
                }
            }

            List<string> samplesInDB = samplesOnDBWithSourceSamples.AsEnumerable().Select(dr => dr.Field<string>("Name")).ToList();
            // Source names not found in the database, compared case-insensitively. For example,
            // file {"A","B"} against DB {"a"} gives {"B"}.
            List<string> MissingSamples = sourceSamples.Except(samplesInDB, StringComparer.CurrentCultureIgnoreCase).ToList();
            if(MissingSamples.Count <=0)
            {
                return true;
            }
            foreach (string sampleName in MissingSamples)
            {
                DataRow dr = missSamples.NewRow();
                dr[0] = sampleName;
                missSamples.Rows.Add(dr);
            }
            missSamples.AcceptChanges();

            // Sends the missing names as a one-column table, with the action that removes the
            // mapped rows flagged above.
            FireValidatedEvent(ValidationResultType.Warning, Resources.SamplesMissingInDb, Resources.SamplesMissing, missSamples, ValidationLogActionRequiredType.RemoveMappedTableRowsWithErrors);
                                
            return false; //---force the end of everything
        }
        /// <summary>
        /// Checks that every station referenced by the file exists, using either names or integer
        /// ids as the key. Missing stations do not fail the check. They are recorded for automatic
        /// creation and reported as a warning that asks the user to append or reject. This method
        /// always returns true when it does not throw.
        /// </summary>
        private bool CheckIfParentStationsFromFileAlreadyExistsInDatabase()
        {
            //check if station table exists in the selected table, if it doesn't then return
            if(m_data.SelectedTable.IsStationTable() || !m_data.SelectedTable.IsStationRelatedTable())
            {
                //nothing to validate
                return true;
            }
            // A blank station value aborts validation with a format exception. Validate's general
            // handler logs it and reports its message, which embeds a help link.
            List<string> stations = m_data.GetListOfStations(m_file.SelectedDataTable);
            if(stations.Contains(""))
            {
                string quote = "\"";
                throw new InvalidStationNameFormatException(Resources.StationNameColumnFormat +
                    "<a title="+quote+Resources.ClickHereHint +quote+ " href="+quote+"import_data.htm"+quote+"> " + Resources.SeeDetails + " </a>");
            }
            List<string> missingInputs = null;
            
            // Reset so a list left over from an earlier Validate call does not survive when every
            // station exists.
            m_data.StationsMissingOnDB = null;
            bool exist = false;
            string stationKeyName = "Station ID(s)";
            if(m_data.UseStationNameAsKey)
            {
                stationKeyName = "Station Name(s)";
                exist = BaseServices.Stations.StationsExist(stations, out missingInputs);
            }
            else
            {
                stationKeyName = "Station ID(s)";
                // convert strings to integers, if one cannot be converted => the conversion should fail
                List<int> missingIntegers = null;
                // int.Parse throws on the first non-integer value, for example "ST1". This ends
                // all remaining checks through Validate's general handler.
                List<int> stationInts = stations.Select(int.Parse).ToList();
                exist = BaseServices.Stations.StationsExist(stationInts, out missingIntegers);
                missingInputs = missingIntegers.ConvertAll(x => x.ToString());
            }

            // Flags the data so missing stations are created on import, then reports per-value
            // errors before the summary warning.
            if (exist == false)
            {
                m_data.AutoCreateNewStations = true;
                m_data.StationsMissingOnDB = missingInputs;

                foreach (string inputValue in missingInputs)
                {
                    if (string.IsNullOrWhiteSpace(inputValue))
                    {
                        FireValidatedEvent(ValidationResultType.Error, Resources.msgValidatingStationKeyFromFileAlreadyExists, Resources.msgErrStationNameCannotBeEmpty);
                    }
                    else if (!m_data.UseStationNameAsKey)//verify Key type is integer. (m_data.UseStationNameAsKey == false)
                    {
                        int outValue;
                        // Station ids must be non-negative integers. For example, "-3" parses but
                        // is still reported as invalid.
                        if (!int.TryParse(inputValue, out outValue) || outValue < 0)
                        {
                            string input = string.Format(Resources.msgErrInvalidStationID, inputValue);
                            FireValidatedEvent(ValidationResultType.Error, Resources.msgValidatingStationKeyFromFileAlreadyExists, input);
                            continue;
                        }

                    }
                }

                // ConvertListOfStringToDataTable throws on a null or empty list, so this warning
                // depends on StationsExist returning at least one missing value whenever it
                // returns false.
                FireValidatedEvent(ValidationResultType.Warning, Resources.msgValidatingStationKeyFromFileAlreadyExists,
                    string.Format(Properties.Resources.msgLocationDoesNotExistIncludeOrSkip, stationKeyName),
                    ConvertListOfStringToDataTable(m_data.StationsMissingOnDB, stationKeyName),
                    ValidationLogActionRequiredType.StationMissingInDB_AppendOrReject);
            }

            return true;
        }
        /// <summary>
        /// For sample analysis tables, delegates to the sample check and returns its result.
        /// Otherwise, for each non-station foreign key, it collects the distinct key tuples from
        /// the file and fetches the referenced rows. It records the tuples with no parent in
        /// m_data.FKsMissingOnDBByTable, keyed by referenced table name, and asks the user to
        /// confirm them.
        /// </summary>
        private bool VerifyMissingFKsOfParentTables()
        {
            if (m_data.SelectedTable.IsSampleAnalysisTable())
            {
                return CheckIfParentSampleFromFileAlreadyExistsInDatabase();
            }
            // Key columns must all be mapped, because the tuple builder reads them by name from
            // the mapped table.
            if(m_data.AllMandatoryFieldsAreMapped == false)
            {
                throw new MandatoryFieldsNotMappedException();
            }
            List<ForeignKey> FKs = null;
            // A new dictionary is created on every call, so only the current run's findings
            // remain.
            m_data.FKsMissingOnDBByTable = new Dictionary<string,List<MandatoryFieldAndValues>>();

            FKs = m_data.SelectedTable.AllForeignKeysButStation();
            if (FKs == null)
            {
                return true;
            }
            //For each FK apply the restriction on the select distinct (<column list>) from SelectedTable where (<column list> > 0) and not in (select <column list> from referenced table)
            foreach (GALMETRA.DataManagement.Data.ForeignKey fk in FKs)
            {
                DataTable missingData = new DataTable();
                // Builds both a comma-separated column list and a name list. For example, fields
                // Station and Parameter_Id give "Station,Parameter_Id". stationColumnName stays
                // "Station" unless one of the fields is a station foreign key.
                List<string> columnNames = new List<string>(fk.ReferencingFields.Count);
                string columns = "";
                string stationColumnName = "Station";
                foreach (Field field in fk.ReferencingFields)
                {
                    columns += field.Name + ",";
                    columnNames.Add(field.Name);
                    if(field.IsStationFK())
                    {
                        stationColumnName = field.Name;
                    }
                }
                // Trims the trailing comma. This assumes the key has at least one referencing
                // field.
                columns = columns.Substring(0, columns.Length - 1); //remove the last ,


                // Distinct source tuples for these columns. Returns null when the selected table
                // is the station table, which skips this key.
                DataTable fkIDsFromSource = GetListOfFKFieldsWithValuesFromSourceAsDataTable(columnNames);
                if (fkIDsFromSource != null && fkIDsFromSource.Rows.Count > 0)
                {
                    // Station names are used as aliases only when names are the station key and
                    // the referenced table is station-related.
                    bool useAlias = m_data.UseStationNameAsKey;
                    if(!fk.ReferencedTable.IsStationRelatedTable())
                    {
                        useAlias = false;
                    }
                    
                    DataTable FKsInDB = CoreServices.Data.Stations.GetStationRelatedTableRecords(fk.ReferencedTable.Name, columns, useAlias, stationColumnName);
                    FKsInDB.TableName = m_data.SelectedTable.Name;
                    // No referenced rows at all means every source tuple is missing, so the
                    // per-column values come straight from the mapped rows.
                    if (FKsInDB == null || FKsInDB.Rows.Count == 0)
                    {
                        missingData = fkIDsFromSource;
                        m_data.FKsMissingOnDBByTable.Add(fk.ReferencedTable.Name, GetListOfFKFieldsWithValuesFromSource(fk.ReferencedTable.Name, columnNames));
                    }
                    else if (fkIDsFromSource != null && fkIDsFromSource.Rows.Count > 0 && FKsInDB != null && FKsInDB.Rows.Count > 0)
                    {
                        // The tuples returned here are treated as missing. An empty result means
                        // this key is satisfied, and the loop moves to the next key.
                        missingData = GetMissingData(fkIDsFromSource, FKsInDB);
                        if (missingData == null || missingData.Rows.Count <= 0)
                        {
                            continue;
                        }
                        missingData.TableName = fk.ReferencedTable.Name;
                        // Converts the missing tuples into per-column value lists whose positions
                        // line up across columns.
                        List<MandatoryFieldAndValues> filtered = ConvertFromDataTableToMandatoryListWithValues(missingData);
                        m_data.FKsMissingOnDBByTable.Add(fk.ReferencedTable.Name, filtered);
                    }

                    // Confirmation is asked only when this key's first column has at least one
                    // missing value and the instance is not in EDD mode.
                    if (m_data.FKsMissingOnDBByTable != null && m_data.FKsMissingOnDBByTable.Count > 0 &&
                        m_data.FKsMissingOnDBByTable[fk.ReferencedTable.Name][0].Values.Count > 0 && !IsEDDInstance)
                    {
                        string val = string.Format(Resources.msgFieldDoesNotExistOKorCancel, columns);
                        FireValidatedEvent(ValidationResultType.Information, Resources.InformationIssue, val, missingData, ValidationLogActionRequiredType.UserConfirmationRequired);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Runs the per-row checks on the mapped table. Empty mandatory fields, unparsable numbers
        /// or dates, and out-of-range station coordinates are marked as column errors. Key values
        /// are then built and looked up in the database, and rows whose key already exists are
        /// flagged and collected. At the end, one summary event per kind of finding is raised.
        /// Returns true when it does not throw.
        /// </summary>
        private bool ValidateSelectedTable()
        {
            if (m_data.AllMandatoryFieldsAreMapped ==false)
            {
                throw new MandatoryFieldsNotMappedException();
            }
            // The x/y range checks below run only when the project coordinate type is not
            // Geographic.
            bool isUsingDecimalDegrees = CoreServices.Project.GetCurrentProjectCoordinateType() == CoordinateType.Geographic;
            List<string> keyColumns = new List<string>();
            string pkFields = m_data.PKFieldsSeparatedByComma;
            bool existStationWithNullKey = false;
            bool invalidCoordinate = false;
            // Holds one column per mapped key field, in the same order as keyColumns, and is
            // filled with a display row for each duplicate found.
            DataTable dupRecords = new DataTable();
            foreach (FieldMapping mapping in m_data.SelectedTablePKFieldsMappingOnly)
            {
                keyColumns.Add(mapping.DestinationColumnName);
                dupRecords.Columns.Add(mapping.DestinationColumnName);
            }
            var tableName = m_data.SelectedTable.Name;
            // Despite the variable name, these are all non-key fields that are in use, mandatory
            // or not. Each one is checked on every row.
            var mandatory = from oo in m_data.SelectedTableFieldsMapping where oo.UseField && oo.IsPK == false select oo;
            // The duplicate lookup needs mapped key fields. Each row's flag starts from hasPK and is
            // cleared when that row has an empty key or an unknown station, so only that row
            // skips the lookup on non-identity keys.
            bool hasPK = m_data.SelectedTablePKFieldsMappingOnly.Count >0; //Duplicates are matched based on Key. 
            int fileRow = 0;
            Dictionary<string, int> stationNamesAndIds = new Dictionary<string, int>();
            

            // The whole station table is preloaded once only when names are the station key, so
            // each row's station name can be turned into an id without a query.
            if (m_data.UseStationNameAsKey)
            {
                stationNamesAndIds = GetStationNamesAndIds();
            }

            foreach (DataRow row in m_data.SelectedTableMapped.Rows)
            {
                fileRow++;
                foreach (FieldMapping column in mandatory)
                {
                    string value = row[column.DestinationColumnName].ToString();

                    // Empty optional values are skipped. Mandatory fields are checked even when
                    // empty, so the empty case gets its own error below.
                    if (column.IsMandatory || string.Compare(value, "", true) != 0) //Mandatory or the field has not empty data
                    {
                        if (column.IsMandatory && string.Compare(value, "", true) == 0)
                        {
                            row.SetColumnError(column.DestinationColumnName, Resources.Error + ": "+ Resources.msgFieldContainsNullValue);
                        }
                        //verify values of required fields
                        if (!string.IsNullOrWhiteSpace(value))
                        {
                            // Station is excluded because it can hold a station name when names
                            // are the key.
                            if(column.DestinationType.IsNumeric() && column.DestinationColumnName != "Station")
                            {
                                double numeroOrInfinity = double.NaN;
                                if(!double.TryParse(value, out numeroOrInfinity) )
                                {
                                    // Informational only. The row stays importable, and the
                                    // message says the value will be stored as null.
                                    row.SetColumnError(column.DestinationColumnName, Resources.InformationIssue + ": " + string.Format(Resources.msgInvalidNumericData, value) + Resources.msgFieldWillIncludedAsNull);
                                }
                                //verify station coordinates
                                if(isUsingDecimalDegrees == false && numeroOrInfinity != double.NaN && tableName.Equals("station", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // x must lie within -180..180. For example, 200 marks the
                                    // column and sets the summary flag for an invalid-coordinate
                                    // event.
                                    if (column.DestinationColumnName.Equals("x", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        if (numeroOrInfinity > 180 || numeroOrInfinity < -180)
                                        {
                                            row.SetColumnError(column.DestinationColumnName, Resources.InvalidYValues);
                                            invalidCoordinate = true;
                                        }
                                    }
                                    // y must lie within -90..90. For example, -95 is flagged the
                                    // same way.
                                    if (column.DestinationColumnName.Equals("y", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        if (numeroOrInfinity > 90 || numeroOrInfinity < -90)
                                        {
                                            row.SetColumnError(column.DestinationColumnName, Resources.InvalidXValues);
                                            invalidCoordinate = true;
                                        }
                                    }
                                }
                            }
                            else if (column.DestinationType.IsDateAndOrTime())
                            {
                                DateTime validDateTime = DateTime.MinValue;
                                // Parsing uses the current culture, so the same text can be valid
                                // on one machine and invalid on another.
                                if(!DateTime.TryParse(value, out validDateTime))
                                {
                                    row.SetColumnError(column.DestinationColumnName, Resources.InformationIssue + ": " + string.Format(Resources.msgInvalidDateTimeData, value) + Resources.msgFieldWillIncludedAsNull); 
                                }
                            }
                        }
                    }
                }
                // Keeps the station name read for this row so the duplicate display row can show
                // the name instead of the id.
                string stationKey = "";
                // Starts from whether any key fields are mapped. A blank key or an unknown station
                // clears it for this row only.
                bool validateOnlyIfPKPresent = hasPK;
                List<object> valuesOfPK = new List<object>();
                foreach (FieldMapping column in m_data.SelectedTablePKFieldsMappingOnly)
                {
                    // Identity key columns are generated by the database, so their file values are
                    // neither checked nor used in the lookup.
                    if (column.IsIdentity == false)
                    {
                        object value = row[column.DestinationColumnName];
                        if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                        {
                            // A blank key excludes the row from the lookup, unless it belongs to a
                            // sample or sample analysis table, and triggers the null-keys summary
                            // once at the end.
                            row.SetColumnError(column.DestinationColumnName, Resources.msgRecordWillNotBeImported + Resources.msgKeyContainsNullValue);
                            validateOnlyIfPKPresent = false;
                            existStationWithNullKey = true;
                        }
                        else
                        {
                            if (tableName.Equals("SYS_SampleAnalysis") && column.DestinationColumnName.Equals("Sample_Id", StringComparison.CurrentCultureIgnoreCase))
                            {
                                // Turns the sample name into the id chosen earlier. Unknown names
                                // become -1, and the lookup still runs with that value.
                                if(m_data.DBSamples.ContainsKey(value.ToString()))
                                {
                                    value = m_data.DBSamples[value.ToString()];
                                }
                                else
                                {
                                    value = -1;
                                }
                            }
                            else if (column.DestinationColumnName.Equals("Station", StringComparison.CurrentCultureIgnoreCase) && m_data.UseStationNameAsKey)
                            {
                                // Turns the station name into its id. An unknown name clears the
                                // row's lookup flag and skips the Add below, so that key value is
                                // left out.
                                int newStationKey = -1;
                                stationKey = value.ToString();
                                try
                                {
                                    if (stationNamesAndIds.ContainsKey(stationKey))
                                        newStationKey = stationNamesAndIds[stationKey];
                                    else
                                        newStationKey = -1;
                                }
                                catch (Exception ex)
                                {
                                    row.SetColumnError(column.DestinationColumnName, Resources.msgRecordWillNotBeImported +string.Format (Resources.msgErrInvalidStationID + 
                                        Environment.NewLine + ex.Message, stationKey));
                                }
                                if (newStationKey == -1)
                                {
                                    validateOnlyIfPKPresent = false;
                                    continue;   //skip remaining loop: invalid station key
                                }
                                value = newStationKey;
                            }
                            valuesOfPK.Add(value);
                        }
                        
                    }
                }
                //verify duplicate records
                try
                {
                    // Sample and sample analysis tables are always looked up. Other tables are
                    // looked up only when their key is not an identity field and every key value
                    // for the row was resolved.
                    if (m_data.SelectedTable.IsSampleAnalysisTable() || m_data.SelectedTable.IsSampleTable() || (m_data.SelectedTable.PKIsIdentityField() == false && validateOnlyIfPKPresent))
                    {
                        if (CoreServices.Data.General.PKAlreadyExistsOnDB(tableName, keyColumns, valuesOfPK))
                        {
                            
                            // Duplicated_internal marks the row for later handling. The row error
                            // is informational and says the existing record will be overwritten.
                            row["Duplicated_internal"] = true;
                            row.RowError = Resources.InformationIssue + ": " +  string.Format( Resources.msgDuplication + " - " + Resources.msgRecordWillBeOverwritten, pkFields);
                            DataRow dupRow = dupRecords.NewRow();
                            // Builds a readable row: the station name, the parameter short name,
                            // or the sample name instead of ids, and the raw value for any other
                            // key column.
                            for (int i = 0; i < keyColumns.Count; i++)
                            {
                                //show the string name when the use is working with keys of stations => Station Name and sample Analysis with Parameter_Id and Sample_Id
                                if (keyColumns[i].Equals("Station", StringComparison.CurrentCultureIgnoreCase) && m_data.UseStationNameAsKey)
                                {
                                    dupRow[keyColumns[i]] = stationKey;
                                }
                                else if (keyColumns[i].Equals("Parameter_Id", StringComparison.CurrentCultureIgnoreCase) && m_data.SelectedTable.IsSampleAnalysisTable())
                                {
                                    dupRow[keyColumns[i]] = GetParameterShortName(Convert.ToInt32(valuesOfPK[i]));
                                }
                                else if (keyColumns[i].Equals("Sample_Id", StringComparison.CurrentCultureIgnoreCase) && m_data.SelectedTable.IsSampleAnalysisTable())
                                {
                                    int sampleId = Convert.ToInt32(valuesOfPK[i]);
                                    // Reverse lookup by id. With no match, FirstOrDefault returns
                                    // a default pair whose Key is null.
                                    var sampleName = m_data.DBSamples.Where(s => s.Value == sampleId).FirstOrDefault().Key;
                                    dupRow[keyColumns[i]] = sampleName;
                                }
                                else
                                {
                                    dupRow[keyColumns[i]] = valuesOfPK[i];
                                }
                            }
                            dupRecords.Rows.Add(dupRow);
                            dupRecords.AcceptChanges();
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    // If the lookup fails, a key value containing a single quote after its first
                    // character and before its last is marked as invalid. For example, "O'Brien"
                    // has a quote at index 1, which is below its last index of 6. The row is then
                    // marked as not importable, and the loop moves on.
                    if (valuesOfPK != null)
                    {
                        for (int i = 0; i < valuesOfPK.Count; i++)
                        {
                            int quotePos = valuesOfPK[i].ToString().IndexOf("'", 1);
                            if (quotePos != -1 && quotePos < valuesOfPK[i].ToString().Length - 1)
                            {
                                row.SetColumnError(keyColumns[i], Resources.msgInvalidKey);
                                break;
                            }
                        }
                    }

                    row.RowError = Resources.Error + ": "+ string.Format(Resources.msgRecordWillNotBeImported + " - " + ex.Message, pkFields);
                    continue;
                }

            }
            // Summary events are raised once per call after all rows, not once per offending row.
            if (existStationWithNullKey)
            {
                FireValidatedEvent(ValidationResultType.Information, Resources.InformationIssue, Resources.msgRecordsWithNullKeys);
            }
            if (invalidCoordinate)
            {
                FireValidatedEvent(ValidationResultType.Information, Resources.InformationIssue, Resources.InvalidXYData);
            }
            // Sends every duplicate key row together, with an action asking the caller to replace
            // or reject them.
            if ( dupRecords.Rows.Count > 0)
            {
                string msg =
                    Resources.msgIgnoreDuplicates;

                FireValidatedEvent(ValidationResultType.Warning, Resources.ConfirmationIssue, msg , dupRecords, ValidationLogActionRequiredType.TableContainsDuplication_ReplaceOrReject);
            }
            return true;
        }
        /// <summary>
        /// Queries the short name once per parameter id and caches it. An id with no match returns
        /// an empty string and is not cached, so it is queried again each time.
        /// </summary>
        private string GetParameterShortName(int parameterId)
        {
            if (!m_parameterIdName.ContainsKey(parameterId))
            {
                Query query = Query.Select(KnownFields.Parameter.ShortName)
                    .Where(Condition.Equal(KnownFields.Parameter.Id, parameterId));
                DataTable result = CoreServices.QueryExecuter.ExecuteDataTable(query);
                if (result.Rows.Count <= 0)
                {
                    return string.Empty;
                }
                m_parameterIdName.Add(parameterId, result.Rows[0][0].ToString());
            }
            return m_parameterIdName[parameterId];
        }
        /// <summary>
        /// Keys are case-insensitive. Add throws on two rows whose names differ only in case, which
        /// is why duplicated names are removed first when they exist.
        /// </summary>
        private Dictionary<string, int> DataTableToDictionary(string keyColumnName, string valueColumnName, DataTable data)
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
            foreach(DataRow row in data.Rows)
            {
                dictionary.Add(row[keyColumnName].ToString(), Convert.ToInt32(row[valueColumnName]));
            }
            return dictionary;
        }
        /// <summary>
        /// Same as DataTableToDictionary, except that rows whose key matches any excepted name,
        /// ignoring case, are skipped.
        /// </summary>
        private Dictionary<string, int> DataTableToDictionaryWithExceptions(string keyColumnName, string valueColumnName, DataTable data, IEnumerable<string> exceptKeys)
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
            foreach (DataRow row in data.Rows)
            {
                if(!exceptKeys.Contains(row[keyColumnName].ToString(), StringComparer.CurrentCultureIgnoreCase))
                {
                    dictionary.Add(row[keyColumnName].ToString(), Convert.ToInt32(row[valueColumnName]));
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Maps every station name to its ID, keeping the first ID for a repeated name. Keys use
        /// the default case-sensitive comparer, so the row lookup in ValidateSelectedTable must
        /// match the name's case exactly.
        /// </summary>
        private Dictionary<string, int> GetStationNamesAndIds()
        {
            Dictionary<string, int> stationNamesAndIds = new Dictionary<string, int>();
            DataTable AllTableRecords = ((IDataAccessGeneral)CoreServices.Data.Stations).GetTableData("station");
            foreach (DataRow row in AllTableRecords.Rows)
            {
                if (!stationNamesAndIds.ContainsKey(row["Name"].ToString()))
                {
                    stationNamesAndIds.Add(row["Name"].ToString(), Convert.ToInt32(row["ID"]));
                }
            }
            return stationNamesAndIds;

        }
        /// <summary>
        /// Returns the distinct tuples of the given columns from the mapped rows, in a table that
        /// uses those columns as its primary key. Every requested column must exist in the mapped
        /// table. Otherwise a template-version exception names the missing ones, and Validate
        /// rethrows it.
        /// </summary>
        private DataTable GetListOfFKFieldsWithValuesFromSourceAsDataTable( List<string> FKColumnNames)
        {
            if (m_data.SelectedTable.IsStationTable())
            {
                return null;
            }
            
            DataTable result = new DataTable();
            List<DataColumn> keys = new List<DataColumn>();
            List<string> missingColumnsOnFile = new List<string>();
            foreach (string columnName in FKColumnNames)
            {
                DataColumn column = m_data.SelectedTableMapped.Columns[columnName];
                if(column == null)
                {
                    missingColumnsOnFile.Add(columnName);
                    continue;
                }
                DataColumn dc = new DataColumn(columnName, column.DataType);
                keys.Add(dc);
                result.Columns.Add(dc);
            }
            if (missingColumnsOnFile.Count > 0)
            {
                throw new InvalidTemplateVersionException(
                    $"Field(s) '{string.Join(",", missingColumnsOnFile)}' from imported template do not exist in table '{m_data.SelectedTable.Alias}' of current project template.",
                    m_data.SelectedTable.Alias, missingColumnsOnFile);
            }

            result.PrimaryKey = keys.ToArray();
            foreach (DataRow row in m_data.SelectedTableMapped.Rows)
            {
                DataRow addedRow = result.NewRow();
                foreach (string columnName in FKColumnNames)
                {
                    // The text value is converted to the column's type when assigned, so the
                    // stored tuple keeps the source column's data type.
                    addedRow[columnName] = row[columnName].ToString();
                }
                // Uses the primary key to skip tuples already added, so each combination appears
                // once.
                if (!result.Rows.Contains(addedRow.ItemArray))
                {
                    result.Rows.Add(addedRow);
                }
            }
            return result;
        }
        /// <summary>
        /// Returns one entry per column. Each entry's Values list holds that column's text for
        /// every distinct row combination, in first-seen order, so index i across all lists forms
        /// one tuple.
        /// </summary>
        private List<MandatoryFieldAndValues> GetListOfFKFieldsWithValuesFromSource(string table, List<string> FKColumnNames)
        {
            List<MandatoryFieldAndValues> filteredData = new List<MandatoryFieldAndValues>();            
            foreach (string column in FKColumnNames)
            {
                MandatoryFieldAndValues field = new MandatoryFieldAndValues();
                field.Field = column;
                filteredData.Add(field);
            }
            List<string> uniqueValues = new List<string>();
            foreach(DataRow row in m_data.SelectedTableMapped.Rows)
            {
                string uniqueValue = "";
                foreach(MandatoryFieldAndValues filter in filteredData)
                {
                    // Rows are de-duplicated by the concatenated text of their key values, each
                    // prefixed with its length. Each
                    // new combination appends one value to every field's list, so the lists stay
                    // aligned by position.
                    uniqueValue += row[filter.Field].ToString().Length + ":" + row[filter.Field].ToString();
                }
                // Length prefixes keep different splits apart. For example, "ab","c" gives
                // "2:ab1:c", while "a","bc" gives "1:a2:bc".
                if (!uniqueValues.Contains(uniqueValue))//search for a unique value not repeated
                {
                    uniqueValues.Add(uniqueValue);
                    foreach (MandatoryFieldAndValues filter in filteredData)
                    {
                        string value = row[filter.Field].ToString();
                        filter.Values.Add(value);
                    }
                }
                //If row value exists is skipped otherwise is added its values.
            }
                   

         

            return filteredData;
        }
        /// <summary>
        /// Builds a one-column string table with one row per value, accepted so every row is in the
        /// Unchanged state. A null or empty list throws.
        /// </summary>
        private DataTable ConvertListOfStringToDataTable(List<string> list, string columnName)
        {
            DataTable result = new DataTable();
            if(list == null || list.Count <= 0)
            {
                throw new ArgumentNullException("FromListOfStringToDataTable - list cannot be null or have no strings");
            }
            result.Columns.Add(columnName, typeof(string));
            foreach(string value in list)
            {
                DataRow row = result.NewRow();
                row[columnName] = value;
                result.Rows.Add(row);
            }
            result.AcceptChanges();
            return result;
        }

        private bool IsStringField(string tableName, string fieldName)
        {
            if(m_data.UseStationNameAsKey == true && string.Compare(fieldName, "Station", true) == 0)
            {
                return true;
            }
            else if (m_data.UseStationNameAsKey == false && string.Compare(fieldName, "Station", true) == 0)
            {
                return false;
            }
            return m_template.GetTableByName(tableName).GetFieldByName(fieldName).DataType == DataType.String;
        }

        /// <summary>
        /// Delegates to the table's GetDifferentRecords extension, called on the source tuples with
        /// the database rows as the argument.
        /// </summary>
        private DataTable GetMissingData(DataTable FK_IDsFromSource, DataTable FKsInDB)
        {
            return FK_IDsFromSource.GetDifferentRecords(FKsInDB);
        }

        /// <summary>
        /// Turns a table into one entry per column, appending each row's values in order so
        /// positions line up across columns.
        /// </summary>
        private List<MandatoryFieldAndValues> ConvertFromDataTableToMandatoryListWithValues(DataTable table)
        {
            List<MandatoryFieldAndValues> filteredData = new List<MandatoryFieldAndValues>();
            foreach(DataColumn column in table.Columns)
            {
                MandatoryFieldAndValues mf = new MandatoryFieldAndValues();
                mf.Field = column.ColumnName;
                filteredData.Add(mf);
            }
            foreach(DataRow row in table.Rows)
            {
                foreach (MandatoryFieldAndValues mf in filteredData)
                {
                    mf.Values.Add(row[mf.Field].ToString());
                }
            }
            return filteredData;
        }

        /// <summary>
        /// Shows a modal picker over the same-name samples. It returns the chosen sample only on
        /// OK. Any other result returns null, which the sample check treats as an ambiguity error.
        /// The form is disposed on exit.
        /// </summary>
        public ISample GetUnambiguousSample(List<ISample> sampleDisambiguator)
        {
            //In this case we have more than one sample with same name.
            using (AmbiguousDataPickerForm form = new AmbiguousDataPickerForm())
            {
                form.Title = Resources.SampleSelection;
                form.WarningMessage = Resources.DuplicatedSamples;
                form.SetDataSource(sampleDisambiguator);
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return form.GetSelectedRow<ISample>();
                }
            }
            return null;
        }
    }
}
