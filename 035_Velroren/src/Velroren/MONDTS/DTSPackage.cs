/*
 * Holds an XML-serialisable list of table mappings; each pairs a source table with a destination
 * table and carries its own field mappings. Add, delete and update calls first find the table
 * mapping by its exact source and destination names, then hand the field-level work to it. Adding
 * creates the table mapping when it is absent, and deleting drops it once its last field mapping
 * is gone. The two InFirstOfTableMapping overloads reorder the list in place so that chosen table
 * mappings move toward its front.
 */
using System;
using System.Collections;

namespace Velroren.MONDTS
{
    public class DTSPackage
    {
        /// <summary>
        /// Serialised as a TableMappings element with one TableMapping child per entry; the
        /// searches below skip any entry that is not a DTSTableMapping.
        /// </summary>
        [System.Xml.Serialization.XmlArray("TableMappings")]
        [System.Xml.Serialization.XmlArrayItem("TableMapping", typeof(DTSTableMapping))]
        public ArrayList m_vTableMappings;

        public DTSPackage()
        {
            m_vTableMappings = new ArrayList();
        }

        /// <summary>
        /// Returns 0 when the list is null, so callers can loop over the count without their own
        /// null check.
        /// </summary>
        public int GetTableMappingCount()
        {
            if (m_vTableMappings != null)
            {
                return m_vTableMappings.Count;
            }
            return 0;
        }

        // -1 : not found; > = 0 found
        public int SearchTableMapping(string strSrcTable, string strDstTable)
        {
            int idx = -1;
            int i;
            int nCount = GetTableMappingCount();

            if (m_vTableMappings == null)
            {
                return -1;
            }

            for (i = 0; i < nCount; i++)
            {
                DTSTableMapping tmp = m_vTableMappings[i] as DTSTableMapping;
                if (tmp != null)
                {
                    // CompareTo is culture-sensitive and case-sensitive, so "Station" and
                    // "station" count as different tables. The first match wins, and a null
                    // strSrcTable throws.
                    if ((strSrcTable.CompareTo(tmp.m_strSrcTableName) == 0) && (strDstTable.CompareTo(tmp.m_strDstTableName) == 0))
                    {
                        idx = i;
                        break;
                    }
                }
            }
            return idx;
        }

        public bool AddMapping(string strSrcTable, string strSrcField, string strDstTable, string strDstField)
        {
            int nFound = -1;
            DTSTableMapping tableMapping = null;
            bool bRet = false;

            // The search runs outside the try, so an exception from it reaches the caller; errors
            // inside the try are swallowed and reported as false.
            nFound = SearchTableMapping(strSrcTable, strDstTable);

            try
            {
                // A new table mapping always yields true, since its empty field list cannot
                // already hold the pair. For an existing table mapping the result is that
                // mapping's AddMapping, which is false when the field pair is already present.
                if (nFound < 0)
                {
                    tableMapping = new DTSTableMapping();

                    tableMapping.m_strSrcTableName = strSrcTable;
                    tableMapping.m_strDstTableName = strDstTable;

                    tableMapping.AddMapping(strSrcField, strDstField);

                    m_vTableMappings.Add(tableMapping);

                    bRet = true;
                }
                else
                {
                    tableMapping = m_vTableMappings[nFound] as DTSTableMapping;
                    if (tableMapping != null)
                    {
                        bRet = tableMapping.AddMapping(strSrcField, strDstField);
                    }
                }
            }
            catch { }
            return bRet;
        }

        /// <summary>
        /// Works like the four-argument overload, but records strSrcUnit on the new field mapping.
        /// </summary>
        public bool AddMapping(string strSrcTable, string strSrcField, string strDstTable, string strDstField, string strSrcUnit)
        {
            int nFound = -1;
            DTSTableMapping tableMapping = null;
            bool bRet = false;

            nFound = SearchTableMapping(strSrcTable, strDstTable);

            try
            {
                if (nFound < 0)
                {
                    tableMapping = new DTSTableMapping();

                    tableMapping.m_strSrcTableName = strSrcTable;
                    tableMapping.m_strDstTableName = strDstTable;

                    tableMapping.AddMapping(strSrcField, strDstField, strSrcUnit);

                    m_vTableMappings.Add(tableMapping);

                    bRet = true;
                }
                else
                {
                    tableMapping = m_vTableMappings[nFound] as DTSTableMapping;
                    if (tableMapping != null)
                    {
                        bRet = tableMapping.AddMapping(strSrcField, strDstField, strSrcUnit);
                    }
                }
            }
            catch { }
            return bRet;
        }

        public bool DelMapping(string strSrcTable, string strSrcField, string strDstTable, string strDstField)
        {
            int nFound = -1;
            bool bRet = false;

            nFound = SearchTableMapping(strSrcTable, strDstTable);

            // Returns false when the table mapping is missing. When it exists, returns true even
            // if the field pair was not found, because DTSTableMapping.DelMapping reports success
            // for a missing pair.
            if (nFound >= 0)
            {
                try
                {
                    DTSTableMapping tableMapping = m_vTableMappings[nFound] as DTSTableMapping;
                    tableMapping.DelMapping(strSrcField, strDstField);

                    //If FieldMapping is empty, delete tableMapping
                    if (tableMapping.GetFieldMappingCount() <= 0)
                    {
                        m_vTableMappings.RemoveAt(nFound);
                    }

                    bRet = true;
                }
                catch { }
            }
            return bRet;
        }

        public bool UpdateMapping(string strSrcTable, string strSrcField, string strDstTable, string strDstField, string strUnit)
        {
            int nFound = -1;
            bool bRet = false;

            nFound = SearchTableMapping(strSrcTable, strDstTable);

            if (nFound >= 0)
            {
                try
                {
                    // False when either the table mapping or the field pair is missing.
                    bRet = (m_vTableMappings[nFound] as DTSTableMapping).UpdateMapping(strSrcField, strDstField, strUnit);
                }
                catch { }
            }

            return bRet;
        }

        /// <summary>
        /// Moves each table mapping whose source name is the empty string to the front section.
        /// Those whose destination equals strStationTableName go first; the others follow them.
        /// iIndex counts the station entries placed, and iFirst counts all moved entries. For
        /// example, with [A(dst X), B(dst station)], both with empty sources, A is reinserted at 0,
        /// then B is inserted at 0, giving [B, A].
        /// </summary>
        public bool InFirstOfTableMapping(string strStationTableName)//station table first
        {
            try
            {
                int iFirst = 0;
                int iIndex = 0;

                for (int i = 0; i < m_vTableMappings.Count; i++)
                {
                    DTSTableMapping tableMapping = m_vTableMappings[i] as DTSTableMapping;

                    if (string.Compare(tableMapping.m_strSrcTableName, "", true) == 0)
                    {
                        // Each entry is reinserted at a position no later than i, so the entry now
                        // at i was already visited and the next one is still unvisited.
                        m_vTableMappings.RemoveAt(i);

                        if (tableMapping.m_strDstTableName.Equals(strStationTableName))
                        {
                            m_vTableMappings.Insert(iIndex, tableMapping);
                            iIndex++;
                        }
                        else
                        {
                            m_vTableMappings.Insert(iFirst, tableMapping);
                        }

                        iFirst++;
                    }
                }

                return true;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Unlike the other overload, this one ignores the source table name. For each table
        /// mapping whose destination is strTableName, it moves the field mapping with destination
        /// strFieldName to the head of that table's field list. Table mappings that contain such a
        /// field go to the very front, and the others go after them.
        /// </summary>
        public bool InFirstOfTableMapping(string strTableName, string strFieldName)//station table first
        {
            try
            {
                int iFirst = 0;
                int iIndex = 0;

                for (int i = 0; i < m_vTableMappings.Count; i++)
                {
                    DTSTableMapping tableMapping = m_vTableMappings[i] as DTSTableMapping;

                    if (tableMapping.m_strDstTableName.Equals(strTableName))
                    {
                        bool bExists = false;
                        m_vTableMappings.RemoveAt(i);

                        for (int j = 0; j < tableMapping.m_vFieldMappings.Count; j++)
                        {
                            DTSFieldMapping filedMapping = tableMapping.m_vFieldMappings[j] as DTSFieldMapping;

                            // Equals here is ordinal and case-sensitive; each match is moved to
                            // index 0 and the later elements keep their order.
                            if (filedMapping.m_dstFieldName.Equals(strFieldName))
                            {
                                tableMapping.m_vFieldMappings.RemoveAt(j);
                                tableMapping.m_vFieldMappings.Insert(0, filedMapping);
                                bExists = true;
                            }
                        }

                        if (bExists)
                        {
                            m_vTableMappings.Insert(iIndex++, tableMapping);
                        }
                        else
                        {
                            m_vTableMappings.Insert(iFirst, tableMapping);
                        }

                        iFirst++;
                    }
                }

                return true;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

    }
}
