/*
 * Adds a settable numeric flag to the IDataValidation contract.
 */
namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    public interface INumericDataValidation : IDataValidation
    {
        bool IsNumeric { get; set; }
    }
}
