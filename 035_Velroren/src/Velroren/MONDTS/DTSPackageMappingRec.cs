/*
 * Defines the two XML-serialisable mapping levels. A field mapping pairs a source field with a
 * destination field and an optional source unit. A table mapping holds a source and a destination
 * table name plus a list of field mappings. The table mapping identifies each field mapping by its
 * exact source-and-destination pair, which every add, delete and update looks up through
 * SearchMapping. As a result, a pair appears at most once when added through these methods.
 */
using System;
using System.Collections;

namespace Velroren.MONDTS
{
    //
    // Field Mapping
    //
    [System.Xml.Serialization.XmlRootAttribute("FieldMapping")]
    public class DTSFieldMapping
    {
        // Souce field name;
        [System.Xml.Serialization.XmlAttribute("SrcField")]
        public string m_strSrcFieldName;

        [System.Xml.Serialization.XmlAttribute("DstField")]
        public string m_dstFieldName;

        /// <summary>
        /// The four-argument AddMapping stores an empty string here, and UpdateMapping rewrites it.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("SrcUnit")]
        public string m_strSrcUnit;

        /// <summary>
        /// A public parameterless constructor is needed for XmlSerializer to rebuild the object.
        /// </summary>
        public DTSFieldMapping()
        {
        }
    }
    //
    // Table Mapping
    //
    [System.Xml.Serialization.XmlRootAttribute("TableMapping")]
    public class DTSTableMapping
    {
        // Souce table name;
        [System.Xml.Serialization.XmlAttribute("SrcTableName")]
        public string m_strSrcTableName;

        [System.Xml.Serialization.XmlAttribute("DstTableName")]
        public string m_strDstTableName;

        [System.Xml.Serialization.XmlArray("FieldMappings")]
        [System.Xml.Serialization.XmlArrayItem("FieldMapping", typeof(DTSFieldMapping))]
        public ArrayList m_vFieldMappings;

        public DTSTableMapping()
        {
            m_vFieldMappings = new ArrayList();
        }

        /// <summary>
        /// Returns false and adds nothing when the pair already exists or the list is null.
        /// </summary>
        public bool AddMapping(string strSrcField, string strDstField)
        {
            bool bRet = false;

            if ((SearchMapping(strSrcField, strDstField) < 0) && (m_vFieldMappings != null))
            {
                DTSFieldMapping mapping = new DTSFieldMapping();

                mapping.m_strSrcFieldName = strSrcField;
                mapping.m_dstFieldName = strDstField;
                mapping.m_strSrcUnit = "";
                m_vFieldMappings.Add(mapping);

                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Same as the two-argument overload, but stores strSrcUnit instead of an empty unit.
        /// </summary>
        public bool AddMapping(string strSrcField, string strDstField, string strSrcUnit)
        {
            bool bRet = false;

            if ((SearchMapping(strSrcField, strDstField) < 0) && (m_vFieldMappings != null))
            {
                DTSFieldMapping mapping = new DTSFieldMapping();

                mapping.m_strSrcFieldName = strSrcField;
                mapping.m_dstFieldName = strDstField;
                mapping.m_strSrcUnit = strSrcUnit;
                m_vFieldMappings.Add(mapping);

                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Returns true whether or not the pair was found; only an exception from RemoveAt yields
        /// false.
        /// </summary>
        public bool DelMapping(string strSrcField, string strDstField)
        {
            int nFound = -1;
            bool bRet = false;

            nFound = SearchMapping(strSrcField, strDstField);

            try
            {
                if ((nFound >= 0) && (m_vFieldMappings != null))
                {
                    m_vFieldMappings.RemoveAt(nFound);
                }
                bRet = true;
            }
            catch { }

            return bRet;
        }

        public bool UpdateMapping(string strSrcField, string strDstField, string strUnit)
        {
            int nFound = -1;
            bool bRet = false;

            nFound = SearchMapping(strSrcField, strDstField);

            if ((nFound >= 0) && (m_vFieldMappings != null))
            {
                // Removing and reinserting at the same index keeps the list order; the entry is
                // the same object with only its unit changed.
                DTSFieldMapping mapping = m_vFieldMappings[nFound] as DTSFieldMapping;
                m_vFieldMappings.RemoveAt(nFound);
                mapping.m_strSrcUnit = strUnit;

                m_vFieldMappings.Insert(nFound, mapping);
                bRet = true;
            }

            return bRet;
        }
        // -1 : not found; >=0 found
        public int SearchMapping(string strSrcField, string strDstField)
        {
            int idx = -1;
            int i;
            int nCount = GetFieldMappingCount();

            if (m_vFieldMappings == null)
            {
                return -1;
            }

            for (i = 0; i < nCount; i++)
            {
                DTSFieldMapping mapping = m_vFieldMappings[i] as DTSFieldMapping;
                if (mapping != null)
                {
                    // Both names must match exactly under culture-sensitive, case-sensitive
                    // CompareTo. The first match wins, and a null strSrcField throws.
                    if ((strSrcField.CompareTo(mapping.m_strSrcFieldName) == 0) && (strDstField.CompareTo(mapping.m_dstFieldName) == 0))
                    {
                        idx = i;
                        break;
                    }
                }
            }
            return idx;
        }

        public int GetFieldMappingCount()
        {
            if (m_vFieldMappings != null)
            {
                return m_vFieldMappings.Count;
            }
            return 0;
        }
    }
}
