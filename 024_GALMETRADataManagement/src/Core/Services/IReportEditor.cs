/*
 * Report editor that accepts collections of tools to add.
 */
namespace GALMETRA.DataManagement.Core.Services
{
    public interface IReportEditor
    {
        void AddTools(IReportToolCollection tools);        
    }
}
