using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Query Interface
    /// </summary>
    public interface IQueryRecord : IGroupedItem, IExecutable
    {
        /// <summary>
        /// Project associated to this query
        /// </summary>
        int ProjectId { get; set; }

        /// <summary>
        /// XML text representation of the query.
        /// </summary>
        string Xml { get; set; }

        /// <summary>
        /// Clone the query
        /// </summary>
        /// <returns>Another instance of IQueryRecord for supplied query</returns>
        IQueryRecord Clone();
    }
}
