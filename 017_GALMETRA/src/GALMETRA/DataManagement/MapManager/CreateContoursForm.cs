/*
 * Edits the contours of a ColorShadeLayer. The constructor copies the layer's major and minor
 * elevation lists, their visibility flags and the first stroke of each contour line scheme into
 * the controls. The user then builds two sorted elevation lists through AddValue and
 * RemoveSelectedItem, and nothing reaches the layer until Apply writes the lists, flags and stroke
 * settings back and calls UpdateContours. The layer and the two stroke objects are kept in fields
 * from construction on, and Apply changes those same stroke objects.
 */
using DotSpatial.Symbology;
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.MapManager
{
    public partial class CreateContoursForm : Form
    {
        ColorShadeLayer m_sourceLayer;
        SimpleStroke m_majorStroke;
        SimpleStroke m_minorStroke;

        public CreateContoursForm(ColorShadeLayer layer)
        {
            InitializeComponent();

            m_sourceLayer = layer;
            // Shows the layer's value range as "min - max", replacing the designer's placeholder
            // text.
            labelRange.Text = $"{layer.MinValue} - {layer.MaxValue}";

            // The span between the layer's minimum and maximum, with at most 10 ticks, gives the
            // defaults. From and To come from the calculator's rounding of the minimum and
            // maximum, and Every comes from its interval.
            var interval = new IntervalCalculator(layer.MaxValue - layer.MinValue, maxNumberOfTicks: 10);
            numericEditorFrom.Value = Convert.ToDecimal(interval.NearestIntervalAbove(layer.MinValue));
            numericEditorTo.Value = Convert.ToDecimal(interval.NearestIntervalBelow(layer.MaxValue));
            numericEditorStep.Value = Convert.ToDecimal(interval.Interval);
            comboBoxType.SelectedIndex = 0;

            // Only the first category's first stroke is read here, and Apply later changes only
            // that stroke.
            var stroke1 = (layer.MajorContours.Layer.Symbology as LineScheme).Categories;
            m_majorStroke = stroke1[0].Symbolizer.Strokes[0] as SimpleStroke;

            var stroke2 = (layer.MinorContours.Layer.Symbology as LineScheme).Categories;
            m_minorStroke = stroke2[0].Symbolizer.Strokes[0] as SimpleStroke;

            panelMajorColor.BackColor = m_majorStroke.Color;
            panelMinorColor.BackColor = m_minorStroke.Color;

            // The designer limits both thickness boxes to 1 through 10, so a stroke width outside
            // that range is rejected by NumericUpDown.
            upDownMajorThickness.Value = Convert.ToDecimal(m_majorStroke.Width);
            upDownMinorThickness.Value = Convert.ToDecimal(m_minorStroke.Width);

            // Every DashStyle except Custom is offered in both combos, and each combo selects the
            // style its stroke currently has.
            foreach (var dashStyle in Enum.GetValues(typeof(DashStyle)))
            {
                var style = (DashStyle)dashStyle;
                if (style == DashStyle.Custom) continue;

                comboBoxMajorStyle.Items.Add(style);
                if (style == m_majorStroke.DashStyle)
                {
                    comboBoxMajorStyle.SelectedItem = style;
                }
                comboBoxMinorStyle.Items.Add(style);
                if (style == m_minorStroke.DashStyle)
                {
                    comboBoxMinorStyle.SelectedItem = style;
                }
            }
            // When a stroke's style was not offered (Custom), the combo falls back to index 0, the
            // lowest DashStyle value. This keeps SelectedItem non-null for the cast in Apply.
            if (comboBoxMajorStyle.SelectedIndex < 0) comboBoxMajorStyle.SelectedIndex = 0;
            if (comboBoxMinorStyle.SelectedIndex < 0) comboBoxMinorStyle.SelectedIndex = 0;

            checkBoxMajor.Checked = layer.MajorContours.Show;
            checkBoxMinor.Checked = layer.MinorContours.Show;

            // Elevations are stored as boxed doubles, and AddValue and Apply cast items back to
            // double, so the lists must hold only doubles.
            foreach (double elevation in layer.MajorContours.Values)
            {
                listBoxMajorContours.Items.Add(elevation);
            }

            foreach (double elevation in layer.MinorContours.Values)
            {
                listBoxMinorContours.Items.Add(elevation);
            }
        }

        /// <summary>
        /// Adds val to the list chosen in comboBoxType, keeping it ascending with no repeats. With
        /// "Do not add duplicates" checked, major contours take precedence: a new major removes an
        /// equal minor, and a minor equal to an existing major is skipped. Example: the list [10,
        /// 30] plus 20 gives [10, 20, 30].
        /// </summary>
        private void AddValue(double val)
        {
            ListBox listBoxTarget = null;
            if (comboBoxType.SelectedIndex == 0) // major contour
            {
                listBoxTarget = listBoxMajorContours;
                // remove duplicates
                if (checkBoxRemoveDuplicates.Checked)
                {
                    for (int j = 0; j < listBoxMinorContours.Items.Count; j++)
                    {
                        if ((double)listBoxMinorContours.Items[j] == val)
                        {
                            listBoxMinorContours.Items.RemoveAt(j);
                            // Stopping at the first match is enough because this method never lets
                            // a list hold the same value twice.
                            break;
                        }
                    }
                }
            }
            else
            {
                listBoxTarget = listBoxMinorContours;
                if (checkBoxRemoveDuplicates.Checked)
                {
                    for (int j = 0; j < listBoxMajorContours.Items.Count; j++)
                    {
                        if ((double)listBoxMajorContours.Items[j] == val)
                        {
                            // ignore
                            return;
                        }
                    }
                }
            }

            for (int i = 0; i < listBoxTarget.Items.Count; i++)
            {
                var item = (double)listBoxTarget.Items[i];
                if (item == val) // already added, ignore
                {
                    return;
                }
                // Equality was handled just above, so this is the first item strictly greater than
                // val, and inserting before it keeps the order.
                if (item >= val) // insert in the current position and return
                {
                    listBoxTarget.Items.Insert(i, val);
                    buttonCreate.Enabled = true;
                    return;
                }
            }

            // if we are not returned so far, the item falls at the end of the list
            listBoxTarget.Items.Add(val);
        }

        /// <summary>
        /// Removes the selected item and selects the item that moved into its place, or the new
        /// last item. Example: with three items and index 2 removed, the count becomes 2 and index
        /// min(2, 1) = 1 is selected. With nothing selected, idx is -1 and the selection stays
        /// cleared.
        /// </summary>
        private void RemoveSelectedItem(ListBox listBox)
        {
            var idx = listBox.SelectedIndex;
            if (idx >= 0)
            {
                listBox.Items.RemoveAt(idx);
            }
            if (listBox.Items.Count > 0)
            {
                listBox.SelectedIndex = Math.Min(idx, listBox.Items.Count - 1);
            }
        }

        /// <summary>
        /// In single mode this adds one value. Otherwise it adds From, then From plus each multiple
        /// of Every, while the value does not exceed To. Example: 100 to 200 every 50 adds 100, 150
        /// and 200. When From is above To, nothing is added.
        /// </summary>
        private void ButtonAddRange_Click(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonSingle.Checked)
                {
                    AddValue(Convert.ToDouble(numericEditorSingle.Value));
                    return;
                }

                var from = Convert.ToDouble(numericEditorFrom.Value);
                var to = Convert.ToDouble(numericEditorTo.Value);
                var step = Convert.ToDouble(numericEditorStep.Value);
                // A zero or negative step would never move the loop toward To, so nothing is
                // added.
                if (step <= 0) return;

                for (double current = from; current <= to; current += step)
                {
                    AddValue(Convert.ToDouble(current));
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonRemoveMajor_Click(object sender, EventArgs e)
        {
            try
            {
                RemoveSelectedItem(listBoxMajorContours);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Clears only the major list; the minor list has its own Clear handler.
        /// </summary>
        private void ButtonClear_Click(object sender, EventArgs e)
        {
            try
            {
                listBoxMajorContours.Items.Clear();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Replaces the layer's values wholesale with the list contents, in their ascending order,
        /// and copies the visibility, color, width and dash style onto the held strokes.
        /// UpdateContours runs last so it sees all of these.
        /// </summary>
        private void ButtonApply_Click(object sender, EventArgs e)
        {
            try
            {
                m_sourceLayer.MajorContours.Show = checkBoxMajor.Checked;
                m_sourceLayer.MajorContours.Values.Clear();
                foreach (double val in listBoxMajorContours.Items)
                {
                    m_sourceLayer.MajorContours.Values.Add(val);
                }

                m_sourceLayer.MinorContours.Show = checkBoxMinor.Checked;
                m_sourceLayer.MinorContours.Values.Clear();
                foreach (double val in listBoxMinorContours.Items)
                {
                    m_sourceLayer.MinorContours.Values.Add(val);
                }

                m_majorStroke.Color = panelMajorColor.BackColor;
                m_majorStroke.Width = Convert.ToDouble(upDownMajorThickness.Value);
                // The constructor forced a selection in both style combos, so SelectedItem is a
                // DashStyle here.
                m_majorStroke.DashStyle = (DashStyle)comboBoxMajorStyle.SelectedItem;

                m_minorStroke.Color = panelMinorColor.BackColor;
                m_minorStroke.Width = Convert.ToDouble(upDownMinorThickness.Value);
                m_minorStroke.DashStyle = (DashStyle)comboBoxMinorStyle.SelectedItem;

                m_sourceLayer.UpdateContours();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonDeleteMinor_Click(object sender, EventArgs e)
        {
            try
            {
                RemoveSelectedItem(listBoxMinorContours);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonClearMinor_Click(object sender, EventArgs e)
        {
            try
            {
                listBoxMinorContours.Items.Clear();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Apply takes the panel's BackColor as the stroke color, so the panel holds the pending
        /// color until then.
        /// </summary>
        private void PanelMajorColor_Click(object sender, EventArgs e)
        {
            try
            {
                panelMajorColor.ChangeColor();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void PanelMinorColor_Click(object sender, EventArgs e)
        {
            try
            {
                panelMinorColor.ChangeColor();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Labels are edited directly on the major contour layer, outside the Apply step.
        /// </summary>
        private void ButtonMajorLabels_Click(object sender, EventArgs e)
        {
            try
            {
                m_sourceLayer.MajorContours.Layer.EditLabels();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }

        }

        /// <summary>
        /// Only radioButtonSingle raises this, but the two radio buttons share a panel, so checking
        /// either one changes its state. This keeps exactly one set of editors enabled: Single
        /// alone, or From, To and Every.
        /// </summary>
        private void RadioButtonSingle_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                numericEditorSingle.Enabled = radioButtonSingle.Checked;

                numericEditorFrom.Enabled = radioButtonRange.Checked;
                numericEditorTo.Enabled = radioButtonRange.Checked;
                numericEditorStep.Enabled = radioButtonRange.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
    }
}
