/*
 * Pairs one template column with the Excel column name that feeds it; a blank name means the
 * column is not mapped.
 */
using GALMETRA.DataManagement.EDDTemplate;

namespace GALMETRA.DataManagement.QuickChecker
{
    public class TemplateExcelFieldMapping
    {
        public TemplateColumn TemplateField { get; set; }

        public string ExcelFieldName { get; set; }
    }
}
