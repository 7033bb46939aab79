/*
 * Shows one page of stations from the station list service, with buttons to move between pages,
 * and makes the station the user picks the active station. The service holds the rows, the current
 * page and the page count. The control only reads them in RefreshList, after a page move that
 * reports a change. SelectStation lets outside code mark a station in the list, and the
 * m_selecting flag keeps that mark from being sent back to the service as a new active station.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;

namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    /// <summary>
    /// The station list of the project explorer: shows the current page of the station list service
    /// (the stations of the active station group), pages through it, and makes the station the user
    /// picks the active station.
    /// </summary>
    public class StationList : UserControl
    {
        private readonly ListBox listBoxStations = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly ToolStrip toolStripPages = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden };
        private readonly ToolStripButton buttonFirst = new ToolStripButton("|<");
        private readonly ToolStripButton buttonPrevious = new ToolStripButton("<");
        private readonly ToolStripLabel labelPage = new ToolStripLabel();
        private readonly ToolStripButton buttonNext = new ToolStripButton(">");
        private readonly ToolStripButton buttonLast = new ToolStripButton(">|");
        /// <summary>
        /// This is true while SelectStation changes the selection, so the selection handler does
        /// not make that station active again.
        /// </summary>
        private bool m_selecting;

        public StationList()
        {
            toolStripPages.Items.AddRange(new ToolStripItem[] { buttonFirst, buttonPrevious, labelPage, buttonNext, buttonLast });
            Controls.Add(listBoxStations);
            Controls.Add(toolStripPages);
            // Each button runs its move through Page, which shows errors instead of throwing them.
            buttonFirst.Click += (s, e) => Page(() => BaseServices.StationList.GoToFirstPage());
            buttonPrevious.Click += (s, e) => Page(() => BaseServices.StationList.GoToPreviousPage());
            buttonNext.Click += (s, e) => Page(() => BaseServices.StationList.GoToNextPage());
            buttonLast.Click += (s, e) => Page(() => BaseServices.StationList.GoToLastPage());
            listBoxStations.SelectedIndexChanged += ListBoxStations_SelectedIndexChanged;
        }

        /// <summary>
        /// Shows the station list service's current page again.
        /// </summary>
        public void RefreshList()
        {
            DataTable data = BaseServices.StationList.Data;
            listBoxStations.BeginUpdate();
            // The list is refilled from scratch between BeginUpdate and EndUpdate so it is redrawn
            // only once.
            listBoxStations.Items.Clear();
            if (data != null)
            {
                // Column names are matched ignoring case, so a column named "ID" or "id" is found
                // as well as "Id".
                DataColumn idColumn = Column(data, "Id");
                DataColumn nameColumn = Column(data, "Name");
                foreach (DataRow row in data.Rows)
                {
                    // Without an Id column no row is listed, and rows whose Id is null are
                    // skipped.
                    if (idColumn == null || row[idColumn] == DBNull.Value) continue;
                    // When there is no Name column, the Id is shown in its place.
                    listBoxStations.Items.Add(new StationItem(Convert.ToInt32(row[idColumn]), nameColumn == null ? row[idColumn].ToString() : row[nameColumn].ToString()));
                }
            }
            listBoxStations.EndUpdate();
            int pages = BaseServices.StationList.TotalPages;
            // The page label counts from one. CurrentPage 0 of 5 pages shows 1/5, and with no
            // pages the label is empty.
            labelPage.Text = pages > 0 ? $"{BaseServices.StationList.CurrentPage + 1}/{pages}" : string.Empty;
        }

        /// <summary>
        /// Selects the station with this id in the list when it is on the page shown.
        /// </summary>
        public void SelectStation(int stationId)
        {
            // The flag is reset in finally, so neither the early return nor an exception can leave
            // later picks by the user ignored.
            m_selecting = true;
            try
            {
                for (int i = 0; i < listBoxStations.Items.Count; i++)
                {
                    if (((StationItem)listBoxStations.Items[i]).Id == stationId)
                    {
                        listBoxStations.SelectedIndex = i;
                        return;
                    }
                }
                // A station that is not on the page shown clears the selection, so no other
                // station stays marked.
                listBoxStations.ClearSelected();
            }
            finally
            {
                m_selecting = false;
            }
        }

        private static DataColumn Column(DataTable data, string name)
        {
            foreach (DataColumn column in data.Columns)
            {
                if (string.Equals(column.ColumnName, name, StringComparison.OrdinalIgnoreCase)) return column;
            }
            return null;
        }

        /// <summary>
        /// A move that returns false leaves the list as it is.
        /// </summary>
        private void Page(Func<bool> move)
        {
            try
            {
                if (move()) RefreshList();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ListBoxStations_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler does nothing while SelectStation runs or when no item is selected.
            if (m_selecting || !(listBoxStations.SelectedItem is StationItem item)) return;
            try
            {
                BaseServices.Stations.SetActiveStation(item.Id);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private class StationItem
        {
            public StationItem(int id, string name)
            {
                Id = id;
                Name = name;
            }

            public int Id { get; }

            public string Name { get; }

            /// <summary>
            /// The list box shows each item through ToString, so the station's name appears.
            /// </summary>
            public override string ToString() => Name;
        }
    }
}
