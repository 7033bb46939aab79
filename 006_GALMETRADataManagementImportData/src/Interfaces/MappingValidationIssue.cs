/*
 * Kinds of mapping issue; None is zero, so default(MappingValidationIssue) means no issue.
 */
namespace GALMETRA.DataManagement.ImportData.Interfaces
{
    public enum MappingValidationIssue
    {
        None = 0,
        Mapping,
        StationMissing
    }
}
