/*
 * Loads one mapped source table into a read-only preview grid, converting units and station
 * coordinates on the way, and flags rows that break destination-table rules. Init reads the table
 * mapping, works out per-column primary-key flags, destination data types and station X/Y
 * positions, then hooks cell painting and fills the grid through PopulateData. SetData turns the
 * reader's flat value array into rows where grid column k always holds field mapping k, and
 * validation, coordinate conversion and painting all rely on that column order. The set of
 * distinct problem codes is kept in m_vErrorList, which VerifyTable and ErrorCodeList read and
 * DeleteData refreshes.
 */
namespace Velroren.WellDTS
{
    using COORDUTILITYLib;
    using System;
    using System.Collections;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using GALMETRA.Common;
    using static GALMETRA.DataManagement.Core.Services.BaseServices;
    using GALMETRA.DataManagement.Data;

    public class PreviewGridController
    {
        /// <summary>
        /// Grid supplied by Init; its DataSource must already be a DataTable, because SetData
        /// clears and refills that table rather than creating one.
        /// </summary>
        private CustGrid m_grid;
        private EnvSettings m_settings;
        /// <summary>
        /// Distinct non-OK RecordErrorCode values found by the last validation; null until SetData
        /// or ValidateTable has run.
        /// </summary>
        private System.Collections.ArrayList m_vErrorList;
        private WellDTSTableMapping m_tblMapping;
        private const string STATION_TABLE = "station";
        private const string STATION_FIELDX = "x";
        private const string STATION_FIELDY = "y";
        /// <summary>
        /// One flag per field mapping, indexed by grid column, telling whether the destination
        /// field is part of the primary key.
        /// </summary>
        private bool[] m_IsPKCol;
        /// <summary>
        /// Destination data type per grid column, read by both numeric-format checks.
        /// </summary>
        private GALMETRA.DataManagement.Data.DataType[] m_ColDataType;
        /// <summary>
        /// Station detection result shared by ConvertCoord, IsCoordCorrect and IsStationTable; the
        /// indices stay -1 unless the destination is the station table and its X and Y mappings
        /// were found.
        /// </summary>
        private StationTblInfo m_stationInfo = new StationTblInfo();
        /// <summary>
        /// Target coordinate code handed to the coordinate conversion; the source code comes from
        /// the current package.
        /// </summary>
        private const int DefaultCoordID = 0x10e6;

        /// <summary>
        /// Starts as a non-station table, so the coordinate steps do nothing until Init runs
        /// VerifyStationMapping.
        /// </summary>
        public PreviewGridController()
        {
            this.m_stationInfo.m_bIsStationTable = false;
            this.m_stationInfo.m_xIndex = -1;
            this.m_stationInfo.m_yIndex = -1;
        }

        /// <summary>
        /// Sorting stays off, which keeps grid row numbers equal to the DataTable row positions
        /// that ValidateRecord and DeleteData use, and every cell paint is routed to
        /// Grid_OnPaintCell for error colouring.
        /// </summary>
        private void ConfigGrid()
        {
            this.m_grid.ReadOnly = true;
            this.m_grid.AllowSorting = false;
            this.m_grid.RowHeaderVisible = false;
            this.m_grid.OnPaintCell += new PaintCell(this.Grid_OnPaintCell);
            this.m_grid.TableStyles[0].AllowSorting = false;
            this.m_grid.AutoWidth();
            this.m_grid.AutoResizeLastCol = true;
            this.m_grid.AutoResizeLastColWidth();
        }

        /// <summary>
        /// Rewrites the X and Y cells of every row in place from the package coordinate system to
        /// DefaultCoordID; it does this only for station tables where both columns were found.
        /// </summary>
        private void ConvertCoord(DataTable tbl)
        {
            if (this.m_stationInfo.m_bIsStationTable)
            {
                int xIndex = this.m_stationInfo.m_xIndex;
                int yIndex = this.m_stationInfo.m_yIndex;
                if ((xIndex >= 0) && (yIndex >= 0))
                {
                    try
                    {
                        CoordUtilWrapper wrapper = new CoordUtilWrapper();
                        int count = tbl.Rows.Count;
                        for (int i = 0; i < count; i++)
                        {
                            // The cast yields null for DBNull or non-string cells, and that null
                            // is what the converter receives.
                            string strX = tbl.Rows[i][xIndex] as string;
                            string strY = tbl.Rows[i][yIndex] as string;
                            // The converted strings come back through the ref arguments and are
                            // written over the original cells.
                            wrapper.ConvertCoordStr(this.m_settings.CurrentPackageRec.DTSPackage.m_nCoordCode, DefaultCoordID, ref strX, ref strY);
                            tbl.Rows[i][xIndex] = strX;
                            tbl.Rows[i][yIndex] = strY;
                        }
                    }
                    catch (Exception exception)
                    {
                        // The first failure ends the loop and is reported; rows converted before
                        // it keep their new values.
                        GALMETRA.Common.Messaging.ShowErrorMessage(exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, showing the current row's cells joined by '|', then removes the
        /// row. Returns false when no row is current or the user does not answer Yes.
        /// </summary>
        public bool DeleteData()
        {
            int currentRowIndex = this.m_grid.CurrentRowIndex;
            if (currentRowIndex < 0)
            {
                return false;
            }
            string strMsg = "Do you want to delete currently selected data?" + Environment.NewLine + "|";
            for (int i = 0; i < this.m_grid.Cols; i++)
            {
                strMsg = strMsg + this.m_grid.GetCell(currentRowIndex, i).ToString() + "|";
            }
            if (Messaging.ShowYesNoMessage(strMsg, false) != DialogResult.Yes)
            {
                return false;
            }
            // Validation is run again after the removal so ErrorCodeList no longer counts problems
            // from the deleted row.
            this.m_grid.DelRow(currentRowIndex);
            this.ValidateTable();
            return true;
        }

        /// <summary>
        /// Maps each field mapping to the position of its source field in the reader's field list.
        /// Example: source fields [A, B, C] and mappings with sources [C, Z] give [2, -1]. SetData
        /// uses the result to pick values out of each flat row.
        /// </summary>
        private int[] GetFieldsIndex()
        {
            int[] fieldsIndex = null;
            WellFieldDef[] fields = this.m_settings.DSReader.GetFields(this.m_tblMapping.m_strSrcTableName);
            if (fields == null)
            {
                throw new Exception("Cannot find fields for " + this.m_tblMapping.m_strSrcTableName + "!");
            }
            int length = fields.Length;
            int mappingCount = this.m_tblMapping.m_vFieldMappings.Count;
            int index = -1;
            // An empty mapping list or an empty field list aborts the fill; the exception escapes
            // SetData and PopulateData shows its message.
            if ((mappingCount <= 0) || (length <= 0))
            {
                throw new Exception("No fields.");
            }
            fieldsIndex = new int[mappingCount];
            for (int i = 0; i < mappingCount; i++)
            {
                index = -1;
                WellDTSFieldMapping mapping = this.m_tblMapping.m_vFieldMappings[i] as WellDTSFieldMapping;
                for (int j = 0; j < length; j++)
                {
                    // Matching is exact and case-sensitive, and the first source field with that
                    // name wins. A mapping with no match keeps -1, and its grid column stays
                    // empty.
                    if (fields[j].m_strName.Equals(mapping.m_strSrcFieldName))
                    {
                        index = j;
                        break;
                    }
                }
                fieldsIndex[i] = index;
            }
            return fieldsIndex;
        }

        /// <summary>
        /// Returns the position of the first mapping whose destination field name equals the
        /// argument, which is also its grid column, or -1. Any exception is swallowed and also
        /// gives -1.
        /// </summary>
        private int GetDestFieldIndex(string strMapFieldName)
        {
            int fieldIndex = -1;
            try
            {
                int count = this.m_tblMapping.m_vFieldMappings.Count;
                for (int i = 0; i < count; i++)
                {
                    WellDTSFieldMapping mapping = this.m_tblMapping.m_vFieldMappings[i] as WellDTSFieldMapping;
                    if ((mapping != null) && strMapFieldName.Equals(mapping.m_strDstFieldName))
                    {
                        fieldIndex = i;
                        break;
                    }
                }
            }
            catch
            {
            }
            return fieldIndex;
        }

        /// <summary>
        /// Builds one destination data type per mapping from the template definition of the
        /// destination table, in grid column order.
        /// </summary>
        private GALMETRA.DataManagement.Data.DataType[] GetColDataType(WellDTSTableMapping mtblMapping)
        {
            int count = mtblMapping.m_vFieldMappings.Count;
            GALMETRA.DataManagement.Data.DataType[] dataTypes = new GALMETRA.DataManagement.Data.DataType[count];
            for (int i = 0; i < count; i++)
            {
                WellDTSFieldMapping mapping = this.m_tblMapping.m_vFieldMappings[i] as WellDTSFieldMapping;
                dataTypes[i] = TemplateService.Template.GetTableByName(this.m_tblMapping.m_strDstTableName).GetFieldByName(mapping.m_strDstFieldName).DataType;
            }
            return dataTypes;
        }

        /// <summary>
        /// Returns, for each mapping j, the pair [source multiplier, destination multiplier], and
        /// SetData converts each value as value * [j,0] / [j,1]. Example: multipliers 0.3048 and
        /// 1.0 turn 10 into 3.048. Lookup failures are swallowed.
        /// </summary>
        private double[,] GetUnitMultiplier(int iFieldMapCount)
        {
            double[,] unitMultiplier = null;
            try
            {
                if (iFieldMapCount > 0)
                {
                    unitMultiplier = new double[iFieldMapCount, 2];
                    for (int j = 0; j < iFieldMapCount; j++)
                    {
                        WellDTSFieldMapping mapping = this.m_tblMapping.m_vFieldMappings[j] as WellDTSFieldMapping;
                        int srcUnitId = CustConverter.ToInt32E(mapping.m_strSrcUnit);
                        // A source unit ID of 0 means no conversion: both factors are 1, so the
                        // value is unchanged.
                        if (srcUnitId == 0)
                        {
                            unitMultiplier[j, 0] = 1.0;
                            unitMultiplier[j, 1] = 1.0;
                        }
                        else
                        {
                            // The destination unit comes from the template field definition, and
                            // both units are then looked up in the UnitManager.
                            int idUnit = TemplateService.Template.GetTableByName(this.m_tblMapping.m_strDstTableName).GetFieldByName(mapping.m_strDstFieldName).GetUnitItem().UnitId;
                            this.m_settings.UnitManager.GetCategoryID(idUnit);
                            double dstMultiplier = this.m_settings.UnitManager.GetUnitItem(idUnit).m_multiplier;
                            double srcMultiplier = this.m_settings.UnitManager.GetUnitItem(srcUnitId).m_multiplier;
                            // A zero multiplier is replaced by 1, so these entries never cause a
                            // division by zero in SetData.
                            unitMultiplier[j, 0] = (srcMultiplier != 0.0) ? srcMultiplier : 1.0;
                            unitMultiplier[j, 1] = (dstMultiplier != 0.0) ? dstMultiplier : 1.0;
                        }
                    }
                }
            }
            catch
            {
            }
            return unitMultiplier;
        }

        /// <summary>
        /// The order matters. PK flags, column types and station info must exist before
        /// PopulateData, because validation and the paint handler read them while the grid fills.
        /// ConfigGrid must hook painting before data is shown.
        /// </summary>
        public void Init(CustGrid grid, EnvSettings settings, WellDTSTableMapping tblMapping)
        {
            this.m_grid = grid;
            this.m_settings = settings;
            this.m_tblMapping = tblMapping;
            this.m_IsPKCol = this.IsPKCol();
            this.m_ColDataType = this.GetColDataType(this.m_tblMapping);
            this.VerifyStationMapping(this.m_tblMapping, this.m_stationInfo);
            this.ConfigGrid();
            this.PopulateData();
        }

        /// <summary>
        /// One flag per mapping from the template's PartOfPrimaryKey; lookup errors are rethrown
        /// and abort Init.
        /// </summary>
        private bool[] IsPKCol()
        {
            int count = this.m_tblMapping.m_vFieldMappings.Count;
            bool[] isPKCol = new bool[count];
            try
            {
                int rows = this.m_grid.Rows;
                for (int i = 0; i < count; i++)
                {
                    string tableDesignation = this.m_tblMapping.m_strDstTableName;
                    string fieldDesignation = (this.m_tblMapping.m_vFieldMappings[i] as WellDTSFieldMapping).m_strDstFieldName;
                    if (TemplateService.Template.GetTableByName(tableDesignation).GetFieldByName(fieldDesignation).PartOfPrimaryKey)
                    {
                        isPKCol[i] = true;
                        continue;
                    }
                    isPKCol[i] = false;
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return isPKCol;
        }

        /// <summary>
        /// Marks destination columns of type String; SetData leaves these as raw text and never
        /// scales them by unit multipliers.
        /// </summary>
        private bool[] IsStringTypeCol(int iCols)
        {
            bool[] isStringCol = new bool[iCols];
            for (int i = 0; i < iCols; i++)
            {
                WellDTSFieldMapping mapping = this.m_tblMapping.m_vFieldMappings[i] as WellDTSFieldMapping;
                if (TemplateService.Template.GetTableByName(this.m_tblMapping.m_strDstTableName).GetFieldByName(mapping.m_strDstFieldName).DataType == GALMETRA.DataManagement.Data.DataType.String)
                {
                    isStringCol[i] = true;
                    continue;
                }
                isStringCol[i] = false;
            }
            return isStringCol;
        }

        /// <summary>
        /// Checks every primary-key column of every grid row for an empty cell. An empty cell
        /// raises an exception instead of a false result, so a normal return is always true.
        /// </summary>
        public bool IsGoodPKData()
        {
            bool isGood = true;
            try
            {
                int count = this.m_tblMapping.m_vFieldMappings.Count;
                int rows = this.m_grid.Rows;
                for (int i = 0; i < count; i++)
                {
                    string tableDesignation = this.m_tblMapping.m_strDstTableName;
                    string fieldDesignation = (this.m_tblMapping.m_vFieldMappings[i] as WellDTSFieldMapping).m_strDstFieldName;
                    if (!TemplateService.Template.GetTableByName(tableDesignation).GetFieldByName(fieldDesignation).PartOfPrimaryKey)
                    {
                        continue;
                    }
                    for (int j = 0; j < rows; j++)
                    {
                        string str = this.m_grid.GetCell(j, i).ToString();
                        if ((str == null) || (str.Length <= 0))
                        {
                            isGood = false;
                            throw new Exception("The PK(Primary key) data is not prepared well!");
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return isGood;
        }

        /// <summary>
        /// Null, empty and whitespace-only strings all count as empty.
        /// </summary>
        private bool IsNullString(string str)
        {
            if (str == null)
            {
                return true;
            }
            if (str.Trim().Equals("") || str.Trim().Equals(string.Empty))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Colours every cell from the validation result of its whole row: yellow for a coordinate
        /// warning, red for a type or primary-key error, white otherwise. The row is validated
        /// again for each painted cell.
        /// </summary>
        private void Grid_OnPaintCell(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, int colNum, Brush backBrush, Brush foreBrush, bool alignToRight, ref bool bHandled)
        {
            SolidBrush cellBackBrush = null;
            SolidBrush cellForeBrush = null;
            Color cellBackColor = Color.White;
            Color cellForeColor = Color.Black;
            try
            {
                RecordErrorCode code = this.ValidateRecord(rowNum);
                if (code == RecordErrorCode.WarningCoord)
                {
                    cellBackColor = Color.Yellow;
                }
                else if ((code == RecordErrorCode.ErrType) || (code == RecordErrorCode.ErrPrimaryKey))
                {
                    cellBackColor = Color.Red;
                }
                cellBackBrush = new SolidBrush(cellBackColor);
                cellForeBrush = new SolidBrush(cellForeColor);
                // bHandled is set only after custom painting succeeds; if anything throws, the
                // exception is swallowed and bHandled keeps its incoming value.
                this.m_grid.PaintTextCell(g, bounds, source, rowNum, colNum, cellBackBrush, cellForeBrush, alignToRight);
                bHandled = true;
            }
            catch
            {
            }
            // Both brushes are disposed on every paint, whether painting succeeded or not.
            if (cellBackBrush != null)
            {
                cellBackBrush.Dispose();
                cellBackBrush = null;
            }
            if (cellForeBrush != null)
            {
                cellForeBrush.Dispose();
                cellForeBrush = null;
            }
        }

        /// <summary>
        /// Looks up the mappings whose destination field is exactly "X" or "Y" and returns their
        /// grid columns. Both stay -1 for non-station tables.
        /// </summary>
        private void FindXYColumn(bool bIsStationTable, ref int xIndex, ref int yIndex)
        {
            xIndex = -1;
            yIndex = -1;
            if (bIsStationTable)
            {
                xIndex = this.GetDestFieldIndex("X");
                yIndex = this.GetDestFieldIndex("Y");
            }
        }

        /// <summary>
        /// Case-sensitive comparison of the destination table name with STATION_TABLE.
        /// </summary>
        private bool IsAStationTable(WellDTSTableMapping tblMapping)
        {
            return STATION_TABLE.Equals(tblMapping.m_strDstTableName);
        }

        /// <summary>
        /// Rebuilds the headers and then the rows. Any exception, including the ones GetFieldsIndex
        /// throws, is shown as a message, and the grid is left as far as it got.
        /// </summary>
        public void PopulateData()
        {
            try
            {
                this.SetHeader();
                this.SetData();
            }
            catch (Exception exception)
            {
                GALMETRA.Common.Messaging.ShowErrorMessage(exception.Message);
            }
        }

        /// <summary>
        /// The reader returns one flat string array, row by row, with fieldCounts values per row,
        /// and mapping k takes the value at rowOffset + fieldsIndex[k].
        /// </summary>
        private void SetData()
        {
            string strSrcTableName = this.m_tblMapping.m_strSrcTableName;
            int fieldCounts = this.m_settings.DSReader.GetFieldCounts(strSrcTableName);
            string[] data = this.m_settings.DSReader.GetData(strSrcTableName);
            int iFieldMapCount = (data == null) ? 0 : data.Length;
            int count = this.m_tblMapping.m_vFieldMappings.Count;
            int rowCount = 0;
            // Integer division drops an incomplete last row: 10 values with 3 fields give 3 rows,
            // and the tenth value is ignored. If fieldCounts is 0, an exception propagates to
            // PopulateData.
            rowCount = iFieldMapCount / fieldCounts;
            int[] fieldsIndex = this.GetFieldsIndex();
            int rowOffset = 0;
            // The table is detached from the grid while it is being filled and attached again at
            // the end.
            DataTable tbl = this.m_grid.DataSource as DataTable;
            this.m_grid.DataSource = null;
            try
            {
                tbl.Rows.Clear();
                int mappedFieldCount = fieldsIndex.Length;
                double[,] unitMultiplier = null;
                bool[] isStringCol = null;
                if (mappedFieldCount > 0)
                {
                    unitMultiplier = this.GetUnitMultiplier(mappedFieldCount);
                    isStringCol = this.IsStringTypeCol(mappedFieldCount);
                }
                for (int i = 0; i < rowCount; i++)
                {
                    string[] itemArray = new string[mappedFieldCount];
                    for (int k = 0; k < mappedFieldCount; k++)
                    {
                        int index = fieldsIndex[k];
                        // A field with no source match (-1) leaves its cell null.
                        if (index >= 0)
                        {
                            string strValue = data[rowOffset + index];
                            // Values are scaled only when they parse as numbers in the invariant
                            // culture, are not empty, and the column is not a string column.
                            // Everything else is copied as raw text.
                            if ((this.IsDataTypeCorrectE(k, strValue) && !this.IsNullString(strValue)) && !isStringCol[k])
                            {
                                // double.ToString writes the scaled value in the current culture,
                                // which is the format IsDataTypeCorrect later expects.
                                strValue = ((CustConverter.ToDoubleE(strValue) * unitMultiplier[k, 0]) / unitMultiplier[k, 1]).ToString();
                            }
                            itemArray[k] = strValue;
                        }
                    }
                    tbl.Rows.Add(itemArray);
                    // Moves to the start of the next record in the flat array.
                    rowOffset += fieldCounts;
                }
            }
            catch (Exception exception)
            {
                GALMETRA.Common.Messaging.ShowErrorMessage(exception.Message);
            }
            // Coordinates are converted before validation, so the range check in IsCoordCorrect
            // sees converted values. The table is attached again only after m_vErrorList is ready.
            this.ConvertCoord(tbl);
            this.m_vErrorList = this.ValidateTable(tbl);
            this.m_grid.DataSource = tbl;
        }

        /// <summary>
        /// Creates one grid column per mapping, titled with the destination field name, and clears
        /// all rows.
        /// </summary>
        private void SetHeader()
        {
            int count = this.m_tblMapping.m_vFieldMappings.Count;
            this.m_grid.Cols = count;
            this.m_grid.Rows = 0;
            for (int i = 0; i < count; i++)
            {
                WellDTSFieldMapping mapping = this.m_tblMapping.m_vFieldMappings[i] as WellDTSFieldMapping;
                this.m_grid.SetColHeader(i, mapping.m_strDstFieldName);
            }
        }

        /// <summary>
        /// Distinct problem codes from the last validation; null before any data has been loaded.
        /// </summary>
        public ArrayList ErrorCodeList
        {
            get
            {
                return this.m_vErrorList;
            }
        }

        public bool IsStationTable
        {
            get
            {
                return this.m_stationInfo.m_bIsStationTable;
            }
        }

        /// <summary>
        /// Number of rows shown in the grid, or 0 before Init supplies a grid.
        /// </summary>
        public int RecordCount
        {
            get
            {
                if (this.m_grid != null)
                {
                    return this.m_grid.Rows;
                }
                return 0;
            }
        }

        /// <summary>
        /// Fills the shared station info used later by ConvertCoord and IsCoordCorrect.
        /// </summary>
        private void VerifyStationMapping(WellDTSTableMapping tblMapping, StationTblInfo stationInfo)
        {
            int xIndex = -1;
            int yIndex = -1;
            stationInfo.m_bIsStationTable = this.IsAStationTable(tblMapping);
            this.FindXYColumn(stationInfo.m_bIsStationTable, ref xIndex, ref yIndex);
            stationInfo.m_xIndex = xIndex;
            stationInfo.m_yIndex = yIndex;
        }

        /// <summary>
        /// Validates again, then fails only on primary-key or type errors; coordinate warnings
        /// alone still pass.
        /// </summary>
        public bool VerifyTable()
        {
            int count;
            bool isValid = true;
            ArrayList list = null;
            this.ValidateTable();
            list = this.m_vErrorList;
            count = (list == null) ? 0 : list.Count;
            for (int i = 0; i < count; i++)
            {
                if (((RecordErrorCode) list[i]) == RecordErrorCode.ErrPrimaryKey)
                {
                    isValid = false;
                    break;
                }
                if (((RecordErrorCode) list[i]) == RecordErrorCode.ErrType)
                {
                    isValid = false;
                    break;
                }
            }
            return isValid;
        }

        /// <summary>
        /// Collects each distinct non-OK code found in any row. The codes are used as indexes into
        /// a four-slot array, so every RecordErrorCode value must lie between 0 and 3. A null table
        /// gives an empty list.
        /// </summary>
        private ArrayList ValidateTable(DataTable tbl)
        {
            int i;
            RecordErrorCode code;
            int count;
            ArrayList list = new ArrayList();
            bool[] errorFlags = new bool[4];
            for (i = 0; i < 4; i++)
            {
                errorFlags[i] = false;
            }
            if (tbl == null)
            {
                return list;
            }
            count = tbl.Rows.Count;
            for (i = 0; i < count; i++)
            {
                code = this.ValidateRecord(tbl, i);
                // Only the first problem in each row is recorded, so another problem later in the
                // same row is not counted.
                errorFlags[(int) code] = true;
            }
            for (i = 0; i < 4; i++)
            {
                code = (RecordErrorCode) i;
                if (errorFlags[i] && (code != RecordErrorCode.OK))
                {
                    list.Add(code);
                }
            }
            return list;
        }
        /// <summary>
        /// Validates the table currently bound to the grid; if it fails, the exception is swallowed
        /// and the previous error list stays.
        /// </summary>
        public void ValidateTable()
        {
            try
            {
                this.m_vErrorList = this.ValidateTable(this.m_grid.DataSource as DataTable);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks cells from left to right and returns the first non-OK code; a null table counts
        /// as OK.
        /// </summary>
        private RecordErrorCode ValidateRecord(DataTable tbl, int nRow)
        {
            int count = (tbl == null) ? 0 : tbl.Columns.Count;
            for (int i = 0; i < count; i++)
            {
                RecordErrorCode code = this.ValidateCell(tbl, nRow, i);
                if (code != RecordErrorCode.OK)
                {
                    return code;
                }
            }
            return RecordErrorCode.OK;
        }

        /// <summary>
        /// Same check on the grid's bound table, used by the paint handler; it needs the grid's
        /// DataSource to be a DataTable.
        /// </summary>
        private RecordErrorCode ValidateRecord(int nRow)
        {
            DataTable dataSource = this.m_grid.DataSource as DataTable;
            int count = dataSource.Columns.Count;
            for (int i = 0; i < count; i++)
            {
                RecordErrorCode code = this.ValidateCell(dataSource, nRow, i);
                if (code != RecordErrorCode.OK)
                {
                    return code;
                }
            }
            return RecordErrorCode.OK;
        }

        /// <summary>
        /// Checks run in this order: an empty primary-key cell, then the numeric format, then the
        /// row's coordinate range. So a row with a bad key reports ErrPrimaryKey even if its
        /// coordinates are also out of range.
        /// </summary>
        private RecordErrorCode ValidateCell(DataTable tbl, int nRow, int nCol)
        {
            string str = tbl.Rows[nRow][nCol] as string;
            if (this.m_IsPKCol[nCol] && this.IsNullString(str))
            {
                return RecordErrorCode.ErrPrimaryKey;
            }
            if (!this.IsDataTypeCorrect(nCol, str))
            {
                return RecordErrorCode.ErrType;
            }
            // The coordinate test depends only on the row, so it gives the same answer for every
            // column.
            if (!this.IsCoordCorrect(tbl, nRow))
            {
                return RecordErrorCode.WarningCoord;
            }
            return RecordErrorCode.OK;
        }

        /// <summary>
        /// Numeric check on raw source text using the invariant culture. Non-numeric columns and
        /// empty values always pass.
        /// </summary>
        private bool IsDataTypeCorrectE(int nCol, string str)
        {
            if ((this.m_ColDataType[nCol].Equals(GALMETRA.DataManagement.Data.DataType.Double) || this.m_ColDataType[nCol].Equals(GALMETRA.DataManagement.Data.DataType.Integer)) && !this.IsNullString(str))
            {
                try
                {
                    double num;
                    return double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out num);
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same check but with the current culture, matching the format of the values SetData
        /// writes back. Non-numeric columns and empty values always pass.
        /// </summary>
        private bool IsDataTypeCorrect(int nCol, string str)
        {
            if ((this.m_ColDataType[nCol].Equals(GALMETRA.DataManagement.Data.DataType.Double) || this.m_ColDataType[nCol].Equals(GALMETRA.DataManagement.Data.DataType.Integer)) && !this.IsNullString(str))
            {
                try
                {
                    double num;
                    return double.TryParse(str, NumberStyles.Float, CultureInfo.CurrentCulture.NumberFormat, out num);
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Treats X as longitude within -180..180 and Y as latitude within -90..90. For example, X
        /// = 200 fails and the row gets a coordinate warning. Tables that are not station tables
        /// always pass.
        /// </summary>
        private bool IsCoordCorrect(DataTable tbl, int nRow)
        {
            bool isCorrect = true;
            if ((this.m_stationInfo.m_bIsStationTable && (this.m_stationInfo.m_xIndex >= 0)) && (this.m_stationInfo.m_yIndex >= 0))
            {
                double longitude = CustConverter.ToDouble(tbl.Rows[nRow][this.m_stationInfo.m_xIndex] as string);
                double latitude = CustConverter.ToDouble(tbl.Rows[nRow][this.m_stationInfo.m_yIndex] as string);
                if ((((longitude < -180.0) || (longitude > 180.0)) || (latitude < -90.0)) || (latitude > 90.0))
                {
                    isCorrect = false;
                }
            }
            return isCorrect;
        }
    }
}
