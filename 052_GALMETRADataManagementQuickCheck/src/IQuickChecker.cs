/*
 * Contract for a checker that populates a view from mappings, confirms them against a DataSet, and
 * exports grids.
 */
using System.Data;

namespace GALMETRA.DataManagement.QuickChecker {
    public interface IQuickChecker {

        void PopulateView(TemplateExcelMappingCollection mapping);

        /// <summary>
        /// Mappings is passed by ref, so an implementation may replace the caller's collection.
        /// </summary>
        bool GetMappingConfirmation(ref TemplateExcelMappingCollection mappings, DataSet excelStructure);

        bool ExportGridsToExcel(string workbookPath, bool useDBNameInsteadOfHeader, bool exportValueList);
    }
}
