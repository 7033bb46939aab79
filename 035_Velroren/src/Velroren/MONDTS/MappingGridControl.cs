/*
 * Shows the field mappings of the current import package in an Infragistics grid, deletes them and
 * changes their source units. Init binds a six-column DataTable to the grid and must run first,
 * since every other member uses that table, the grid or the settings. ShowMappingInfo turns each
 * field mapping into one row. Later calls find the mapping again by the row's four names: source
 * table, source field, destination table and destination field. Source units are kept in each
 * mapping as a unit id string and shown by short name; destination units come from the database
 * field definition.
 */
using System;
using System.Linq;
using GALMETRA.Common;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using GALMETRA.DataManagement.Data;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace Velroren.MONDTS
{
    public class MappingGridControl
    {
        /// <summary>
        /// Column positions. They must match the order in which ConfigUGrid adds the columns (0
        /// File Table, 1 File Field, 2 Source Unit, 3 Table, 4 Field, 5 Unit), because every row is
        /// read and written by these indexes.
        /// </summary>
        private readonly int COL_SRC_FLD = 1;
        private readonly int COL_SRC_UNIT = 2;
        private readonly int COL_DST_TBL = 3;
        private readonly int COL_DST_FLD = 4;
        private readonly int COL_DST_UNIT = 5;
        private readonly int COL_SRC_TBL = 0;

        /// <summary>
        /// Background colour for the three destination columns.
        /// </summary>
        private readonly System.Drawing.Color DEST_FIELD_CR = System.Drawing.Color.LightYellow;

        private UltraGrid m_Ugrid = null;
        private EnvSettings m_settings = null;
        /// <summary>
        /// Backing table for the grid. It is null until Init, and so are the grid and settings
        /// references above, which is why UpdateValueInUgrid checks it.
        /// </summary>
        private System.Data.DataTable DTable;

        public void Init(UltraGrid Ugrid, EnvSettings settings)
        {
            this.m_Ugrid = Ugrid;
            m_settings = settings;
            this.ConfigUGrid();
        }

        private void ConfigUGrid()
        {
            // Columns are added in the order the COL_ constants assume. Binding the table as
            // DataSource then creates the band columns that the following lines style.
            DTable = new System.Data.DataTable();
            DTable.Columns.Add("File Table", System.Type.GetType("System.String"));
            DTable.Columns.Add("File Field", System.Type.GetType("System.String"));
            DTable.Columns.Add("Source Unit", System.Type.GetType("System.String"));
            DTable.Columns.Add("Table", System.Type.GetType("System.String"));
            DTable.Columns.Add("Field", System.Type.GetType("System.String"));
            DTable.Columns.Add("Unit", System.Type.GetType("System.String"));

            this.m_Ugrid.DataSource = DTable;
            this.m_Ugrid.DisplayLayout.Bands[0].Override.RowSelectors = DefaultableBoolean.False;
            this.m_Ugrid.DisplayLayout.Bands[0].Override.SelectTypeRow = SelectType.Single;
            this.m_Ugrid.DisplayLayout.Bands[0].Override.CellClickAction = CellClickAction.RowSelect;
            this.m_Ugrid.DisplayLayout.Bands[0].Columns[COL_SRC_UNIT].Style = ColumnStyle.DropDownList;

            //add valuelist for source unit cell
            this.m_Ugrid.DisplayLayout.ValueLists.Add("Source Unit");
            // The source unit column gets this list, but the column is hidden at the end of this
            // method.
            this.m_Ugrid.DisplayLayout.Bands[0].Columns[COL_SRC_UNIT].ValueList = this.m_Ugrid.DisplayLayout.ValueLists["Source Unit"];

            //set dest cell color
            this.m_Ugrid.DisplayLayout.Bands[0].Columns[COL_DST_TBL].CellAppearance.BackColor = DEST_FIELD_CR;
            this.m_Ugrid.DisplayLayout.Bands[0].Columns[COL_DST_FLD].CellAppearance.BackColor = DEST_FIELD_CR;
            this.m_Ugrid.DisplayLayout.Bands[0].Columns[COL_DST_UNIT].CellAppearance.BackColor = DEST_FIELD_CR;

            this.m_Ugrid.DisplayLayout.Bands[0].Columns[COL_SRC_UNIT].Hidden = true;
        }

        public void ShowMappingInfo()
        {
            try
            {
                // Clearing first lets the method run again after every change without duplicating
                // rows.
                DTable.Rows.Clear();

                int iCount = 0;
                for (int iMapping = 0; iMapping < m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings.Count; iMapping++)
                {
                    DTSTableMapping oneMapping = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[iMapping] as DTSTableMapping;
                    for (int il = 0; il < oneMapping.m_vFieldMappings.Count; il++)
                    {
                        DTSFieldMapping fldMapping = oneMapping.m_vFieldMappings[il] as DTSFieldMapping;

                        var sSourceTable = oneMapping.m_strSrcTableName;
                        var sSourceField = fldMapping.m_strSrcFieldName;
                        var sDestTable = oneMapping.m_strDstTableName;
                        var sDestField = fldMapping.m_dstFieldName;
                        var sSourceUnit = fldMapping.m_strSrcUnit;

                        string sDestUnit;

                        // A null result means the destination field is not in the database
                        // definition. Such mappings are left out of the grid but stay in the
                        // package until CheckMappingInfo removes them.
                        var fld = GALMETRA.DataManagement.Core.Services.BaseServices.TemplateService.GetFieldByName(oneMapping.m_strDstTableName, fldMapping.m_dstFieldName);
                        if (fld == null)
                        {
                            //Skip mappings to fields that no longer live in our DB.
                            continue;
                        }

                        // If the destination field has a unit, the stored source unit id is turned
                        // into a short name through the unit manager. An id that ToInt32E does not
                        // return as positive shows the destination unit in both columns. Without a
                        // unit, both unit cells stay empty, which is the test
                        // UpdateUnitInMappingInfo uses to skip rows without units.
                        if (fld.UnitId > 0)
                        {
                            string sUnit = fld.GetUnitItem().ShortName;
                            sDestUnit = sUnit;
                            int iUnitId = CustConverter.ToInt32E(fldMapping.m_strSrcUnit);
                            if (iUnitId > 0)
                                sSourceUnit = m_settings.UnitManager.GetUnitItem(iUnitId).m_strShortName;
                            else
                                sSourceUnit = sUnit;
                        }

                        else
                        {
                            sSourceUnit = "";
                            sDestUnit = "";
                        }
                        {
                            iCount++;
                            System.Data.DataRow dataRow = DTable.NewRow();
                            dataRow[COL_SRC_TBL] = sSourceTable;
                            dataRow[COL_SRC_FLD] = sSourceField;
                            dataRow[COL_SRC_UNIT] = sSourceUnit;
                            dataRow[COL_DST_TBL] = sDestTable;
                            dataRow[COL_DST_FLD] = sDestField;
                            dataRow[COL_DST_UNIT] = sDestUnit;
                            DTable.Rows.Add(dataRow);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown, and rows added before the failure stay in the grid.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Returns false only when at least one mapping points at a field missing from the database
        /// definition and the user confirms the notice with OK. By then those mappings are already
        /// deleted from the package. In every other case it returns true.
        /// </summary>
        public bool CheckMappingInfo()
        {
            try
            {
                string sSourceTable = string.Empty;
                string sDestTable = string.Empty;
                string sSourceField = string.Empty;
                string sDestField = string.Empty;
                string strInvalidMapping = string.Empty;

                // Both loops run from the end, so if DelMapping shrinks these lists, the positions
                // still to be visited keep their meaning.
                for (int iMapping = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings.Count - 1; iMapping >= 0; iMapping--)
                {
                    DTSTableMapping oneMapping = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[iMapping] as DTSTableMapping;
                    for (int iFM = oneMapping.m_vFieldMappings.Count - 1; iFM >= 0; iFM--)
                    {
                        DTSFieldMapping fldMapping = oneMapping.m_vFieldMappings[iFM] as DTSFieldMapping;

                        sDestTable = oneMapping.m_strDstTableName;
                        sDestField = fldMapping.m_dstFieldName;
                        sSourceTable = oneMapping.m_strSrcTableName;
                        sSourceField = fldMapping.m_strSrcFieldName;

                        var destFld = GALMETRA.DataManagement.Core.Services.BaseServices.TemplateService.GetFieldByName(sDestTable, sDestField);
                        if (destFld == null)
                        {
                            strInvalidMapping += sSourceTable + "." + sSourceField + " -> " +
                                                     sDestTable + "." + sDestField + " does not exist in database definition!" + Environment.NewLine;
                            //delete invalid mapping
                            m_settings.CurrentPackageRec.DTSPackage.DelMapping(sSourceTable, sSourceField, sDestTable, sDestField);
                        }
                    }
                }
                if (!strInvalidMapping.Equals(string.Empty) && strInvalidMapping.Length > 0)
                {
                    if (Messaging.ShowInformationMessage(global::MONDTS.Properties.Resources.InformationMsgDeleteInvalidMappingFromDB) == DialogResult.OK)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Does nothing without an active row. Only the package changes; the grid row stays until
        /// ShowMappingInfo rebuilds the table.
        /// </summary>
        public void DeleteMappingInfo()
        {
            if (this.m_Ugrid.ActiveRow == null || this.m_Ugrid.ActiveRow.Index < 0)
                return;

            string sSourceTable = string.Empty;
            string sDestTable = string.Empty;
            string sSourceField = string.Empty;
            string sDestField = string.Empty;
            sSourceTable = this.m_Ugrid.ActiveRow.Cells[COL_SRC_TBL].Value.ToString();
            sSourceField = this.m_Ugrid.ActiveRow.Cells[COL_SRC_FLD].Value.ToString();

            sDestTable = this.m_Ugrid.ActiveRow.Cells[COL_DST_TBL].Value.ToString();
            sDestField = this.m_Ugrid.ActiveRow.Cells[COL_DST_FLD].Value.ToString();

            //delete one mapping from package
            m_settings.CurrentPackageRec.DTSPackage.DelMapping(sSourceTable, sSourceField, sDestTable, sDestField);
        }

        public void UpdateUnitInMappingInfo()
        {
            int iCurRow = this.m_Ugrid.ActiveRow.Index;
            if (iCurRow < 0)
            {
                return;
            }

            // An empty destination unit marks a field without a unit, as written by
            // ShowMappingInfo, so there is nothing to change.
            if (this.m_Ugrid.ActiveRow.Cells[COL_DST_UNIT].Value.ToString().Equals(string.Empty) ||
                this.m_Ugrid.ActiveRow.Cells[COL_DST_UNIT].Value.ToString().Trim().Equals(""))
            {
                return;
            }

            // Needs a filled unit list with a selection, which OnClickDropDownList prepares for
            // the row.
            if (this.m_Ugrid.DisplayLayout.ValueLists["Source Unit"].ValueListItems.Count <= 0
                || this.m_Ugrid.DisplayLayout.ValueLists["Source Unit"].SelectedItem == null)
            {
                return;
            }

            string sSourceTable = string.Empty;
            string sDestTable = string.Empty;
            string sSourceField = string.Empty;
            string sDestField = string.Empty;
            string sUnit = string.Empty;

            sSourceTable = this.m_Ugrid.ActiveRow.Cells[COL_SRC_TBL].Value.ToString();
            sSourceField = this.m_Ugrid.ActiveRow.Cells[COL_SRC_FLD].Value.ToString();
            sDestTable = this.m_Ugrid.ActiveRow.Cells[COL_DST_TBL].Value.ToString();
            sDestField = this.m_Ugrid.ActiveRow.Cells[COL_DST_FLD].Value.ToString();
            sUnit = this.m_Ugrid.DisplayLayout.ValueLists["Source Unit"].SelectedItem.ToString();

            if (sUnit.Equals(string.Empty) || sUnit.Equals(""))
                return;

            int iUnitId = GALMETRA.DataManagement.Core.Services.BaseServices.TemplateService.GetFieldByName(sDestTable, sDestField).GetUnitItem().UnitId;
            if(iUnitId == 0)
                return;


            // get the current unitid of source unit
            int iCurUnitId = GetUnitIdOfSelectedMap(iCurRow);
            // The selected name is matched only among the units in the category of the destination
            // field's unit. The matching unit's id is then stored as a string, and the grid is
            // rebuilt to show it.
            int iCatID = m_settings.UnitManager.GetCategoryID(iUnitId);
            UnitCategory unitCat = m_settings.UnitManager.FindUnitCategory(iCatID);
            UnitItem unitItem = m_settings.UnitManager.FindUnitItem(unitCat, sUnit);

            m_settings.CurrentPackageRec.DTSPackage.UpdateMapping(sSourceTable, sSourceField, sDestTable, sDestField, unitItem.m_id.ToString());
            this.ShowMappingInfo();
        }


        /// <summary>
        /// Writes one cell of the backing table. It does nothing if the table is missing or the row
        /// lies past the end; for example, iRow 3 with three rows gives 3 &lt; 4 and returns.
        /// </summary>
        public void UpdateValueInUgrid(Int32 iRow, Int32 iCol, String sValue)
        {
            if (DTable == null)
                return;

            if (DTable.Rows.Count == 0 || DTable.Rows.Count < (iRow + 1))
                return;

            // Only Boolean and String columns are written. Every column that ConfigUGrid builds is
            // String, and bool.Parse throws on text that is not a boolean.
            if (DTable.Columns[iCol].DataType.Name.Equals("Boolean"))
            {
                DTable.Rows[iRow][iCol] = bool.Parse(sValue);
            }

            if (DTable.Columns[iCol].DataType.Name.Equals("String"))
            {
                DTable.Rows[iRow][iCol] = sValue;
            }
        }

        /// <summary>
        /// Call this before a row's unit list is opened. It loads the units of the destination
        /// field's unit category, or empties the list when that field has no unit.
        /// </summary>
        public void OnClickDropDownList(int nRow, int nCol)
        {
            int iUnitId = GALMETRA.DataManagement.Core.Services.BaseServices.TemplateService.GetFieldByName(this.m_Ugrid.Rows[nRow].Cells[COL_DST_TBL].Value.ToString(), this.m_Ugrid.Rows[nRow].Cells[COL_DST_FLD].Value.ToString()).GetUnitItem().UnitId;
            if (iUnitId > 0)
            {
                FillUnitItem2CellList(iUnitId);
            }
            else
            {
                this.m_Ugrid.DisplayLayout.ValueLists["Source Unit"].ValueListItems.Clear();
            }
        }

        /// <summary>
        /// Sums the field mappings of every table mapping in the package.
        /// </summary>
        private int GetAllMappingCount()
        {
            int iCount = 0;
            for (int iMapping = 0; iMapping < m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings.Count; iMapping++)
            {
                iCount += (m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[iMapping] as DTSTableMapping).GetFieldMappingCount();
            }
            return iCount;
        }

        /// <summary>
        /// Each item's data value is its position in the category list and its display text is the
        /// unit name; for units m, cm and ft the items are 0 m, 1 cm and 2 ft.
        /// </summary>
        private void FillUnitItem2CellList(Int32 iUnitId)
        {
            string[] sUnits = null;
            if (iUnitId > 0)
            {
                Int32 iCatId = m_settings.UnitManager.GetCategoryID(iUnitId);
                sUnits = m_settings.UnitManager.ListCategoryUnits(iCatId);
            }

            this.m_Ugrid.DisplayLayout.ValueLists["Source Unit"].ValueListItems.Clear();
            for (int iCount = 0; iCount < sUnits.Length; iCount++)
            {
                ValueListItem vlUnit = new ValueListItem();
                vlUnit.DataValue = iCount;
                vlUnit.DisplayText = sUnits[iCount];
                this.m_Ugrid.DisplayLayout.ValueLists["Source Unit"].ValueListItems.Add(vlUnit);
            }
        }

        /// <summary>
        /// Looks up the unit named in the row's source unit cell within the destination field's
        /// category. It stores that unit's id directly in the field mapping, but only when a unit
        /// is found and its id differs from the stored one. The grid is not rebuilt here.
        /// </summary>
        public void SaveSelectedMappingInfo(int nRow)
        {
            int iUnitId = GALMETRA.DataManagement.Core.Services.BaseServices.TemplateService.GetFieldByName(this.m_Ugrid.Rows[nRow].Cells[COL_DST_TBL].Value.ToString(), this.m_Ugrid.Rows[nRow].Cells[COL_DST_FLD].Value.ToString()).GetUnitItem().UnitId;
            if (iUnitId == 0)
                return;

            int iCurUnitId = GetUnitIdOfSelectedMap(nRow);
            int iCatID = m_settings.UnitManager.GetCategoryID(iUnitId);
            UnitCategory unitCat = m_settings.UnitManager.FindUnitCategory(iCatID);
            string sUnit = this.m_Ugrid.Rows[nRow].Cells[COL_SRC_UNIT].Value.ToString();
            UnitItem unitItem = m_settings.UnitManager.FindUnitItem(unitCat, sUnit);
            if (unitItem != null && unitItem.m_id != iCurUnitId)
            {
                SetUnitIdOfSelectedMap(nRow, unitItem.m_id);
            }
        }

        /// <summary>
        /// Finds the row's mapping in two steps: first the table mapping by source and destination
        /// table names, then the field mapping inside it by field names. It then parses the stored
        /// source unit. The search results are used directly as list indexes, so the row must name
        /// a mapping that is still in the package.
        /// </summary>
        private int GetUnitIdOfSelectedMap(int nRow)
        {
            string sSourceTable = this.m_Ugrid.Rows[nRow].Cells[COL_SRC_TBL].Value.ToString();
            string sSourceField = this.m_Ugrid.Rows[nRow].Cells[COL_SRC_FLD].Value.ToString();

            string sDestTable = this.m_Ugrid.Rows[nRow].Cells[COL_DST_TBL].Value.ToString();
            string sDestField = this.m_Ugrid.Rows[nRow].Cells[COL_DST_FLD].Value.ToString();

            int iTableMap = m_settings.CurrentPackageRec.DTSPackage.SearchTableMapping(sSourceTable, sDestTable);
            int iFieldMap = (m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[iTableMap] as DTSTableMapping).SearchMapping(sSourceField, sDestField);

            return CustConverter.ToInt32E(((m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[iTableMap] as DTSTableMapping).m_vFieldMappings[iFieldMap] as DTSFieldMapping).m_strSrcUnit);
        }


        /// <summary>
        /// Uses the same two-step lookup as GetUnitIdOfSelectedMap and stores the id as decimal
        /// text, the form that ShowMappingInfo and GetUnitIdOfSelectedMap parse back.
        /// </summary>
        private void SetUnitIdOfSelectedMap(int nRow, int iUnitId)
        {
            string sSourceTable = this.m_Ugrid.Rows[nRow].Cells[COL_SRC_TBL].Value.ToString();
            string sSourceField = this.m_Ugrid.Rows[nRow].Cells[COL_SRC_FLD].Value.ToString();

            string sDestTable = this.m_Ugrid.Rows[nRow].Cells[COL_DST_TBL].Value.ToString();
            string sDestField = this.m_Ugrid.Rows[nRow].Cells[COL_DST_FLD].Value.ToString();

            int iTableMap = m_settings.CurrentPackageRec.DTSPackage.SearchTableMapping(sSourceTable, sDestTable);
            int iFieldMap = (m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[iTableMap] as DTSTableMapping).SearchMapping(sSourceField, sDestField);

            ((m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[iTableMap] as DTSTableMapping).m_vFieldMappings[iFieldMap] as DTSFieldMapping).m_strSrcUnit = iUnitId.ToString();
        }

    }
}
