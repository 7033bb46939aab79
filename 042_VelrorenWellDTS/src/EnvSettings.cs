/*
 * Holds the shared runtime state of an import run, such as the connection string, current package
 * record, source data reader, well tables, coordinate and unit IDs, station ID, unit manager and
 * event sender, in one object that other classes receive and read, as DBStation and
 * ErrCodeGridController do through their Init methods. Most members are plain get/set pairs; the
 * reader has no setter, so its instance lasts as long as the settings. Two helper methods walk
 * CurrentPackageRec.DTSPackage.m_vTableMappings: one flattens every source table and field pair
 * into a list, the other picks out the field mappings for one destination table.
 */
using System;
using System.Collections;
using System.Windows.Forms;


namespace Velroren.WellDTS
{
    #region Structure

    /// <summary>
    /// A plain pair of source table name and source field name; ListMappingSource builds one for
    /// each field mapping.
    /// </summary>
    public class SourceTblFld
    {
         public string nameTable;
         public string nameField;
    }
    #endregion
    /// <summary>
    /// The global environment parameters of the settings at runtime,access from any method
    /// </summary>
    ///
    public class EnvSettings
    {
        /// <summary>
        /// Stays empty until ConnectionString is set; DBStation runs its station queries against
        /// whatever value is here.
        /// </summary>
        private string m_strConn = "";
        private string m_strZALNEVEXSysFile;

        /// <summary>
        /// Created eagerly, so CurrentPackageRec is not null unless a caller assigns null; both
        /// mapping helpers read its DTSPackage.
        /// </summary>
        WellDTSPackageRec m_pkgRec = new WellDTSPackageRec();

        /// <summary>
        /// Has no setter; DBStation reads source field values through this same instance.
        /// </summary>
        private WellDataReader m_dsReader = new WellDataReader();
        private WellTables m_wellTables = new WellTables();

        private int    m_nStationID;
        

        UnitManager  m_unitManager = null;
        IWellDTSEventSender m_eventSender = null;

        private int m_nZALNEVEXCoordType;
        private int m_nZALNEVEXCoordID;
        private int m_nZALNEVEXUnitID;
        /// <summary>
        /// Default destination table name, used until DTSTableName is assigned.
        /// </summary>
        private string m_strDTSTableName = "welldts_import";

        /// <summary>
        /// Starts as true until SaveChange is set.
        /// </summary>
        private bool m_bSaveChange = true;

        #region Constructors
        public EnvSettings()
        {
        }
        #endregion

        #region Properties
        public string ConnectionString
        {
            set { m_strConn = value; } get { return m_strConn; }
        }
        public string DTSTableName
        {
            set { m_strDTSTableName = value; } get { return m_strDTSTableName; }
        }
        public bool SaveChange
        {
            set { m_bSaveChange = value; }
            get { return m_bSaveChange; }

        }
        
        public WellDTSPackageRec CurrentPackageRec
        {
            set { m_pkgRec = value; }
            get { return m_pkgRec; }
        }
        public WellDataReader DSReader
        {
            get { return m_dsReader; }
        }

        public WellTables WellTables
        {
            set { m_wellTables = value; }
            get { return m_wellTables; }
        }

        public string ZALNEVEXSysFile
        {
            set { m_strZALNEVEXSysFile = value; }
            get { return m_strZALNEVEXSysFile; }
        }

        public int ZALNEVEXCoordType
        {
            set { m_nZALNEVEXCoordType = value; }
            get { return m_nZALNEVEXCoordType; }
        }
        public int ZALNEVEXCoordID
        {
            set { m_nZALNEVEXCoordID = value; }
            get { return m_nZALNEVEXCoordID; }
        }
        public int ZALNEVEXUnitID
        {
            set { m_nZALNEVEXUnitID = value; }
            get { return m_nZALNEVEXUnitID; }
        }
        public int StationID
        {
            set { m_nStationID = value; }
            get { return m_nStationID; }
        }

        public UnitManager UnitManager
        {
            set { m_unitManager = value; }
            get { return m_unitManager; }
        }

        public IWellDTSEventSender EventSender
        {
            set { m_eventSender = value; }
            get { return m_eventSender; }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Returns one SourceTblFld per field mapping, in table order and then field order; for
        /// example, two table mappings with 3 and 2 field mappings give 5 entries. Entries that are
        /// not WellDTSTableMapping or WellDTSFieldMapping are skipped, and duplicate pairs are
        /// kept.
        /// </summary>
        public ArrayList ListMappingSource()
        {
            ArrayList als = new ArrayList();
            ArrayList vTblMapping = null;
            ArrayList vFldMapping = null; 


            vTblMapping = CurrentPackageRec.DTSPackage.m_vTableMappings;
            // A null mapping list counts as zero tables, so the method returns an empty list
            // instead of throwing.
            int iCount1 = (vTblMapping != null) ? vTblMapping.Count : 0;
            WellDTSTableMapping clsTblMapping;
            WellDTSFieldMapping clsFldMapping;
            for (int i = 0; i < iCount1; i++)
            {
                clsTblMapping = vTblMapping[i] as WellDTSTableMapping;
                if (clsTblMapping != null)
                {
                    vFldMapping = clsTblMapping.m_vFieldMappings;
                    int iCount2 = (vFldMapping != null) ? vFldMapping.Count : 0;
                    for (int j = 0; j < iCount2; j++)
                    {
                        clsFldMapping = vFldMapping[j] as WellDTSFieldMapping;
                        if (clsFldMapping != null)
                        {
                            SourceTblFld s = new SourceTblFld();
                            s.nameTable = clsTblMapping.m_strSrcTableName;
                            s.nameField = clsFldMapping.m_strSrcFieldName;
                            als.Add(s);
                        }

                    }
                }
            }

            return als;
        }

        /// <summary>
        /// Returns the field-mapping list of the first table mapping whose destination name equals
        /// strDestTable by case-sensitive string comparison. It returns null when no table matches
        /// or the table list is null, and also when the matched table has no field list.
        /// </summary>
        public ArrayList GetFieldMappingsByDestTbl(string strDestTable)
        {
            ArrayList vTblMapping = null;
            ArrayList vFldMapping = null;

            vTblMapping = CurrentPackageRec.DTSPackage.m_vTableMappings;
            int iCount = (vTblMapping != null) ? vTblMapping.Count : 0;
            for (int i = 0; i < iCount; i++)
            {
                WellDTSTableMapping clsTblMapping = vTblMapping[i] as WellDTSTableMapping;
                // The null check short-circuits, so entries that are not WellDTSTableMapping are
                // passed over before their name is read.
                if (clsTblMapping != null && 
                    clsTblMapping.m_strDstTableName.Equals(strDestTable))
                { 
                    // find the table
                    vFldMapping = clsTblMapping.m_vFieldMappings;
                    // Stops at the first match, so later table mappings with the same destination
                    // name are ignored.
                    break; 
                }
            }
            return vFldMapping;
        }

        /// <summary>
        /// Resets only the well tables; the connection, package record and other settings keep
        /// their values.
        /// </summary>
        public void Clear()
        {
            m_wellTables.Clear();
        }

        #endregion
    }
}
