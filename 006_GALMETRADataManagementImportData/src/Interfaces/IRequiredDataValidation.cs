/*
 * Adds a settable required flag to the IDataValidation contract.
 */
namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    public interface IRequiredDataValidation : IDataValidation
    {
        bool IsRequired { get; set; }
    }
}
