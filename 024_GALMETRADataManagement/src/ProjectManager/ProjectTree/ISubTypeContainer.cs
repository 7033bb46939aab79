using System;

namespace GALMETRA.DataManagement.ProjectManager.ProjectTree
{
    /// <summary>
    /// A project tree node that tells which item type it holds, so drag and drop only moves items
    /// between folders of the same type.
    /// </summary>
    public interface ISubTypeContainer
    {
        /// <summary>
        /// The item type of the tree the node belongs to.
        /// </summary>
        Type GetSubType();

        bool IsFolder { get; }

        /// <summary>
        /// The item (or folder) the node stands for.
        /// </summary>
        object ObjectOfSubType { get; }
    }
}
