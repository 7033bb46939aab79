/*
 * Copies a legacy AQC database into a target project database: stations, samples, parameters,
 * analysis results, water quality standards, parameter ranges, symbols, PHREEQC databases,
 * regional settings and QC field choices. Import opens the source provider and loads the h_default
 * name/value table. It then runs InitializeReferences, which fills the alias map and works out
 * which column names this source's layout uses, and the per-entity steps build their source SQL
 * from those names. Most steps select rows with columns renamed to the target schema and hand the
 * resulting DataTable to the target provider's InsertData. Order matters: samples join stations,
 * missing parameters are derived from the analysis table's fields, and symbol groups look up
 * parameters that were already inserted.
 */
namespace GALMETRA.DataManagement.DomainModel
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using System.Drawing;
    using Res = DomainModel.Properties.Resources;
    using GALMETRA.Common;
    using GALMETRA.DataManagement.Data;
    using GALMETRA.DataManagement.Chemistry;
    using GALMETRA.DataManagement.Chemistry.Data;
    using GALMETRA.DataManagement.Infrastructure.Library;
    using GALMETRA.DataManagement.Core.Services;
    using GALMETRA.DataManagement.Core;
    using System.Globalization;
    using System.Xml.Linq;

    /// <summary>
    /// Holds the state of one import run. The d_ fields and m_aliases are set by
    /// InitializeReferences and read by the later steps, so the private import methods only work
    /// once Import has called it.
    /// </summary>
    class AQCImporter
    {
        private DataProvider m_targetProvider;
        /// <summary>
        /// Opened from the import settings inside Import, and disconnected and disposed in Import's
        /// finally block.
        /// </summary>
        private DataProvider m_sourceProvider;
        private INewProjectSettings m_importSettings;
        /// <summary>
        /// Supplies a random opaque color in ConvertAquaChemColor when a source color is DBNull.
        /// </summary>
        private Random m_random = new Random();

        /// <summary>
        /// Replaced by the constructor's projectId; used when linking stations and when storing
        /// project properties.
        /// </summary>
        private int m_projectId = 1;

        /// <summary>
        /// Maps upper-cased m_alias keys to their parName values. For a repeated key only the first
        /// row is kept, and rows with a blank parName are skipped.
        /// </summary>
        private Dictionary<string, string> m_aliases = new Dictionary<string, string>();

        /// <summary>
        /// Source station table and the column holding station names, which is the STATIONID alias
        /// when there is one and StationId otherwise.
        /// </summary>
        private GALMETRA.DataManagement.Data.Table d_station;
        private string d_stationName;

        /// <summary>
        /// Source sample table; d_sampleId, d_sampleName and d_sampleStation name its id column,
        /// its name column and the column that links a sample to d_station.id.
        /// </summary>
        private GALMETRA.DataManagement.Data.Table d_sample;
        private string d_sampleId; //Aqachem Id
        private string d_sampleName; //Aquachem Name
        private string d_sampleStation;

        /// <summary>
        /// Source analysis table; the three names below are its sample link, comment and qualifier
        /// columns as resolved for this source's layout.
        /// </summary>
        private GALMETRA.DataManagement.Data.Table d_analysis;
        private string d_analysisSample;
        private string d_analysisComment;
        private string d_qualifierField;

        /// <summary>
        /// Source M_Parameter table; whether it has a Par_ID field decides which of two column
        /// layouts ImportParameters reads.
        /// </summary>
        private Table m_parameter;

        /// <summary>
        /// Rows of h_default with NAME as primary key, so settings such as ISOTOPE_REGION can be
        /// fetched with Rows.Find.
        /// </summary>
        private DataTable m_defaultData;

        /// <summary>
        /// Only stores its arguments; the source connection is made later, in Import.
        /// </summary>
        public AQCImporter(DataProvider targetProvider, INewProjectSettings importSettings, int projectId)
        {
            m_targetProvider = targetProvider;
            m_importSettings = importSettings;
            m_projectId = projectId;
        }

        /// <summary>
        /// Runs the whole import against one source connection. Any step that throws ends the run,
        /// and rows inserted by the earlier steps stay in the target.
        /// </summary>
        public void Import()
        {
            try
            {
                string connectionString = m_importSettings.ImportSource.GetConnectionString();
                // The provider type is derived from the data source type chosen in the import
                // settings.
                m_sourceProvider = DataManager.GetDataProvider(connectionString, DataAccess.GetDataProviderType(m_importSettings.ImportSource.DataSourceType), false);
                m_sourceProvider.Connect();
                // The release number is only logged; no step below branches on it.
                if (m_sourceProvider.Template.GetTableByName("H_Version") != null)
                {
                    m_sourceProvider.Sql = "Select RELEASE from H_Version";
                    // Invariant culture makes a stored release such as "7.1" parse the same way in
                    // every locale.
                    double release = Convert.ToDouble(m_sourceProvider.ExecuteScalar(), System.Globalization.CultureInfo.InvariantCulture);
                    Logger.LogInformation(string.Format("Importing AQC file with version {0}", release));
                }
                else
                {
                    Logger.LogInformation("No version information found");
                }



                m_sourceProvider.Sql = "SELECT * from h_default";

                m_defaultData = m_sourceProvider.ExecuteDataTable();
                // The primary key is what lets Rows.Find look up a setting by NAME; setting it
                // throws if two rows share a NAME.
                m_defaultData.PrimaryKey = new DataColumn[] { m_defaultData.Columns["NAME"] };

                // InitializeReferences must come first because every later step uses the column
                // names and aliases it resolves; stations come before samples and parameters
                // before analyses and symbols.
                InitializeReferences();
                ImportStations();
                ImportSamples();
                ImportParameters();
                ImportAnalyses();
                ImportRegionalSettings();
                ImportParameterRanges();
                ImportSymbols();
                ImportQueries();
                ImportPHREEQC();
                ImportQAQC();

                m_sourceProvider.Disconnect();
            }
            catch
            {
                // Closes the source connection before rethrowing with throw;, which keeps the
                // original exception and its stack trace.
                if (m_sourceProvider != null)
                {
                    m_sourceProvider.Disconnect();
                }
                throw;
            }
            finally
            {
                // Runs on both success and failure, so the source provider is always disconnected
                // and disposed.
                if (m_sourceProvider != null)
                {
                    m_sourceProvider.Disconnect();
                    m_sourceProvider.Dispose();
                }
            }
        }

        /// <summary>
        /// Pairs each source field with a target field, matched case-insensitively on the target's
        /// name or alias. Source fields with no match are added to the target table and its
        /// database, and names in ignoreFields are left out entirely. The result is keyed by source
        /// field, and callers use it to build select lists that rename columns to target names.
        /// </summary>
        private Dictionary<Field, Field> GetFieldMappings(GALMETRA.DataManagement.Data.Table sourceTable, GALMETRA.DataManagement.Data.Table targetTable, string[] ignoreFields)
        {
            Dictionary<Field, Field> fieldMappings = new Dictionary<Field, Field>();

            List<Field> targetFields = targetTable.Fields.ToList();

            bool addNewField = true;
            bool reloadProvider = false;

            foreach (GALMETRA.DataManagement.Data.Field fld in sourceTable.Fields)
            {
                addNewField = true;
                bool isIgnoreField = false;
                // Ignore names are compared case-insensitively, so "act" also excludes a field
                // named ACT.
                foreach (string ignoreField in ignoreFields)
                {
                    if (fld.Name.Equals(ignoreField, StringComparison.InvariantCultureIgnoreCase))
                    {
                        isIgnoreField = true;
                    }
                }

                if (!isIgnoreField)
                {
                    foreach (GALMETRA.DataManagement.Data.Field tFld in targetFields)
                    {
                        // The first target field whose name or alias matches wins, and the search
                        // stops there.
                        if (fld.Name.Equals(tFld.Name, StringComparison.InvariantCultureIgnoreCase) || fld.Name.Equals(tFld.Alias, StringComparison.InvariantCultureIgnoreCase))
                        {
                            fieldMappings.Add(fld, tFld);
                            addNewField = false;
                            break;
                        }
                    }
                    if (addNewField)
                    {
                        // The added field starts as a copy of the source field. Invalid file-name
                        // characters and then spaces are replaced with underscores, so "pH/lab"
                        // becomes "pH_lab" and "Depth (m)" becomes "Depth_(m)".
                        Field addedField = targetTable.AddNewField(fld);
                        addedField.Name = string.Join("_", addedField.Name.Split(Path.GetInvalidFileNameChars()));
                        addedField.Name = addedField.Name.Replace(' ', '_');
                        fieldMappings.Add(fld, addedField);
                        reloadProvider = true;

                        // Creates the new column in the target database now; the template itself
                        // is reloaded only once, after the loop.
                        m_targetProvider.AddField(addedField, false);
                    }
                }
            }

            // A single reload after all additions lets later InsertData calls see the new columns.
            // A failure is rethrown with the original exception kept as the inner exception.
            if (reloadProvider == true)
            {
                try
                {
                    m_targetProvider.ReloadTemplate();
                }
                catch (Exception ex)
                {
                    throw new Exception("Failed to reload dataprovider after field update: " + ex.Message, ex);
                }
            }
            return fieldMappings;
        }

        /// <summary>
        /// Converts a stored color integer, packed as red + green*256 + blue*65536, into an opaque
        /// ARGB int. DBNull gives a random opaque color and negative values give 0.
        /// </summary>
        private int ConvertAquaChemColor(object aqcColor)
        {
            if (aqcColor == System.DBNull.Value)
            {
                Color c = Color.FromArgb(255, m_random.Next(255), m_random.Next(255), m_random.Next(255));
                return c.ToArgb();
            }
            else
            {
                // Example: 8421631 gives blue 8421631/65536 = 128, green (8421631 % 65536)/256 =
                // 128 and red 8421631 % 256 = 255, which is opaque light red.
                long longifiedColor = Convert.ToInt64(aqcColor);
                if (longifiedColor < 0)
                {
                    //non-colors are -1? Just return black instead
                    return 0;
                }

                // A value of 16777216 or more gives a blue above 255, and Color.FromArgb then
                // throws ArgumentException.
                int blue = Convert.ToInt32(longifiedColor / 65536);
                int green = Convert.ToInt32((longifiedColor % 65536) / 256);
                int red = Convert.ToInt32((longifiedColor % 256));

                Color c = Color.FromArgb(255, red, green, blue);

                return c.ToArgb();
            }
        }

        #region Initialize

        /// <summary>
        /// Reads the alias table and then probes the source tables to choose the column names for
        /// this layout. The Table indexer returns null for a missing field, and that null is what
        /// each check below tests.
        /// </summary>
        private void InitializeReferences()
        {
            m_sourceProvider.Sql = "select key, parName from m_alias";
            foreach (System.Data.DataRow row in m_sourceProvider.ExecuteDataTable().Rows)
            {
                if (!string.IsNullOrWhiteSpace(row["parName"].ToString()))
                {
                    // Keys are upper-cased so that lookups such as "STATIONID" and "SAMPLEID"
                    // match however the source spelled them.
                    string key = row["key"].ToString().ToUpper();
                    if (!m_aliases.ContainsKey(key))
                    {
                        m_aliases.Add(key, row["parName"].ToString());
                    }
                }
            }


            d_station = m_sourceProvider.Template.GetTableByName("d_station");
            d_stationName = m_aliases.ContainsKey("STATIONID") ? m_aliases["STATIONID"] : "StationId";

            d_sample = m_sourceProvider.Template.GetTableByName("d_sample");
            // The link column is Station_Id when d_sample has one and Station otherwise;
            // ImportSamples joins on it to d_station.id.
            d_sampleStation = d_sample["Station_Id"] == null ? "Station" : "Station_Id";
            d_sampleName = m_aliases.ContainsKey("SAMPLEID") ? m_aliases["SAMPLEID"] : "sampleid";
            // ID is used when d_sample has an id field; otherwise the AQC_Sample_Id column is
            // assumed.
            d_sampleId = d_sample["id"] == null ? "AQC_Sample_Id" : "ID";

            d_analysis = m_sourceProvider.Template.GetTableByName("d_analysis");
            d_analysisSample = d_analysis["Sample_Id"] == null ? "SampleId" : "Sample_Id";
            // A Sample_Id or SampleId column that is not numeric is swapped for AQC_Sample_Id, so
            // the join in ImportAnalyses compares id values.
            if (d_analysis[d_analysisSample] != null && !d_analysis[d_analysisSample].DataType.IsNumeric())
            {
                d_analysisSample = "AQC_Sample_Id";
            }
            d_analysisComment = "rescomment";

            // Precedence for the comment column: the ANALYSIS_COMMENT alias if that column exists,
            // then rescomment, then Comment when rescomment is absent.
            if (m_aliases.ContainsKey("ANALYSIS_COMMENT") && d_analysis[m_aliases["ANALYSIS_COMMENT"]] != null)
            {
                d_analysisComment = m_aliases["ANALYSIS_COMMENT"];
            }
            if (d_analysis[d_analysisComment] == null)
            {
                d_analysisComment = "Comment";
            }

            // The qualifier column is Desc when d_analysis has one and QUALIFIER otherwise.
            d_qualifierField = d_analysis["Desc"] == null ? "QUALIFIER" : "Desc";

            m_parameter = m_sourceProvider.Template.GetTableByName("M_Parameter");
        }

        #endregion

        #region Import

        /// <summary>
        /// Copies d_station rows into the target station table, with names, extra fields and
        /// coordinates converted, then links every station to the project through pstation.
        /// </summary>
        private void ImportStations()
        {
            Logger.LogInformation("Importing station data from AQC file...");

            GALMETRA.DataManagement.Data.Table stationTable = m_targetProvider.Template.GetTableByName("station");
            // The name column is excluded here because the query below selects it on its own as
            // [Name].
            Dictionary<Field, Field> mappings = GetFieldMappings(d_station, stationTable, new[] { "ACT", "SEL", d_stationName });

            //hack to update field size of station name
            if (d_station[d_stationName].Size > stationTable["Name"].Size)
            {
                m_targetProvider.ModifyFieldDataType(stationTable["Name"], DataType.String, d_station[d_stationName].Size);
            }

            // A station with a null name is named from its id: id 7 gives 'station 7', with ltrim
            // removing the leading space str() puts before positive numbers.
            string sql = "select iif([" + d_stationName + "] is null, 'station ' & ltrim(str([id])), [" + d_stationName + "]) AS [Name]";
            // A mapped field is aliased to its target name when the two differ, which happens for
            // alias matches and for sanitized new fields.
            foreach (GALMETRA.DataManagement.Data.Field fld in mappings.Keys)
            {
                if (fld.Name.Equals(mappings[fld].Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    sql += string.Format(", [{0}].[{1}]", fld.Table.Name, fld.Name);
                }
                else
                {
                    sql += string.Format(", [{0}].[{1}] as [{2}]", fld.Table.Name, fld.Name, mappings[fld].Name);
                }
            }
            sql += string.Format(" FROM [{0}]", d_station.Name);
            m_sourceProvider.Sql = sql;

            System.Data.DataTable sTable = m_sourceProvider.ExecuteDataTable();
            // The X and Y columns are converted in place from the import coordinate system to
            // latitude/longitude before insert.
            BaseServices.Projection.ConvertCoordinateSystemToLatLong(m_importSettings.CoordinateSystem, sTable, "X", "Y");
            m_targetProvider.InsertData(stationTable, sTable, true);

            // Builds one link row per source station: the project id, the station ID as SID, and
            // prj_sys 1. With project 3 and station 12 this gives (3, 12, 1).
            m_sourceProvider.Sql = string.Format("SELECT {0} AS [{1}], [ID] AS [{2}], 1 AS [{3}] FROM [{4}]", m_projectId, "ID", "SID", "prj_sys", d_station.Name);
            sTable = m_sourceProvider.ExecuteDataTable();
            Table psTable = m_targetProvider.Template.GetTableByName("pstation");
            m_targetProvider.InsertData(psTable, sTable);
        }

        /// <summary>
        /// Copies d_sample rows into SYS_Sample, choosing sample names in one of three ways set by
        /// the import settings and making repeated names unique afterwards.
        /// </summary>
        private void ImportSamples()
        {
            Logger.LogInformation("Importing sample data from AQC file...");

            Table sampleTable = m_targetProvider.Template.GetTableByName("SYS_Sample");
            // The name, station link and date columns are excluded because the query selects them
            // explicitly under target names.
            Dictionary<Field, Field> mappings = GetFieldMappings(d_sample, sampleTable, new[] { "ACT", "SEL", d_sampleName, d_sampleStation, "SAMPLE_DATE", "ANALYSIS_DATE" });
            string sql = string.Empty;

            // With IgnoreEmptySampleNames the name is taken as it is, and the WHERE clause added
            // below drops unusable names.
            if (m_importSettings.IgnoreEmptySampleNames)
            {
                sql = "SELECT [d_sample].[" + d_sampleStation + "] AS [Station], [d_sample].[" + d_sampleName + "] as [Name]";
            }
            else if (m_importSettings.SampleNameFields.Count == 0)
            {
                // Without name fields, an empty or null name becomes the station name, '-', and
                // the sample id: station BH1 and id 42 give BH1-42.
                sql = "SELECT [d_sample].[" + d_sampleStation + "] AS [Station], IIF ([d_sample].[" + d_sampleName + "] IS NULL OR [d_sample].[" + d_sampleName + "] = '', [d_station].[" + d_stationName + @"] & '-' & CSTR([d_sample].[" + d_sampleId + "]), [d_sample].[" + d_sampleName + "]) as [Name]";
            }
            else
            {
                // With name fields, an empty name becomes the station name followed by '-' and
                // each listed field in turn.
                sql = "SELECT [d_sample].[" + d_sampleStation + "] AS [Station], IIF ([d_sample].[" + d_sampleName + "] IS NULL OR [d_sample].[" + d_sampleName + "] = '', [d_station].[" + d_stationName + "]";
                foreach (string s in m_importSettings.SampleNameFields)
                {
                    sql += string.Format(" + '-' + CSTR([d_sample].[{0}])", s);
                }
                sql += ", [d_sample].[" + d_sampleName + "]) as [Name]";
            }

            sql += ", [d_sample].[SAMPLE_DATE] as [SampleDate]";
            // ANALYSIS_DATE is selected only when the source has that column.
            if (d_sample.GetFieldByName("ANALYSIS_DATE") != null)
            {
                sql += ", [d_sample].[ANALYSIS_DATE] as [AnalysisDate]";
            }

            foreach (GALMETRA.DataManagement.Data.Field fld in mappings.Keys)
            {
                if (fld.Name.Equals(mappings[fld].Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    sql += string.Format(", [{0}].[{1}]", fld.Table.Name, fld.Name);
                }
                else
                {
                    sql += string.Format(", [{0}].[{1}] as [{2}]", fld.Table.Name, fld.Name, mappings[fld].Name);
                }
            }

            // The inner join drops samples whose station link matches no d_station id.
            sql += " FROM [d_sample] INNER JOIN [d_station] ON [d_sample].[" + d_sampleStation + "] = [d_station].[id]";

            if (m_importSettings.IgnoreEmptySampleNames)
            {
                // Drops null and empty names and every sample whose name occurs more than once:
                // with names A, A and B only B is imported.
                sql += " WHERE [d_sample].[" + d_sampleName + "] IS NOT NULL AND [d_sample].[" + d_sampleName + "] <> '' AND " + d_sampleName + " NOT IN (SELECT " + d_sampleName + " FROM d_sample GROUP BY " + d_sampleName + " HAVING COUNT(" + d_sampleName + ") > 1) ";
            }

            m_sourceProvider.Sql = sql;
            System.Data.DataTable sTable = m_sourceProvider.ExecuteDataTable();

            // DataColumnCollection.Contains is case-insensitive, so this renames the AQC_Sample_Id
            // column to Id whatever its case.
            if (!sTable.Columns.Contains("Id") && sTable.Columns.Contains("AQC_SAMPLE_ID"))
            {
                sTable.Columns["AQC_SAMPLE_ID"].ColumnName = "Id";
            }

            // Each sample in a group of repeated names gets a suffix: either "-" and its ID, or
            // "-" and each name field's value. Two W1 samples with IDs 3 and 8 become W1-3 and
            // W1-8.
            if (m_importSettings.IgnoreEmptySampleNames == false)
            {
                List<IGrouping<object, DataRow>> nameGroups = sTable.AsEnumerable().GroupBy(r => r["Name"]).Where(gr => gr.Count() > 1).ToList();
                if (nameGroups.Count > 0)
                {
                    sTable.Columns["Name"].ReadOnly = false;
                    foreach (DataRow row in sTable.Rows)
                    {
                        foreach (var nameGroup in nameGroups)
                        {
                            if (row["Name"].ToString().Equals(nameGroup.Key))
                            {
                                if (m_importSettings.SampleNameFields.Count == 0)
                                {
                                    row["Name"] = row["Name"].ToString() + "-" + row["ID"].ToString();
                                }
                                else
                                {

                                    foreach (string fld in m_importSettings.SampleNameFields)
                                    {
                                        // SAMPLE_DATE was selected under the name SampleDate, so
                                        // its value is read from that column.
                                        if (fld.ToUpper().Equals("SAMPLE_DATE"))
                                        {
                                            row["Name"] = row["Name"].ToString() + "-" + row["SampleDate"]?.ToString();
                                        }
                                        else
                                        {
                                            row["Name"] = row["Name"].ToString() + "-" + row[fld]?.ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Marks the renamed rows as unchanged before the table is handed to
                    // InsertData.
                    sTable.AcceptChanges();
                }
            }
            m_targetProvider.InsertData(sampleTable, sTable, true);
        }

        /// <summary>
        /// Replaces the target's Parameter table with the rows of M_Parameter. Unit strings are
        /// mapped to unit ids, alias keys are attached, and short names are renamed so they match
        /// the target's column names.
        /// </summary>
        private void ImportParameters()
        {
            Logger.LogInformation("Importing parameter data from AQC file...");

            Table table = m_targetProvider.Template.GetTableByName("Parameter");
            // Every existing target parameter is deleted before the source rows are inserted.
            int count = m_targetProvider.ExecuteNonQuery(Query.DeleteFrom(table));

            string pSql = string.Empty;
            string unitName = "Par_StrUnit";

            // A Par_ID field marks the layout whose columns carry a Par_ prefix; otherwise the
            // unprefixed names are read, with the unit string in strUnit.
            if (m_parameter["Par_ID"] != null) //AQC Classic
            {
                pSql = "SELECT Par_ID as [Id], Par_Name as [ShortName], Par_Label as [Name], Par_Formula as [Formula], Par_Description as [Description], Par_CAS_Registry_Number as [CAS], Par_StrUnit, -1 as [Unit_ID], Par_FMW as [FormulaWeight], Par_Valency as [Valency], ";
                if (m_parameter.GetFieldByName("Par_Solubility") != null)
                {
                    pSql += "Par_Solubility as [Solubility], ";
                }
                pSql += "Par_Format as [DisplayFormat], Par_Type as [Type] FROM M_Parameter";
            }
            else //EAC?
            {
                unitName = "strUnit";
                pSql = "SELECT ID as [Id], Key as [ShortName], Form_Label as [Name], Formula as [Formula], Description as [Description], CAS_Registry_Number as [CAS], strUnit, -1 as [Unit_ID], FMW as [FormulaWeight], Valency as [Valency], ";
                if (m_parameter.GetFieldByName("Solubility") != null)
                {
                    pSql += "Solubility as [Solubility], ";
                }
                pSql += "Format as [DisplayFormat], Param_Type as [Type] FROM M_Parameter";
            }

            m_sourceProvider.Sql = pSql;
            DataTable pTable = m_sourceProvider.ExecuteDataTable();
            // Unit_ID is selected as a constant, so it is made writable before the loop fills it;
            // Key is added empty.
            pTable.Columns["Unit_ID"].ReadOnly = false;
            pTable.Columns.Add("Key", typeof(string));

            foreach (DataRow row in pTable.Rows)
            {
                // A display format of "Auto" is stored as null.
                if (row["DisplayFormat"] != DBNull.Value && row["DisplayFormat"].ToString().Equals("Auto", StringComparison.CurrentCultureIgnoreCase))
                {
                    row["DisplayFormat"] = null;
                }

                // Unit_ID stays null unless the row's unit string is a key in the settings'
                // UnitIds map, in which case the mapped id is stored.
                row["Unit_ID"] = DBNull.Value;
                if (m_importSettings.UnitIds != null && m_importSettings.UnitIds.Count > 0)
                {
                    row["Unit_ID"] = System.DBNull.Value;
                    if (row[unitName] != DBNull.Value)
                    {
                        string unitString = row[unitName].ToString();
                        if (m_importSettings.UnitIds.ContainsKey(unitString))
                        {
                            int? unitId = m_importSettings.UnitIds[unitString];
                            row["Unit_ID"] = unitId;
                        }
                    }
                }

                // Key becomes "KEY_" plus each alias key whose parName equals this short name,
                // ignoring case; if several aliases match, the last one iterated wins.
                foreach (string key in m_aliases.Keys)
                {
                    if (m_aliases[key].Equals(row["ShortName"].ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        row["Key"] = "KEY_" + key;
                    }
                }

                // shName keeps the original short name, so each comparison below tests the source
                // name even after an earlier one has renamed the row.
                ParameterType parType = (ParameterType)Convert.ToInt32(row["Type"]);
                string shName = row["ShortName"].ToString();
                if (parType == ParameterType.Station)
                {
                    //type is LOCATION
                    if (shName.Equals(d_stationName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        row["ShortName"] = "Name";
                    }
                }
                else if (parType == ParameterType.Sample)
                {
                    //type is FIELD, LONGITUDE, LATITUDE
                    if (shName.Equals(d_sampleId, StringComparison.InvariantCultureIgnoreCase))
                    {
                        row["ShortName"] = "Id";
                    }

                    if (shName.Equals(d_sampleName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        row["ShortName"] = "Name";
                    }

                    if (shName.Equals("analysis_date", StringComparison.InvariantCultureIgnoreCase))
                    {
                        row["ShortName"] = "AnalysisDate";
                    }

                    if (shName.Equals("sample_date", StringComparison.InvariantCultureIgnoreCase))
                    {
                        row["ShortName"] = "SampleDate";
                    }
                }
                else if (parType == ParameterType.Measured)
                {
                    //type is Analysis values - fix fkeys
                    if (shName.Equals(d_analysisSample, StringComparison.InvariantCultureIgnoreCase))
                    {
                        row["ShortName"] = "Sample_Id";
                    }
                    if (shName.Equals(d_qualifierField, StringComparison.InvariantCultureIgnoreCase))
                    {
                        row["ShortName"] = "Qualifier";
                    }
                    if (shName.Equals(d_analysisComment, StringComparison.InvariantCultureIgnoreCase))
                    {
                        row["ShortName"] = "Comment";
                    }
                }
            }

            // The unit string column is dropped once its value has been mapped, so it is not
            // inserted.
            pTable.Columns.Remove(unitName);

            // Must run after the renames above, because it matches parameters to
            // SYS_SampleAnalysis fields by their ShortName.
            FixMissingSampleAnalysisRecords(pTable);

            foreach (var row in pTable.Rows)
            {
                Logger.LogVerbose(string.Join(",", ((DataRow)row).ItemArray.Select(a => a.ToString())));
            }

            GALMETRA.DataManagement.Data.Table pTableNew = m_targetProvider.Template.GetTableByName("Parameter");
            m_targetProvider.InsertData(pTableNew, pTable, true);


        }

        /// <summary>
        /// Adds a Measured parameter row for every exposed SYS_SampleAnalysis field, other than id,
        /// that no Measured parameter names, using new ids above the current maximum.
        /// </summary>
        private void FixMissingSampleAnalysisRecords(DataTable parametersTable)
        {

            GALMETRA.DataManagement.Data.Table sysSampleAnalysisTable = m_targetProvider.Template.GetTableByName("SYS_SampleAnalysis");
            var parameters = parametersTable.AsEnumerable();
            // Max throws on an empty table, and Field<int> throws on a null Id, so every parameter
            // row needs an Id and there must be at least one row.
            int maxParamId = parameters.Max(row => row.Field<int>("Id"));


            foreach (GALMETRA.DataManagement.Data.Field fld in sysSampleAnalysisTable.Fields)
            {
                // The short-name test ignores case, and only rows whose Type is Measured count as
                // already covering the field.
                if (fld.Exposed && fld.Name.ToLower().Equals("id") == false && !parameters.Any(row => fld.Name.Equals(row.Field<string>("ShortName"), StringComparison.InvariantCultureIgnoreCase) && row.Field<int>("Type") == (int)ParameterType.Measured))
                {

                    int? parameterId = null;
                    // The field's UnitId is copied to Unit_ID only when it is positive; otherwise
                    // Unit_ID is null.
                    if (fld.UnitId > 0)
                    {
                        parameterId = fld.UnitId;
                    }

                    // we don't exit, let's make one up as things depend on the param
                    DataRow newRow = parametersTable.NewRow();
                    // Ids continue from the maximum: with a maximum of 120, two missing fields get
                    // 121 and 122.
                    newRow["Id"] = ++maxParamId;
                    newRow["ShortName"] = fld.Name;
                    newRow["Name"] = fld.Alias;
                    newRow["Description"] = fld.Description;
                    newRow["Unit_ID"] = parameterId.HasValue ? parameterId.Value : System.DBNull.Value;
                    newRow["Type"] = ParameterType.Measured;
                    parametersTable.Rows.Add(newRow);
                }
            }

        }

        /// <summary>
        /// Copies analysis results into SYS_SampleAnalysis, then, when the source has standards,
        /// copies the water quality standards and their items.
        /// </summary>
        private void ImportAnalyses()
        {
            Logger.LogInformation("Importing sample result data from AQC file...");
            Table analysisTable = m_targetProvider.Template.GetTableByName("SYS_SampleAnalysis");

            // The value column is Value when d_analysis has one, else result_value; the precision
            // column comes from the PRECISION alias when there is one.
            string resValueField = d_analysis["Value"] == null ? "result_value" : "Value";
            string precisionField = m_aliases.ContainsKey("PRECISION") ? m_aliases["PRECISION"] : "PRECISION";

            string sql = "SELECT [d_analysis].[" + d_analysisSample + "] as [Sample_Id], [d_analysis].[Par_Id] AS [Parameter_Id], [d_analysis].[" + d_qualifierField + "] AS [Qualifier], [d_analysis].[" + resValueField + "] AS [Value], [d_analysis].[" + d_analysisComment + "] AS [Comment], [d_analysis].[" + precisionField + "] AS [Precision]";
            if (d_analysis["MDL"] != null)
            {
                sql += ", [d_analysis].[MDL] AS [MDL]";
            }
            // Only results whose sample exists in d_sample and whose Par_Id appears in M_Parameter
            // are selected.
            sql += " FROM [d_analysis] INNER JOIN [d_sample] ON [d_analysis].[" + d_analysisSample + "] = [d_sample].[" + d_sampleId + "]";
            sql += " WHERE [d_analysis].[Par_Id] IN (SELECT DISTINCT Par_Id from M_Parameter)";

            // Applies the same name filter as ImportSamples, so results are copied only for
            // samples that were imported.
            if (m_importSettings.IgnoreEmptySampleNames)
            {
                sql += " AND [d_sample].[" + d_sampleName + "] IS NOT NULL AND [d_sample].[" + d_sampleName + "] <> '' AND [d_sample].[" + d_sampleName + "] NOT IN (SELECT " + d_sampleName + " FROM d_sample GROUP BY " + d_sampleName + " HAVING COUNT(" + d_sampleName + ") > 1) ";
            }

            m_sourceProvider.Sql = sql;

            DataTable aTable = m_sourceProvider.ExecuteDataTable();
            m_targetProvider.InsertData(analysisTable, aTable);

            Logger.LogInformation("Importing water quality standards data from AQC file...");
            if (m_sourceProvider.Template.GetTableByName("aqc_standard") != null)
            {
                GALMETRA.DataManagement.Data.Table wqsTable = m_targetProvider.Template.GetTableByName("WaterQualityStandard");



                // For each standard, the first aqc_standard_active row supplies its short name
                // (st_name when it has none), its color and its factor, and Active is 1 when such
                // a row exists and null otherwise.
                sql = string.Format(@"select 
                                    st_id AS [{0}],
                                    st_name AS [{1}],
                                    iif((select top 1 ast_name from aqc_standard_active where ast_st_id = s.st_id) is null, st_name, (select top 1 ast_name from aqc_standard_active where ast_st_id = s.st_id)) AS [{2}] ,
                                    st_description AS [{3}],
                                    (select top 1 1 from aqc_standard_active where ast_st_id = s.st_id) AS [{4}], 
                                    (select top 1 ast_color from aqc_standard_active where ast_st_id = s.st_id) AS [{5}],
                                    (select top 1 ast_fraction from aqc_standard_active where ast_st_id = s.st_id) AS [{6}]                                    
                                    from aqc_standard s",
                                    "Id", "Name", "ShortName", "Description", "Active", "ExceedanceColor", "Factor");


                m_sourceProvider.Sql = sql;
                DataTable wsTable = m_sourceProvider.ExecuteDataTable();

                Random r = new Random();
                // Colors are converted to ARGB, and the null Active from standards without an
                // active row becomes 0.
                foreach (DataRow row in wsTable.Rows)
                {
                    row["ExceedanceColor"] = ConvertAquaChemColor(row["ExceedanceColor"]);
                    row["Active"] = row["Active"] is System.DBNull ? 0 : 1;
                }

                m_targetProvider.InsertData(wqsTable, wsTable, true);


                GALMETRA.DataManagement.Data.Table wqsiTable = m_sourceProvider.Template.GetTableByName("aqc_standard_item");

                GALMETRA.DataManagement.Data.Table wqsiNewTable = m_targetProvider.Template.GetTableByName("WaterQualityStandardItem");


                // Items keep their parameter id only when it exists in m_parameter, and null
                // limits become 0; only items whose standard exists are copied.
                sql = string.Format(@"SELECT [sti_id] AS [{0}], sti_st_id AS [{1}], iif(sti_par_id in (select par_id from m_parameter), sti_par_id, null) AS [{2}], iif(sti_lower_value is null, 0, sti_lower_value) AS [{3}], iif(sti_upper_value is null, 0, sti_upper_value) AS [{4}], 
iif(sti_source_lower is null, 0, sti_source_lower) AS [{5}], iif(sti_source_upper is null, 0, sti_source_upper) AS [{6}], sti_source_name AS [{7}], sti_source_unit AS [{8}] from aqc_standard_item
where sti_st_id in (select st_id from aqc_standard)", "Id", "Standard_Id", "Parameter_Id", "EffectiveLowerLimit", "EffectiveUpperLimit",
                                                     "StandardLowerLimit", "StandardUpperLimit", "StandardParameter", "StandardUnit");

                m_sourceProvider.Sql = sql;

                System.Data.DataTable itemTable = m_sourceProvider.ExecuteDataTable();

                m_targetProvider.InsertData(wqsiNewTable, itemTable, true);
            }
        }

        /// <summary>
        /// Fills a RegionalChemistrySettings from fixed h_default names and stores it, serialized,
        /// as a project property. Each name must exist, because Rows.Find returns null for a
        /// missing key and the row indexer would then throw.
        /// </summary>
        private void ImportRegionalSettings()
        {
            Logger.LogInformation("Importing regional settings from AQC file...");

            GALMETRA.DataManagement.Chemistry.Data.RegionalChemistrySettings settings = new GALMETRA.DataManagement.Chemistry.Data.RegionalChemistrySettings();

            DataRow isotopeRegion = m_defaultData.Rows.Find("ISOTOPE_REGION");
            settings.AreaOfStudy = isotopeRegion["VALUE"].ToString();

            DataRow isotope2hA = m_defaultData.Rows.Find("ISOTOPE_MWLA");
            // Invariant culture parses "8.0" as 8.0 in every locale.
            settings.Isotope_2H_A = Convert.ToDouble(isotope2hA["VALUE"], CultureInfo.InvariantCulture);

            DataRow isotope2hB = m_defaultData.Rows.Find("ISOTOPE_MWLB");
            settings.Isotope_2H_B = Convert.ToDouble(isotope2hB["VALUE"], CultureInfo.InvariantCulture);

            DataRow isotopeZ18oA = m_defaultData.Rows.Find("ISOTOPE_OALTA");
            settings.IsotopeZ_18O_A = Convert.ToDouble(isotopeZ18oA["VALUE"], CultureInfo.InvariantCulture);

            DataRow isotopeZ18oB = m_defaultData.Rows.Find("ISOTOPE_OALTB");
            settings.IsotopeZ_18O_B = Convert.ToDouble(isotopeZ18oB["VALUE"], CultureInfo.InvariantCulture);

            DataRow isotopeZ2hA = m_defaultData.Rows.Find("ISOTOPE_DALTA");
            settings.IsotopeZ_2H_A = Convert.ToDouble(isotopeZ2hA["VALUE"], CultureInfo.InvariantCulture);

            DataRow isotopeZ2hB = m_defaultData.Rows.Find("ISOTOPE_DALTB");
            settings.IsotopeZ_2H_B = Convert.ToDouble(isotopeZ2hB["VALUE"], CultureInfo.InvariantCulture);

            DataRow isotopeT18oA = m_defaultData.Rows.Find("ISOTOPE_OTEMPA");
            settings.IsotopeT_18O_A = Convert.ToDouble(isotopeT18oA["VALUE"], CultureInfo.InvariantCulture);

            DataRow isotopeT18oB = m_defaultData.Rows.Find("ISOTOPE_OTEMPB");
            settings.IsotopeT_18O_B = Convert.ToDouble(isotopeT18oB["VALUE"], CultureInfo.InvariantCulture);

            DataRow isotopeT2hA = m_defaultData.Rows.Find("ISOTOPE_DTEMPA");
            settings.IsotopeT_2H_A = Convert.ToDouble(isotopeT2hA["VALUE"], CultureInfo.InvariantCulture);

            DataRow isotopeT2hB = m_defaultData.Rows.Find("ISOTOPE_DTEMPB");
            settings.IsotopeT_2H_B = Convert.ToDouble(isotopeT2hB["VALUE"], CultureInfo.InvariantCulture);

            DataRow geothermalA = m_defaultData.Rows.Find("T0");
            settings.GeothermalGradient_A = Convert.ToDouble(geothermalA["VALUE"], CultureInfo.InvariantCulture);

            DataRow geothermalB = m_defaultData.Rows.Find("GRADIENT");
            settings.GeothermalGradient_B = Convert.ToDouble(geothermalB["VALUE"], CultureInfo.InvariantCulture);

            // The settings are stored as the RegionalChemistrySettings property of this project.
            DataAccess.SetProjectProperty("RegionalChemistrySettings", settings.Serialize(), m_projectId, m_targetProvider, m_targetProvider.Template);

        }

        /// <summary>
        /// Copies m_par_range into SYS_ParameterRange when the source has that table; otherwise
        /// this step does nothing.
        /// </summary>
        private void ImportParameterRanges()
        {
            Logger.LogInformation("Importing parameter ranges from AQC file...");

            Table parRangeTable = m_sourceProvider.Template.GetTableByName("m_par_range");
            string sql = string.Empty;

            if (parRangeTable != null)
            {
                Table prNewTable = m_targetProvider.Template.GetTableByName("SYS_ParameterRange");

                sql = "SELECT [id], [Par_Id] AS [Parameter_Id], [Entity] AS [Parameter_Type], [Name] AS [Label], [Max], [Min], [natoccurrence] AS [IsNatural]";
                sql += " FROM [m_par_range]";
                m_sourceProvider.Sql = sql;

                DataTable prTable = m_sourceProvider.ExecuteDataTable();
                // A natoccurrence column that is not boolean is replaced by a boolean IsNatural
                // column set to 0 in every row, so the source values are discarded.
                if (prTable.Columns["IsNatural"].DataType != typeof(bool))
                {
                    prTable.Columns.Remove("IsNatural");
                    prTable.Columns.Add("IsNatural", typeof(bool));
                    foreach (var row in prTable.Rows)
                    {
                        ((DataRow)row)["IsNatural"] = 0;
                    }
                }

                m_targetProvider.InsertData(prNewTable, prTable);
            }
        }

        /// <summary>
        /// Copies symbol groups, symbols and sample-to-symbol links. Groups are matched to
        /// parameters by name, so this must run after ImportParameters.
        /// </summary>
        private void ImportSymbols()
        {
            Logger.LogInformation("Importing symbols from AQC file...");

            Table sGroupTable = m_sourceProvider.Template.GetTableByName("h_symbol_group");
            Table symbolTable = m_sourceProvider.Template.GetTableByName("h_symbol");
            Table sampleSymbolTable = m_sourceProvider.Template.GetTableByName("h_symbol_sample");

            Table sGroupNewTable = m_targetProvider.Template.GetTableByName("SYS_SymbolGroup");
            Table symbolNewTable = m_targetProvider.Template.GetTableByName("SYS_Symbol");
            Table sampleSymbolNewTable = m_targetProvider.Template.GetTableByName("SYS_SymbolSample");

            string sql = "SELECT [h_symbol_group].[ID] as [Id], [h_symbol_group].[Name] AS [Name] FROM [h_symbol_group]";
            m_sourceProvider.Sql = sql;

            DataTable sGroupTbl = m_sourceProvider.ExecuteDataTable();
            sGroupTbl.Columns.Add("ParameterId", typeof(int));

            // A group gets the Id of the first parameter whose Name equals the group name and
            // whose Type is 1 or 2; with no match ParameterId stays null.
            foreach (DataRow row in sGroupTbl.Rows)
            {
                var groupName = row["Name"]?.ToString();
                m_targetProvider.Sql = "select [Parameter].[Id] From [Parameter] WHERE [Parameter].[Name] = @name AND [Parameter].[Type] IN (1, 2)";
                m_targetProvider.AddParameter("@name", groupName);
                DataTable dt = m_targetProvider.ExecuteDataTable();
                if (dt.Rows.Count > 0)
                {
                    row["ParameterId"] = dt.Rows[0][0];
                }
            }
            m_targetProvider.InsertData(sGroupNewTable, sGroupTbl, true);

            // The color and outline column names depend on which columns h_symbol has, with
            // SymbolColor, LineColor and LineWidth as fallbacks.
            string symbolColor = symbolTable["symbol_fill_color"] == null ? "SymbolColor" : "symbol_fill_color";
            string lineColor = symbolTable["symbol_outlineline_color"] == null ? "LineColor" : "symbol_outlineline_color";
            string lineWidth = symbolTable["symbol_fill_color"] == null ? "LineWidth" : "symbol_outline_width";

            sql = "SELECT [h_symbol].[ID] as [Id], [h_symbol].[Group_ID] as [Group_Id], [h_symbol].[Legend] as [Label], [h_symbol].[Legend] as [Value1], [h_symbol].[Symbol] as [Shape], [h_symbol].[SymbolSize] as [SymbolSize], [h_symbol].[" + symbolColor + "] as [SymbolColor], [h_symbol].[" + lineColor + "] as [OutlineColor], [h_symbol].[" + lineWidth + "] as [OutlineThickness], [h_symbol].[LineStyle] as [LineStyle], [h_symbol].[LineWidth] as [LineThickness], [h_symbol].[LineColor] as [LineColor] FROM [h_symbol]";
            m_sourceProvider.Sql = sql;

            DataTable sTable = m_sourceProvider.ExecuteDataTable();
            // ARGB values need 32 bits, so when any color column is a short, the rows are copied
            // into a clone whose three color columns are int.
            if (sTable.Columns["SymbolColor"].DataType == typeof(short) || sTable.Columns["OutlineColor"].DataType == typeof(short) || sTable.Columns["LineColor"].DataType == typeof(short))
            {
                DataTable sTable2 = sTable.Clone();
                sTable2.Columns["SymbolColor"].DataType = typeof(int);
                sTable2.Columns["OutlineColor"].DataType = typeof(int);
                sTable2.Columns["LineColor"].DataType = typeof(int);

                foreach (DataRow row in sTable.Rows)
                {
                    sTable2.ImportRow(row);
                }
                sTable = sTable2;
            }


            // Every null cell becomes 0 first, so a null color reaches ConvertAquaChemColor as 0
            // and comes out as opaque black (-16777216) rather than a random color.
            foreach (DataRow row in sTable.Rows)
            {
                foreach (DataColumn col in sTable.Columns)
                {
                    if (row[col] == System.DBNull.Value)
                    {
                        row[col] = 0;
                    }
                }
                row["SymbolColor"] = ConvertAquaChemColor(row["SymbolColor"]);
                row["OutlineColor"] = ConvertAquaChemColor(row["OutlineColor"]);
                row["LineColor"] = ConvertAquaChemColor(row["LineColor"]);

                // An outline thickness of 0 becomes 1.
                if (Convert.ToInt32(row["OutlineThickness"]) == 0)
                {
                    row["OutlineThickness"] = 1;
                }
            }
            m_targetProvider.InsertData(symbolNewTable, sTable, true);

            // Links are copied only for samples in D_SAMPLE, and with IgnoreEmptySampleNames only
            // for samples that pass the same name filter as ImportSamples.
            sql = "SELECT [h_symbol_sample].[Sample_ID] as [Sample_Id], [h_symbol_sample].[Symbol_ID] as [Symbol_Id] FROM [h_symbol_sample] ";
            if (m_importSettings.IgnoreEmptySampleNames)
            {
                sql += "WHERE [Sample_ID] IN (SELECT [" + d_sampleId + "] FROM [D_SAMPLE] WHERE [d_sample].[" + d_sampleName + "] IS NOT NULL AND [d_sample].[" + d_sampleName + "] <> '' AND [d_sample].[" + d_sampleName + "] NOT IN (SELECT " + d_sampleName + " FROM d_sample GROUP BY " + d_sampleName + " HAVING COUNT(" + d_sampleName + ") > 1))";
            }
            else
            {
                sql += "WHERE [Sample_ID] IN (SELECT [" + d_sampleId + "] FROM [D_SAMPLE])";
            }

            m_sourceProvider.Sql = sql;
            DataTable ssTable = m_sourceProvider.ExecuteDataTable();
            m_targetProvider.InsertData(sampleSymbolNewTable, ssTable);
        }

        private void ImportQueries()
        {
        }

        /// <summary>
        /// Copies PHREEQC settings from h_default into the user settings, then imports the selected
        /// PHREEQC database files and their master species.
        /// </summary>
        private void ImportPHREEQC()
        {
            Logger.LogInformation("Importing PHREEQC species data from AQC file...");

            DataRow tdbRow = m_defaultData.Rows.Find("PHREEQC_THERMOFILE");
            // When the PHREEQC_THERMOFILE row is missing, the current thermo file stays empty.
            string currentThermoFile = string.Empty;
            string currentThermoFileName = string.Empty;

            // The full path is kept, because a database is marked as default by comparing complete
            // paths.
            if (tdbRow != null)
            {
                currentThermoFile = tdbRow["VALUE"].ToString();
                currentThermoFileName = Path.GetFileName(currentThermoFile);
            }

            DataRow phreeqcEXERow = m_defaultData.Rows.Find("PHREEQC_EXE");
            // The executable paths from h_default replace the user settings only when those
            // settings already hold a non-blank path; the settings are saved either way.
            if (phreeqcEXERow != null && !string.IsNullOrWhiteSpace(UserSettings.Default.PHREEQCPath))
            {
                UserSettings.Default.PHREEQCPath = phreeqcEXERow["VALUE"].ToString();
            }

            DataRow phreeqcEXERow2 = m_defaultData.Rows.Find("PHREEQC_USGS_GUI");
            if (phreeqcEXERow2 != null && !string.IsNullOrWhiteSpace(UserSettings.Default.PHREEQCIPath))
            {
                UserSettings.Default.PHREEQCIPath = phreeqcEXERow2["VALUE"].ToString();
            }

            UserSettings.Default.Save();

            // Runs only when the source has aqc_phreeqc_database and the settings name at least
            // one database, so the IN list built below is never empty.
            if (m_sourceProvider.Template.GetTableByName("aqc_phreeqc_database") != null && m_importSettings.PHREEQCDatabasePaths.Count > 0)
            {
                Table pdNewTable = m_targetProvider.Template.GetTableByName("SYS_PHREEQCDatabase");
                // The settings' database ids become a comma-separated IN list: ids 2 and 5 give
                // "2,5".
                string ids = string.Join(",", m_importSettings.PHREEQCDatabasePaths.Keys.Select(id => id.ToString()).ToArray());
                m_sourceProvider.Sql = "SELECT [PDB_ID] as [Id], [PDB_File] AS [FileName] FROM [aqc_phreeqc_database] WHERE [PDB_ID] IN (" + ids + ")";
                DataTable pdTable = m_sourceProvider.ExecuteDataTable();

                pdTable.Columns.Add("Description", typeof(string));
                pdTable.Columns.Add("Data", typeof(string));
                pdTable.Columns.Add("Default", typeof(bool));
                foreach (DataRow row in pdTable.Rows)
                {
                    int id = Convert.ToInt32(row["Id"]);
                    row["Id"] = id;
                    row["Default"] = 0;
                    row["Description"] = Res.ImportedFromAQCClassic;
                    // Data holds the whole text of the local file mapped to this id;
                    // File.ReadAllText throws if that file cannot be read.
                    row["Data"] = File.ReadAllText(m_importSettings.PHREEQCDatabasePaths[id]);

                    // A database is marked as default when its path equals the h_default thermo
                    // file path, ignoring case.
                    if (m_importSettings.PHREEQCDatabasePaths[id].Equals(currentThermoFile, StringComparison.InvariantCultureIgnoreCase))
                    {
                        row["Default"] = 1;
                    }
                }
                m_targetProvider.InsertData(pdNewTable, pdTable, true);

                // Master species are copied only for the selected databases and only when their
                // parameter exists in M_PARAMETER.
                if (m_sourceProvider.Template.GetTableByName("aqc_phreeqc_masterSpecies") != null)
                {
                    Table msNewTable = m_targetProvider.Template.GetTableByName("SYS_PHREEQCMasterSpecies");
                    m_sourceProvider.Sql = "SELECT [PMS_PHREEQC_File_ID] as [Database_Id], [PMS_Masterspecies] AS [SpeciesName], [PMS_AQC_Parameter] AS [Parameter_Id] FROM [aqc_phreeqc_masterSpecies]";
                    m_sourceProvider.Sql += " WHERE [PMS_AQC_Parameter] IN (SELECT [Par_ID] FROM [M_PARAMETER]) AND [PMS_PHREEQC_File_ID] IN (" + ids + ")";
                    DataTable msTable = m_sourceProvider.ExecuteDataTable();
                    m_targetProvider.InsertData(msNewTable, msTable);
                }
            }
        }

        /// <summary>
        /// Takes the QC type and duplicate id column names from the alias table, adds each to
        /// SYS_Sample as a string field when it is missing, and stores the field name as a project
        /// property.
        /// </summary>
        private void ImportQAQC()
        {
            GALMETRA.DataManagement.Data.Table sampleTable = m_targetProvider.Template.GetTableByName("SYS_Sample");
            Field sampleTypeField = null;
            Field duplicateIdField = null;
            // A field already in SYS_Sample whose name matches the alias, ignoring case, is reused
            // instead of being added.
            if (m_aliases.ContainsKey("QC_TYPE_FIELD"))
            {
                string typeFieldName = m_aliases["QC_TYPE_FIELD"];
                foreach (Field field in sampleTable.Fields)
                {
                    if (field.Name.Equals(typeFieldName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        sampleTypeField = field;
                        break;
                    }
                }
                if (sampleTypeField == null)
                {
                    sampleTypeField = sampleTable.AddNewField(typeFieldName, DataType.String, "QualityControl");
                    sampleTypeField.Alias = "QC Flag";
                    m_targetProvider.AddField(sampleTypeField, false);
                }
                // The chosen field's name is stored under QC_TYPE_FIELD for this project.
                DataAccess.SetProjectProperty("QC_TYPE_FIELD", sampleTypeField.Name, m_projectId, m_targetProvider, m_targetProvider.Template);
            }
            // Follows the same find-or-add steps for the DUPLICATE_CODE alias and stores the
            // result under DUPLICATE_ID_FIELD.
            if (m_aliases.ContainsKey("DUPLICATE_CODE"))
            {
                string duplicate = m_aliases["DUPLICATE_CODE"];
                foreach (Field field in sampleTable.Fields)
                {
                    if (field.Name.Equals(duplicate, StringComparison.CurrentCultureIgnoreCase))
                    {
                        duplicateIdField = field;
                        break;
                    }
                }
                if (duplicateIdField == null)
                {
                    duplicateIdField = sampleTable.AddNewField(duplicate, DataType.String, "Duplicate_SampleId");
                    duplicateIdField.Alias = "Duplicate";
                    m_targetProvider.AddField(duplicateIdField, false);
                }
                DataAccess.SetProjectProperty("DUPLICATE_ID_FIELD", duplicateIdField.Name, m_projectId, m_targetProvider, m_targetProvider.Template);
            }


        }

        #endregion
    }
}
