/*
 * Edits a PieSettings object in a WinForms panel. The constructor fills the two drop-down lists.
 * LoadSettings copies the stored values into the controls, then calls UpdateUI to build one colour
 * row per plotted parameter. ApplySettings writes the control values back into the same settings
 * object. The colour buttons change only the preview panels' BackColor, and those panels hold the
 * chosen colours until ApplySettings reads them.
 */
using System;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    public partial class PieSettingsControl : CustomSettingsControl
    {
        private PieSettings m_settings;

        /// <summary>
        /// Gives the base class the same PieSettings instance that was passed to the constructor.
        /// </summary>
        protected override CustomPlotSettings Settings
        {
            get { return m_settings; }
        }

        #region Constructor

        public PieSettingsControl(PieSettings settings)
        {
            InitializeComponent();

            m_settings = settings;

            // Items are LocalizedLineStyle objects that show their Text. LoadSettings selects one
            // by matching LineStyle, and ApplySettings reads it back by casting SelectedItem.
            comboBoxStyle.DisplayMember = "Text";
            comboBoxStyle.ValueMember = "LineStyle";
            comboBoxStyle.Items.Add(new Views.PlotSettings.LocalizedLineStyle { LineStyle = System.Drawing.Drawing2D.DashStyle.Solid, Text = Properties.Resources.LineStyleSolid });
            comboBoxStyle.Items.Add(new Views.PlotSettings.LocalizedLineStyle { LineStyle = System.Drawing.Drawing2D.DashStyle.Dash, Text = Properties.Resources.LineStyleDash });
            comboBoxStyle.Items.Add(new Views.PlotSettings.LocalizedLineStyle { LineStyle = System.Drawing.Drawing2D.DashStyle.Dot, Text = Properties.Resources.LineStyleDot });
            comboBoxStyle.Items.Add(new Views.PlotSettings.LocalizedLineStyle { LineStyle = System.Drawing.Drawing2D.DashStyle.DashDot, Text = Properties.Resources.LineStyleDashDot });
            comboBoxStyle.Items.Add(new Views.PlotSettings.LocalizedLineStyle { LineStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot, Text = Properties.Resources.LineStyleDashDotDot });

            // Items are boxed SliceLabel values, so assigning SliceOption to SelectedItem in
            // LoadSettings finds its match by value.
            foreach (var el in Enum.GetValues(typeof(SliceLabel)))
            {
                comboBoxSliceOption.Items.Add(el);
            }
        }

        #endregion

        #region Implementation of ISetSettings

        /// <summary>
        /// Загружает настройки типа данных в UI элементы
        /// </summary>
        /// <param name="data"></param>
        public override void LoadSettings(IPlotDataSettings data)
        {
            comboBoxSliceOption.SelectedItem = m_settings.SliceOption;
            // If the stored option is not in the list, SelectedIndex stays -1. Falling back to the
            // first item gives ApplySettings a non-null item to cast.
            if (comboBoxSliceOption.SelectedIndex < 0)
            {
                comboBoxSliceOption.SelectedIndex = 0;
            }

            checkBoxShowLines.Checked = m_settings.ShowLines;
            panelLineColor.BackColor = m_settings.LineColor;
            // The designer limits both thickness boxes to 1–10. A stored thickness outside that
            // range makes the NumericUpDown setter throw ArgumentOutOfRangeException.
            upDownThickness.Value = Convert.ToDecimal(m_settings.LineThickness);

            checkBoxShowLeaders.Checked = m_settings.ShowLeaders;
            panelLeaderColor.BackColor = m_settings.LeaderColor;
            upDownLeaderThickness.Value = Convert.ToDecimal(m_settings.LeaderThickness);

            // If no item matches LeaderStyle, the selection is left as it was.
            foreach (Views.PlotSettings.LocalizedLineStyle ls in comboBoxStyle.Items)
            {
                if (ls.LineStyle == m_settings.LeaderStyle)
                {
                    comboBoxStyle.SelectedItem = ls;
                    break;
                }
            }

            UpdateUI(data);
        }

        protected override void ApplySettings()
        {
            m_settings.SliceOption = (SliceLabel)comboBoxSliceOption.SelectedItem;

            m_settings.ShowLines = checkBoxShowLines.Checked;
            m_settings.LineColor = panelLineColor.BackColor;
            m_settings.LineThickness = Convert.ToSingle(upDownThickness.Value);

            m_settings.ShowLeaders = checkBoxShowLeaders.Checked;
            m_settings.LeaderColor = panelLeaderColor.BackColor;
            m_settings.LeaderThickness = Convert.ToSingle(upDownLeaderThickness.Value);
            m_settings.LeaderStyle = (comboBoxStyle.SelectedItem as Views.PlotSettings.LocalizedLineStyle).LineStyle;

            // Rows sit in the panel in reverse parameter order because UpdateUI calls
            // BringToFront. Inserting each colour at index 0 restores parameter order. For
            // example, parameters A,B,C are stored in the panel as [C,B,A], and the inserts build
            // [C], then [B,C], then [A,B,C].
            m_settings.ColorsStore.Clear();
            foreach (PieSliceColorControl control in panelSliceColors.Controls)
            {
                m_settings.ColorsStore.Insert(0, control.Color.ToArgb());
            }
        }

        public override void UpdateUI(IPlotDataSettings data)
        {
            // Clearing first stops repeated calls from stacking duplicate rows. It also means the
            // panel holds only PieSliceColorControl rows, which the foreach in ApplySettings
            // needs.
            panelSliceColors.Controls.Clear();
            Random rnd = new Random();
            for (int i = 0; i < data.Parameters.Count; i++)
            {
                var color = rnd.NextColor();
                // Stored colours are reused by index. Each extra parameter gets a random colour
                // that is appended to ColorsStore. For example, with 2 stored colours and 4
                // parameters, rows 2 and 3 are random and two ARGB values are added.
                if (i < m_settings.Colors.Count)
                {
                    color = m_settings.Colors[i];
                }
                else
                {
                    m_settings.ColorsStore.Add(color.ToArgb());
                }
                string label = data.Parameters[i].Label;
                // A blank label falls back to the parameter's Parameter value.
                if (string.IsNullOrWhiteSpace(label))
                {
                    label = data.Parameters[i].Parameter;
                }
                var sliceControl = new PieSliceColorControl { Color = color, Label = label, Dock = DockStyle.Top };
                panelSliceColors.Controls.Add(sliceControl);
                // BringToFront moves each new row to index 0 of the panel's Controls.
                sliceControl.BringToFront();
            }
        }

        #endregion


        #region Event Handler

        /// <summary>
        /// The picked colour only tints panelLineColor and reaches the settings in ApplySettings.
        /// Cancelling keeps the old colour, and errors are logged and shown instead of being
        /// thrown.
        /// </summary>
        private void ButtonLineColor_Click(object sender, EventArgs e)
        {
            try
            {
                using (var colorDialog = new Infragistics.UltraColorDialog { Color = panelLineColor.BackColor, StartPosition = FormStartPosition.CenterParent })
                {
                    if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        panelLineColor.BackColor = colorDialog.Color;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Works the same way as the line colour button, but for panelLeaderColor.
        /// </summary>
        private void ButtonLeaderColor_Click(object sender, EventArgs e)
        {
            try
            {
                using (var colorDialog = new Infragistics.UltraColorDialog { Color = panelLeaderColor.BackColor, StartPosition = FormStartPosition.CenterParent })
                {
                    if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        panelLeaderColor.BackColor = colorDialog.Color;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        #endregion
    }
}
