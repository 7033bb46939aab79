using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Core.Services
{
    /// <summary>
    /// The station list shown page by page: the stations of the active station group (all
    /// stations when none is active), in project coordinates, filtered by the list's conditions.
    /// </summary>
    public class StationListService : IStationListService
    {
        /// <summary>
        /// Rows per page: the page size the shell sets (ShellService.SetPageSize).
        /// </summary>
        private static int PageSize => DataAccess.Instance.PageSize;

        private readonly IStationService m_stations;
        private DataTable m_allRows;
        private List<WhereCondition> m_conditions;

        public event EventHandler<PageChangingEventArgs> StationPageChanging;
        public event EventHandler StationPageChanged;

        public StationListService(IStationService stations, IProjectionService projection, IQueryRecordService queries, ITemplateService template)
        {
            m_stations = stations;
            m_stations.ActiveStationGroupChanged += (sender, e) => ReloadList(m_conditions);
        }

        /// <summary>
        /// 0-based, as the pages of the grid that shows them.
        /// </summary>
        public int CurrentPage { get; private set; }

        public int TotalPages
        {
            get
            {
                if (m_allRows == null)
                    return 0;
                return Math.Max(1, (m_allRows.Rows.Count + PageSize - 1) / PageSize);
            }
        }

        public DataTable Data { get; private set; }

        public bool GoToFirstPage() { return GoToPage(0); }

        public bool GoToPreviousPage() { return GoToPage(CurrentPage - 1); }

        public bool GoToNextPage() { return GoToPage(CurrentPage + 1); }

        public bool GoToLastPage() { return GoToPage(TotalPages - 1); }

        /// <summary>
        /// False when the page does not exist or a handler of StationPageChanging cancels.
        /// </summary>
        public bool GoToPage(int page)
        {
            if (m_allRows == null)
                ReloadList(m_conditions);
            if (page < 0 || page >= TotalPages)
                return false;

            var changing = new PageChangingEventArgs();
            StationPageChanging?.Invoke(this, changing);
            if (changing.Cancel)
                return false;

            ShowPage(page);
            StationPageChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public void ReloadList()
        {
            ReloadList(m_conditions);
        }

        public void ReloadList(List<WhereCondition> conditions)
        {
            m_conditions = conditions;
            IStationGroup group = m_stations.ActiveStationGroup ?? m_stations.AllStationsGroup;
            DataTable table = m_stations.GetGroupStationsData(group, true) ?? new DataTable();

            string filter = BuildRowFilter(conditions);
            if (!string.IsNullOrEmpty(filter))
            {
                var view = new DataView(table) { RowFilter = filter };
                table = view.ToTable();
            }
            m_allRows = table;

            ShowPage(Math.Min(CurrentPage, TotalPages - 1));
            StationPageChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ShowPage(int page)
        {
            CurrentPage = page;
            DataTable pageData = m_allRows.Clone();
            foreach (DataRow row in m_allRows.Rows.Cast<DataRow>().Skip(page * PageSize).Take(PageSize))
                pageData.ImportRow(row);
            pageData.AcceptChanges();
            pageData.SetDataBaseRecordNumber(m_allRows.Rows.Count);
            Data = pageData;
        }

        /// <summary>
        /// The conditions as a DataView filter: "[Field] op 'value'" joined by each condition's
        /// logic link (the last link is not used), with the conditions' brackets.
        /// </summary>
        public static string BuildRowFilter(List<WhereCondition> conditions)
        {
            if (conditions == null || conditions.Count == 0)
                return null;

            var filter = new StringBuilder();
            for (int i = 0; i < conditions.Count; i++)
            {
                WhereCondition condition = conditions[i];
                filter.Append(condition.LeftBracket);
                filter.AppendFormat("[{0}] {1} '{2}'", condition.FieldName, condition.Operation, (condition.Value ?? string.Empty).Replace("'", "''"));
                filter.Append(condition.RightBracket);
                if (i < conditions.Count - 1)
                    filter.Append(' ').Append(condition.LogicLink).Append(' ');
            }
            return filter.ToString();
        }
    }
}
