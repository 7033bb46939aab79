/*
 * Edits the analysis view's display options: three check boxes, plus three buttons whose BackColor
 * holds the chosen header colour. Apply copies every value onto the view. The Apply button calls
 * it and raises OnChangesApplied, while OK calls it through Accept and closes. Because Apply
 * writes to the view directly, Cancel does not undo settings that were already applied.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.SampleModule
{
    /// <summary>
    /// Display options of the analysis view: station and sample columns, header highlighting and
    /// the header colours. Apply sets them on the view at once; OK sets them and closes.
    /// </summary>
    public class SettingsForm : SampleDialog
    {
        /// <summary>
        /// The view whose properties are read to fill the controls and written back by Apply.
        /// </summary>
        private readonly SampleDataView m_view;
        private readonly CheckBox checkBoxStation = new CheckBox { Text = "Show station data" };
        private readonly CheckBox checkBoxSample = new CheckBox { Text = "Show sample data" };
        private readonly CheckBox checkBoxHighlight = new CheckBox { Text = "Highlight column headers" };
        private readonly Button buttonStationColor = new Button { Text = "Station header colour..." };
        private readonly Button buttonSampleColor = new Button { Text = "Sample header colour..." };
        private readonly Button buttonAnalysisColor = new Button { Text = "Analysis header colour..." };
        private readonly Button buttonApply = new Button { Text = "Apply", Anchor = AnchorStyles.Bottom | AnchorStyles.Left };

        /// <summary>
        /// Raised only by the Apply button, not when OK applies the settings.
        /// </summary>
        public event EventHandler OnChangesApplied;

        public SettingsForm(SampleDataView view) : base("Analysis View Settings", 320)
        {
            m_view = view;
            AddRow(null, checkBoxStation);
            AddRow(null, checkBoxSample);
            AddRow(null, checkBoxHighlight);
            // AddRow returns the control it adds, so each colour button starts with the view's
            // current colour as its BackColor.
            AddRow(null, buttonStationColor).BackColor = view.StationColor;
            AddRow(null, buttonSampleColor).BackColor = view.SampleColor;
            AddRow(null, buttonAnalysisColor).BackColor = view.AnalysisColor;
            // Must come after the last AddRow, which fixes where OK sits; Apply is placed at the
            // same height on the bottom left.
            buttonApply.SetBounds(12, buttonOk.Top, 75, 25);
            Controls.Add(buttonApply);
            checkBoxStation.Checked = view.ShowStationData;
            checkBoxSample.Checked = view.ShowSampleData;
            checkBoxHighlight.Checked = view.HighlightColumnHeaders;
            // One handler serves all three colour buttons because it works on the sender.
            foreach (Button button in new[] { buttonStationColor, buttonSampleColor, buttonAnalysisColor })
            {
                button.Click += PickColor;
            }
            buttonApply.Click += (s, e) =>
            {
                Apply();
                OnChangesApplied?.Invoke(this, EventArgs.Empty);
            };
        }

        private void PickColor(object sender, EventArgs e)
        {
            var button = (Button)sender;
            // The dialog opens on the button's current colour, and the button's BackColor stores
            // the choice until Apply.
            using (var dialog = new ColorDialog { Color = button.BackColor })
            {
                // Cancelling the colour dialog leaves the button's colour unchanged.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    button.BackColor = dialog.Color;
                }
            }
        }

        /// <summary>
        /// Writes all six settings every time, whether or not they changed.
        /// </summary>
        private void Apply()
        {
            m_view.ShowStationData = checkBoxStation.Checked;
            m_view.ShowSampleData = checkBoxSample.Checked;
            m_view.HighlightColumnHeaders = checkBoxHighlight.Checked;
            m_view.StationColor = buttonStationColor.BackColor;
            m_view.SampleColor = buttonSampleColor.BackColor;
            m_view.AnalysisColor = buttonAnalysisColor.BackColor;
        }

        protected override bool Accept()
        {
            Apply();
            return true;
        }
    }
}
