namespace Velroren.WellDTS {
    using System;
    using System.Collections;
    using System.Xml.Serialization;

    /// <summary>
    /// Contains all table and field mappings
    /// </summary>
    public class WellDTSPackage{
        /// <summary>
        /// Serialized as TableMappings/TableMapping elements. Only WellDTSTableMapping entries can
        /// be written out.
        /// </summary>
        [XmlArray("TableMappings"), XmlArrayItem(typeof(WellDTSTableMapping), ElementName="TableMapping")]
        public ArrayList			m_vTableMappings;  /// this is really a collection of WellDTSTableMappings!!!!!!

        /// <summary>
        /// Used when the XML has no CoordCode attribute.
        /// </summary>
        private const int DefaultCoordID = 4326;
        [XmlAttribute("CoordCode")]    
        public int                  m_nCoordCode = DefaultCoordID;

        /// <summary>
        /// construction
        /// </summary>
        public WellDTSPackage() {
            m_vTableMappings = new ArrayList();
        }

        /// <summary>
        /// retrieve the count of the tablemappings in the collection
        /// </summary>
        /// <returns></returns>
        public int GetTableMappingCount(){
            if(m_vTableMappings!=null) 
                return m_vTableMappings.Count;
            return 0;
        }

        /// <summary>
        /// search whether the table mappings between the source and the dest exist in the collection
        /// </summary>
        /// <param name="strSrcTable"></param>
        /// <param name="strDstTable"></param>
        /// <returns></returns>
		public int SearchTableMapping(string strSrcTable, string strDstTable){
            int         nIndex = -1;
            int         i;
            int         end = GetTableMappingCount();
            // A null list means no mappings, so -1 is returned.
            if(m_vTableMappings==null)
                return -1;

            for(i = 0; i < end; i++) {
                WellDTSTableMapping mapping = m_vTableMappings[i] as WellDTSTableMapping;
				if(mapping!=null)
				{
					// Both table names must match exactly, case included. Passing a null source
					// name throws here.
					if(strSrcTable.CompareTo(mapping.m_strSrcTableName)==0 && 
						strDstTable.CompareTo(mapping.m_strDstTableName)==0)
						{
								nIndex = i;
								break;
						}
				}
            }

            return nIndex;
        }

        /// <summary>
        /// add one field mapping between the source and the dest tabel, and add the tablmapping if not exist
        /// </summary>
        /// <param name="strSrcTable"></param>
        /// <param name="strSrcField"></param>
        /// <param name="strDstTable"></param>
        /// <param name="strDstField"></param>
		public bool AddMapping(string strSrcTable, string strSrcField, string strDstTable, string strDstField){
		    int                 nIndex = -1;
            WellDTSTableMapping mapping = null;
			bool				bResult = false;
				
			// Looks up the table pair first, so a new table mapping is created only for an unseen
			// source and destination pair.
			nIndex = SearchTableMapping(strSrcTable, strDstTable);
			try	{
				if(nIndex < 0){
					mapping = new WellDTSTableMapping();

					mapping.m_strSrcTableName = strSrcTable;
					mapping.m_strDstTableName = strDstTable;
					mapping.AddMapping(strSrcField, strDstField);

					// A new table mapping always starts with exactly one field mapping.
					m_vTableMappings.Add(mapping);
					bResult = true;
				}
				else{
					// An existing pair reports false when that field pair is already mapped.
					mapping = m_vTableMappings[nIndex] as WellDTSTableMapping;
					if(mapping!=null)
						bResult = mapping.AddMapping(strSrcField, strDstField);
				}
			}
			catch{/*no exception on unavailable mapping*/}
			return bResult;
		}
		
        /// <summary>
        /// delete one field mapping between the source and the dest tabel, and add the tablmapping always removed if there 
        /// is no more fieldmapping left
        /// </summary>

        /// <param name="strSrcTable"></param>
        /// <param name="strSrcField"></param>
        /// <param name="strDstTable"></param>
        /// <param name="strDstField"></param>
        public bool DelMapping(string strSrcTable, string strSrcField, string strDstTable, string strDstField){
            int  nIndex = -1;
			bool bResult = false;

            nIndex = SearchTableMapping(strSrcTable, strDstTable);
			if(nIndex >= 0) {
	            try	{
					WellDTSTableMapping mapping = m_vTableMappings[nIndex] as WellDTSTableMapping;

					// After removing the field pair, a table mapping left with no fields is
					// dropped, so a stored table mapping never stays empty.
					mapping.DelMapping(strSrcField, strDstField);

					if(mapping.GetFieldMappingCount()<=0)
						m_vTableMappings.RemoveAt(nIndex);
					// Reports true even if the field pair was not present.
					bResult = true;
				}
				catch{}
			}
			return bResult;
		}

		 /// <summary>
        /// update one field of the mapping betwenn the source and dest table
        /// </summary>
        /// <param name="strSrcTable"></param>
        /// <param name="strSrcField"></param>
        /// <param name="strDstTable"></param>
        /// <param name="strDstField"></param>
		public bool UpdateMapping(string strSrcTable, string strSrcField, string strDstTable, string strDstField, string strUnit){
            int  nIndex = -1;
			bool bResult = false;

            nIndex = SearchTableMapping(strSrcTable, strDstTable);
			if(nIndex >= 0) {
	            try	{
					WellDTSTableMapping mapping = m_vTableMappings[nIndex] as WellDTSTableMapping;

                    // Only the source unit changes. The pair itself serves as the key.
                    bResult = mapping.UpdateMapping(strSrcField, strDstField, strUnit);
				}
				catch{}
			}
			return bResult;
		}

        /// <summary>
        /// Moves every mapping whose source table is "well" (any case) to the front of the list.
        /// Mappings into strStationTableName go ahead of the other well mappings.
        /// </summary>
        public bool WellInFirstOfTableMapping(string strStationTableName)
        {
            try
            {
                int startWellIndex = 0;
                int startStationIndex = 0;
                for (int i = 0; i < m_vTableMappings.Count; i++)
                {
                    WellDTSTableMapping mapping = m_vTableMappings[i] as WellDTSTableMapping;
                    if (string.Compare(mapping.m_strSrcTableName, "well", true) == 0)
                    {
                        m_vTableMappings.RemoveAt(i);
                        if (mapping.m_strDstTableName.Equals(strStationTableName))
                        {
                            m_vTableMappings.Insert(startStationIndex, mapping);
                            startStationIndex++;
                        }
                        else
                        {
                            m_vTableMappings.Insert(startWellIndex, mapping);
                        }
                        // Every moved mapping shifts the next insertion point for the later well
                        // mappings.
                        startWellIndex++;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Moves mappings into strTableName to the front. Within each one, field mappings into
        /// strFieldName are moved to the first position.
        /// </summary>
        public bool WellInFirstOfTableMapping(string strTableName, string strFieldName)
        {
            try
            {
                int startWellIndex = 0;
                int startStationIndex = 0;
                for (int i = 0; i < m_vTableMappings.Count; i++)
                {
                    WellDTSTableMapping mapping = m_vTableMappings[i] as WellDTSTableMapping;
                    if (mapping.m_strDstTableName.Equals(strTableName))
                    {
                        m_vTableMappings.RemoveAt(i);
                        bool found = false;
                        for (int j = 0; j < mapping.m_vFieldMappings.Count; j++)
                        {
                            WellDTSFieldMapping fieldMapping = mapping.m_vFieldMappings[j] as WellDTSFieldMapping;
                            if (fieldMapping.m_strDstFieldName.Equals(strFieldName))
                            {
                                mapping.m_vFieldMappings.RemoveAt(j);
                                mapping.m_vFieldMappings.Insert(0, fieldMapping);
                                found = true;
                            }
                        }
                        if (found)
                        {
                            // Table mappings that contain the field go ahead of those that do not.
                            m_vTableMappings.Insert(startStationIndex++, mapping);
                        }
                        else
                        {
                            m_vTableMappings.Insert(startWellIndex, mapping);
                        }     
                        startWellIndex++;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }

	/// <summary>
	/// field mapping record,which is only used inside the mapping record
	/// </summary>
	[XmlRootAttribute("FieldMapping")]
	public class WellDTSFieldMapping{
        /// <summary>
        /// Serialized as XML attributes. A field mapping is keyed by its source and destination
        /// names, and the unit is data.
        /// </summary>
        [XmlAttribute("SrcField")]
		public string m_strSrcFieldName;
        [XmlAttribute("DstField")]
        public string m_strDstFieldName;
        [XmlAttribute("SrcUnit")]
        public string m_strSrcUnit;
	}

	/// <summary>
	/// Table Mapping
	/// </summary>
	[XmlRootAttribute("TableMapping")]
	public class WellDTSTableMapping{
        [XmlAttribute("SrcTableName")]
        public string              m_strSrcTableName;             
        [XmlAttribute("DstTableName")]
        public string              m_strDstTableName;        

        [XmlArray("FieldMappings"), XmlArrayItem(typeof(WellDTSFieldMapping), ElementName="FieldMapping")]
        public ArrayList           m_vFieldMappings;

        /// <summary>
        /// construction
        /// </summary>
        public WellDTSTableMapping() {
            m_vFieldMappings = new ArrayList();
        }

        /// <summary>
        /// add one field mapping between the source and the dest field
        /// </summary>
        /// <param name="strSrcField"></param>
        /// <param name="strDstField"></param>
        public bool AddMapping(string strSrcField, string strDstField){
            WellDTSFieldMapping field = null;
			bool				bResult = false;
            // Duplicate source and destination pairs are refused and return false.
            if(SearchMapping(strSrcField, strDstField) < 0 && m_vFieldMappings!=null) {
                field = new WellDTSFieldMapping();
                field.m_strSrcFieldName = strSrcField;
                field.m_strDstFieldName = strDstField;
				// New mappings start with an empty unit, not null.
				field.m_strSrcUnit		= "";
                m_vFieldMappings.Add(field);
				bResult = true;
            }
			return bResult;
        }

        /// <summary>
        /// remove one field mapping between the source and the dest field
        /// </summary>
        /// <param name="strSrcField"></param>
        /// <param name="strDstField"></param>
        public bool DelMapping(string strSrcField, string strDstField){
            int nIndex = -1;
			bool bResult = false;

			nIndex = SearchMapping(strSrcField, strDstField);
            try {
                if(nIndex>=0 && m_vFieldMappings != null){
                    m_vFieldMappings.RemoveAt(nIndex);
                }
                // Returns true whether or not the pair existed.
                bResult = true;
            }
            catch{}
            return bResult;
        }

        /// <summary>
        /// update one field mapping between the source and the dest field
        /// </summary>
        /// <param name="strSrcField"></param>
        /// <param name="strDstField"></param>
        public bool UpdateMapping(string strSrcField, string strDstField, string strUnit){
            int  nIndex = -1;
			bool bResult = false;

            nIndex = SearchMapping(strSrcField, strDstField);
			if(nIndex>=0 && m_vFieldMappings != null) {
                WellDTSFieldMapping mapping = m_vFieldMappings[nIndex] as WellDTSFieldMapping;
                mapping.m_strSrcUnit = strUnit;
				bResult = true;
            }  
			return bResult;
        }

        /// <summary>
        /// search the existence of the field mapping in the collection
        /// </summary>
        /// <param name="strSrcField"></param>
        /// <param name="strDstField"></param>
        public int SearchMapping(string strSrcField, string strDstField){
            int              nIndex = -1;
            int              i = 0;
            int              end = GetFieldMappingCount();

            if(m_vFieldMappings==null)
                return -1;

            for(i = 0; i < end; i++) {
                WellDTSFieldMapping mapping = m_vFieldMappings[i] as WellDTSFieldMapping;

				if(mapping!=null)
				{
					// Exact, case-sensitive match on both names. A null search name throws.
					if(strSrcField.CompareTo(mapping.m_strSrcFieldName)==0 && 
						strDstField.CompareTo(mapping.m_strDstFieldName)==0)
					{
						nIndex = i;
						break;
					}
				}
            }
            return nIndex;
        }

        /// <summary>
        /// retrieve the count of the field mapping in the collection
        /// </summary>
        /// <returns></returns>
        public int GetFieldMappingCount(){
            if(m_vFieldMappings!=null)
                return m_vFieldMappings.Count;
            return 0;
        }
    }
}
