/*
 * Adds a settable uniqueness flag to the IDataValidation contract.
 */
namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    public interface IUniqueDataValidation : IDataValidation
    {
        bool IsUnique { get; set; }
    }
}
