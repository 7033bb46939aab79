/*
 * Checks an AQC project file, an MS Access 2010 database, for samples whose sample id is missing
 * or repeated, and gathers the data an import wizard page needs. ValidateAQCFile must run first.
 * It resolves the real column names for sample id, station id and the station foreign key, and
 * stores them with the file path in fields. ValidateSampleNameFields later reuses those fields to
 * test a proposed replacement id. ValidateAQCFile also fills the combinable field list and the
 * PHREEQC database and species tables, which are read back through properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.ProjectManager.Properties;


namespace GALMETRA.DataManagement.ProjectManager
{
    public class AQCImportPresenter : Core.Presenter<IAQCImport>
    {
        /// <summary>
        /// Starts as an empty table, so PhreeqcDatabases is not null when the file has no
        /// aqc_phreeqc_database table. m_phreeqcSpecies stays null in that case.
        /// </summary>
        private DataTable m_phreeqcDatabases = new DataTable();
        private DataTable m_phreeqcSpecies;
        private List<GALMETRA.DataManagement.Data.Field> m_combinableFields = new List<GALMETRA.DataManagement.Data.Field>();
        private DataTable m_conflictingSamples;
        private string m_aqcFilePath = String.Empty;
        /// <summary>
        /// These defaults hold only until ValidateAQCFile replaces them with the names it resolves
        /// from the file.
        /// </summary>
        private string m_sampleIdField = "sampleid";
        private string m_idField = "StationID";
        private string m_stationForeignKey = "station_id";

        public AQCImportPresenter()
        {

        }

        /// <summary>
        /// Doubles every closing bracket so a name placed inside [..] stays one identifier, e.g.
        /// "a]b" becomes "a]]b". Null gives an empty string.
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            return name == null ? String.Empty : name.Replace("]", "]]");
        }

        public bool ValidateAQCFile(string file)
        {
            m_aqcFilePath = file;
            var dataProvider = DataManager.GetDataProvider(m_aqcFilePath,
                                                           DataProviderType.MSAccess2010, false);
            // Stays null if a query below throws, because the exception leaves the method before
            // the result is assigned.
            m_conflictingSamples = null;

            try
            {
                Logger.LogVerbose("Validating sample data...");

                var sampleIdField = "sampleid";
                var idField = "station_id";
                var stationForeignKey = "station_id";

                dataProvider.Connect();
                // M_ALIAS may rename the sample id column. Without a matching row the literal
                // "sampleid" is kept.
                dataProvider.Sql = "SELECT * FROM M_ALIAS WHERE KEY = 'SAMPLEID'";
                DataTable data = dataProvider.ExecuteDataTable();
                if (data.Rows.Count > 0)
                {
                    sampleIdField = data.Rows[0]["ParName"].ToString();
                }

                dataProvider.Sql = "SELECT * FROM M_ALIAS WHERE KEY = 'STATIONID'";
                data = dataProvider.ExecuteDataTable();
                if (data.Rows.Count > 0)
                {
                    idField = data.Rows[0]["ParName"].ToString();
                }

                // "WHERE 0 = 1" returns no rows, only the column layout, which is enough to test
                // whether a column exists.
                dataProvider.Sql = "SELECT * FROM D_Station WHERE 0 = 1";
                data = dataProvider.ExecuteDataTable();
                if(!data.ContainsColumn(idField))
                {
                    if(data.ContainsColumn("STATIONID"))
                        idField = "STATIONID";
                }

                dataProvider.Sql = "SELECT * FROM D_Sample WHERE 0 = 1";
                data = dataProvider.ExecuteDataTable();
                // When D_Sample has no station_id column, "Station" is taken as the foreign key
                // without checking it.
                if (!data.ContainsColumn(stationForeignKey))
                {
                    stationForeignKey = "Station";
                }
                // Committed only after all lookups succeed, so ValidateSampleNameFields builds its
                // SQL from the same names.
                m_sampleIdField = sampleIdField;
                m_idField = idField;
                m_stationForeignKey = stationForeignKey;

                // Check for conflicting ids
                dataProvider.Sql = String.Format("SELECT st.[{0}] as [Station name], s.* FROM d_sample s "+
                    "inner join d_station st on (s.[{2}] = st.id) " + 
                    "WHERE s.[{1}] IN (SELECT [{1}] FROM d_sample GROUP BY [{1}] HAVING COUNT([{1}]) > 1)", EscapeIdentifier(idField), EscapeIdentifier(sampleIdField), EscapeIdentifier(stationForeignKey));

                m_conflictingSamples = dataProvider.ExecuteDataTable();

                // Check for missing ids     
                dataProvider.Sql = String.Format("SELECT st.[{0}] as [Station name], s.* FROM d_sample s "+
                    "inner join d_station st on (s.[{2}] = st.id) " +
                    "WHERE s.[{1}] IS NULL", EscapeIdentifier(idField), EscapeIdentifier(sampleIdField), EscapeIdentifier(stationForeignKey));

                var dt = dataProvider.ExecuteDataTable();
                // Merging the two results gives one table holding both duplicate ids and missing
                // ids.
                m_conflictingSamples.Merge(dt);

                m_combinableFields.Clear();
                // Bookkeeping and key columns are left out by these fixed names, compared
                // case-insensitively. Every other d_sample field can be offered for building a new
                // sample id.
                foreach (Field field in dataProvider.Template.GetTableByName("d_sample").Fields)
                {
                    if (!field.Name.Equals("SEL", StringComparison.InvariantCultureIgnoreCase) &&
                        !field.Name.Equals("ACT", StringComparison.InvariantCultureIgnoreCase) &&
                        !field.Name.Equals("ID", StringComparison.InvariantCultureIgnoreCase) &&
                        !field.Name.Equals("SAMPLEID", StringComparison.InvariantCultureIgnoreCase) && 
                        !field.Name.Equals("STATION_ID", StringComparison.InvariantCultureIgnoreCase))
                    {
                        m_combinableFields.Add(field);
                    }
                }

                // Get the PHREEQC data
                if (dataProvider.Template.GetTableByName("aqc_phreeqc_database") != null)
                {
                    // Load up the thermodynamic database information we need to import into the new project
                    dataProvider.Sql = "SELECT * FROM aqc_phreeqc_database WHERE PDB_ID IN (SELECT PMS_PHREEQC_File_ID FROM aqc_phreeqc_masterspecies)";
                    this.m_phreeqcDatabases = dataProvider.ExecuteDataTable();
                    this.m_phreeqcDatabases.Columns.Add("Path");

                    // Load up the phreeqc species we need to import into the new project
                    dataProvider.Sql = "SELECT aqc_phreeqc_masterspecies.PMS_PHREEQC_File_ID, aqc_phreeqc_masterspecies.PMS_Masterspecies, m_parameter.Par_Name FROM aqc_phreeqc_masterspecies LEFT JOIN m_parameter ON aqc_phreeqc_masterspecies.PMS_AQC_Parameter = m_parameter.Par_ID";
                    this.m_phreeqcSpecies = dataProvider.ExecuteDataTable();

                    // find out the location of the thermdynamic database. We use the path specified in the 
                    // PHREEQC thermodynamic file to find them.
                    dataProvider.Sql = "select [Value] from h_default where [Name] = 'PHREEQC_THERMOFILE'";
                    string phreeqcThermoFile = String.Empty;
                    object phreeqcThermoFileObj = dataProvider.ExecuteScalar();
                    // A missing h_default row gives null rather than DBNull, so both leave the
                    // path as an empty string.
                    if (phreeqcThermoFileObj != null && phreeqcThermoFileObj != DBNull.Value)
                    {
                        phreeqcThermoFile = phreeqcThermoFileObj.ToString();
                    }

                    if (!String.IsNullOrWhiteSpace(phreeqcThermoFile))
                    {
                        foreach (DataRow row in this.m_phreeqcDatabases.Rows)
                        {
                            // Each database file is looked up in the folder of the configured
                            // thermo file. For example, "C:\db\phreeqc.dat" with PDB_File
                            // "wateq4f.dat" gives "C:\db\wateq4f.dat". If Combine throws, only a
                            // warning is logged and that row's Path stays empty.
                            var folder = System.IO.Path.GetDirectoryName(phreeqcThermoFile);
                            var databaseFile = row["PDB_File"].ToString();
                            try
                            {
                                row["Path"] = System.IO.Path.Combine(folder, databaseFile);
                            }
                            catch
                            {
                                Logger.LogWarning("Unable to resolve a valid path for thermodynamic database");
                            }
                        }
                    }
                }

                Logger.LogVerbose("Vaiidation complete");
            }
            finally
            {
                dataProvider.Disconnect();
            }
            // True only when no sample has a duplicate or missing id.
            return m_conflictingSamples.Rows.Count == 0;
        }

        public List<GALMETRA.DataManagement.Data.Field> CombinableFields
        {
            get { return m_combinableFields; }
        }

        /// <summary>
        /// An empty list returns true without opening the file and leaves the previous conflict
        /// table in place. Otherwise it uses the path and column names stored by ValidateAQCFile.
        /// </summary>
        public bool ValidateSampleNameFields(List<String> sampleNameFields)
        {
            if (sampleNameFields.Count == 0)
            {
                return true;
            }

            var dataProvider = DataManager.GetDataProvider(m_aqcFilePath,
                                                           DataProviderType.MSAccess2010);
            m_conflictingSamples = null;
            try
            {
                dataProvider.Connect();
                var sampleIdMsAccess = String.Format("([D_Station].[{0}]", EscapeIdentifier(m_idField));

                foreach (string sampleField in sampleNameFields)
                {
                    // The new id is the station id plus '-' and each chosen field, with NULL
                    // fields turned into empty text. For the fields [Date] and [Depth], the result
                    // is ([D_Station].[StationID] + '-' + iif(...Date...) + '-' +
                    // iif(...Depth...)).
                    sampleIdMsAccess += String.Format(" + '-' + iif([{0}] is not null, cstr([{0}]), '')", EscapeIdentifier(sampleField));
                }
                sampleIdMsAccess += ")";

                // A row is reported only when both its new id and its current sample id are
                // repeated. A NULL sample id never satisfies the second IN.
                dataProvider.Sql = String.Format("SELECT {0} as [New Sample Id], d_sample.* from d_sample inner join d_station on d_sample.[{1}] = [D_Station].[ID] \r\n" +
                    "where {0} in (SELECT {0} FROM d_sample GROUP BY {0} HAVING COUNT({0}) > 1)\r\n" +
                    "and [{2}] IN (SELECT [{2}] FROM d_sample GROUP BY [{2}] HAVING COUNT([{2}]) > 1)", sampleIdMsAccess, EscapeIdentifier(m_stationForeignKey), EscapeIdentifier(m_sampleIdField));

                m_conflictingSamples = dataProvider.ExecuteDataTable();
            }
            finally
            {
                dataProvider.Disconnect();
            }
            return m_conflictingSamples.Rows.Count == 0;
        }

        public DataTable ConflictingSamples
        {
            get { return m_conflictingSamples; }
        }

        public DataTable PhreeqcDatabases
        {
            get { return m_phreeqcDatabases; }
        }

        public DataTable PhreeqcSpecies
        {
            get { return m_phreeqcSpecies; }
        }
    }
}
