namespace Velroren.WellDTS {
    using System;
    using System.IO;
    using CUSTDATAREADERLib;
    using System.Xml.Serialization;
    using GALMETRA.DataManagement.Data;
    using Velroren.WellDTS.Properties;

    /// <summary>
    /// Data structure for one field
    /// </summary>
	public class WellFieldDef{
        public string m_strName;
        public int m_nType;
        public string m_strDesc;
        public string m_strUnit;
        public string m_strFormat;

		public WellFieldDef(){
		}
	}

    /// <summary>
    /// Data structure for one table
    /// </summary>
	public class WellTable{
        private string m_strName;
        private WellFieldDef[] m_fields;

        /// <summary>
        /// Table Name
        /// </summary>
        public string Name{
            get{return m_strName;}
            set{m_strName = value;}
        }

        /// <summary>
        /// Table field definitions
        /// </summary>
        public WellFieldDef[] Fields{
            get{return m_fields;}
            set{m_fields = value;}
        }

        /// <summary>
        /// number of fields
        /// </summary>
        public int Length{
            get{
                int size = 0;
                // A null field array counts as zero fields.
                if(m_fields!=null)
                    size = m_fields.Length;
                return size;
            }
        }

        /// <summary>
        /// property for data element access
        /// </summary>
        public WellFieldDef this[int index]{
            get{
                return m_fields[index];
            }

            set{
                m_fields[index] = value;
            }
        }
    }

    /// <summary>
    /// data structure containing multiple tables
    /// </summary>
	public class WellTables{
		private WellTable[] m_tables;

        /// <summary>
        /// Constructor
        /// </summary>
		public WellTables(){
			m_tables = null;
		}

        /// <summary>
        /// property for accessing the tables
        /// </summary>
		public WellTable[] Tables{
			get{return m_tables;}
			set{m_tables = value;}
		}

        /// <summary>
        /// number of tables
        /// </summary>
        public int Length{
            get{
                int size = 0;
                if(m_tables != null)
                    size = m_tables.Length;
                return size;
            }
        }

        /// <summary>
        /// property for accessing the tables
        /// </summary>
        public WellTable this[int index]{
            get{
                return m_tables[index];
            }

            set{
                m_tables[index] = value;
            }
        }

        /// <summary>
        /// retrieve one field from a table 
        /// </summary>
        /// <param name="nIndexTable"></param>
        /// <param name="nIndexField"></param>
        /// <returns></returns>
        public WellFieldDef GetField(int nIndexTable, int nIndexField){
            WellFieldDef field = null;
            try{
                // Out-of-range indexes return null instead of throwing.
                if(nIndexTable < 0 || nIndexTable >= Length)
                    return field;
                
                WellTable table = this[nIndexTable];
                if(nIndexField < 0 || nIndexField >= table.Length)
                    return field;

                field = table[nIndexField];
            }
            catch{
            }
            return field;
        }

        /// <summary>
        /// retrieve one table name
        /// </summary>
        /// <param name="nIndexTable"></param>
        /// <returns></returns>
        public string GetTable(int nIndexTable){
            // Returns an empty string for an out-of-range index.
            string table = "";
            try{
                 if(nIndexTable >= 0 && nIndexTable < Length)
                    table = this[nIndexTable].Name;
            }
            catch{
            }
            return table;
        }

        /// <summary>
        /// resete the tables
        /// </summary>
        /// <param name="n"></param>
        public void Resize(int n){
            // Discards every existing table. The new slots are null until they are assigned.
            m_tables = new WellTable[n];
        }

		/// <summary>
		/// Clear the structure;
		/// </summary>
		public void Clear(){
            Resize(0);
		}
	}

    /// <summary>
    /// the class wraps the LAS file reader
    /// </summary>	
	public class WellDataReader{
		private ICustDataReader m_dataReader;

        /// <summary>
        /// Construction
        /// </summary>
		public WellDataReader() {
		}

		/// <summary>
		/// initializer
		/// </summary>
		/// <param name="reader"></param>
		public void Init(ICustDataReader reader){
			m_dataReader = reader;
		}
				
		/// <summary>
		/// read the file
		/// </summary>
		/// <param name="strFile"></param>
		public void LoadData(string strFile){
            // Checks the reader first, so a missing reader is reported before a missing file.
            VerifyReader();

            // The file's existence is checked here, so that case surfaces as the resource message
            // rather than as an error from the COM reader.
            if(!File.Exists(strFile))
                throw new Exception(Resources.msgErroCannotReadFile);

			// The COM LoadData takes its argument by reference as an object, so the path is boxed
			// into a local first.
			object var = (object)strFile;
			m_dataReader.LoadData(ref var);
		}

        /// <summary>
        /// Get the LAs file description or comment
        /// </summary>
		public string GetDescription(){
            VerifyReader();

            string comment;
			m_dataReader.GetDescription(out comment);
			return comment;
		}

        /// <summary>
        /// retrieve the field info out of one table
        /// </summary>
        /// <param name="strTbl"></param>
        /// <returns></returns>
        public WellFieldDef[] GetFields(string strTbl){
            // Returns null when the reader reports no fields for the table. It returns an empty
            // array only if the reader hands back an empty one.
            WellFieldDef[] fields = null;
            VerifyReader();

            CustField[] tags;
            m_dataReader.GetFields(strTbl, out tags);

			if(tags == null)
				return null;

			int i = 0;
            int c = tags.Length;
			// Copies each CustField into a WellFieldDef at the same index, so field order matches
			// the reader's column order.
			fields = new WellFieldDef[c];
			for(i = 0; i < tags.Length; i++){
				WellFieldDef field = new WellFieldDef();
				field.m_strName		= tags[i].strName;
				field.m_strDesc		= tags[i].strDesc;
				field.m_nType		= tags[i].nType;
				field.m_strUnit		= tags[i].strUnit;
				field.m_strFormat	= tags[i].strFormat;
                fields[i]           = field;
			}

			return fields;
		}

		/// <summary>
		/// Returns 0 rather than throwing for any failure, including a missing reader or an unknown
		/// table.
		/// </summary>
		public int GetFieldCounts(string strTbl)
		{
			WellFieldDef[] fields = null;
			int iResult = 0;
			try
			{
				fields = GetFields(strTbl);
				iResult = fields !=null ? fields.Length : 0;
			}
			catch{}
			return iResult;
		}

		 /// <summary>
        /// check whether a field exists in one table
        /// </summary>
        /// <param name="strTable"></param>
        /// <param name="strField"></param>
        /// <returns></returns>
        public bool TableFieldExists(string strTable, string strField)
        {
            WellFieldDef[] fields = null;
            fields = GetFields(strTable);
			int i = 0;
			// A table with no fields yields false. The name comparison is ordinal and
			// case-sensitive.
			int end = fields!=null ? fields.Length : 0;
			for(i = 0; i < end; i++)
			{
				if(fields[i].m_strName.Equals(strField))
					return true;
			}
			return false;
		}

        /// <summary>
        /// retrieve the data out of one table
        /// </summary>
        /// <param name="strTbl"></param>
        /// <returns></returns>
        public string[] GetData(string strTbl){
            VerifyReader();


			string[] data = null;
			// The reader fills a flat array holding every value of the table, row after row.
			m_dataReader.GetData(strTbl, ref data);
            return data;
		}

        /// <summary>
        /// retrieve the list of the tables
        /// </summary>
        /// <returns></returns>
        public string[] GetTableList(){
            VerifyReader();
			string[] tables = null;
			m_dataReader.GetTableList(ref tables);
			return tables;
		}

        /// <summary>
        /// retrieve all info of all tables
        /// </summary>
        /// <returns></returns>
		public WellTables GetTables(){
			// Always returns an instance. With no table list it holds zero tables.
			WellTables tables = new WellTables();

            VerifyReader();

            string[] tableNames = GetTableList();
			if(tableNames !=null)
			{	
				int i=0;
				int end = tableNames.Length;
				// Sizes the table array before the loop because the indexer writes into existing
				// slots.
				tables.Resize(end);
				for(i = 0; i < end; i++)
				{	
					WellTable table = new WellTable();
					table.Name = tableNames[i];
					table.Fields = GetFields(table.Name);
					tables[i] = table;
				}
			}
			return tables;
		}


		/// <summary>
		/// retrieve the range of the field specified by strField
		/// From LAS, fields will be tracks.
		/// </summary>
		/// <param name="strTbl"></param>
		/// <param name="strField"></param>
		/// <returns></returns>
		public string[] GetFieldValues(string strTbl, string strField){
            string[] values = null; 
			string[] data = null;
            WellFieldDef[] fields = null;
            int nNumberOfFields;
            int nIndex = -1;

			// The field order from GetFields gives each field's column position within every row
			// of the flat data array.
			fields = GetFields(strTbl);

			int i = 0; 
			int nFieldCount = fields!=null ? fields.Length : 0;
			for(i = 0; i < nFieldCount; i++){
				if(fields[i].m_strName.Equals(strField)){
                    nIndex = i;
					break;
				}
			}
			// An unknown field returns null before any data is read. It also guarantees
			// nFieldCount is at least 1 for the division below.
			if(nIndex < 0)
				return null;

			data = GetData(strTbl);

			// Row count is the flat length divided by the field count. With 3 fields and 12 values
			// there are 4 rows, and any leftover values are ignored.
			nNumberOfFields = (data!=null ? data.Length : 0)/nFieldCount;
			if(nNumberOfFields <= 0)
				return null;

			values = new string[nNumberOfFields];

			// Walks one column by striding over whole rows. For field index 1 with 3 fields it
			// reads data[1], data[4], data[7] and data[10].
			int nDataIndex = nIndex;
			int nValueIndex = 0;

			for(i = 0; i < nNumberOfFields; i++){
				values[nValueIndex] = data[nDataIndex];
                nValueIndex++;
				nDataIndex =nDataIndex + nFieldCount;
			}

			return values;
		}

		private void VerifyReader()
		{
            // Every public reader call goes through this check, because Init may not have been
            // called yet.
            if(m_dataReader == null)
                throw new Exception("No file reader spcified!");
		}
	}
}
