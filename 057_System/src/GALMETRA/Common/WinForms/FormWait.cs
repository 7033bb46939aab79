using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.Common.WinForms
{
    /// <summary>
    /// A small window with a message and a progress bar, shown by FormWaitController on its own
    /// thread while long work runs.
    /// </summary>
    public class FormWait : Form
    {
        private readonly Label m_label = new Label();
        private readonly ProgressBar m_progress = new ProgressBar();

        public FormWait()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(380, 80);
            Text = "Please wait";
            m_label.SetBounds(12, 10, 356, 34);
            m_label.AutoEllipsis = true;
            m_progress.SetBounds(12, 48, 356, 20);
            Controls.Add(m_label);
            Controls.Add(m_progress);
        }

        /// <summary>
        /// Gets or sets whether the window is running; false once it has been asked to close.
        /// </summary>
        public bool IsRun { get; set; }

        public string Info
        {
            get { return m_label.Text; }
            set { m_label.Text = value; }
        }

        public int Range
        {
            get { return m_progress.Maximum; }
            set { m_progress.Maximum = value; }
        }

        /// <summary>
        /// Shows the step reached and what is being done; steps beyond Range stop at Range.
        /// </summary>
        public void UpdateWait(string info, int step)
        {
            Info = info;
            m_progress.Value = System.Math.Max(m_progress.Minimum, System.Math.Min(m_progress.Maximum, step));
        }
    }
}
