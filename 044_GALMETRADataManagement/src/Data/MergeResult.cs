/*
 * Reports whether a merge changed the target; returned by Merge on mergeable items.
 */
namespace GALMETRA.DataManagement.Data
{
    public enum MergeResult
    {
        NoChanges,

        Changes
    }
}
