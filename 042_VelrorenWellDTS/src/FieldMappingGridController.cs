/*
 * Shows every field mapping of the current package in a six-column grid, with three source columns
 * followed by three destination columns, and lets the user choose a source unit per row. Init
 * stores the grid and settings and configures the grid, and every other member depends on both.
 * ShowMappingInfo sizes the grid to the total number of field mappings and fills one row per
 * mapping. When a unit combo box drops down, it is filled from the destination field's unit
 * category. SaveSelectedMappingInfo then turns the chosen short name into a unit id and writes it
 * into the mapping found by the row's four table and field names.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Services;

namespace Velroren.WellDTS
{
	public class FieldMappingGridController
	{
        #region Field
        /// <summary>
        /// Column indices 0 to 2 hold the source side and 3 to 5 the destination side.
        /// GetSourceColsWidth sums columns 0 to 2, and the cell painter shades columns 3 to 5.
        /// </summary>
        private int COL_SRC_TBL = 0;
        private int COL_SRC_FLD = 1;
        private int COL_SRC_UNIT = 2;
        private int COL_DEST_TABLE = 3;
        private int COLUMN_DEST_FIELD = 4;
        private int COL_DST_UNIT = 5;
        private Color DEST_FIELD_CR = Color.LightYellow;

        /// <summary>
        /// Both are assigned only in Init. Until then, any other public method dereferences null
        /// and throws NullReferenceException.
        /// </summary>
        private CustGrid m_grid;
        private EnvSettings m_settings;
        #endregion

        #region Constructor
        public FieldMappingGridController()
        { }
        #endregion

        #region Init & Config
        public void Init(CustGrid grid, EnvSettings settings)
        {
            m_grid = grid;
            m_settings = settings;

            ConfigGrid();
        }

        private void ConfigGrid()
        {
            // Setting Rows to 0 starts the grid empty. ShowMappingInfo sets the real row count
            // later.
            m_grid.Rows = 0;
            m_grid.Cols = 6;
            m_grid.AllowSorting = false;
            m_grid.AutoResizeLastCol = true;
            m_grid.ReadOnly = true;
            m_grid.SetColHeader(COL_SRC_TBL, "Table");
            m_grid.SetColHeader(COL_SRC_FLD, "Field");
            m_grid.SetColHeader(COL_SRC_UNIT, "Unit");
            m_grid.SetColHeader(COL_DEST_TABLE, "Table");
            m_grid.SetColHeader(COLUMN_DEST_FIELD, "Field");
            m_grid.SetColHeader(COL_DST_UNIT, "Unit");

            m_grid.SetColType(COL_SRC_UNIT, GridColumnType.ComboBox);

            // This call replaces the "Unit" header set above for the same column, so that column
            // shows "Source Unit".
            m_grid.SetColHeader(COL_SRC_UNIT, "Source Unit");

            m_grid.RowHeaderVisible = false;
            m_grid.AutoResizeLastColWidth();
            // These are += subscriptions, so each extra call to Init adds another copy and the
            // handlers then run once per call.
            m_grid.OnComboDropDown += new ComboDropDown(OnComboDropDown);

            m_grid.OnPaintCell += new PaintCell(m_grid_OnPaintCell);

            m_grid.TableStyles[0].AllowSorting = false;
        }

        #endregion

        #region Clear & Show & Delete
        /// <summary>
        /// Blanks every cell in place but leaves the row count unchanged.
        /// </summary>
        public void Clear()
        {
            int rowIndex;
            int colIndex;
            int rowCount = m_grid.Rows;
            int colCount = m_grid.Cols;
            for (rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                for (colIndex = 0; colIndex < colCount; colIndex++)
                {
                    m_grid.SetCell(rowIndex, colIndex, "");
                }
            }
        }

        public void ShowMappingInfo()
        {
            try
            {
                Clear();
                int rowIndex = 0;
                // Rows are filled table mapping by table mapping, then field by field. For
                // example, table mappings holding 3 and 2 field mappings give 5 rows: rows 0 to 2
                // come from the first and rows 3 to 4 from the second.
                m_grid.Rows = GetAllMappingCount();

                for (int i = 0; i < m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings.Count; i++)
                {
                    WellDTSTableMapping tablemapping = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[i] as WellDTSTableMapping;
                    for (int j = 0; j < tablemapping.m_vFieldMappings.Count; j++)
                    {
                        WellDTSFieldMapping fieldmapping = tablemapping.m_vFieldMappings[j] as WellDTSFieldMapping;
                        m_grid.SetCell(rowIndex, COL_SRC_TBL, tablemapping.m_strSrcTableName);
                        m_grid.SetCell(rowIndex, COL_SRC_FLD, fieldmapping.m_strSrcFieldName);
                        m_grid.SetCell(rowIndex, COL_DEST_TABLE, tablemapping.m_strDstTableName);
                        m_grid.SetCell(rowIndex, COLUMN_DEST_FIELD, fieldmapping.m_strDstFieldName);

                        // Looks up the destination field's unit from the template by table and
                        // field name. Any exception in this chain is caught below, which leaves
                        // the remaining rows unfilled.
                        IUnitItem dstunititem = BaseServices.TemplateService.Template.GetTableByName(tablemapping.m_strDstTableName).GetFieldByName(fieldmapping.m_strDstFieldName).GetUnitItem();
                        if (dstunititem != null)
                        {
                            m_grid.SetCell(rowIndex, COL_DST_UNIT, dstunititem.ShortName);
                            // User unit not source unit.
                            int srcunitid = CustConverter.ToInt32E(fieldmapping.m_strSrcUnit);
                            // m_strSrcUnit holds a unit id as text. A positive id shows that
                            // unit's short name. Otherwise the source unit defaults to the
                            // destination unit's short name.
                            if (srcunitid > 0)
                            {
                                string srcunitname = m_settings.UnitManager.GetUnitItem(srcunitid).m_strShortName;
                                m_grid.SetCell(rowIndex, COL_SRC_UNIT, srcunitname);
                            }
                            else
                            {
                                m_grid.SetCell(rowIndex, COL_SRC_UNIT, dstunititem.ShortName);
                            }
                        }
                        else
                        {
                            // A destination field without a unit leaves both unit cells blank.
                            m_grid.SetCell(rowIndex, COL_SRC_UNIT, "");
                            m_grid.SetCell(rowIndex, COL_DST_UNIT, "");
                        }

                        rowIndex++;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is shown to the user and not rethrown.
                Messaging.ShowErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Removes the mapping named by the current row's source and destination table and field
        /// names. The grid rows stay as they are until ShowMappingInfo runs again.
        /// </summary>
        public void DeleteMappingInfo()
        {
            int nIndex = m_grid.CurrentRowIndex;
            // A negative index means there is no current row, so nothing is removed.
            if (nIndex < 0)
            {
                return;
            }

            string SrcTbName = m_grid.GetCell(nIndex, COL_SRC_TBL);
            string SrcFldName = m_grid.GetCell(nIndex, COL_SRC_FLD);
            string DestTbName;
            DestTbName = m_grid.GetCell(nIndex, COL_DEST_TABLE);
            string DestFldName = m_grid.GetCell(nIndex, COLUMN_DEST_FIELD);
            // 更改m_vTableMappings
            m_settings.CurrentPackageRec.DTSPackage.DelMapping(SrcTbName, SrcFldName, DestTbName, DestFldName);
        }

        /// <summary>
        /// Sums the field mapping counts of all table mappings. ShowMappingInfo uses the total to
        /// size the grid.
        /// </summary>
        private int GetAllMappingCount()
        {
            int mappingCount = 0;
            for (int i = 0; i < m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings.Count; i++)
            {
                mappingCount += (m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[i] as WellDTSTableMapping).GetFieldMappingCount();
            }
            return mappingCount;
        }

        #endregion

        #region Unit Operation
        /// <summary>
        /// A positive id fills the source unit combo box with every unit in that unit's category.
        /// Otherwise null is passed as the item list.
        /// </summary>
        public void FillUnitItem2cBox(int iUnitId)
        {
            string[] itemList = null;
            if (iUnitId > 0)
            {
                int iCategoryID = m_settings.UnitManager.GetCategoryID(iUnitId);
                itemList = m_settings.UnitManager.ListCategoryUnits(iCategoryID);
            }

            m_grid.SetComboBoxItems(COL_SRC_UNIT, itemList);
        }

        /// <summary>
        /// Reads the short name in the row's source unit cell and resolves it within the
        /// destination unit's category. It writes the resulting id into the mapping only when it
        /// differs from the stored one. Rows whose destination field has no unit are left
        /// untouched.
        /// </summary>
        public void SaveSelectedMappingInfo(int nRow)
        {
            IUnitItem dstunititem = BaseServices.TemplateService.Template.GetTableByName(m_grid.GetCell(nRow, COL_DEST_TABLE)).GetFieldByName(m_grid.GetCell(nRow, COLUMN_DEST_FIELD)).GetUnitItem();
            if (dstunititem == null)
            {
                return;
            }

            int iSrcUnitOfMap = GetUnitIdOfSelectedMap(nRow);
            int iCategoryID = m_settings.UnitManager.GetCategoryID(dstunititem.UnitId);
            UnitCategory unitCategory = m_settings.UnitManager.FindUnitCategory(iCategoryID);
            string curSelectUnitSName = m_grid.GetCell(nRow, COL_SRC_UNIT);
            UnitItem curSelectUnitItem = m_settings.UnitManager.FindUnitItem(unitCategory, curSelectUnitSName);
            if (curSelectUnitItem.m_id != iSrcUnitOfMap)
            {
                SetUnitIdOfSelectedMap(nRow, curSelectUnitItem.m_id);
            }
        }

        /// <summary>
        /// Finds the table mapping by source and destination table names, then the field mapping
        /// inside it by field names. It returns the stored unit text converted to an int.
        /// SetUnitIdOfSelectedMap uses the same lookup, so both address the same mapping.
        /// </summary>
        private int GetUnitIdOfSelectedMap(int nRow)
        {
            string srcTableName = m_grid.GetCell(nRow, COL_SRC_TBL);
            string srcFieldName = m_grid.GetCell(nRow, COL_SRC_FLD);
            string dstTableName = m_grid.GetCell(nRow, COL_DEST_TABLE);
            string dstFieldName = m_grid.GetCell(nRow, COLUMN_DEST_FIELD);

            int tableMapIndex = m_settings.CurrentPackageRec.DTSPackage.SearchTableMapping(srcTableName, dstTableName);
            int fieldMapIndex = (m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[tableMapIndex] as WellDTSTableMapping).SearchMapping(srcFieldName, dstFieldName);
            return CustConverter.ToInt32E(((m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[tableMapIndex] as WellDTSTableMapping).m_vFieldMappings[fieldMapIndex] as WellDTSFieldMapping).m_strSrcUnit);
        }

        private void SetUnitIdOfSelectedMap(int nRow, int iUnitId)
        {
            string srcTableName = m_grid.GetCell(nRow, COL_SRC_TBL);
            string srcFieldName = m_grid.GetCell(nRow, COL_SRC_FLD);
            string dstTableName = m_grid.GetCell(nRow, COL_DEST_TABLE);
            string dstFieldName = m_grid.GetCell(nRow, COLUMN_DEST_FIELD);


            int tableMapIndex = m_settings.CurrentPackageRec.DTSPackage.SearchTableMapping(srcTableName, dstTableName);
            int fieldMapIndex = (m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[tableMapIndex] as WellDTSTableMapping).SearchMapping(srcFieldName, dstFieldName);
            ((m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[tableMapIndex] as WellDTSTableMapping).m_vFieldMappings[fieldMapIndex] as WellDTSFieldMapping).m_strSrcUnit = iUnitId.ToString();
        }
        #endregion

        #region Source Table's Width
        public int GetSourceColsWidth()
        {
            // Sums the widths of the three source columns.
            return m_grid.GetColWidth(COL_SRC_TBL) + m_grid.GetColWidth(COL_SRC_FLD) + m_grid.GetColWidth(COL_SRC_UNIT);
        }


        #endregion

        #region Event Handlers

        /// <summary>
        /// The list is built from the destination field's unit, so the choices stay within the
        /// destination unit's category. If that field has no unit, the combo box items are left as
        /// they were.
        /// </summary>
        public void OnComboDropDown(int nRow, int nCol)
        {
            string fieldName = m_grid.GetCell(nRow, COLUMN_DEST_FIELD);
            string srcTableName = m_grid.GetCell(nRow, COL_DEST_TABLE);
            IUnitItem dstunititem = BaseServices.TemplateService.Template.GetTableByName(srcTableName).GetFieldByName(fieldName).GetUnitItem();
            if (dstunititem == null)
            {
                return;
            }

            FillUnitItem2cBox(dstunititem.UnitId);
        }

        #endregion

        /// <summary>
        /// Custom painting for every cell. The grid's own brushes are replaced with brushes built
        /// from chosen colors.
        /// </summary>
        private void m_grid_OnPaintCell(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, int colNum, Brush backBrush, Brush foreBrush, bool alignToRight, ref bool bHandled)
        {
            SolidBrush bkBrush = null;
            SolidBrush fBrush = null;
            Color bkColor = Color.White;
            Color fColor = Color.Black;
            try
            {
                // Destination columns get a light yellow background. A cell in the current row
                // then overrides this with the selection color and white text, so a destination
                // cell on that row is not yellow.
                if (colNum == COL_DEST_TABLE || colNum == COLUMN_DEST_FIELD || colNum == COL_DST_UNIT)
                {
                    bkColor = Color.LightYellow;
                }
                if (rowNum == m_grid.CurrentRowIndex)
                {
                    bkColor = m_grid.SelectionBackColor;
                    fColor = Color.White;
                }
                bkBrush = new SolidBrush(bkColor);
                fBrush = new SolidBrush(fColor);
                m_grid.PaintTextCell(g, bounds, source, rowNum, colNum, bkBrush, fBrush, alignToRight);

                // bHandled is set only after painting succeeds. If an exception occurs, the
                // swallowed exception leaves it unchanged.
                bHandled = true;
            }
            catch
            { }

            // Disposal sits after the try block, so both brushes are released whether or not
            // painting threw.
            if (bkBrush != null)
            {
                bkBrush.Dispose();
                bkBrush = null;
            }
            if (fBrush != null)
            {
                fBrush.Dispose();
                fBrush = null;
            }
        }
    }
}
