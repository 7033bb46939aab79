/*
 * Holds the shared state of one MON import session: the connection string, station and screen ids,
 * current file name, import package record, file reader and tables, unit manager, event sender and
 * a few form flags. The constructor creates a new file reader, file tables, data files and package
 * record. The unit manager and event sender stay null until a caller assigns them. The mapping
 * grid reads CurrentPackageRec and UnitManager from here, so both must be set before its mapping
 * methods run.
 */
using System;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Import.MONDTS;

namespace Velroren.MONDTS
{
    public class EnvSettings
    {
        /// <summary>
        /// The values are fixed at 0 to 2. m_referenceType is never initialized, so WaterReference
        /// reads FromCasing (0) until it is set.
        /// </summary>
        public enum ReferenceType    //Define the water level reference in the values
        {
            FromCasing = 0x00,
            FromDiver = 0x01,
            FromVerticalDatum = 0x02
        }

        private string m_strConn = "";
        private string m_strCurMONFile = string.Empty;
        /// <summary>
        /// Starts as null, unlike the other string fields, which start empty.
        /// </summary>
        private string m_strZALNEVEXSysFile = null;
        /// <summary>
        /// -1 until a station is assigned; the constructor writes the same value again.
        /// </summary>
        private Int32 m_nStationID = -1;
        private Int32 m_nScreenID = -1;
        private MON_UnitManager m_unitManager = null;

        /// <summary>
        /// Default import table name, which can be replaced through DTSTableName.
        /// </summary>
        private string m_strDTSTableName = "welldts_import";

        private DTSPackageRec m_pkgRec;
        private DataFiles m_DataFiles;
        private DataFileReader m_dsReader;
        private FileTables m_FileTables;
        /// <summary>
        /// Fixed at "*", because FileNameSign has no setter.
        /// </summary>
        private string m_FileNameSign = "*";

        /// <summary>
        /// Both arrays hold four entries. Entries 0 and 3 carry the same "Channel 1" label, so the
        /// label alone does not tell index 0 from index 3.
        /// </summary>
        private string[] m_Channel = new string[] { "Channel 1", "Channel 2", "Channel 3", "Channel 1" };
        private string[] m_ChannelName = new string[] { "Level", "Temperature", "Conductivity", "Flowman" };

        private IWellDTSEventSender m_eventSender = null;

        private bool m_bReLoadDBDef = false;
        private bool m_bImportFormLoad = false;
        private bool m_bDatabaseChanged = false;
        private ReferenceType m_referenceType; 

        /// <summary>
        /// Repeats the field initializers for the connection, ids and file name, then gives each
        /// object field a new instance.
        /// </summary>
        public EnvSettings()
        {
            m_strConn = "";
            m_nStationID = -1;
            m_nScreenID = -1;
            m_strCurMONFile = string.Empty;

            m_dsReader = new GALMETRA.DataManagement.Import.MONDTS.DataFileReader();
            m_FileTables = new FileTables();
            m_DataFiles = new DataFiles();
            m_pkgRec = new DTSPackageRec();
            m_FileNameSign = "*";
           
        }

        public string ConnectionString
        {
            get
            {
                return m_strConn;
            }
            set
            {
                m_strConn = value;
            }
        }

        public ReferenceType WaterReference
        {
            get
            {
                return m_referenceType;
            }
            set
            {
                m_referenceType = value;
            }
        }
       
        public bool ReLoadDBDef
        {
            get
            {
                return m_bReLoadDBDef;
            }
            set
            {
                m_bReLoadDBDef = value;
            }
        }

        public string DTSTableName
        { 
            get
            {
                return m_strDTSTableName;
            }

            set
            {
                m_strDTSTableName = value;
            }
        }

        public String ZALNEVEXSysFile
        {
            get { 
            return m_strZALNEVEXSysFile;}
            set
            {
               
                m_strZALNEVEXSysFile=value;
            }
        }

        public Int32 StationID
        {
            get
            {
                return m_nStationID;
            }
            set
            {
                m_nStationID = value;
            }
        }

        public Int32 ScreenID
        {
            get
            {
                return m_nScreenID;
            }
            set
            {
                m_nScreenID = value;
            }
        }

        public GALMETRA.DataManagement.Import.MONDTS.DataFileReader DSReader
        {
            get
            {
                return m_dsReader;
            }
            set
            {
                m_dsReader = value;
            }
        }

        public FileTables FileTables
        {
            get
            {
                return m_FileTables;
            }
            set
            {
                m_FileTables = value;
            }
        }

        public DataFiles CurDataFiles
        {
            get
            {
                return m_DataFiles;
            }
            set
            {
                m_DataFiles = value;
            }
        }

        public string CurMONFile
        {
            get
            {
                return m_strCurMONFile;
            }
            set
            {
                m_strCurMONFile = value;
            }
        }

        public string FileNameSign
        {
            get
            {
                return m_FileNameSign ;
            }
        }

        public DTSPackageRec CurrentPackageRec
        {
            get
            {
                return m_pkgRec;
            }
            set
            {
                m_pkgRec = value;
            }
        }

        public MON_UnitManager UnitManager
        {
            get
            {
                return m_unitManager;
            }
            set
            {
                m_unitManager = value;
            }
        }

        /// <summary>
        /// Returns the array itself, not a copy, so a caller that changes an element changes it for
        /// every later reader; ChannelName behaves the same way.
        /// </summary>
        public string[] Channel
        {
            get
            {
                return m_Channel;
            }
        }

        public string[] ChannelName
        {
            get
            {
                return m_ChannelName;
            }
        }

        public IWellDTSEventSender EventSender
        {
            get { return m_eventSender;}
            set { m_eventSender = value;}
        }
        #region ImportForm property pages
        public bool ImportFormLoad
        {
            get { return m_bImportFormLoad; }
            set { m_bImportFormLoad = value; }
        }

        public bool DatabaseChanged
        {
            get { return m_bDatabaseChanged; }
            set { m_bDatabaseChanged = value; }
        }
        #endregion

        /// <summary>
        /// Empties only the file tables; the connection, ids, package record and all other fields
        /// keep their values.
        /// </summary>
        public void Clear()
        {
            m_FileTables.Clear();
        }

    }
}
