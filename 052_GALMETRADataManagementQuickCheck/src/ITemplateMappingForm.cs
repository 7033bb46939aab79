/*
 * Contract for a form receiving one table mapping with a DataSet, header and data row indices, and
 * table and sheet names.
 */
using System.Data;

namespace GALMETRA.DataManagement.QuickChecker {
    public interface ITemplateMappingForm {
        void UpdateMappingView(TemplateExcelTableMapping mapping, DataSet excelStructure, int headerRow, int startDataRow, string templateTableName, string excelSheetName);
    }
}
