using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.Common.Controls
{
    /// <summary>
    /// Lists errors and warnings, one line each with its icon, newest first when AddToTheTop is
    /// set, else in the order reported.
    /// </summary>
    public class ProblemsPanel : UserControl, IProblemReporter
    {
        private const string ErrorKey = "error";
        private const string WarningKey = "warning";

        private readonly ListView m_list = new ListView();
        private readonly ImageList m_images = new ImageList();

        public ProblemsPanel()
        {
            m_images.ImageSize = new Size(16, 16);
            m_images.Images.Add(ErrorKey, SystemIcons.Error.ToBitmap());
            m_images.Images.Add(WarningKey, SystemIcons.Warning.ToBitmap());
            m_list.Dock = DockStyle.Fill;
            m_list.View = View.Details;
            m_list.HeaderStyle = ColumnHeaderStyle.None;
            m_list.FullRowSelect = true;
            m_list.SmallImageList = m_images;
            m_list.Columns.Add(string.Empty, -2);
            m_list.Resize += (s, e) => m_list.Columns[0].Width = m_list.ClientSize.Width;
            Controls.Add(m_list);
        }

        /// <summary>
        /// When true, each new problem is put above the earlier ones.
        /// </summary>
        public bool AddToTheTop { get; set; }

        /// <summary>
        /// Gets the problems shown, top first.
        /// </summary>
        public IList<string> Problems
        {
            get
            {
                var problems = new List<string>();
                foreach (ListViewItem item in m_list.Items)
                    problems.Add(item.Text);
                return problems;
            }
        }

        public void ReportError(string message)
        {
            Add(message, ErrorKey);
        }

        public void ReportWarning(string message)
        {
            Add(message, WarningKey);
        }

        public void AddErrors(IEnumerable<string> messages)
        {
            foreach (string message in messages)
                ReportError(message);
        }

        public void AddWarnings(IEnumerable<string> messages)
        {
            foreach (string message in messages)
                ReportWarning(message);
        }

        public void ClearProblems()
        {
            m_list.Items.Clear();
        }

        private void Add(string message, string imageKey)
        {
            var item = new ListViewItem(message ?? string.Empty, imageKey);
            if (AddToTheTop)
                m_list.Items.Insert(0, item);
            else
                m_list.Items.Add(item);
        }
    }
}
