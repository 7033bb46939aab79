using System;
using System.Collections.Generic;
using System.Data;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    using GALMETRA.DataManagement.Core;

    /// <summary>
    /// An interface for paging through very large result sets in a database with the ability
    /// to navigate that "list".
    /// </summary>
    public interface ISampleListService
    {
        /// <summary>
        /// Raised when the list is refreshed. Data holds only the current page, so handlers should
        /// read Data again rather than keep rows from an earlier page.
        /// </summary>
        event EventHandler ListRefreshed;

        /// <summary>
        /// Gets the current page of the result set.
        /// </summary>
        int CurrentPage { get; }

        /// <summary>
        /// Gets the total number of pages in this result set.
        /// </summary>
        int TotalPages { get; }

        /// <summary>
        /// The data table representing the current page of data.
        /// </summary>
        DataTable Data { get; }

        /// <summary>
        /// Sets the current page to the first page and fills the data table with that page of data.
        /// </summary>
        /// <returns>True, if refreshed.</returns>
        bool GoToFirstPage();

        /// <summary>
        /// Attempts to go to the previous page, and then fills the data table with that page of data.
        /// </summary>
        /// <returns>True, if the page changed and data table modified.</returns>
        bool GoToPreviousPage();

        /// <summary>
        /// Attempts to go to the next page, and then fills the data table with that page of data.
        /// </summary>
        /// <returns>True, if the page changed and data table modified.</returns>
        bool GoToNextPage();

        /// <summary>
        /// Sets the current page to the last page and fills the data table with that page of data.
        /// </summary>
        /// <returns>True, if refreshed.</returns>
        bool GoToLastPage();

        /// <summary>
        /// Sets the current page to the specified page and fills the data table with that page of data.
        /// </summary>
        /// <param name="page">The page to which to go.</param>
        /// <returns>True, if refreshed.</returns>
        bool GoToPage(int page);

        /// <summary>
        /// Refreshes the list from the beginning, all results.
        /// </summary>
        void ReloadList();

        /// <summary>
        /// Reloads the list using the given conditions filter.
        /// </summary>
        /// <param name="conditions">An optional list of conditions on which to filter this list.</param>
        void ReloadList(List<WhereCondition> conditions);

        /// <summary>
        /// Selects the next sample in the list, wrapping to the end as needed.
        /// </summary>
        void SelectNextSample();

        /// <summary>
        /// Selects the previous sample in the list, wrapping to the beginning as needed.
        /// </summary>
        void SelectPreviousSample();

        /// <summary>
        /// Selects the first sample in the list.
        /// </summary>
        void SelectFirstSample();

        /// <summary>
        /// Selects the last sample in the list.
        /// </summary>
        void SelectLastSample();
    }
}
