/*
 * Imports selected MON data files into a database, one transaction per file. StartImport runs on
 * the UI thread: it loads each selected file not yet read through the shared DSReader while a wait
 * window shows progress, then starts Process on a Task. Process rebuilds each file's table
 * mappings from the current package, turns each mapping into a string DataTable with PrepareData,
 * validates it and writes it in batches through ImportTable, then commits or rolls back that file.
 * A cancel request set by AskForCancelImporting is checked between batches, and status-bar updates
 * are posted back to the parent control with BeginInvoke.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Collections;
using System.Threading.Tasks;
using System.Data;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Data;


namespace Velroren.MONDTS
{
    /// <summary>
    /// Init and ChannelChkBox must both be called before StartImport, because the import reads the
    /// buttons, status controls, settings and channel check boxes that they store.
    /// </summary>
    public class DataImportManager
    {

        #region Data field

            /// <summary>
            /// Shared settings object that carries the file list, current package, connection
            /// string, reader and unit data; Process and its helpers read and write the per-file
            /// state on it, such as loaded tables, import flags, record counts and report text.
            /// </summary>
            private EnvSettings m_settings = null;
            /// <summary>
            /// Target of every BeginInvoke, owner passed to the wait window and, when it implements
            /// IWaitProcessResult, the receiver of the final result.
            /// </summary>
            private Control m_parent = null;
            private StatusBar m_statBar = null;
            private ProgressBar m_prgBar = null;
            private ProgressController m_progressControl;
            private Button m_btnImport = null;
            private Button m_btnCancel = null;
            private Button m_btnBack = null;

            private CheckBox m_chkLevel = null;
            private CheckBox m_chkTemp = null;
            private CheckBox m_chkConductivity = null;
            private CheckBox m_chkFlowMan = null;

            /// <summary>
            /// Both delegates are built once in the constructor and invoked through BeginInvoke, so
            /// the control changes they make run on the UI thread even when the import Task asks
            /// for them.
            /// </summary>
            private DelegateShowInfo m_showInfo = null;
            private DelegateSetStatus m_setStatus = null;
            /// <summary>
            /// Created anew by each AskForCancelImporting call and closed by that same call;
            /// ConfirmCancel or the end of Process sets it to release the waiting caller.
            /// </summary>
            private AutoResetEvent m_eventCancel = null;
            /// <summary>
            /// Per-table import state (mapping, prepared data, batch, counts, reader) that is
            /// reused for every table of every file in a run.
            /// </summary>
            private DataImportTable m_importTable = null;
            /// <summary>
            /// Created fresh at the start of each Process run; holds the transaction of the file
            /// being imported and the command text in strCmm.
            /// </summary>
            private DataBaseHandle m_pkg2db = null;

        
            /// <summary>
            /// Written by both the UI thread and the import Task without a lock;
            /// AskForCancelImporting reads it to decide whether to wait for the event.
            /// </summary>
            private bool m_bRunning = false;
            /// <summary>
            /// Read and written through the locked properties IsAskForCancel and IsCanceled,
            /// because the UI thread and the import Task both touch them.
            /// </summary>
            private bool m_bAskForCancel = false;
            private bool m_bIsCancel = false;

            private FormWait frmWait = null;
            FormWaitController m_frmWaitCtrl = null;

        #endregion

        #region Constructor

            /// <summary>
            /// Creates the helpers and binds the two UI delegates; the controls and settings arrive
            /// later through Init and ChannelChkBox.
            /// </summary>
            public DataImportManager()
            {
                m_progressControl = new ProgressController();
                m_frmWaitCtrl = new FormWaitController();
                m_showInfo = new DelegateShowInfo(ShowInfoExternal);
                m_setStatus = new DelegateSetStatus(SetStatusVisibleExternal);
                m_importTable = new DataImportTable();
            }  
       
        #endregion


         
        #region Init

            /// <summary>
            /// Stores the controls and settings and initializes the progress controller and the
            /// import table with them; it must run before StartImport, which uses the buttons and
            /// settings directly.
            /// </summary>
            public void Init
            (
            EnvSettings settings, ProgressBar prgBar, Control parent, StatusBar statBar, 
            Button btnImport, Button btnCancel, Button btnBack
            )
            {
                m_settings = settings;
                m_parent = parent;

                m_statBar = statBar;
                m_prgBar = prgBar;
                m_btnImport = btnImport;
                m_btnCancel = btnCancel;
                m_btnBack = btnBack;

                // The progress controller gets the parent as well as the bar.
                m_progressControl.Init(prgBar, m_parent);
                m_importTable.Init(m_settings);
             

            }

            /// <summary>
            /// Stores the four channel check boxes whose Text and Checked state decide, through
            /// IsChannelSelected, which Data channels are copied into each file's mapping package.
            /// </summary>
            public void ChannelChkBox(CheckBox chkLevel, CheckBox chkTemp, CheckBox chkConductivity, CheckBox chkFlowMan)
            {
                m_chkLevel = chkLevel;
                m_chkTemp = chkTemp;
                m_chkConductivity = chkConductivity;
                m_chkFlowMan = chkFlowMan;

            }
        #endregion

        #region Properties and Misc methods


            /// <summary>
            /// Whether READER is running
            /// </summary>
            public bool IsRunning
            {
                get{ return m_bRunning; }
            }

            /// <summary>
            /// Return True if READER has ask for cancelling
            /// </summary>
            public bool IsAskForCancel
            {
                get
                {
                    bool bRet = false;
                    // Both cancel properties lock on this instance, so reads and writes from the
                    // UI thread and from the import Task do not interleave.
                    lock (this)
                    {
                        bRet = m_bAskForCancel;
                    }
                    return bRet;
                }
                set
                {
                    lock (this)
                    {
                        m_bAskForCancel = value;
                    }
                }
            }
            /// <summary>
            /// Within this class it is set true only by ConfirmCancel when the user answers Yes;
            /// AskForCancelImporting and InitFlags reset it.
            /// </summary>
            public bool IsCanceled
            {
                get
                {
                    bool bRet = false;
                    lock (this)
                    {
                        bRet = m_bIsCancel;
                    }
                    return bRet;
                }
                set
                {
                    lock (this)
                    {
                        m_bIsCancel = value;
                    }
                }
            }

            /// <summary>
            /// Writes the fields directly, bypassing the property locks; StartImport calls it
            /// before the import Task is started.
            /// </summary>
            private void InitFlags()
            {
                m_bRunning = false;
                m_bAskForCancel = false;
                m_bIsCancel = false;
             }
        #endregion

        #region Process

            /// <summary>
            /// start READER.
            /// </summary>
            public void StartImport()
            {

                try
                {
                    m_bRunning = true;

                    // All three buttons are disabled while files load; only Cancel is enabled
                    // again before the Task starts.
                    m_btnImport.Enabled = false;
                    m_btnCancel.Enabled = false;
                    m_btnBack.Enabled = false;


                    // Only selected files still to be read are counted, so when every selected
                    // file is already loaded no wait window is shown.
                    int iFileAmount = GetAmountOfSelectedFile();

                    if (iFileAmount > 0)
                    {
                        // The range is the number of files to load; ImportTable later re-ranges
                        // the same bar for each table.
                        m_progressControl.InitRange(0, iFileAmount);

                        m_frmWaitCtrl.Init(m_parent);
                        m_frmWaitCtrl.Range = iFileAmount;
                        m_frmWaitCtrl.Info = "Processing MON data files, Please wait...!";

                        m_frmWaitCtrl.StartWaitThread();
                    }

                    // Runs on the calling thread while the wait window's thread shows progress; a
                    // load exception from here reaches the catch below.
                    PopulateAllDataFileInfo();

                    // Closes the wait window under the same condition that opened it.
                    if (iFileAmount > 0)
                    {
                        m_frmWaitCtrl.NewEvent();
                        m_frmWaitCtrl.CloseWin();
                        m_frmWaitCtrl.IsAllClear();
                    }

                    // The Task is created before the flags are reset but started only after, so
                    // Process begins with cleared cancel flags.
                    Task t = new Task(() => Process());

                    m_btnCancel.Enabled = true;

                    // InitFlags also clears m_bRunning, so it is set again before Start;
                    // AskForCancelImporting waits for the event only while it is true.
                    InitFlags();
                    m_bRunning = true;
                    t.Start();



                }
                catch (Exception ex)
                {
                    if ((frmWait != null) && frmWait.IsRun)
                    {
                        frmWait.IsRun = false;
                    }

                    // Closes the wait window if its thread is still alive before the exception is
                    // passed on to the caller.
                    if (m_frmWaitCtrl.IsAlive)
                    {
                        m_frmWaitCtrl.NewEvent();
                        m_frmWaitCtrl.CloseWin();
                        m_frmWaitCtrl.IsAllClear();
                    }
                    throw ex;
                }

            }
               

            /// <summary>
            /// Blocks the caller until ConfirmCancel runs on the import side at the next batch
            /// boundary, or the import ends, and the event is signalled. It returns true when the
            /// user confirmed the cancel.
            /// </summary>
            public bool AskForCancelImporting()
            {
                // A new event for each call; the one from the previous call was closed at its end.
                m_eventCancel = new AutoResetEvent(false);
                IsCanceled = false;
                IsAskForCancel = true;
                // When no import is running the call returns at once, and since IsCanceled was
                // just reset it returns false.
                if (m_bRunning)
                {
                    m_eventCancel.WaitOne();
                }
                IsAskForCancel = false;
                m_eventCancel.Close();
                return IsCanceled;
            }

            /// <summary>
            /// Proccess executing.
            /// </summary>
            public void Process()
            {
                // Holds ImportTable's result for the current file: 0 written, 1 failed, -1
                // cancelled by the user.
                int iRet = 0;
                int iTblNum = 0;

                ArrayList vTable;
                // Stays false unless the file loop finishes without an exception; ReportResult
                // receives it.
                bool bComplete = false;
                // Tracks whether m_pkg2db holds an open transaction, so the catch rolls back only
                // in that case.
                bool bInTransaction = false;

                // Process runs on a Task, so the bars are shown through BeginInvoke on the UI
                // thread.
                SetStatusVisible(true);

                // A new handle per run; each file opens its own transaction on it.
                m_pkg2db = new DataBaseHandle();

                try
                {


                    int iAllFilesNum = m_settings.CurDataFiles.Length;
                    // Rebuilds every file's mapping list before any file is written, so the loop
                    // below reads DTSPkg already filtered for the checked channels and for each
                    // file's logger type.
                    PrepareDTSPackage();

                    for (int i = 0; i < iAllFilesNum; i++)
                    {
                        // Files that failed to load in StartImport have IsDataRead false and are
                        // skipped here; the report lists them under error data.
                        if ((true == m_settings.CurDataFiles[i].IsSelected) && m_settings.CurDataFiles[i].IsDataRead)
                        {


                            string strFileName = m_settings.CurDataFiles[i].FileFullName;//Get Current File Name and Full Path;
                            // CurMONFile is the key that PrepareData, GetUnitName and ImportTable
                            // use to find this file's entry again, so it must be set before the
                            // table loop.
                            m_settings.CurMONFile = strFileName;

                            m_settings.CurDataFiles[i].ImportReport = string.Empty;



                            // One transaction per file: every mapping of this file is written
                            // inside it, and it ends in either the commit or the rollback below.
                            m_pkg2db.BeginTransaction(m_settings.ConnectionString);
                            bInTransaction = true;


                            // Reset per file, so a failure in an earlier file does not keep this
                            // one from being committed.
                            iRet = 0;

                            vTable = m_settings.CurDataFiles[i].DTSPkg.m_vTableMappings;

                            iTblNum = vTable.Count;


                            for (int j = 0; j < iTblNum; j++)
                            {
                                // Reset for each mapping, so a No answer affects only the mapping
                                // it was asked for.
                                bool bCancelByOnlyScreenID = false;

                                DTSTableMapping vTblMap = vTable[j] as DTSTableMapping;


                                // A mapping whose destination table is station, in any case, sets
                                // IsLocationTable and skips the whole body below, so that table
                                // gets no data prepared, validated or written in this loop.
                                m_importTable.IsLocationTable = (0 == string.Compare(vTblMap.m_strDstTableName, "station", true)) ? true : false;

                                if (!m_importTable.IsLocationTable)
                                {
                                    if (vTblMap != null)
                                    {
                                        // Station and screen IDs come from the file entry found by
                                        // the path stored in CurMONFile above.
                                        m_importTable.StationID = m_settings.CurDataFiles[m_settings.CurDataFiles.SelectedIndexOfDF(m_settings.CurMONFile)].StationID;
                                        m_importTable.ScreenID = m_settings.CurDataFiles[m_settings.CurDataFiles.SelectedIndexOfDF(m_settings.CurMONFile)].ScreenID;
                                        // Cleared here and set to the source table name only
                                        // inside ImportTable, so it stays empty for a mapping that
                                        // is not written.
                                        m_importTable.MappedTableName = string.Empty;
                                        m_importTable.SetImportTable(vTblMap);

                                        // SetImportTable sets ScreenIDIsOnlyPKCol; the question is
                                        // asked per mapping, from the import Task, with No as the
                                        // default button.
                                        if (m_importTable.ScreenIDIsOnlyPKCol)
                                        {
                                            if (DialogResult.No == MessageBox.Show("Screen ID is only primary key in this table. " + System.Environment.NewLine +
                                                                                    "there will be one record which will be inserted or updated to table." + System.Environment.NewLine +
                                                                                    "the suggestion is that screen id should be combined with date and time as primary key" + System.Environment.NewLine +
                                                                                    " or remove all primary key in this table." + System.Environment.NewLine + System.Environment.NewLine +
                                                                                    " Do you still want to import this MON file?"
                                                                                    , "ImportMON", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
                                            {
                                                // No skips this mapping's data but leaves the file's
                                                // transaction open, so the file can still be
                                                // committed and marked successful below, while
                                                // IsCancelForOnlyScreenID moves it to the screen-ID
                                                // section of the report. A later mapping answered
                                                // Yes resets the flag to false.
                                                bCancelByOnlyScreenID = true;
                                                m_settings.CurDataFiles[i].IsCancelForOnlyScreenID = true;
                                            }
                                            else
                                            {
                                                bCancelByOnlyScreenID = false;
                                                m_settings.CurDataFiles[i].IsCancelForOnlyScreenID = false;
                                            }
                                        }

                                        if (!bCancelByOnlyScreenID)
                                        {
                                            m_importTable.DTData = PrepareData(vTblMap);

                                            // Empty tables and tables failing the null, data type
                                            // or primary key checks are skipped without writing
                                            // and without a report line; the checks run in that
                                            // order and stop at the first failure.
                                            if (m_importTable.DTData.Rows.Count <= 0
                                                || !m_importTable.ValidateNull(m_importTable.DTData)
                                                || !m_importTable.ValidateDataType(m_importTable.DTData) 
                                                || !m_importTable.ValidatePK(m_importTable.DTData))
                                            {
                                                // continue leaves iRet unchanged, so the check after
                                                // the loop sees the result of the last table
                                                // actually written, or 0 if none was.
                                                continue;
                                            }

                                            iRet = ImportTable(vTblMap);

                                            // -1 means the user confirmed a cancel inside
                                            // ImportTable; the throw lands in the catch below,
                                            // which rolls back this file's transaction and ends
                                            // the run, so no later file is processed, while files
                                            // already committed stay committed.
                                            if (-1 == iRet)
                                            {
                                                throw (new Exception("Abort importing."));
                                            }
                                        }

                                        // iRet can be 1 here only from this mapping's ImportTable,
                                        // because an earlier 1 leaves the loop through break.
                                        if (1 == iRet)
                                        {
                                            if (m_importTable.RepeatPKData != null)
                                            {
                                                m_importTable.RepeatPKData.Close();
                                            }


                                            // The whole file's transaction is rolled back,
                                            // including tables written before this one, and break
                                            // skips the file's remaining mappings.
                                            m_pkg2db.Rollback();
                                            m_pkg2db.Close();
                                            bInTransaction = false;


                                            // The file is marked as attempted but not marked
                                            // successful here, so the report lists it among the
                                            // files imported unsuccessfully.
                                            m_settings.CurDataFiles.SetWasImported(i, true);
                                            m_settings.CurDataFiles[i].ImportReport = "Unable to successfully import data. Please check the following:"
                                                                                    + System.Environment.NewLine
                                                                                    + "1. Primary Key Duplication."     + System.Environment.NewLine
                                                                                    + "2. Related Table or Field does not exist." + System.Environment.NewLine
                                                                                    + "3. Inserting NULL value into not NULL field." + System.Environment.NewLine;

                                            break;
                                        }
                                        else
                                        {
                                            // After a screen-ID skip the report gets a note
                                            // instead of a record count.
                                            if (bCancelByOnlyScreenID)
                                            {
                                                m_settings.CurDataFiles[i].ImportReport = m_settings.CurDataFiles[i].ImportReport
                                                                                        + System.Environment.NewLine
                                                                                        + "screen id is only primary key in this table." + System.Environment.NewLine;
                                            }
                                            else
                                            {
                                                m_settings.CurDataFiles[i].ImportReport = m_settings.CurDataFiles[i].ImportReport
                                                                                        + m_importTable.MappedTableName 
                                                                                        + " imported " 
                                                                                        + m_importTable.CurDataCount.ToString() 
                                                                                        + " data "
                                                                                        + System.Environment.NewLine;
                                            }
                                        }
                                    }
                                }

                            }//end for (int j = 0; j < iTblNum; j++)

                            // Reached with iRet 0 after every mapping was written or skipped; a
                            // file whose mapping list is empty, for example one whose logger
                            // settings could not be read in PrepareDTSPackage, commits an empty
                            // transaction and is still marked successful.
                            if (1 != iRet)
                            {

                                m_pkg2db.Commit();
                                m_pkg2db.Close();
                                bInTransaction = false;

                                m_settings.CurDataFiles.SetImportedSuccessfully(i, true);
                                m_settings.CurDataFiles.SetWasImported(i, true);
                            }

                        }
                    }

                    // A cancel, a PrepareData error or a failed transaction call skips this line
                    // and leaves it false.
                    bComplete = true;

                }
                catch (Exception er)
                {
                    // Only a transaction still open is rolled back; errors from the rollback
                    // itself are logged, so the cleanup after the catch still runs.
                    Logger.LogException(er);
                    if (bInTransaction)
                    {
                        try
                        {
                            m_pkg2db.Rollback();
                            m_pkg2db.Close();
                        }
                        catch (Exception exRollback)
                        {
                            Logger.LogException(exRollback);
                        }
                    }
                }
                // Cleared before the GUI is reset, so a cancel request arriving from now on
                // returns without waiting.
                m_bRunning = false;

                ClearGUI();
                SetStatusVisible(false);
                m_bRunning = false;
                // A request still pending here, one that no batch boundary reached, is released so
                // the waiting caller returns with IsCanceled false.
                if (IsAskForCancel && m_eventCancel != null)
                {
                    m_eventCancel.Set();
                }

                // Posted last, after the GUI is cleared and the cancel event is settled.
                ReportResult(bComplete);

            }
        #endregion

        #region Import

            /// <summary>
            /// Posts bComplete to the parent's GetProcessResult on the UI thread when the parent
            /// implements IWaitProcessResult; otherwise the result is not reported.
            /// </summary>
            void ReportResult(bool bComplete)
            {
                 IWaitProcessResult iWait = m_parent as IWaitProcessResult;
                     Control iOwner = m_parent;
                     if (iWait != null && iOwner != null)
                     {
                         iOwner.BeginInvoke(iWait.GetProcessResult, bComplete);
                     }
            }

            /// <summary>
            /// Writes the prepared DTData in TotalBatch batches through m_pkg2db inside the
            /// caller's transaction. It returns 0 when all batches ran, -1 when the user confirmed
            /// a cancel at a batch boundary and 1 when any step threw; the exception is logged, not
            /// rethrown, and Process rolls the file back.
            /// </summary>
            private int ImportTable(DTSTableMapping tblMapping)
            {
                int iRet = 0;
                try
                {
                    m_importTable.SetImportDataAttribute();
                    // Process uses this name in the file's report line, and the Data check below
                    // uses it to record the file's record count.
                    m_importTable.MappedTableName = tblMapping.m_strSrcTableName;

                    ShowInfo("Importing " + m_settings.CurMONFile + "...", tblMapping.m_strDstTableName, "0", m_importTable.DTData.Rows.Count.ToString());
                    // The progress bar is re-ranged to this table's batches, replacing the
                    // file-count range StartImport set; it advances one step per batch and is
                    // cleared after the loop. E.g. 3 batches: range 0..3 and three Increase(1)
                    // calls.
                    int iTotalCount = m_importTable.TotalBatch;
                    m_progressControl.InitRange(0, iTotalCount);

                    m_importTable.CurDataCount = 0;


                    for (int i = 0; i < iTotalCount; i++)
                    {
                        // Cancel is checked only before a batch starts, so a batch already running
                        // completes. With 4 batches and a request arriving during batch index 1,
                        // the check at index 2 shows the dialog and, on Yes, returns -1 after two
                        // batches ran; Process then rolls them back.
                        if (IsAskForCancel)
                        {
                            if (ConfirmCancel())
                            {
                                iRet = -1;
                                return iRet;
                            }
                        }


                        // Set before either command string for this batch is built.
                        m_importTable.CurrentBatch = i;

                        // Process does not call this for station tables, so this branch runs for
                        // every batch it sends: a query command is built, and when it is not empty
                        // its reader is stored in RepeatPKData and DataIsInsOrUpdatesplitter is
                        // called while that reader is open.
                        if (!m_importTable.IsLocationTable)
                        {
                            m_pkg2db.strCmm = m_importTable.RepeatPKCmdStringsplitter();


                            if (null == m_pkg2db)
                            {
                                Messaging.ShowInformationMessage((string)null);
                            }
                            if (!m_pkg2db.strCmm.Equals(string.Empty))
                            {
                                m_importTable.RepeatPKData = m_pkg2db.ExecuteSqlReader1();


                                m_importTable.DataIsInsOrUpdatesplitter();

                                // The reader is closed here only if the previous call left it
                                // open; Process also closes it on the failure path.
                                if (!m_importTable.RepeatPKData.IsClosed)
                                {
                                    m_importTable.RepeatPKData.Close();
                                }
                            }
                        }

                        // An empty write command is not executed, but the batch still advances the
                        // progress bar.
                        m_pkg2db.strCmm = m_importTable.ImportDataString();

                        ShowInfo("Importing " + m_settings.CurMONFile + "..." , tblMapping.m_strDstTableName, m_importTable.CurDataCount.ToString(), m_importTable.DTData.Rows.Count.ToString());
                       
                            if (null == m_pkg2db)
                            {
                                Messaging.ShowInformationMessage((string)null);
                            }
                            if (!m_pkg2db.strCmm.Equals(string.Empty))
                            {
                                m_pkg2db.ExecuteSQL();
                            }

                            m_progressControl.Increase(1);

                            // For the Data table, the file's DataAmount becomes the full DTData
                            // row count, not a batch count, and is set again on each batch. E.g.
                            // 1000 rows in 4 batches gives DataAmount 1000; the report sums these.
                            if (0 == string.Compare(m_importTable.MappedTableName, "Data", true))
                            {
                                int iIdxFile = m_settings.CurDataFiles.SelectedIndexOfDF(m_settings.CurMONFile);
                                m_settings.CurDataFiles[iIdxFile].DataAmount = m_importTable.DTData.Rows.Count;
                            }
                    
                    }
                    m_progressControl.Clear();

                    iRet = 0;

                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    iRet = 1;
                }
                return iRet;
            }

            /// <summary>
            /// Builds a DataTable of strings with one column per field mapping (destination field
            /// as ColumnName, source field as Caption) and one row per record of the matching
            /// source table in the current file. Values are found by Caption, numeric columns are
            /// unit-converted and date/time columns reformatted. An empty table comes back when the
            /// source table or its data is missing.
            /// </summary>
            private DataTable PrepareData(DTSTableMapping tblMapping)
            {

                DataTable dtImportData;

                try
                {
                    dtImportData = new DataTable();


                    // With no field mappings the table has no columns and no rows.
                    int iNumFieldMap = tblMapping.m_vFieldMappings.Count;

                    if (iNumFieldMap > 0)
                    {
                        for (int i = 0; i < iNumFieldMap; i++)
                        {
                            DataColumn colTemp = new DataColumn();
                            colTemp.ColumnName = (tblMapping.m_vFieldMappings[i] as DTSFieldMapping).m_dstFieldName;
                            colTemp.Caption = (tblMapping.m_vFieldMappings[i] as DTSFieldMapping).m_strSrcFieldName;
                            colTemp.DataType = Type.GetType("System.String");
                            dtImportData.Columns.Add(colTemp);
                        }


                        // Row j of strUnit pairs with column j: [j,0] is the source unit and [j,1]
                        // the destination unit.
                        string[,] strUnit = null;
                        strUnit = GetUnitName(iNumFieldMap, tblMapping);


                        int iIdxFile = m_settings.CurDataFiles.SelectedIndexOfDF(m_settings.CurMONFile);
                        // Logger type and channel count give the diver type, used below only to
                        // decide whether Channel 1 values get level handling.
                        int iLogType = GetLoggerType(iIdxFile);
                        int iNumOfChanel = GetNumberOfChannels(iIdxFile);
                        DiverType ditype = DiverDefinition.GetDiverType(iLogType, iNumOfChanel);

                        int iIdxTable = 0;
                        try
                        {
                            // If the lookup throws, a message is shown and iIdxTable stays 0, so
                            // the file's first table is read.
                            iIdxTable = m_settings.CurDataFiles[iIdxFile].FileTables.GetTableIndex(tblMapping.m_strSrcTableName);
                        }
                        catch (Exception e)
                        {
                            Messaging.ShowInformationMessage(e.Message);
                        }

                        if (iIdxTable < 0)
                        {
                            return dtImportData;
                        }
                        int iLengthOfTable = m_settings.CurDataFiles[iIdxFile].FileTables[iIdxTable].Length;

                        if (m_settings.CurDataFiles[iIdxFile].FileTables[iIdxTable].DataLength <= 0
                            || iLengthOfTable <= 0)
                        {
                            return dtImportData;
                        }


                        // Data is a flat array with Length values per record, so integer division
                        // gives the number of full records. E.g. DataLength 31 and Length 3 gives
                        // 10 records, and the one trailing value is ignored.
                        int iRecordCnt = m_settings.CurDataFiles[iIdxFile].FileTables[iIdxTable].DataLength / m_settings.CurDataFiles[iIdxFile].FileTables[iIdxTable].Length;
                        if (iRecordCnt < 1)
                        {
                            return dtImportData;
                        }

                        string sData = string.Empty;
                        for (int iRec = 0; iRec < iRecordCnt; iRec++)
                        {
                            DataRow rowImportData = dtImportData.NewRow();

                            for (int j = 0; j < dtImportData.Columns.Count; j++)
                            {
                                try
                                {
                                    // Looked up for every row and column by caption, with the
                                    // space-free retry; a field missing from the file gives -1 and
                                    // therefore an empty value.
                                    int iIdxField = GetFieldIndexWithSpaceRetry(m_settings.CurDataFiles[iIdxFile].FileTables[iIdxTable], dtImportData.Columns[j].Caption);

                                    if (iIdxField < 0)
                                    {
                                        sData = "";
                                    }
                                    else
                                    {
                                        // E.g. Length 3, field index 2, record 4: the value is
                                        // Data[2 + 4*3], that is Data[14].
                                        sData = m_settings.CurDataFiles[iIdxFile].FileTables[iIdxTable].Data[iIdxField + iRec * iLengthOfTable];

                                        // Channel 1 of any diver type other than NULL, Rainman and
                                        // Flowman is parsed as a double and, when WaterReference
                                        // converts to 0, made positive, so "-12.5" becomes 12.5;
                                        // it is written back in CustConverter's culture before the
                                        // numeric handling below.
                                        if (dtImportData.Columns[j].Caption.Equals("Channel 1") && 
                                            (DiverType.NULL != ditype) && 
                                            (DiverType.Rainman != ditype) && 
                                            (DiverType.Flowman != ditype))
                                        {
                                            double LEV = CustConverter.ToDoubleE(sData);
                                            if ((int)m_settings.WaterReference == 0)
                                            {
                                                LEV = Math.Abs(LEV);
                                            }
                                            sData = LEV.ToString(CustConverter.culture.NumberFormat);
                                        }
                                    }
                                }
                                catch
                                {
                                    sData = "";
                                }

                                // ColDataType is indexed by column position, so it must already
                                // describe this mapping; Process calls SetImportTable before
                                // PrepareData. LONG and DOUBLE columns keep only values that parse
                                // as numbers, and others become empty.
                                if (m_importTable.ColDataType[j].Equals("LONG")
                                    || m_importTable.ColDataType[j].Equals("DOUBLE"))
                                {
                                    if (!sData.Equals("") 
                                        && !sData.Equals(string.Empty))
                                    {
                                        if (!IsDoubleData(sData))
                                        {
                                            sData = "";
                                        }
                                        else
                                        {
                                            double d = CustConverter.ToDoubleE(sData);

                                            try
                                            {
                                                // Conversion happens only when both unit names
                                                // resolve; a conversion error is logged and the
                                                // unconverted value is kept.
                                                IUnitItem fromUnit = UnitManager.GetUnitByName(strUnit[j, 0]);
                                                IUnitItem toUnit = UnitManager.GetUnitByName(strUnit[j, 1]);
                                                if (fromUnit != null && toUnit != null)
                                                {
                                                    d = UnitManager.Convert(fromUnit.UnitId, toUnit.UnitId, d);
                                                }
                                            }
                                            catch (Exception uEx)
                                            {
                                                Logger.LogException(uEx, "Error attempting to convert data units.");
                                            }

                                            // fields which value is zero shall not convert it.
                                            if (d == 0)
                                            {
                                                // A zero result is written as "0.0" instead of going
                                                // through the culture format.
                                                sData = "0.0";
                                            }
                                            else
                                            {
                                                sData = d.ToString(CustConverter.culture.NumberFormat);
                                            }
                                           
                                        }
                                    }
                                }

                                // Date, Time and DateTime columns go through Util.FormatTime,
                                // including cells left empty above.
                                if (m_importTable.ColDataType[j] == DataType.Date
                                    || m_importTable.ColDataType[j] == DataType.Time
                                    || m_importTable.ColDataType[j] == DataType.DateTime)
                                {
                                    sData = Util.FormatTime(sData);
                                }



                                rowImportData[j] = sData;


                            }
                            dtImportData.Rows.Add(rowImportData);
                        }
                    }
                    return dtImportData;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }


            /// <summary>
            /// Uses NumberStyles.Float with CustConverter.culture: a sign, a decimal point, an
            /// exponent and surrounding white space are accepted but group separators are not, so
            /// "1.5E-3" passes and "1,234.5" fails when the comma is the culture's group separator.
            /// </summary>
            private bool IsDoubleData(string str)
            {
                try
                {
                    double f;
                    return double.TryParse(str, System.Globalization.NumberStyles.Float, CustConverter.culture, out f);
                }
                catch
                {
                    return false;
                }
            }

            /// <summary>
            /// Returns, for each field mapping, the source unit name from the loaded file and the
            /// destination unit short name from the template field's UnitId; unknown units stay
            /// empty strings. If a lookup throws, the error is logged and the array is returned as
            /// filled so far, with later rows null; with no field mappings it returns null.
            /// </summary>
            private string[,] GetUnitName(int iFieldMapCount, DTSTableMapping mtblMapping)
            {
                string[,] arrUnitName = null;
                string strTableName = mtblMapping.m_strSrcTableName;
                string strFieldName = string.Empty;
                string sUnitNM = string.Empty;

                int iIdxFile = m_settings.CurDataFiles.SelectedIndexOfDF(m_settings.CurMONFile);

                try
                {


                    if (iFieldMapCount > 0)
                    {
                        arrUnitName = new string[iFieldMapCount, 2];

                        for (int i = 0; i < iFieldMapCount; i++)
                        {
                            DTSFieldMapping fldMapping = mtblMapping.m_vFieldMappings[i] as DTSFieldMapping;
                            arrUnitName[i, 0] = string.Empty;
                            arrUnitName[i, 1] = string.Empty;

                            // Get Destination unit
                            string sDstUnitName = string.Empty;
                            // A UnitId of 0 or less means no destination unit, leaving [i,1]
                            // empty.
                            int unitId = GALMETRA.DataManagement.Core.Services.BaseServices.TemplateService.GetFieldByName(mtblMapping.m_strDstTableName, fldMapping.m_dstFieldName).UnitId;
                            if (unitId > 0)
                            {
                                int iUnitCatID = m_settings.UnitManager.GetCategoryID(unitId);
                                sDstUnitName = m_settings.UnitManager.GetUnitItem(unitId).m_strShortName;

                            }


                            // Get source unit.
                            string sSrcUnitName = string.Empty;
                            strTableName = mtblMapping.m_strSrcTableName;
                            strFieldName = (mtblMapping.m_vFieldMappings[i] as DTSFieldMapping).m_strSrcFieldName;
                            // Data_DateTime has no unit. Other Data fields are looked up as named
                            // and then without spaces, which is the same retry PrepareData makes.
                            if (0 == string.Compare(strTableName, "Data", true))
                            {
                                if (0 != string.Compare(strFieldName, "Data_DateTime", true))
                                {
                                    int iIdxTable = m_settings.CurDataFiles[iIdxFile].FileTables.GetTableIndex(strTableName);
                                    int iIdxField = GetFieldIndexWithSpaceRetry(m_settings.CurDataFiles[iIdxFile].FileTables[iIdxTable], strFieldName);
                                    sSrcUnitName = m_settings.CurDataFiles[iIdxFile].FileTables[iIdxTable].Fields[iIdxField].m_strUnit;
                                }
                            }

                            // Tables other than Data use an exact field lookup without the space
                            // retry.
                            if (0 != string.Compare(strTableName, "Data", true))
                            {
                                int iIdxTable = m_settings.CurDataFiles[iIdxFile].FileTables.GetTableIndex(strTableName);
                                int iIdxField = m_settings.CurDataFiles[iIdxFile].FileTables[iIdxTable].GetFieldIndex(strFieldName);
                                sSrcUnitName = m_settings.CurDataFiles[iIdxFile].FileTables[iIdxTable].Fields[iIdxField].m_strUnit;
                            }
                            arrUnitName[i, 0] = sSrcUnitName;
                            arrUnitName[i, 1] = sDstUnitName;

                        }
                    }

                    return arrUnitName;

                }
                catch (Exception ex)
                {
                    Logger.LogException(ex, "Error occured retrieving unit info for fields in during MON import.");
                }
                return arrUnitName;
            }

       #endregion
            

        #region Convert
            /// <summary>
            /// Returns true when the current package maps, from its Data source table, at least one
            /// field that is a channel of this file's diver type; check box state is not
            /// considered. A file whose logger type or channel count can't be read gets a message
            /// and false, and any exception is logged and gives false.
            /// </summary>
            public bool ExistChannelMappingForFile(int iIdx)
            {
                try
                {

                    int iLogType = GetLoggerType(iIdx);
                    int iNumOfChannel = GetNumberOfChannels(iIdx);
                    // The non-short-circuit | evaluates both already computed comparisons and acts
                    // as a plain or.
                    if (-1 == iLogType | -1 == iNumOfChannel)
                    {
                        Messaging.ShowInformationMessage(m_settings.CurDataFiles[iIdx].FileFullName + "exists error information." + 
                                                     System.Environment.NewLine + 
                                                     "Please check \"Instrument Type and Number of Channels\"");
                        return false;
                    }

                    int iMappingRecNM = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings.Count;
                    for (int i = 0; i < iMappingRecNM; i++)
                    {
                        DTSTableMapping vTableMap = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[i] as DTSTableMapping;

                        if (0 == string.Compare(vTableMap.m_strSrcTableName, "Data", true))
                        {
                            int iNum = vTableMap.m_vFieldMappings.Count;
                            for (int j = 0; j < iNum; j++)
                            {
                                DTSFieldMapping tableMapping = vTableMap.m_vFieldMappings[j] as DTSFieldMapping;
                                if (IsChannelMatchFile(tableMapping.m_strSrcFieldName, iLogType, iNumOfChannel))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    Logger.LogException(ex);
                    return false;
                }
            }

            /// <summary>
            /// Gives every file a fresh mapping list: files not selected or not read end with an
            /// empty list, a file with unreadable logger settings gets a message and an empty list,
            /// and the rest get a filtered copy of the current package. The messages are shown on
            /// the calling thread, which for Process is the import Task.
            /// </summary>
            void PrepareDTSPackage()
            {
                int iAlFilesNum = m_settings.CurDataFiles.Length;

                for (int i = 0; i < iAlFilesNum; i++)
                {
                    m_settings.CurDataFiles[i].DTSPkg.m_vTableMappings.Clear();

                    if (m_settings.CurDataFiles[i].IsSelected && m_settings.CurDataFiles[i].IsDataRead)
                    {


                        int iLogType = GetLoggerType(i);
                        int iNumOfChannel = GetNumberOfChannels(i);
                        if (-1 == iLogType | -1 == iNumOfChannel)
                        {
                            Messaging.ShowInformationMessage(m_settings.CurDataFiles[i].FileFullName + "format is not correct!"
                                                            + System.Environment.NewLine + "Please check Instrument type and Number of Channels.");

                        }
                        else
                        {
                            // DTSPkg is replaced, not filled, so the Clear above matters only for
                            // files that don't reach this line.
                            m_settings.CurDataFiles[i].DTSPkg = CloneCurDTSPackage(iLogType, iNumOfChannel);

                            // Walks backwards so RemoveAt does not shift mappings not yet
                            // inspected; Data mappings left without a channel field are dropped.
                            for (int j = m_settings.CurDataFiles[i].DTSPkg.m_vTableMappings.Count - 1; j >= 0; j--)
                            {
                                DTSTableMapping vTblMap = m_settings.CurDataFiles[i].DTSPkg.m_vTableMappings[j] as DTSTableMapping;
                                if (!InspectTableMapping(vTblMap))
                                {
                                    m_settings.CurDataFiles[i].DTSPkg.m_vTableMappings.RemoveAt(j);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Copies the current package's mappings into a new package with table names passed
            /// through ChangeName. In the Data table, fields other than Data_DateTime are kept only
            /// if their channel check box is checked and the file's diver has that channel, and are
            /// then renamed; all other fields are copied unchanged.
            /// </summary>
            private DTSPackage CloneCurDTSPackage(int iLogType, int iNumOfChannel)
            {
                DTSPackage dtsPkg = new DTSPackage();
                 dtsPkg.m_vTableMappings.Clear();

                string strSrcTblName = string.Empty;
                string strSrcFldName = string.Empty;
                string strDstTblName = string.Empty;
                string strDstFldName = string.Empty;
                string strSrcUnit = string.Empty;

                 for (int i = 0; i < m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings.Count; i++)
                 {
                     DTSTableMapping vTableMap = m_settings.CurrentPackageRec.DTSPackage.m_vTableMappings[i] as DTSTableMapping;

                     strSrcTblName = vTableMap.m_strSrcTableName;
                     strDstTblName = vTableMap.m_strDstTableName;

                     ChangeName(ref strSrcTblName);

                     for (int j = 0; j < vTableMap.m_vFieldMappings.Count; j++)
                     {
                         DTSFieldMapping fldMap = vTableMap.m_vFieldMappings[j] as DTSFieldMapping;

                         strSrcFldName = fldMap.m_strSrcFieldName;
                         strDstFldName = fldMap.m_dstFieldName;
                         strSrcUnit = fldMap.m_strSrcUnit;

                         // The Data test uses the table name after ChangeName.
                         if ((0 == string.Compare(strSrcTblName, "Data", true)) && 
                             (0 != (string.Compare(strSrcFldName, "Data_DateTime", true))))
                         {
                             // Both tests use the field name before ChangeName, so check box texts
                             // and DiverDefinition channel names have to match the package's
                             // original field names.
                             if (IsChannelSelected(strSrcFldName) && 
                                 IsChannelMatchFile(strSrcFldName, iLogType, iNumOfChannel))
                             {

                                ChangeName(ref strSrcFldName);
                                dtsPkg.AddMapping(strSrcTblName, strSrcFldName, strDstTblName, strDstFldName, strSrcUnit);
                                
                             }
                         }
                         else
                         {
                             dtsPkg.AddMapping(strSrcTblName, strSrcFldName, strDstTblName, strDstFldName, strSrcUnit);
                         }


                     }
                 }
                  return dtsPkg;
            }


            /// <summary>
            /// Case-insensitive exact match of the field name against the channel list
            /// DiverDefinition gives for the diver type; a null list gives false.
            /// </summary>
            private bool IsChannelMatchFile(string sSrcFldName, int iLoggerType, int iNumOfChannel)
            {
                DiverType diff = DiverDefinition.GetDiverType(iLoggerType, iNumOfChannel);
                string[] strChannel = DiverDefinition.ChannelInDiver(diff);
                if (null == strChannel)
                {
                    return false;
                }
                for (int i = 0; i < strChannel.Length; i++)
                {
                    if (0 == string.Compare(strChannel[i], sSrcFldName, true))
                    {
                        return true;
                    }
                }
                return false;
            }


            /// <summary>
            /// Reads the first value of the "Instrument type" field in the file's "Logger settings"
            /// table and returns the integer after the first '='. E.g. "Type=12" gives 12, while
            /// "Type=" or "Type=x" gives -1, as does any lookup failure.
            /// </summary>
            private int GetLoggerType(int iIdxFile)
            {
                try
                {
                    int iIdxTable = m_settings.CurDataFiles[iIdxFile].FileTables.GetTableIndex("Logger settings");
                    int iIdxField = m_settings.CurDataFiles[iIdxFile].FileTables[iIdxTable].GetFieldIndex("Instrument type");
                    string sInstType = m_settings.CurDataFiles[iIdxFile].FileTables[iIdxTable].Data[iIdxField];
                    // Without '=' IndexOf returns -1, the substring starts at 0 and the whole text
                    // is parsed.
                    int iValuePos = sInstType.IndexOf("=");
                    sInstType = sInstType.Substring(iValuePos + 1, sInstType.Length - iValuePos - 1);
                    if (string.Empty.Equals(sInstType))
                    {
                        return -1;
                    }

                    try
                    {
                        return (Int32.Parse(sInstType));
                    }
                    catch
                    {
                        return -1;
                    }

                }
                catch
                {
                    return -1;
                }

            }



            /// <summary>
            /// Reads the "Number of channels" value from the same table but parses it whole with no
            /// '=' split: "3" gives 3 and "n=3" gives -1. Empty values and any lookup failure also
            /// give -1.
            /// </summary>
            private int GetNumberOfChannels(int iIdxFile)
            {
                try
                {

                    int iIdxTable = m_settings.CurDataFiles[iIdxFile].FileTables.GetTableIndex("Logger settings");
                    int iIdxField = m_settings.CurDataFiles[iIdxFile].FileTables[iIdxTable].GetFieldIndex("Number of channels");
                    string sInstType = m_settings.CurDataFiles[iIdxFile].FileTables[iIdxTable].Data[iIdxField];
                    if (string.Empty.Equals(sInstType))
                    {
                        return -1;
                    }

                    return Int32.Parse(sInstType);
                }
                catch
                {
                    return -1;
                }

            }

            /// <summary>
            /// True when the name matches, ignoring case, the text of a checked channel check box
            /// among the four; ChannelChkBox must have set all four before a package is cloned.
            /// </summary>
            private bool IsChannelSelected(string strChannelName)
            {
                if (string.Compare(m_chkLevel.Text, strChannelName, true) == 0 && m_chkLevel.Checked == true)
                {
                    return true;
                }

                if (string.Compare(m_chkTemp.Text, strChannelName, true) == 0 && m_chkTemp.Checked == true)
                {
                    return true;
                }

                if (string.Compare(m_chkConductivity.Text, strChannelName, true) == 0 && m_chkConductivity.Checked == true)
                {
                    return true;
                }

                if (string.Compare(m_chkFlowMan.Text, strChannelName, true) == 0 && m_chkFlowMan.Checked == true)
                {
                    return true;
                }
                
                return false;
            }


            /// <summary>
            /// Replaces a leading ChannelName[i], ignoring case, with Channel[i] for each i below
            /// Channel.Length, so ChannelName must be at least as long as Channel. Replacements run
            /// in order on the already changed string. E.g. with ChannelName[0] "AB" and Channel[0]
            /// "XY", "abC" becomes "XYC".
            /// </summary>
            private void ChangeName(ref string str)
            {
                for (int i = 0; i < m_settings.Channel.Length; i++)
                {
                    if (str.ToUpper().IndexOf(m_settings.ChannelName[i].ToUpper()) == 0)
                    {

                        //rename the leading channel name to m_settings.Channel[i]
                        int iLength = m_settings.ChannelName[i].Length;
                        str = str.Remove(0, iLength);
                        str = m_settings.Channel[i] + str;
                    }
                }
            }

            /// <summary>
            /// Removes each ' ' character one at a time; tabs and other white space stay. E.g.
            /// "Channel 1" gives "Channel1".
            /// </summary>
            private string RemoveAllSpace(string str)
            {
                string strTemp = str;
                int iIndex = strTemp.IndexOf(' ');
                while (iIndex >= 0)
                {
                    strTemp = strTemp.Remove(iIndex, 1);
                    iIndex = strTemp.IndexOf(' ');
                }
                return strTemp;
            }

            /// <summary>
            /// Looks the field up as named. The source file may name a field without spaces, so
            /// the lookup is retried with every space removed from the mapped name. -1 when
            /// neither is found.
            /// </summary>
            private int GetFieldIndexWithSpaceRetry(FileTable table, string fieldName)
            {
                int iIdxField = table.GetFieldIndex(fieldName);
                if (iIdxField < 0)
                    iIdxField = table.GetFieldIndex(RemoveAllSpace(fieldName));
                return iIdxField;
            }

            /// <summary>
            /// Tables other than Data pass. A Data table passes only if a source field contains
            /// "Channel" (case-sensitive), so one left with just Data_DateTime after channel
            /// filtering is dropped.
            /// </summary>
            private bool InspectTableMapping(DTSTableMapping vTableMapping)
            {
                int iNum = vTableMapping.m_vFieldMappings.Count;
                if (0 != string.Compare(vTableMapping.m_strSrcTableName, "Data", true))
                {
                    return true;
                }

                for (int i = 0; i < iNum; i++)
                {
                    int iIndex = (vTableMapping.m_vFieldMappings[i] as DTSFieldMapping).m_strSrcFieldName.IndexOf("Channel");
                    if (iIndex >= 0)
                    {
                        return true;
                    }
                }
                return false;
            }

        #endregion


        #region Report

            /// <summary>
            /// Puts each file into one category, the first that applies in this order: cancelled
            /// for screen ID, not selected, not read, not attempted, not successful, imported. The
            /// sections are then joined in a different order (imported, not selected, unsuccessful,
            /// error data, screen ID), and empty ones are left out. It also sets DatabaseChanged
            /// from the imported record total.
            /// </summary>
            public string GiveReportForImport()
            {
                int iFilesNum = m_settings.CurDataFiles.Length;
                string sReport = string.Empty;

                string sImported = string.Empty;
                string sNotImported = string.Empty;
                string sNotSelected = string.Empty;
                string sReadError = string.Empty;
                string sCancelForScreenId = string.Empty;
                int iAllRecordNum = 0;


                for (int i = 0; i < iFilesNum; i++)
                {
                    if (m_settings.CurDataFiles[i].IsCancelForOnlyScreenID)
                    {
                        sCancelForScreenId = sCancelForScreenId
                                            + m_settings.CurDataFiles[i].FileFullName
                                            + System.Environment.NewLine;
                    }
                    else if (true != m_settings.CurDataFiles[i].IsSelected)
                    {
                        sNotSelected = sNotSelected
                                        + m_settings.CurDataFiles[i].FileFullName
                                        + System.Environment.NewLine;
                    }
                    else if (!m_settings.CurDataFiles[i].IsDataRead)
                    {
                        sReadError = sReadError
                                        + m_settings.CurDataFiles[i].FileFullName
                                        + System.Environment.NewLine;
                    }
                    else if (!m_settings.CurDataFiles[i].WasImported)
                    {
                        // Selected, read files that never reached the commit or the rollback, such
                        // as those after a cancel, are listed with 0 records together with failed
                        // ones.
                        sNotImported = sNotImported
                       + m_settings.CurDataFiles[i].FileFullName + " (" 
                       + "0" + " Records)" + System.Environment.NewLine;
                    }
                    else if (!m_settings.CurDataFiles[i].ImportedSuccessfully)
                    {
                        sNotImported = sNotImported 
                       + m_settings.CurDataFiles[i].FileFullName + " (" 
                       + "0" + " Records)" + System.Environment.NewLine;
                    }
                    else
                    {
                        // DataAmount comes from ImportTable when the Data table was written. E.g.
                        // files with 100 and 250 records give a total of 350.
                        sImported = sImported + m_settings.CurDataFiles[i].FileFullName + " (" + m_settings.CurDataFiles[i].DataAmount.ToString() + " Records)" + System.Environment.NewLine;
                        iAllRecordNum += m_settings.CurDataFiles[i].DataAmount;
                    }

                }

                if (!string.Empty.Equals(sImported))
                {
                    sReport = "The following files were imported successfully:" + System.Environment.NewLine
                                                                        + System.Environment.NewLine
                                                                        + sImported;
                }
                if (!string.Empty.Equals(sNotSelected))
                {
                    sReport = sReport + System.Environment.NewLine
                                        + System.Environment.NewLine
                                      + "The following files were not selected:" + System.Environment.NewLine
                                      + System.Environment.NewLine + sNotSelected;

                }
                if (!string.Empty.Equals(sNotImported))
                {
                    sReport = sReport + System.Environment.NewLine
                                        + System.Environment.NewLine
                                      + "The following files were imported unsuccessfully:" + System.Environment.NewLine
                                      + System.Environment.NewLine + sNotImported;
                }
                if (!string.Empty.Equals(sReadError))
                {
                    sReport = sReport + System.Environment.NewLine
                                        + System.Environment.NewLine
                                        + "The following files were NOT imported due to error data:" + System.Environment.NewLine
                                        + System.Environment.NewLine + sReadError;
                }
                if (!string.Empty.Equals(sCancelForScreenId))
                {
                    sReport = sReport + System.Environment.NewLine
                                        + System.Environment.NewLine
                                        + "The following files were cancelled due to screen_id that is only primary key in database table:" + System.Environment.NewLine
                                        + System.Environment.NewLine + sCancelForScreenId;
                }
                // Successful files whose DataAmount sums to 0 leave DatabaseChanged false.
                if (iAllRecordNum > 0)
                {
                    m_settings.DatabaseChanged = true;
                }
                else
                {
                    m_settings.DatabaseChanged = false;
                }
                return sReport;
            }



            /// <summary>
            /// Runs on the import Task between batches. It clears the request, and on Yes sets
            /// IsCanceled and shows the report built so far while m_bRunning is set. The event is
            /// set whatever the answer, so AskForCancelImporting returns true on Yes and false on
            /// No, and on No the import carries on.
            /// </summary>
            private bool ConfirmCancel()
            {
                bool bCancel = Messaging.ShowYesNoMessage("Do you want to cancel importing data?", false) == System.Windows.Forms.DialogResult.Yes;

                // Cleared before the event is set, so the end-of-run check in Process does not set
                // this event again.
                IsAskForCancel = false;
                if (bCancel)
                {
                    IsCanceled = true;
                    if (m_bRunning)
                    {
                        Messaging.ShowInformationMessage(GiveReportForImport());
                    }

                }
                if (m_eventCancel != null)
                {
                    m_eventCancel.Set();
                }


                return bCancel;
            }
        #endregion


        #region Internal Methords
             /// <summary>
             /// Loads each selected file not yet read through the shared DSReader: the file is
             /// loaded, its table list taken, then each table's data fetched by name, so these
             /// calls must stay in that order for one file before the next load. A failed load
             /// clears the tables and leaves IsDataRead false; other exceptions reach StartImport.
             /// </summary>
             private void PopulateAllDataFileInfo()
            {
                try
                {
                    int iAllFilesNum = m_settings.CurDataFiles.Length;


                    for (int i = 0; i < iAllFilesNum; i++)
                    {
                        if (((m_settings.CurDataFiles[i].IsSelected) && (!m_settings.CurDataFiles[i].IsDataRead)))
                        {


                            string strFileName = m_settings.CurDataFiles[i].FileFullName;//Get Current File Name and Full Path;

                            if (null == strFileName) { m_settings.CurDataFiles[i].IsDataRead = false; }
                            if (strFileName.Length <= 0) { m_settings.CurDataFiles[i].IsDataRead = false; }

                            if (LoadDataSourceFile(strFileName))
                            {

                                m_settings.CurDataFiles[i].FileTables = m_settings.DSReader.GetTables();
                                for (int j = 0; j < m_settings.CurDataFiles[i].FileTables.Length; j++)
                                {
                                    m_settings.CurDataFiles[i].FileTables[j].Data = m_settings.DSReader.GetData(m_settings.CurDataFiles[i].FileTables[j].Name);
                                }

                                // From here on Process imports this file and the report no longer
                                // lists it under error data.
                                m_settings.CurDataFiles[i].IsDataRead = true;


                                // Advances the wait window and shows the file's name.
                                m_frmWaitCtrl.UpdateWait(m_settings.CurDataFiles[i].FileFullName, i+1);

                            }
                            else
                            {
                                m_settings.CurDataFiles[i].FileTables.Clear();
                                m_settings.CurDataFiles[i].IsDataRead = false;
                            }

                        }//end if ((true == m_settings.CurDataFiles[i].IsSelected)&&(!m_settings.CurDataFiles[i].IsDataRead))
                    }

                }
                catch (Exception er)
                {
                    throw er;

                }
            }

            /// <summary>
            /// Counts files that are selected and not yet read, the ones PopulateAllDataFileInfo
            /// will load; an exception returns the count reached so far.
            /// </summary>
            private int GetAmountOfSelectedFile()
            {
                int iAmount = 0;
                try
                {
                    int iAllFilesNum = m_settings.CurDataFiles.Length;

                    for (int i = 0; i < iAllFilesNum; i++)
                    {
                        if (((m_settings.CurDataFiles[i].IsSelected) && (!m_settings.CurDataFiles[i].IsDataRead)))
                        {
                            iAmount++;
                        }//end if ((true == m_settings.CurDataFiles[i].IsSelected)&&(!m_settings.CurDataFiles[i].IsDataRead))
                    }

                    return iAmount;

                }
                catch
                {
                    return iAmount;

                }
            }
            /// <summary>
            /// True when DSReader.LoadData returns without throwing; the exception itself is
            /// discarded.
            /// </summary>
            private bool LoadDataSourceFile(string sFileName)
       {
           bool b = false;
           try
           {

               m_settings.DSReader.LoadData(sFileName);

               b = true;

           }
           catch
           {
               return b;
           }
           return b;
       }
            #endregion
  


        #region GUI Controls

            /// <summary>
            /// Blanks the status panels, the third one showing just "/", and clears the progress
            /// bar.
            /// </summary>
            public void ClearGUI()
            {
                ShowInfo("", "", "", "");

                m_progressControl.Clear();
            }

            /// <summary>
            /// Posts ShowInfoExternal to the parent's UI thread without waiting, so the import Task
            /// can call it; posted calls run in the order they were posted.
            /// </summary>
            public void ShowInfo(string str , string strFileName, string strDataAmount, string strCurCount)
            {
                m_parent.BeginInvoke(m_showInfo, str, strFileName, strDataAmount, strCurCount);
            }

            public void ShowInfoExternal(string str, string strFileName, string strDataAmount, string strCurCount)
            {
               
                m_statBar.Panels[0].Text = str;
                m_statBar.Panels[1].Text = strFileName;
                // ImportTable passes the rows written so far and then the table's total, so this
                // panel reads e.g. "200/1000"; the status bar needs at least three panels.
                m_statBar.Panels[2].Text = strDataAmount + "/" + strCurCount;
                m_statBar.Update();
            }


            /// <summary>
            /// Posts SetStatusVisibleExternal to the UI thread without waiting, so Process can call
            /// it from the import Task.
            /// </summary>
            public void SetStatusVisible(bool bVisible)
            {
                m_parent.BeginInvoke(m_setStatus, bVisible);
            }

            public void SetStatusVisibleExternal(bool bVisible)
            {
                m_prgBar.Visible = bVisible;
                m_statBar.Visible = bVisible;
            }

        #endregion



    }


}
