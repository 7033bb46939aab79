using System;
using System.Data;
using System.Data.SqlClient;


namespace Velroren.WellDTS
{
    /// <summary>
    /// Looks up station records by name for the import, using the connection and package mappings
    /// held in the EnvSettings passed to Init.
    /// </summary>
    public class DBStation
    {

        private const string StationTblName = "station";
        private const string FieldID = "ID";
        private const string FieldName = "Name"; 

        EnvSettings m_settings = null;
        #region Public Methods

        /// DBStation class constructure
        public DBStation()
        {

        }

        /// Initialization with the runtime settings
        /// <param name="settings">The runtime environment settings</param>
      
        public void Init(EnvSettings settings)
        {
            m_settings = settings;
        }

        /// Get the all the station ID associated the input station Name
        public void GetStationID(string strName, out int[] vIDs)
        {
            // vIDs stays null when no row matches, so callers must test for null rather than for
            // an empty array.
            vIDs = null;
            try
            {
                string strConn = m_settings.ConnectionString;
                // Quotes in the name are doubled by EscapeSql so a name such as O'Neil stays
                // inside the string literal.
                string strSql = "select ID from station where Name ='" + EscapeSql(strName) + "'";
                Package2Database pkg2db = new Package2Database();
                DataTable tblStation = pkg2db.ExecuteSql2DataTable(strConn, strSql);

                if (tblStation.Rows.Count > 0)
                {
                    // One slot per matching row, since the same name can belong to several
                    // stations.
                    vIDs = new int[tblStation.Rows.Count];
                    for (int i = 0; i < tblStation.Rows.Count; i++)
                    {
                        vIDs[i] = CustConverter.ToInt32E(tblStation.Rows[i][FieldID].ToString());
                    }
                }
            }
            catch (Exception e)
            { 
                throw e;
            }
        }

        /// get all the station with the interested station name
        public void GetStation(string[] strName, out DataTable tbl)
        {
            // tbl stays null if the query throws before it returns.
            tbl = null;
            try
            {
                string strConn = m_settings.ConnectionString;
                string strName1 = string.Empty;
                // Builds a quoted, comma-separated list, e.g. {"A","B'C"} gives 'A','B''C'; the
                // last element gets no trailing comma.
                for (int i = 0; i < strName.Length; i++)
                {
                    if ((i + 1) == strName.Length)
                    { strName1 = strName1 + "'" + EscapeSql(strName[i]) + "'"; }
                    else
                    { strName1 = strName1 + "'" + EscapeSql(strName[i]) + "',"; }
                }
                // An empty strName array leaves the list empty, giving "in ()", which the database
                // rejects.
                string strWhere = "select * from station where Name in (" + strName1 + ")";
                Package2Database pkg2db = new Package2Database();
                tbl = pkg2db.ExecuteSql2DataTable(strConn, strWhere);

            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// Figure out station column in the map
/// if null return null, 
/// else return an array of source table/file name and source field name, this information used to read source data(in the dll, get the column of each table)
        public int[,] IsStationInMapping()
        {
            // init the actual field mapping interested
            int iNumStation = AmountOfStationInMapping();
            // Returns null rather than a zero-length array when no mapping targets station.Name.
            if (iNumStation == 0) return null;
            // Each row holds a table-mapping index in column 0 and a field-mapping index in column
            // 1; the size comes from AmountOfStationInMapping, which must apply the same matching
            // rules as the loop below.
            int[,] iArrStation = new int[iNumStation,2];
            // the index in the counting array
            int iIndex = 0;
            //  iterator the table mapping
            for (int i = 0; i < m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings.Count; i++)
            {
                WellDTSTableMapping tableMapping = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[i] as WellDTSTableMapping;
                //  if the dst table belong to the station table
                if (tableMapping.m_strDstTableName.Equals(StationTblName))
                {
                    // iterator the field mapping
                    for (int j = 0; j < tableMapping.m_vFieldMappings.Count; j++)
                    {
                        // if the dest field name meet the station field name
                        if ((tableMapping.m_vFieldMappings[j] as WellDTSFieldMapping).m_strDstFieldName.Equals(FieldName))
                            // update iarrstationID
                        {
                            iArrStation[iIndex,0] = i;
                            iArrStation[iIndex,1] = j;
                            iIndex++;
                        }
                    }
                }                  
            }
            // return result
            return iArrStation;

        }
        /// get station names in the source data
        public string[] StationNameInFile(int[,] iStation)
        {
            // Length of a two-dimensional array counts all cells, so dividing by 2 gives the
            // number of rows.
            int iNum = iStation.Length / 2;
            string[] strStation = new string[iNum];

            for (int i = 0; i < iNum; i++)
            {
                WellDTSTableMapping tableMap = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[iStation[i, 0]] as WellDTSTableMapping;
                string strTbl = tableMap.m_strSrcTableName;
                string strField = (tableMap.m_vFieldMappings[iStation[i, 1]]as WellDTSFieldMapping).m_strSrcFieldName;
                string[] _strStation = m_settings.DSReader.GetFieldValues(strTbl, strField);

                if (_strStation != null && _strStation.Length >= 1)
                {
                    // Only the first value read from the source field is kept for each mapping.
                    strStation[i] = _strStation[0];
                }
                else
                {
                    // A missing or empty field gives an empty name instead of null, so the result
                    // has no null entries.
                    strStation[i] = "";
                }
            }
            return strStation;
        }

        /// strStation exist or not
        public bool IsStringArrayNull(string[] str)
        {
            // Returns true when every entry is null or empty, including when the array is empty;
            // it returns false as soon as any entry has text.
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] != null && (!str[i].Equals("")) && (!str[i].Equals(string.Empty)))
                { return false; }
            }
            return true;
        }
        #endregion Public Methods

        #region Private Methods

        /// escape the quotes of a value used in a SQL string literal
        private static string EscapeSql(string value)
        {
            // A null value stays null, which the concatenation in the callers turns into an empty
            // literal ''.
            return (value == null) ? null : value.Replace("'", "''");
        }

        /// get the amount of field table mapping which correspond to station table
        private int AmountOfStationInMapping()
        {
            // Counts the same matches that IsStationInMapping records, so that method can size its
            // array before filling it.
            int iNum = 0;
            //  iterator the table mapping
            for (int i = 0; i < m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings.Count; i++)
            {
                WellDTSTableMapping tableMapping = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[i] as WellDTSTableMapping;
                //  if the dst table belong to the station table
                if (tableMapping.m_strDstTableName.Equals(StationTblName))
                {
                    // iterator the field mapping
                    for (int j = 0; j < tableMapping.m_vFieldMappings.Count; j++)
                    {
                        // if the dest field name meet the station field name
                        if ((tableMapping.m_vFieldMappings[j] as WellDTSFieldMapping).m_strDstFieldName.Equals(FieldName))
                            // +1
                        {
                            iNum++;
                        }
                    }
                }
            }
            return iNum;
        }
         #endregion Private Methods
    }
}
