/*
 * A WinForms control with a sample picker, a toolbar and a QC report preview. It turns user
 * actions into RunRequested and MapParametersRequested events for whoever drives it. On load the
 * picker is filled from the currently selected chemistry samples and the first one is selected.
 * That selection raises RunRequested, and the listener is expected to answer by calling
 * ShowPreview.
 */
using System;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry.Services;

namespace GALMETRA.DataManagement.QcReportModule
{
    public class QcReportView : UserControl, IQcReportView
    {
        private readonly ComboBox _sampleCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 240 };
        private readonly Button _run = new Button { Text = "Run" };
        private readonly Button _map = new Button { Text = "Map parameters" };
        private readonly Button _configure = new Button { Text = "Configure" };
        private readonly QcReportControl _preview = new QcReportControl { Dock = DockStyle.Fill };

        public QcReportView()
        {
            FlowLayoutPanel toolbar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            toolbar.Controls.AddRange(new Control[] { _sampleCombo, _run, _map, _configure });

            // The fill-docked preview is added before the top-docked toolbar, so the toolbar
            // claims its strip first and the preview fills the rest.
            Controls.Add(_preview);
            Controls.Add(toolbar);

            _run.Click += (s, e) => RunRequested?.Invoke(this, EventArgs.Empty);
            _map.Click += (s, e) => MapParametersRequested?.Invoke(this, EventArgs.Empty);
            // Picking a different sample also raises RunRequested, so the preview refreshes
            // without pressing Run.
            _sampleCombo.SelectedIndexChanged += (s, e) => RunRequested?.Invoke(this, EventArgs.Empty);
            Load += (s, e) => PopulateSamples();
        }

        public ISample SelectedSample
        {
            get { return _sampleCombo.SelectedItem as ISample; }
        }

        public event EventHandler RunRequested;

        public event EventHandler MapParametersRequested;

        public void ShowPreview(QcReportModel model)
        {
            _preview.SetModel(model, null);
        }

        public void SetConfigureEnabled(bool enabled)
        {
            _configure.Enabled = enabled;
        }

        private void PopulateSamples()
        {
            _sampleCombo.Items.Clear();
            foreach (ISample sample in ChemistryServices.Samples.SelectedSamples)
                _sampleCombo.Items.Add(sample);
            if (_sampleCombo.Items.Count > 0)
                _sampleCombo.SelectedIndex = 0;
        }
    }
}
