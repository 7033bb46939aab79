using System.Data;
using System.Linq;

namespace GALMETRA.DataManagement.QueryBuilder
{
    /// <summary>
    /// An object for a data set to be shown under the query builder tool
    /// </summary>
    public interface IQueryResultsView
    {
        /// <summary>
        /// Execute the given query and show the results
        /// </summary>
        void ExecuteQuery(GALMETRA.DataManagement.Core.IQueryRecord query);

        /// <summary>
        /// Clear the data set from the view
        /// </summary>
        void ClearView();

        /// <summary>
        /// Update the controls based on whether or not the query builder is enabled and whether or not the project is closing.
        /// </summary>
        void UpdateControls(bool enabled, bool projectClosing);

        /// <summary>
        /// The current data table that is displayed in the grid.
        /// </summary>
        DataTable CurrentDataQuery { get; }
    }
}
