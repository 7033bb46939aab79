/*
 * Last wizard page: it runs the data migration in the background and previews the migrated sample
 * and analysis tables in two read-only grids. The first StartAction builds a DataMigrator, starts
 * it on a Task and locks the wizard buttons. Progress callbacks update the status text and bind
 * each result table as it arrives. A continuation on the UI scheduler restores the buttons and
 * reports failure, cancellation or success. After a success Next reads Close and the next
 * StartAction finishes the wizard; while the task runs, close requests become cancellation and are
 * refused.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.SupportDialogs.FilterUIProvider;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Infrastructure.Interface;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    public partial class MigrateStep : WizardUserControl        
    {
        private DataMigrationSettings m_migrationSettings;
        /// <summary>
        /// Replaced in each StartImport so a cancel from an earlier run does not carry into a new
        /// one; the cancel paths only use it once m_importTask is set.
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
        private Task m_importTask;
        /// <summary>
        /// Set only by a successful run; it switches StartAction from importing to finishing.
        /// </summary>
        private Boolean m_importComplete;

        public MigrateStep(DataMigrationSettings dataMigrationSettings)
        {
            InitializeComponent();
            m_migrationSettings = dataMigrationSettings;
            Load += MigrateStep_Load;
        }

        /// <summary>
        /// Shows the top-level row count of the grid on the selected tab; any other tab leaves the
        /// label unchanged.
        /// </summary>
        private void UpdateNumberOfRecords()
        {
            if (tabControl.SelectedTab == tabPageSample)
            {
                labelNumberOfRecords.Text = ultraGridSamples.Rows.Count.ToString();
            }
            else if (tabControl.SelectedTab == tabPageAnalysis)
            {
                labelNumberOfRecords.Text = ultraGridAnalysis.Rows.Count.ToString();
            }
        }

        public override string Title
        {
            get
            {
                return Properties.Resources.Preview;
            }
        }

        /// <summary>
        /// While the task is still running, this requests cancellation, shows the cancelling
        /// status, disables Cancel and returns false, so the wizard cannot close until the task
        /// ends; with no task, or a completed one, closing is allowed.
        /// </summary>
        public override Boolean CanCloseWizard()
        {
            if (m_importTask != null && !m_importTask.IsCompleted)
            {
                if (!m_importTask.IsCanceled)
                {
                    m_cancellationTokenSource.Cancel();
                    this.labelStatus.Text = Properties.Resources.CancellingDataMigration;
                    this.FormWizard.CancelEnabled = false;
                }
                return false;
            }
            return true;
        }

        public override void UpdateView()
        {
            this.labelStatus.Text = Properties.Resources.PromptToFinishMigration;
            this.toolStripProgressBar.Visible = false;
        }

        private void StartImport()
        {
            DataMigrator migrator = new DataMigrator(m_migrationSettings);

            // Progress<T> captures the synchronization context of the thread that creates it, so
            // these callbacks run on the UI thread and may touch controls while PerformMigration
            // runs inside the task.
            var stepChangedHandler = new Progress<String>(value =>
            {
                this.labelStatus.Text = value;
            });

            var sampleDataMigratedHandler = new Progress<DataTable>(value =>
            {
                this.ultraGridSamples.DataSource = value;
            });

            var analysisDataMigratedHandler = new Progress<DataTable>(value =>
            {
                this.ultraGridAnalysis.DataSource = value;
            });

            m_cancellationTokenSource = new CancellationTokenSource();
            this.toolStripProgressBar.Visible = true;
            this.Cursor = Cursors.WaitCursor;
            this.ResumeLayout(true);
            this.FormWizard.BackEnabled = false;
            this.FormWizard.NextEnabled = false;
            // Back, Next and closing stay locked while the import runs; the continuation is the
            // only place that unlocks them.
            this.FormWizard.CanClose = false;

            this.labelStatus.Visible = true;
            this.toolStripProgressBar.Style = ProgressBarStyle.Marquee;
            this.labelNumberOfRecords.Visible = false;
            this.labelTotalRecords.Visible = false;
            // Because the token is passed to the Task constructor, a cancel before Start leaves
            // the task Canceled; once it has started, IsCanceled is true only if PerformMigration
            // throws an OperationCanceledException for this token, and a normal return counts as
            // success.
            m_importTask = new Task(() => { migrator.PerformMigration(m_cancellationTokenSource.Token, stepChangedHandler, sampleDataMigratedHandler, analysisDataMigratedHandler); }, m_cancellationTokenSource.Token);

            // Attached before Start and run on the scheduler of the current UI context, so every
            // control update below happens on the UI thread.
            m_importTask.ContinueWith(t =>
            {
                // The page may already be disposed when the task ends, and touching its controls
                // then would throw.
                if (IsDisposed)
                    return;

                FormWizard.CanClose = true;
                this.toolStripProgressBar.Visible = false;
                this.Cursor = Cursors.Default;
                FormWizard.BackEnabled = true;
                // After a failure Next stays disabled, which leaves only Back or Cancel.
                FormWizard.NextEnabled = !t.IsFaulted;
                FormWizard.CancelEnabled = true;

                if (t.IsFaulted)
                {
                    labelStatus.Text = Properties.Resources.DataMigrationFailed;
                    Messaging.LogAndShowErrorMessage(t.Exception);
                }
                else if (t.IsCanceled)
                {
                    labelStatus.Text = Properties.Resources.DataMigrationCancelled;
                }
                else
                {
                    this.labelNumberOfRecords.Visible = true;
                    this.labelTotalRecords.Visible = true;
                    UpdateNumberOfRecords();
                    m_importComplete = true;

                    labelStatus.Text = Properties.Resources.DataMigrationSuccessful;
                    // With m_importComplete set, the next Next click reaches StartAction and
                    // finishes the wizard instead of importing again.
                    FormWizard.NextButtonText = Properties.Resources.Close;
                    FormWizard.BackEnabled = false;
                    FormWizard.CancelEnabled = false;
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());

            m_importTask.Start();
        }

        public override Boolean PerformValidation()
        {
            // Blocks leaving the page only while an import is running.
            if (m_importTask == null || m_importTask.IsCompleted)
                return true;

            return false;
        }

        public override void StartAction()
        {
            if (m_importComplete)
            {
                this.FinishAction(true);
            }
            else
            {
                StartImport();
            }
        }

        private void MigrateStep_Load(object sender, EventArgs e)
        {
            try
            {
                if (ParentForm != null)
                    ParentForm.FormClosing += ParentForm_FormClosing;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ParentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // A close with OK is the normal finish and leaves the task alone; any other close
                // cancels a running import without waiting for it to end.
                if (ParentForm.DialogResult == DialogResult.OK)
                    return;

                if (m_importTask != null && !m_importTask.IsCompleted)
                    m_cancellationTokenSource.Cancel();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Shared by both grids, which get a filter row and are made read-only. Columns are
        /// stretched to fit only when there are six or fewer: a 4-column table fills the width,
        /// while a 10-column table keeps its natural widths.
        /// </summary>
        private void UltraGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            try
            {
                e.Layout.Override.WrapHeaderText = DefaultableBoolean.False;
                e.Layout.ViewStyle = ViewStyle.SingleBand;
                e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;
                e.Layout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
                e.Layout.Override.AllowRowFiltering = DefaultableBoolean.True;
                e.Layout.Override.FilterRowAppearance.BackColor = Color.FromArgb(192, 192, 255);
                e.Layout.Override.FilterUIProvider = ultraGridFilterUIProvider;
                e.Layout.Override.FilterUIType = FilterUIType.FilterRow;
                e.Layout.Override.AllowAddNew = AllowAddNew.No;
                e.Layout.Override.AllowDelete = DefaultableBoolean.False;
                e.Layout.Override.AllowUpdate = DefaultableBoolean.False;

                if (e.Layout.Bands[0].Columns.Count <= 6)
                    e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateNumberOfRecords();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
