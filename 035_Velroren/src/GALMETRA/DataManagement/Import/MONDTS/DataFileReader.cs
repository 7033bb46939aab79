/*
 * Wraps MONFileReader for callers that want tables, field definitions and column values. Init must
 * run before LoadData, which throws when the file is missing, and later calls read whatever the
 * last load produced. Field definitions are handed out as fresh copies, and the field-name matches
 * here are case-sensitive.
 */
using System;
using System.IO;
using Velroren.MONDTS;

namespace GALMETRA.DataManagement.Import.MONDTS
{
    public class DataFileReader
    {
        public DataFileReader()
        {
        }

        public void Init()
        {
            m_dataReader = new MONFileReader();
        }

        public void Dispose()
        {
            m_dataReader = null;
        }

        public void LoadData(string strFile)
        {
            // A '*' anywhere sends the path down this branch, which removes only the first
            // character before the existence check. The '*' is still passed on, where it turns on
            // header-only loading.
            if (strFile.IndexOf("*") >= 0)
            {
                if (!File.Exists(strFile.Substring(1, strFile.Length - 1)))
                {
                    throw new Exception("Please select MON file.");
                }
            }
            else
            {
                if (!File.Exists(strFile))
                {
                    throw new Exception("Please select MON file.");
                }
            }
            m_dataReader.LoadData(strFile);
        }

        /// <summary>
        /// Copies each definition into a new array. Errors are logged rather than thrown: a failed
        /// lookup returns null, and a failure partway through the copy returns the array with its
        /// later slots still null.
        /// </summary>
        public FileFieldDef[] GetFields(string strTbl)
        {
            FileFieldDef[] stFields = null;
            try
            {
                FileFieldDef[] stTmp = m_dataReader.GetFields(strTbl);
                stFields = new FileFieldDef[stTmp.Length];
                for (int i = 0; i < stTmp.Length; i++)
                {
                    FileFieldDef stField = new FileFieldDef();
                    stField.m_strName = stTmp[i].m_strName;
                    stField.m_strDesc = stTmp[i].m_strDesc;
                    stField.m_nType = stTmp[i].m_nType;
                    stField.m_strUnit = stTmp[i].m_strUnit;
                    stField.m_strFormat = stTmp[i].m_strFormat;

                    stFields[i] = stField;
                }
                return stFields;
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Logger.LogException(ex);

                return stFields;
            }
        }

        /// <summary>
        /// Gives 0 when GetFields returned null.
        /// </summary>
        public int GetFieldCounts(string strTbl)
        {
            FileFieldDef[] pFields = null;
            int nCount = 0;
            try
            {
                pFields = GetFields(strTbl);
                nCount = (pFields == null ? 0 : pFields.Length);
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Logger.LogException(ex);
            }
            return nCount;
        }

        public bool TableFieldExists(string strTable, string strField)
        {
            FileFieldDef[] stFields = null;

            stFields = GetFields(strTable);
            for (int i = 0, n = stFields != null ? stFields.Length : 0; i < n; i++)
            {
                if (stFields[i].m_strName.Equals(strField))
                {
                    return true;
                }
            }
            return false;
        }

        public string[] GetData(string strTbl)
        {
            return m_dataReader.GetData(strTbl);
        }

        public string[] GetTableList()
        {
            return m_dataReader.GetTableList();
        }

        /// <summary>
        /// Builds one table per section name, each with copied field definitions. On error the
        /// exception is logged and the caller gets the tables built so far.
        /// </summary>
        public FileTables GetTables()
        {
            FileTables stTables = new FileTables();

            try
            {
                string[] strTblNames = GetTableList();
                if (strTblNames != null)
                {
                    int i, nTbls = strTblNames.Length;

                    stTables.Resize(nTbls);
                    for (i = 0; i < nTbls; i++)
                    {
                        FileTable stTable = new FileTable();
                        stTable.Name = strTblNames[i];
                        stTable.Fields = GetFields(stTable.Name);
                        stTables[i] = stTable;
                    }
                }
                return stTables;
            }
            catch (Exception ex)
            {
                GALMETRA.Common.Logger.LogException(ex);
                return stTables;
            }
        }

        /// <summary>
        /// Returns one column of a table: index is the field's position, the row count is the value
        /// count divided by the field count, and each step moves one row ahead. Example: 3 fields
        /// and 7 values give 2 rows, and field 1 yields values 1 and 4. A missing field or no full
        /// row gives null.
        /// </summary>
        public string[] GetFieldValues(string strTbl, string strField)
        {
            string[] stData = null;
            string[] stTypeData;
            FileFieldDef[] stFields = null;
            int i, index = -1;

            stFields = GetFields(strTbl);
            int nChannel, nFields = stFields != null ? stFields.Length : 0;
            for (i = 0; i < nFields; i++)
            {
                if (stFields[i].m_strName.Equals(strField))
                {
                    index = i;
                    break;
                }
            }

            if (index < 0)
            {
                return null;
            }

            stTypeData = GetData(strTbl);
            nChannel = (stTypeData != null ? stTypeData.Length : 0) / nFields;
            if (nChannel <= 0)
            {
                return null;
            }

            stData = new string[nChannel];
            for (i = 0; i < nChannel; i++)
            {
                stData[i] = stTypeData[index];
                index += nFields;
            }
            return stData;
        }

        private MONFileReader m_dataReader;
    }
}
