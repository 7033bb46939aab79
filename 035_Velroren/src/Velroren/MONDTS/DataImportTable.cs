/*
 * Turns the rows of an in-memory DataTable into SQL text that inserts or updates them in a
 * destination table described by a template, tied to a station and screen ID. SetImportTable reads
 * the field mapping and template once into parallel per-column arrays of names, types and key
 * flags. Every later method indexes those arrays by the same position as the DataTable's columns.
 * After DTData is assigned, SetImportDataAttribute sizes the batches and marks every row for
 * insert. For each batch chosen through CurrentBatch, RepeatPKCmdStringsplitter builds a query for
 * keys already stored, DataIsInsOrUpdatesplitter reads RepeatPKData and switches matching rows to
 * update, and ImportDataString emits the statements.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Globalization;

using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Services;

namespace Velroren.MONDTS
{
    public class DataImportTable
    {
        /// <summary>
        /// Supplied by Init; only its StationID is read, to decide whether ImportDataString appends
        /// the PStation insert.
        /// </summary>
        private EnvSettings m_settings;
        /// <summary>
        /// The order of m_vFieldMappings fixes the column index used by every per-column array and
        /// by the DataTable cells.
        /// </summary>
        private DTSTableMapping m_tblMapping;
        private DataTable m_DTData;
        /// <summary>
        /// Rows per batch, chosen by SetBatchUnit from the row count; stays 0 until
        /// SetImportDataAttribute runs on a non-empty table.
        /// </summary>
        private int m_BatchUnit;
        /// <summary>
        /// Number of batches: the row count divided by m_BatchUnit, rounded up.
        /// </summary>
        private int m_TotalBatch;
        /// <summary>
        /// Zero-based batch index set from outside through CurrentBatch; batch methods work on the
        /// rows from m_CurBatch * m_BatchUnit to the end of that batch.
        /// </summary>
        private int m_CurBatch;
        /// <summary>
        /// Running total of rows emitted by ImportDataString; it is only reset through the
        /// CurDataCount setter.
        /// </summary>
        private int m_CurDataCount;
        private bool m_IfUpdateStation;
        /// <summary>
        /// Number of mapped columns, taken from the mapping rather than from the DataTable.
        /// </summary>
        private int m_iCols;
        /// <summary>
        /// Row count captured by SetImportDataAttribute; left unchanged when the table is empty.
        /// </summary>
        private int m_iRows;
        /// <summary>
        /// Destination field names per mapped column, from the template when the field is found
        /// there.
        /// </summary>
        private string[] m_FieldName;
        private bool m_IsLocationTable;
        private DataType[] m_ColDataType;
        /// <summary>
        /// True where the mapped column is part of the destination primary key; the order of the
        /// true entries fixes the column order of key queries and of the key arrays compared
        /// against their results.
        /// </summary>
        private bool[] m_IsPKCol;
        /// <summary>
        /// True when the destination table's primary key has a field named screen_id, compared
        /// without case.
        /// </summary>
        private bool m_IsScreenIDPKCol;
        /// <summary>
        /// True when screen_id is a key field but no mapped column is; the batch methods then treat
        /// the whole station and screen as one key.
        /// </summary>
        private bool m_isOnlyScreenIDPKCol;
        /// <summary>
        /// True where the template marks the mapped field as not nullable; checked by ValidateNull.
        /// </summary>
        private bool[] m_IsNotNullCol;
        /// <summary>
        /// Forward-only reader over existing key values; a DataIsInsOrUpdate method reads it to the
        /// end, so each batch needs a fresh reader.
        /// </summary>
        private DbDataReader m_RepeatPKData;
        /// <summary>
        /// One flag per source row, true for insert and false for update; InitArrayofDataIsIns sets
        /// every entry to true.
        /// </summary>
        private bool[] m_DataIsIns;
        private Table m_DBTbDef;

        private string m_frontCmmstr = string.Empty;
        /// <summary>
        /// SQL that yields the next station ID as the largest ID plus one, or 1 when the station
        /// table is empty, since ISNULL turns the missing maximum into 0.
        /// </summary>
        public string GetStationID =
            "select ISNULL(max([ID]),0)+1 from station ";
        /// <summary>
        /// Exposed through MappedTableName; the SQL built here uses m_DBTbDef.Name instead.
        /// </summary>
        private string m_sTableName = string.Empty;

        /// <summary>
        /// Station and screen IDs default to -1 and are written verbatim into inserts, updates and
        /// key queries, so callers set them first.
        /// </summary>
        private int m_nStationID = -1;
        private int m_nScreenID = -1;
        
        public DataImportTable()
        {

        }

        /// <summary>
        /// Must run before ImportDataString, which reads m_settings.StationID.
        /// </summary>
        public void Init(EnvSettings settings)
        {
            m_settings = settings;
        }

        /// <summary>
        /// The steps run in this order because GetColDataType needs m_DBTbDef, and
        /// IsOnlyScreenIDPKCol needs both m_IsScreenIDPKCol and m_IsPKCol. A mapped field absent
        /// from the template definition makes GetFieldInTable return null, and reading its DataType
        /// then throws.
        /// </summary>
        public void SetImportTable(DTSTableMapping tblMapping)
        {
            try
            {
                m_tblMapping = tblMapping;
                m_DBTbDef = BaseServices.TemplateService.Template.GetTableByName(m_tblMapping.m_strDstTableName);
                // The column count comes from the mapping, so the DataTable has to supply its
                // columns in mapping order.
                m_iCols = m_tblMapping.m_vFieldMappings.Count;
                m_FieldName = GetFieldName(m_iCols);
                m_ColDataType = GetColDataType(m_iCols);
                m_IsScreenIDPKCol = IsScreenIDPKCol(m_DBTbDef);
                m_IsPKCol = IsPKCol();
                m_isOnlyScreenIDPKCol = IsOnlyScreenIDPKCol();
                m_IsNotNullCol = IsNotNullCol();
                
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Does nothing for an empty table, keeping the batch size, row count and insert flags from
        /// any earlier call. Otherwise it rebuilds m_iRows, m_DataIsIns, m_BatchUnit and
        /// m_TotalBatch in that order; SetTotalBatch depends on SetBatchUnit having run. Example:
        /// 45 rows give a batch unit of 5 and 9 batches.
        /// </summary>
        public void SetImportDataAttribute()
        {
            try
            {
                if (m_DTData.Rows.Count > 0)
                {
                    m_iRows = m_DTData.Rows.Count;
                    m_DataIsIns = InitArrayofDataIsIns();
                    SetBatchUnit();
                    SetTotalBatch();    
                }              
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Emits one statement per row of the current batch, each followed by a newline, and adds
        /// the batch's row count to m_CurDataCount.
        /// </summary>
        public string ImportDataString()
        {
            try
            {
                StringBuilder strCmm = new StringBuilder();
                // Last, partial batch: rows from m_CurBatch * m_BatchUnit to the end. Example: 47
                // rows with unit 5 at batch 9 give 50 > 47, so rows 45 and 46 are written and 2 is
                // added to the count.
                if ((m_CurBatch + 1) * m_BatchUnit > m_DTData.Rows.Count)
                {
                    for (int i = 0; i < (m_DTData.Rows.Count - (m_CurBatch * m_BatchUnit)); i++)
                    {
                        strCmm.Append(GetSQLRowString(m_CurBatch * m_BatchUnit + i) + System.Environment.NewLine);
                    }
                    m_CurDataCount += m_DTData.Rows.Count - m_CurBatch * m_BatchUnit;
                }
                else
                {
                    for (int j = 0; j < m_BatchUnit; j++)
                    {
                        strCmm.Append(GetSQLRowString(m_CurBatch * m_BatchUnit + j) + System.Environment.NewLine);
                    }
                    m_CurDataCount += m_BatchUnit;
                }

                // A location table with no station set in the settings and a mapped name field
                // gets a PStation row for m_nStationID after the batch. GetSQLRowString returns
                // empty text for location tables, so the batch otherwise holds only newlines.
                if (IsLocationTable && m_settings.StationID == -1 && ExistNameField())
                {
                    strCmm.Append(GetInsertPStationSQLString());
                    strCmm.Append(System.Environment.NewLine);
                }
                
                return strCmm.ToString();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Inserts the current project's ID and m_nStationID, with x, y and prj_sys as SQL NULL;
        /// the NULL strings go through AppendFormat unquoted.
        /// </summary>
        private string GetInsertPStationSQLString()
        {
            try
            {
                StringBuilder strCmm = new StringBuilder();
                strCmm.AppendFormat("Insert into PStation (id, sid, x, y, prj_sys) Values({0}, {1}, {2}, {3}, {4})",
                    CoreServices.Project.CurrentProject.Id.ToString(), m_nStationID,"NULL","NULL","NULL");
                return strCmm.ToString();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Builds only the set list and where clause of a station update: field=value pairs for
        /// every mapped column, followed by a match on [ID]. The statement verb and table name come
        /// from the caller. Values go through GetDataString, so blank strings become '' and other
        /// blank values null.
        /// </summary>
        public string UpdateStation(int iRow)
        {
            try
            {
                StringBuilder strCmm = new StringBuilder();
                string[] rowData = GetRowData(iRow, m_iCols);
                for (int i = 0; i < m_iCols; i++)
                {
                    if (i + 1 == m_iCols)
                    {
                        strCmm.Append(m_FieldName[i] + "=" + GetDataString(m_ColDataType[i], rowData[i]));
                    }
                    else
                    {
                        strCmm.Append(m_FieldName[i] + "=" + GetDataString(m_ColDataType[i], rowData[i]) + ",");
                    }
                }
                strCmm.Append("  where [ID]=" + m_nStationID.ToString() + System.Environment.NewLine);
                return strCmm.ToString();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Builds the text that follows 'update [table] set '. Every mapped column, keys included,
        /// is assigned. The where clause then joins each key column's value with ' and ', so the
        /// trailing connector runs straight into the station test. Example with key A='x' and
        /// column B=3 at station 7, screen 2, where screen_id is a key: A='x',B=3 where A='x' and
        /// [station]=7  and  [Screen_id]=2.
        /// </summary>
        private string UpdateNotStation(int iRow)
        {
            try
            {
                StringBuilder strCmm = new StringBuilder();
                string[] rowData = GetRowData(iRow, m_iCols);
                for (int i = 0; i < m_iCols; i++)
                {
                    if (i + 1 == m_iCols)
                    {
                        strCmm.Append(m_FieldName[i] + "=" + GetDataString(m_ColDataType[i], rowData[i]));
                    }
                    else
                    {
                        strCmm.Append(m_FieldName[i] + "=" + GetDataString(m_ColDataType[i], rowData[i]) + ",");
                    }
                }

                strCmm.Append(" where ");
                for (int i = 0; i < m_IsPKCol.Length; i++)
                {
                    if (m_IsPKCol[i])
                    {
                        strCmm.Append(m_FieldName[i] + "=" + GetDataString(m_ColDataType[i], rowData[i]) + " and ");
                    }
                }
                strCmm.Append("  [station]=" + m_nStationID.ToString());
                if (m_IsScreenIDPKCol)
                {
                    strCmm.Append("  and  [Screen_id]=" + m_nScreenID.ToString());
                }
                return strCmm.ToString();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Chooses insert or update from m_DataIsIns, which stays true until a DataIsInsOrUpdate
        /// method finds the row's key already stored; location tables get no row statement at all.
        /// </summary>
        private string GetSQLRowString(int iRow)
        {
            try
            {
                string tableName = m_DBTbDef.Name;
                StringBuilder strCmm = new StringBuilder();
                if (m_IsLocationTable)
                {
                    return string.Empty;
                }
                else
                {
                    if (m_DataIsIns[iRow])
                    {
                        // Station and screen ID lead the column list because GetInsertRearSQL
                        // writes their values first.
                        strCmm.Append("insert into [" + tableName + "] ([Station],[Screen_id],");
                        strCmm.Append(GetInsertMiddleSQL());
                        strCmm.Append(GetInsertRearSQL(iRow));

                        return strCmm.ToString();
                    }
                    else
                    {
                        // The update form reuses UpdateNotStation for the set list and the key
                        // filter.
                        strCmm.Append("update [" + tableName + "] set ");
                        strCmm.Append(UpdateNotStation(iRow));
                        return strCmm.ToString();
                    }
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Lists the mapped names in brackets, closes the column list after the last one and opens
        /// the values list, e.g. [A],[B]) values (.
        /// </summary>
        private string GetInsertMiddleSQL()
        {
            try
            {
                string strCmmRear = string.Empty;
                for (int i = 0; i < m_tblMapping.m_vFieldMappings.Count; i++)
                {
                    if (i + 1 == m_tblMapping.m_vFieldMappings.Count)
                    {
                        strCmmRear = strCmmRear + "[" + m_FieldName[i] + "])";
                    }
                    else
                    {
                        strCmmRear = strCmmRear + "[" + m_FieldName[i] + "],";
                    }
                }
                strCmmRear += " values (";
                return strCmmRear;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Writes the station and screen ID, then one literal per DataTable column. Types come from
        /// m_ColDataType by the same index, so the DataTable's columns have to match the mapping
        /// entries one for one.
        /// </summary>
        private string GetInsertRearSQL(int iRow)
        {
            try
            {
                StringBuilder strCmm = new StringBuilder();
                strCmm.Append(m_nStationID.ToString() + "," + m_nScreenID.ToString() + ",");
                for (int i = 0; i < m_DTData.Columns.Count; i++)
                {
                    bool bNull = false;
                    // A DBNull cell gives empty text from ToString, so it counts as blank here and
                    // is written through NullString.
                    if ((m_DTData.Rows[iRow][i].ToString() == null)
                        || (m_DTData.Rows[iRow][i].ToString() == ""))
                    {
                        bNull = true;
                    }
                    if (i + 1 == m_DTData.Columns.Count)
                    {
                        if (bNull)
                        {
                            strCmm.Append(NullString(i) + ")");
                        }
                        else
                        {
                            // String and date or time values are quoted with single quotes
                            // doubled; every other type goes through SqlLiteral, which throws on
                            // unparsable numbers.
                            if ((m_ColDataType[i] == DataType.String)
                                || (m_ColDataType[i].IsDateAndOrTime()))
                            {
                                strCmm.Append("'" + m_DTData.Rows[iRow][i].ToString().Replace("'", "''") + "')");
                            }
                            else
                            {
                                strCmm.Append(SqlLiteral(m_ColDataType[i], m_DTData.Rows[iRow][i].ToString()) + ")");
                            }
                        }
                    }
                    else
                    {
                        if (bNull)
                        {
                            strCmm.Append(NullString(i) + ",");
                        }
                        else
                        {
                            if ((m_ColDataType[i] == DataType.String)
                                 || (m_ColDataType[i].IsDateAndOrTime()))
                            {
                                strCmm.Append("'" + m_DTData.Rows[iRow][i].ToString().Replace("'", "''") + "',");
                            }
                            else
                            {
                                strCmm.Append(SqlLiteral(m_ColDataType[i], m_DTData.Rows[iRow][i].ToString()) + ",");
                            }
                        }
                    }
                }
                return strCmm.ToString();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        
        /// <summary>
        /// Looks each mapped destination field up in m_DBTbDef by exact name, so the result lines
        /// up index for index with m_FieldName.
        /// </summary>
        private DataType[] GetColDataType(int iCols)
        {
            try
            {
                DataType[] ColDataType = new DataType[iCols];
                for (int i = 0; i < iCols; i++)
                {
                    DTSFieldMapping fldMapping = m_tblMapping.m_vFieldMappings[i] as DTSFieldMapping;
                    ColDataType[i] = GetFieldInTable(fldMapping.m_dstFieldName).DataType;
                }
                return ColDataType;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Blank cells become '' for string columns and the SQL null keyword for all other types,
        /// matching the blank branch of GetDataString.
        /// </summary>
        private string NullString(int iCol)
        {
            try
            {
                DTSFieldMapping fldMapping = m_tblMapping.m_vFieldMappings[iCol] as DTSFieldMapping;
                DataType dType = GetFieldInTable(fldMapping.m_dstFieldName).DataType;
                if (dType == DataType.String)
                {
                    return "''";
                }
                else if (dType == DataType.SmallInteger)
                {
                    return "null";
                }
                else if (dType == DataType.Integer)
                {
                    return "null";
                }
                else
                {
                    return "null";
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Maps row count to batch size: 1 to 30 rows give 1, 31 to 300 give 5, 301 to 3000 give
        /// 20, and more give 50. A count of 0 matches no branch and leaves the old value, so
        /// SetImportDataAttribute calls this only for non-empty tables.
        /// </summary>
        private void SetBatchUnit()
        {
            try
            {   
                int iRecordCount = m_DTData.Rows.Count;
                if (iRecordCount > 0 && iRecordCount <= 30)
                {
                    m_BatchUnit = 1;
                }
                if (iRecordCount > 30 && iRecordCount <= 300)
                {
                    m_BatchUnit = 5;
                }
                if (iRecordCount > 300 && iRecordCount <= 3000)
                {
                    m_BatchUnit = 20;
                }
                if (iRecordCount > 3000)
                {
                    m_BatchUnit = 50;
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }

        }

        /// <summary>
        /// Rounds the batch count up so that a partial last batch is counted. Example: 301 rows
        /// with unit 20 give 15 full batches and a remainder of 1, so 16. Needs a non-zero
        /// m_BatchUnit.
        /// </summary>
        private void SetTotalBatch()
        {
            try
            {
                if (m_DTData.Rows.Count % m_BatchUnit == 0)
                {
                    m_TotalBatch = (m_DTData.Rows.Count / m_BatchUnit);
                }
                else
                {
                    m_TotalBatch = (m_DTData.Rows.Count / m_BatchUnit) + 1;
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Case-sensitive linear search of the template's fields; returns the first exact match or
        /// null.
        /// </summary>
        private Field GetFieldInTable(string FieldName)
        {
            try
            {
                foreach (Field fld in m_DBTbDef.Fields)
                {
                    if (fld.Name.Equals(FieldName))
                    {
                        return fld;
                    }
                }
                return null;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Prefers the name the template service returns for the field and falls back to the
        /// mapping's destination name when the service finds nothing.
        /// </summary>
        private string[] GetFieldName(int iCols)
        {
            try
            {
                string[] FieldName = new string[iCols];
                for (int i = 0; i < iCols; i++)
                {
                    DTSFieldMapping fldMapping = m_tblMapping.m_vFieldMappings[i] as DTSFieldMapping;
                    Field fld = BaseServices.TemplateService.GetFieldByName(m_tblMapping.m_strDstTableName,fldMapping.m_dstFieldName);
                    string sName = string.Empty;
                    if ((object)fld == null)
                    {
                        sName = fldMapping.m_dstFieldName;
                    }
                    else
                    {
                        sName = fld.Name;
                    }
                    FieldName[i] = sName;
                }
                return FieldName;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Reads the first iCols cells as text; DBNull cells come back as empty strings.
        /// </summary>
        private string[] GetRowData(int iRow, int iCols)
        {
            try
            {
                string[] RowData = new string[iCols];
                for (int i = 0; i < iCols; i++)
                {
                    RowData[i] = m_DTData.Rows[iRow][i].ToString();
                }
                return RowData;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Blank text becomes '' for strings and null otherwise. Non-blank strings, dates,
        /// date-times and times are quoted with single quotes doubled; all other types go to
        /// SqlLiteral.
        /// </summary>
        private string GetDataString(DataType sDataType, string Data)
        {
            try
            {
                if (Data.Equals(string.Empty) || Data.Equals("") || Data == null)
                {
                    if (sDataType == DataType.String)
                    {
                        return "''";
                    }
                    else if (sDataType == DataType.SmallInteger)
                    {
                        return "null";
                    }
                    else if (sDataType == DataType.Integer)
                    {
                        return "null";
                    }
                    else
                    {
                        return "null";
                    }
                }
                else
                {
                    if ((sDataType == DataType.String)
                        || (sDataType == DataType.Date)
                        || (sDataType == DataType.DateTime)
                        || (sDataType == DataType.Time))
                    {
                        return "'" + Data.Replace("'", "''") + "'";
                    }
                    else if (sDataType == DataType.Integer)
                    {
                        return SqlLiteral(sDataType, Data);
                    }
                    else if (sDataType == DataType.SmallInteger)
                    {
                        return SqlLiteral(sDataType, Data);
                    }
                    else
                    {
                        return SqlLiteral(sDataType, Data);
                    }
                }

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Numeric types are parsed with the invariant culture and printed again rather than
        /// copied, first as decimal, then as double for values outside decimal's range. Example:
        /// '1e3' becomes 1000, while '1e30' overflows decimal and comes out as 1E+30. NaN,
        /// infinities and text that parses as neither throw FormatException. Non-numeric types are
        /// quoted with single quotes doubled.
        /// </summary>
        private static string SqlLiteral(DataType sDataType, string Data)
        {
            if (sDataType.IsNumeric())
            {
                decimal dec;
                // NumberStyles.Float accepts a sign, a decimal point and an exponent but no group
                // separators, so '1,000' fails both parses.
                if (decimal.TryParse(Data, NumberStyles.Float, CultureInfo.InvariantCulture, out dec))
                {
                    return dec.ToString(CultureInfo.InvariantCulture);
                }
                double dbl;
                if (double.TryParse(Data, NumberStyles.Float, CultureInfo.InvariantCulture, out dbl)
                    && !double.IsNaN(dbl) && !double.IsInfinity(dbl))
                {
                    return dbl.ToString("R", CultureInfo.InvariantCulture);
                }
                throw new FormatException("Value '" + Data + "' is not a valid number.");
            }
            return "'" + Data.Replace("'", "''") + "'";
        }

        /// <summary>
        /// One flag per mapped column from the template service's PartOfPrimaryKey; the local count
        /// is of mapped columns, not rows.
        /// </summary>
        private bool[] IsPKCol()
        {
            int iRows = m_tblMapping.m_vFieldMappings.Count;
            bool[] PkCol = new bool[iRows];
            try
            {
                for (int i = 0; i < iRows; i++)
                {
                    string sTableName = m_tblMapping.m_strDstTableName;
                    string sFieldName = (m_tblMapping.m_vFieldMappings[i] as DTSFieldMapping).m_dstFieldName;
                    if (BaseServices.TemplateService.GetFieldByName(sTableName,sFieldName).PartOfPrimaryKey)
                    {
                        PkCol[i] = true;
                    }
                    else
                    {
                        PkCol[i] = false;
                    }
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
            return PkCol;
        }

        /// <summary>
        /// One flag per mapped column, true when the template field is not nullable.
        /// </summary>
        private bool[] IsNotNullCol()
        {
            int iRows = m_tblMapping.m_vFieldMappings.Count;
            bool[] NotNullCol = new bool[iRows];
            try
            {
                for (int i = 0; i < iRows; i++)
                {
                    string sTableName = m_tblMapping.m_strDstTableName;
                    string sFieldName = (m_tblMapping.m_vFieldMappings[i] as DTSFieldMapping).m_dstFieldName;
                    if (!BaseServices.TemplateService.GetFieldByName(sTableName, sFieldName).Nullable)
                    {
                        NotNullCol[i] = true;
                    }
                    else
                    {
                        NotNullCol[i] = false;
                    }
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
            return NotNullCol;
        }

        /// <summary>
        /// Whole-table form of the key check. All rows from RepeatPKData are buffered, then every
        /// source row whose key values all equal one buffered row is switched to update. Returns
        /// early, leaving the flags untouched, when no reader is set or it has no rows. Reader
        /// columns are stored by position in key slots, so they come in the order of the true
        /// entries of m_IsPKCol, as RepeatPKCmdString selects them.
        /// </summary>
        public void DataIsInsOrUpdate()
        {
            try
            {
                if (m_RepeatPKData == null)
                {
                    return;
                }
                if (!m_RepeatPKData.HasRows)
                {
                    return;
                }
                int iPKRows = 0;
                for (int i = 0; i < m_IsPKCol.Length; i++)
                {
                    if (m_IsPKCol[i])
                    {
                        iPKRows++;
                    }
                }
                string[] strArrRow = new string[iPKRows];
                int iRow = 0;
                // Starts at the source row count and grows when the reader returns more rows
                // than the table holds.
                string[,] strArrData = new string[m_iRows, iPKRows];
                // iRow ends as the number of reader rows buffered and bounds the search in
                // IsRepeatPKRow.
                while (m_RepeatPKData.Read())
                {
                    if (iRow == strArrData.GetLength(0))
                    {
                        strArrData = GrowRows(strArrData);
                    }
                    for (int j = 0; j < m_RepeatPKData.FieldCount; j++)
                    {
                        strArrData[iRow, j] = m_RepeatPKData.GetValue(j).ToString();
                    }
                    iRow++;
                }
                for (int i = 0; i < m_iRows; i++)
                {
                    int temp = 0;
                    for (int j = 0; j < m_IsPKCol.Length; j++)
                    {
                        if (m_IsPKCol[j])
                        {
                            // Key values are compared as text, so a match needs the same ToString
                            // form on both sides.
                            strArrRow[temp++] = m_DTData.Rows[i][j].ToString();
                        }
                    }
                    if (IsRepeatPKRow(strArrRow, strArrData,iRow))
                    {
                        m_DataIsIns[i] = false;
                    }
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Batch form of the key check, limited to the rows of the current batch. When screen_id is
        /// the only key, every row of the batch is switched to update as soon as the reader has any
        /// row, without reading it. Otherwise it matches like DataIsInsOrUpdate, writing DateTime
        /// values as yyyy-MM-dd HH:mm:ss.fff so they can equal source text in that form.
        /// </summary>
        public void DataIsInsOrUpdatesplitter()
        {
            try
            {
                if (m_RepeatPKData == null)
                {
                    return;
                }
                if (!m_RepeatPKData.HasRows)
                {
                    return;
                }
                int iPKRows = 0;
                for (int i = 0; i < m_IsPKCol.Length; i++)
                {
                    if (m_IsPKCol[i])
                    {
                        iPKRows++;
                    }
                }
                string[] strArrRow = new string[iPKRows];
                int iRow = 0;
                
                int iDataSpan = GetDataSpan();

                string[,] strArrData = new string[iDataSpan, iPKRows];
                if (m_isOnlyScreenIDPKCol)
                {
                    for (int j = 0; j < iDataSpan; j++)
                    {
                        // Example: batch 2 with unit 5 covers source rows 10 to 14.
                        int temp = m_CurBatch * m_BatchUnit + j;
                        m_DataIsIns[temp] = false;
                    }
                    return;
                }
                while (m_RepeatPKData.Read())
                {
                    if (iRow == strArrData.GetLength(0))
                    {
                        strArrData = GrowRows(strArrData);
                    }
                    for (int j = 0; j < m_RepeatPKData.FieldCount; j++)
                    {
                        string sTempData = string.Empty;
                        // The type name is compared without case, so System.DateTime values take
                        // this branch.
                        if (string.Compare((m_RepeatPKData.GetValue(j)).GetType().ToString(), "System.Datetime", true) == 0)
                        {
                            sTempData = ((DateTime)(m_RepeatPKData.GetValue(j))).ToString("yyyy-MM-dd HH:mm:ss.fff");
                        }
                        else
                        {
                            sTempData = m_RepeatPKData.GetValue(j).ToString();
                        }
                        strArrData[iRow, j] = sTempData;
                    }
                    iRow++;
                }
                for (int i = 0; i < iDataSpan; i++)
                {
                    int temp = m_CurBatch * m_BatchUnit + i;
                    int rowTemp = 0;
                    for (int j = 0; j < m_IsPKCol.Length; j++)
                    {
                        if (m_IsPKCol[j])
                        {
                            strArrRow[rowTemp++] = m_DTData.Rows[temp][j].ToString();
                        }
                    }
                    if (IsRepeatPKRow(strArrRow, strArrData, iRow))
                    {
                        m_DataIsIns[temp] = false;
                    }
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Linear scan of the first RowsInPKData buffered rows. Returns true only when every key
        /// value of the source row equals the value in the same slot of one buffered row. An empty
        /// key array always yields false.
        /// </summary>
        private bool IsRepeatPKRow(string[] arrData,string[,] arrDataInPKData, int RowsInPKData)
        {
            try
            {
                int iCols = arrData.Length;
                if (iCols > 0)
                {
                    for (int i = 0; i < RowsInPKData; i++)
                    {
                        int times = 0;
                        for (int j = 0; j < iCols; j++)
                        {
                            
                            if (arrData[j].Equals(arrDataInPKData[i, j]))
                            {
                                times++;
                            }
                        }
                        if (times == iCols)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Doubles the row count plus one, so a zero-row buffer also grows: 0 rows become 1, and 4
        /// become 9.
        /// </summary>
        private static string[,] GrowRows(string[,] arr)
        {
            int rows = arr.GetLength(0);
            int cols = arr.GetLength(1);
            string[,] grown = new string[rows * 2 + 1, cols];
            // The column count is kept, so the row-major element order lines up.
            Array.Copy(arr, grown, arr.Length);
            return grown;
        }

        /// <summary>
        /// Every row starts as an insert; only the DataIsInsOrUpdate methods clear entries.
        /// </summary>
        private bool[] InitArrayofDataIsIns()
        {
            try
            {
                bool[] DataIsIns = new bool[m_DTData.Rows.Count];
                for (int i = 0; i < m_DTData.Rows.Count; i++)
                {
                    DataIsIns[i] = true;
                }
                return DataIsIns;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// True when a mapped field is called name, compared without case; this decides the
        /// PStation insert.
        /// </summary>
        private bool ExistNameField()
        {
            try
            {
                for (int i = 0; i < m_FieldName.Length; i++)
                {
                    if (string.Compare(m_FieldName[i], "name", true) == 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// True when any mapped column is a key column; false while the flags are unset.
        /// </summary>
        private bool ExistPKFiled()
        {
            try
            {
                if (m_IsPKCol != null)
                {
                    for (int i = 0; i < m_IsPKCol.Length; i++)
                    {
                        if (m_IsPKCol[i])
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Builds a select of the key columns over all source rows, filtered by station and screen
        /// ID. Each key column gets its own IN list, so rows (A=1,B=2) and (A=3,B=4) give A in
        /// (1,3) and B in (2,4), which can also return (1,4); IsRepeatPKRow later requires a
        /// whole-row match. Returns empty text when no mapped column is a key.
        /// </summary>
        public string RepeatPKCmdString()
        {
            try
            {
                if (!ExistPKFiled())
                {
                    return string.Empty;
                }
                StringBuilder cmmBase = new StringBuilder();
                string tableName = m_DBTbDef.Name;
                StringBuilder cmmSqlString = new StringBuilder();
                cmmBase.Append("select ");
                int count = 0;
                // Key columns are selected in mapping order, the order DataIsInsOrUpdate relies on
                // when it reads the reader by position.
                for (int temp = 0; temp < m_IsPKCol.Length; temp++)
                {
                    if (m_IsPKCol[temp])
                    {
                        if (count > 0)
                        {
                            cmmBase.Append(",");
                            cmmSqlString.Append(" and ");
                        }
                        cmmBase.Append(m_FieldName[temp]);
                        cmmSqlString.Append(m_FieldName[temp] + " in (");
                        for (int i = 0; i < m_iRows; i++)
                        {
                            if (i + 1 == m_iRows)
                            {
                                if ((m_ColDataType[temp] == DataType.String)
                                    || (m_ColDataType[temp].IsDateAndOrTime()))
                                {
                                    cmmSqlString.Append("'"+ m_DTData.Rows[i][temp].ToString().Replace("'", "''") + "')");
                                }
                                else
                                {
                                    cmmSqlString.Append(SqlLiteral(m_ColDataType[temp], m_DTData.Rows[i][temp].ToString()) + ")");
                                }
                            }
                            else
                            {
                                if ((m_ColDataType[temp] == DataType.String)
                                    || (m_ColDataType[temp].IsDateAndOrTime()))
                                {
                                    cmmSqlString.Append("'" + m_DTData.Rows[i][temp].ToString().Replace("'", "''") + "',");
                                }
                                else
                                {
                                    cmmSqlString.Append(SqlLiteral(m_ColDataType[temp], m_DTData.Rows[i][temp].ToString()) + ",");
                                }
                            }
                            
                        }
                        count++;
                    }
                }
                cmmBase.Append(" from " + tableName + " where " + cmmSqlString.ToString());
                cmmBase.Append(" and  [station]=" + m_nStationID.ToString());
                cmmBase.Append(" and  [Screen_id]=" + m_nScreenID.ToString());
                return cmmBase.ToString();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Batch form of RepeatPKCmdString over the current batch's rows; screen_id enters the
        /// filter only when it is a key field. Returns empty text only when there is neither a
        /// mapped key nor a screen_id key.
        /// </summary>
        public string RepeatPKCmdStringsplitter()
        {
            try
            {
                if(!ExistPKFiled() && !m_IsScreenIDPKCol)
                {
                    return string.Empty;
                }
                int iDataSpan = GetDataSpan();
                StringBuilder cmmBase = new StringBuilder();
                string tableName = m_DBTbDef.Name;
                StringBuilder cmmSqlString = new StringBuilder();
                
                // With screen_id as the only key, any row stored for this station and screen makes
                // DataIsInsOrUpdatesplitter treat the whole batch as updates, so the query selects
                // every column with no key filter.
                if (m_isOnlyScreenIDPKCol)
                {
                    cmmBase.Append("select * ");
                    cmmBase.Append(" from " + tableName + " where ");
                    cmmBase.Append("[station]=" + m_nStationID.ToString());
                    cmmBase.Append(" and  [screen_id]=" + m_nScreenID.ToString());
                    return cmmBase.ToString();
                }
                cmmBase.Append("select ");
                int count = 0;
                for (int temp = 0; temp < m_IsPKCol.Length; temp++)
                {
                    if (m_IsPKCol[temp])
                    {
                        if (count > 0)
                        {
                            cmmBase.Append(",");
                            cmmSqlString.Append(" and ");
                        }
                        cmmBase.Append(m_FieldName[temp]);
                        cmmSqlString.Append(m_FieldName[temp] + " in (");
                        for (int i = 0; i < iDataSpan; i++)
                        {
                            // Source index of the i-th row of the batch.
                            int iCurIndex = m_CurBatch * m_BatchUnit + i;
                            if (i + 1 == iDataSpan)
                            {
                                if ((m_ColDataType[temp] == DataType.String)
                                    || (m_ColDataType[temp].IsDateAndOrTime()))
                                {
                                    cmmSqlString.Append("'" + m_DTData.Rows[iCurIndex][temp].ToString().Replace("'", "''") + "')");
                                }
                                else
                                {
                                    cmmSqlString.Append(SqlLiteral(m_ColDataType[temp], m_DTData.Rows[iCurIndex][temp].ToString()) + ")");
                                }
                            }
                            else
                            {
                                if ((m_ColDataType[temp] == DataType.String)
                                    || (m_ColDataType[temp].IsDateAndOrTime()))
                                {
                                    cmmSqlString.Append("'" + m_DTData.Rows[iCurIndex][temp].ToString().Replace("'", "''") + "',");
                                }
                                else
                                {
                                    cmmSqlString.Append(SqlLiteral(m_ColDataType[temp], m_DTData.Rows[iCurIndex][temp].ToString()) + ",");
                                }
                            }

                        }
                        count++;
                    }
                }
                cmmBase.Append(" from " + tableName + " where " + cmmSqlString.ToString());
                cmmBase.Append(" and  [station]=" + m_nStationID.ToString());
                if (m_IsScreenIDPKCol)
                {
                    cmmBase.Append(" and  [screen_id]=" + m_nScreenID.ToString());
                }
                return cmmBase.ToString();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Row count of the current batch: the batch unit, or the remainder for the last batch.
        /// Example: 12 rows, unit 5, batch 2 give 15 &gt; 12, so 2.
        /// </summary>
        private int GetDataSpan()
        {
            try
            {
                if ((m_CurBatch + 1) * m_BatchUnit > m_DTData.Rows.Count)
                {
                    return (m_DTData.Rows.Count - m_CurBatch * m_BatchUnit);
                }
                else
                {
                    return m_BatchUnit;
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Returns false for a null table or at the first empty cell in a not-null column; DBNull
        /// counts as empty, but whitespace does not. Columns index m_IsNotNullCol by position, so
        /// SetImportTable must have run.
        /// </summary>
        public bool ValidateNull(DataTable dt)
        {
            try
            {
                if (dt == null)
                {
                    return false;
                }
                int iCols = dt.Columns.Count;
                int iRows = dt.Rows.Count;
                for (int i = 0; i < iRows; i++)
                {
                    for (int j = 0; j < iCols; j++)
                    {
                        if (m_IsNotNullCol[j])
                        {
                            string str = dt.Rows[i][j].ToString();
                            if (str.Equals(string.Empty) || str.Equals(""))
                            {
                                return false;
                            }
                        }   
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Returns false on the first non-blank numeric cell that does not parse; every cell is
        /// checked. Parsing uses CustConverter.culture, not the invariant culture used when
        /// writing.
        /// </summary>
        public bool ValidateDataType(DataTable dt)
        {
            try
            {
                if (dt == null)
                {
                    return false;
                }
                int iCols = dt.Columns.Count;
                int iRows = dt.Rows.Count;
                for (int i = 0; i < iRows; i++)
                {
                    for (int j = 0; j < iCols; j++)
                    {
                        string str = dt.Rows[i][j].ToString();
                        if (m_ColDataType[j].IsNumeric())
                        {
                            // IsNullString trims, so whitespace-only numeric cells also pass
                            // without parsing.
                            if (!IsNullString(str))
                            {
                                try
                                {
                                    double dTemp;
                                    bool bRet = double.TryParse(str, System.Globalization.NumberStyles.Float,
                                        CustConverter.culture, out dTemp);
                                    if (!bRet)
                                    {
                                        return false;
                                    }
                                }
                                catch
                                {
                                    return false;
                                }
                            } 
                        }
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Returns false for a null table or an empty cell in any key column. When screen_id is the
        /// only key, all rows but the last are removed from the passed table in place; e.g. 5 rows
        /// leave only the original fifth. m_iRows and the batch sizes change only when
        /// SetImportDataAttribute runs again.
        /// </summary>
        public bool ValidatePK(DataTable dt)
        {
            try
            {
                if (dt == null)
                {
                    return false;
                }
                int iCols = dt.Columns.Count;
                int iRows = dt.Rows.Count;
                for (int i = 0; i < iRows; i++)
                {
                    for (int j = 0; j < iCols; j++)
                    {
                        if (m_IsPKCol[j])
                        {
                            string str = dt.Rows[i][j].ToString();
                            if (str.Equals(string.Empty) || str.Equals(""))
                            {
                                return false;
                            }
                        }
                    }
                }
                if (m_isOnlyScreenIDPKCol)
                {
                    for (int i = 0; i < iRows - 1; i++)
                    {
                        dt.Rows.RemoveAt(0);
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// True only when screen_id is a key field and no mapped column is; any exception, such as
        /// unset key flags, gives false.
        /// </summary>
        private bool IsOnlyScreenIDPKCol()
        {
            try
            {
                bool bPK = false;
                int iLenPKCol = m_IsPKCol.Length;
                for (int i = 0; i < iLenPKCol; i++)
                {
                    if (m_IsPKCol[i])
                    {
                        bPK = true;
                    }
                }
                if (m_IsScreenIDPKCol)
                {
                    if (!bPK)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Scans the table definition's primary key fields for screen_id without regard to case;
        /// any exception gives false.
        /// </summary>
        public bool IsScreenIDPKCol(Table dBTableDef)
        {
            try
            {
                string strID = "screen_id";
                var fldPKs = dBTableDef.PrimaryKeyFields;
                foreach (Field fld in fldPKs)
                {
                    if (string.Compare(fld.Name, strID, true) == 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Single-cell form of ValidateDataType: non-numeric columns and blank numeric cells pass,
        /// and other numeric text must parse with CustConverter.culture.
        /// </summary>
        public bool IsDataTypeCorrect(int nCol, string str)
        {
            try
            {
                DataType dtType = m_ColDataType[nCol];
                if (dtType.IsNumeric())
                {
                    if (!IsNullString(str))
                    {
                        try
                        {
                            double dTemp;
                            return double.TryParse(str, System.Globalization.NumberStyles.Float,
                                CustConverter.culture, out dTemp);
                        }
                        catch
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return true;
                }
                return true;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Null, empty and whitespace-only text all count as blank.
        /// </summary>
        private bool IsNullString(string str)
        {
            try
            {
                if (str == null)
                {
                    return true;
                }
                else if (str.Trim().Equals("") || str.Trim().Equals(string.Empty))
                {
                    return true;
                }
                return false;
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        /// <summary>
        /// Batch size and count are read-only and set by SetImportDataAttribute.
        /// </summary>
        public int BatchUnit
        {
            get
            {
                return m_BatchUnit;
            }
        }

        public int TotalBatch
        {
            get
            {
                return m_TotalBatch;
            }
        }

        /// <summary>
        /// Callers step this from 0 to TotalBatch - 1; the row index math in every batch method
        /// uses it.
        /// </summary>
        public int CurrentBatch
        {
            get
            {
                return m_CurBatch;
            }
            set
            {
                m_CurBatch = value;
            }
        }

        public bool IfUpdateStation
        {
            get
            {
                return m_IfUpdateStation;
            }
            set
            {
                m_IfUpdateStation = value;
            }
        }

        public int StationID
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
        public int ScreenID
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

        public bool IsLocationTable
        {
            get
            {
                return m_IsLocationTable;
            }
            set
            {
                m_IsLocationTable = value;
            }
        }

        /// <summary>
        /// Set only by SetImportDataAttribute on a non-empty table.
        /// </summary>
        public int Rows
        {
            get
            {
                return m_iRows;
            }
        }

        /// <summary>
        /// Assign a reader over the results of the matching RepeatPKCmdString query before calling
        /// a DataIsInsOrUpdate method.
        /// </summary>
        public DbDataReader RepeatPKData
        {
            get
            {
                return m_RepeatPKData;
            }
            set
            {
                m_RepeatPKData = value;
            }
        }

        /// <summary>
        /// Assigning a table does not recompute counts or flags; SetImportDataAttribute has to
        /// follow.
        /// </summary>
        public DataTable DTData
        {
            get
            {
                return m_DTData;
            }
            set
            {
                m_DTData = value;
            }
        }

        public DataType[] ColDataType
        {
            get
            {
                return m_ColDataType;
            }
        }

        public int CurDataCount
        {
            get
            {
                return m_CurDataCount;
            }
            set
            {
                m_CurDataCount = value;
            }
        }

        public string MappedTableName
        {
            get
            {
                return m_sTableName;
            }
            set
            {
                m_sTableName = value;
            }
        }

        /// <summary>
        /// Setting this overrides the value from SetImportTable without recomputing
        /// ScreenIDIsOnlyPKCol.
        /// </summary>
        public bool ScreenIDIsPKCol
        {
            get
            {
                return m_IsScreenIDPKCol;
            }
            set
            {
                m_IsScreenIDPKCol = value;
            }
        }

        /// <summary>
        /// Setting this switches the batch methods between the whole-station path and per-key
        /// matching.
        /// </summary>
        public bool ScreenIDIsOnlyPKCol
        {
            get
            {
                return m_isOnlyScreenIDPKCol;
            }
            set
            {
                m_isOnlyScreenIDPKCol = value;
            }
        }
    }
}
