/*
 * Edits a working copy of a ColorShadeLayer's color ramp, value range, opacity and logarithmic
 * flag, and writes them back to the layer only when Apply is pressed. Ramp stops have positions
 * from 0 to 1, which GetValueAt and GetPositionAt map onto the Min–Max range, either linearly or
 * in log10 space. Every ramp change reaches the grid through ColorRamp_ColorsChanged, which
 * rebuilds the display table. Activating a grid row fills the position, value and color controls.
 * Update, Add and Delete then change the ramp, and the grid is rebuilt from it.
 */
namespace GALMETRA.DataManagement.MapManager
{
    // The 007 namespace GALMETRA.DataManagement.Resources would hide this module's resources.
    using Resources = GALMETRA.DataManagement.MapManager.Properties.Resources;

    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using GALMETRA.Common;
    using GALMETRA.Common.WinForms.Controls;
    using GALMETRA.DataManagement.Core.Services;
    using GALMETRA.DataManagement.Core.Views;
    using GALMETRA.DataManagement.MapManager.Properties;

    public partial class SurfaceColorForm : Form
    {
        /// <summary>
        /// The layer being edited; it is only written in ButtonApply_Click.
        /// </summary>
        private ColorShadeLayer m_sourceLayer;

        /// <summary>
        /// Max - Min, recomputed by UpdateRange whenever Min or Max change.
        /// </summary>
        private double m_range;
        /// <summary>
        /// The log fields are only set when Min &gt;= 0; otherwise they keep earlier values, but
        /// the log check box is then disabled and unchecked.
        /// </summary>
        private double m_minLog;
        private double m_maxLog;
        private double m_rangeLog;

        /// <summary>
        /// Grid rows in stop order; its column order must match the index constants below.
        /// </summary>
        private DataTable m_displayData;

        private const int POS_COL = 0;
        private const int VAL_COL = 1;
        private const int COLOR_COL = 2;
        private const int C1_COL = 3;
        private const int C2_COL = 4;

        /// <summary>
        /// Position last written by Update; the rebuild reactivates the row whose position equals
        /// it exactly. It starts at 0, so until Update is used the stop at position 0 is
        /// reactivated.
        /// </summary>
        private double m_lastActivePos;

        #region Properties
        /// <summary>
        /// Value range the ramp positions 0 and 1 map onto; edited through the end stops' value
        /// field.
        /// </summary>
        public double Min { get; private set; }
        public double Max { get; private set; }

        /// <summary>
        /// The control's ramp is the working copy that all edits in this form act on.
        /// </summary>
        public ColorRamp ColorRamp => this.colorRampControl.ColorRamp;
        #endregion
      
        public SurfaceColorForm(ColorShadeLayer sourceLayer)
        {
            InitializeComponent();

            m_sourceLayer = sourceLayer;
            this.Min = sourceLayer.ColorMinValue;
            this.Max = sourceLayer.ColorMaxValue;

            labelSurfaceMin.Text = string.Format("{0}", sourceLayer.MinValue);
            labelSurfaceMax.Text = string.Format("{0}", sourceLayer.MaxValue);

            this.UpdateRange();

            for (int i = 2; i <= 50; i++)
            {
                this.comboBoxColorCount.Items.Add(i);
            }

            // The combo holds counts 2 to 50, so index i means count i + 2; ColorBlocks 4 selects
            // index 3, shown as 5.
            this.comboBoxColorCount.SelectedIndex = sourceLayer.ColorRamp.ColorBlocks - 1;
            
            // Layer opacity is a 0–1 fraction shown as a percent, e.g. 0.75 becomes 75.
            this.upDownOpacity.Value = Convert.ToDecimal(sourceLayer.Opacity*100);

            m_displayData = new DataTable();
            m_displayData.Columns.Add("Position", typeof(double));
            m_displayData.Columns.Add("Value", typeof(double));
            m_displayData.Columns.Add("Color", typeof(Image));
            m_displayData.Columns.Add("C1", typeof(Color));
            m_displayData.Columns.Add("C2", typeof(Color));
        }

        /// <summary>
        /// Recomputes the linear and log ranges and the end labels from Min and Max; it must run
        /// after every change to either one.
        /// </summary>
        private void UpdateRange()
        {
            m_range = this.Max - this.Min;
            this.checkBoxLogarithm.Enabled = this.Min >= 0;

            if (this.Min < 0)
            {
                // No log range exists; the check box was disabled above.
            }
            else if (this.Min == 0)
            {
                m_minLog = 0;
                m_maxLog = Math.Log10(this.Max);
                m_rangeLog = m_maxLog - m_minLog;
            }
            else
            {
                m_minLog = Math.Log10(this.Min);
                m_maxLog = Math.Log10(this.Max);
                m_rangeLog = m_maxLog - m_minLog;
            }

            this.labelMin.Text = this.Min.ToString();
            this.labelMax.Text = this.Max.ToString();

            // Unchecking here raises CheckBoxLogarithm_CheckedChanged, which recomputes the shown
            // values linearly.
            if (this.Min < 0)
            {
                this.checkBoxLogarithm.Checked = false;
            }
        }

        /// <summary>
        /// Maps a 0–1 position to a surface value. With Min 10, Max 1000 and position 0.5, the
        /// linear result is 10 + 0.5*990 = 505, and the log result is 10^(0.5*2 + 1) = 100.
        /// </summary>
        private double GetValueAt(double position)
        {
            if (checkBoxLogarithm.Checked)
            {
                return Math.Pow(10, (position * m_rangeLog) + m_minLog);
            }
            else
            {
                return (position * m_range) + this.Min;
            }
        }

        /// <summary>
        /// Inverse of GetValueAt; with Min 10, Max 1000 and the log scale on, value 100 gives (2 -
        /// 1) / 2 = 0.5.
        /// </summary>
        private double GetPositionAt(double value)
        {
            if (checkBoxLogarithm.Checked)
            {
                double lg = m_minLog;
                return (Math.Log10(value) - lg) / m_rangeLog;
            }
            else
            {
                return (value - this.Min)/(m_range);
            }
        }

        #region Control event handlers
        /// <summary>
        /// The grid refresh after Classify or Declassify relies on the ramp raising ColorsChanged.
        /// </summary>
        private void ButtonClassify_Click(object sender, EventArgs e)
        {
            try
            {
                this.ColorRamp.Classify();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonSmooth_Click(object sender, EventArgs e)
        {
            try
            {
                this.ColorRamp.Declassify();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The handler is subscribed before the layer's ramp is copied in, so any change the copy
        /// reports already fills the grid.
        /// </summary>
        private void SurfaceColorForm_Load(object sender, EventArgs e)
        {
            try
            {
                this.ultraGrid.DataSource = new BindingSource() { DataSource = m_displayData };
                this.ColorRamp.ColorsChanged += ColorRamp_ColorsChanged;

                this.colorRampControl.ColorRamp.CopyFrom(m_sourceLayer.ColorRamp);
                this.checkBoxLogarithm.Checked = m_sourceLayer.Logarithmic;

            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Rebuilds the whole display table from the ramp; ToDataTable rows are read as position,
        /// first color, second color.
        /// </summary>
        private void ColorRamp_ColorsChanged(object sender, EventArgs e)
        {
            try
            {
                DataTable dataTable = this.ColorRamp.ToDataTable();
                m_displayData.Rows.Clear();

                foreach (DataRow row in dataTable.Rows)
                {
                    double position = Convert.ToDouble(row[0]);
                    Color color1 = (Color)row[1];
                    Color color2 = (Color)row[2];

                    double value = GetValueAt(position);
                    m_displayData.Rows.Add(position, value, GetBitmap(color1, color2), color1, color2);

                    // The row was just added, so its index is valid in m_displayData when
                    // AfterRowActivate reads it.
                    if (position.Equals(m_lastActivePos))
                    {
                        this.ultraGrid.Rows[this.ultraGrid.Rows.Count - 1].Activate();
                    }
                }

                // The column settings are applied on every rebuild, and the two raw color columns
                // are hidden because the swatch shows them.
                ColumnsCollection columns = this.ultraGrid.DisplayLayout.Bands[0].Columns;

                foreach (UltraGridColumn column in columns)
                {
                    column.CellClickAction= CellClickAction.RowSelect;
                }

                columns[C1_COL].Hidden = true;
                columns[C2_COL].Hidden = true;

                // Keeps the combo in step with the stop count: 5 rows select index 3, shown as 5.
                this.comboBoxColorCount.SelectedIndex = m_displayData.Rows.Count - 2;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Builds a 30x20 swatch: the upper-left half in c, and the lower-right triangle (corners
        /// bottom-left, bottom-right, top-right) in c2. Equal colors give a solid block.
        /// </summary>
        private Bitmap GetBitmap(Color c, Color c2)
        {
            Bitmap bmp = new Bitmap(30, 20);
            using (Graphics graph = Graphics.FromImage(bmp))
            {
                graph.FillRectangle(new SolidBrush(c), 0, 0, 30, 20);
                Point[] points = new Point[3] { new Point(0, 20), new Point(30, 20), new Point(30, 0) };
                graph.FillPolygon(new SolidBrush(c2), points);
            }
            
            return bmp;
        }

        private void ButtonSetClasses_Click(object sender, EventArgs e)
        {
            try
            {
                // Index + 2 turns the selection back into the stop count shown in the combo.
                this.ColorRamp.SetColorStops(Convert.ToInt32(this.comboBoxColorCount.SelectedIndex+2));
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Writes every setting back to the layer, with the opacity percent turned back into a 0–1
        /// fraction. UpdateLayerData is called last, after all fields are set.
        /// </summary>
        private void ButtonApply_Click(object sender, EventArgs e)
        {
            try
            {
                m_sourceLayer.ColorMinValue = this.Min;
                m_sourceLayer.ColorMaxValue = this.Max;
                m_sourceLayer.Opacity=Convert.ToSingle(upDownOpacity.Value)/100;
                m_sourceLayer.ColorRamp.CopyFrom(this.ColorRamp);
                m_sourceLayer.Logarithmic = this.checkBoxLogarithm.Checked;
                m_sourceLayer.UpdateLayerData();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonLoad_Click(object sender, EventArgs e)
        {
            try
            {
                using (ColorRampEditorForm form = new ColorRampEditorForm())
                {
                    // The form's ramp is replaced only when the editor closes with OK.
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        this.ColorRamp.CopyFrom(form.SelectedColorRamp);
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UltraGrid_AfterRowActivate(object sender, EventArgs e)
        {
            try
            {
                // The grid row index is used directly as an index into m_displayData.
                DataRow selectedRow = m_displayData.Rows[this.ultraGrid.ActiveRow.Index];

                this.upDownPosition.Value = Convert.ToDecimal(selectedRow[POS_COL]);
                this.numericEditorPosition.Value = GetValueAt(Convert.ToDouble(this.upDownPosition.Value));
                // End stops at 0 and 1 can't be moved; only their value field, which edits Min or
                // Max, stays open.
                this.upDownPosition.Enabled = (this.upDownPosition.Value < 1) &&
                                              (this.upDownPosition.Value > 0);

                this.panelC1.BackColor = (Color)selectedRow[C1_COL];
                this.panelC2.BackColor = (Color)selectedRow[C2_COL];

                // Differing colors mark a hard stop, and the check box change then shows the
                // second color panel.
                this.checkBoxHardStop.Checked = !this.panelC1.BackColor.Equals(this.panelC2.BackColor);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonUpdateStop_Click(object sender, EventArgs e)
        {
            try
            {
                int ix = this.ultraGrid.ActiveRow.Index;
                // The position is stored before the ramp changes, so the rebuild triggered by the
                // change reactivates this stop.
                m_lastActivePos = Convert.ToDouble(this.upDownPosition.Value);
                // Explicitly update the first and last stops
                if (ix == 0 || ix == m_displayData.Rows.Count - 1)
                {
                    // End stops only get their color reset at their fixed position; a second color
                    // is ignored.
                    this.ColorRamp.SetColorAt(panelC1.BackColor, m_lastActivePos);
                }
                // Update middle stops
                else
                {
                    Color c1 = this.panelC1.BackColor;
                    Color c2 = this.panelC2.BackColor;
                    // Without a hard stop both sides of the stop get the first color, giving a
                    // smooth blend.
                    if (!this.checkBoxHardStop.Checked)
                    {
                        c2 = c1;
                    }

                    // The stop is moved before its colors are set, so SetColorAt acts on the new
                    // position.
                    this.ColorRamp.MoveColorStop(ix, m_lastActivePos);
                    this.ColorRamp.SetColorAt(c1, c2, m_lastActivePos);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void PanelC1_Click(object sender, EventArgs e)
        {
            try
            {
                // Panel colors are only staged; the ramp changes when Update is pressed.
                this.panelC1.ChangeColor();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void PanelC2_Click(object sender, EventArgs e)
        {
            try
            {
                this.panelC2.ChangeColor();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxHardStop_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The second color panel is only used for hard stops.
                this.panelC2.Visible = this.checkBoxHardStop.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Positions are unchanged; only the value column and the value field are recomputed on the
        /// new scale.
        /// </summary>
        private void CheckBoxLogarithm_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.numericEditorPosition.Value = GetValueAt(Convert.ToDouble(this.upDownPosition.Value));

                foreach (DataRow row in m_displayData.Rows)
                {
                    double pos = Convert.ToDouble(row[0]);
                    row[1] = GetValueAt(pos);
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Existing project ramp names are forbidden in the input box, and the default name
                // is made unique against them, ignoring case.
                Dictionary<string, ColorRamp> colorRamps = CoreServices.Project.GetProjectColorRamps();
                List<string> restrictedValues = colorRamps.Keys.ToList();
                var newName = restrictedValues.GetUniqueValue(Resources.NewColorRampName, StringComparison.InvariantCultureIgnoreCase);

                using (var inputDlg = new InputBox(Resources.NewNameTitle, Resources.NewNameDescription) { Value = newName, RestrictedValues = restrictedValues })
                {
                    if (inputDlg.ShowDialog() != DialogResult.OK)
                    {
                        // Cancel leaves the project's ramps unsaved.
                        return;
                    }

                    // Empty input keeps the generated default name.
                    if (!string.IsNullOrEmpty(inputDlg.Value))
                    {
                        newName = inputDlg.Value;
                    }
                }

                // The whole dictionary, including the new entry, is saved back to the project.
                colorRamps.Add(newName, this.ColorRamp);
                CoreServices.Project.SaveProjectColorRamps(colorRamps);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Adding is capped at 20 stops.
                if (this.ultraGrid.Rows.Count >= 20)
                {
                    return;
                }
                double value1 = Convert.ToDouble(m_displayData.Rows[this.ultraGrid.ActiveRow.Index][0]);
                
                int ix = this.ultraGrid.ActiveRow.Index + 1;
                // The new stop goes halfway to the next stop, or to the previous one when the last
                // stop is active: positions 0.2 and 0.6 give 0.4.
                if (this.ultraGrid.ActiveRow.Index == this.ultraGrid.Rows.Count - 1)
                {
                    ix = this.ultraGrid.ActiveRow.Index - 1;
                }
                    
                double value2 = Convert.ToDouble(m_displayData.Rows[ix][0]);
                double pos = (value1 + value2) / 2;
                // The color is sampled from the ramp at the new position, so adding the stop
                // leaves the ramp's look unchanged.
                Color c = this.ColorRamp.GetColorAt(pos);

                this.ColorRamp.SetColorAt(c, pos);

            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // The first and last stops are never removed, and at least two stops always
                // remain.
                if ((this.ultraGrid.Rows.Count <= 2) ||
                    (this.ultraGrid.ActiveRow.Index == 0) ||
                    (this.ultraGrid.ActiveRow.Index == this.ultraGrid.Rows.Count - 1))
                {
                    return;
                }

                this.colorRampControl.ColorRamp.RemoveColor(this.ultraGrid.ActiveRow.Index);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void UpDownPosition_Validated(object sender, EventArgs e)
        {
            try
            {
                // Keeps the value field showing the value for the position just entered.
                this.numericEditorPosition.Value = GetValueAt(Convert.ToDouble(this.upDownPosition.Value));
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void NumericEditorPosition_Validated(object sender, EventArgs e)
        {
            try
            {
                double val = Convert.ToDouble(this.numericEditorPosition.Value);
                // At position 0 the value sets Min, and at position 1 it sets Max. If they would
                // cross, the other end is pushed 1 unit away: with Max 100, entering Min 150 gives
                // Max 151.
                if (this.upDownPosition.Value == 0)
                {
                    this.Min = val;
                    if (this.Min >= this.Max)
                    {
                        this.Max = this.Min + 1;
                    }
                    UpdateRange();
                }
                else if (this.upDownPosition.Value == 1)
                {
                    this.Max = val;
                    if (this.Min >= this.Max)
                    {
                        this.Min = this.Max - 1;
                    }
                    UpdateRange();
                }
                else
                {
                    // Middle stops must lie strictly inside the range; a valid value only moves
                    // the position field, and the ramp changes when Update is pressed.
                    if (val <= this.Min || val >= this.Max)
                    {
                        Messaging.ShowInformationMessage("Value must be between the min and max values of the color ramp.");
                    }
                    else
                    {
                        
                        this.upDownPosition.Value = Convert.ToDecimal(GetPositionAt(val));
                       

                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        #endregion
    }
}
