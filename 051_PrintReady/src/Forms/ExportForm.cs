using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using PrintReady.Properties;
using PrintReady.Util;

namespace PrintReady.Forms
{
    public partial class ExportForm : Form
    {
        private string m_templatePath;
        private DataSheet m_dataSheet;
        private bool m_cancelled = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportForm"/> class.
        /// </summary>
        /// <param name="templatePath">Path of the template to export into.</param>
        /// <param name="dataSheet">Data sheet holding the table data to export.</param>
        public ExportForm(string templatePath, DataSheet dataSheet)
        {
            InitializeComponent();
            m_templatePath = templatePath;
            m_dataSheet = dataSheet;
        }

        /// <summary>
        /// Handles the DoWork event of the BackgroundWorker control.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked only after the export returns. Setting e.Cancel lets the
            // completed handler report Cancelled.
            ExcelUtil.ExportTableData(m_templatePath, m_dataSheet, backgroundWorker);

            if (backgroundWorker.CancellationPending)
                e.Cancel = true;
        }

        /// <summary>
        /// Handles the ProgressChanged event of the BackgroundWorker control.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The bar keeps its default 0–100 range, so reported values must stay within it or
            // setting Value throws.
            progressBar.Value = e.ProgressPercentage;
            labelMessage.Text = string.Format(PrintReady.Properties.Resources.ProgressMessage, e.ProgressPercentage);
            labelMessage.Visible = true;
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the BackgroundWorker control.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // An error counts as cancelled, so closing afterwards returns DialogResult Cancel.
                m_cancelled = e.Cancelled || e.Error != null;

                labelMessage.Visible = false;
                if (!m_cancelled)
                {
                    labelStatus.Text = PrintReady.Properties.Resources.PrintingComplete;
                    progressBar.Value = 100;
                }
                else
                {
                    if (e.Error != null)
                    {
                        labelMessage.Text = e.Error.Message + System.Environment.NewLine + e.Error.StackTrace;
                        labelMessage.Visible = true;
                        labelStatus.Text = PrintReady.Properties.Resources.PrintingFailed;
                        progressBar.Value = 0;
                    }
                    else
                    {
                        labelStatus.Text = PrintReady.Properties.Resources.PrintingCancelled;
                        progressBar.Value = 0;
                    }
                }

                if (e.Error != null)
                {
                    labelMessage.Text = e.Error.Message + System.Environment.NewLine + e.Error.StackTrace;
                    labelMessage.Visible = true;
                }

                // Re-enabled here after ButtonCancel_Click disabled it during the run. From now on
                // the button closes the form.
                buttonCancel.Enabled = true;
                buttonCancel.Text = PrintReady.Properties.Resources.CloseButtonText;
            }
            catch (Exception ex)
            {
                // Keeps any UI failure here from escaping the event handler.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonCancel control.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            if (backgroundWorker.IsBusy)
            {
                // The button stays disabled until the completed handler runs, which prevents
                // repeated cancel requests.
                backgroundWorker.CancelAsync();
                buttonCancel.Enabled = false;
            }
            else
            {
                // Once the worker has stopped, the button closes the form. Cancel is returned
                // after a cancel or an error, and OK otherwise.
                if (m_cancelled)
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                else
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// Handles the Load event of the form control.
        /// </summary>
        private void ExportForm_Load(object sender, EventArgs e)
        {
            // The export starts as soon as the form loads, with no user action.
            backgroundWorker.RunWorkerAsync();
        }
    }
}
