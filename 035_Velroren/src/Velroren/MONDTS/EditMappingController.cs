/*
 * Backs the mapping editor. It owns the grid helper that shows the current package's mappings and
 * loads units into the shared settings. It also reads, saves or deletes the one file-type package
 * stored under the fixed name "MONFilePackage" for the current project. AddMappingInfoInGrid
 * rejects unusable destinations before changing EnvSettings.CurrentPackageRec and redrawing the
 * grid. ValidateMappingInfo collects every rule violation into one message, shows it and returns
 * false. Init must run before the other calls, and GetPackage reads from the database only once
 * until CheckMappingInfo resets it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.Common;

namespace Velroren.MONDTS
{
    public class EditMappingController
    {
        private UltraGrid m_Ugrid;
        private EnvSettings m_settings;
        private MappingGridControl m_MappingGridCtrl;
        private MON_UnitManager m_unitManager = new MON_UnitManager();
        private DTSPackageDBHandle m_DTSPkgDB = new DTSPackageDBHandle();
        private bool m_bGetDBDefOk = true;
        /// <summary>
        /// Once a unit load fails, this turns false and LoadUnit does not try again.
        /// </summary>
        private bool m_bGetUnitOk = true;
        /// <summary>
        /// Makes GetPackage read only once; CheckMappingInfo clears it to force a reload.
        /// </summary>
        private bool m_bInitPkg = false;
        /// <summary>
        /// Tells SavePackage whether to update the stored row or insert a new one; GetPackage sets
        /// it from whether the loaded record carries the fixed package name.
        /// </summary>
        private bool m_bIsPkgExist = false;

        /// <summary>
        /// Must run before any other method. The unit manager, the package handle and the grid
        /// control all receive the same settings.
        /// </summary>
        public void Init(UltraGrid Ugrid, EnvSettings settings)
        {
            m_settings = settings;
            m_unitManager.Init(m_settings);
            m_DTSPkgDB.Init(m_settings);
            m_Ugrid = Ugrid;
            m_MappingGridCtrl = new MappingGridControl();
            m_MappingGridCtrl.Init(m_Ugrid, m_settings);
        }

        public EditMappingController()
        {
        }

        public MappingGridControl MappingGridCtrl
        {
            get
            {
                return m_MappingGridCtrl;
            }
        }

        public bool bGetDBDefOk
        {
            get
            {
                return m_bGetDBDefOk;
            }
            set
            {
                m_bGetDBDefOk = value;
            }
        }

        public bool bGetUnitOk
        {
            get
            {
                return m_bGetUnitOk;
            }
            set
            {
                m_bGetUnitOk = value;
            }
        }

        /// <summary>
        /// Checks run in a fixed order: station name, then primary keys for all table mappings,
        /// then not-null fields for all table mappings, then the Data channel rule. The messages
        /// therefore appear grouped by rule. Destination tables that the template does not know are
        /// skipped by the key and not-null checks. Returns true only when every check produces no
        /// text.
        /// </summary>
        public bool ValidateMappingInfo()
        {
            string strValidInfo = string.Empty;

            try
            {
                DTSPackage pkg = m_settings.CurrentPackageRec.DTSPackage;

                strValidInfo += CompareStationName();

                foreach (DTSTableMapping tableMapping in pkg.m_vTableMappings)
                {
                    Table table = BaseServices.TemplateService.Template.GetTableByName(tableMapping.m_strDstTableName);

                    if (table != null)
                    {
                        strValidInfo += ComparePrimaryKey(table, tableMapping);
                    }
                }
                
                foreach (DTSTableMapping tableMapping in pkg.m_vTableMappings)
                {
                    Table table = BaseServices.TemplateService.Template.GetTableByName(tableMapping.m_strDstTableName);

                    if (table != null)
                    {
                        strValidInfo += CompareNotNull(table, tableMapping);
                    }
                }

                strValidInfo += ExistChannelInMapping();

                if (!string.IsNullOrWhiteSpace(strValidInfo))
                {
                    GALMETRA.Common.Messaging.ShowInformationMessage(strValidInfo);
                    return false;
                }

                return true;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Builds a three-level tree of category, type and item from a new FileTemplate, replacing
        /// any existing nodes; every node gets the tag "-1".
        /// </summary>
        public void BuildFileTree(TreeView tv)
        {
            try
            {
                tv.Nodes.Clear();

                FileTemplate ft = new FileTemplate();

                for (int i = 0; i < ft.m_FileCtg.Count; i++)
                {
                    TreeNode nCtg = new TreeNode();

                    FileCategory ctg = ft.m_FileCtg[i] as FileCategory;

                    nCtg.Text = ctg.m_strCtgName;
                    nCtg.Tag = "-1";

                    for (int j = 0; j < ctg.m_FileTypes.Count; j++)
                    {
                        TreeNode nType = new TreeNode();

                        FileType type = ctg.m_FileTypes[j] as FileType;

                        nType.Text = type.m_strTypeName;
                        nType.Tag = "-1";

                        for (int k = 0; k < type.m_FileItems.Count; k++)
                        {
                            TreeNode nItem = new TreeNode();
                            FileItem item = type.m_FileItems[k] as FileItem;

                            nItem.Text = item.m_strItemName;
                            nItem.Tag = "-1";

                            nType.Nodes.Add(nItem);
                        }

                        nCtg.Nodes.Add(nType);
                    }

                    tv.Nodes.Add(nCtg);
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Loads units only when they are not yet loaded and no earlier attempt has failed. The
        /// manager is published to the settings only after a successful load, so a failed load
        /// leaves settings.UnitManager as it was.
        /// </summary>
        public void LoadUnit()
        {
            try
            {
                if (m_bGetUnitOk && !m_unitManager.bLoaded)
                {
                    m_bGetUnitOk = m_unitManager.LoadUnits();
                }

                if (m_bGetUnitOk)
                {
                    m_settings.UnitManager = m_unitManager;
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        public void ShowMappingInfoInGrid()
        {
            try
            {
                m_MappingGridCtrl.ShowMappingInfo();
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Three checks run in order, and each shows its own message and aborts the add. First, the
        /// destination must be the station table or a table with a screen_id field. Second, the
        /// mapping must not repeat an existing one. Third, the destination field must not be
        /// screen_id. Only then is the mapping added, creating the table mapping if needed, and the
        /// grid redrawn.
        /// </summary>
        public void AddMappingInfoInGrid(string SrcTableName, string SrcFieldName, string DstTableName, string DstFieldName)
        {
            try
            {
                if (!IsScreen_IDInDBTable(SrcTableName, SrcFieldName, DstTableName, DstFieldName))
                {
                    return;
                }

                if (IsRepeatMapInfo(SrcTableName, SrcFieldName, DstTableName, DstFieldName))
                {
                    return;
                }

                if (IsScreenIdInMapInfo(SrcTableName, SrcFieldName, DstTableName, DstFieldName))
                {
                    return;
                }

                m_settings.CurrentPackageRec.DTSPackage.AddMapping(SrcTableName, SrcFieldName, DstTableName, DstFieldName);

                m_MappingGridCtrl.ShowMappingInfo();
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        public void DeleteMappingInfoInGrid()
        {
            try
            {
                m_MappingGridCtrl.DeleteMappingInfo();
                m_MappingGridCtrl.ShowMappingInfo();
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// When the grid control reports the mapping as invalid, the stored package is deleted and
        /// reloaded. Because the row was just deleted, GetPackage gets a record with a null Name
        /// and marks it as not existing, so the next save inserts.
        /// </summary>
        public void CheckMappingInfo()
        {
            try
            {
                if (!m_MappingGridCtrl.CheckMappingInfo())
                {
                    DeletePackage(m_settings.CurrentPackageRec.Name);
                    m_bInitPkg = false;
                    GetPackage();
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Each actual run replaces CurrentPackageRec. The flag is set before the query, so a
        /// failed query is not retried until the flag is cleared.
        /// </summary>
        public void GetPackage()
        {
            if (m_bInitPkg)
            {
                return;
            }

            m_bInitPkg = true;

            try
            {
                m_settings.CurrentPackageRec = m_DTSPkgDB.GetPackage("MONFilePackage");

                if (m_settings.CurrentPackageRec.Name != null)
                {
                    if (m_settings.CurrentPackageRec.Name.Equals("MONFilePackage"))
                    {
                        m_bIsPkgExist = true;
                    }
                    else
                    {
                        m_bIsPkgExist = false;
                    }
                }
                else
                {
                    m_bIsPkgExist = false;
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Deletes only when a current record exists; the delete is limited to the current project
        /// and the handle's type code.
        /// </summary>
        public void DeletePackage(string pkgName)
        {
            if (m_settings.CurrentPackageRec != null)
            {
                m_DTSPkgDB.DeletePackage(pkgName);
            }
        }

        /// <summary>
        /// The identifying fields are stamped on CurrentPackageRec while pkg is what gets written.
        /// The stamped name, type and project therefore reach the database only when pkg is that
        /// same record.
        /// </summary>
        public void SavePackage(DTSPackageRec pkg)
        {
            try
            {
                if (m_settings.CurrentPackageRec != null)
                {
                    m_settings.CurrentPackageRec.DSType = DSType.FILE_Type;
                    m_settings.CurrentPackageRec.Description = "";
                    m_settings.CurrentPackageRec.Name = "MONFilePackage";
                    m_settings.CurrentPackageRec.Project = CoreServices.Project.CurrentProject.Id;

                    if (m_bIsPkgExist)
                    {
                        m_DTSPkgDB.UpdatePackage(pkg);
                      
                    }
                    else
                    {
                        // After the first insert, later saves take the update path.
                        m_DTSPkgDB.InsertPackage(pkg);
                        m_bIsPkgExist = true;
                    }
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        #region privates
        /// <summary>
        /// Returns true, rejecting the add, when the destination field is screen_id in any case. An
        /// unknown table or field ends in the catch and returns false, so the add goes on.
        /// </summary>
        private bool IsScreenIdInMapInfo(string SrcTable, string SrcField, string DstTable, string DstField)
        {
            string screenIdName = "screen_id";
            bool ret = false;

            try
            {
                Field field = BaseServices.TemplateService.Template.GetTableByName(DstTable).GetFieldByName(DstField);

                if (field != null)
                {
                    if (string.Compare(field.Name, screenIdName, true) == 0)
                    {
                        GALMETRA.Common.Messaging.ShowInformationMessage("[" + screenIdName + "] can not be mapped!");
                        ret = true;
                    }
                }
               
                return ret;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// For the same source and destination table pair, a second mapping to a destination field
        /// already used is rejected, whatever its source field. For example, if A→T maps X to F,
        /// then adding Y to F on A→T is refused.
        /// </summary>
        private bool IsRepeatMapInfo(string SrcTable, string SrcField, string DstTable, string DstField)
        {
            string strStnName = "[station].[Name]";

            for (int i = 0; i < m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings.Count; i++)
            {
                DTSTableMapping dTableMap = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[i] as DTSTableMapping;

                if (dTableMap.m_strSrcTableName.Equals(SrcTable) && dTableMap.m_strDstTableName.Equals(DstTable))
                {
                    for (int j = 0; j < dTableMap.m_vFieldMappings.Count; j++)
                    {
                        DTSFieldMapping dFiledMap = dTableMap.m_vFieldMappings[j] as DTSFieldMapping;

                        if (dFiledMap.m_dstFieldName.Equals(DstField))
                        {
                            GALMETRA.Common.Messaging.ShowInformationMessage("This same destination '" + DstField + "' field has already been mapped!");
                            return true;
                        }

                        if (dFiledMap.m_strSrcFieldName.Equals(SrcField) && dFiledMap.m_dstFieldName.Equals(DstField))
                        {
                            GALMETRA.Common.Messaging.ShowInformationMessage("This field has already been mapped!");
                            return true;
                        }
                    }
                }

                // This loop runs for every table mapping, not just the matching pair, so
                // "[station].[Name]" can be a destination only once across the whole package.
                for (int j = 0; j < dTableMap.m_vFieldMappings.Count; j++)//sign the last StationName
                {
                    DTSFieldMapping dFiledMap = dTableMap.m_vFieldMappings[j] as DTSFieldMapping;

                    if (DstField.Equals(strStnName) && dFiledMap.m_dstFieldName.Equals(DstField))
                    {
                        GALMETRA.Common.Messaging.ShowInformationMessage("Field " + strStnName + " has alread been mapped!");
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true for the station table in any case, or for a table with a screen_id field in
        /// any case. An unknown destination table returns false without a message.
        /// </summary>
        private bool IsScreen_IDInDBTable(string SrcTable, string SrcField, string DstTable, string DstField)
        {
            try
            {
                Table tabTemp = BaseServices.TemplateService.Template.GetTableByName(DstTable);
                if (tabTemp != null)
                {
                    if (string.Compare(tabTemp.Name, "station", true) != 0)
                    {
                        foreach (Field fld in tabTemp.Fields)
                        {
                            if (string.Compare(fld.Name, "screen_id", true) == 0)
                            {
                                return true;
                            }
                        }

                        GALMETRA.Common.Messaging.ShowInformationMessage("Please select Table including Screen_ID field!");

                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        #endregion

        #region Validate Mapping Info
        /// <summary>
        /// Returns empty text when some table mapping to "station" has a field mapping whose
        /// destination is "Name", both compared case-insensitively. Otherwise it returns the fixed
        /// message, which has no trailing newline.
        /// </summary>
        private string CompareStationName()
        {
            string strMapping = "Station.name does not exist in mapping information!";
            try
            {
                foreach (DTSTableMapping tableMapping in m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings)
                {
                    if (tableMapping.m_strDstTableName.Equals("station", StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (DTSFieldMapping fieldMapping in tableMapping.m_vFieldMappings)
                        {
                            if (fieldMapping.m_dstFieldName.Equals("Name", StringComparison.OrdinalIgnoreCase))
                            {
                                return string.Empty;
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                throw err;
            }
            return strMapping;
        }

        /// <summary>
        /// Lists, one line each, the destination table's primary key fields that are not mapped.
        /// Fields that are screen_id, a station id or a station foreign key are exempt.
        /// </summary>
        private string ComparePrimaryKey(Table mDBTbDef, DTSTableMapping mDTSTbMap)
        {
            string strPriKey = string.Empty;
            try
            {
                foreach (Field field in mDBTbDef.PrimaryKeyFields)
                {
                    if (string.Compare(field.Name, "screen_id", true) != 0
                        && !field.IsStationID()
                        && !field.IsStationFK()
                        && !IsFieldInMapInfo(field.Name, mDTSTbMap))
                    {
                        strPriKey += "Table Mapping: [" + mDTSTbMap.m_strSrcTableName + "]-->[" + mDTSTbMap.m_strDstTableName+ "] does not contain Primary Key Field [" + field.Name + "] !" + System.Environment.NewLine;
                    }
                }
            }
            catch (Exception err)
            {
                throw err;
            }
            return strPriKey;
        }

        /// <summary>
        /// Same rule as the primary-key check, but for fields that are non-nullable and not
        /// identity columns.
        /// </summary>
        private string CompareNotNull(Table mDBTbDef, DTSTableMapping mDTSTbMap)
        {
            string strNotNull = string.Empty;
            try
            {
                foreach (Field field in mDBTbDef.Fields)
                {
                    if (!field.Nullable
                        && !field.Identity
                        && !field.IsStationID()
                        && !field.IsStationFK()
                        && !field.Name.Equals("screen_id", StringComparison.OrdinalIgnoreCase)
                        && !IsFieldInMapInfo(field.Name, mDTSTbMap))
                    {
                        strNotNull += "Table Mapping: [" + mDTSTbMap.m_strSrcTableName + "]-->[" + mDTSTbMap.m_strDstTableName + "] does not contain Not NULL Field [" + field.Name + "] !" + System.Environment.NewLine;
                    }
                }
            }
            catch (Exception err)
            {
                throw err;
            }
            return strNotNull;
        }

        /// <summary>
        /// Matches destination field names exactly and case-sensitively, unlike the
        /// case-insensitive screen_id comparisons elsewhere.
        /// </summary>
        private bool IsFieldInMapInfo(string fieldName, DTSTableMapping mDTSTbMap)
        {
            try
            {
                foreach (DTSFieldMapping fieldMap in mDTSTbMap.m_vFieldMappings)
                {
                    if (fieldMap.m_dstFieldName.Equals(fieldName))
                    {
                        return true;
                    }
                }
            }
            catch (Exception err)
            {
                throw err;
            }
            return false;
        }

        /// <summary>
        /// Every table mapping whose source table is "Data" in any case must have a field with a
        /// configured channel name as its source, and one with "Data_DateTime" as its source; both
        /// comparisons ignore case. For example, a Data mapping with only Data_DateTime adds just
        /// the channel message. A separate message is added when no Data mapping exists at all.
        /// </summary>
        private string ExistChannelInMapping()
        {
            string strChann = string.Empty;
            try
            {
                bool bDataTable = false;
                // The mapping count is read once, before the loop starts.
                for (int i = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings.Count, j = 0; j < i; j++)
                {
                    DTSTableMapping tableMapping = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[j] as DTSTableMapping;
                    if (string.Compare(tableMapping.m_strSrcTableName, "Data", true) == 0)
                    {
                        bDataTable = true;
                        bool bChannelExist = false;
                        bool bDateTimeExist = false;
                        for (int m = 0; m < tableMapping.m_vFieldMappings.Count; m++)
                        {
                            DTSFieldMapping fieldMapping = tableMapping.m_vFieldMappings[m] as DTSFieldMapping;
                            for (int n = 0; n < m_settings.ChannelName.Length; n++)
                            {
                                if (string.Compare(fieldMapping.m_strSrcFieldName, m_settings.ChannelName[n], true) == 0)
                                {
                                    bChannelExist = true;
                                }
                            }

                            if (string.Compare(fieldMapping.m_strSrcFieldName, "Data_DateTime", true) == 0)
                            {
                                bDateTimeExist = true;
                            }
                        }

                        if (!(bChannelExist && bDateTimeExist))
                        {
                            if (!bChannelExist)
                            {
                                strChann += "There must be at least one selected \'Channel\' in mapping of " + tableMapping.m_strSrcTableName + "->" + tableMapping.m_strDstTableName + System.Environment.NewLine;                             
                            }

                            if (!bDateTimeExist)
                            {
                                strChann += "There must be at least one selected \'Data_DateTime\' in mapping of " + tableMapping.m_strSrcTableName + "->" + tableMapping.m_strDstTableName + System.Environment.NewLine;                             
                            }
                        }
                    }
                }

                if (!bDataTable)
                {
                    strChann += "There must be \'Data\' table selected in mapping information!" + System.Environment.NewLine;
                }
            }
            catch (Exception err)
            {
                throw err;
            }
            return strChann;
        }
        #endregion Validate Mapping Info
    }
}
