/*
 * Declares paged station listing: current page, total pages and the page DataTable, navigation
 * calls, reloads with optional WhereCondition filters, and events around page changes.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    public interface IStationListService
    {
        /// <summary>
        /// The changing event carries PageChangingEventArgs, while the changed event carries plain
        /// EventArgs.
        /// </summary>
        event EventHandler<PageChangingEventArgs> StationPageChanging;
        event EventHandler StationPageChanged;

        int CurrentPage { get; }
        int TotalPages { get; }
        DataTable Data { get; }

        /// <summary>
        /// Each navigation call returns a bool instead of throwing, so callers check it.
        /// </summary>
        bool GoToFirstPage();
        bool GoToPreviousPage();
        bool GoToNextPage();
        bool GoToLastPage();
        bool GoToPage(int page);

        void ReloadList();
        void ReloadList(List<WhereCondition> conditions);
    }
}
