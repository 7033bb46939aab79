using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Interface;

namespace GALMETRA.DataManagement.QueryBuilder
{
    /// <summary>
    /// Defines the expected behaviour of the query builder user interface.
    /// </summary>
    public interface IQueryBuilderView : ICanCloseView
    {
        /// <summary>
        /// Enables/disables the UI controls.
        /// </summary>
        bool Enabled { set; }

        /// <summary>
        /// Clears the user interface.
        /// </summary>
        void ClearForm();

        /// <summary>Shows details of an error to the user.</summary>
        /// <param name="message">The message.</param>
        void ShowSQLError(string message);

        /// <summary>
        /// Creates a new query .
        /// </summary>
        bool CreateNewQuery();

        /// <summary>Opens the query.</summary>
        /// <param name="query">The query.</param>
        void OpenQuery(QueryItem query);

        /// <summary>Saves the query as.</summary>
        void SaveQueryAs();

        /// <summary>Initializes this instance.</summary>
        void Initialize();

        /// <summary>Refreshes the name of the query.</summary>
        void RefreshQueryName();

        /// <summary>Populates the station groups list.</summary>
        void PopulateStationGroupsList();
    }
}
