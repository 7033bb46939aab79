/*
 * Turns a FileImportResult into display text; values not listed here become "Unknown".
 */
namespace GALMETRA.DataManagement.Core.Import
{
    public static class FileImportResultExtensions
    {

        public static string GetDescription(this FileImportResult result)
        {
            switch (result)
            {
                case FileImportResult.Success: return "Success";
                case FileImportResult.MappingError: return "Mapping Error";

                default: return "Unknown";
            }
        }
    }
}
