/*
 * Dialog for editing a view's time range, its interval count and the look of the on-screen time
 * label. The constructor copies the given TimeSettings and SceneLabel into the controls and bounds
 * both date pickers so that start stays at least one day before end. The date handlers keep those
 * bounds and the interval maximum in step as either date changes. Nothing is written back until
 * OK, when ApplySettings copies every control into the same label and settings objects the caller
 * passed in, changing them in place; Cancel leaves them untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.DataManagement.SceneViewerModule.Geometries;
using GALMETRA.Common;
using GALMETRA.DataManagement.SceneViewerModule.Properties;

namespace GALMETRA.DataManagement.SceneViewerModule.Views
{
    public partial class TimeSettingsForm : Form
    {
        #region Fields

        SceneLabel m_timeLabel = null;
        Guid m_viewId;
        TimeSettings m_timeSettings = null;

        #endregion // End of Fields

        #region Constructors

        public TimeSettingsForm(Guid viewId, SceneLabel timeLabel, TimeSettings timeSettings, DateTime minDate, DateTime maxDate)
        {
            InitializeComponent();
            m_viewId = viewId;
            m_timeLabel = timeLabel;
            m_timeSettings = timeSettings;

            // Start is capped one day before maxDate and end is floored one day after minDate, so
            // the two pickers cannot hold the same day at the outset.
            dateTimePickerStart.MinDate = minDate;
            dateTimePickerStart.MaxDate = maxDate.AddDays(-1);
            // A stored start or end date outside these bounds makes DateTimePicker throw
            // ArgumentOutOfRangeException.
            dateTimePickerStart.Value = timeSettings.StartDate;

            dateTimePickerEnd.MaxDate = maxDate;
            dateTimePickerEnd.MinDate = minDate.AddDays(1);
            dateTimePickerEnd.Value = timeSettings.EndDate;
            
            // This is assigned before UpdateIntervalMaximum so that a count larger than the day
            // span is clamped to it; the stored count must first fit the designer's 1..500 range.
            numericUpDownIntervals.Value = timeSettings.Intervals;
            UpdateIntervalMaximum();
            // The handlers are attached only after the initial values are set, so loading the form
            // does not fire them.
            dateTimePickerStart.ValueChanged += dateTimePickerStart_CloseUp;
            dateTimePickerEnd.ValueChanged += dateTimePickerEnd_CloseUp;

            checkBoxVisible.Checked = timeLabel.Visible;
            numericUpDownTextSize.Value = Convert.ToDecimal(timeLabel.Size);
            // The three colour panels keep the chosen colours in their BackColor, and
            // ApplySettings later reads them back from there.
            panelTextColor.BackColor = timeLabel.Color;

            numericUpDownX.Value = Convert.ToDecimal(timeLabel.LayoutX);
            numericUpDownY.Value = Convert.ToDecimal(timeLabel.LayoutY);
            panelBackgroundColor.BackColor = timeLabel.BackgroundColor;
            panelOutlineColor.BackColor = timeLabel.OutlineColor;
            numericUpDownThickness.Value = Convert.ToDecimal(timeLabel.OutlineWidth);
        }

        #endregion // End of Constructors

        #region Methods

        /// <summary>
        /// Writes every control back into the label and time settings passed to the constructor,
        /// converting the decimal values to int.
        /// </summary>
        private void ApplySettings()
        {
            m_timeLabel.Visible = checkBoxVisible.Checked;
            m_timeLabel.Size = Convert.ToInt32(numericUpDownTextSize.Value);
            m_timeLabel.Color = panelTextColor.BackColor;

            m_timeLabel.LayoutX = Convert.ToInt32(numericUpDownX.Value);
            m_timeLabel.LayoutY = Convert.ToInt32(numericUpDownY.Value);
            m_timeLabel.BackgroundColor = panelBackgroundColor.BackColor;
            m_timeLabel.OutlineColor = panelOutlineColor.BackColor;
            m_timeLabel.OutlineWidth = Convert.ToInt32(numericUpDownThickness.Value);

            m_timeSettings.Intervals = Convert.ToInt32(numericUpDownIntervals.Value);
            m_timeSettings.StartDate = dateTimePickerStart.Value;
            m_timeSettings.EndDate = dateTimePickerEnd.Value;
        }

        /// <summary>
        /// Caps the interval count at the whole days between the two dates, so a span of 10.5 days
        /// gives 10, and lowers the current count if it exceeds the new cap.
        /// </summary>
        private void UpdateIntervalMaximum()
        {
            decimal savedValue = numericUpDownIntervals.Value;
            numericUpDownIntervals.Maximum = (dateTimePickerEnd.Value - dateTimePickerStart.Value).Days;

            if (savedValue > numericUpDownIntervals.Maximum)
            {
                numericUpDownIntervals.Value = numericUpDownIntervals.Maximum;
            }
        } 

        #endregion // End of Methods


        #region Event(s) Handling

        private void dialogButtonStripManager_CancelClicked(object sender, EventArgs e)
        {
            try
            {
                // Setting DialogResult closes the modal form with Cancel and leaves the label and
                // settings unchanged.
                this.DialogResult = DialogResult.Cancel;
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void dialogButtonStripManager_OkClicked(object sender, EventArgs e)
        {
            try
            {
                // ApplySettings runs before DialogResult is set, so if it throws, the dialog stays
                // open after the error is shown, and any fields already copied stay changed.
                ApplySettings();
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void panelTextColor_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // The dialog opens on the panel's current colour, and cancelling keeps that
                // colour.
                ColorDialog colorDialog = new ColorDialog();
                colorDialog.Color = panelTextColor.BackColor;
                if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    panelTextColor.BackColor = colorDialog.Color;
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void panelBackgroundColor_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                ColorDialog colorDialog = new ColorDialog();
                colorDialog.Color = panelBackgroundColor.BackColor;
                if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    panelBackgroundColor.BackColor = colorDialog.Color;
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void panelOutlineColor_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                ColorDialog colorDialog = new ColorDialog();
                colorDialog.Color = panelOutlineColor.BackColor;
                if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    panelOutlineColor.BackColor = colorDialog.Color;
                }
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void dateTimePickerStart_CloseUp(object sender, EventArgs e)
        {
            try
            {
                // The bounds are updated whenever the value changes, so dates picked from the
                // drop-down or typed into the picker both move the other picker's limit.
                dateTimePickerEnd.MinDate = dateTimePickerStart.Value.AddDays(1);
                // This runs after the end picker's minimum moves, because that move can push the
                // end date forward and change the day span.
                UpdateIntervalMaximum();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        private void dateTimePickerEnd_CloseUp(object sender, EventArgs e)
        {
            try
            {
                // Mirrors the start handler from the other side, keeping start at least one day
                // before the chosen end.
                dateTimePickerStart.MaxDate = dateTimePickerEnd.Value.AddDays(-1);
                UpdateIntervalMaximum();
            }
            catch (Exception exc)
            {
                Messaging.LogAndShowErrorMessage(exc);
            }
        }

        #endregion // End of Event(s) Handling
    }
}
