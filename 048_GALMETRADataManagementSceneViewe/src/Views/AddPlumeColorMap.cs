/*
 * Edits a ColorMapGeometry in place. The constructor sets the coordinate ranges from three
 * extents, fills the cross-section list and loads the map's stored state into the controls; after
 * that, each change writes the whole state back into the same object and invokes PropertyChanged.
 * Each coordinate has a NumericUpDown holding the real value and a 0–100 TrackBar holding its
 * position in the range, and the two are kept in step, but only the up-down's ValueChanged leads
 * to a write-back. Vertical slices are stored as two numbers whose bands tell north-south from
 * east-west: ApplySettings decodes what FireUpdateEvent encodes. Two flags hold back write-backs
 * and track-bar syncing while the constructor fills the controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.SceneViewerModule.Geometries;
using GALMETRA.V3D.Backbone.Services.SettingsServices.Templates;

namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    public partial class AddPlumeColorMap : Form
    {
        /// <summary>
        /// Names the edited map may not take. A list passed to the constructor replaces this one by
        /// reference, so the caller's later changes to it still affect validation.
        /// </summary>
        List<string> m_invalidNames = new List<string>();

        /// <summary>
        /// The object being edited. The dialog writes into it directly instead of returning a copy,
        /// so Cancel does not undo changes already written.
        /// </summary>
        private ColorMapGeometry m_colorMap;
        /// <summary>
        /// While true, FireUpdateEvent returns at once. The constructor holds it true so that
        /// events raised by filling the controls do not write half-loaded state back into the map.
        /// </summary>
        private bool m_disableUpdate;
        /// <summary>
        /// While true, UpdateTrackBarFromUpDown does nothing. It covers only the range setup, where
        /// changing Minimum or Maximum can move a Value and raise ValueChanged.
        /// </summary>
        private bool m_disableTrackBarUpdates;

        /// <summary>
        /// Public delegate field that FireUpdateEvent invokes after each write-back; it is not
        /// raised for name edits alone.
        /// </summary>
        public EventHandler PropertyChanged;

        public AddPlumeColorMap(ColorMapGeometry colorMap, Extent xExtent, Extent yExtent, Extent zExtent, List<string> invalidNames, List<CrossSectionGeometry> crossSections)
        {
            InitializeComponent();

            m_colorMap = colorMap;
            if (invalidNames != null)
            {
                m_invalidNames = invalidNames;
            }
            // Both flags go up before any control is touched, because each step below can raise
            // change events.
            m_disableUpdate = true;
            m_disableTrackBarUpdates = true;

            // Each up-down's range is the extent of its axis. GetPercentage and both conversion
            // helpers measure positions against these bounds, so they must be set before any value
            // is loaded.
            this.numericUpDownX1.Minimum = Convert.ToDecimal(xExtent.Min);
            this.numericUpDownX1.Maximum = Convert.ToDecimal(xExtent.Max);
            this.numericUpDownX2.Minimum = Convert.ToDecimal(xExtent.Min);
            this.numericUpDownX2.Maximum = Convert.ToDecimal(xExtent.Max);
            this.numericUpDownY1.Minimum = Convert.ToDecimal(yExtent.Min);
            this.numericUpDownY1.Maximum = Convert.ToDecimal(yExtent.Max);
            this.numericUpDownY2.Minimum = Convert.ToDecimal(yExtent.Min);
            this.numericUpDownY2.Maximum = Convert.ToDecimal(yExtent.Max);
            this.numericUpDownZ.Minimum = Convert.ToDecimal(zExtent.Min);
            this.numericUpDownZ.Maximum = Convert.ToDecimal(zExtent.Max);

            // From here on, values loaded by ApplySettings move the track bars, while write-backs
            // stay blocked.
            m_disableTrackBarUpdates = false;

            if (crossSections != null)
            {
                foreach (CrossSectionGeometry crossSection in crossSections)
                {
                    this.listBoxCrossSections.Items.Add(crossSection);
                }
            }

            // Selecting index 0 gives a default that ApplySettings may replace with the map's
            // stored cross section.
            if (this.listBoxCrossSections.Items.Count > 0)
            {
                this.listBoxCrossSections.SelectedIndex = 0;
            }
            else
            {
                // The placeholder is a string, so FireUpdateEvent finds no CrossSectionGeometry
                // selected and stores -1 as the cross-section id.
                this.radioButtonCrossSection.Enabled = false;
                this.listBoxCrossSections.Items.Add("No cross sections.");
            }

            this.ApplySettings();
            // Only after every control holds the map's state do user changes start writing back.
            m_disableUpdate = false;
        }

        /// <summary>
        /// Loads the map's stored state into the controls, decoding fractions back into
        /// coordinates. Stored fractions must lie in the bands FireUpdateEvent writes, or the
        /// computed Value falls outside the up-down range and setting it throws.
        /// </summary>
        private void ApplySettings()
        {
            this.textBoxName.Text = m_colorMap.Name;

            if (m_colorMap.SliceDirection == ZalnevexSliceOption.horizontal)
            {
                this.radioButtonHorizontal.Checked = true;
                // Fraction to coordinate: with Z from 0 to 50 and HorizontalValue 0.4, this gives
                // 50 × 0.4 + 0 = 20.
                this.numericUpDownZ.Value = (numericUpDownZ.Maximum - numericUpDownZ.Minimum) * Convert.ToDecimal(m_colorMap.HorizontalValue) + numericUpDownZ.Minimum;
            }
            else if (m_colorMap.SliceDirection == ZalnevexSliceOption.crossSection)
            {
                radioButtonCrossSection.Checked = true;
            }
            else
            {
                // North-south is recognised by VerticalValue1 in [0,1] and VerticalValue2 in
                // [2,3]; any other pair is read as east-west.
                if (m_colorMap.VerticalValue1 >= 0 && m_colorMap.VerticalValue1 <= 1 && m_colorMap.VerticalValue2 >= 2 && m_colorMap.VerticalValue2 <= 3)
                {
                    this.numericUpDownX1.Value = (numericUpDownX1.Maximum - numericUpDownX1.Minimum) * Convert.ToDecimal(m_colorMap.VerticalValue1) + numericUpDownX1.Minimum;
                    // Undoes the "3 −" encoding: a stored VerticalValue2 of 2.6 gives a fraction
                    // of 0.4 for X2.
                    this.numericUpDownX2.Value = (numericUpDownX2.Maximum - numericUpDownX2.Minimum) * Convert.ToDecimal(3 - m_colorMap.VerticalValue2) + numericUpDownX2.Minimum;
                    this.radioButtonNorthSouth.Checked = true;
                }
                else
                {
                    // East-west is stored as 4 − fraction for Y1 and fraction + 1 for Y2, so a
                    // stored 3.7 and 1.2 give Y1 at 0.3 and Y2 at 0.2 of their range.
                    this.numericUpDownY1.Value = (numericUpDownY1.Maximum - numericUpDownY1.Minimum) * Convert.ToDecimal(4 - m_colorMap.VerticalValue1) + numericUpDownY1.Minimum;
                    this.numericUpDownY2.Value = (numericUpDownY2.Maximum - numericUpDownY2.Minimum) * Convert.ToDecimal(m_colorMap.VerticalValue2 - 1) + numericUpDownY2.Minimum;
                    this.radioButtonEastWest.Checked = true;
                }
            }

            // Sync is turned on whenever the pair happens to be equal. This includes the pair a
            // slice did not load, and turning it on disables the second up-down and track bar
            // through the CheckedChanged handlers.
            this.checkBoxSyncX.Checked = this.numericUpDownX1.Value == this.numericUpDownX2.Value;
            this.checkBoxSyncY.Checked = this.numericUpDownY1.Value == this.numericUpDownY2.Value;

            // update the preselected cross section:
            if (this.listBoxCrossSections.Items.Count > 0 && this.listBoxCrossSections.Items[0] is CrossSectionGeometry)
            {
                // The typed foreach casts every item, so the check above on the first item keeps
                // the string placeholder out of it. With no matching id, the selection made in the
                // constructor stays.
                foreach (CrossSectionGeometry crossSection in this.listBoxCrossSections.Items)
                {
                    if (((IGroupedItem)crossSection.CrossSectionFile).Id == m_colorMap.CrossSectionId)
                    {
                        this.listBoxCrossSections.SelectedItem = crossSection;
                        break;
                    }
                }
            }
        }

        private void DialogButtonStripManager1_CancelClicked(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Gates OK on the name. Only a non-empty name that is not in the exact-match invalid list
        /// is copied into the map; it does not invoke PropertyChanged.
        /// </summary>
        private void TextBoxName_TextChanged(object sender, EventArgs e)
        {
            if (textBoxName.Text.Equals(string.Empty))
            {
                dialogButtonStripManager1.OkButton.Enabled = false;
                labelError.Text = "Enter a name for the color map.";
                labelError.Visible = true;
            }
            else if (m_invalidNames.Contains(textBoxName.Text))
            {
                dialogButtonStripManager1.OkButton.Enabled = false;
                labelError.Text = "A color map with this name already exists.";
                labelError.Visible = true;
            }
            else
            {
                m_colorMap.Name = this.textBoxName.Text;
                dialogButtonStripManager1.OkButton.Enabled = true;
                labelError.Visible = false;
            }
        }

        /// <summary>
        /// Runs for each radio button whose state flips, so switching slices writes back more than
        /// once. Only the chosen slice's controls stay enabled.
        /// </summary>
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.panelNorthSouth.Enabled = this.radioButtonNorthSouth.Checked;
            this.panelEastWest.Enabled = this.radioButtonEastWest.Checked;
            this.panelHorizontal.Enabled = this.radioButtonHorizontal.Checked;
            this.listBoxCrossSections.Enabled = this.radioButtonCrossSection.Checked;

            FireUpdateEvent();
        }

        private void CheckBoxSyncX_CheckedChanged(object sender, EventArgs e)
        {
            this.numericUpDownX2.Enabled = !this.checkBoxSyncX.Checked;
            this.trackBarX2.Enabled = !this.checkBoxSyncX.Checked;

            // Copying X1 into X2 raises X2's ValueChanged, which moves its track bar and writes
            // back.
            if (this.checkBoxSyncX.Checked)
            {
                this.numericUpDownX2.Value = this.numericUpDownX1.Value;
            }
        }

        private void CheckBoxSyncY_CheckedChanged(object sender, EventArgs e)
        {
            this.numericUpDownY2.Enabled = !this.checkBoxSyncY.Checked;
            this.trackBarY2.Enabled = !this.checkBoxSyncY.Checked;

            if (this.checkBoxSyncY.Checked)
            {
                this.numericUpDownY2.Value = this.numericUpDownY1.Value;
            }
        }

        private void DialogButtonStripManager1_OkClicked(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Moves X1's track bar, mirrors X1 into X2 when synced, then writes back. Setting X2
        /// raises its own handler, so one X1 change can write back twice.
        /// </summary>
        private void NumericUpDownX1_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateTrackBarFromUpDown(numericUpDownX1, trackBarX1);

                if (this.checkBoxSyncX.Checked)
                {
                    this.numericUpDownX2.Value = this.numericUpDownX1.Value;
                }

                FireUpdateEvent();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void NumericUpDownX2_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateTrackBarFromUpDown(numericUpDownX2, trackBarX2);

                FireUpdateEvent();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void NumericUpDownY1_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateTrackBarFromUpDown(numericUpDownY1, trackBarY1);

                if (this.checkBoxSyncY.Checked)
                {
                    this.numericUpDownY2.Value = this.numericUpDownY1.Value;
                }

                FireUpdateEvent();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void NumericUpDownY2_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateTrackBarFromUpDown(numericUpDownY2, trackBarY2);

                FireUpdateEvent();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void NumericUpDownZ_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateTrackBarFromUpDown(numericUpDownZ, trackBarZ);

                FireUpdateEvent();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Scroll is raised by the user moving the bar, not by setting Value in code, so track bar
        /// and up-down do not feed each other in a loop. The write-back happens in the up-down's
        /// ValueChanged.
        /// </summary>
        private void TrackBarX1_Scroll(object sender, EventArgs e)
        {
            try
            {
                UpdateUpDownFromTrackBar(numericUpDownX1, trackBarX1);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TrackBarX2_Scroll(object sender, EventArgs e)
        {
            try
            {
                UpdateUpDownFromTrackBar(numericUpDownX2, trackBarX2);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void trackBarY1_Scroll(object sender, EventArgs e)
        {
            try
            {
                UpdateUpDownFromTrackBar(numericUpDownY1, trackBarY1);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TrackBarY2_Scroll(object sender, EventArgs e)
        {
            try
            {
                UpdateUpDownFromTrackBar(numericUpDownY2, trackBarY2);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }        

        private void TrackBarZ_Scroll(object sender, EventArgs e)
        {
            try
            {
                UpdateUpDownFromTrackBar(numericUpDownZ, trackBarZ);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Sets decimal places from each field's display format by counting the first run of
        /// consecutive '0' characters: "#.000" gives 3, and a format without '0' gives 0. Runs
        /// after the constructor, so loaded values are only shown with new precision.
        /// </summary>
        private void AddPlumeColorMap_Load(object sender, EventArgs e)
        {
            try
            {
                Field xField = KnownFields.Station.X;
                int i = xField.DisplayFormat.IndexOf('0');
                int decimalPlaces = 0;
                while (i >= 0 && i < xField.DisplayFormat.Length && xField.DisplayFormat[i] == '0')
                {
                    decimalPlaces++;
                    i++;
                }
                this.numericUpDownX1.DecimalPlaces = decimalPlaces;
                this.numericUpDownX2.DecimalPlaces = decimalPlaces;

                Field yField = KnownFields.Station.Y;
                i = yField.DisplayFormat.IndexOf('0');
                decimalPlaces = 0;
                while (i >= 0 && i < yField.DisplayFormat.Length && yField.DisplayFormat[i] == '0')
                {
                    decimalPlaces++;
                    i++;
                }
                this.numericUpDownY1.DecimalPlaces = decimalPlaces;
                this.numericUpDownY2.DecimalPlaces = decimalPlaces;

                Field zField = KnownFields.Station.Elevation;
                i = zField.DisplayFormat.IndexOf('0');
                decimalPlaces = 0;
                while (i >= 0 && i < zField.DisplayFormat.Length && zField.DisplayFormat[i] == '0')
                {
                    decimalPlaces++;
                    i++;
                }
                this.numericUpDownZ.DecimalPlaces = decimalPlaces;
            }
            catch (Exception ex)
            {
                // Failures here are only logged, unlike the value handlers, which also show a
                // message.
                Logger.LogException(ex);
            }
        }

        private void ListBoxCrossSections_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                FireUpdateEvent();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Writes the full dialog state into the map and invokes PropertyChanged. Values of slices
        /// other than the selected one are written too: Z always, and the Y encoding whenever
        /// north-south is not checked.
        /// </summary>
        private void FireUpdateEvent()
        {
            if (m_disableUpdate)
            {
                return;
            }

            m_colorMap.Name = textBoxName.Text;

            if (this.radioButtonHorizontal.Checked)
            {
                m_colorMap.SliceDirection = ZalnevexSliceOption.horizontal;
            }
            else if (this.radioButtonEastWest.Checked || this.radioButtonNorthSouth.Checked)
            {
                m_colorMap.SliceDirection = ZalnevexSliceOption.vertical;
            }
            else 
            {
                m_colorMap.SliceDirection = ZalnevexSliceOption.crossSection;
            }

            // HorizontalValue is a fraction in [0,1] of the Z range, the form ApplySettings reads
            // back.
            m_colorMap.HorizontalValue = GetPercentage(this.numericUpDownZ);

            // Encodes the vertical pair into bands that ApplySettings decodes: with X1 at 0.25 and
            // X2 at 0.4 of range, the map gets 0.25 and 3 − 0.4 = 2.6.
            if (this.radioButtonNorthSouth.Checked)
            {
                m_colorMap.VerticalValue1 = GetPercentage(this.numericUpDownX1);
                m_colorMap.VerticalValue2 = 3 - GetPercentage(this.numericUpDownX2);
            }
            else
            {
                // East-west bands: Y1 at 0.3 gives 3.7, in [3,4], and Y2 at 0.2 gives 1.2, in
                // [1,2].
                m_colorMap.VerticalValue1 = 4 - GetPercentage(this.numericUpDownY1);
                m_colorMap.VerticalValue2 = GetPercentage(this.numericUpDownY2) + 1;
            }

            // The as-cast yields null both for no selection and for the string placeholder.
            CrossSectionGeometry crossSection = this.listBoxCrossSections.SelectedItem as CrossSectionGeometry;
            if (crossSection != null)
            {
                m_colorMap.CrossSectionId = ((IGroupedItem)crossSection.CrossSectionFile).Id;
                m_colorMap.JsonPolyline = crossSection.GetJsonPolyline();
            }
            else
            {
                // JsonPolyline keeps whatever it held before; only the id marks that no cross
                // section is chosen.
                m_colorMap.CrossSectionId = -1;
            }            

            this.PropertyChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Position of the value within the range as a fraction: with range 100 to 300 and value
        /// 150, (150 − 100) / 200 = 0.25. An empty range returns 0, since the double division would
        /// give NaN.
        /// </summary>
        private double GetPercentage(NumericUpDown numericUpDown)
        {
            double max = Convert.ToDouble(numericUpDown.Maximum);
            double min = Convert.ToDouble(numericUpDown.Minimum);
            if (max == min)
            {
                return 0;
            }
            return (Convert.ToDouble(numericUpDown.Value) - min) / (max - min);
        }

        /// <summary>
        /// Maps a 0–100 track-bar position onto the up-down range: position 25 on a range of 100 to
        /// 300 gives 200 × 0.25 + 100 = 150. Setting Value raises ValueChanged when it differs,
        /// which drives the write-back.
        /// </summary>
        private void UpdateUpDownFromTrackBar(NumericUpDown numericUpDown, TrackBar trackBar)
        {
            decimal newValue = (numericUpDown.Maximum - numericUpDown.Minimum) * (Convert.ToDecimal(trackBar.Value) / 100) + numericUpDown.Minimum;

            // Clamping keeps the assignment inside the range, where NumericUpDown accepts it.
            if (newValue > numericUpDown.Maximum)
            {
                numericUpDown.Value = numericUpDown.Maximum;
            }
            else if (newValue < numericUpDown.Minimum)
            {
                numericUpDown.Value = numericUpDown.Minimum;
            }
            else
            {
                numericUpDown.Value = newValue;
            }
        }

        /// <summary>
        /// Maps an up-down value to a 0–100 track-bar position. Setting TrackBar.Value in code does
        /// not raise Scroll, so this does not feed back into UpdateUpDownFromTrackBar.
        /// </summary>
        private void UpdateTrackBarFromUpDown(NumericUpDown numericUpDown, TrackBar trackBar)
        {
            if (m_disableTrackBarUpdates)
            {
                return;
            }

            // An empty range would make the decimal division throw, so the bar is left where it
            // is.
            if (numericUpDown.Maximum == numericUpDown.Minimum)
            {
                return;
            }

            // The difference from Minimum is rounded before dividing: on a range of 100 to 300,
            // value 150.4 gives Round(50.4) = 50, then 50 / 200 × 100 = 25.
            decimal newValue = (Math.Round(numericUpDown.Value - numericUpDown.Minimum) / (numericUpDown.Maximum - numericUpDown.Minimum)) * 100;

            if (newValue > trackBar.Maximum)
            {
                trackBar.Value = trackBar.Maximum;
            }
            else if (newValue < trackBar.Minimum)
            {
                trackBar.Value = trackBar.Minimum;
            }
            else
            {
                // Convert.ToInt32 rounds the decimal to the nearest integer, with halves going to
                // the even neighbour.
                trackBar.Value = Convert.ToInt32(newValue);
            }
        }
    }
}
