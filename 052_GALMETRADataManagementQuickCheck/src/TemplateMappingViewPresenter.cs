/*
 * Presents a grid that pairs each template field with an Excel column name, fills it automatically
 * by matching names, and writes the chosen columns back into the mapping object.
 * GetDataTableMapping must run first, because it stores the mapping and the grid table that
 * TryAutoMap and GetMapping later rely on. ExcelStructure must be set before sheets, columns or
 * row counts are looked up. Row counts per sheet are cached after the first successful lookup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.DataSourceReader;
using GALMETRA.DataManagement.QuickChecker.Properties;

namespace GALMETRA.DataManagement.QuickChecker
{
    public class TemplateMappingViewPresenter
    {
        public const string TEMPLATE_FIELD_NAME = "TemplateFieldName";
        public const string EXCEL_COLUMN_NAME = "ExcelColumnName";
        public const string MAPPING_REQUIRED = "mappingRequired";

        private ITemplateMappingView View { get; set; }
        public DataSet ExcelStructure { get; set; }
        /// <summary>
        /// Cache for GetMaxRecords, keyed by the table name exactly as the caller passed it.
        /// </summary>
        private Dictionary<string, int> m_tableNameNRecords = new Dictionary<string, int>();
        private TemplateExcelTableMapping m_mapping;
        private DataTable m_dataTable;
        
        public TemplateMappingViewPresenter(ITemplateMappingView view)
        {
            View = view;
            m_mapping = null;
        }

        public DataTable GetDataTableMapping(TemplateExcelTableMapping mapping)
        {
            // Kept so that TryAutoMap and GetMapping can resolve each grid row back to its field
            // mapping through the mapping's name indexer.
            m_mapping = mapping;
            //do not want user to change it so disable caption for realted fieldds
            DataTable dataTable = new DataTable();
            DataColumn mappingRequired = dataTable.Columns.Add(MAPPING_REQUIRED, typeof(bool));
            // The required flag and the field name are read-only, so only the Excel column cell
            // can be edited in the grid.
            mappingRequired.ReadOnly = true;
            DataColumn templateFieldName = dataTable.Columns.Add(TEMPLATE_FIELD_NAME, typeof(string));
            templateFieldName.ReadOnly = true;
            templateFieldName.Caption = Resources.TemplateFieldName;
            dataTable.Columns.Add(EXCEL_COLUMN_NAME, typeof(string)).Caption = Resources.ExcelFileName;
            foreach (TemplateExcelFieldMapping fieldMapping in mapping.FieldsMapping)
            {
                DataRow rr = dataTable.NewRow();
                rr[MAPPING_REQUIRED] = fieldMapping.TemplateField.IsRequired;
                rr[TEMPLATE_FIELD_NAME] = fieldMapping.TemplateField.Name;
                rr[EXCEL_COLUMN_NAME] = fieldMapping.ExcelFieldName;
                dataTable.Rows.Add(rr);
            }
            m_dataTable = dataTable;
            return dataTable;
        }

        public List<string> GetExcelSheetNames()
        {
            List<string> sheets = new List<string>();
            foreach (DataTable json in ExcelStructure.Tables)
            {
                sheets.Add(json.TableName);
            }
            return sheets;
        }

        public void TryAutoMap(string tableName)
        {
            // The list holds an empty entry first and the resource entry last, but these only
            // match a field whose name equals one of them.
            List<string> headersInExcel = GetExcelColumnNames(tableName);
            foreach (DataRow rr in m_dataTable.Rows)
            {
                string templateFieldAlias = rr[TEMPLATE_FIELD_NAME].ToString();
                TemplateExcelFieldMapping fieldMapping = m_mapping[templateFieldAlias];
                // A header matching the field's ColumnName wins over one matching the grid's field
                // name. The cell takes the header's own casing, so ColumnName "Depth" with header
                // "DEPTH" stores "DEPTH". Rows matching neither keep their current value.
                if (headersInExcel.Contains(fieldMapping.TemplateField.ColumnName, StringComparer.OrdinalIgnoreCase))
                {
                    rr[EXCEL_COLUMN_NAME] = headersInExcel.Where(oo => oo.Equals(fieldMapping.TemplateField.ColumnName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                }
                else if (headersInExcel.Contains(templateFieldAlias, StringComparer.OrdinalIgnoreCase))
                {
                    rr[EXCEL_COLUMN_NAME] = headersInExcel.Where(oo => oo.Equals(templateFieldAlias, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                }
            }
            // Marks the auto-mapped values as unchanged, so they become the grid's new baseline.
            m_dataTable.AcceptChanges();
        }

        /// <summary>
        /// get excel column names
        /// </summary>
        public List<string> GetExcelColumnNames(string excelSheetName)
        {
            if (ExcelStructure == null)
            {
                throw new ArgumentNullException("Please set mapping before getting excel column names");
            }
            List<string> columns = new List<string>();
            // The sheet's columns sit between a leading empty string and a trailing resource text.
            // An unknown sheet name yields just these two entries.
            columns.Add(string.Empty);
            if (ExcelStructure.Tables.Contains(excelSheetName))
            {
                foreach (DataColumn column in ExcelStructure.Tables[excelSheetName].Columns)
                {
                    columns.Add(column.ColumnName);
                }
            }
            columns.Add(Resources.AddEmptyColumn);
            return columns;
        }

        public void ClearGridMapping(ref DataTable dataTable)
        {
            foreach (DataRow r in dataTable.Rows)
            {
                // Every row is reset to an empty string, and the changes are then accepted as the
                // new baseline.
                r[EXCEL_COLUMN_NAME] = string.Empty;
            }
            dataTable.AcceptChanges();
        }

        public bool IsAnyMapping(DataTable dataTable)
        {
            foreach (DataRow r in dataTable.Rows)
            {
                // A cell holding only whitespace counts as unmapped.
                if (!string.IsNullOrWhiteSpace(r[EXCEL_COLUMN_NAME].ToString()))
                    return true;
            }
            return false;
        }

        public TemplateExcelTableMapping GetMapping(DataTable dataTable)
        {
            if (m_mapping == null)
            {
                throw new ArgumentNullException("m_mapping should not be null at this point. review the code workflow!");
            }
            // The Excel table name comes from the passed table's TableName, not from any selected
            // sheet.
            m_mapping.ExcelTableName = dataTable.TableName;
            foreach (DataRow r in dataTable.Rows)
            {
                // Every row's cell text overwrites the field's ExcelFieldName, including empty
                // text for unmapped rows.
                m_mapping[r[TEMPLATE_FIELD_NAME].ToString()].ExcelFieldName = r[EXCEL_COLUMN_NAME].ToString();
            }
            return m_mapping;
        }

        public int GetMaxRecords(string tableName)
        {
            // Only cached names skip the scan. The scan itself compares names without regard to
            // case.
            if (!m_tableNameNRecords.ContainsKey(tableName))
            {
                foreach (DataTable t in ExcelStructure.Tables)
                {
                    if (t.TableName.Equals(tableName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (t.ExtendedProperties.Contains(ExcelReader.NUMBER_OF_ROWS))
                        {
                            int maxRecords = Convert.ToInt32(t.ExtendedProperties[ExcelReader.NUMBER_OF_ROWS]);
                            // The count is raised to at least 2: a stored count of 0 returns and
                            // caches 2.
                            if (maxRecords < 2)
                            {
                                maxRecords = 2;
                            }
                            m_tableNameNRecords.Add(tableName, maxRecords);
                            return maxRecords;
                        }
                    }
                }
                // With no matching table, or no row-count property on it, 2 is returned without
                // caching, so the next call scans again.
                return 2;
            }
            else
            {
                return m_tableNameNRecords[tableName];
            }
        }
    }
}
