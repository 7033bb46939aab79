/*
 * Declares one contract: implementers provide a parameterless method that rebuilds their tree
 * node.
 */
namespace GALMETRA.DataManagement.TrendAnalysis
{
    public interface ITreeReload
    {
        void RebuildTreeNode();
    }
}
