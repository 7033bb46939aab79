/*
 * Describes how one Excel sheet feeds one template table: the sheet name, the header and first
 * data rows, and a list of per-column field mappings. Lookups by Excel or template name ignore
 * case and return the first match, and MappingCompleted gathers every problem into one message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALMETRA.DataManagement.EDDTemplate;
using GALMETRA.DataManagement.QuickChecker.Properties;

namespace GALMETRA.DataManagement.QuickChecker
{
    public class TemplateExcelTableMapping
    {
        private string m_templateTableAlias = string.Empty;

        /// <summary>
        /// Alias of whatever template is used. Defaults to template table name.
        /// </summary>
        public string TemplateTableAlias
        {
            get {
                if (string.IsNullOrWhiteSpace(m_templateTableAlias))
                {
                    return TemplateTableName;
                }
                return m_templateTableAlias;
            }
            set { m_templateTableAlias = value; }
        }

        public string TemplateTableName { get; set; }
        public string ExcelTableName { get; set; }
        public int ExcelHeaderRow { get; set; }
        public int ExcelStartDataRow { get; set; }

        public List<TemplateExcelFieldMapping> FieldsMapping { get; set; }

        /// <summary>
        /// Matches the template column's Name, not its FullColumnName, ignoring case; returns null
        /// when FieldsMapping is unset or nothing matches.
        /// </summary>
        public TemplateExcelFieldMapping this[string templateFieldName]
        {
            get
            {
                if (FieldsMapping == null)
                {
                    return null;
                }
                return FieldsMapping.Where(c => c.TemplateField.Name.Equals(templateFieldName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            }

        }

        /// <summary>
        /// The header is on row 1 and data starts on row 2 unless changed; FieldsMapping stays null
        /// until assigned.
        /// </summary>
        public TemplateExcelTableMapping()
        {   //some defaults
            ExcelHeaderRow = 1;
            ExcelStartDataRow = 2;
        }

        /// <summary>
        /// Returns the template column of the first field mapping whose ExcelFieldName equals the
        /// given name, ignoring case, or null. ImportData calls it only after
        /// ContainsExcelFieldName, which applies the same test.
        /// </summary>
        public TemplateColumn GetTemplateColumnMappedTo(string excelColumnName)
        {
            if (FieldsMapping == null)
            {
                return null;
            }
            TemplateExcelFieldMapping mappingToReturn = FieldsMapping.Where(c => c.ExcelFieldName.Equals(excelColumnName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

            if (mappingToReturn == null)
            {
                return null;
            }
            return mappingToReturn.TemplateField;
        }

        public bool ContainsExcelFieldName(string excelFieldName)
        {
            if (FieldsMapping == null)
            {
                return false;
            }
            return FieldsMapping.Where(c => c.ExcelFieldName.Equals(excelFieldName, StringComparison.OrdinalIgnoreCase)).Count() > 0;
        }


        /// <summary>
        /// Appends one line per problem: a missing sheet name, a missing template table, no field
        /// list, and each required template column whose Excel name is blank. Optional unmapped
        /// columns are not reported. Returns true only when nothing was appended; for example, a
        /// blank ExcelTableName plus one unmapped required field gives two lines and false.
        /// </summary>
        public bool MappingCompleted(out string errorMessage)
        {
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrWhiteSpace(ExcelTableName))
            {
                sb.AppendLine(Resources.ExcelTableNameMissingInMapping);
            }

            if (string.IsNullOrWhiteSpace(TemplateTableName))
            {
                sb.AppendLine(Resources.TemplateTableNameMissingInMapping);
            }

            if (FieldsMapping == null)
            {
                sb.AppendLine(Resources.NoFieldsMapped);    
            }
            else
            {
                foreach (var fieldMap in FieldsMapping)
                {
                    if (fieldMap.TemplateField.IsRequired && string.IsNullOrWhiteSpace(fieldMap.ExcelFieldName))
                    {
                        sb.AppendLine(string.Format(Resources.FieldNotMapped, fieldMap.TemplateField.ColumnName));
                    }
                }
            }

            errorMessage = sb.ToString();
            return sb.Length == 0;
        }
    }
}
