/*
 * Adds a settable array of allowed string values to IDataValidation.
 */
namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    public interface IPossibleValules : IDataValidation
    {
        string[] values { get; set; }
    }
}
