/*
 * Contract for a view that returns a TemplateExcelTableMapping.
 */
namespace GALMETRA.DataManagement.QuickChecker {
    public interface ITemplateMappingView {

        TemplateExcelTableMapping GetTableMapping();
    }
}
