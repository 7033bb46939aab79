using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.MapManager
{
    /// <summary>
    /// Settings of a cross section made from a line on the map: how far from the line (in map
    /// units) stations are taken in, how many that gives, and the surface used as the ground.
    /// </summary>
    public class NewCrossSectionLineForm : MapDialog
    {
        private readonly NumericUpDown upDownBuffer = new NumericUpDown { Minimum = 0, Maximum = 1000000, DecimalPlaces = 1, Value = 100, Width = 120 };
        private readonly Label labelStations = new Label { AutoSize = true };
        private readonly ComboBox comboBoxSurface = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
        private readonly ColorShadeLayer[] m_surfaces;
        private int m_stationCount;

        public NewCrossSectionLineForm(ColorShadeLayer[] surfaces)
            : base("New Cross Section")
        {
            m_surfaces = surfaces ?? new ColorShadeLayer[0];
            AddRow("Buffer:", upDownBuffer);
            AddRow("Stations:", labelStations);
            AddRow("Ground surface:", comboBoxSurface);
            AddButtons(null, true);

            comboBoxSurface.Items.Add("(none)");
            foreach (ColorShadeLayer surface in m_surfaces)
            {
                comboBoxSurface.Items.Add(surface.Layer.LegendText);
            }
            comboBoxSurface.SelectedIndex = 0;
            upDownBuffer.ValueChanged += (s, e) => BufferUpdated?.Invoke(this, EventArgs.Empty);
            StationCount = 0;
        }

        /// <summary>Raised when the buffer changes, so the stations in it can be counted again.</summary>
        public event EventHandler BufferUpdated;

        /// <summary>The largest distance (in map units) of a station from the line.</summary>
        public double Buffer => Convert.ToDouble(upDownBuffer.Value);

        public int StationCount
        {
            get { return m_stationCount; }
            set
            {
                m_stationCount = value;
                labelStations.Text = value.ToString();
            }
        }

        /// <summary>The ground surface chosen, or null for none.</summary>
        public ColorShadeLayer SelectedSurface => comboBoxSurface.SelectedIndex > 0 ? m_surfaces[comboBoxSurface.SelectedIndex - 1] : null;
    }
}
