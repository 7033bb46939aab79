/*
 * Edits one PlotAxis in place through a WinForms panel built from six expandable group boxes:
 * general, title, scale, tick labels, grid lines and tick marks. SetAxis stores the axis in m_axis
 * and copies its values into the controls. It shows or hides sections by the axis Style and
 * DataType, using the ShowRange, ShowLogarithm, ShowUnit and ShowLabelRotation rules. After that,
 * each input handler writes its one value straight back into the same axis object, so changes
 * reach the axis as they are made. Text input is parsed, and where needed clamped; the last good
 * value is restored when parsing fails. Every handler catches exceptions and reports them through
 * Messaging. SetAxis must run before any handler or property is used, and ReloadAxis repeats it to
 * refresh the controls from the axis.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Controls.Forms;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.PlotModule.Plots;
using GALMETRA.DataManagement.PlotModule.Properties;
using Resources = GALMETRA.DataManagement.PlotModule.Properties.Resources;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings
{
    /// <summary>
    /// Control used to set axis settings
    /// </summary>
    public class AxisSettingsControl : UserControl
    {
        /// <summary>
        /// Axis which is currently set
        /// </summary>
        private PlotAxis m_axis;

        #region Designer fields

        /// <summary>
        /// Holds designer-created components; Dispose releases it only when disposing is true.
        /// </summary>
        private IContainer components;
        private CheckBox checkBoxShow;
        private Panel panelAxisBox;
        private Button buttonAxisColor;
        private TextBox textBoxMax;
        private TextBox textBoxMin;
        private Label label2;
        private Label label1;
        private CheckBox checkBoxLogarithmic;
        private Label labelUnit;
        private Button buttonUnit;
        private Panel panelUnit;
        /// <summary>
        /// Date range pickers; SetAxis shows this panel instead of panelNumericRange when the axis
        /// DataType is Date.
        /// </summary>
        private Panel panelDateTime;
        private Label label3;
        private Label label4;
        private DateTimePicker dateTimePickerTo;
        private DateTimePicker dateTimePickerFrom;
        /// <summary>
        /// Min/max text boxes for non-date axes; enabled only while the axis is not in Auto mode.
        /// </summary>
        private Panel panelNumericRange;
        private CheckBox checkBoxAuto;
        private CheckBox checkBoxShowTickLabels;
        private Button buttonTickLabelColor;
        private Panel panelTickLabelColor;
        private Label label7;
        /// <summary>
        /// Infragistics combo whose DataSource SetAxis switches between the date/time format list
        /// and the numeric format list, depending on the axis DataType.
        /// </summary>
        private UltraCombo comboBoxTickFormat;
        private ComboBox comboBoxMajorTimeUnit;
        private Label label14;
        private TextBox textBoxMajorTickInterval;
        private Label label15;
        private TextBox textBoxMinorTickInterval;
        private ComboBox comboBoxMinorTimeUnit;
        private Button buttonTickFont;
        private ComboBox comboBoxMinorLineStyle;
        private ComboBox comboBoxMajorLineStyle;
        private Button buttonMajorLineColor;
        private Button buttonMinorLineColor;
        private Panel panelMinorLineColor;
        private Panel panelMajorLineColor;
        private CheckBox checkBoxShowMajorLines;
        private CheckBox checkBoxShowMinorLines;
        private TextBox textBoxMinorLineThickness;
        private Label label11;
        private TextBox textBoxMajorLineThickness;
        private Label label10;
        private TextBox textBoxMinorTickThickness;
        private Label label12;
        private TextBox textBoxMajorTickThickness;
        private Label label13;
        private ComboBox comboBoxMinorTickLocation;
        private ComboBox comboBoxMajorTickLocation;
        private CheckBox checkBoxShowMajorTicks;
        private CheckBox checkBoxShowMinorTicks;
        private TextBox textBoxTitle;
        private CheckBox checkBoxAppendUnit;
        private Button buttonTitleFont;
        private CheckBox checkBoxShowTitle;
        private Button buttonTitleColor;
        private Panel panelTitleColor;
        private TextBox textBoxMajorTickLength;
        private Label label18;
        private TextBox textBoxMinorTickLength;
        private Label label19;
        private Label label21;
        private Label label20;
        private Panel panelMinorTicks;
        private Panel panelMajorTicks;
        private Panel panelMinorLines;
        private Panel panelMajorLines;
        private CheckBox checkBoxAutoTitle;
        private Panel panelMinorTickRange;
        private Panel panelMajorTickInterval;
        private Panel panelTitleText;
        private Panel panel1;
        private Panel panelTickLabelFormat;
        private TextBox textBoxRotation;
        private Label label16;
        private Panel panelTickFont;
        private Panel panelTickLabelRotation;
        private UltraExpandableGroupBox panelGeneral;
        private UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
        private UltraExpandableGroupBox panelTitle;
        private UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel2;
        private UltraExpandableGroupBox panelScale;
        private UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel3;
        private UltraExpandableGroupBox panelTickLabels;
        private UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel4;
        private UltraExpandableGroupBox panelGridLines;
        private UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel5;
        private UltraExpandableGroupBox panelTickOptions;
        private UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel6;
        private Panel panelTitleInternal;
        private Panel panelScaleInternal;
        private Panel panelTickLabelsInternal;
        private Panel panelGridLinesInternal;
        private Panel panelTickMarksInternal;
        /// <summary>
        /// Holds the major and minor tick interval inputs; it is enabled only when the axis is
        /// neither Auto nor Logarithmic, a rule kept the same in SetAxis,
        /// CheckBoxAuto_CheckedChanged and CheckBoxLogarithmic_CheckedChanged.
        /// </summary>
        private Panel panelTickMarks;
        private TextBox textBoxLineThickness;
        private Label label5;
        private Panel panelAxis;

        #endregion

        #region Properties
        /// <summary>
        /// True when the unit picker should appear: never for a locked unit or a Date axis, and
        /// never for the ForcedRange, Detection, Schoeller or Label styles. Like the other
        /// properties, it reads m_axis without a null check, so SetAxis must have run first.
        /// </summary>
        public bool ShowUnit
        {
            get
            {
                if (m_axis.LockUnit || m_axis.DataType == AxisType.Date)
                    return false;

                if (m_axis.Style == AxisStyle.ForcedRange ||
                    m_axis.Style == AxisStyle.Detection ||
                    m_axis.Style == AxisStyle.Schoeller ||
                    m_axis.Style == AxisStyle.Label)
                    return false;

                return true;
            }
        }
        /// <summary>
        /// Logarithmic scaling is offered only where a range is offered at all, so ShowRange is
        /// checked first. Date axes and the ForcedRange, Detection, Radial, Pie and Stiff styles
        /// then rule it out.
        /// </summary>
        public bool ShowLogarithm
        {
            get
            {
                if (!ShowRange)
                    return false;

                if (m_axis.DataType == AxisType.Date)
                    return false;

                if (m_axis.Style == AxisStyle.ForcedRange ||
                    m_axis.Style == AxisStyle.Detection ||
                    m_axis.Style == AxisStyle.Radial ||
                    m_axis.Style == AxisStyle.Pie ||
                    m_axis.Style == AxisStyle.Stiff)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Decides whether the Scale group appears. It is false for the nine listed styles and for
        /// any String axis; for example, a Date axis with Style Radial passes both checks and
        /// returns true.
        /// </summary>
        public bool ShowRange
        {
            get
            {
                if (m_axis.Style == AxisStyle.Detection || 
                    m_axis.Style == AxisStyle.Piper || 
                    m_axis.Style == AxisStyle.Pie ||
                    m_axis.Style == AxisStyle.Schoeller ||
                    m_axis.Style == AxisStyle.Parameter ||
                    m_axis.Style == AxisStyle.ForcedRange || 
                    m_axis.Style == AxisStyle.CIndex || 
                    m_axis.Style == AxisStyle.SIndex || 
                    m_axis.Style == AxisStyle.Label)
                    return false;

                if (m_axis.DataType == AxisType.String)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// False when the axis Style appears in the array, which hides the tick label rotation
        /// input; any other style shows it.
        /// </summary>
        public bool ShowLabelRotation
        {
            get
            {
                return !new[]
                    {
                        AxisStyle.Piper, 
                        AxisStyle.Piper, 
                        AxisStyle.Stiff, 
                        AxisStyle.Radial,
                        AxisStyle.Parameter
                    }.Contains(m_axis.Style);
            }
        }

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public AxisSettingsControl()
        {
            // Must come first, because the combo boxes and pickers filled below are created here.
            InitializeComponent();

            // Both time-unit combos get every DateComponent value. The handlers later cast
            // SelectedItem back to DateComponent, which holds because these DropDownList combos
            // contain nothing else.
            foreach (var unit in Enum.GetValues(typeof (DateComponent)))
            {
                comboBoxMajorTimeUnit.Items.Add(unit);
                comboBoxMinorTimeUnit.Items.Add(unit);
            }

            //  Add line style values to the combo boxes
            foreach (var dashStyle in Enum.GetValues(typeof (System.Drawing.Drawing2D.DashStyle)))
            {
                // DashStyle.Custom is left out of the line style lists, so a grid line can only be
                // set to one of the predefined dash patterns.
                if ((System.Drawing.Drawing2D.DashStyle) dashStyle != System.Drawing.Drawing2D.DashStyle.Custom)
                {
                    comboBoxMajorLineStyle.Items.Add(dashStyle);
                    comboBoxMinorLineStyle.Items.Add(dashStyle);
                }
            }

            //  Add tick locations
            foreach (var dashStyle in Enum.GetValues(typeof (TickLocation)))
            {
                comboBoxMajorTickLocation.Items.Add(dashStyle);
                comboBoxMinorTickLocation.Items.Add(dashStyle);
            }

            // The pickers use DateTimePickerFormat.Custom, set in InitializeComponent, so this
            // culture-dependent full date-time pattern is what they display.
            dateTimePickerFrom.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern;
            dateTimePickerTo.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern;
        }

        /// <summary>
        /// Reload the current axis
        /// </summary>
        public void ReloadAxis()
        {
            // Re-runs the whole of SetAxis on the stored axis. Use it to refresh every control
            // after the axis was changed elsewhere.
            SetAxis(m_axis);
        }

        /// <summary>
        /// Set axis
        /// </summary>
        /// <param name="axis"></param>
        public void SetAxis(PlotAxis axis)
        {
            // Stored first, because the Show* properties and every handler fired by the
            // assignments below read m_axis. Setting Checked, Value or SelectedItem here raises
            // the matching change events when the value differs, and those handlers write the same
            // value back into the axis.
            m_axis = axis;

            // Pie axes get no general section (visibility, color, line thickness).
            panelGeneral.Visible = m_axis.Style != AxisStyle.Pie;
            checkBoxShow.Checked = m_axis.Show;
            panelAxisBox.BackColor = m_axis.Color;
            textBoxLineThickness.Text = m_axis.Thickness.ToString();
            // The null-conditional leaves the label empty for unitless axes instead of throwing.
            labelUnit.Text = m_axis.Unit?.ShortName;

            panelTitle.Visible = m_axis.Style != AxisStyle.Parameter;

            // The Scale group and everything filled inside this block depend on ShowRange, so
            // non-range axes skip the range, interval and format-list setup entirely.
            panelScale.Visible = ShowRange;
            if (ShowRange)
            {
                #region Scale settings

                // Both range panels are hidden first; the Date or numeric branch below then shows
                // the one that applies.
                panelDateTime.Visible = false;
                panelNumericRange.Visible = false;
                checkBoxAuto.Checked = m_axis.Auto;
                checkBoxLogarithmic.Visible = ShowLogarithm;
                checkBoxLogarithmic.Checked = m_axis.Logarithmic;
                // Discontinuous axes hide the interval inputs entirely; for other axes they stay
                // greyed out while Auto or Logarithmic is set.
                panelTickMarks.Visible = m_axis.Style != AxisStyle.Discontinuous;
                panelTickMarks.Enabled = !m_axis.Auto && !m_axis.Logarithmic;


                // Date axes store Min and Max as DateTime tick counts, the unit that
                // DateTimePickerFrom/To_ValueChanged write back.
                if (m_axis.DataType == AxisType.Date)
                {
                    panelDateTime.Visible = true;
                    panelNumericRange.Visible = false;

                    if (!m_axis.Auto)
                        panelDateTime.Enabled = true;

                    comboBoxMajorTimeUnit.Visible = true;
                    comboBoxMinorTimeUnit.Visible = true;
                    // These assignments raise SelectedIndexChanged, whose handlers write the same
                    // granularity back into the tick marks.
                    comboBoxMajorTimeUnit.SelectedItem = m_axis.MajorTickMarks.Granularity;
                    comboBoxMinorTimeUnit.SelectedItem = m_axis.MinorTickMarks.Granularity;

                    // Builds one list from the date, date-time and time format lists, in that
                    // order, then drops entries whose Format is blank.
                    var dateFormats = UtilDisplayFormat.GetDefaultListOfDateFormats();
                    dateFormats.AddRange(UtilDisplayFormat.GetDefaultListOfDateTimeFormats());
                    dateFormats.AddRange(UtilDisplayFormat.GetDefaultListOfTimeFormats());
                    // Walks backwards so that RemoveAt does not shift the indices still to be
                    // visited.
                    for (var i = dateFormats.Count - 1; i >= 0; i--)
                        if (string.IsNullOrWhiteSpace(dateFormats[i].Format))
                            dateFormats.RemoveAt(i);

                    comboBoxTickFormat.DataSource = dateFormats;

                    // Min is converted to a long tick count. A value of 0 yields
                    // DateTime.MinValue, which is earlier than the picker's MinDate, so Today is
                    // shown instead; assigning an out-of-range Value would throw.
                    var date = new DateTime(Convert.ToInt64(m_axis.Min));
                    dateTimePickerFrom.Value = date < dateTimePickerFrom.MinDate ? DateTime.Today : date;
                    date = new DateTime(Convert.ToInt64(m_axis.Max));
                    dateTimePickerTo.Value = date < dateTimePickerTo.MinDate ? DateTime.Today : date;
                    // Keeps From before To. For example, if both resolve to Today, To moves one
                    // day later, and the resulting ValueChanged event stores that new Max in the
                    // axis.
                    if (dateTimePickerFrom.Value >= dateTimePickerTo.Value)
                        dateTimePickerTo.Value = dateTimePickerTo.Value.AddDays(1);

                }
                else
                {
                    comboBoxMajorTimeUnit.Visible = false;
                    comboBoxMinorTimeUnit.Visible = false;
                    // Max stays editable on Radial axes while Min is disabled and the minor
                    // interval row is hidden.
                    panelNumericRange.Visible = m_axis.Style != AxisStyle.ForcedRange && m_axis.Style != AxisStyle.Schoeller;
                    textBoxMin.Enabled = m_axis.Style != AxisStyle.Radial;
                    panelMinorTickRange.Visible = m_axis.Style != AxisStyle.Radial;

                    panelNumericRange.Enabled = !m_axis.Auto;
                    // Shown with the current culture's formatting, the same culture float.TryParse
                    // uses when the box is validated.
                    textBoxMin.Text = m_axis.Min.ToString();
                    textBoxMax.Text = m_axis.Max.ToString();

                    // Numeric axes get the numeric format list; passing false is what
                    // GetDefaultListOfNumericFormats receives here, and its meaning lies in that
                    // helper.
                    comboBoxTickFormat.DataSource = UtilDisplayFormat.GetDefaultListOfNumericFormats(false);
                }

                comboBoxTickFormat.Visible = m_axis.Style != AxisStyle.Parameter;

                // Intervals are shown for both Date and numeric axes; for Date axes they count in
                // the granularity chosen in the time-unit combos.
                textBoxMinorTickInterval.Text = m_axis.MinorTickMarks.Interval.ToString();
                textBoxMajorTickInterval.Text = m_axis.MajorTickMarks.Interval.ToString();

                #endregion
            }

            #region Tick label settings

            checkBoxShowTickLabels.Checked = m_axis.TickLabels.Show;
            panelTickLabelColor.BackColor = m_axis.TickLabels.Color;
            
            // Set after the DataSource, so the axis format text is what remains displayed even
            // when it is not one of the listed entries.
            comboBoxTickFormat.Text = m_axis.TickLabels.Format;
            panelTickLabels.Visible = m_axis.Style != AxisStyle.Pie;
            panelTickLabelFormat.Visible = m_axis.Style != AxisStyle.Schoeller && m_axis.Style != AxisStyle.Parameter;

            // Shows the stored rotation; TextBoxRotation_Validated keeps it within -359..359.
            textBoxRotation.Text = m_axis.TickLabels.Rotation.ToString();
            panelTickLabelRotation.Visible = ShowLabelRotation;

            panelTickLabelFormat.Visible = m_axis.Style != AxisStyle.Label;
            
            #endregion

            #region Gridline settings

            // Grid line options are hidden for six styles; the minor-line row below has its own
            // rule.
            panelGridLines.Visible = m_axis.Style != AxisStyle.Detection && 
                m_axis.Style != AxisStyle.Radial && 
                m_axis.Style != AxisStyle.Pie &&
                m_axis.Style != AxisStyle.Stiff &&
                m_axis.Style != AxisStyle.Parameter &&
                m_axis.Style != AxisStyle.Label;

            checkBoxShowMajorLines.Checked = m_axis.MajorGridLines.Show;
            panelMajorLineColor.BackColor = m_axis.MajorGridLines.Color;
            // The stored DashStyle is matched against the combo items; Custom is never among them.
            comboBoxMajorLineStyle.SelectedItem = m_axis.MajorGridLines.Style;
            textBoxMajorLineThickness.Text = m_axis.MajorGridLines.Thickness.ToString();

            // Minor grid lines are not offered for Piper, Discontinuous or Schoeller axes, nor
            // while the axis is logarithmic.
            panelMinorLines.Visible = m_axis.Style != AxisStyle.Piper && m_axis.Style != AxisStyle.Discontinuous && !m_axis.Logarithmic && m_axis.Style != AxisStyle.Schoeller;
            checkBoxShowMinorLines.Checked = m_axis.MinorGridLines.Show;
            panelMinorLineColor.BackColor = m_axis.MinorGridLines.Color;
            comboBoxMinorLineStyle.SelectedItem = m_axis.MinorGridLines.Style;
            textBoxMinorLineThickness.Text = m_axis.MinorGridLines.Thickness.ToString();

            
            #endregion

            #region Tick options

            // Tick mark options are hidden for five styles; the minor tick row below has a
            // separate rule.
            panelTickOptions.Visible = m_axis.Style != AxisStyle.Piper &&
                m_axis.Style != AxisStyle.Radial &&
                m_axis.Style != AxisStyle.Pie &&
                m_axis.Style != AxisStyle.Parameter &&
                m_axis.Style != AxisStyle.Label;

            checkBoxShowMajorTicks.Checked = m_axis.MajorTickMarks.Show;
            comboBoxMajorTickLocation.SelectedItem = m_axis.MajorTickMarks.Location;
            textBoxMajorTickLength.Text = m_axis.MajorTickMarks.Length.ToString();
            textBoxMajorTickThickness.Text = m_axis.MajorTickMarks.Thickness.ToString();

            // Minor tick options are additionally hidden for Detection, Discontinuous and
            // Schoeller axes.
            panelMinorTicks.Visible = m_axis.Style != AxisStyle.Detection && m_axis.Style != AxisStyle.Discontinuous && m_axis.Style != AxisStyle.Schoeller;
            checkBoxShowMinorTicks.Checked = m_axis.MinorTickMarks.Show;
            comboBoxMinorTickLocation.SelectedItem = m_axis.MinorTickMarks.Location;
            textBoxMinorTickThickness.Text = m_axis.MinorTickMarks.Thickness.ToString();
            textBoxMinorTickLength.Text = m_axis.MinorTickMarks.Length.ToString();
            #endregion

            // For Radial, Pie and Piper axes this group configures labels rather than a title, so
            // the header changes and the text box and auto-title toggle are hidden.
            if (m_axis.Style == AxisStyle.Radial || m_axis.Style == AxisStyle.Pie || m_axis.Style == AxisStyle.Piper)
            {
                checkBoxAutoTitle.Visible = false;
                panelTitleText.Visible = false;
                panelTitle.Text = Resources.Labels;
            }
            else if (m_axis.Style == AxisStyle.Aggregate)
            {
                checkBoxAutoTitle.Visible = false;
                // If this changes the checkbox, CheckBoxAutoTitle_CheckedChanged sets
                // AxisTitle.Auto to false on the axis. The read-back at the end of the title
                // region then also yields false, so Aggregate axes always keep a manual title.
                checkBoxAutoTitle.Checked = false;
                panelTitleText.Visible = true;
                panelTitle.Text = Resources.Title;
            }
            else
            {
                checkBoxAutoTitle.Visible = true;
                panelTitleText.Visible = true;
                panelTitle.Text = Resources.Title;
            }
            #region Axis title settings
            
            textBoxTitle.Text = m_axis.AxisTitle.Text;
            checkBoxShowTitle.Checked = m_axis.AxisTitle.Show;
            // A title generated automatically cannot be typed over;
            // CheckBoxAutoTitle_CheckedChanged keeps this in step afterwards.
            textBoxTitle.Enabled = !m_axis.AxisTitle.Auto;
            checkBoxAppendUnit.Checked = m_axis.AxisTitle.AppendUnit;
            // Appending the unit needs a visible unit, and is also not offered for Radial, Pie or
            // Piper axes.
            checkBoxAppendUnit.Visible = ShowUnit && 
                m_axis.Style != AxisStyle.Radial && 
                m_axis.Style != AxisStyle.Pie && 
                m_axis.Style != AxisStyle.Piper;
            panelUnit.Visible = ShowUnit;

            panelTitleColor.BackColor = m_axis.AxisTitle.Color;
            // Set last in the title region, so its CheckedChanged handler sees the axis already
            // loaded and only re-applies the same Auto value and text box enablement.
            checkBoxAutoTitle.Checked = m_axis.AxisTitle.Auto;
            #endregion


            // Each group box takes its inner panel's current height plus a fixed 24, so the group
            // follows its inner panel's current height after the visibility changes above.
            panelTitle.Size = new Size(panelTitle.Width, panelTitleInternal.Height + 24);
            panelScale.Size = new Size(panelScale.Width, panelScaleInternal.Height + 24);
            panelTickLabels.Size = new Size(panelTickLabels.Width, panelTickLabelsInternal.Height + 24);
            panelGridLines.Size = new Size(panelGridLines.Width, panelGridLinesInternal.Height + 24);
            panelTickOptions.Size = new Size(panelTickOptions.Width, panelTickMarksInternal.Height + 24);
        }

        /// <summary>
        /// The swatch panel and the axis color change together only when the dialog returns OK;
        /// Cancel leaves both as they were.
        /// </summary>
        private void ButtonAxisColor_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog opens on the current axis color, so confirming without a change
                // stores the same color.
                using (var colorDialog = new Infragistics.UltraColorDialog
                {
                    Color = m_axis.Color,
                    StartPosition = FormStartPosition.CenterParent
                })
                {
                    if (colorDialog.ShowDialog() == DialogResult.OK)
                    {
                        m_axis.Color = colorDialog.Color;
                        panelAxisBox.BackColor = colorDialog.Color;
                    }
                }
            }
            catch (Exception ex)
            {
                // Like every handler here, it logs and shows the exception instead of letting it
                // escape the WinForms event.
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxShow_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Also runs when SetAxis sets Checked to a different value, writing back the value
                // just read from the axis.
                m_axis.Show = checkBoxShow.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonUnit_Click(object sender, EventArgs e)
        {
            try
            {
                // Unitless axes cannot pick a unit, since the picker needs the unit's category;
                // the user is told why and nothing changes.
                if (m_axis.Unit == null)
                {
                    Messaging.ShowInformationMessage(GALMETRA.DataManagement.PlotModule.Properties.Resources.ParametersAreUnitless);
                    return;
                }
                // The picker is limited to the category of the current unit, so a new choice stays
                // convertible within the same kind of quantity.
                using (var unitPicker = new UnitPickerForm(UnitManager.GetUnitCategory(m_axis.Unit.CategoryId)))
                {
                    unitPicker.LockCategory = true;
                    unitPicker.ShowGhostUnits = true;
                    if (unitPicker.ShowDialog() == DialogResult.OK)
                    {
                        m_axis.Unit = unitPicker.SelectedUnit;
                    }
                }
                // Refreshed whether or not the dialog was confirmed; after Cancel it shows the
                // unchanged unit.
                labelUnit.Text = m_axis.Unit.ShortName;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Runs once the Min box has lost focus and passed validation. Parsed text becomes the new
        /// Min, and unparseable text, including an empty box, is replaced by the stored Min.
        /// </summary>
        private void TextBoxMin_Validated(object sender, EventArgs e)
        {
            try
            {
                float min;

                if (float.TryParse(textBoxMin.Text, out min))
                {
                    m_axis.Min = min;

                    // Keeps Min below Max by moving Max. For example, Min 10 with Max 5 sets Max
                    // to 11 and updates its box.
                    if (m_axis.Min >= m_axis.Max)
                    {
                        m_axis.Max = m_axis.Min + 1;
                        textBoxMax.Text = m_axis.Max.ToString();
                    }
                }
                else
                    textBoxMin.Text = m_axis.Min.ToString();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Toggling log scale re-applies the tick interval enablement rule and the minor grid line
        /// visibility without a full SetAxis.
        /// </summary>
        private void CheckBoxLogarithmic_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.Logarithmic = checkBoxLogarithmic.Checked;

                panelTickMarks.Enabled = !m_axis.Auto && !m_axis.Logarithmic;
                panelMinorLines.Visible = m_axis.Style != AxisStyle.Piper && m_axis.Style != AxisStyle.Discontinuous && !m_axis.Logarithmic;

            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Runs when the format combo lays out its grid. The Type and Format columns are hidden,
        /// leaving the other FieldFormat columns for the user to choose from.
        /// </summary>
        private void ComboBoxFormat_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                var UIFormat = new UtilDisplayFormat.FieldFormat();

                //  Hide columns
                var propertyName = ReflectionHelper.GetPropertyName(() => UIFormat.Type);
                // Columns are found by the property names that ReflectionHelper.GetPropertyName
                // reads from the lambdas on a throwaway FieldFormat.
                e.Layout.Bands[0].Columns[propertyName].Hidden = true;
                propertyName = ReflectionHelper.GetPropertyName(() => UIFormat.Format);
                e.Layout.Bands[0].Columns[propertyName].Hidden = true;

                e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
                e.Layout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            }
            catch (Exception ex)
            {
                Messaging.ShowErrorMessage(ex);
            }
            finally
            {
                // The finally block restores the cursor even when hiding a column throws.
                Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Auto mode disables manual range entry for both numeric and date ranges, and also
        /// disables the tick interval inputs.
        /// </summary>
        private void CheckBoxAuto_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.Auto = checkBoxAuto.Checked;

                panelNumericRange.Enabled = !m_axis.Auto;
                panelDateTime.Enabled = !m_axis.Auto;
                panelTickMarks.Enabled = !m_axis.Auto && !m_axis.Logarithmic;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Mirror of TextBoxMin_Validated, but a clash moves Min instead. For example, Max 3 with
        /// Min 7 sets Min to 2 and updates its box.
        /// </summary>
        private void TextBoxMax_Validated(object sender, EventArgs e)
        {
            try
            {
                float max;
                if (float.TryParse(textBoxMax.Text, out max))
                {
                    m_axis.Max = max;

                    if (m_axis.Min >= m_axis.Max)
                    {
                        m_axis.Min = m_axis.Max - 1;
                        textBoxMin.Text = m_axis.Min.ToString();
                    }
                }
                else
                    textBoxMax.Text = m_axis.Max.ToString();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonTickLabelColor_Click(object sender, EventArgs e)
        {
            try
            {
                using (var colorDialog = new Infragistics.UltraColorDialog
                {
                    Color = m_axis.TickLabels.Color,
                    StartPosition = FormStartPosition.CenterParent
                })
                {
                    if (colorDialog.ShowDialog() == DialogResult.OK)
                    {
                        m_axis.TickLabels.Color = colorDialog.Color;
                        panelTickLabelColor.BackColor = colorDialog.Color;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxShowTickLabels_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.TickLabels.Show = checkBoxShowTickLabels.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Stores whatever text the combo shows, whether it was picked from the list or typed.
        /// </summary>
        private void ComboBoxTickFormat_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.TickLabels.Format = comboBoxTickFormat.Text;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Min receives the picked value's Ticks, the same unit SetAxis turns back into a DateTime.
        /// Because SetAxis assigns Value, this also fires while an axis is being loaded.
        /// </summary>
        private void DateTimePickerFrom_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.Min = dateTimePickerFrom.Value.Ticks;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Stores the To picker as a tick count in Max. It also runs when SetAxis adds a day to
        /// keep To after From.
        /// </summary>
        private void DateTimePickerTo_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.Max = dateTimePickerTo.Value.Ticks;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Accepts only positive numbers. For example, "0", "-2" or "abc" restore the stored
        /// interval, while "2.5" is kept as is on a numeric axis.
        /// </summary>
        private void TextBoxMinorTickInterval_Validated(object sender, EventArgs e)
        {
            try
            {
                float interval;
                if (float.TryParse(textBoxMinorTickInterval.Text, out interval) && interval > 0)
                {
                    //  If axis is datetime, interval has to be at least 1 day
                    if (m_axis.DataType == AxisType.Date && interval < 1)
                    {
                        textBoxMinorTickInterval.Text = "1";
                        m_axis.MinorTickMarks.Interval = 1;
                    }
                    else
                        m_axis.MinorTickMarks.Interval = interval;
                }
                else
                    textBoxMinorTickInterval.Text = m_axis.MinorTickMarks.Interval.ToString();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Same rules as the minor interval: non-positive or unparseable input restores the stored
        /// value, and Date axes raise values below 1 to 1.
        /// </summary>
        private void TextBoxMajorTickInterval_Validated(object sender, EventArgs e)
        {
            try
            {
                float interval;
                if (float.TryParse(textBoxMajorTickInterval.Text, out interval) && interval > 0)
                {
                    //  If axis is datetime, interval has to be at least 1 day
                    if (m_axis.DataType == AxisType.Date && interval < 1)
                    {
                        textBoxMajorTickInterval.Text = "1";
                        m_axis.MajorTickMarks.Interval = 1;
                    }
                    else
                        m_axis.MajorTickMarks.Interval = interval;
                }
                else
                    textBoxMajorTickInterval.Text = m_axis.MajorTickMarks.Interval.ToString();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxMajorTimeUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Safe to cast because the combo contains only DateComponent values; SetAxis
                // assignments also arrive here.
                m_axis.MajorTickMarks.Granularity = (DateComponent) comboBoxMajorTimeUnit.SelectedItem;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxMinorTimeUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.MinorTickMarks.Granularity = (DateComponent) comboBoxMinorTimeUnit.SelectedItem;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonTickFont_Click(object sender, EventArgs e)
        {
            try
            {
                // The font dialog opens on the current tick label font; there is no swatch to
                // update, so only the axis changes when the dialog returns OK.
                using (var fontDialog = new FontDialog {Font = m_axis.TickLabels.Font})
                    if (fontDialog.ShowDialog() == DialogResult.OK)
                        m_axis.TickLabels.Font = fontDialog.Font;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonMajorLineColor_Click(object sender, EventArgs e)
        {
            try
            {
                using (var colorDialog = new Infragistics.UltraColorDialog
                {
                    Color = m_axis.MajorGridLines.Color,
                    StartPosition = FormStartPosition.CenterParent
                })
                {
                    if (colorDialog.ShowDialog() == DialogResult.OK)
                    {
                        m_axis.MajorGridLines.Color = colorDialog.Color;
                        panelMajorLineColor.BackColor = colorDialog.Color;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonMinorLineColor_Click(object sender, EventArgs e)
        {
            try
            {
                using (var colorDialog = new Infragistics.UltraColorDialog
                {
                    Color = m_axis.MinorGridLines.Color,
                    StartPosition = FormStartPosition.CenterParent
                })
                {
                    if (colorDialog.ShowDialog() == DialogResult.OK)
                    {
                        m_axis.MinorGridLines.Color = colorDialog.Color;
                        panelMinorLineColor.BackColor = colorDialog.Color;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxShowMajorLines_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.MajorGridLines.Show = checkBoxShowMajorLines.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxShowMinorLines_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.MinorGridLines.Show = checkBoxShowMinorLines.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxMajorLineStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The cast holds because the combo lists only DashStyle values, with Custom left
                // out.
                m_axis.MajorGridLines.Style = (System.Drawing.Drawing2D.DashStyle) comboBoxMajorLineStyle.SelectedItem;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxMinorLineStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.MinorGridLines.Style = (System.Drawing.Drawing2D.DashStyle) comboBoxMinorLineStyle.SelectedItem;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxMajorLineThickness_Validated(object sender, EventArgs e)
        {
            try
            {
                // Grid line thickness is kept between 1 and 20. Input outside that range is
                // clamped, and unparseable input keeps the stored thickness.
                m_axis.MajorGridLines.Thickness = ValidateNumericText(textBoxMajorLineThickness, 1, 20, m_axis.MajorGridLines.Thickness);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxMinorLineThickness_Validated(object sender, EventArgs e)
        {
            try
            {
                m_axis.MinorGridLines.Thickness = ValidateNumericText(textBoxMinorLineThickness, 1, 20, m_axis.MinorGridLines.Thickness);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxShowMajorTicks_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.MajorTickMarks.Show = checkBoxShowMajorTicks.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxMajorTickLength_Validated(object sender, EventArgs e)
        {
            try
            {
                // Tick lengths allow up to 50, a wider range than the 1 to 20 used for
                // thicknesses.
                m_axis.MajorTickMarks.Length = ValidateNumericText(textBoxMajorTickLength, 1, 50, m_axis.MajorTickMarks.Length);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxMajorTickThickness_Validated(object sender, EventArgs e)
        {
            try
            {
                m_axis.MajorTickMarks.Thickness = ValidateNumericText(textBoxMajorTickThickness, 1, 20,
                    m_axis.MajorTickMarks.Thickness);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxMajorTickLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The cast holds because the combo lists only TickLocation values, added in the
                // constructor.
                m_axis.MajorTickMarks.Location = (TickLocation) comboBoxMajorTickLocation.SelectedItem;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxShowMinorTicks_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.MinorTickMarks.Show = checkBoxShowMinorTicks.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxMinorTickLength_Validated(object sender, EventArgs e)
        {
            try
            {
                m_axis.MinorTickMarks.Length = ValidateNumericText(textBoxMinorTickLength, 1, 50, m_axis.MinorTickMarks.Length);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxMinorTickThickness_Validated(object sender, EventArgs e)
        {
            try
            {
                m_axis.MinorTickMarks.Thickness = ValidateNumericText(textBoxMinorTickThickness, 1, 20, m_axis.MinorTickMarks.Thickness);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ComboBoxMinorTickLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.MinorTickMarks.Location = (TickLocation) comboBoxMinorTickLocation.SelectedItem;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxShowTitle_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.AxisTitle.Show = checkBoxShowTitle.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonTitleFont_Click(object sender, EventArgs e)
        {
            try
            {
                using (var fontDialog = new FontDialog {Font = m_axis.AxisTitle.Font})
                    if (fontDialog.ShowDialog() == DialogResult.OK)
                        m_axis.AxisTitle.Font = fontDialog.Font;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void ButtonTitleColor_Click(object sender, EventArgs e)
        {
            try
            {
                using (var colorDialog = new Infragistics.UltraColorDialog
                {
                    Color = m_axis.AxisTitle.Color,
                    StartPosition = FormStartPosition.CenterParent
                })
                {
                    if (colorDialog.ShowDialog() == DialogResult.OK)
                    {
                        m_axis.AxisTitle.Color = colorDialog.Color;
                        panelTitleColor.BackColor = colorDialog.Color;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxAppendUnit_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_axis.AxisTitle.AppendUnit = checkBoxAppendUnit.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void CheckBoxAutoTitle_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The text box is disabled while the title is automatic and re-enabled for manual
                // entry.
                m_axis.AxisTitle.Auto = checkBoxAutoTitle.Checked;
                textBoxTitle.Enabled = !m_axis.AxisTitle.Auto;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxTitle_Validated(object sender, EventArgs e)
        {
            try
            {
                // Copies the text as typed, including an empty string.
                m_axis.AxisTitle.Text = textBoxTitle.Text;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void TextBoxRotation_Validated(object sender, EventArgs e)
        {       
            try
            {
                int rotation;
                // Parsed values are reduced with %, which keeps the sign. For example, 725 is
                // stored as 5 and -400 as -40; unparseable text restores the stored rotation.
                if (int.TryParse(textBoxRotation.Text, out rotation))
                    m_axis.TickLabels.Rotation = rotation % 360;
                else
                    textBoxRotation.Text = m_axis.TickLabels.Rotation.ToString();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Parses the box with the current culture and clamps the result to [min, max], rewriting
        /// the box when it clamps. For example, with min 1 and max 20, "35" returns 20 and shows
        /// "20", "0.5" returns 1, and "abc" or an empty box returns oldValue and shows it again.
        /// </summary>
        private float ValidateNumericText(TextBox textBox, float min, float max, float oldValue)
        {
            float result;
            if (float.TryParse(textBox.Text, out result))
            {
                if (result < min)
                {
                    result = min;
                    textBox.Text = $"{min}";
                }
                if (result > max)
                {
                    result = max;
                    textBox.Text = $"{max}";
                }
                return result;
            }
            textBox.Text = $"{oldValue}";
            return oldValue;
        }

        private void TextBoxLineThickness_Validated(object sender, EventArgs e)
        {
            try
            {
                float thickness;
                // Accepts any value that float.TryParse reads, with no clamp, unlike the thickness
                // boxes that go through ValidateNumericText.
                if (float.TryParse(textBoxLineThickness.Text, out thickness))
                    m_axis.Thickness = thickness;
                else
                    textBoxLineThickness.Text = m_axis.Thickness.ToString();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Creates and nests every control, applies the localized layout from the resource manager,
        /// and wires each input to its handler. Each group box holds an inner panel, and SetAxis
        /// reads those panels' heights to size the groups. Layout is suspended across the whole
        /// build and resumed at the end, so the nested panels lay out once the tree is complete.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(AxisSettingsControl));
            var appearance1 = new Infragistics.Win.Appearance();
            var appearance2 = new Infragistics.Win.Appearance();
            var appearance3 = new Infragistics.Win.Appearance();
            var appearance4 = new Infragistics.Win.Appearance();
            var appearance5 = new Infragistics.Win.Appearance();
            var appearance6 = new Infragistics.Win.Appearance();
            var appearance7 = new Infragistics.Win.Appearance();
            var appearance8 = new Infragistics.Win.Appearance();
            var appearance9 = new Infragistics.Win.Appearance();
            var appearance10 = new Infragistics.Win.Appearance();
            var appearance11 = new Infragistics.Win.Appearance();
            var appearance12 = new Infragistics.Win.Appearance();
            checkBoxShow = new CheckBox();
            panelAxisBox = new Panel();
            buttonAxisColor = new Button();
            panelNumericRange = new Panel();
            label1 = new Label();
            textBoxMax = new TextBox();
            label2 = new Label();
            textBoxMin = new TextBox();
            checkBoxLogarithmic = new CheckBox();
            labelUnit = new Label();
            buttonUnit = new Button();
            panelUnit = new Panel();
            panelDateTime = new Panel();
            label3 = new Label();
            label4 = new Label();
            dateTimePickerTo = new DateTimePicker();
            dateTimePickerFrom = new DateTimePicker();
            checkBoxAuto = new CheckBox();
            panelTickLabelFormat = new Panel();
            comboBoxTickFormat = new UltraCombo();
            label7 = new Label();
            panelTickLabelRotation = new Panel();
            label16 = new Label();
            textBoxRotation = new TextBox();
            panelTickFont = new Panel();
            buttonTickFont = new Button();
            buttonTickLabelColor = new Button();
            panelTickLabelColor = new Panel();
            checkBoxShowTickLabels = new CheckBox();
            panelMinorTickRange = new Panel();
            textBoxMinorTickInterval = new TextBox();
            comboBoxMinorTimeUnit = new ComboBox();
            label15 = new Label();
            panelMajorTickInterval = new Panel();
            label14 = new Label();
            textBoxMajorTickInterval = new TextBox();
            comboBoxMajorTimeUnit = new ComboBox();
            panelMinorLines = new Panel();
            checkBoxShowMinorLines = new CheckBox();
            panelMinorLineColor = new Panel();
            textBoxMinorLineThickness = new TextBox();
            buttonMinorLineColor = new Button();
            label11 = new Label();
            comboBoxMinorLineStyle = new ComboBox();
            panelMajorLines = new Panel();
            checkBoxShowMajorLines = new CheckBox();
            panelMajorLineColor = new Panel();
            buttonMajorLineColor = new Button();
            label10 = new Label();
            textBoxMajorLineThickness = new TextBox();
            comboBoxMajorLineStyle = new ComboBox();
            panelMinorTicks = new Panel();
            checkBoxShowMinorTicks = new CheckBox();
            comboBoxMinorTickLocation = new ComboBox();
            label21 = new Label();
            label12 = new Label();
            textBoxMinorTickLength = new TextBox();
            textBoxMinorTickThickness = new TextBox();
            label19 = new Label();
            panelMajorTicks = new Panel();
            checkBoxShowMajorTicks = new CheckBox();
            comboBoxMajorTickLocation = new ComboBox();
            label20 = new Label();
            label13 = new Label();
            textBoxMajorTickThickness = new TextBox();
            label18 = new Label();
            textBoxMajorTickLength = new TextBox();
            checkBoxAppendUnit = new CheckBox();
            panel1 = new Panel();
            buttonTitleFont = new Button();
            buttonTitleColor = new Button();
            panelTitleColor = new Panel();
            panelTitleText = new Panel();
            textBoxTitle = new TextBox();
            checkBoxAutoTitle = new CheckBox();
            checkBoxShowTitle = new CheckBox();
            panelGeneral = new UltraExpandableGroupBox();
            ultraExpandableGroupBoxPanel1 = new UltraExpandableGroupBoxPanel();
            textBoxLineThickness = new TextBox();
            label5 = new Label();
            panelAxis = new Panel();
            panelTitle = new UltraExpandableGroupBox();
            ultraExpandableGroupBoxPanel2 = new UltraExpandableGroupBoxPanel();
            panelTitleInternal = new Panel();
            panelScale = new UltraExpandableGroupBox();
            ultraExpandableGroupBoxPanel3 = new UltraExpandableGroupBoxPanel();
            panelScaleInternal = new Panel();
            panelTickMarks = new Panel();
            panelTickLabels = new UltraExpandableGroupBox();
            ultraExpandableGroupBoxPanel4 = new UltraExpandableGroupBoxPanel();
            panelTickLabelsInternal = new Panel();
            panelGridLines = new UltraExpandableGroupBox();
            ultraExpandableGroupBoxPanel5 = new UltraExpandableGroupBoxPanel();
            panelGridLinesInternal = new Panel();
            panelTickOptions = new UltraExpandableGroupBox();
            ultraExpandableGroupBoxPanel6 = new UltraExpandableGroupBoxPanel();
            panelTickMarksInternal = new Panel();
            panelNumericRange.SuspendLayout();
            panelUnit.SuspendLayout();
            panelDateTime.SuspendLayout();
            panelTickLabelFormat.SuspendLayout();
            ((ISupportInitialize)comboBoxTickFormat).BeginInit();
            panelTickLabelRotation.SuspendLayout();
            panelTickFont.SuspendLayout();
            panelMinorTickRange.SuspendLayout();
            panelMajorTickInterval.SuspendLayout();
            panelMinorLines.SuspendLayout();
            panelMajorLines.SuspendLayout();
            panelMinorTicks.SuspendLayout();
            panelMajorTicks.SuspendLayout();
            panel1.SuspendLayout();
            panelTitleText.SuspendLayout();
            ((ISupportInitialize)panelGeneral).BeginInit();
            panelGeneral.SuspendLayout();
            ultraExpandableGroupBoxPanel1.SuspendLayout();
            panelAxis.SuspendLayout();
            ((ISupportInitialize)panelTitle).BeginInit();
            panelTitle.SuspendLayout();
            ultraExpandableGroupBoxPanel2.SuspendLayout();
            panelTitleInternal.SuspendLayout();
            ((ISupportInitialize)panelScale).BeginInit();
            panelScale.SuspendLayout();
            ultraExpandableGroupBoxPanel3.SuspendLayout();
            panelScaleInternal.SuspendLayout();
            panelTickMarks.SuspendLayout();
            ((ISupportInitialize)panelTickLabels).BeginInit();
            panelTickLabels.SuspendLayout();
            ultraExpandableGroupBoxPanel4.SuspendLayout();
            panelTickLabelsInternal.SuspendLayout();
            ((ISupportInitialize)panelGridLines).BeginInit();
            panelGridLines.SuspendLayout();
            ultraExpandableGroupBoxPanel5.SuspendLayout();
            panelGridLinesInternal.SuspendLayout();
            ((ISupportInitialize)panelTickOptions).BeginInit();
            panelTickOptions.SuspendLayout();
            ultraExpandableGroupBoxPanel6.SuspendLayout();
            panelTickMarksInternal.SuspendLayout();
            SuspendLayout();
            // 
            // checkBoxShow
            // 
            resources.ApplyResources(checkBoxShow, "checkBoxShow");
            checkBoxShow.Name = "checkBoxShow";
            checkBoxShow.UseVisualStyleBackColor = true;
            checkBoxShow.CheckedChanged += CheckBoxShow_CheckedChanged;
            // 
            // panelAxisBox
            // 
            panelAxisBox.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(panelAxisBox, "panelAxisBox");
            panelAxisBox.Name = "panelAxisBox";
            // 
            // buttonAxisColor
            // 
            resources.ApplyResources(buttonAxisColor, "buttonAxisColor");
            buttonAxisColor.Name = "buttonAxisColor";
            buttonAxisColor.UseVisualStyleBackColor = true;
            buttonAxisColor.Click += ButtonAxisColor_Click;
            // 
            // panelNumericRange
            // 
            panelNumericRange.Controls.Add(label1);
            panelNumericRange.Controls.Add(textBoxMax);
            panelNumericRange.Controls.Add(label2);
            panelNumericRange.Controls.Add(textBoxMin);
            resources.ApplyResources(panelNumericRange, "panelNumericRange");
            panelNumericRange.Name = "panelNumericRange";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // textBoxMax
            // 
            resources.ApplyResources(textBoxMax, "textBoxMax");
            textBoxMax.Name = "textBoxMax";
            textBoxMax.Validated += TextBoxMax_Validated;
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // textBoxMin
            // 
            resources.ApplyResources(textBoxMin, "textBoxMin");
            textBoxMin.Name = "textBoxMin";
            textBoxMin.Validated += TextBoxMin_Validated;
            // 
            // checkBoxLogarithmic
            // 
            resources.ApplyResources(checkBoxLogarithmic, "checkBoxLogarithmic");
            checkBoxLogarithmic.Name = "checkBoxLogarithmic";
            checkBoxLogarithmic.UseVisualStyleBackColor = true;
            checkBoxLogarithmic.CheckedChanged += CheckBoxLogarithmic_CheckedChanged;
            // 
            // labelUnit
            // 
            resources.ApplyResources(labelUnit, "labelUnit");
            labelUnit.Name = "labelUnit";
            // 
            // buttonUnit
            // 
            resources.ApplyResources(buttonUnit, "buttonUnit");
            buttonUnit.Name = "buttonUnit";
            buttonUnit.UseVisualStyleBackColor = true;
            buttonUnit.Click += ButtonUnit_Click;
            // 
            // panelUnit
            // 
            panelUnit.Controls.Add(labelUnit);
            panelUnit.Controls.Add(buttonUnit);
            resources.ApplyResources(panelUnit, "panelUnit");
            panelUnit.Name = "panelUnit";
            // 
            // panelDateTime
            // 
            panelDateTime.Controls.Add(label3);
            panelDateTime.Controls.Add(label4);
            panelDateTime.Controls.Add(dateTimePickerTo);
            panelDateTime.Controls.Add(dateTimePickerFrom);
            resources.ApplyResources(panelDateTime, "panelDateTime");
            panelDateTime.Name = "panelDateTime";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // dateTimePickerTo
            // 
            resources.ApplyResources(dateTimePickerTo, "dateTimePickerTo");
            dateTimePickerTo.Format = DateTimePickerFormat.Custom;
            dateTimePickerTo.Name = "dateTimePickerTo";
            dateTimePickerTo.ValueChanged += DateTimePickerTo_ValueChanged;
            // 
            // dateTimePickerFrom
            // 
            resources.ApplyResources(dateTimePickerFrom, "dateTimePickerFrom");
            dateTimePickerFrom.Format = DateTimePickerFormat.Custom;
            dateTimePickerFrom.Name = "dateTimePickerFrom";
            dateTimePickerFrom.ValueChanged += DateTimePickerFrom_ValueChanged;
            // 
            // checkBoxAuto
            // 
            resources.ApplyResources(checkBoxAuto, "checkBoxAuto");
            checkBoxAuto.Name = "checkBoxAuto";
            checkBoxAuto.UseVisualStyleBackColor = true;
            checkBoxAuto.CheckedChanged += CheckBoxAuto_CheckedChanged;
            // 
            // panelTickLabelFormat
            // 
            panelTickLabelFormat.Controls.Add(comboBoxTickFormat);
            panelTickLabelFormat.Controls.Add(label7);
            resources.ApplyResources(panelTickLabelFormat, "panelTickLabelFormat");
            panelTickLabelFormat.Name = "panelTickLabelFormat";
            // 
            // comboBoxTickFormat
            // 
            resources.ApplyResources(comboBoxTickFormat, "comboBoxTickFormat");
            comboBoxTickFormat.Name = "comboBoxTickFormat";
            comboBoxTickFormat.InitializeLayout += ComboBoxFormat_InitializeLayout;
            comboBoxTickFormat.ValueChanged += ComboBoxTickFormat_ValueChanged;
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // panelTickLabelRotation
            // 
            panelTickLabelRotation.Controls.Add(label16);
            panelTickLabelRotation.Controls.Add(textBoxRotation);
            resources.ApplyResources(panelTickLabelRotation, "panelTickLabelRotation");
            panelTickLabelRotation.Name = "panelTickLabelRotation";
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.Name = "label16";
            // 
            // textBoxRotation
            // 
            resources.ApplyResources(textBoxRotation, "textBoxRotation");
            textBoxRotation.Name = "textBoxRotation";
            textBoxRotation.Validated += TextBoxRotation_Validated;
            // 
            // panelTickFont
            // 
            panelTickFont.Controls.Add(buttonTickFont);
            panelTickFont.Controls.Add(buttonTickLabelColor);
            panelTickFont.Controls.Add(panelTickLabelColor);
            resources.ApplyResources(panelTickFont, "panelTickFont");
            panelTickFont.Name = "panelTickFont";
            // 
            // buttonTickFont
            // 
            resources.ApplyResources(buttonTickFont, "buttonTickFont");
            buttonTickFont.Name = "buttonTickFont";
            buttonTickFont.UseVisualStyleBackColor = true;
            buttonTickFont.Click += ButtonTickFont_Click;
            // 
            // buttonTickLabelColor
            // 
            resources.ApplyResources(buttonTickLabelColor, "buttonTickLabelColor");
            buttonTickLabelColor.Name = "buttonTickLabelColor";
            buttonTickLabelColor.UseVisualStyleBackColor = true;
            buttonTickLabelColor.Click += ButtonTickLabelColor_Click;
            // 
            // panelTickLabelColor
            // 
            panelTickLabelColor.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(panelTickLabelColor, "panelTickLabelColor");
            panelTickLabelColor.Name = "panelTickLabelColor";
            // 
            // checkBoxShowTickLabels
            // 
            resources.ApplyResources(checkBoxShowTickLabels, "checkBoxShowTickLabels");
            checkBoxShowTickLabels.Name = "checkBoxShowTickLabels";
            checkBoxShowTickLabels.UseVisualStyleBackColor = true;
            checkBoxShowTickLabels.CheckedChanged += CheckBoxShowTickLabels_CheckedChanged;
            // 
            // panelMinorTickRange
            // 
            panelMinorTickRange.Controls.Add(textBoxMinorTickInterval);
            panelMinorTickRange.Controls.Add(comboBoxMinorTimeUnit);
            panelMinorTickRange.Controls.Add(label15);
            resources.ApplyResources(panelMinorTickRange, "panelMinorTickRange");
            panelMinorTickRange.Name = "panelMinorTickRange";
            // 
            // textBoxMinorTickInterval
            // 
            resources.ApplyResources(textBoxMinorTickInterval, "textBoxMinorTickInterval");
            textBoxMinorTickInterval.Name = "textBoxMinorTickInterval";
            textBoxMinorTickInterval.Validated += TextBoxMinorTickInterval_Validated;
            // 
            // comboBoxMinorTimeUnit
            // 
            comboBoxMinorTimeUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxMinorTimeUnit.FormattingEnabled = true;
            resources.ApplyResources(comboBoxMinorTimeUnit, "comboBoxMinorTimeUnit");
            comboBoxMinorTimeUnit.Name = "comboBoxMinorTimeUnit";
            comboBoxMinorTimeUnit.SelectedIndexChanged += ComboBoxMinorTimeUnit_SelectedIndexChanged;
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // panelMajorTickInterval
            // 
            panelMajorTickInterval.Controls.Add(label14);
            panelMajorTickInterval.Controls.Add(textBoxMajorTickInterval);
            panelMajorTickInterval.Controls.Add(comboBoxMajorTimeUnit);
            resources.ApplyResources(panelMajorTickInterval, "panelMajorTickInterval");
            panelMajorTickInterval.Name = "panelMajorTickInterval";
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // textBoxMajorTickInterval
            // 
            resources.ApplyResources(textBoxMajorTickInterval, "textBoxMajorTickInterval");
            textBoxMajorTickInterval.Name = "textBoxMajorTickInterval";
            textBoxMajorTickInterval.Validated += TextBoxMajorTickInterval_Validated;
            // 
            // comboBoxMajorTimeUnit
            // 
            comboBoxMajorTimeUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxMajorTimeUnit.FormattingEnabled = true;
            resources.ApplyResources(comboBoxMajorTimeUnit, "comboBoxMajorTimeUnit");
            comboBoxMajorTimeUnit.Name = "comboBoxMajorTimeUnit";
            comboBoxMajorTimeUnit.SelectedIndexChanged += ComboBoxMajorTimeUnit_SelectedIndexChanged;
            // 
            // panelMinorLines
            // 
            panelMinorLines.Controls.Add(checkBoxShowMinorLines);
            panelMinorLines.Controls.Add(panelMinorLineColor);
            panelMinorLines.Controls.Add(textBoxMinorLineThickness);
            panelMinorLines.Controls.Add(buttonMinorLineColor);
            panelMinorLines.Controls.Add(label11);
            panelMinorLines.Controls.Add(comboBoxMinorLineStyle);
            resources.ApplyResources(panelMinorLines, "panelMinorLines");
            panelMinorLines.Name = "panelMinorLines";
            // 
            // checkBoxShowMinorLines
            // 
            resources.ApplyResources(checkBoxShowMinorLines, "checkBoxShowMinorLines");
            checkBoxShowMinorLines.Name = "checkBoxShowMinorLines";
            checkBoxShowMinorLines.UseVisualStyleBackColor = true;
            checkBoxShowMinorLines.CheckedChanged += CheckBoxShowMinorLines_CheckedChanged;
            // 
            // panelMinorLineColor
            // 
            panelMinorLineColor.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(panelMinorLineColor, "panelMinorLineColor");
            panelMinorLineColor.Name = "panelMinorLineColor";
            // 
            // textBoxMinorLineThickness
            // 
            resources.ApplyResources(textBoxMinorLineThickness, "textBoxMinorLineThickness");
            textBoxMinorLineThickness.Name = "textBoxMinorLineThickness";
            textBoxMinorLineThickness.Validated += TextBoxMinorLineThickness_Validated;
            // 
            // buttonMinorLineColor
            // 
            resources.ApplyResources(buttonMinorLineColor, "buttonMinorLineColor");
            buttonMinorLineColor.Name = "buttonMinorLineColor";
            buttonMinorLineColor.UseVisualStyleBackColor = true;
            buttonMinorLineColor.Click += ButtonMinorLineColor_Click;
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // comboBoxMinorLineStyle
            // 
            comboBoxMinorLineStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxMinorLineStyle.FormattingEnabled = true;
            resources.ApplyResources(comboBoxMinorLineStyle, "comboBoxMinorLineStyle");
            comboBoxMinorLineStyle.Name = "comboBoxMinorLineStyle";
            comboBoxMinorLineStyle.SelectedIndexChanged += ComboBoxMinorLineStyle_SelectedIndexChanged;
            // 
            // panelMajorLines
            // 
            panelMajorLines.Controls.Add(checkBoxShowMajorLines);
            panelMajorLines.Controls.Add(panelMajorLineColor);
            panelMajorLines.Controls.Add(buttonMajorLineColor);
            panelMajorLines.Controls.Add(label10);
            panelMajorLines.Controls.Add(textBoxMajorLineThickness);
            panelMajorLines.Controls.Add(comboBoxMajorLineStyle);
            resources.ApplyResources(panelMajorLines, "panelMajorLines");
            panelMajorLines.Name = "panelMajorLines";
            // 
            // checkBoxShowMajorLines
            // 
            resources.ApplyResources(checkBoxShowMajorLines, "checkBoxShowMajorLines");
            checkBoxShowMajorLines.Name = "checkBoxShowMajorLines";
            checkBoxShowMajorLines.UseVisualStyleBackColor = true;
            checkBoxShowMajorLines.CheckedChanged += CheckBoxShowMajorLines_CheckedChanged;
            // 
            // panelMajorLineColor
            // 
            panelMajorLineColor.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(panelMajorLineColor, "panelMajorLineColor");
            panelMajorLineColor.Name = "panelMajorLineColor";
            // 
            // buttonMajorLineColor
            // 
            resources.ApplyResources(buttonMajorLineColor, "buttonMajorLineColor");
            buttonMajorLineColor.Name = "buttonMajorLineColor";
            buttonMajorLineColor.UseVisualStyleBackColor = true;
            buttonMajorLineColor.Click += ButtonMajorLineColor_Click;
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // textBoxMajorLineThickness
            // 
            resources.ApplyResources(textBoxMajorLineThickness, "textBoxMajorLineThickness");
            textBoxMajorLineThickness.Name = "textBoxMajorLineThickness";
            textBoxMajorLineThickness.Validated += TextBoxMajorLineThickness_Validated;
            // 
            // comboBoxMajorLineStyle
            // 
            comboBoxMajorLineStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxMajorLineStyle.FormattingEnabled = true;
            resources.ApplyResources(comboBoxMajorLineStyle, "comboBoxMajorLineStyle");
            comboBoxMajorLineStyle.Name = "comboBoxMajorLineStyle";
            comboBoxMajorLineStyle.SelectedIndexChanged += ComboBoxMajorLineStyle_SelectedIndexChanged;
            // 
            // panelMinorTicks
            // 
            panelMinorTicks.Controls.Add(checkBoxShowMinorTicks);
            panelMinorTicks.Controls.Add(comboBoxMinorTickLocation);
            panelMinorTicks.Controls.Add(label21);
            panelMinorTicks.Controls.Add(label12);
            panelMinorTicks.Controls.Add(textBoxMinorTickLength);
            panelMinorTicks.Controls.Add(textBoxMinorTickThickness);
            panelMinorTicks.Controls.Add(label19);
            resources.ApplyResources(panelMinorTicks, "panelMinorTicks");
            panelMinorTicks.Name = "panelMinorTicks";
            // 
            // checkBoxShowMinorTicks
            // 
            resources.ApplyResources(checkBoxShowMinorTicks, "checkBoxShowMinorTicks");
            checkBoxShowMinorTicks.Name = "checkBoxShowMinorTicks";
            checkBoxShowMinorTicks.UseVisualStyleBackColor = true;
            checkBoxShowMinorTicks.CheckedChanged += CheckBoxShowMinorTicks_CheckedChanged;
            // 
            // comboBoxMinorTickLocation
            // 
            comboBoxMinorTickLocation.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxMinorTickLocation.FormattingEnabled = true;
            resources.ApplyResources(comboBoxMinorTickLocation, "comboBoxMinorTickLocation");
            comboBoxMinorTickLocation.Name = "comboBoxMinorTickLocation";
            comboBoxMinorTickLocation.SelectedIndexChanged += ComboBoxMinorTickLocation_SelectedIndexChanged;
            // 
            // label21
            // 
            resources.ApplyResources(label21, "label21");
            label21.Name = "label21";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // textBoxMinorTickLength
            // 
            resources.ApplyResources(textBoxMinorTickLength, "textBoxMinorTickLength");
            textBoxMinorTickLength.Name = "textBoxMinorTickLength";
            textBoxMinorTickLength.Validated += TextBoxMinorTickLength_Validated;
            // 
            // textBoxMinorTickThickness
            // 
            resources.ApplyResources(textBoxMinorTickThickness, "textBoxMinorTickThickness");
            textBoxMinorTickThickness.Name = "textBoxMinorTickThickness";
            textBoxMinorTickThickness.Validated += TextBoxMinorTickThickness_Validated;
            // 
            // label19
            // 
            resources.ApplyResources(label19, "label19");
            label19.Name = "label19";
            // 
            // panelMajorTicks
            // 
            panelMajorTicks.Controls.Add(checkBoxShowMajorTicks);
            panelMajorTicks.Controls.Add(comboBoxMajorTickLocation);
            panelMajorTicks.Controls.Add(label20);
            panelMajorTicks.Controls.Add(label13);
            panelMajorTicks.Controls.Add(textBoxMajorTickThickness);
            panelMajorTicks.Controls.Add(label18);
            panelMajorTicks.Controls.Add(textBoxMajorTickLength);
            resources.ApplyResources(panelMajorTicks, "panelMajorTicks");
            panelMajorTicks.Name = "panelMajorTicks";
            // 
            // checkBoxShowMajorTicks
            // 
            resources.ApplyResources(checkBoxShowMajorTicks, "checkBoxShowMajorTicks");
            checkBoxShowMajorTicks.Name = "checkBoxShowMajorTicks";
            checkBoxShowMajorTicks.UseVisualStyleBackColor = true;
            checkBoxShowMajorTicks.CheckedChanged += CheckBoxShowMajorTicks_CheckedChanged;
            // 
            // comboBoxMajorTickLocation
            // 
            comboBoxMajorTickLocation.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxMajorTickLocation.FormattingEnabled = true;
            resources.ApplyResources(comboBoxMajorTickLocation, "comboBoxMajorTickLocation");
            comboBoxMajorTickLocation.Name = "comboBoxMajorTickLocation";
            comboBoxMajorTickLocation.SelectedIndexChanged += ComboBoxMajorTickLocation_SelectedIndexChanged;
            // 
            // label20
            // 
            resources.ApplyResources(label20, "label20");
            label20.Name = "label20";
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // textBoxMajorTickThickness
            // 
            resources.ApplyResources(textBoxMajorTickThickness, "textBoxMajorTickThickness");
            textBoxMajorTickThickness.Name = "textBoxMajorTickThickness";
            textBoxMajorTickThickness.Validated += TextBoxMajorTickThickness_Validated;
            // 
            // label18
            // 
            resources.ApplyResources(label18, "label18");
            label18.Name = "label18";
            // 
            // textBoxMajorTickLength
            // 
            resources.ApplyResources(textBoxMajorTickLength, "textBoxMajorTickLength");
            textBoxMajorTickLength.Name = "textBoxMajorTickLength";
            textBoxMajorTickLength.Validated += TextBoxMajorTickLength_Validated;
            // 
            // checkBoxAppendUnit
            // 
            resources.ApplyResources(checkBoxAppendUnit, "checkBoxAppendUnit");
            checkBoxAppendUnit.Name = "checkBoxAppendUnit";
            checkBoxAppendUnit.UseVisualStyleBackColor = true;
            checkBoxAppendUnit.CheckedChanged += CheckBoxAppendUnit_CheckedChanged;
            // 
            // panel1
            // 
            panel1.Controls.Add(buttonTitleFont);
            panel1.Controls.Add(buttonTitleColor);
            panel1.Controls.Add(panelTitleColor);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // buttonTitleFont
            // 
            resources.ApplyResources(buttonTitleFont, "buttonTitleFont");
            buttonTitleFont.Name = "buttonTitleFont";
            buttonTitleFont.UseVisualStyleBackColor = true;
            buttonTitleFont.Click += ButtonTitleFont_Click;
            // 
            // buttonTitleColor
            // 
            resources.ApplyResources(buttonTitleColor, "buttonTitleColor");
            buttonTitleColor.Name = "buttonTitleColor";
            buttonTitleColor.UseVisualStyleBackColor = true;
            buttonTitleColor.Click += ButtonTitleColor_Click;
            // 
            // panelTitleColor
            // 
            panelTitleColor.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(panelTitleColor, "panelTitleColor");
            panelTitleColor.Name = "panelTitleColor";
            // 
            // panelTitleText
            // 
            panelTitleText.Controls.Add(textBoxTitle);
            resources.ApplyResources(panelTitleText, "panelTitleText");
            panelTitleText.Name = "panelTitleText";
            // 
            // textBoxTitle
            // 
            resources.ApplyResources(textBoxTitle, "textBoxTitle");
            textBoxTitle.Name = "textBoxTitle";
            textBoxTitle.Validated += TextBoxTitle_Validated;
            // 
            // checkBoxAutoTitle
            // 
            resources.ApplyResources(checkBoxAutoTitle, "checkBoxAutoTitle");
            checkBoxAutoTitle.Name = "checkBoxAutoTitle";
            checkBoxAutoTitle.UseVisualStyleBackColor = true;
            checkBoxAutoTitle.CheckedChanged += CheckBoxAutoTitle_CheckedChanged;
            // 
            // checkBoxShowTitle
            // 
            resources.ApplyResources(checkBoxShowTitle, "checkBoxShowTitle");
            checkBoxShowTitle.Name = "checkBoxShowTitle";
            checkBoxShowTitle.UseVisualStyleBackColor = true;
            checkBoxShowTitle.CheckedChanged += CheckBoxShowTitle_CheckedChanged;
            // 
            // panelGeneral
            // 
            appearance1.BackColor = SystemColors.Control;
            appearance1.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance1.BorderColor = Color.Transparent;
            appearance1.BorderColor2 = Color.Transparent;
            panelGeneral.ContentAreaAppearance = appearance1;
            panelGeneral.Controls.Add(ultraExpandableGroupBoxPanel1);
            resources.ApplyResources(panelGeneral, "panelGeneral");
            panelGeneral.ExpandedSize = new Size(264, 72);
            panelGeneral.ExpansionIndicatorCollapsed = Resources.navigate_down2_16;
            panelGeneral.ExpansionIndicatorExpanded = Resources.navigate_up2_16;
            appearance2.BackColor = SystemColors.ControlLight;
            appearance2.BackColor2 = SystemColors.ControlLight;
            appearance2.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            panelGeneral.HeaderAppearance = appearance2;
            panelGeneral.Name = "panelGeneral";
            panelGeneral.ViewStyle = GroupBoxViewStyle.Office2007;
            // 
            // ultraExpandableGroupBoxPanel1
            // 
            resources.ApplyResources(ultraExpandableGroupBoxPanel1, "ultraExpandableGroupBoxPanel1");
            ultraExpandableGroupBoxPanel1.Controls.Add(panelAxis);
            ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
            // 
            // textBoxLineThickness
            // 
            resources.ApplyResources(textBoxLineThickness, "textBoxLineThickness");
            textBoxLineThickness.Name = "textBoxLineThickness";
            textBoxLineThickness.Validated += TextBoxLineThickness_Validated;
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // panelAxis
            // 
            panelAxis.Controls.Add(checkBoxShow);
            panelAxis.Controls.Add(textBoxLineThickness);
            panelAxis.Controls.Add(label5);
            panelAxis.Controls.Add(panelAxisBox);
            panelAxis.Controls.Add(buttonAxisColor);
            resources.ApplyResources(panelAxis, "panelAxis");
            panelAxis.Name = "panelAxis";
            // 
            // panelTitle
            // 
            appearance3.BackColor = SystemColors.Control;
            appearance3.BorderColor = Color.Transparent;
            appearance3.BorderColor2 = Color.Transparent;
            panelTitle.ContentAreaAppearance = appearance3;
            panelTitle.Controls.Add(ultraExpandableGroupBoxPanel2);
            resources.ApplyResources(panelTitle, "panelTitle");
            panelTitle.ExpandedSize = new Size(264, 166);
            panelTitle.ExpansionIndicatorCollapsed = Resources.navigate_down2_16;
            panelTitle.ExpansionIndicatorExpanded = Resources.navigate_up2_16;
            appearance4.BackColor = SystemColors.ControlLight;
            appearance4.BackColor2 = SystemColors.ControlLight;
            appearance4.FontData.BoldAsString = resources.GetString("resource.BoldAsString1");
            panelTitle.HeaderAppearance = appearance4;
            panelTitle.Name = "panelTitle";
            panelTitle.ViewStyle = GroupBoxViewStyle.Office2007;
            // 
            // ultraExpandableGroupBoxPanel2
            // 
            ultraExpandableGroupBoxPanel2.Controls.Add(panelTitleInternal);
            resources.ApplyResources(ultraExpandableGroupBoxPanel2, "ultraExpandableGroupBoxPanel2");
            ultraExpandableGroupBoxPanel2.Name = "ultraExpandableGroupBoxPanel2";
            // 
            // panelTitleInternal
            // 
            resources.ApplyResources(panelTitleInternal, "panelTitleInternal");
            panelTitleInternal.Controls.Add(panelUnit);
            panelTitleInternal.Controls.Add(checkBoxAppendUnit);
            panelTitleInternal.Controls.Add(panel1);
            panelTitleInternal.Controls.Add(panelTitleText);
            panelTitleInternal.Controls.Add(checkBoxAutoTitle);
            panelTitleInternal.Controls.Add(checkBoxShowTitle);
            panelTitleInternal.Name = "panelTitleInternal";
            // 
            // panelScale
            // 
            appearance5.BackColor = SystemColors.Control;
            appearance5.BorderColor = Color.Transparent;
            appearance5.BorderColor2 = Color.Transparent;
            panelScale.ContentAreaAppearance = appearance5;
            panelScale.Controls.Add(ultraExpandableGroupBoxPanel3);
            resources.ApplyResources(panelScale, "panelScale");
            panelScale.ExpandedSize = new Size(264, 244);
            panelScale.ExpansionIndicatorCollapsed = Resources.navigate_down2_16;
            panelScale.ExpansionIndicatorExpanded = Resources.navigate_up2_16;
            appearance6.BackColor = SystemColors.ControlLight;
            appearance6.BackColor2 = SystemColors.ControlLight;
            appearance6.FontData.BoldAsString = resources.GetString("resource.BoldAsString2");
            panelScale.HeaderAppearance = appearance6;
            panelScale.Name = "panelScale";
            panelScale.ViewStyle = GroupBoxViewStyle.Office2007;
            // 
            // ultraExpandableGroupBoxPanel3
            // 
            ultraExpandableGroupBoxPanel3.Controls.Add(panelScaleInternal);
            resources.ApplyResources(ultraExpandableGroupBoxPanel3, "ultraExpandableGroupBoxPanel3");
            ultraExpandableGroupBoxPanel3.Name = "ultraExpandableGroupBoxPanel3";
            // 
            // panelScaleInternal
            // 
            resources.ApplyResources(panelScaleInternal, "panelScaleInternal");
            panelScaleInternal.Controls.Add(panelTickMarks);
            panelScaleInternal.Controls.Add(panelDateTime);
            panelScaleInternal.Controls.Add(panelNumericRange);
            panelScaleInternal.Controls.Add(checkBoxLogarithmic);
            panelScaleInternal.Controls.Add(checkBoxAuto);
            panelScaleInternal.Name = "panelScaleInternal";
            // 
            // panelTickMarks
            // 
            resources.ApplyResources(panelTickMarks, "panelTickMarks");
            panelTickMarks.Controls.Add(panelMinorTickRange);
            panelTickMarks.Controls.Add(panelMajorTickInterval);
            panelTickMarks.Name = "panelTickMarks";
            // 
            // panelTickLabels
            // 
            appearance7.BackColor = SystemColors.Control;
            appearance7.BorderColor = Color.Transparent;
            appearance7.BorderColor2 = Color.Transparent;
            panelTickLabels.ContentAreaAppearance = appearance7;
            panelTickLabels.Controls.Add(ultraExpandableGroupBoxPanel4);
            resources.ApplyResources(panelTickLabels, "panelTickLabels");
            panelTickLabels.ExpandedSize = new Size(264, 153);
            panelTickLabels.ExpansionIndicatorCollapsed = Resources.navigate_down2_16;
            panelTickLabels.ExpansionIndicatorExpanded = Resources.navigate_up2_16;
            appearance8.BackColor = SystemColors.ControlLight;
            appearance8.BackColor2 = SystemColors.ControlLight;
            appearance8.FontData.BoldAsString = resources.GetString("resource.BoldAsString3");
            panelTickLabels.HeaderAppearance = appearance8;
            panelTickLabels.Name = "panelTickLabels";
            panelTickLabels.ViewStyle = GroupBoxViewStyle.Office2007;
            // 
            // ultraExpandableGroupBoxPanel4
            // 
            ultraExpandableGroupBoxPanel4.Controls.Add(panelTickLabelsInternal);
            resources.ApplyResources(ultraExpandableGroupBoxPanel4, "ultraExpandableGroupBoxPanel4");
            ultraExpandableGroupBoxPanel4.Name = "ultraExpandableGroupBoxPanel4";
            // 
            // panelTickLabelsInternal
            // 
            resources.ApplyResources(panelTickLabelsInternal, "panelTickLabelsInternal");
            panelTickLabelsInternal.Controls.Add(panelTickLabelFormat);
            panelTickLabelsInternal.Controls.Add(panelTickLabelRotation);
            panelTickLabelsInternal.Controls.Add(panelTickFont);
            panelTickLabelsInternal.Controls.Add(checkBoxShowTickLabels);
            panelTickLabelsInternal.Name = "panelTickLabelsInternal";
            // 
            // panelGridLines
            // 
            appearance9.BackColor = SystemColors.Control;
            appearance9.BorderColor = Color.Transparent;
            appearance9.BorderColor2 = Color.Transparent;
            panelGridLines.ContentAreaAppearance = appearance9;
            panelGridLines.Controls.Add(ultraExpandableGroupBoxPanel5);
            resources.ApplyResources(panelGridLines, "panelGridLines");
            panelGridLines.ExpandedSize = new Size(264, 202);
            panelGridLines.ExpansionIndicatorCollapsed = Resources.navigate_down2_16;
            panelGridLines.ExpansionIndicatorExpanded = Resources.navigate_up2_16;
            appearance10.BackColor = SystemColors.ControlLight;
            appearance10.BackColor2 = SystemColors.ControlLight;
            appearance10.FontData.BoldAsString = resources.GetString("resource.BoldAsString4");
            panelGridLines.HeaderAppearance = appearance10;
            panelGridLines.Name = "panelGridLines";
            panelGridLines.ViewStyle = GroupBoxViewStyle.Office2007;
            // 
            // ultraExpandableGroupBoxPanel5
            // 
            resources.ApplyResources(ultraExpandableGroupBoxPanel5, "ultraExpandableGroupBoxPanel5");
            ultraExpandableGroupBoxPanel5.Controls.Add(panelGridLinesInternal);
            ultraExpandableGroupBoxPanel5.Name = "ultraExpandableGroupBoxPanel5";
            // 
            // panelGridLinesInternal
            // 
            resources.ApplyResources(panelGridLinesInternal, "panelGridLinesInternal");
            panelGridLinesInternal.Controls.Add(panelMinorLines);
            panelGridLinesInternal.Controls.Add(panelMajorLines);
            panelGridLinesInternal.Name = "panelGridLinesInternal";
            // 
            // panelTickOptions
            // 
            appearance11.BackColor = SystemColors.Control;
            appearance11.BorderColor = Color.Transparent;
            appearance11.BorderColor2 = Color.Transparent;
            panelTickOptions.ContentAreaAppearance = appearance11;
            panelTickOptions.Controls.Add(ultraExpandableGroupBoxPanel6);
            resources.ApplyResources(panelTickOptions, "panelTickOptions");
            panelTickOptions.ExpandedSize = new Size(264, 152);
            panelTickOptions.ExpansionIndicatorCollapsed = Resources.navigate_down2_16;
            panelTickOptions.ExpansionIndicatorExpanded = Resources.navigate_up2_16;
            appearance12.BackColor = SystemColors.ControlLight;
            appearance12.BackColor2 = SystemColors.ControlLight;
            appearance12.FontData.BoldAsString = resources.GetString("resource.BoldAsString5");
            panelTickOptions.HeaderAppearance = appearance12;
            panelTickOptions.Name = "panelTickOptions";
            panelTickOptions.ViewStyle = GroupBoxViewStyle.Office2007;
            // 
            // ultraExpandableGroupBoxPanel6
            // 
            resources.ApplyResources(ultraExpandableGroupBoxPanel6, "ultraExpandableGroupBoxPanel6");
            ultraExpandableGroupBoxPanel6.Controls.Add(panelTickMarksInternal);
            ultraExpandableGroupBoxPanel6.Name = "ultraExpandableGroupBoxPanel6";
            // 
            // panelTickMarksInternal
            // 
            resources.ApplyResources(panelTickMarksInternal, "panelTickMarksInternal");
            panelTickMarksInternal.Controls.Add(panelMinorTicks);
            panelTickMarksInternal.Controls.Add(panelMajorTicks);
            panelTickMarksInternal.Name = "panelTickMarksInternal";
            // 
            // AxisSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelTickOptions);
            Controls.Add(panelGridLines);
            Controls.Add(panelTickLabels);
            Controls.Add(panelScale);
            Controls.Add(panelTitle);
            Controls.Add(panelGeneral);
            Name = "AxisSettingsControl";
            panelNumericRange.ResumeLayout(false);
            panelNumericRange.PerformLayout();
            panelUnit.ResumeLayout(false);
            panelUnit.PerformLayout();
            panelDateTime.ResumeLayout(false);
            panelDateTime.PerformLayout();
            panelTickLabelFormat.ResumeLayout(false);
            panelTickLabelFormat.PerformLayout();
            ((ISupportInitialize)comboBoxTickFormat).EndInit();
            panelTickLabelRotation.ResumeLayout(false);
            panelTickLabelRotation.PerformLayout();
            panelTickFont.ResumeLayout(false);
            panelMinorTickRange.ResumeLayout(false);
            panelMinorTickRange.PerformLayout();
            panelMajorTickInterval.ResumeLayout(false);
            panelMajorTickInterval.PerformLayout();
            panelMinorLines.ResumeLayout(false);
            panelMinorLines.PerformLayout();
            panelMajorLines.ResumeLayout(false);
            panelMajorLines.PerformLayout();
            panelMinorTicks.ResumeLayout(false);
            panelMinorTicks.PerformLayout();
            panelMajorTicks.ResumeLayout(false);
            panelMajorTicks.PerformLayout();
            panel1.ResumeLayout(false);
            panelTitleText.ResumeLayout(false);
            panelTitleText.PerformLayout();
            ((ISupportInitialize)panelGeneral).EndInit();
            panelGeneral.ResumeLayout(false);
            panelGeneral.PerformLayout();
            ultraExpandableGroupBoxPanel1.ResumeLayout(false);
            panelAxis.ResumeLayout(false);
            panelAxis.PerformLayout();
            ((ISupportInitialize)panelTitle).EndInit();
            panelTitle.ResumeLayout(false);
            ultraExpandableGroupBoxPanel2.ResumeLayout(false);
            ultraExpandableGroupBoxPanel2.PerformLayout();
            panelTitleInternal.ResumeLayout(false);
            panelTitleInternal.PerformLayout();
            ((ISupportInitialize)panelScale).EndInit();
            panelScale.ResumeLayout(false);
            ultraExpandableGroupBoxPanel3.ResumeLayout(false);
            ultraExpandableGroupBoxPanel3.PerformLayout();
            panelScaleInternal.ResumeLayout(false);
            panelScaleInternal.PerformLayout();
            panelTickMarks.ResumeLayout(false);
            ((ISupportInitialize)panelTickLabels).EndInit();
            panelTickLabels.ResumeLayout(false);
            ultraExpandableGroupBoxPanel4.ResumeLayout(false);
            ultraExpandableGroupBoxPanel4.PerformLayout();
            panelTickLabelsInternal.ResumeLayout(false);
            panelTickLabelsInternal.PerformLayout();
            ((ISupportInitialize)panelGridLines).EndInit();
            panelGridLines.ResumeLayout(false);
            panelGridLines.PerformLayout();
            ultraExpandableGroupBoxPanel5.ResumeLayout(false);
            ultraExpandableGroupBoxPanel5.PerformLayout();
            panelGridLinesInternal.ResumeLayout(false);
            ((ISupportInitialize)panelTickOptions).EndInit();
            panelTickOptions.ResumeLayout(false);
            panelTickOptions.PerformLayout();
            ultraExpandableGroupBoxPanel6.ResumeLayout(false);
            ultraExpandableGroupBoxPanel6.PerformLayout();
            panelTickMarksInternal.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
