using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.V3D.Backbone;
using GALMETRA.V3D.Backbone.Utility;

namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    public partial class PaletteEditorForm : Form
    {
        private const uint DECIMAL_PLACES = 8;

        private DataTable m_colorDataTable;
        private PropertyTable m_colorProperties;
        private Color[] m_colorArray;
        private float[] m_posArray;
        private double m_min;
        private double m_max;
        private ColorTemplate m_colorTemplate;

        public EventHandler PropertyChanged;

        public PaletteEditorForm(PropertyTable colorTable)
        {
            if (colorTable == null)
            {
                // The first argument is the parameter name slot of ArgumentNullException, so the
                // message and parameter name come out swapped.
                throw new ArgumentNullException("Cannot create a color palette for a null property table", "colorTable");
            }

            InitializeComponent();
            this.m_colorDataTable = new DataTable();
            this.m_colorDataTable.Columns.Add("Color", typeof(Color));
            this.m_colorDataTable.Columns.Add("Value", typeof(float));

            BindingSource src = new BindingSource();
            src.DataSource = this.m_colorDataTable;
            this.ultraGridColor.DataSource = src;

            this.m_colorProperties = colorTable;
            ApplySettings();
        }

        /// <summary>
        /// Setting the value also refreshes the min label, rounded to the same number of decimal
        /// places as the table cells.
        /// </summary>
        private double Min
        {
            set
            {
                m_min = value;
                // Round to numeric field in table
                labelColorMin.Text = Math.Round(m_min, (int) DECIMAL_PLACES).ToString();
            }
            get { return m_min; }
        }

        private double Max
        {
            set
            {
                m_max = value;
                // Round to numeric field in table
                labelColorMax.Text = Math.Round(m_max,(int) DECIMAL_PLACES).ToString();
            }
            get { return m_max; }
        }

        private void ApplySettings()
        {
            Min = (double) this.m_colorProperties[StringKey.Minimum];
            Max = (double) this.m_colorProperties[StringKey.Maximum];
            m_colorArray = (Color[]) this.m_colorProperties[StringKey.ColorTable];
            m_posArray = (float[]) this.m_colorProperties[StringKey.PositionArray];
            var type = ColorTemplate.ColorTemplateType.Linear;
            if ((bool)this.m_colorProperties[StringKey.Stretched])
            {
                type = ColorTemplate.ColorTemplateType.Smooth;
                radioButtonStretched.Checked = true;
            }
            else
            {
                radioButtonClassified.Checked = true;
            }
               
            m_colorTemplate = new ColorTemplate("Color", type, m_colorArray,
                m_posArray);
            // This runs after the template is built because setting Value can raise ValueChanged,
            // and that handler interpolates through m_colorTemplate.
            numericUpDownClasses.Value = (int) this.m_colorProperties[StringKey.NumOfClass];
            UpdateGrid();
        }

        /// <summary>
        /// Updates the DataTable with the values to be shown in a Grid
        /// </summary>
        private void UpdateGrid()
        {
            m_colorDataTable.Rows.Clear();

            int numColors = m_colorArray.Length;
            //Fill color table

            for (int i = 0; i < numColors; i++)
            {
                int index = m_colorArray.Length - 1 - i;
                Color color = m_colorArray[index];
                DataRow row = m_colorDataTable.NewRow();
                row[0] = color;
                float value = (float) (m_min + m_posArray[numColors - i - 1]*(m_max - m_min));
                
                // Round to numeric field in table
                row[1] = Math.Round(value, (int) DECIMAL_PLACES);

                m_colorDataTable.Rows.Add(row);
            }
            //Dont track colored cells value as changes to not be manually updated together
            m_colorDataTable.AcceptChanges();

            // Freeze first and last rows
            int firstRowIndex = 0;
            // The end values are fixed at max and min, so the user cannot edit them. A table with
            // no rows would make these indexes -1 and throw.
            int valueColumnIndex = 1;
            int lastRowIndex = this.ultraGridColor.Rows.Count - 1;
            this.ultraGridColor.Rows[firstRowIndex].Cells[valueColumnIndex].Activation = Activation.NoEdit;
            this.ultraGridColor.Rows[lastRowIndex].Cells[valueColumnIndex].Activation = Activation.NoEdit;
        }

        private void Draw(Graphics g)
        {
            // Check for minimum dimentions
            if (this.panelColorRamp.Width == 0 || this.panelColorRamp.Height == 0 || m_colorArray == null)
            {
                return;
            }

            if (m_colorArray.Length > 1)
            {
                if (this.radioButtonStretched.Checked)
                {
                    DrawStretchedColor(g);
                }
                else
                {
                    DrawClassifiedColor(g);
                }
            }
            else
            {
                // A single colour has no gradient, and a blend needs at least two stops, so the
                // panel is filled with one colour.
                using (SolidBrush brush = new SolidBrush(m_colorArray[0]))
                    g.FillRectangle(brush, panelColorRamp.ClientRectangle);
            }
        }

        /// <summary>
        /// Draws Classified Color gradient
        /// </summary>
        /// <param name="g">A <see cref="Graphics"/> object</param>
        private void DrawClassifiedColor(Graphics g)
        {
            int numColors = m_colorArray.Length;
            Rectangle area = this.panelColorRamp.ClientRectangle;
            for (int i = 0; i < numColors; i++)
            {
                SolidBrush brush = new SolidBrush(m_colorArray[i]);
                // Each class band is centred on its position, and its edges lie halfway to the
                // neighbouring positions. The y axis is flipped so that position 0 sits at the
                // bottom of the panel.
                float maxPos = i == 0 ? area.Height : area.Height - (m_posArray[i - 1] + m_posArray[i]) * 0.5f * area.Height;
                float minPos = i == numColors - 1 ? 0 : area.Height - (m_posArray[i + 1] + m_posArray[i]) * 0.5f * area.Height;
                g.FillRectangle(brush, area.X, minPos, area.Width, maxPos - minPos);
            }
        }

        /// <summary>
        /// Draws stretched gradient
        /// </summary>
        /// <param name="g">A <see cref="Graphics"/> object</param>
        private void DrawStretchedColor(Graphics g)
        {
            ColorBlend blend = new ColorBlend();
            blend.Colors = m_colorArray;
            blend.Positions = m_posArray;

            // The gradient runs from the bottom of the panel to the top, matching position 0 at
            // the bottom. The two white colours are replaced by the blend.
            using (LinearGradientBrush brush = new LinearGradientBrush(
                new Point(panelColorRamp.ClientRectangle.X,
                          panelColorRamp.ClientRectangle.Y +
                          panelColorRamp.ClientRectangle.Height),
                new Point(panelColorRamp.ClientRectangle.X, panelColorRamp.ClientRectangle.Y),
                Color.White,
                Color.White))
            {
                brush.InterpolationColors = blend;
                g.FillRectangle(brush, this.ClientRectangle);
            }
        }

        /// <summary>
        /// Writes the working arrays, the class count and the stretched flag back into the shared
        /// property table. It then raises PropertyChanged so listeners can redraw.
        /// </summary>
        private void UpdateView()
        {
            this.m_colorProperties[StringKey.ColorTable] = this.m_colorArray;
            this.m_colorProperties[StringKey.PositionArray] = this.m_posArray;
            this.m_colorProperties[StringKey.NumOfClass] = (int)numericUpDownClasses.Value;
            if (radioButtonStretched.Checked)
            {
                this.m_colorProperties[StringKey.Stretched] = true;
            }
            else
            {
                this.m_colorProperties[StringKey.Stretched] = false;
            }

            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Verifies if a list of values is in descending order
        /// </summary>
        /// <param name="pos">returns the index where the values is not in descending order</param>
        private bool VerifyDescendingOrder(List<float> values, ref int pos)
        {
            if (values == null)
            {
                return true;
            }

            int count = values.Count;
            for (int i = 0; i < count - 1; i++)
            {
                float value = values[i];
                if (values[i + 1] > value)
                {
                    pos = i;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Updates the current indexed color table from the color table
        /// </summary>
        private void UpdateColorTemplate()
        {
            int numRows = m_colorDataTable.Rows.Count;

            double newMin = Convert.ToDouble(m_colorDataTable.Rows[numRows - 1][1]);
            if (this.Min != newMin)
            {
                this.Min = newMin;
            }
            double newMax = Convert.ToDouble(m_colorDataTable.Rows[0][1]);
            if (this.Max != newMax)
            {
                this.Max = newMax;
            }

            for (int j = 0; j < m_colorDataTable.Rows.Count; j++)
            {
                DataRow row = m_colorDataTable.Rows[j];
                double value = Convert.ToDouble(row[1]);
                // When max is not above min, dividing would be by zero or give negative positions,
                // so the positions are spread evenly instead.
                if (this.Max > this.Min)
                {
                    m_posArray[numRows - j - 1] = (float) ((value - this.Min)/(this.Max - this.Min));
                }
                else
                {
                    m_posArray[j] = (float)j / (float)(numRows - 1);
                }
                m_colorArray[numRows - 1 - j] = (Color) row[0];
            }

            // Verify strecthed position boundaries 
            m_posArray[0] = 0f;
            m_posArray[numRows - 1] = 1f;

            this.panelColorRamp.Invalidate();
        }

        #region Events

        /// <summary>
        /// Event called when the value of the radio button changes (stretched or classified gradient)
        ///
        /// - Redraws the gradient control's 
        /// </summary>
        /// <param name="sender"><c>RadioButton</c></param>
        private void radioButtonStretch_CheckedChanged(object sender, EventArgs e)
        {
            this.panelColorRamp.Invalidate();
        }

        /// <summary>
        /// Event called when the value of the NumericUpDown classes change
        ///
        /// - Re-Interpolates the selected settings
        /// - Updates the grid control
        /// - Redraws the gradient control
        /// </summary>
        /// <param name="sender"><c>NumericUpDown</c></param>
        private void numericUpDownClasses_ValueChanged(object sender, EventArgs e)
        {
            // Stops here when the count already matches, which prevents interpolation when
            // ApplySettings sets the stored count and when the presets set a count the arrays
            // already have.
            if (Convert.ToInt32(numericUpDownClasses.Value) == m_colorArray.Length)
            {
                return;
            }

            m_colorTemplate.InterpolateColors(ref m_posArray, ref m_colorArray, 
                Convert.ToInt16(numericUpDownClasses.Value));
            UpdateGrid();
            this.panelColorRamp.Invalidate();
        }

        /// <summary>
        /// Event when repaint the object
        ///
        /// - Starts the draw process
        /// </summary>
        /// <param name="sender"><c>Panel</c></param>
        private void panelColorRamp_Paint(object sender, PaintEventArgs e)
        {
            Draw(e.Graphics);
        }

        /// <summary>
        /// Event triggered when the object is resized(changes width or height)
        ///
        /// - Force the panel to repaint
        /// </summary>
        /// <param name="sender"><c>Panel</c></param>
        private void panelColorRamp_Resize(object sender, EventArgs e)
        {
            this.panelColorRamp.Invalidate();
        }

        /// <summary>
        /// Event triggered when button clicked
        ///
        /// - Commits cells changes
        /// - Updates the views
        /// </summary>
        /// <param name="sender"><c>Button</c></param>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            this.m_colorDataTable.AcceptChanges();
            UpdateView();
        }

        /// <summary>
        /// Event triggered when a cell has been updated
        ///
        /// This event is responsible to gets the new value set by the user and perform verifications
        /// if it should or not be accepted.
        ///
        /// After accepting the new values it updates the views accordingly
        /// 
        /// If it is not accepted setts the previous value and reset the cell
        ///
        /// </summary>
        /// <param name="sender"><c>UltraGrid</c></param>
        /// <param name="e"></param>
        private void ultraGridColor_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                int numRows = this.m_colorDataTable.Rows.Count;
                int pos = 0;
                // Reads column 1 as float; a non-float cell value would throw here, and the
                // message is shown below.
                List<float> values = m_colorDataTable.AsEnumerable().Select(r => r.Field<float>(1)).ToList();
                // value order
                if (e.Cell.Column.Index == 1 && !VerifyDescendingOrder(values, ref pos))
                {
                    // The handler is detached before the rollback write, because that write would
                    // raise AfterCellUpdate again and run this check recursively.
                    this.ultraGridColor.AfterCellUpdate -= this.ultraGridColor_AfterCellUpdate;
                    e.Cell.Value = (float) Math.Round(this.Min + m_posArray[numRows - pos - 1]*(this.Max - this.Min),
                        (int) DECIMAL_PLACES);
                    this.ultraGridColor.AfterCellUpdate += this.ultraGridColor_AfterCellUpdate;
                    e.Cell.Activate();
                }
                else
                {
                    this.UpdateColorTemplate();
                }
            }
            catch(Exception ex)
            {
                Messaging.ShowInformationMessage(ex.Message, ex); 
            }
        }

        /// <summary>
        /// Restores the cells to their last accepted state and rebuilds the arrays from them before
        /// closing.
        /// </summary>
        private void dialogButtonStripManager_CancelClicked(object sender, EventArgs e)
        {
            this.m_colorDataTable.RejectChanges();
            this.UpdateColorTemplate();
            this.DialogResult = DialogResult.Cancel;
        }

        private void dialogButtonStripManager_OkClicked(object sender, EventArgs e)
        {
            this.UpdateView();
            this.DialogResult = DialogResult.OK;
        }

        #region Presets

        /// <summary>
        /// Picks one class per decade between min and max, plus the two end rows. For example,
        /// min=1 and max=1000 gives 3-0+2=5 rows. A zero min uses at least 6 rows, since log10(0)
        /// is undefined.
        /// </summary>
        private void buttonLog_Click(object sender, EventArgs e)
        {
            double newCount = 6;
            if (m_min == 0)
            {
                newCount = Math.Abs(Math.Ceiling(Math.Log10(m_max))) + 2;
            }
            else
            {
                newCount = Math.Ceiling(Math.Log10(m_max)) - Math.Ceiling(Math.Log10(m_min)) + 2;
            }
            if(m_min == 0 && newCount < 6)
            {
                newCount = 6;
            }
            // Starts at the highest power of ten at or below max, rounded up in log space, and
            // divides by 10 for each lower row. For example, max=1000 gives 100, then 10, then 1.
            double curr = Math.Pow(10, Math.Ceiling(Math.Log10(m_max) - 1));
            this.numericUpDownClasses.Value = Convert.ToDecimal(newCount);
            this.m_colorDataTable.Rows[0][1] = this.m_max;
            this.m_colorDataTable.Rows[(int)newCount - 1][1] = this.m_min;
            for (int i = 1; i < (newCount - 1); i++)
            {
                this.m_colorDataTable.Rows[i][1] = curr;
                curr = curr / 10;
            }
            this.UpdateColorTemplate();
        }

        /// <summary>
        /// Spreads the thresholds evenly from max on row 0 to min on the last row. For example, 5
        /// classes over 0..100 give 100, 75, 50, 25, 0.
        /// </summary>
        private void buttonEqual_Click(object sender, EventArgs e)
        {
            double newCount = Convert.ToInt32(numericUpDownClasses.Value) - 1;
            this.m_colorDataTable.Rows[0][1] = this.m_max;
            this.m_colorDataTable.Rows[(int)newCount][1] = this.m_min;
            for (double i = 1; i < newCount; i++)
            {
                double val = ((((this.m_max - this.m_min) / newCount) * (newCount - i)) + this.m_min);
                this.m_colorDataTable.Rows[(int)i][1] = Math.Round(val, (int) DECIMAL_PLACES);
            }
            this.UpdateColorTemplate();
        }

        /// <summary>
        /// Sets the class count first, and its ValueChanged handler rebuilds the grid to that many
        /// rows. The row writes below depend on that row count.
        /// </summary>
        private void buttonDefault_Click(object sender, EventArgs e)
        {
            Color[] argColors = new Color[] { };
            float[] argValues = new float[] { };
            // The returned arrays run from min at index 0 up to max. The grid runs from max at row
            // 0 down to min, so index i maps to row newCount-i-1.
            PaletteToDecentScale(this.m_min, this.m_max, ref argColors, ref argValues);
            double newCount = argColors.Length;

            this.numericUpDownClasses.Value = Convert.ToDecimal(newCount);
            this.m_colorDataTable.Rows[0][1] = this.m_max;
            this.m_colorDataTable.Rows[(int)newCount - 1][1] = this.m_min;
            this.m_colorDataTable.Rows[0][0] = argColors[(int)newCount - 1];
            this.m_colorDataTable.Rows[(int)newCount - 1][0] = argColors[0];
            for (double i = 1; i < newCount - 1; i++)
            {
                double val = (((this.m_max - this.m_min) * argValues[(int)i]) + this.m_min);
                this.m_colorDataTable.Rows[(int)(newCount - i - 1)][1] = Math.Round(val, (int)DECIMAL_PLACES);
                this.m_colorDataTable.Rows[(int)(newCount - i - 1)][0] = argColors[(int)i];
            }
            this.UpdateColorTemplate();
        }

        #endregion

        #endregion

        #region Preset palette functions

        /// <summary>
        /// Sets the colors and values according to a logarithm scale
        /// </summary>
        /// <param name="min">A <c>double</c> defining the palette min value</param>
        /// <param name="max">A <c>double</c> defining the palette max value</param>
        /// <param name="colors">The color table to be updated</param>
        /// <param name="values">The values table to be updated</param>
        public static void PaletteToLogScale(double min, double max, ref Color[] colors, ref float[] values)
        {
            int interval = Convert.ToInt32(Math.Ceiling(Math.Log10(max - min)));
            double currentVal = 10;
            if (min != 0)
            {
                currentVal = Math.Pow(10, Math.Ceiling(Math.Log10(min)) + 1);
            }
            else
            {
                interval++;
            }

            var template = new ColorTemplate("Color", ColorTemplate.ColorTemplateType.Linear, colors, values);
            colors = template.InterpolateColors(interval, 0d, 1d);
            values = new float[interval];
            values[0] = 0f;
            values[interval - 1] = 1f;

            // The loop writes from the lowest inner index up and multiplies the threshold by 10 on
            // each step, so each position is one decade above the previous one.
            for (int i = 1; i < interval - 1; i++)
            {
                values[i] = Convert.ToSingle((currentVal - min) / (max - min));
                currentVal *= 10;
            }
        }

        /// <summary>
        /// Sets the colors and values according to an evenly distributed values scale (LogDecent).
        /// </summary>
        /// <param name="min">A <c>double</c> defining the palette min value</param>
        /// <param name="max">A <c>double</c> defining the palette max value</param>
        /// <param name="colors">The color table to be updated</param>
        /// <param name="values">The values table to be updated</param>
        public static void PaletteToDecentScale(double min, double max, ref Color[] colors, ref float[] values)
        {
            double range = max - min;
            if (range == 0)
            {
                return;
            }
            var calc = new IntervalCalculator(range, 10);
            // Calculate number of divisions
            int interval = Convert.ToInt32((calc.NearestIntervalAbove(max) - calc.NearestIntervalBelow(min))/calc.Interval);
            // Get min threshold
            double currentVal = calc.NearestIntervalAbove(min);
            // A threshold that falls exactly on min would give position 0 twice, so the first
            // inner threshold moves up one step.
            if (currentVal == min)
            {
                currentVal += calc.Interval;
            }
            var template = Defaults.GetDefaultTemplate();
            colors = template.InterpolateColors(interval, 0d, 1d);
            values = new float[interval];
            values[0] = 0f;
            values[interval - 1] = 1f;

            // Only the inner slots are set here; slots 0 and interval-1 stay pinned at 0 and 1.
            for (int i = 1; i < interval - 1; i++)
            {
                values[i] = Convert.ToSingle((currentVal - min) / range);
                currentVal += calc.Interval;
            }
        }

        #endregion
    }
}
