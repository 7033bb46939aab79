/*
 * Edits a list of plot lines in a two-pane control. The checked list on the left holds the
 * PlotLine objects themselves, and the panel on the right edits the selected one. SetLines loads
 * the lines along with the x-axis type and range, the y axes and a regression runner; GetLines
 * returns the same objects, with Visible taken from the check boxes. Selecting a line runs
 * LoadLineDetails, which fills the controls while m_loading is set; after that, each change
 * handler writes its control's value straight into m_selectedLine. The chosen equation type
 * decides which panels and which of the paired numeric and date inputs are shown. For time series
 * lines the slope is stored per tick, and Param2 holds minus that slope times the zero-crossing
 * date in ticks.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.PlotModule.Views.PlotSettings {
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using Plots;

    /// <summary>
    /// Provides settings for plot lines.
    /// </summary>
    public partial class LineSettings : UserControl
    {
        #region Fields
        /// <summary>
        /// The line being edited; it is also an item of checkedListBoxLines, so writes to it change
        /// the listed object directly. It is null before the first selection and after the last
        /// line is deleted.
        /// </summary>
        private PlotLine m_selectedLine;
        /// <summary>
        /// Maps each y-axis label to its axis type. ComboBoxType_SelectedIndexChanged looks up the
        /// selected line's Axis here to decide whether a horizontal line's value is a date.
        /// </summary>
        private Dictionary<string, AxisType> m_yAxisTypes;
        /// <summary>
        /// The x-axis range from SetLines. On a date axis it holds DateTime ticks, which is why it
        /// is passed through Convert.ToInt64 into new DateTime wherever it seeds a picker.
        /// </summary>
        private float m_minX;
        private float m_maxX;
        /// <summary>
        /// Set only by LoadLineDetails and briefly by ButtonAdd_Click. Handlers that check it
        /// return early, so pushing a line's values into the controls does not write half-loaded
        /// values back into the line.
        /// </summary>
        private bool m_loading;
        /// <summary>
        /// Supplies the list of series offered for trend lines and runs the fit for the chosen one.
        /// </summary>
        private ILinearRegressionRunner _linearRegressionRunner;
        /// <summary>
        /// Numeric until SetLines gives the real x-axis type.
        /// </summary>
        private AxisType m_xAxisType = AxisType.Numeric;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the designer controls, then fills the combo boxes whose items never change
        /// between line sets.
        /// </summary>
        public LineSettings() {
            this.InitializeComponent();

            // A period count below zero makes no sense for a time series, so the designer's very
            // low minimum is raised to 0. UpDownParam3_ValueChanged also rejects 0 itself.
            this.entryParam3.Min = 0;

            // With these member names the combo shows the localized text, while SelectedItem stays
            // the LocalizedLineStyle whose LineStyle the handlers read.
            this.comboBoxStyle.DisplayMember = nameof(LocalizedLineStyle.Text);
            this.comboBoxStyle.ValueMember = nameof(LocalizedLineStyle.LineStyle);

            this.comboBoxStyle.Items.Add(new LocalizedLineStyle { LineStyle = DashStyle.Solid, Text = Properties.Resources.LineStyleSolid });
            this.comboBoxStyle.Items.Add(new LocalizedLineStyle { LineStyle = DashStyle.Dash, Text = Properties.Resources.LineStyleDash });
            this.comboBoxStyle.Items.Add(new LocalizedLineStyle { LineStyle = DashStyle.Dot, Text = Properties.Resources.LineStyleDot });
            this.comboBoxStyle.Items.Add(new LocalizedLineStyle { LineStyle = DashStyle.DashDot, Text = Properties.Resources.LineStyleDashDot });
            this.comboBoxStyle.Items.Add(new LocalizedLineStyle { LineStyle = DashStyle.DashDotDot, Text = Properties.Resources.LineStyleDashDotDot });

            // The enum values themselves are the items. This lets SelectedItem be cast back to
            // LineEquation and compared with Equals in LoadLineDetails.
            foreach (var item in System.Enum.GetValues(typeof(LineEquation))) {
                this.comboBoxType.Items.Add(item);
            }

            foreach (var item in System.Enum.GetValues(typeof(DateComponent))) {
                this.comboBoxTimeUnit.Items.Add(item);
            }

            // Gives the unit combo a valid selection from the start. Its handler returns here
            // because no line is selected yet.
            this.comboBoxTimeUnit.SelectedIndex = 0;
        }
        #endregion

        #region Properties
        #endregion

        #region Methods
        #region External Methods
        /// <summary>
        /// Gets the currently defined plot lines.
        /// </summary>
        /// <returns>List&lt;PlotLine&gt;.</returns>
        public List<PlotLine> GetLines() {
            var result = new List<PlotLine>();

            // Items keep their insertion order, so the result follows the order shown in the list.
            foreach (PlotLine line in this.checkedListBoxLines.Items) {
                // A Standard line keeps its standard id in Param1. The line is dropped when Param1
                // is below int.MinValue or when no water quality standard with that id can be
                // found.
                if (line.Equation == LineEquation.Standard && (line.Param1 < int.MinValue || GALMETRA.DataManagement.Chemistry.Services.ChemistryServices.Samples.GetWaterQualityStandard(Convert.ToInt32(line.Param1)) == null)) {
                    continue;
                }

                // Visible is written onto the listed object itself, so the caller's PlotLine
                // instances change too, not only the returned list.
                line.Visible = this.checkedListBoxLines.CheckedItems.Contains(line);
                result.Add(line);
            }

            return result;
        }

        /// <summary>
        /// Sets the plot lines to display.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <param name="xAxisType">The x-axis AxisType.</param>
        /// <param name="minXValue">The minimum x-axis value.</param>
        /// <param name="maxXValue">The maximum x-axis value.</param>
        /// <param name="yAxes">The y-axis names and types.</param>
        public void SetLines(List<PlotLine> lines, AxisType xAxisType, float minXValue, float maxXValue, Dictionary<string, AxisType> yAxes, ILinearRegressionRunner linearRegressionRunner) {
            // Cleared first so that any handler fired while the lists are repopulated finds no
            // line to write into.
            this.m_selectedLine = null;

            this.checkedListBoxLines.Items.Clear();
            this.m_xAxisType = xAxisType;
            this.m_yAxisTypes = yAxes;
            this.m_minX = minXValue;
            this.m_maxX = maxXValue;
            this._linearRegressionRunner = linearRegressionRunner;

            this.comboBoxAxis.Items.Clear();
            foreach (string label in yAxes.Keys) {
                this.comboBoxAxis.Items.Add(label);
            }

            // Index 0 is taken without a check, so yAxes must contain at least one axis.
            this.comboBoxAxis.SelectedIndex = 0;
            // The axis picker and its label appear only when there is more than one y axis to
            // choose from.
            this.comboBoxAxis.Visible = this.comboBoxAxis.Items.Count > 1;
            this.labelAxis.Visible    = this.comboBoxAxis.Visible;

            foreach (var item in lines) {
                // Each line starts checked or unchecked according to its Visible flag; GetLines
                // reads the flag back from the check state.
                this.checkedListBoxLines.Items.Add(item, item.Visible);
            }

            if (this.checkedListBoxLines.Items.Count > 0) {
                // Selecting the first item raises SelectedIndexChanged, which loads that line into
                // the panel. With no lines the whole editing panel is hidden instead.
                this.checkedListBoxLines.SelectedIndex = 0;
            }
            else {
                this.panelLineSettings.Visible = false;
            }

            this.comboBoxSeries.Items.Clear();
            // The items are the runner's series in the runner's own order. ButtonTrendLine_Click
            // relies on this when it indexes Series with comboBoxSeries.SelectedIndex.
            this.comboBoxSeries.Items.AddRange(this._linearRegressionRunner.Series.ToArray());

            if (this.comboBoxSeries.Items.Count == 0) {
                // A placeholder text keeps index 0 valid. Disabling the button keeps the
                // placeholder from ever being used as a series index.
                this.comboBoxSeries.Items.Add("No series available.");
                this.buttonTrendLine.Enabled = false;
            }
            else {
                this.buttonTrendLine.Enabled = true;
            }

            this.comboBoxSeries.SelectedIndex = 0;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Opens a colour dialog seeded from the swatch panel. The swatch's BackColor serves as the
        /// displayed line colour, so it is updated together with the line.
        /// </summary>
        private void ButtonLineColor_Click(object sender, EventArgs e) {
            try {
                using (Infragistics.UltraColorDialog dlg = new Infragistics.UltraColorDialog()) {
                    dlg.Color = this.panelLineColor.BackColor;
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    var result = dlg.ShowDialog();

                    // A cancelled dialog leaves both the swatch and the line unchanged.
                    if (result != DialogResult.OK) {
                        return;
                    }

                    this.panelLineColor.BackColor = dlg.Color;

                    if (this.m_selectedLine != null) {
                        this.m_selectedLine.LineColor = dlg.Color;
                    }
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        /// <summary>
        /// The R² controls only describe the last regression run on the previously shown line, so
        /// they are hidden before the newly selected line is loaded.
        /// </summary>
        private void CheckedListBoxLines_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                this.rSquaredEntry.Visible = false;
                this.rSquaredLabel.Visible = false;
                this.buttonR2Label.Visible = false;
                this.LoadLineDetails();
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        /// <summary>
        /// There is no m_loading check here. While LoadLineDetails sets the name, m_selectedLine is
        /// already the new line, so its own label is written back to it.
        /// </summary>
        private void TextBoxName_TextChanged(object sender, EventArgs e) {
            try {
                if (this.m_selectedLine != null) {
                    this.m_selectedLine.Label = this.textBoxName.Text;
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        /// <summary>
        /// Wired to Validated, so it runs when the entry loses focus after editing, not on every
        /// keystroke.
        /// </summary>
        private void UpDownParam1_ValueChanged(object sender, EventArgs e) {
            try {
                if (this.m_loading) {
                    return;
                }

                // The entry is hidden when a date picker stands in for it; in that case
                // DateTimePickerParam1_ValueChanged owns Param1.
                if(!this.entryParam1.Visible) {
                    return;
                }

                if(this.m_selectedLine == null) {
                    return;
                }

                // For time series the entry shows a slope per chosen time unit over the period in
                // entryParam3. RecalculateTimeSeries turns that into a per-tick slope instead of
                // storing the typed value.
                if (this.m_selectedLine.Equation == LineEquation.TimeSeries) {
                    this.RecalculateTimeSeries();
                }
                else {
                    this.m_selectedLine.Param1 = Convert.ToSingle(this.entryParam1.ValueAsDouble);
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        /// <summary>
        /// Param2 is written only while its numeric entry is visible; on date x axes
        /// DateTimePickerParam2_ValueChanged sets it instead.
        /// </summary>
        private void UpDownParam2_ValueChanged(object sender, EventArgs e) {
            try {
                if (this.m_loading) {
                    return;
                }

                if (!this.entryParam2.Visible) {
                    return;
                }

                if (this.m_selectedLine != null) {
                    this.m_selectedLine.Param2 = Convert.ToSingle(this.entryParam2.ValueAsDouble);
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void UpDownParam3_ValueChanged(object sender, EventArgs e) {
            try {
                if (this.m_loading) {
                    return;
                }

                if (!this.entryParam3.Visible) {
                    return;
                }

                if (this.m_selectedLine == null) {
                    return;
                }

                // Check for divide by zero problems
                if (this.entryParam3.ValueAsDouble <= 0) {
                    // A zero or negative period is rejected, so RecalculateTimeSeries never
                    // divides by it. The entry is put back to the line's earlier positive period,
                    // or to 1 if it has none, and Param3 keeps its old value. Example: typing 0
                    // with a stored Param3 of 7 restores 7.
                    if (this.m_selectedLine.Param3 <= 0) {
                        this.entryParam3.Value = 1;
                    }
                    else {
                        this.entryParam3.Value = this.m_selectedLine.Param3;
                    }
                }
                else {
                    this.m_selectedLine.Param3 = Convert.ToSingle(this.entryParam3.ValueAsDouble);
                }
                
                // The per-tick slope depends on the period, so a time series line is recalculated
                // after every period change.
                if (this.m_selectedLine.Equation == LineEquation.TimeSeries) {
                    this.RecalculateTimeSeries();
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ComboBoxStyle_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                if(this.m_selectedLine != null) {
                    // The cast works because the constructor fills the combo with
                    // LocalizedLineStyle items only.
                    this.m_selectedLine.LineStyle = (this.comboBoxStyle.SelectedItem as LocalizedLineStyle).LineStyle;
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        /// <summary>
        /// Re-shapes the panel for the chosen equation. It runs on user changes and is also called
        /// directly by LoadLineDetails when the type did not change.
        /// </summary>
        private void ComboBoxType_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                this.rSquaredEntry.Visible = false;
                this.rSquaredLabel.Visible = false;
                this.buttonR2Label.Visible = false;

                LineEquation selected = (LineEquation)this.comboBoxType.SelectedItem;

                // A time series needs dates on the x axis. On a numeric axis the user is told so,
                // and the combo is set back to the line's current equation; that raises this
                // handler again with the old type.
                if (selected == LineEquation.TimeSeries && this.m_xAxisType != AxisType.Date) {
                    Common.Messaging.ShowInformationMessage(Properties.Resources.TimeSeriesLineNotApplicable);
                    this.comboBoxType.SelectedItem = this.m_selectedLine.Equation;
                    return;
                }

                // Trend fitting is offered only for the two sloped kinds of line.
                this.panelTrend.Visible = selected == LineEquation.Linear || selected == LineEquation.TimeSeries;
                // UpdateLabels also writes the selected equation into the line. From here on,
                // m_selectedLine.Equation and selected are the same value.
                this.UpdateLabels();

                // A line without an axis gets the first y axis, so the m_yAxisTypes lookup below
                // always has a key.
                if(string.IsNullOrWhiteSpace(this.m_selectedLine.Axis)) {
                    this.m_selectedLine.Axis = this.comboBoxAxis.Items[0].ToString();
                }

                // Param1 is a position along one axis for vertical and horizontal lines. It is
                // entered as a date when that axis is a date axis: the x axis for vertical lines,
                // the line's own y axis for horizontal lines.
                if ((this.m_selectedLine.Equation == LineEquation.Vertical && this.m_xAxisType == AxisType.Date)
                 || (this.m_selectedLine.Equation == LineEquation.Horizontal && this.m_yAxisTypes[this.m_selectedLine.Axis] == AxisType.Date)) {
                    this.entryParam1.Visible          = false;
                    this.dateTimePickerParam1.Visible = true;
                }
                else {
                    this.entryParam1.Visible          = true;
                    this.dateTimePickerParam1.Visible = false;
                }

                // On date x axes, the intercept and both cutoffs are x positions and are edited
                // with date pickers; their numeric twins are hidden.
                bool xAxisIsDate = this.m_xAxisType == AxisType.Date || this.m_selectedLine.Equation == LineEquation.TimeSeries;

                if (xAxisIsDate) {
                    this.entryParam2.Visible             = false;
                    this.entryLowerCutoff.Visible        = false;
                    this.entryUpperCutoff.Visible        = false;
                    this.dateTimePickerParam2.Visible    = true;
                    // The Use X Min button only exists for the date form of Param2.
                    this.buttonUseXMin.Visible           = true;
                    this.dateTimePickerLowerX.Visible    = true;
                    this.dateTimePickerUpperX.Visible    = true;
                }
                else {
                    this.entryParam2.Visible             = true;
                    this.entryLowerCutoff.Visible        = true;
                    this.entryUpperCutoff.Visible        = true;
                    this.dateTimePickerParam2.Visible    = false;
                    this.buttonUseXMin.Visible           = false;
                    this.dateTimePickerLowerX.Visible    = false;
                    this.dateTimePickerUpperX.Visible    = false;
                }

                this.panelStandard.Visible           = this.m_selectedLine.Equation == LineEquation.Standard;
                
                if (this.panelStandard.Visible) {
                    this.comboBoxStandard.Items.Clear();
                    // For a Standard line, Param1 holds the id of the selected standard.
                    int standardId = Convert.ToInt32(this.m_selectedLine.Param1);
                    bool foundActiveStandard = false;

                    // Populate standard dropdown with active standards
                    foreach (var standard in GALMETRA.DataManagement.Chemistry.Services.ChemistryServices.Samples.GetActiveWaterQualityStandards()) {
                        this.comboBoxStandard.Items.Add(standard);
                        if (standard.Id == standardId) {
                            // The matching active standard is selected as it is added. If no id
                            // matches, the search goes on for an inactive one below.
                            this.comboBoxStandard.SelectedIndex = this.comboBoxStandard.Items.Count - 1;
                            foundActiveStandard = true;
                        }
                    }

                    // Check for an inactive standard if not found
                    if (!foundActiveStandard) {
                        var standard = Chemistry.Services.ChemistryServices.Samples.GetWaterQualityStandard(standardId);
                        if (standard != null) {
                            // The inactive standard is still listed, with a localized marker added
                            // to its short name, so that lines already using it can be shown.
                            standard.ShortName = standard.ShortName + " (" + Properties.Resources.Inactive + ")";
                            this.comboBoxStandard.Items.Add(standard);
                            this.comboBoxStandard.SelectedIndex = this.comboBoxStandard.Items.Count - 1;
                        }
                    }

                    if (this.comboBoxStandard.Items.Count == 0) {
                        this.comboBoxStandard.Items.Add(Properties.Resources.NoStandardsDefined);

                        // With no standards at all, the placeholder text is shown and the panel is
                        // disabled so nothing can be chosen.
                        this.panelStandard.Enabled = false;
                        this.comboBoxParameter.Visible = false;
                    }

                    // Falls back to the first entry when the line's id matched nothing. This
                    // raises ComboBoxStandard_SelectedIndexChanged, which, outside loading, stores
                    // that standard's id in Param1.
                    if (this.comboBoxStandard.SelectedIndex == -1) {
                        this.comboBoxStandard.SelectedIndex = 0;
                    }
                }

                // A vertical line has no x range to cut, so the cutoff panel is hidden for it.
                this.panelCutoffs.Visible = !(this.m_selectedLine.Equation == LineEquation.Vertical);
                if(this.panelCutoffs.Visible) {
                    this.checkBoxLowerCutoff.Checked = this.m_selectedLine.UseLowerCutoff;
                    this.checkBoxUpperCutoff.Checked = this.m_selectedLine.UseUpperCutoff;

                    if (xAxisIsDate) {
                        // A NaN cutoff means none has been stored yet. On a date axis the picker
                        // then starts at the axis minimum.
                        if (float.IsNaN(this.m_selectedLine.LowerX)) {
                            if (this.m_xAxisType == AxisType.Date) {
                                this.dateTimePickerLowerX.Value = new DateTime(Convert.ToInt64(this.m_minX));
                            }
                        }
                        else {
                            DateTime val = new DateTime(Convert.ToInt64(this.m_selectedLine.LowerX));
                            // A DateTimePicker refuses values before its MinDate. A stored cutoff
                            // at or before it is therefore skipped, and the picker keeps its
                            // current value.
                            if (val > this.dateTimePickerLowerX.MinDate) {
                                this.dateTimePickerLowerX.Value = val;
                            }
                        }

                        if (float.IsNaN(this.m_selectedLine.UpperX)) {
                            if (this.m_xAxisType == AxisType.Date) {
                                this.dateTimePickerUpperX.Value = new DateTime(Convert.ToInt64(this.m_maxX));
                            }
                        }
                        else {
                            this.dateTimePickerUpperX.Value = new DateTime(Convert.ToInt64(this.m_selectedLine.UpperX));
                        }
                    }
                    else {
                        if (float.IsNaN(this.m_selectedLine.LowerX)) {
                            if (this.m_xAxisType == AxisType.Date) {
                                this.entryLowerCutoff.Value = this.m_minX;
                            }
                        }
                        else {
                            this.entryLowerCutoff.Value = this.m_selectedLine.LowerX;
                        }

                        if (float.IsNaN(this.m_selectedLine.UpperX)) {
                            if (this.m_xAxisType == AxisType.Date) {
                                this.entryUpperCutoff.Value = this.m_maxX;
                            }
                        }
                        else {
                            this.entryUpperCutoff.Value = this.m_selectedLine.UpperX;
                        }
                    }
                }

                // Pushes the now-visible controls' values into the line after a type change.
                // During LoadLineDetails each of these handlers returns at once because m_loading
                // is set, so they only take effect when the user changes the type.
                this.DateTimePickerParam1_ValueChanged(sender, e);
                this.DateTimePickerParam2_ValueChanged(sender, e);
                this.UpDownLowerCutoff_ValueChanged(sender, e);
                this.UpDownParam1_ValueChanged(sender, e);
                this.UpDownParam2_ValueChanged(sender, e);
                this.UpDownParam3_ValueChanged(sender, e);
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        /// <summary>
        /// Wired to Validated, like the other numeric entries. The thickness is stored as entered.
        /// </summary>
        private void UpDownThickness_ValueChanged(object sender, EventArgs e) {
            try {
                if (this.m_selectedLine != null) {
                    this.m_selectedLine.LineThickness = Convert.ToSingle(this.entryThickness.ValueAsDouble);
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ButtonAdd_Click(object sender, EventArgs e) {
            try {
                // A new line is labelled with the localized default name and placed on the
                // currently chosen y axis, which is null if no axis is selected.
                PlotLine newLine = new PlotLine {
                    Label = Properties.Resources.NewLine
                };

                newLine.Axis = this.comboBoxAxis.SelectedItem?.ToString();

                // On a date x axis, a new line starts as a time series whose intercept date is the
                // axis start.
                if(this.m_xAxisType == AxisType.Date) {
                    newLine.Equation = LineEquation.TimeSeries;
                    newLine.Param2 = this.m_minX;

                    // m_selectedLine still points at the previously selected line here. The flag
                    // keeps the picker's ValueChanged from writing this date into that line.
                    this.m_loading = true;
                    this.dateTimePickerParam2.Value = new DateTime(Convert.ToInt64(this.m_minX));
                    this.m_loading = false;
                }

                this.checkedListBoxLines.Items.Add(newLine, true);
                // Selecting the new item raises SelectedIndexChanged, which loads it into the
                // panel.
                this.checkedListBoxLines.SelectedIndex = this.checkedListBoxLines.Items.Count - 1;
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ButtonDelete_Click(object sender, EventArgs e) {
            try {
                if (this.checkedListBoxLines.SelectedItem == null) {
                    return;
                }

                // After removal the selection stays at the same position, or moves to the new last
                // item. Example: with 3 lines, deleting index 2 selects index 1, while deleting
                // index 0 selects the line that moved into index 0.
                int selected = this.checkedListBoxLines.SelectedIndex;
                this.checkedListBoxLines.Items.RemoveAt(selected);
                if(this.checkedListBoxLines.Items.Count == 0) {
                    // With no lines left, there is nothing to edit, so the selection is cleared
                    // and the panel hidden.
                    this.m_selectedLine = null;
                    this.panelLineSettings.Visible = false;
                }
                else if(selected > this.checkedListBoxLines.Items.Count - 1) {
                    this.checkedListBoxLines.SelectedIndex = selected - 1;
                }
                else {
                    this.checkedListBoxLines.SelectedIndex = selected;
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void DateTimePickerParam1_ValueChanged(object sender, EventArgs e) {
            try {
                if(this.m_loading || !this.dateTimePickerParam1.Visible) {
                    return;
                }

                // Dates are stored as DateTime ticks converted to float, the same form that
                // LoadLineDetails turns back into a DateTime.
                this.m_selectedLine.Param1 = Convert.ToSingle(this.dateTimePickerParam1.Value.Ticks);
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void DateTimePickerParam2_ValueChanged(object sender, EventArgs e) {
            try {
                if(this.m_loading) {
                    return;
                }

                if (this.m_selectedLine == null) {
                    return;
                }

                // For Standard lines, Param2 holds the parameter id chosen in comboBoxParameter,
                // so a date must not overwrite it.
                if (this.m_selectedLine.Equation == LineEquation.Standard) {
                    return;
                }

                if (this.m_selectedLine.Equation == LineEquation.TimeSeries) {
                    // Stores the intercept so that Param1·t + Param2 is zero at the picked date t,
                    // in ticks. Example: slope 2e-12 and t = 6e17 give Param2 = -1.2e6.
                    // LoadLineDetails recovers t as -Param2 / Param1.
                    this.m_selectedLine.Param2 = -this.m_selectedLine.Param1 * this.dateTimePickerParam2.Value.Ticks;
                }
                else {
                    this.m_selectedLine.Param2 = Convert.ToSingle(this.dateTimePickerParam2.Value.Ticks);
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ComboBoxTimeUnit_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                if(this.m_loading || this.m_selectedLine == null) {
                    return;
                }

                // The unit only matters for time series. Changing it rescales the per-tick slope
                // from the values shown in the entries.
                if(this.m_selectedLine.Equation == LineEquation.TimeSeries) {
                    this.m_selectedLine.DateComponent = (DateComponent)this.comboBoxTimeUnit.SelectedItem;
                    this.RecalculateTimeSeries();
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void LineSettings_VisibleChanged(object sender, EventArgs e) {
            try {
                // LoadLineDetails does nothing while the control is hidden, so the current line is
                // loaded again each time the control becomes visible.
                if (this.Visible) {
                    this.CheckedListBoxLines_SelectedIndexChanged(sender, e);
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ButtonUseXMin_Click(object sender, EventArgs e) {
            try {
                // Setting the picker raises its ValueChanged, and that handler stores the matching
                // Param2.
                this.dateTimePickerParam2.Value = new DateTime(Convert.ToInt64(this.m_minX));
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ComboBoxStandard_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                if (this.m_selectedLine.Equation == LineEquation.Standard) {
                    var standard = this.comboBoxStandard.SelectedItem as GALMETRA.DataManagement.Chemistry.IWaterQualityStandard;

                    if (standard != null) {
                        // Inactive standards can be shown but not edited further: parameter
                        // choice, colour and title are locked for them.
                        this.comboBoxParameter.Enabled = standard.Active;
                        this.buttonStandardColor.Enabled = standard.Active;
                        this.buttonStandardTitle.Enabled = standard.Active;

                        int parameterId = 0;
                        // On a user change, the standard's id becomes the line's Param1. While
                        // loading, the line's stored parameter id is read from Param2 instead, so
                        // that the parameter can be reselected below. Only values between 0 and
                        // int.MaxValue, exclusive, count as ids.
                        if (!this.m_loading) {
                            this.m_selectedLine.Param1 = standard.Id;
                        }
                        else {
                            if (this.m_selectedLine.Param2 > 0 && this.m_selectedLine.Param2 < int.MaxValue) {
                                parameterId = Convert.ToInt32(this.m_selectedLine.Param2);
                            }
                        }

                        this.comboBoxParameter.Items.Clear();

                        // Only rows with a parameter id and an effective upper limit are listed as
                        // parameters for the line.
                        foreach (DataRow row in Chemistry.Services.ChemistryServices.Samples.GetStandardParameters(standard).Rows) {
                            if (row["Parameter_Id"] != DBNull.Value) {
                                int id = Convert.ToInt32(row["Parameter_Id"]);
                                if (row["EffectiveUpperLimit"] != DBNull.Value) {
                                    this.comboBoxParameter.Items.Add(GALMETRA.DataManagement.Core.Services.ChemicalServices.Parameters.GetParameter(id));

                                    if (this.m_loading && id == parameterId) {
                                        this.comboBoxParameter.SelectedIndex = this.comboBoxParameter.Items.Count - 1;
                                    }
                                }
                            }
                        }

                        // Without a stored match, the first parameter is selected. Outside loading
                        // this writes its id into Param2 through
                        // ComboBoxParameter_SelectedIndexChanged.
                        if (this.comboBoxParameter.Items.Count > 0 && this.comboBoxParameter.SelectedIndex < 0) {
                            this.comboBoxParameter.SelectedIndex = 0;
                        }
                    }
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ComboBoxParameter_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                if (this.m_loading) {
                    return;
                }

                // For Standard lines, Param2 holds the parameter id. A selection that is not a
                // parameter object is ignored.
                if (this.m_selectedLine.Equation == LineEquation.Standard) {
                    var parameter = this.comboBoxParameter.SelectedItem as GALMETRA.DataManagement.Chemistry.IParameter;
                    if (parameter == null) {
                        return;
                    }

                    this.m_selectedLine.Param2 = parameter.Id;
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ButtonStandardColor_Click(object sender, EventArgs e) {
            try {
                var standard = this.comboBoxStandard.SelectedItem as GALMETRA.DataManagement.Chemistry.IWaterQualityStandard;
                if (standard != null) {
                    // Copies the standard's exceedance colour to both the swatch and the line, as
                    // the colour dialog does.
                    this.panelLineColor.BackColor = standard.ExceedanceColor;
                    this.m_selectedLine.LineColor = standard.ExceedanceColor;
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ButtonStandardTitle_Click(object sender, EventArgs e) {
            try {
                var standard = this.comboBoxStandard.SelectedItem as GALMETRA.DataManagement.Chemistry.IWaterQualityStandard;
                if (standard != null) {
                    var parameter = this.comboBoxParameter.SelectedItem as GALMETRA.DataManagement.Chemistry.IParameter;
                    if (parameter != null) {
                        // Setting the name text raises TextBoxName_TextChanged, which copies the
                        // title into the line's Label.
                        this.textBoxName.Text = standard.ShortName + " - " + parameter.Name;
                    }
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }
        #endregion

        #region Data Loading
        private void LoadLineDetails() {
            // Returns before touching m_loading. LineSettings_VisibleChanged calls this again once
            // the control is shown.
            if(!this.Visible) {
                return;
            }
            try {
                // Set inside the try, so the finally clears it on every exit, including the early
                // return for a missing selection.
                this.m_loading = true;
                this.m_selectedLine = this.checkedListBoxLines.SelectedItem as PlotLine;

                if (this.m_selectedLine == null) {
                    return;
                }

                this.panelLineSettings.Visible = true;

                this.textBoxName.Text = this.m_selectedLine.Label;
                this.panelLineColor.BackColor = this.m_selectedLine.LineColor;
                this.entryThickness.Value = this.m_selectedLine.LineThickness;
                // Styles are matched by DashStyle value. A style not in the list leaves the
                // previous selection in place.
                foreach (LocalizedLineStyle item in this.comboBoxStyle.Items) {
                    if (item.LineStyle == this.m_selectedLine.LineStyle) {
                        this.comboBoxStyle.SelectedItem = item;
                        break;
                    }
                }

                bool sameType = Equals(this.comboBoxType.SelectedItem, this.m_selectedLine.Equation);
                this.comboBoxType.SelectedItem = this.m_selectedLine.Equation;

                // Setting SelectedItem to the equation already selected does not raise
                // SelectedIndexChanged. The handler is therefore called directly in that case,
                // so the type-dependent controls get filled from this line.
                if (sameType) {
                    this.ComboBoxType_SelectedIndexChanged(this, null);
                }

                // Selecting the axis writes nothing back, since its handler returns while loading.
                this.comboBoxAxis.SelectedItem = this.m_selectedLine.Axis;

                // Which input is visible was decided by the type handler above, so the value goes
                // into whichever form is shown.
                if (this.entryParam1.Visible) {
                    if (this.m_selectedLine.Equation == LineEquation.TimeSeries) {
                        // A time series shows its slope per chosen unit over the stored period,
                        // not the raw per-tick Param1.
                        this.entryParam1.Value = this.RecalculateSlope();
                    }
                    else {
                        this.entryParam1.Value = this.m_selectedLine.Param1;
                    }
                }
                else if (this.dateTimePickerParam1.Visible) {
                    DateTime val = new DateTime(Convert.ToInt64(this.m_selectedLine.Param1));
                    // A stored value of 0 becomes 1 January of year 1, which lies before the
                    // picker's MinDate. Such values are clamped to MinDate, because the picker
                    // refuses them.
                    if (val < this.dateTimePickerParam1.MinDate) {
                        this.dateTimePickerParam1.Value = this.dateTimePickerParam1.MinDate;
                    }
                    else {
                        this.dateTimePickerParam1.Value = val;
                    }
                }

                if (this.entryParam2.Visible) {
                    this.entryParam2.Value = this.m_selectedLine.Param2;
                }
                else if (this.dateTimePickerParam2.Visible) {
                    DateTime val = DateTime.Today;
                    // Reverses DateTimePickerParam2_ValueChanged to recover the zero-crossing
                    // date. When the slope is 0 that division is impossible, so Param2 is read as
                    // plain ticks instead.
                    if (this.m_selectedLine.Equation == LineEquation.TimeSeries && this.m_selectedLine.Param1 != 0) {
                        val = new DateTime(Convert.ToInt64(-this.m_selectedLine.Param2 / this.m_selectedLine.Param1));
                    }
                    else {
                        val = new DateTime(Convert.ToInt64(this.m_selectedLine.Param2));
                    }

                    if (val < this.dateTimePickerParam2.MinDate) {
                        this.dateTimePickerParam2.Value = this.dateTimePickerParam2.MinDate;
                    }
                    else {
                        this.dateTimePickerParam2.Value = val;
                    }
                }

                if (this.m_selectedLine.Equation == LineEquation.TimeSeries) {
                    // Period and unit are loaded only for time series lines. For other types,
                    // these controls keep whatever they held before.
                    this.entryParam3.Value = this.m_selectedLine.Param3;
                    this.comboBoxTimeUnit.SelectedItem = this.m_selectedLine.DateComponent;
                }

                // The label handlers below do not check m_loading, so each of these assignments
                // writes the same value straight back into the line.
                this.checkBoxShowLabel.Checked = this.m_selectedLine.ShowLabel;
                this.textBoxLabel.Text = this.m_selectedLine.LabelText;
                this.textBoxLabel.Font = this.m_selectedLine.LabelFont;
                this.panelLabelColor.BackColor = this.m_selectedLine.LabelColor;

                // Items are KeyValuePairs added in LineSettings_Load and are matched by their
                // AnchorPoint key.
                foreach (KeyValuePair<AnchorPoint, string> item in this.comboBoxAnchor.Items) {
                    if(item.Key == this.m_selectedLine.LabelAnchor) {
                        this.comboBoxAnchor.SelectedItem = item;
                    }
                }

                // NumericUpDown throws if the value lies outside its Minimum and Maximum. The
                // finally block still clears m_loading in that case.
                this.upDownLabelLocation.Value = Convert.ToDecimal(this.m_selectedLine.LabelLineDistance);
            }
            finally {
                this.m_loading = false;
            }
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Stores the combo's equation in the selected line and shows the parameter panels that
        /// equation uses, with matching captions.
        /// </summary>
        private void UpdateLabels() {
            LineEquation selected = (LineEquation)this.comboBoxType.SelectedItem;

            if(this.m_selectedLine != null) {
                this.m_selectedLine.Equation = selected;
            }

            this.panelTimeSeries.Visible = selected == LineEquation.TimeSeries;
            // Standard lines keep a standard id and a parameter id in Param1 and Param2, so both
            // parameter panels are hidden for them.
            this.panelParam1.Visible     = selected != LineEquation.Standard;
            this.panelParam2.Visible     = (selected == LineEquation.Linear || selected == LineEquation.TimeSeries);

            switch (selected) {
                case LineEquation.Horizontal:
                    this.labelParam1.Text = Properties.Resources.YValue;
                    break;
                case LineEquation.Vertical:
                    this.labelParam1.Text = Properties.Resources.XValue;
                    break;
                case LineEquation.Linear:
                    this.labelParam1.Text = Properties.Resources.Slope;
                    this.labelParam2.Text = Properties.Resources.YIntercept;
                    break;
                case LineEquation.TimeSeries:
                    this.labelParam1.Text = Properties.Resources.Slope;
                    this.labelParam2.Text = Properties.Resources.XIntercept;
                    break;
                // Standard shows neither parameter panel, so its captions are left unchanged.
                default:
                    break;
            }

            
        }

        private void RecalculateTimeSeries() {
            // Slope per unit is the entered rise over the entered period. Example: 3 over a period
            // of 2 with unit Days gives 1.5 per day.
            float slope = Convert.ToSingle(this.entryParam1.ValueAsDouble) / Convert.ToSingle(this.entryParam3.ValueAsDouble);

            switch (this.m_selectedLine.DateComponent) {
                case DateComponent.Seconds:
                    // Each divisor is the number of DateTime ticks in the unit, at 10,000,000
                    // ticks per second. Months count as 30 days and years as 365 days. Example:
                    // 1.5 per day / 864,000,000,000 ≈ 1.74e-12 per tick.
                    slope = slope / 10000000;
                    break;
                case DateComponent.Minutes:
                    slope = slope / 600000000;
                    break;
                case DateComponent.Hours:
                    slope = slope / 36000000000;
                    break;
                case DateComponent.Days:
                    slope = slope / 864000000000;
                    break;
                case DateComponent.Months:
                    slope = slope / 25920000000000;
                    break;
                case DateComponent.Years:
                    slope = slope / 315360000000000;
                    break;
                default:
                    break;
            }

            this.m_selectedLine.Param1 = slope;
            // Param2 depends on the slope, so it is rebuilt from the date currently in the
            // intercept picker.
            this.DateTimePickerParam2_ValueChanged(null, null);
        }

        /// <summary>
        /// The inverse of RecalculateTimeSeries: per-tick slope × ticks per unit × period. Example:
        /// 1.74e-12 × 864,000,000,000 × 2 ≈ 3. A unit outside the switch leaves the factor at 0,
        /// which shows a slope of 0.
        /// </summary>
        private float RecalculateSlope() {
            float factor = 0;

            switch (this.m_selectedLine.DateComponent) {
                case DateComponent.Seconds:
                    factor = 10000000;
                    break;
                case DateComponent.Minutes:
                    factor = 600000000;
                    break;
                case DateComponent.Hours:
                    factor = 36000000000;
                    break;
                case DateComponent.Days:
                    factor = 864000000000;
                    break;
                case DateComponent.Months:
                    factor = 25920000000000;
                    break;
                case DateComponent.Years:
                    factor = 315360000000000;
                    break;
                default:
                    break;
            }

            return factor * this.m_selectedLine.Param3 * this.m_selectedLine.Param1;
        }

        #endregion
        #endregion

        private void CheckBoxLowerCutoff_CheckedChanged(object sender, EventArgs e) {
            try {
                if(this.m_loading) {
                    return;
                }

                // The flag only turns the cutoff on or off; the cutoff value itself is kept in
                // LowerX.
                this.m_selectedLine.UseLowerCutoff = this.checkBoxLowerCutoff.Checked;
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void CheckBoxUpperCutoff_CheckedChanged(object sender, EventArgs e) {
            try {
                if (this.m_loading) {
                    return;
                }

                this.m_selectedLine.UseUpperCutoff = this.checkBoxUpperCutoff.Checked;
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void UpDownLowerCutoff_ValueChanged(object sender, EventArgs e) {
            try {
                // Closing the dialog validates the entries even when no line is selected (their
                // panel hidden): there is no line to set then.
                if (this.m_loading || this.m_selectedLine == null) {
                    return;
                }

                this.m_selectedLine.LowerX = Convert.ToSingle(this.entryLowerCutoff.ValueAsDouble);
                // Keeps the lower cutoff below the upper one by moving the upper entry to lower +
                // 1. Example: lower 10 against upper 8 sets the upper entry to 11. A NaN UpperX
                // fails the comparison, so no adjustment is made.
                if (this.m_selectedLine.LowerX >= this.m_selectedLine.UpperX) {
                    this.entryUpperCutoff.Value = this.entryLowerCutoff.ValueAsDouble + 1;
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void UpDownUpperCutoff_ValueChanged(object sender, EventArgs e) {
            try {
                // Closing the dialog validates the entries even when no line is selected (their
                // panel hidden): there is no line to set then.
                if (this.m_loading || this.m_selectedLine == null) {
                    return;
                }

                this.m_selectedLine.UpperX = Convert.ToSingle(this.entryUpperCutoff.ValueAsDouble);
                // Keeps the upper cutoff above the lower one by moving the lower entry to upper −
                // 1.
                if (this.m_selectedLine.LowerX >= this.m_selectedLine.UpperX) {
                    this.entryLowerCutoff.Value = this.entryUpperCutoff.ValueAsDouble - 1;
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ButtonResetLowerCutoff_Click(object sender, EventArgs e) {
            try {
                if (this.m_loading) {
                    return;
                }

                if (this.entryLowerCutoff.Visible) {
                    // Setting Value in code does not raise Validated, so the handler is called
                    // directly to store the reset cutoff.
                    this.entryLowerCutoff.Value = this.m_minX;
                    this.UpDownLowerCutoff_ValueChanged(sender, e);
                }
                else {
                    // The direct call after setting the picker also covers the case where the
                    // picker already held the axis minimum and raised no event.
                    this.dateTimePickerLowerX.Value = new DateTime(Convert.ToInt64(this.m_minX));
                    this.DateTimePickerLowerX_ValueChanged(sender, e);
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ButtonResetUpperCutoff_Click(object sender, EventArgs e) {
            try {
                if (this.m_loading) {
                    return;
                }

                if (this.entryUpperCutoff.Visible) {
                    this.entryUpperCutoff.Value = this.m_maxX;
                    this.UpDownUpperCutoff_ValueChanged(sender, e);
                }
                else {
                    this.dateTimePickerUpperX.Value = new DateTime(Convert.ToInt64(this.m_maxX));
                    this.DateTimePickerUpperX_ValueChanged(sender, e);
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void DateTimePickerUpperX_ValueChanged(object sender, EventArgs e) {
            try {
                if (this.m_loading || this.m_selectedLine == null) {
                    return;
                }

                this.m_selectedLine.UpperX = Convert.ToSingle(this.dateTimePickerUpperX.Value.Ticks);
                if (this.m_selectedLine.LowerX >= this.m_selectedLine.UpperX) {
                    // Keeps at least a one-day gap by moving the lower picker to one day before
                    // the upper date.
                    this.dateTimePickerLowerX.Value = this.dateTimePickerUpperX.Value.AddDays(-1);
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void DateTimePickerLowerX_ValueChanged(object sender, EventArgs e) {
            try {
                if (this.m_loading || this.m_selectedLine == null) {
                    return;
                }

                this.m_selectedLine.LowerX = Convert.ToSingle(this.dateTimePickerLowerX.Value.Ticks);
                if (this.m_selectedLine.LowerX >= this.m_selectedLine.UpperX) {
                    // Keeps at least a one-day gap by moving the upper picker to one day after the
                    // lower date.
                    this.dateTimePickerUpperX.Value = this.dateTimePickerLowerX.Value.AddDays(1);
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ComboBoxAxis_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                if (this.m_loading || this.m_selectedLine == null) {
                    return;
                }

                // Axis combo items are the y-axis labels from SetLines, and they are used as keys
                // into m_yAxisTypes.
                this.m_selectedLine.Axis = this.comboBoxAxis.SelectedItem.ToString();
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ButtonTrendLine_Click(object sender, EventArgs e) {
            try {
                // The combo was filled from the runner's Series in the same order, so the selected
                // index picks the matching series. The button is disabled when only the
                // placeholder is listed.
                var regress = this._linearRegressionRunner.RunLinearRegression(this._linearRegressionRunner.Series[this.comboBoxSeries.SelectedIndex]);
                this.m_selectedLine.Param1 = Convert.ToSingle(regress.Slope);
                this.m_selectedLine.Param2 = Convert.ToSingle(regress.Y_Intercept);

                if(this.m_selectedLine.Equation == LineEquation.TimeSeries) {
                    // The fitted slope is stored as Param1, and the line's time unit is set to
                    // days.
                    this.m_selectedLine.DateComponent = DateComponent.Days;
                }

                this.rSquaredEntry.Value   = regress.R_Squared;
                this.rSquaredEntry.Visible = true;
                this.rSquaredLabel.Visible = true;
                this.buttonR2Label.Visible = true;

                // Reloads the panel from the updated line, so the fitted values appear in the
                // entries.
                this.LoadLineDetails();
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        #region Text label
        /// <summary>
        /// Works like ButtonLineColor_Click, but for the label swatch and LabelColor.
        /// </summary>
        private void ButtonLabelColor_Click(object sender, EventArgs e) {
            try {
                using (Infragistics.UltraColorDialog dlg = new Infragistics.UltraColorDialog()) {
                    dlg.Color = this.panelLabelColor.BackColor;
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    var result = dlg.ShowDialog();

                    if (result != DialogResult.OK) {
                        return;
                    }

                    this.panelLabelColor.BackColor = dlg.Color;

                    if (this.m_selectedLine != null) {
                        this.m_selectedLine.LabelColor = dlg.Color;
                    }
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ButtonLabelFont_Click(object sender, EventArgs e) {
            try {
                using (FontDialog dlg = new FontDialog()) {
                    dlg.Font = this.textBoxLabel.Font;
                    if(dlg.ShowDialog() == DialogResult.OK) {
                        // The chosen font is shown in the label text box itself as a preview and
                        // stored on the line.
                        this.textBoxLabel.Font = dlg.Font;
                        this.m_selectedLine.LabelFont = dlg.Font;
                    }
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void TextBoxLabel_TextChanged(object sender, EventArgs e) {
            try {
                // Raised on every edit, including the text set by ButtonR2Label_Click, so
                // LabelText always follows the box.
                this.m_selectedLine.LabelText = this.textBoxLabel.Text;
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void CheckBoxShowLabel_CheckedChanged(object sender, EventArgs e) {
            try {
                this.m_selectedLine.ShowLabel = this.checkBoxShowLabel.Checked;
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void LineSettings_Load(object sender, EventArgs e) {
            try {
                // The anchor list is built once the control loads. LoadLineDetails and
                // ComboBoxAnchor_SelectedIndexChanged both expect its items to be
                // KeyValuePair<AnchorPoint, string>.
                this.comboBoxAnchor.Items.Clear();
                foreach (AnchorPoint item in System.Enum.GetValues(typeof(AnchorPoint))) {
                    this.comboBoxAnchor.Items.Add(new KeyValuePair<AnchorPoint, string>(item, item.ToDisplayName()));
                }
                // The combo shows each anchor's display name, while the pair's key is the
                // AnchorPoint stored on the line.
                this.comboBoxAnchor.DisplayMember = nameof(KeyValuePair<AnchorPoint, string>.Value);
                this.comboBoxAnchor.ValueMember = nameof(KeyValuePair<AnchorPoint, string>.Key);
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ComboBoxAnchor_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                // The unboxing cast relies on every item being a KeyValuePair<AnchorPoint,
                // string>, as LineSettings_Load adds them.
                KeyValuePair<AnchorPoint, string> selected = (KeyValuePair<AnchorPoint, string>)this.comboBoxAnchor.SelectedItem;
                this.m_selectedLine.LabelAnchor = selected.Key;
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void UpDownLabelLocation_ValueChanged(object sender, EventArgs e) {
            try {
                // The decimal from the up-down is stored on the line as a float distance.
                this.m_selectedLine.LabelLineDistance = Convert.ToSingle(this.upDownLabelLocation.Value);
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }

        private void ButtonR2Label_Click(object sender, EventArgs e) {
            try {
                // An empty label gets the R² line alone; otherwise the R² line is added on a new
                // line. Example: label "Fit" becomes "Fit" followed by a line reading "R² = 0.95".
                if(string.IsNullOrEmpty(this.textBoxLabel.Text)) {
                    this.textBoxLabel.Text = $"R² = {this.rSquaredEntry.ValueAsDouble}";
                }
                else {
                    this.textBoxLabel.Text += Environment.NewLine + $"R² = {this.rSquaredEntry.ValueAsDouble}";
                }
            }
            catch (Exception error) {
                error.LogAndShowErrorMessage();
            }
        }
        #endregion
    }
}
