/*
 * Generic contract for merging one item into another and testing subset containment.
 */
namespace GALMETRA.DataManagement.Data
{
    public interface IMergable<T>
    {
        MergeResult Merge(T item);

        bool ContainsSubset(T item);
    }
}
