/*
 * Imports the rows shown in preview grids into a database, one table mapping after another, inside
 * a single transaction. DataImportManager runs Process on a background task. For each mapping it
 * hands the matching preview tab's grid to DataImportTable, which turns the rows into SQL text one
 * batch at a time, and the manager runs each batch through Package2Database. It commits only when
 * every mapping succeeds and rolls back otherwise. All label and progress updates are posted to
 * the parent control with BeginInvoke, and cancelling works through a flag that the worker checks
 * between batches plus an AutoResetEvent that releases the waiting caller.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;

using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.Common;

using GALMETRA.DataManagement.Core.WinForms;
using System.Threading.Tasks;
using System.Threading;

namespace Velroren.WellDTS
{
    public  class DataImportManager
    {
        /// <summary>
        /// Supplies the connection string, the current package's table mappings and StationID,
        /// where -1 means a new station row is created and any other value means rows belong to
        /// that existing station.
        /// </summary>
        private EnvSettings m_settings;

        /// <summary>
        /// Target of every BeginInvoke from the worker thread; if it also implements
        /// IWaitProcessResult it receives the final result.
        /// </summary>
        private Control m_parent;
        private Label m_lblInfo;
        private ProgressBar m_progressBar;
        private ProgressController m_progressController;

        /// <summary>
        /// Page i of this control must hold the preview for table mapping i, because the mapping
        /// index is used directly as the page index.
        /// </summary>
        TabControl m_tabControl;

        /// <summary>
        /// Built once in the constructor so that BeginInvoke can run the matching *External method
        /// on the UI thread.
        /// </summary>
        readonly DelegateShowInfo m_showInfo;
        readonly DelegateSetStatus m_setStatus;

        /// <summary>
        /// A new event is created for each cancel request by AskForCancelImporting; ConfirmCancel
        /// or the end of Process sets it.
        /// </summary>
        AutoResetEvent m_eventCancel;

        /// <summary>
        /// A single instance is reused for every mapping and every run, so SetImportTable and
        /// SetImportTableData must refresh its state before each mapping is imported.
        /// </summary>
        DataImportTable m_importTable;
        /// <summary>
        /// Created anew by each Process run and holds that run's transaction until Commit or
        /// Rollback.
        /// </summary>
        Package2Database m_pkg2db;
  
        /// <summary>
        /// Index of the mapping being imported, also passed to SetImportTableData as the tab page
        /// index.
        /// </summary>
        int iIdxCurTbMap;

		/// <summary>
		/// m_isRunning is written by the caller before the task starts and by the worker at the
		/// end; the two request flags below go through properties that lock this, because the UI
		/// thread and the worker both touch them.
		/// </summary>
		private bool m_isRunning;
		private bool m_AskForCancel;
		private bool m_isCancel;

        #region Init

        /// <summary>
        /// Init must follow before StartImport, since Process relies on the settings, parent and
        /// controls that Init stores.
        /// </summary>
        public DataImportManager()
        {
            m_progressController = new ProgressController();

            m_showInfo = new DelegateShowInfo(ShowInfoExternal);
            m_setStatus = new DelegateSetStatus(SetStatusVisibleExternal);
            m_importTable = new DataImportTable();
        }

        /// <summary>
        /// Also passes the settings to the shared DataImportTable, which reads StationID when it
        /// builds statements.
        /// </summary>
        public void Init(EnvSettings settings, ProgressBar prgBar, Label lblInfo, Control parent, TabControl tabPreview)
        {
            m_settings = settings;
            m_parent = parent;
            m_lblInfo = lblInfo;
            m_progressBar = prgBar;
            m_tabControl = tabPreview;
            m_progressController.Init(prgBar, m_parent);

            m_importTable.Init(m_settings);
        }

        /// <summary>
        /// True from StartImport until Process has finished, whether it succeeded, failed or was
        /// cancelled.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return m_isRunning;
            }
        }

        /// <summary>
        /// Set by AskForCancelImporting, polled by the worker before each batch, and cleared by
        /// ConfirmCancel or after the waiting caller wakes.
        /// </summary>
        public bool IsAskForCancel
        {
            get
            {
                bool bCancel = false;
                lock (this)
                {
                    bCancel = m_AskForCancel;
                }
                return bCancel;
            }

            set
            {
                lock (this)
                {
                    m_AskForCancel = value;
                }
            }
        }

        /// <summary>
        /// Becomes true only after the user answers Yes in ConfirmCancel; AskForCancelImporting
        /// resets it before each request.
        /// </summary>
        public bool IsCanceled
        {
            get
            {
                bool bCancel = false;
                lock (this)
                {
                    bCancel = m_isCancel;
                }
                return bCancel;
            }
            set
            {
                lock (this)
                {
                    m_isCancel = value;
                }
            }
        }

        /// <summary>
        /// Called before every run so that flags left over from an earlier run cannot stop the new
        /// one.
        /// </summary>
        void InitFlags()
        {
            m_isRunning = false;
            m_AskForCancel = false;
            m_isCancel = false;
        }
        #endregion


        /// <summary>
        /// Returns at once; m_isRunning is set before task.Start so a caller that checks IsRunning
        /// right away already sees true.
        /// </summary>
        public void StartImport()
        {
            Action func = new Action( () => { Process(); } );
            Task task = new Task(func);
            InitFlags();
            m_isRunning = true;
            task.Start();
        }

        /// <summary>
        /// Blocks the caller until the import thread reaches a batch boundary and ConfirmCancel
        /// signals the event, or until the run ends. Returns true only if the user answered Yes to
        /// the cancel prompt.
        /// </summary>
        public bool AskForCancelImporting()
        {
            // Starts unsignalled so that WaitOne blocks until the worker calls Set.
            m_eventCancel = new AutoResetEvent(false);
            IsCanceled = false;
            IsAskForCancel = true;
            // When no import is running there is nothing to wait for, and the method returns false
            // because IsCanceled was just reset.
            if (m_isRunning)
                m_eventCancel.WaitOne();
            // By this point the worker has either answered the request or finished, so the flag is
            // cleared and the event released before the answer is returned.
            IsAskForCancel = false;
            m_eventCancel.Close();
            return IsCanceled;

        }

        #region Process

        /// <summary>
        /// Runs on the task started by StartImport. A false result from ImportTable means the user
        /// cancelled; it and any exception both end in the catch block, which rolls back the whole
        /// transaction, so no mapping is ever partly kept.
        /// </summary>
        public void Process()
        {
            int i; int iCount = 0;
            ArrayList vTableMapping;
            bool isComplete = false;
            bool isAbortError = false;



            SetStatusVisible(true);
            m_pkg2db = new Package2Database();
            try
            {
                m_pkg2db.BeginTransaction(m_settings.ConnectionString);
                // The order of this list decides both the import order and which preview tab is
                // read for each mapping.
                vTableMapping = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings;
                iCount = vTableMapping.Count;
                
                for (i = 0; i < iCount; i++)
                {
                    iIdxCurTbMap = i;
                    // Flags are set per mapping. Example: source "Well", destination "station",
                    // StationID 5 gives IsLocationTable true, IsWellTable false and
                    // IfUpdateStation true; with StationID -1 IsWellTable is true and
                    // IfUpdateStation false.
                    m_importTable.IsLocationTable = (((vTableMapping[i] as WellDTSTableMapping).m_strDstTableName).Equals("station") ? true : false);
                    m_importTable.IsWellTable = ((vTableMapping[i] as WellDTSTableMapping).m_strSrcTableName.Equals("Well") && (vTableMapping[i] as WellDTSTableMapping).m_strDstTableName.Equals("station") && m_settings.StationID == -1) ? true : false;
                    m_importTable.IfUpdateStation = ((vTableMapping[i] as WellDTSTableMapping).m_strSrcTableName.Equals("Well") && (vTableMapping[i] as WellDTSTableMapping).m_strDstTableName.Equals("station") && !(m_settings.StationID == -1)) ? true : false;
                    // A preset station ID replaces NewStationID for every mapping, so all rows are
                    // tied to that station.
                    if (m_settings.StationID != -1)
                        m_importTable.NewStationID = m_settings.StationID;
                    // Only when the first mapping targets station and no station is preset is the
                    // next ID read inside the transaction: the query returns the largest ID plus
                    // one, or 1 for an empty table. Later mappings reuse that value; otherwise
                    // NewStationID keeps whatever value it already held.
                    if (i == 0 && m_importTable.IsLocationTable && m_settings.StationID == -1)
                    {
                        m_pkg2db.strCmm = m_importTable.GetStationID;
                        m_importTable.NewStationID = m_pkg2db.ExecuteSQLScale();
                    }


                    // isAbortError marks a user cancel, so the catch block rolls back without
                    // showing the error dialog.
                    if (!ImportTable(vTableMapping[i] as WellDTSTableMapping))
                    {
                        isAbortError = true;
                        throw new Exception("Abort importing.");
                    }
                }
                // Reached only after every mapping has been imported, so the commit covers all
                // tables together.
                m_pkg2db.Commit();
                m_pkg2db.Close();
                isComplete = true;
            }
            catch (Exception e)
            {
                // A reader opened by ImportTable may still be open if an exception came mid-batch,
                // so it is closed before the rollback.
                if (m_importTable.RepeatPKData != null)
                    m_importTable.RepeatPKData.Close();
                m_pkg2db.Rollback();
                m_pkg2db.Close();
                // The error dialog is shown only for real failures, not for a user cancel.
                if (!isAbortError)
                    Messaging.ShowErrorMessage("Unable to successfully import data. Please check the following:" + Environment.NewLine + "1. Primary Key Duplication." + Environment.NewLine + "2. Related Table or Field does not exist." + Environment.NewLine + "3. Inserting NULL value into not NULL field." + Environment.NewLine + Environment.NewLine + e.Message);
            }

            // A caller blocked in AskForCancelImporting is released here when the run ends before
            // reaching a batch boundary; IsCanceled then stays false unless ConfirmCancel already
            // ran.
            m_isRunning = false;
            if (IsAskForCancel && m_eventCancel != null)
                m_eventCancel.Set();
            ClearGUI();
            SetStatusVisible(false);
			m_isRunning = false;

            // Runs on the worker thread after the UI has been cleared and the status hidden.
            ReportResult(isComplete);

        }

        /// <summary>
        /// Posts the outcome to the parent with BeginInvoke, so the worker does not wait for the
        /// UI; nothing is reported when the parent is missing or does not implement
        /// IWaitProcessResult.
        /// </summary>
        private void ReportResult(bool bComplete)
        {
            IWaitProcessResult waitProcessResult = m_parent as IWaitProcessResult;
            Control c = m_parent;
            if (waitProcessResult == null || c == null)
                return;
            object[] arg = { bComplete };
            c.BeginInvoke(waitProcessResult.GetProcessResult, arg);
        }

        #endregion

        

        /// <summary>
        /// Returns true when there is nothing to import or every batch ran, false when the user
        /// confirms a cancel, and passes any failure on to Process so that it rolls back.
        /// </summary>
        private bool ImportTable(WellDTSTableMapping tblMapping)
        {
            try
            {
                if (tblMapping == null)
                {
                    return true;
                }
                m_importTable.SetImportTable(tblMapping);

                // Finds the preview grid on the tab page for this mapping and, when it has rows,
                // works out the batch size, the batch count and the per-row insert flags.
                m_importTable.SetImportTableData(m_tabControl,iIdxCurTbMap);


                ShowInfo("Importing " + tblMapping.m_strDstTableName + "...");

                // An empty grid is skipped, because SetImportTableData leaves the batch values
                // from the previous mapping unchanged in that case.
                if (m_importTable.m_CustGrid.Rows <= 0)
                    return true;

                int iBatch;
                int iTotalBatch = m_importTable.TotalBatch;
                // One progress step per batch.
                m_progressController.InitRange(0.0, iTotalBatch);

                for (iBatch = 0; iBatch < iTotalBatch; iBatch++)
                {
                    // Cancel is honoured only between batches; ConfirmCancel asks the user from
                    // this thread and wakes the waiting caller, and a No answer lets the import
                    // continue.
                    if(IsAskForCancel && ConfirmCancel())
                    {
                        return false;
                    }

                    // Every batch-relative method of DataImportTable reads this value, so it must
                    // be set before any of them is called.
                    m_importTable.CurrentBatch = iBatch;

                    // With a preset station, rows of other tables may already exist. The key
                    // values of this batch are looked up under that station, and rows that are
                    // found are marked to be written as updates.
                    if (!m_importTable.IsLocationTable && m_settings.StationID != -1)
                    {
                        m_pkg2db.strCmm = m_importTable.RepeatPKCmdStringsplitter();
                        if(m_pkg2db == null)
                        {
                            Messaging.ShowInformationMessage("m_pkg2db == null");
                        }
                        // An empty command means the mapping has no key columns, so every row
                        // stays an insert.
                        if (!m_pkg2db.strCmm.Equals(string.Empty))
                        {
                            m_importTable.RepeatPKData = m_pkg2db.ExecuteSqlReader1();
                            m_importTable.DataIsInsOrUpdatesplitter();
                            // Closed before the batch statements run; if an exception skips this
                            // line, the catch block in Process closes the reader.
                            if (!m_importTable.RepeatPKData.IsClosed)
                                m_importTable.RepeatPKData.Close();
                        }
                    }

                    // All statements of the batch are joined with new lines and sent as one
                    // command.
                    m_pkg2db.strCmm = m_importTable.ImportDataString();
                    if (m_pkg2db == null)
                    {
                        Messaging.ShowInformationMessage("m_pkg2db == null");
                    }
                    if (!m_pkg2db.strCmm.Equals(string.Empty))
                    {
                        m_pkg2db.ExecuteSQL();
                    }

                    m_progressController.Increase(1);

                }

                return true;
            }
            catch (Exception eV)
            {
                throw eV;
            }
        }

        /// <summary>
        /// Ask if user confirms to cancel importing
        /// </summary>
        private bool ConfirmCancel()
        {
            // The flag is cleared whatever the answer, so after a No the worker does not ask again
            // until a new request arrives; the event is set so the waiting caller returns with
            // IsCanceled.
            bool r = (Messaging.ShowYesNoMessage("Do you want to cancel importing data?", false) == DialogResult.Yes);
            IsAskForCancel = false;
            if(r)
            {
                IsCanceled = true;
            }
            if(m_eventCancel != null)
            {
                m_eventCancel.Set();
            }
            return r;
        }

        #region Clear GUI
        /// <summary>
        /// Called by Process on the worker thread once the run ends.
        /// </summary>
        public void ClearGUI()
        {
            ShowInfo("");
            m_progressController.Clear();
        }
        #endregion

        #region Show Information
        /// <summary>
        /// Posts the text to the UI thread and returns without waiting, so the label changes a
        /// little later.
        /// </summary>
        public void ShowInfo(string str)
        {
            object[] arg = { str };
            m_parent.BeginInvoke(m_showInfo, arg);
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke; Update repaints the label right away.
        /// </summary>
        public void ShowInfoExternal(string str)
        {
            m_lblInfo.Text = str;
            m_lblInfo.Update();
        }
        #endregion

        #region Status control
        /// <summary>
        /// Posts the change to the UI thread, like ShowInfo.
        /// </summary>
        public void SetStatusVisible(bool bVisible)
        {
            object[] arg = { bVisible };
            m_parent.BeginInvoke(m_setStatus, arg);
        }

        /// <summary>
        /// Shows or hides the label and the progress bar together.
        /// </summary>
        public void SetStatusVisibleExternal(bool bVisible)
        {
            m_lblInfo.Visible = bVisible;
            m_progressBar.Visible = bVisible;
        }
        #endregion



    }


    /// <summary>
    /// Builds the SQL text for one mapping's grid at a time. Call order: Init once; then, for each
    /// mapping, SetImportTable followed by SetImportTableData; then, for each batch, set
    /// CurrentBatch, optionally run the key lookup (RepeatPKCmdStringsplitter, RepeatPKData,
    /// DataIsInsOrUpdatesplitter), and finally call ImportDataString.
    /// </summary>
    public class DataImportTable
    {
        EnvSettings m_settings;
        WellDTSTableMapping m_tblMapping;
        CustGrid m_grid;

        /// <summary>
        /// Rows per batch, chosen by SetBatchUnit from the grid's row count.
        /// </summary>
        int m_BatchUnit;

        int m_TotalBatch;
        int m_CurBatch;
        bool m_isWellTable = false;   //Well table=true   else false
        /// <summary>
        /// Entry j holds the template data type of field mapping j and is used for grid column j.
        /// </summary>
        DataType[] m_ColDataType;

        bool m_isStationUpdate = false;

        int m_NumberOfColumns;
        int m_numberOfRows;

        string m_frontCmmstr = string.Empty;
        string[] m_FieldName;
        bool m_isStationTable = false;
        /// <summary>
        /// Written as the first value of every insert and used in the WHERE clause of every update.
        /// </summary>
        int m_newStationID = -1;

        /// <summary>
        /// Returns the largest station ID plus one; ISNULL turns the maximum of an empty table into
        /// 0, so the first ID is 1.
        /// </summary>
        public string GetStationID = "select ISNULL(max([ID]),0)+1 from station ";

        /// <summary>
        /// For each field mapping, whether its destination field is part of the primary key.
        /// </summary>
        bool[] m_isPKCol = null;
        System.Data.Common.DbDataReader m_repeatPKData = null;
        /// <summary>
        /// One entry per grid row: true writes an insert, false an update. All entries start as
        /// true.
        /// </summary>
        bool[] m_IsInsertData = null;

        /// <summary>
        /// Template description of the destination table; its Name is used in every statement.
        /// </summary>
        Table m_table;

        public void Init(EnvSettings settings)
        {
            m_settings = settings;
        }

        /// <summary>
        /// Field names and types are read for each field mapping in order, and grid column j is
        /// later read with field j's name and type.
        /// </summary>
        public void SetImportTable(WellDTSTableMapping tblMapping)
        {
            m_tblMapping = tblMapping;
            m_table = GALMETRA.DataManagement.Core.Services.BaseServices.TemplateService.Template.GetTableByName(m_tblMapping.m_strDstTableName);
            m_NumberOfColumns = m_tblMapping.m_vFieldMappings.Count;

            m_FieldName = GetFieldName(m_NumberOfColumns);
            m_ColDataType = GetColDataType(m_NumberOfColumns);
        }

        /// <summary>
        /// Finds the grid named grdPreview inside the panel pnlClient of the DataPreview on the
        /// given page. If none is found, m_grid keeps the grid from the previous mapping.
        /// </summary>
        public void SetImportTableData(System.Windows.Forms.TabControl tabCtrl, int iPage)
        {
            DataPreview preview = tabCtrl.TabPages[iPage].Controls[0] as DataPreview;
            for (int i = 0; i < preview.Controls.Count; i++)
            {
                if (preview.Controls[i].Name == "pnlClient")
                {
                    Panel pnl = preview.Controls[i] as Panel;
                    for (int j = 0; j < pnl.Controls.Count; j++)
                    {
                        if (pnl.Controls[j].Name == "grdPreview")
                        {
                            m_grid = pnl.Controls[j] as CustGrid;
                        }
                    }
                }
            }
            // Row count, key columns, insert flags, batch size and batch count are all refreshed
            // only for a grid that has rows.
            if (m_grid.Rows > 0)
            {
                m_numberOfRows = m_grid.Rows;
                m_isPKCol = IsPKCol();
                m_IsInsertData = InitArrayofDataIsIns();
                SetBatchUnit();
                SetTotalBatch();
                m_frontCmmstr = GetFrontImportString();
            }
        }


        /// <summary>
        /// Takes the rows of the current batch starting at CurrentBatch*BatchUnit. Example: with 45
        /// rows and a batch size of 10, batch 4 gives 50 &gt; 45, so only rows 40 to 44 are used.
        /// </summary>
        public string ImportDataString()
        {
            StringBuilder sb = new StringBuilder();

            if ((m_CurBatch + 1) * m_BatchUnit > m_grid.Rows)
            {
                for (int i = 0; i < (m_grid.Rows - (m_CurBatch * m_BatchUnit)); i++)
                {
                    sb.Append(GetSQLRowString((m_CurBatch * m_BatchUnit) + i) + Environment.NewLine);
                }
            }
            else
            {
                for (int i = 0; i < m_BatchUnit; i++)
                {
                    sb.Append(GetSQLRowString((m_CurBatch * m_BatchUnit) + i) + Environment.NewLine);
                }
            }
            // For a new station whose mapping has a name field, a PStation row is added after
            // every batch of the station table.
            if (IsLocationTable &&  m_settings.StationID == -1 && ExistNameField())
            {
                sb.Append(GetInsertPStationSQLString());
                sb.Append(Environment.NewLine);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Uses the current project's ID as id and the new station ID as sid, with x, y and prj_sys
        /// set to NULL.
        /// </summary>
        private string GetInsertPStationSQLString()
        {
            StringBuilder sb = new StringBuilder();
            int prj_uid = GALMETRA.DataManagement.Core.Services.CoreServices.Project.CurrentProject.Id;

            sb.AppendFormat("Insert into PStation (id, sid, x, y, prj_sys) Values({0}, {1}, {2}, {3}, {4})",prj_uid,m_newStationID,"NULL","NULL","NULL");

            return sb.ToString();
        }


        /// <summary>
        /// Returns only the SET list and the WHERE clause; callers put "update [station] set " in
        /// front. Example: field name with cell O'Neil and station 5 gives name='O''Neil'  where
        /// [ID]=5.
        /// </summary>
        public string UpdateStation(int iRow)
        {
            StringBuilder sb = new StringBuilder();
            string[] arrData;

            arrData = GetRowData(iRow, m_NumberOfColumns);
            for (int j = 0; j < m_NumberOfColumns; j++)
            {
                if ((j + 1) == m_NumberOfColumns)
                {
                    sb.Append(m_FieldName[j] + "=" + GetDataString(m_ColDataType[j], arrData[j]));
                }
                else
                {
                    sb.Append(m_FieldName[j] + "=" + GetDataString(m_ColDataType[j], arrData[j]) + ",");
                }
            }
            sb.Append("  where [ID]=" + m_newStationID.ToString() + Environment.NewLine);

            return sb.ToString();

        }

        /// <summary>
        /// Builds the SET list, then one condition per key column joined by " and ", ending with
        /// [station]=ID; each key condition ends in " and " so the station test completes the
        /// chain. With no key columns, only the station test remains.
        /// </summary>
        private string UpdateNotStation(int iRow)
        {
            StringBuilder sb = new StringBuilder();
            string[] arrData;

            arrData = GetRowData(iRow, m_NumberOfColumns);
            for (int j = 0; j < m_NumberOfColumns; j++)
            {
                if ((j + 1) == m_NumberOfColumns)
                {
                    sb.Append(m_FieldName[j] + "=" + GetDataString(m_ColDataType[j], arrData[j]));
                }
                else
                {
                    sb.Append(m_FieldName[j] + "=" + GetDataString(m_ColDataType[j], arrData[j]) + ",");
                }
            }
            sb.Append(" where ");
            for (int i = 0; i < m_isPKCol.Length; i++)
            {
                if (m_isPKCol[i])
                {
                    sb.Append(m_FieldName[i] + "=" + GetDataString(m_ColDataType[i], arrData[i]) + " and ");
                }
            }
            sb.Append("  [station]=" + m_newStationID.ToString());

            return sb.ToString();
        }


        /// <summary>
        /// Returns the station update for a Well-to-station mapping marked for update; otherwise
        /// returns the values part of an insert, starting with the station ID and closed by ")".
        /// </summary>
        private string GetCurrentRowImportString(int iRow)
        {
            if (m_tblMapping.m_strSrcTableName.Equals("Well") && !m_isWellTable && m_isStationUpdate)
            {
                return UpdateStation(iRow);
            }

            StringBuilder strData = new StringBuilder();
            strData.Append(m_newStationID.ToString() + ",");

            for (int j = 0; j < m_grid.Cols; j++)
            {
                bool isNull = false;
                // Only null or empty cells count as blank here; a cell holding only spaces is
                // written as a value.
                if ((m_grid.GetCell(iRow, j) == null) || (m_grid.GetCell(iRow, j) == ""))
                {
                    isNull = true;
                }

                if ((j + 1) == m_grid.Cols)
                {
                    if (isNull)
                    {
                        strData.Append(NullString(j) + ")");
                    }
                    else if (m_ColDataType[j] == DataType.String)
                    {
                        strData.Append(QuoteString(m_grid.GetCell(iRow, j)) + ")");
                    }
                    else
                    {
                        strData.Append(CustConverter.ToStringE(CustConverter.ToDouble(m_grid.GetCell(iRow, j))) + ")");
                    }
                }
                else
                {
                    if (isNull)
                    {
                        strData.Append(NullString(j) + ",");
                    }
                    else if (m_ColDataType[j] == DataType.String)
                    {
                        strData.Append(QuoteString(m_grid.GetCell(iRow, j)) + ",");
                    }
                    else
                    {
                        strData.Append(CustConverter.ToStringE(CustConverter.ToDouble(m_grid.GetCell(iRow, j))) + ",");
                    }
                }
            }
            return strData.ToString();
        }

        /// <summary>
        /// Picks the statement head: insert with a leading [Station] column, insert into station
        /// with a leading [ID] for a new Well station, or a bare update head for a station update,
        /// which returns before any column list is added.
        /// </summary>
        private string GetFrontImportString()
        {
            string strTableName = m_table.Name; 

            string strData = "insert into [" + strTableName + "] ([Station],";
            if (m_tblMapping.m_strSrcTableName.Equals("Well") && m_isWellTable)
            {
                strData = string.Empty + "insert into [station] ([ID],";
            }
            if (m_tblMapping.m_strSrcTableName.Equals("Well") && !m_isWellTable && m_isStationUpdate)
            {
                strData = "update [station] set ";
                return strData;
            }
            for (int i = 0; i < m_tblMapping.m_vFieldMappings.Count; i++)
            {
                if ((i + 1) == m_tblMapping.m_vFieldMappings.Count)
                {
                    strData = strData + "[" + m_FieldName[i] + "])";
                }
                else
                {
                    strData = strData + "[" + m_FieldName[i] + "],";
                }
            }
            strData += " values (";
            return strData;
        }

        /// <summary>
        /// Case table: station table, no preset and a name field gives an insert with the new ID;
        /// any other station case gives an update by ID; other tables with no preset give an
        /// insert; other tables with a preset give an insert or an update depending on
        /// m_IsInsertData for that row.
        /// </summary>
        private string GetSQLRowString(int iRow)
        {
            string strTableName = m_table.Name;
           
            StringBuilder strData = new StringBuilder();
            
            if (m_isStationTable)
            {
                if (m_settings.StationID == -1)
                {
                    if (ExistNameField())
                    {
                        string sFrontData = string.Empty;
                        sFrontData += "insert into [station] ([ID],";
                        strData.Append(sFrontData);
                        strData.Append(GetInsertMiddleSQL());
                        strData.Append(this.GetInsertRearSQL(iRow));
                        return strData.ToString();
                    }
                    else
                    {
                        strData.Append("update [station] set ");
                        strData.Append(UpdateStation(iRow));
                        return strData.ToString();
                    }
                }
                else
                {
                    strData.Append("update [station] set ");
                    strData.Append(UpdateStation(iRow));
                    return strData.ToString();
                }
            }
            else
            {
                if (m_settings.StationID == -1)
                {
                    strData.Append("insert into [" + strTableName + "] ([Station],");

                    strData.Append(GetInsertMiddleSQL());
                    strData.Append(this.GetInsertRearSQL(iRow));

                    return strData.ToString();
                }
                else
                {
                    if (m_IsInsertData[iRow])
                    {
                        strData.Append("insert into [" + strTableName + "] ([Station],");
                        strData.Append(GetInsertMiddleSQL());
                        strData.Append(this.GetInsertRearSQL(iRow));
                        return strData.ToString();
                    }
                    else
                    {
                        strData.Append("update [" + strTableName + "] set ");
                        strData.Append(this.UpdateNotStation(iRow));
                        return strData.ToString();
                    }
                }
            }


        }

        /// <summary>
        /// Completes the column list after the leading [Station] or [ID], for example "[a],[b])
        /// values (".
        /// </summary>
        private string GetInsertMiddleSQL()
        {
            string returnValue = string.Empty;
            for (int i = 0; i < m_tblMapping.m_vFieldMappings.Count; i++)
            {
                if ((i + 1) == m_tblMapping.m_vFieldMappings.Count)
                {
                    returnValue = returnValue + "[" + m_FieldName[i] + "])";
                }
                else
                {
                    returnValue = returnValue + "[" + m_FieldName[i] + "],";
                }
            }
            returnValue += " values (";

            return returnValue;

        }
        /// <summary>
        /// Produces 1 + grid.Cols values while the column list has 1 + the number of field
        /// mappings, so the grid's column count must equal the number of mappings for the statement
        /// to line up.
        /// </summary>
        private string GetInsertRearSQL(int iRow)
        {
            StringBuilder strData = new StringBuilder();
            strData.Append(m_newStationID.ToString() + ",");

            for (int j = 0; j < m_grid.Cols; j++)
            {
                bool isNull = false;
                if ((m_grid.GetCell(iRow, j) == null) || (m_grid.GetCell(iRow, j) == ""))
                {
                    isNull = true;
                }

                if ((j + 1) == m_grid.Cols)
                {
                    if (isNull)
                    {
                        strData.Append(NullString(j) + ")");
                    }
                    else if (m_ColDataType[j] == DataType.String)
                    {
                        strData.Append(QuoteString(m_grid.GetCell(iRow, j)) + ")");
                    }
                    else
                    {
                        // Non-string types go through a double conversion and are written without
                        // quotes.
                        strData.Append(CustConverter.ToStringE(CustConverter.ToDouble(m_grid.GetCell(iRow, j))) + ")");
                    }
                }
                else
                {
                    if (isNull)
                    {
                        strData.Append(NullString(j) + ",");
                    }
                    else if (m_ColDataType[j] == DataType.String)
                    {
                        strData.Append(QuoteString(m_grid.GetCell(iRow, j)) + ",");
                    }
                    else
                    {
                        strData.Append(CustConverter.ToStringE(CustConverter.ToDouble(m_grid.GetCell(iRow, j))) + ",");
                    }
                }
            }
            return strData.ToString();
        }
        #region "Utilities"

        /// <summary>
        /// Doubles any single quote and wraps the value in quotes; null becomes ''. Example: O'Neil
        /// becomes 'O''Neil'.
        /// </summary>
        private static string QuoteString(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        private DataType[] GetColDataType(int iCols)
        {
            DataType[] sColDataType;
            sColDataType = new DataType[iCols];
            for (int i = 0; i < iCols; i++)
            {
                WellDTSFieldMapping fieldMapping = m_tblMapping.m_vFieldMappings[i] as WellDTSFieldMapping;
                sColDataType[i] = GALMETRA.DataManagement.Core.Services.BaseServices.TemplateService.Template.GetTableByName(m_tblMapping.m_strDstTableName).GetFieldByName(fieldMapping.m_strDstFieldName).DataType;
            }
            return sColDataType;
        }


        /// <summary>
        /// A blank cell in a string field is written as '' and as null for any other type.
        /// </summary>
        private string NullString(int iCol)
        {
            WellDTSFieldMapping fieldMapping = m_tblMapping.m_vFieldMappings[iCol] as WellDTSFieldMapping;
            DataType sFusName = GALMETRA.DataManagement.Core.Services.BaseServices.TemplateService.Template.GetTableByName(m_tblMapping.m_strDstTableName).GetFieldByName(fieldMapping.m_strDstFieldName).DataType;

            if (sFusName == DataType.String)
            {
                return "''";
            }

            return "null";
           
        }



        /// <summary>
        /// Example: 250 rows give a batch size of 10 and so 25 batches; 3001 rows give 1000 and so
        /// 4 batches. Only called when the grid has at least one row.
        /// </summary>
        private void SetBatchUnit()
        {
            int irows = m_grid.Rows;

            if (irows > 0 && irows <= 30)
            {
                m_BatchUnit = 1;
            }
            if (irows > 30 && irows <= 300)
            {
                m_BatchUnit = 10;
            }
            if (irows > 300 && irows <= 3000)
            {
                m_BatchUnit = 100;
            }
            if (irows > 3000)
            {
                m_BatchUnit = 1000;
            }

        }

        /// <summary>
        /// Rounds the division up. Example: 45 rows with a batch size of 10 gives 4 full batches
        /// plus 1 for the remaining 5 rows, so 5 in all.
        /// </summary>
        private void SetTotalBatch()
        {
            int iRows = m_grid.Rows;
            if (iRows%m_BatchUnit == 0)
            {
                m_TotalBatch = (iRows / m_BatchUnit);
            }
            else
            {
                m_TotalBatch = (iRows / m_BatchUnit) + 1;
            }

        }
        /// <summary>
        /// GetFieldName
        /// </summary>
        private string[] GetFieldName(int iCols)
        {
            // When the template has no such field, the mapping's destination name is used as
            // written.
            string[] arrField;

            arrField = new String[iCols];
            for (int i = 0; i < iCols; i++)
            {
                WellDTSFieldMapping fieldMapping = m_tblMapping.m_vFieldMappings[i] as WellDTSFieldMapping;
                GALMETRA.DataManagement.Data.Field field = GALMETRA.DataManagement.Core.Services.BaseServices.TemplateService.Template.GetTableByName(m_tblMapping.m_strDstTableName).GetFieldByName(fieldMapping.m_strDstFieldName);
                string fieldName = string.Empty;
                if(field == null)
                {
                    fieldName = fieldMapping.m_strDstFieldName;
                }
                else
                {
                    fieldName = field.Name;
                }
                arrField[i] = fieldName;
            }
            return arrField;
        }
        /// <summary>
        /// Reads the first iCols cells of the row in column order.
        /// </summary>
        private string[] GetRowData(int iRow, int iCols)
        {
            string[] arrData;

            arrData = new String[iCols];
            for (int i = 0; i < iCols; i++)
            {
                arrData[i] = m_grid.GetCell(iRow, i);
            }
            return arrData;
        }
        /// <summary>
        /// Unlike the insert path, a value holding only spaces is treated as blank here.
        /// </summary>
        private string GetDataString(DataType sDataType, string Data)
        {
            if (string.IsNullOrWhiteSpace(Data))
            {
                if (sDataType == DataType.String)
                {
                    return "''";
                }
                return "null";
            }
            if (sDataType == DataType.String)
            {
                return QuoteString(Data);
            }

            return CustConverter.ToStringE(CustConverter.ToDouble(Data));
        }


        /// <summary>
        /// Each column's key flag comes from the template field named by its mapping.
        /// </summary>
        private bool[] IsPKCol()
        {
            int iColumnCount = m_tblMapping.m_vFieldMappings.Count;

            bool[] arrIsPKCol = new bool[iColumnCount];

            try
            {
                int iRowCount = m_grid.Rows;

                for (int i = 0; i < iColumnCount; i++)
                {
                    string tableName = m_tblMapping.m_strDstTableName;
                    string fName = (m_tblMapping.m_vFieldMappings[i] as WellDTSFieldMapping).m_strDstFieldName;
                    if (GALMETRA.DataManagement.Core.Services.BaseServices.TemplateService.Template.GetTableByName(tableName).GetFieldByName(fName).PartOfPrimaryKey)
                    {
                        arrIsPKCol[i] = true;
                    }
                    else
                    {
                        arrIsPKCol[i] = false;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return arrIsPKCol;
        }

        /// <summary>
        /// Works on the whole grid: every row whose key values match a row of the reader is marked
        /// as an update.
        /// </summary>
        public void DataIsInsOrUpdate()
        {
            if (m_repeatPKData == null)
                return;
            if (!m_repeatPKData.HasRows)
                return;

            int iPKCount = 0;

            for (int i = 0; i < m_isPKCol.Length; i++)
            {
                if (m_isPKCol[i])
                    iPKCount += 1;
            }

            string[] arrData = new string[iPKCount];


            int iRows = 0;

            // Sized by grid rows, so the reader's rows are stored in that many slots.
            string[,] arrDataInPKData = new string[m_numberOfRows, iPKCount];

            while (m_repeatPKData.Read())
            {
                for (int i = 0; i < m_repeatPKData.FieldCount; i++)
                    arrDataInPKData[iRows, i] = m_repeatPKData.GetValue(i).ToString();
                iRows++;
            }

            for (int i = 0; i < m_numberOfRows; i++)
            {
                int iPK = 0;
                for (int j = 0; j < m_isPKCol.Length; j++)
                {
                    if (m_isPKCol[j])
                        arrData[iPK++] = CustConverter.ToStringE(CustConverter.ToDouble(m_grid.GetCell(i, j)));
                }
                if (IsRepeatPKRow(arrData, arrDataInPKData, iRows))
                    m_IsInsertData[i] = false;
                else
                    continue;
            }
        }

        /// <summary>
        /// Same as DataIsInsOrUpdate but limited to the current batch. Numeric key values from the
        /// grid and from the reader are brought to the same text form before they are compared.
        /// </summary>
        public void DataIsInsOrUpdatesplitter()
        {
            if (m_repeatPKData == null)
                return;
            if (!m_repeatPKData.HasRows)
                return;

            int iPKCount = 0;

            for (int i = 0; i < m_isPKCol.Length; i++)
            {
                if (m_isPKCol[i])
                    iPKCount += 1;
            }

            string[] arrData = new string[iPKCount];


            int iRows = 0;
            // Number of grid rows in the current batch.
            int iTmpNumber = GetDataSpan();
            // The reader can hold more rows than the batch, because each key column has its own
            // IN list, so the rows are collected before the array is sized.
            ArrayList vPKRows = new ArrayList();
            while (m_repeatPKData.Read())
            {
                string[] arrRow = new string[iPKCount];
                int iField = 0;
                // The reader's fields follow key-column order, as selected by
                // RepeatPKCmdStringsplitter, so iField advances only on key columns.
                for (int j = 0; j < m_isPKCol.Length && iField < m_repeatPKData.FieldCount; j++)
                {
                    if (!m_isPKCol[j])
                        continue;
                    if (m_ColDataType[j] == DataType.String)
                        arrRow[iField] = m_repeatPKData.GetValue(iField).ToString();
                    else
                        arrRow[iField] = CustConverter.ToStringE(Convert.ToDouble(m_repeatPKData.GetValue(iField)));
                    iField++;
                }
                vPKRows.Add(arrRow);
            }
            iRows = vPKRows.Count;
            string[,] arrDataInPKData = new string[iRows, iPKCount];
            for (int r = 0; r < iRows; r++)
            {
                string[] arrRow = vPKRows[r] as string[];
                for (int c = 0; c < iPKCount; c++)
                    arrDataInPKData[r, c] = arrRow[c];
            }

            // Example: batch 2 with a batch size of 10 checks grid rows 20 to 29.
            for (int k = 0; k < iTmpNumber; k++)
            {
                int i = m_CurBatch * m_BatchUnit + k;
                int iPK = 0;
                for (int j = 0; j < m_isPKCol.Length; j++)
                {
                    if (m_isPKCol[j])
                        arrData[iPK++] = (m_ColDataType[j] == DataType.String) ? m_grid.GetCell(i, j) : CustConverter.ToStringE(CustConverter.ToDouble(m_grid.GetCell(i, j)));
                }
                if (IsRepeatPKRow(arrData, arrDataInPKData, iRows))
                    m_IsInsertData[i] = false;
                else
                    continue;
            }
        }


        /// <summary>
        /// Returns true when some reader row matches every key value exactly (case-sensitive); it
        /// is always false when there are no key columns. Example: ("A","1") against a stored row
        /// ("A","1") counts 2 equal values out of 2, so the result is true.
        /// </summary>
        private bool IsRepeatPKRow(string[] arrData, string[,] arrDataInPKData, int RowsInPKData)
        {
            int iCol = arrData.Length;
            if (iCol > 0)
            {
                for (int i = 0; i < RowsInPKData; i++)
                {
                    int iEqualCount = 0;
                    for (int j = 0; j < iCol; j++)
                    {
                        if (arrData[j].Equals(arrDataInPKData[i, j]))
                            iEqualCount += 1;
                    }
                    if (iEqualCount == iCol)
                        return true;
                    else
                        continue;
                }
            }
            return false;
        }

        private bool[] InitArrayofDataIsIns()
        {
            bool[] dataIsIns = new bool[m_grid.Rows];
            for (int i = 0; i < m_grid.Rows; i++)
            {
                dataIsIns[i] = true;
            }
            return dataIsIns;
        }

        /// <summary>
        /// Matches a field named name in any letter case.
        /// </summary>
        private bool ExistNameField()
        {
            for (int i = 0; i < m_FieldName.Length; i++)
            {
                if(string.Compare(m_FieldName[i],"name",true) == 0)
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// False if key flags have not been computed yet or no mapped column is a key.
        /// </summary>
        private bool ExistPKFiled()
        {
            if (m_isPKCol != null)
            {
                for (int i = 0; i < m_isPKCol.Length; i++)
                {
                    if (m_isPKCol[i])
                        return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Builds "select k1,k2 from T where k1 in (...) and k2 in (...) and [station]=ID" over all
        /// grid rows. Because each key has its own IN list, the result can contain key combinations
        /// that are not in the grid, and IsRepeatPKRow then compares full rows.
        /// </summary>
        public string RepeatPKCmdString()
        {
            if(!ExistPKFiled())
            {
                return string.Empty;
            }
             
            StringBuilder cmdString = new StringBuilder();

            string strTableName = m_table.Name;
            StringBuilder strData = new StringBuilder();

            cmdString.Append("select ");

            int iCount = 0;

            for (int i = 0; i < m_isPKCol.Length; i++)
            {
                if (m_isPKCol[i])
                {
                    if (iCount > 0)
                    {
                        cmdString.Append(",");
                    }

                    cmdString.Append(m_FieldName[i]);

                    if (iCount > 0)
                    {
                        strData.Append(" and ");
                    }

                    strData.Append(m_FieldName[i] + " in (");
                    for (int j = 0; j < m_numberOfRows; j++)
                    {
                        if ((j + 1) == m_numberOfRows)
                        {
                            if (m_ColDataType[i] == DataType.String)
                            {
                                strData.Append(QuoteString(m_grid.GetCell(j, i)) + ")");
                            }
                            else
                            {
                                strData.Append(CustConverter.ToStringE(CustConverter.ToDouble(m_grid.GetCell(j, i))) + ")");
                            }
                        }
                        else
                        {
                            if (m_ColDataType[i] == DataType.String)
                            {
                                strData.Append(QuoteString(m_grid.GetCell(j, i)) + ",");
                            }
                            else
                            {
                                strData.Append(CustConverter.ToStringE(CustConverter.ToDouble(m_grid.GetCell(j, i))) + ",");
                            }
                        }
                    }
                    iCount += 1;
                }
                
            }
            cmdString.Append(" from " + strTableName
                + " where " + strData.ToString());
            cmdString.Append(" and  [station]=" + m_newStationID.ToString());


            return cmdString.ToString();
        }

        /// <summary>
        /// Same query as RepeatPKCmdString, but the IN lists hold only the rows of the current
        /// batch, so the list length depends on the batch size.
        /// </summary>
        public string RepeatPKCmdStringsplitter()
        {
            if (!ExistPKFiled())
            {
                return string.Empty;
            }
            
            int iTmpNumber = GetDataSpan();


            StringBuilder cmdString = new StringBuilder();

            string strTableName = m_table.Name;
            StringBuilder strData = new StringBuilder();

            cmdString.Append("select ");

            int iCount = 0;

            for (int i = 0; i < m_isPKCol.Length; i++)
            {
                if (m_isPKCol[i])
                {
                    if (iCount > 0)
                    {
                        cmdString.Append(",");
                    }

                    cmdString.Append(m_FieldName[i]);

                    if (iCount > 0)
                    {
                        strData.Append(" and ");
                    }

                    strData.Append(m_FieldName[i] + " in (");

                    for (int k = 0; k < iTmpNumber; k++)
                    {
                        int iRow = m_CurBatch * m_BatchUnit + k;

                        if ((k + 1) == iTmpNumber)
                        {
                            if (m_ColDataType[i] == DataType.String)
                            {
                                strData.Append(QuoteString(m_grid.GetCell(iRow, i)) + ")");
                            }
                            else
                            {
                                strData.Append(CustConverter.ToStringE(CustConverter.ToDouble(m_grid.GetCell(iRow, i))) + ")");
                            }
                        }
                        else
                        {
                            if (m_ColDataType[i] == DataType.String)
                            {
                                strData.Append(QuoteString(m_grid.GetCell(iRow, i)) + ",");
                            }
                            else
                            {
                                strData.Append(CustConverter.ToStringE(CustConverter.ToDouble(m_grid.GetCell(iRow, i))) + ",");
                            }
                        }
                    }
                    iCount += 1;
                }
                
            }
            cmdString.Append(" from " + strTableName
                + " where " + strData.ToString());
            cmdString.Append(" and  [station]=" + m_newStationID.ToString());

            return cmdString.ToString();
        }

        /// <summary>
        /// Example: 45 rows with a batch size of 10 give 5 rows for batch 4 and 10 rows for batch
        /// 3.
        /// </summary>
        private int GetDataSpan()
        {
            if ((m_CurBatch + 1) * m_BatchUnit > m_grid.Rows)
            {
                return m_grid.Rows - (m_CurBatch * m_BatchUnit);
            }
            else
            {

                return m_BatchUnit;
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// ImportTable reads Rows from this grid to skip empty mappings.
        /// </summary>
        public CustGrid m_CustGrid
        {
            get
            {
                return m_grid;
            }
            set
            {
                m_grid = value;
            }
        }

        public int BatchUnit
        {
            get
            {
                return m_BatchUnit;
            }
        }
        public int TotalBatch
        {
            get
            {
                return m_TotalBatch;
            }
        }

        public int CurrentBatch
        {
            set
            {
                m_CurBatch = value;
            }
            get
            {
                return m_CurBatch;
            }
        }

        public bool IsWellTable
        {
            set
            {
                m_isWellTable = value;
            }
            get
            {
                return m_isWellTable;
            }
        }

        public bool IfUpdateStation
        {
            set
            {
                m_isStationUpdate = value;
            }
            get
            {
                return m_isStationUpdate;
            }
        }

        /// <summary>
        /// -1 until Process assigns either the preset StationID or the ID read from the station
        /// table.
        /// </summary>
        public int NewStationID
        {
            set
            {
                m_newStationID = value;

            }
            get
            {
                return m_newStationID;
            }
        }

        /// <summary>
        /// Decides in GetSQLRowString and ImportDataString whether rows are written to station or
        /// to a child table.
        /// </summary>
        public bool IsLocationTable
        {
            set
            {
                m_isStationTable = value;

            }
            get
            {
                return m_isStationTable;
            }
        }

        /// <summary>
        /// Recorded by SetImportTableData only when the grid has rows.
        /// </summary>
        public int Rows
        {
            get
            {
                return m_numberOfRows;
            }
        }

        /// <summary>
        /// Set and closed by DataImportManager around each key lookup; DataIsInsOrUpdate and
        /// DataIsInsOrUpdatesplitter read from it.
        /// </summary>
        public System.Data.Common.DbDataReader RepeatPKData
        {
            set
            {
                m_repeatPKData = value;
            }
            get
            {
                return m_repeatPKData;
            }
        }

        #endregion
    }

   
}
