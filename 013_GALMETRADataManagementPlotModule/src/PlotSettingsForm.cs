using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.PlotModule
{
    /// <summary>
    /// The settings dialog of the active plot in a plot view: the plot's style (axes, legend,
    /// fonts) in a property grid and the plot type's own settings page (Plot.GetCustomControl).
    /// Apply and OK copy the settings into the plot and raise OnChangeSettings so the view
    /// refills and redraws it.
    /// </summary>
    public class PlotSettingsForm : Form
    {
        public delegate void CreatePlotHandler(object sender, PlotEventArgs e);

        /// <summary>
        /// Raised after the settings were copied into the plot.
        /// </summary>
        public event EventHandler OnChangeSettings;

        /// <summary>
        /// Raised when a new plot is made from these settings.
        /// </summary>
        public event CreatePlotHandler OnPlotCreated;

        private readonly IPlotView m_view;
        private readonly TabControl m_tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly PropertyGrid m_styleGrid = new PropertyGrid { Dock = DockStyle.Fill };
        private CustomSettingsControl m_customControl;
        private Plot m_plot;

        /// <summary>
        /// True when the user left the form to edit symbols; the view then opens the symbol editor.
        /// </summary>
        public bool ShowSymbolEditor { get; set; }

        public PlotSettingsForm(IPlotView view)
        {
            m_view = view;
            Text = "Plot settings";
            Size = new Size(640, 560);
            StartPosition = FormStartPosition.CenterParent;

            var stylePage = new TabPage("Style");
            stylePage.Controls.Add(m_styleGrid);
            m_tabs.TabPages.Add(stylePage);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var apply = new Button { Text = "Apply" };
            ok.Click += (s, e) => Run(ApplyChanges);
            apply.Click += (s, e) => Run(ApplyChanges);
            buttons.Controls.AddRange(new Control[] { cancel, ok, apply });

            Controls.Add(m_tabs);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The plot whose settings are shown.
        /// </summary>
        public Plot Plot
        {
            get { return m_plot; }
            set
            {
                m_plot = value;
                ShowSymbolEditor = false;
                m_styleGrid.SelectedObject = m_plot?.Settings;
                if (m_customControl != null)
                {
                    m_tabs.TabPages.Remove((TabPage)m_customControl.Parent);
                    m_customControl.Dispose();
                    m_customControl = null;
                }
                m_customControl = m_plot?.GetCustomControl();
                if (m_customControl != null)
                {
                    var page = new TabPage(m_plot.PlotType.ToString());
                    m_customControl.Dock = DockStyle.Fill;
                    page.Controls.Add(m_customControl);
                    m_tabs.TabPages.Add(page);
                    m_customControl.LoadSettings(m_plot.DataSettings);
                }
            }
        }

        /// <summary>
        /// Copies the edited settings into the plot and tells the view.
        /// </summary>
        public void ApplyChanges()
        {
            if (m_plot == null)
                return;
            m_customControl?.GetSettings();
            OnChangeSettings?.Invoke(this, EventArgs.Empty);
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
