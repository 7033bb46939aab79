/*
 * Declares a paged sample list. Data holds the rows, CurrentPage and TotalPages track position,
 * and each GoTo method returns a bool. ReloadList can take WhereCondition filters, ListRefreshed
 * signals a refresh, and the Select methods move the sample selection.
 */
namespace GALMETRA.DataManagement.Chemistry.Services
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using GALMETRA.DataManagement.Common;
    using GALMETRA.DataManagement.Core;
    using GALMETRA.DataManagement.Core.Services;
    using GALMETRA.DataManagement.Data;
    using GALMETRA.DataManagement.Core.Data;
    using GALMETRA.DataManagement.Data.KnownSchema;

    public interface ISampleListService
    {
        event EventHandler ListRefreshed;

        int CurrentPage { get; }

        int TotalPages { get; }

        DataTable Data { get; }

        bool GoToFirstPage();

        bool GoToPreviousPage();

        bool GoToNextPage();

        bool GoToLastPage();

        bool GoToPage(int page);

        void ReloadList();

        /// <summary>
        /// The overload with conditions filters the reloaded list.
        /// </summary>
        void ReloadList(List<WhereCondition> conditions);

        void SelectNextSample();

        void SelectPreviousSample();

        void SelectFirstSample();

        void SelectLastSample();
    }
}
