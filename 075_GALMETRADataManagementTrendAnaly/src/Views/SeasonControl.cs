using System;
using System.Globalization;
using System.Windows.Forms;
using GALMETRA.DataManagement.Chemistry.Data;

namespace GALMETRA.DataManagement.TrendAnalysis.Views
{
    /// <summary>
    /// Dialog that assigns a season number to each month for the seasonal Mann Kendall test;
    /// MannKendalSettingsEditor opens it from the settings grid.
    /// </summary>
    public class SeasonControl : Form
    {
        private readonly NumericUpDown[] m_months = new NumericUpDown[12];
        private MannKendallSettings m_settings;

        public SeasonControl()
        {
            Text = "Seasons";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            for (int i = 0; i < 12; i++)
            {
                table.Controls.Add(new Label { Text = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(i + 1), AutoSize = true }, 0, i);
                m_months[i] = new NumericUpDown { Minimum = 1, Maximum = 12, Value = 1 };
                table.Controls.Add(m_months[i], 1, i);
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            table.Controls.Add(ok, 0, 12);
            table.Controls.Add(cancel, 1, 12);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(table);
            AutoSize = true;
            ok.Click += (o, e) => m_settings = ReadSettings();
        }

        /// <summary>
        /// The settings shown; after OK, a copy holding the edited seasons (the one passed in is
        /// left unchanged when the dialog is cancelled).
        /// </summary>
        public MannKendallSettings Settings
        {
            get { return m_settings; }
            set
            {
                m_settings = value;
                for (int i = 0; i < 12 && i < value.Seasons.Count; i++)
                {
                    m_months[i].Value = Math.Max(1, Math.Min(12, value.Seasons[i]));
                }
            }
        }

        private MannKendallSettings ReadSettings()
        {
            var settings = new MannKendallSettings { Show = m_settings.Show, ShowSeasonal = m_settings.ShowSeasonal };
            for (int i = 0; i < 12; i++)
            {
                settings.Seasons[i] = (int)m_months[i].Value;
            }
            return settings;
        }
    }
}
