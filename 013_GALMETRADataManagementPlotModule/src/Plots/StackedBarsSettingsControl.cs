/*
 * Edits a stacked bar plot's settings: bar width, optional lines with colour and thickness, and
 * one colour per parameter. LoadSettings copies the settings object into the controls and then
 * rebuilds the colour table through UpdateUI. ApplySettings writes the controls back into the same
 * object. The grid is bound to the colour table, so a colour picked in the grid must be written to
 * the table row for ApplySettings to see it.
 */
using Infragistics;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.PlotModule.Plots {
    public partial class StackedBarsSettingsControl : CustomSettingsControl {
        private StackedBarSettings m_settings;

        private DataTable m_colorsTable;

        protected override CustomPlotSettings Settings {
            get { return m_settings; }
        }

        public StackedBarsSettingsControl(StackedBarSettings settings) {
            this.InitializeComponent();

            m_settings = settings;
            m_colorsTable = new DataTable();
            m_colorsTable.Columns.Add(Properties.Resources.Parameters);
            m_colorsTable.Columns.Add(Properties.Resources.Color, typeof(Color));
            this.dataGridView.DataSource = new BindingSource() { DataSource = m_colorsTable };
        }

        protected override void ApplySettings() {
            m_settings.BarWidth = Convert.ToInt32(this.upDownWidth.Value);
            m_settings.ShowLines = this.checkBoxShowLines.Checked;
            m_settings.LineColor = this.panelLineColor.BackColor;
            m_settings.LineThickness = Convert.ToSingle(this.upDownThickness.Value);

            // Clearing first makes the stored list match the table exactly, in table row order,
            // which is not the grid's display order.
            m_settings.BarColorsStore.Clear();
            foreach(DataRow row in m_colorsTable.Rows) {
                m_settings.BarColorsStore.Add(((Color)row[1]).ToArgb());
            }
        }

        public override void LoadSettings(IPlotDataSettings data) {
            this.upDownWidth.Value = m_settings.BarWidth;
            this.checkBoxShowLines.Checked = m_settings.ShowLines;
            this.panelLineColor.BackColor = m_settings.LineColor;
            // The value must lie within the designer's range of 1 to 10 for the thickness control
            // to accept it.
            this.upDownThickness.Value = Convert.ToDecimal(m_settings.LineThickness);
            this.UpdateUI(data);
        }

        public override void UpdateUI(IPlotDataSettings data) {
            // Clearing first keeps repeated calls from stacking duplicate rows.
            m_colorsTable.Rows.Clear();
            var colors = new Random();
            // Starting at 1 skips the first parameter, so parameter i takes stored colour i - 1.
            // For example, with 4 parameters and 2 stored colours, parameters 1 and 2 take stored
            // colours 0 and 1, and parameter 3 gets a random colour. With zero or one parameter
            // the table stays empty.
            for(int i = 1; i < data.Parameters.Count; ++i) {
                var row = m_colorsTable.NewRow();
                row[0] = data.Parameters[i].Label;
                if(i <= m_settings.BarColors.Count) {
                    row[1] = m_settings.BarColors[i - 1];
                } else {
                    row[1] = colors.NextColor();
                }
                m_colorsTable.Rows.Add(row);
            }
        }

        private void DataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e) {
            try {
                // The colour of the row's own table row (a sorted grid has other indices) shows as
                // the cell background, including when selected.
                var color = (Color)((DataRowView)dataGridView.Rows[e.RowIndex].DataBoundItem).Row[1];
                dataGridView.Rows[e.RowIndex].Cells[1].Style.BackColor = color;
                dataGridView.Rows[e.RowIndex].Cells[1].Style.SelectionBackColor = color;
            } catch(Exception ex) {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e) {
            // Header clicks report row index -1 and have no bound row.
            if(e.RowIndex < 0) {
                return;
            }
            try {
                // A click on any cell of the row edits the colour cell.
                var style = dataGridView.Rows[e.RowIndex].Cells[1].Style;
                using(var colorDlg = new UltraColorDialog() { Color = style.BackColor, StartPosition = FormStartPosition.CenterParent }) {
                    if(colorDlg.ShowDialog() == DialogResult.OK) {
                        // Both the cell style and the bound table row are updated, so the grid
                        // shows the colour and ApplySettings stores it.
                        style.BackColor = colorDlg.Color;
                        style.SelectionBackColor = colorDlg.Color;
                        ((DataRowView)dataGridView.Rows[e.RowIndex].DataBoundItem).Row[1] = colorDlg.Color;
                    }
                }
            } catch(Exception ex) {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonLineColor_Click(object sender, EventArgs e) {
            try {
                using(var colorDlg = new UltraColorDialog() { Color = this.panelLineColor.BackColor, StartPosition = FormStartPosition.CenterParent }) {
                    if(colorDlg.ShowDialog() == DialogResult.OK) {
                        // Only the panel changes here; ApplySettings reads the line colour back
                        // from the panel.
                        this.panelLineColor.BackColor = colorDlg.Color;
                    }
                }
            } catch(Exception ex) {
                Common.Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
