using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;

namespace GALMETRA.Diagnostics
{
    /// <summary>
    /// Form showing the diagnostic checks in a tree format 
    /// </summary>
    public partial class MainForm : Form
    {
        private readonly DiagnosticsUserControl m_diagnosticsUserControl;

        /// <summary>
        /// Constructor
        /// </summary>
        public MainForm(
            DiagnosticManager diagnosticsManager,
            string initialProfileKey = null)
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the panel.
            m_diagnosticsUserControl = new DiagnosticsUserControl(
                diagnosticsManager,
                initialProfileKey)
            {
                Dock = DockStyle.Fill
            };
            // UltraPanel children belong in ClientArea, not its own Controls.
            ultraPanelMain.ClientArea.Controls.Add(m_diagnosticsUserControl);
        }

        /// <summary>
        /// Processes a command key.
        /// </summary>
        /// <returns>
        /// true if the character was processed by the control; otherwise, false.
        /// </returns>
        /// <param name="msg">A Windows Message Object.</param>
        /// <param name="keyData">One of the Keys values that represents the key to process. </param>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Exact match, so Ctrl+Shift+E or Ctrl+Alt+E do not export. Handled here so it works
            // whichever child has focus.
            if (keyData == (Keys.E | Keys.Control))
            {
                m_diagnosticsUserControl.ExportEmbeddedProfilesToExternalFolder();
                // True stops the key reaching the focused control.
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The user control is not in components; base.Dispose disposes it as a child control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
