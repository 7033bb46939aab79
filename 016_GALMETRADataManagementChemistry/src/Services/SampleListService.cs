using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Infrastructure.Library;

namespace GALMETRA.DataManagement.Chemistry.Services
{
    /// <summary>
    /// The sample list shown page by page: the samples of the active sample set (or station
    /// group), filtered by the list's conditions. The list is read again when the active set
    /// changes; pages hold the program's "maximum records to load" rows.
    /// </summary>
    internal class SampleListService : ISampleListService
    {
        private readonly ISampleService m_samples;
        private DataTable m_allRows;
        private IStationGroup m_loadedSet;
        private List<WhereCondition> m_conditions;

        public event EventHandler ListRefreshed;

        public SampleListService(ISampleService samples)
        {
            m_samples = samples;
        }

        private static int PageSize
        {
            get
            {
                int size = UserSettings.Default.HghMaximumRecordsToLoad;
                return size > 0 ? size : 1000;
            }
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
                {
                    return 0;
                }
                return Math.Max(1, (m_allRows.Rows.Count + PageSize - 1) / PageSize);
            }
        }

        public DataTable Data { get; private set; }

        public bool GoToFirstPage() { return GoToPage(0); }

        public bool GoToPreviousPage() { return GoToPage(CurrentPage - 1); }

        public bool GoToNextPage() { return GoToPage(CurrentPage + 1); }

        public bool GoToLastPage()
        {
            Load();
            return GoToPage(TotalPages - 1);
        }

        /// <summary>
        /// False when the page does not exist.
        /// </summary>
        public bool GoToPage(int page)
        {
            Load();
            if (page < 0 || page >= TotalPages)
            {
                return false;
            }
            ShowPage(page);
            return true;
        }

        public void ReloadList()
        {
            ReloadList(m_conditions);
        }

        public void ReloadList(List<WhereCondition> conditions)
        {
            m_conditions = conditions;
            m_allRows = null;
            Load();
            ShowPage(Math.Min(CurrentPage, TotalPages - 1));
        }

        public void SelectNextSample() { SelectRelative(1); }

        public void SelectPreviousSample() { SelectRelative(-1); }

        public void SelectFirstSample() { SelectAt(0); }

        public void SelectLastSample()
        {
            Load();
            SelectAt(m_allRows.Rows.Count - 1);
        }

        /// <summary>
        /// Reads the samples again when nothing is loaded or the active set is another one.
        /// </summary>
        private void Load()
        {
            IStationGroup set = m_samples.ActiveSampleSet;
            if (m_allRows != null && SameSet(set, m_loadedSet))
            {
                return;
            }
            m_loadedSet = set;
            DataTable table = set == null ? new DataTable() : (m_samples.GetSampleData(set) ?? new DataTable());
            string filter = StationListService.BuildRowFilter(m_conditions);
            if (!string.IsNullOrEmpty(filter) && table.Columns.Count > 0)
            {
                table = new DataView(table) { RowFilter = filter }.ToTable();
            }
            m_allRows = table;
            CurrentPage = 0;
        }

        private static bool SameSet(IStationGroup a, IStationGroup b)
        {
            if (a == null || b == null)
            {
                return a == b;
            }
            return a.Id == b.Id && a.IsStationGroup == b.IsStationGroup && a.Name == b.Name;
        }

        private void ShowPage(int page)
        {
            CurrentPage = Math.Max(page, 0);
            DataTable pageData = m_allRows.Clone();
            foreach (DataRow row in m_allRows.Rows.Cast<DataRow>().Skip(CurrentPage * PageSize).Take(PageSize))
            {
                pageData.ImportRow(row);
            }
            pageData.AcceptChanges();
            Data = pageData;
            ListRefreshed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Moves the selection by the offset from the first selected sample, wrapping around the
        /// whole list (across pages); with no selection it starts at the first sample.
        /// </summary>
        private void SelectRelative(int offset)
        {
            Load();
            int count = m_allRows.Rows.Count;
            if (count == 0)
            {
                return;
            }
            int index = IndexOf(m_samples.SelectedSamples.FirstOrDefault());
            index = index < 0 ? 0 : ((index + offset) % count + count) % count;
            SelectAt(index);
        }

        private int IndexOf(ISample sample)
        {
            if (sample == null || !m_allRows.Columns.Contains(KnownFields.Sample.Id.Name))
            {
                return -1;
            }
            for (int i = 0; i < m_allRows.Rows.Count; i++)
            {
                if (Convert.ToInt32(m_allRows.Rows[i][KnownFields.Sample.Id.Name]) == sample.Id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Selects the sample at the list index, showing its page first.
        /// </summary>
        private void SelectAt(int index)
        {
            Load();
            if (index < 0 || index >= m_allRows.Rows.Count)
            {
                return;
            }
            int page = index / PageSize;
            if (page != CurrentPage)
            {
                ShowPage(page);
            }
            int sampleId = Convert.ToInt32(m_allRows.Rows[index][KnownFields.Sample.Id.Name]);
            m_samples.ReplaceSampleSelection(new[] { sampleId });
        }
    }
}
