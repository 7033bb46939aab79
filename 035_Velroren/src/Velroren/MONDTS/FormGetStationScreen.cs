/*
 * Lets the user pick one station and screen pair from a grid filled by SQL queries that join the
 * station and screen tables, and hands the chosen IDs back to the caller. Before the form loads,
 * the caller sets ConnString and mLocation, and may set StationID and ScreenID. Load then queries
 * the pairs for that location, chooses which set to show, and FindRowInGrid highlights the preset
 * pair. The List All button switches between all pairs and the location's pairs, and its caption
 * records which view comes next. OK copies the active row's IDs into StationID and ScreenID and
 * sets DialogResult to OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;


namespace Velroren.MONDTS
{
    public partial class FormGetStationScreen : Form
    {
        /// <summary>
        /// A value of -1 in either ID means no pair is preset; the loading, listing and
        /// FindRowInGrid code all check that both IDs are &gt;= 0 before using them.
        /// </summary>
        int m_iStationID = -1;
        int m_iScreenID = -1;
        string m_strLocation = string.Empty;
        string m_strConnStr = string.Empty;
        /// <summary>
        /// Row count of the last location query, or 0 when that query returned null; only the
        /// values 0 and 1 select special cases.
        /// </summary>
        int m_iStatus = -1;
               
        public FormGetStationScreen()
        {
            InitializeComponent();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// The caption is the view state: "List All" means the location's pairs are shown, and
        /// "List Matched" means all pairs are. Each click swaps both the view and the caption, then
        /// reselects the preset pair.
        /// </summary>
        private void btnListAll_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (btnListAll.Text.Equals("List All"))
                {
                    udgSS.DataSource = GetAllStationScreen();
                    btnListAll.Text = "List Matched";
                    FindRowInGrid();
                }
                else if (btnListAll.Text.Equals("List Matched"))
                {
                    // Follows Load's rules with two exceptions: with no matches and no preset, the
                    // grid gets the empty or null result, and several matches are shown as they
                    // are.
                    DataTable dt = GetMoreStationScreen(m_strLocation);
                    if (dt == null)
                    {
                        m_iStatus = 0;
                    }
                    else
                    {
                        m_iStatus = dt.Rows.Count;
                    }

                    if (m_iStatus == 0)
                    {
                        if (m_iStationID >= 0 && m_iScreenID >= 0)
                            dt = GetStationScreen();
                        
                    }
                    else if (m_iStatus == 1)
                    {
                        if (IsMatchStationScreen(dt))
                            dt = GetStationScreen();
                    }
                   
                    udgSS.DataSource = dt;
                    btnListAll.Text = "List All";
                    FindRowInGrid();
                }
            }
            catch (Exception exp)
            {
                Messaging.LogAndShowErrorMessage(exp);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                 Ok();
            }
            catch (Exception exp)
            {
                Messaging.LogAndShowErrorMessage(exp);
            }
        }

        private void FormGetStationScreen_Load(object sender, EventArgs e)
        {

            // No match with a preset shows the single preset row, and no match without one shows
            // all rows. Several matches that lack the preset also show all rows; otherwise the
            // matches stay. For example, with three matches and StationID 5, ScreenID 2 not among
            // them, all rows are shown and the caption becomes List Matched.
            DataTable dt = GetMoreStationScreen(m_strLocation);
            if (dt == null)
            {
                m_iStatus = 0;
            }
            else
            {
                m_iStatus = dt.Rows.Count;
            }

            if (m_iStatus == 0)
            {
                if (m_iStationID >= 0 && m_iScreenID >= 0)
                    dt = GetStationScreen();
                else
                {
                    dt = GetAllStationScreen();
                    btnListAll.Text = "List Matched";
                }
            }
            else if (m_iStatus == 1)
            {
                // With exactly one match, the grid shows that row. It is read again by the preset
                // IDs only when it is the one in StationID/ScreenID.
                if (IsMatchStationScreen(dt))
                    dt = GetStationScreen();
            }
            else if (m_iStationID >= 0 && m_iScreenID >= 0 && !IsMatchStationScreen(dt))
            {
                dt = GetAllStationScreen();
                btnListAll.Text = "List Matched";
            }
            udgSS.DataSource = dt;
            // Runs after binding so that it configures the band of the bound data: rows become
            // read-only, and clicking a cell selects one whole row.
            ConfigUGrid();
            FindRowInGrid();
        }

        private DataTable GetStationScreen()
        {
            string str = string.Empty;
            // The IDs are inserted into the SQL text as integers, and the join on st.ID =
            // sc.Station yields one row per screen of the station.
            str = "select  [name],st.ID,[x],[y],sc.Screen_id as [Screen id],[from_] as [from] ,[to_] as [to] from station st,screen sc where st.ID=sc.Station and st.ID=" + m_iStationID.ToString() + " and sc.Screen_id=" + m_iScreenID.ToString();
            return new DataBaseHandle().ExecuteSql2DataTable(m_strConnStr, str);

        }
        private DataTable GetMoreStationScreen(string sLocation)
        {
            string str = string.Empty;
            // Single quotes are doubled so the name stays a single SQL string literal, and a null
            // location is treated as empty.
            string safeLocation = (sLocation ?? string.Empty).Replace("'", "''");
            str = "select  [name],st.ID,[x],[y],sc.Screen_id  as [Screen id],[from_] as [from] ,[to_] as [to] from station st,screen sc where st.ID=sc.Station and st.name='" + safeLocation + "'";
            return new DataBaseHandle().ExecuteSql2DataTable(m_strConnStr, str);

        }
        private DataTable GetAllStationScreen()
        {
            string str = string.Empty;

            // All three queries use the same column list and aliases, because the grid code reads
            // cells by the names ID and "Screen id".
            str = "select  [name],st.ID,[x],[y],sc.Screen_id  as [Screen id],[from_] as [from] ,[to_] as [to] from station st,screen sc where st.ID=sc.Station ";
            return new DataBaseHandle().ExecuteSql2DataTable(m_strConnStr, str);

        }
        /// <summary>
        /// Returns true when any row holds the preset pair. Cells are read with int.Parse, so a
        /// non-numeric cell throws.
        /// </summary>
        private bool IsMatchStationScreen(DataTable dt)
        {
            if (dt == null)
                return false;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (int.Parse(dt.Rows[i]["ID"].ToString()) == m_iStationID && (int.Parse(dt.Rows[i]["Screen id"].ToString()) == m_iScreenID))
                {
                    return true;
                }
            }
            return false;
 
        }
        private void ConfigUGrid()
        {
            this.udgSS.DisplayLayout.Bands[0].Override.RowSelectors = DefaultableBoolean.False;
            this.udgSS.DisplayLayout.Bands[0].Override.AllowUpdate = DefaultableBoolean.False;
            this.udgSS.DisplayLayout.Bands[0].Override.SelectTypeRow = SelectType.Single;
            this.udgSS.DisplayLayout.Bands[0].Override.CellClickAction = CellClickAction.RowSelect;
        }


        private void Ok()
        {
            // Without an active row, DialogResult is not set to OK, and StationID and ScreenID
            // keep their preset values.
            if (this.udgSS.Rows.Count > 0 && this.udgSS.ActiveRow != null && this.udgSS.ActiveRow.Index >= 0)
            {
                string str = "Chosen Current record is" + "\r\n";
                str += "Station name:=" + udgSS.ActiveRow.Cells["name"].Value.ToString() + "\r\n";
                str += "X:" + udgSS.ActiveRow.Cells["x"].Value.ToString() + "\r\n";
                str += "X:" + udgSS.ActiveRow.Cells["y"].Value.ToString() + "\r\n";
                str += "X:" + udgSS.ActiveRow.Cells["from"].Value.ToString() + "\r\n";
                str += "X:" + udgSS.ActiveRow.Cells["to"].Value.ToString() + "\r\n";


                // The chosen pair overwrites the fields that the caller reads back through
                // StationID and ScreenID.
                m_iStationID = CustConverter.ToInt32E( udgSS.ActiveRow.Cells["ID"].Value.ToString());
                m_iScreenID = CustConverter.ToInt32E(udgSS.ActiveRow.Cells["Screen id"].Value.ToString());
                this.DialogResult = DialogResult.OK;
            }
            this.Close();
        }
        /// <summary>
        /// Selects and activates the first row holding the preset pair, so Ok returns it if the
        /// user confirms without clicking a row. When no pair is preset or no row matches, nothing
        /// changes.
        /// </summary>
        private void FindRowInGrid()
        {
            if (m_iStationID >= 0 && m_iScreenID >= 0)
            {
                for (int i = 0; i < udgSS.Rows.Count; i++)
                {
                    if (int.Parse(udgSS.Rows[i].Cells["ID"].Value.ToString()) == m_iStationID
                        && (int.Parse(udgSS.Rows[i].Cells["Screen id"].Value.ToString())) == m_iScreenID)
                    {

                        udgSS.Rows[i].Selected = true;
                        udgSS.ActiveRow = udgSS.Rows[i];
                        break;
                    }
                }
            }
        }
              
        #region Property

        /// <summary>
        /// Set before showing the form to preselect a pair, and read after an OK result to get the
        /// chosen station.
        /// </summary>
        public int StationID
        {
            get { return m_iStationID; }
            set { m_iStationID = value; }
        }
        public int ScreenID
        {
            get { return m_iScreenID; }
            set { m_iScreenID = value; }
        }
        /// <summary>
        /// Station name that the location query compares exactly, in both Load and List Matched.
        /// </summary>
        public string mLocation
        {
            get { return m_strLocation; }
            set { m_strLocation = value; }
        }
        /// <summary>
        /// Must be set before the form loads, because every query runs against it.
        /// </summary>
        public string ConnString
        {
            get { return m_strConnStr; }
            set { m_strConnStr = value; }
        }
        #endregion
    }
}
