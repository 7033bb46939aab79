/*
 * Gathers the table mappings proposed for one template and workbook, together with both file
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALMETRA.DataManagement.QuickChecker
{
    public class TemplateExcelMappingCollection
    {
        public List<TemplateExcelTableMapping> Mappings { get; set; }
        public string ExcelFileName { get; set; }
        public string TemplateFileName { get; set; }

        public TemplateExcelTableMapping this[string TemplateName]
        {
            get {
                if (Mappings == null)
                {
                    return null;
                }
                // Finds a mapping by template table name, ignoring case, and returns the first
                // match, or null when Mappings is unset or nothing matches.
                return Mappings.Where(c => c.TemplateTableName.Equals(TemplateName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            }

        }
    }


}
