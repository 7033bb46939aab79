/*
 * Describes one plot axis, with its range, scale, unit, grid lines, tick marks and labels, as an
 * object that can be edited in a property grid and saved as JSON. AutoSize fits Min, Max and the
 * tick intervals to a data range, with separate branches for logarithmic, date and plain numeric
 * axes, and sends problems to the given reporter. GetTickMarks then turns the current Min, Max and
 * a TickMarks setting into marks placed from 0 to 1 with formatted labels, so it reflects whatever
 * range AutoSize or the user last set. ApplyParameterSettings sets the axis data type, label
 * format and unit from the first parameter of a plot parameter. Color and Unit are kept out of the
 * JSON and travel through ColorHolder and UnitId, which Clone relies on.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.PlotModule.Properties;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [JsonObject]
    public class PlotAxis
    {
        [Browsable(false)]
        public string Name { get; set; }

        [Browsable(false)]
        public AxisType DataType { get; set; }

        public AxisStyle Style { get; set; }

        /// <summary>
        /// When true, ApplyParameterSettings leaves Unit as it is.
        /// </summary>
        [Browsable(false)]
        public bool LockUnit { get; set; }

        /// <summary>
        /// On a date axis Min and Max hold DateTime ticks stored as float, and every date
        /// calculation below converts them back with Convert.ToInt64.
        /// </summary>
        [Category("General")]
        public float Max { get; set; }

        [Category("General")]
        public float Min { get; set; }

        [Category("General")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        [Browsable(false)]
        public bool Inverted { get; set; }

        /// <summary>
        /// The currently selected unit for the axis
        /// </summary>
        [Category("General")]
        [JsonIgnore]
        public IUnitItem Unit { get; set; }

        /// <summary>
        /// Carries Unit through JSON. It reads -1 when no unit is set, and on write it looks the
        /// unit up through UnitManager, so deserialization restores Unit from its id.
        /// </summary>
        [Browsable(false)]
        public int UnitId { get => Unit != null ? Unit.UnitId : -1; set => Unit = UnitManager.GetUnitItem(value); }

        [Category("General")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool Show { get; set; } = true;

        [Category("General")]
        public AxisTitle AxisTitle { get; set; } = new AxisTitle();

        [Category("Lines")]
        public GridLines MajorGridLines { get; set; } = new GridLines()
        {

        };

        [Category("Lines")]
        public GridLines MinorGridLines { get; set; } = new GridLines()
        {
            Show = false
        };

        [Category("Lines")]
        public TickMarks MajorTickMarks { get; set; } = new TickMarks()
        {
            Length = 5
        };

        [Category("Lines")]
        public TickMarks MinorTickMarks { get; set; } = new TickMarks()
        {
            Length = 3
        };

        [Category("Lines")]
        public TickLabels TickLabels { get; set; } = new TickLabels();

        /// <summary>
        /// When false, AutoSize keeps Min and Max, except on a logarithmic axis whose Min is zero
        /// or below.
        /// </summary>
        [Category("General")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool Auto { get; set; } = true;

        [Category("General")]
        [JsonIgnore]
        public Color Color { get; set; } = Color.Black;

        [Category("General")]
        public bool Logarithmic { get; set; }

        /// <summary>
        /// Carries Color through JSON as a packed ARGB integer, because Color itself is ignored by
        /// the serializer.
        /// </summary>
        [Browsable(false)]
        public int ColorHolder { get => Color.ToArgb(); set => Color = Color.FromArgb(value); }

        public float Thickness { get; set; } = 1;

        public bool SettingsRestored { get; set; } = false;

        /// <summary>
        /// A new axis starts with a range of 0 to 0.1, "0.0" labels and a bold 12-point title until
        /// AutoSize or the user changes them.
        /// </summary>
        public PlotAxis(string name, string title)
        {
            Name = name;
            AxisTitle.Text = title;
            TickLabels.Format = "0.0";
            AxisTitle.Font = new Font(PlotStyle.DefaultFontFamily, 12, FontStyle.Bold);
            Inverted = false;
            AxisTitle.Show = true;
            Max = 0.1f;
            Min = 0;
        }

        /// <summary>
        /// Fits the axis to the data bounds min and max. The intervals value goes to
        /// IntervalCalculator together with the span, and the calculator's rounding and interval
        /// then set Min, Max and the tick steps.
        /// </summary>
        public void AutoSize(float min, float max, int intervals, IProblemReporter reporter)
        {
            // A manual axis is skipped unless it is logarithmic with a Min of zero or below, which
            // a log scale cannot show, so such an axis is still recalculated.
            if (!Auto)
            {
                if (!Logarithmic || Min > 0)
                    return;
            }

            if (Logarithmic)
            {
                // A log axis needs positive data. If even the largest value is zero or below, the
                // error is reported and the axis keeps its range.
                if (max <= 0)
                {
                    string message = string.Format(Resources.NegativeLogarithmicAxisWarning, Name);
                    reporter.ReportError(message);
                    return;
                }
            }

            // Infinite bounds give no usable span, so the axis keeps its previous values.
            if (Single.IsInfinity(min) || Single.IsInfinity(max))
                return;

            if (min == max)
            {
                // Special case: All values are the same. Find suitable values also due to special cases set fixed intervals and return 
                if (DataType == AxisType.Date)
                {
                    // A single date gets a window ending three days after it and starting three
                    // days before it when Min is above 3, with a major tick every 2 days and a
                    // minor tick every day.
                    Min = min;
                    DateTime minDate = new DateTime(Convert.ToInt64(Min));
                    if (Min > 3)
                        Min = minDate.AddDays(-3).Ticks;
                    else
                        Min = minDate.Ticks;
                    Max = minDate.AddDays(3).Ticks;
                    MajorTickMarks.Interval = 2;
                    MajorTickMarks.Granularity = DateComponent.Days;
                    MinorTickMarks.Interval = 1;
                    MinorTickMarks.Granularity = DateComponent.Days;

                }
                else
                {
                    // A single value on a log axis gets one decade on each side, so 5 gives 0.5 to
                    // 50.
                    if (Logarithmic)
                    {
                        Min = min / 10;
                        Max = min * 10;
                    }
                    else
                    {
                        // In float arithmetic min / 10 * 10 comes back to min, so the window is 10
                        // wide with the value in the middle: 7 gives 2 to 12.
                        Min = min / 10 * 10 - 5;
                        Max = Min + 10;
                    }
                    // Steps of 5 and 1 split that 10-wide window into two major and ten minor
                    // parts.
                    MajorTickMarks.Interval = 5;
                    MinorTickMarks.Interval = 1;
                }
                return;
            }

            // General case. Find suitable values
            IntervalCalculator calculator = new IntervalCalculator(max - min, intervals);

            // A non-date log axis snaps its bounds to the calculator's nearest log values around
            // the data.
            if (DataType != AxisType.Date && Logarithmic)
            {
                // The earlier bounds are saved so that a manual axis can get its own Max back
                // below.
                float autoMin = Min;
                float autoMax = Max;

                // Log axis
                Min = Convert.ToSingle(calculator.NearestLogBelow(min));
                Max = Convert.ToSingle(calculator.NearestLogAbove(max));

                // Illegal min-value for logarithmic axis.
                if (Logarithmic && !Auto && autoMin <= 0)
                {
                    // Only a manual log axis whose Min was zero or below gets here, the case let
                    // through at the top. The computed Min replaces it and is named in the
                    // warning, while the user's Max is restored.
                    reporter.ReportWarning(string.Format(Resources.InvalidLogAxisMin, Name, Min));
                    Max = autoMax;
                }

            }

            else if (DataType == AxisType.Date)
            {
                // Date axis
                DateTime minDate = new DateTime(Convert.ToInt64(min));
                DateTime maxDate = new DateTime(Convert.ToInt64(max));
                // Dates at the ends of the DateTime range cannot be padded without leaving that
                // range, so they are rounded as plain numbers instead.
                if (minDate == DateTime.MinValue || maxDate == DateTime.MaxValue)
                {
                    Min = Convert.ToSingle(calculator.NearestIntervalBelow(min));
                    Max = Convert.ToSingle(calculator.NearestIntervalAbove(max));
                }
                else
                {
                    // Padding grows with the span: a month on each side beyond 730 days, a day
                    // beyond 7 days, otherwise an hour. The padded ticks are then rounded outward
                    // by the calculator, whose interval came from the unpadded span.
                    TimeSpan totalTime = (maxDate - minDate);
                    if (totalTime.Days > 730) // 2 years
                    {
                        minDate = minDate.AddMonths(-1);
                        maxDate = maxDate.AddMonths(1);
                    }
                    else if (totalTime.Days > 7) // 1 week
                    {
                        minDate = minDate.AddDays(-1);
                        maxDate = maxDate.AddDays(1);
                    }
                    else
                    {
                        minDate = minDate.AddHours(-1);
                        maxDate = maxDate.AddHours(1);
                    }

                    Min = Convert.ToSingle(calculator.NearestIntervalBelow(minDate.Ticks));
                    Max = Convert.ToSingle(calculator.NearestIntervalAbove(maxDate.Ticks));
                }
            }

            else
            {
                // Normal axis
                Min = Convert.ToSingle(calculator.NearestIntervalBelow(min));
                Max = Convert.ToSingle(calculator.NearestIntervalAbove(max));
            }

            // Date axes use calendar steps chosen from the final span, not the calculator's
            // interval. For example, a 400-day span gives a major mark every 3 months and a minor
            // mark every month.
            if (DataType == AxisType.Date)
            {
                DateTime minDate = new DateTime(Convert.ToInt64(Min));
                DateTime maxDate = new DateTime(Convert.ToInt64(Max));
                TimeSpan totalTime = (maxDate - minDate);
                if (totalTime.Days > 730) // 2 years
                {
                    MajorTickMarks.Interval = 1;
                    MajorTickMarks.Granularity = DateComponent.Years;
                    MinorTickMarks.Interval = 6;
                    MinorTickMarks.Granularity = DateComponent.Months;
                }
                else if (totalTime.Days > 360) // 1 year
                {
                    MajorTickMarks.Interval = 3;
                    MajorTickMarks.Granularity = DateComponent.Months;
                    MinorTickMarks.Interval = 1;
                    MinorTickMarks.Granularity = DateComponent.Months;
                }
                else if (totalTime.Days > 60) // 2 months
                {
                    MajorTickMarks.Interval = 1;
                    MajorTickMarks.Granularity = DateComponent.Months;
                    MinorTickMarks.Interval = 10;
                    MinorTickMarks.Granularity = DateComponent.Days;
                }
                else if (totalTime.Days > 2) // 2 days
                {
                    MajorTickMarks.Interval = 4;
                    MajorTickMarks.Granularity = DateComponent.Days;
                    MinorTickMarks.Interval = 1;
                    MinorTickMarks.Granularity = DateComponent.Days;
                }
                else if (totalTime.TotalHours > 2) // 2 hours
                {
                    MajorTickMarks.Interval = 1;
                    MajorTickMarks.Granularity = DateComponent.Hours;
                    MinorTickMarks.Interval = 20;
                    MinorTickMarks.Granularity = DateComponent.Minutes;
                }
                else if (totalTime.Minutes > 2) // 2 minutes
                {
                    MajorTickMarks.Interval = 1;
                    MajorTickMarks.Granularity = DateComponent.Minutes;
                    MinorTickMarks.Interval = 20;
                    MinorTickMarks.Granularity = DateComponent.Seconds;
                }
                else
                {
                    MajorTickMarks.Interval = 20;
                    MajorTickMarks.Granularity = DateComponent.Seconds;
                    MinorTickMarks.Interval = 5;
                    MinorTickMarks.Granularity = DateComponent.Seconds;
                }
            }
            else
            {
                // Numeric and log axes take the calculator's interval for major ticks and split it
                // into five minor steps, so an interval of 2 gives minor ticks every 0.4.
                MajorTickMarks.Interval = Convert.ToSingle(calculator.Interval);
                MinorTickMarks.Interval = MajorTickMarks.Interval / 5;
            }
        }

        public void AutoSize(float min, float max, IProblemReporter reporter)
        {
            // Ten intervals is the default target.
            AutoSize(min, max, 10, reporter);
        }

        /// <summary>
        /// Create a copy of the axis.
        /// </summary>
        /// <returns></returns>
        public PlotAxis Clone()
        {
            // The JSON round trip copies only serialized members. Unit returns through UnitId and
            // Color through ColorHolder, and the title, grid and tick objects come back as new
            // instances.
            return JsonConvert.DeserializeObject<PlotAxis>(JsonConvert.SerializeObject(this));
        }

        public override string ToString()
        {
            return Name;
        }

        public List<AxisMark> GetMinorMarks()
        {
            return GetTickMarks(MinorTickMarks);
        }

        public List<AxisMark> GetMajorMarks()
        {
            return GetTickMarks(MajorTickMarks);
        }

        /// <summary>
        /// Position is the fraction of the axis from Min (0) to Max (1). An empty or reversed range
        /// returns an empty list.
        /// </summary>
        public List<AxisMark> GetTickMarks(TickMarks tickMarks)
        {
            List<AxisMark> result = new List<AxisMark>();
            float range = Max - Min;
            if (range <= 0)
                return result;

            if (DataType == AxisType.Date)
            {
                // Set min date using care for the given granularity
                // Set the max date to the last value smaller than or equal to Max
                DateTime minDate = new DateTime(Convert.ToInt64(Min));
                // Each branch cuts the start back to a whole day, month, year, hour, minute or
                // second and steps by Interval of that unit while below Max. Marks at or before
                // Min are dropped. For example, with Min at 10 March 14:00 and a 4-day step, the
                // first candidate, 10 March 00:00, is dropped and marks follow on 14 March, 18
                // March and so on. A granularity that matches none of the branches gives no marks.
                if (tickMarks.Granularity == DateComponent.Days)
                {
                    minDate = new DateTime(minDate.Year, minDate.Month, minDate.Day);
                    for (; minDate.Ticks < Max; minDate = minDate.AddDays(tickMarks.Interval))
                    {
                        float pos = (minDate.Ticks - Min) / range;
                        if (pos > 0)
                            result.Add(new AxisMark() { Position = pos, Label = minDate.ToString(TickLabels.Format) });
                    }
                }
                else if (tickMarks.Granularity == DateComponent.Months)
                {
                    minDate = new DateTime(minDate.Year, minDate.Month, 1);
                    for (; minDate.Ticks < Max; minDate = minDate.AddMonths((int)tickMarks.Interval))
                    {
                        float pos = (minDate.Ticks - Min) / range;
                        if (pos > 0)
                            result.Add(new AxisMark() { Position = pos, Label = minDate.ToString(TickLabels.Format) });
                    }
                }
                else if (tickMarks.Granularity == DateComponent.Years)
                {
                    minDate = new DateTime(minDate.Year, 1, 1);
                    for (; minDate.Ticks < Max; minDate = minDate.AddYears((int)tickMarks.Interval))
                    {
                        float pos = (minDate.Ticks - Min) / range;
                        if (pos > 0)
                            result.Add(new AxisMark() { Position = pos, Label = minDate.ToString(TickLabels.Format) });
                    }
                }
                else if (tickMarks.Granularity == DateComponent.Hours)
                {
                    minDate = new DateTime(minDate.Year, minDate.Month, minDate.Day, minDate.Hour, 0, 0);
                    for (; minDate.Ticks < Max; minDate = minDate.AddHours((int)tickMarks.Interval))
                    {
                        float pos = (minDate.Ticks - Min) / range;
                        if (pos > 0)
                            result.Add(new AxisMark() { Position = pos, Label = minDate.ToString(TickLabels.Format) });
                    }
                }
                else if (tickMarks.Granularity == DateComponent.Minutes)
                {
                    minDate = new DateTime(minDate.Year, minDate.Month, minDate.Day, minDate.Hour, minDate.Minute, 0);
                    for (; minDate.Ticks < Max; minDate = minDate.AddMinutes((int)tickMarks.Interval))
                    {
                        float pos = (minDate.Ticks - Min) / range;
                        if (pos > 0)
                            result.Add(new AxisMark() { Position = pos, Label = minDate.ToString(TickLabels.Format) });
                    }
                }
                else if (tickMarks.Granularity == DateComponent.Seconds)
                {
                    minDate = new DateTime(minDate.Year, minDate.Month, minDate.Day, minDate.Hour, minDate.Minute, minDate.Second);
                    for (; minDate.Ticks < Max; minDate = minDate.AddSeconds((int)tickMarks.Interval))
                    {
                        float pos = (minDate.Ticks - Min) / range;
                        if (pos > 0)
                            result.Add(new AxisMark() { Position = pos, Label = minDate.ToString(TickLabels.Format) });
                    }
                }
            }
            else // Normal axis/ log axis
            {
                // Each round starts at Min, or at 1 when Min is not positive, and grows tenfold.
                // It adds marks at 1 to 9 times its start, labelling only the first, and stops at
                // the first mark past Max. With Min 1 and Max 100 this gives marks at 1 to 9, 10
                // to 90 and 100, labelled 1, 10 and 100, each placed by its log position between
                // Min and Max.
                if (Logarithmic)
                {
                    float curMin = Min;
                    if (curMin <= 0)
                        curMin = 1;

                    while (curMin <= Max)
                    {
                        for (int i = 0; i < 9; ++i)
                        {
                            float mark = curMin + curMin * i;
                            float position = Convert.ToSingle((Math.Log10(mark) - Math.Log10(Min)) / (Math.Log10(Max) - Math.Log10(Min)));
                            if (mark > Max)
                                break;
                            else
                            {
                                if (i == 0)
                                    result.Add(new AxisMark() { Position = position, Label = mark.ToString(TickLabels.Format) });
                                else
                                    result.Add(new AxisMark() { Position = position, Label = string.Empty });
                            }
                        }

                        curMin *= 10;
                    }
                }
                else
                {
                    // The step is the tick interval as a fraction of the range. Steps of 0.0001 or
                    // less, meaning more than 10,000 marks, or steps that are not positive return
                    // nothing. With Min 0, Max 10 and Interval 2 the step is 0.2, and marks sit at
                    // 0, 0.2, 0.4 and so on, labelled 0, 2, 4 by adding Interval to a separate
                    // running value.
                    float interval = tickMarks.Interval / (Max - Min);
                    if (interval <= 0.0001)
                        return result;

                    float value = Min;
                    for (float pos = 0; pos <= 1.0f; pos += interval)
                    {
                        result.Add(new AxisMark() { Position = pos, Label = value.ToString(TickLabels.Format) });
                        value += tickMarks.Interval;
                    }
                }
            }
            return result;
        }

        public void ApplyParameterSettings(PlotParameter plotParameter)
        {
            // Unitless axes keep their type, format and unit.
            if (Style == AxisStyle.Unitless || Style == AxisStyle.UnitlessDiscontinuous)
            {
                return;
            }

            // Only the first parameter is used, because the loop ends with break after one pass.
            // An empty parameter list changes nothing.
            foreach (IParameter parameter in plotParameter.Parameters)
            {
                DataType dataType = GALMETRA.DataManagement.Data.DataType.String; // Initially set as none numeric data in case it doesn't match any of the if statements below
                // Strings?
                if (parameter.Type == ParameterType.Sample || parameter.Type == ParameterType.Station || parameter.Type == ParameterType.Calculated)
                {
                    // Sample and station parameters take their type from the field of the same
                    // internal name in the known table. Calculated ones take it from Tag when it
                    // is set, and otherwise stay Double.
                    dataType = GALMETRA.DataManagement.Data.DataType.Double;
                    if (parameter.Type == ParameterType.Sample)
                        dataType = GALMETRA.DataManagement.Core.Data.KnownTables.Sample.GetFieldByName(parameter.InternalName).DataType;
                    else if (parameter.Type == ParameterType.Station)
                        dataType = GALMETRA.DataManagement.Core.Data.KnownTables.Station.GetFieldByName(parameter.InternalName).DataType;
                    else
                    {
                        if (parameter.Tag != null)
                            dataType = (DataType)parameter.Tag;
                    }

                    if (dataType.IsDateAndOrTime())
                    {
                        // Only an axis that was not already a date axis is switched and given
                        // day-month-year labels, so a format chosen earlier for a date axis is
                        // kept.
                        if (DataType != AxisType.Date)
                        {
                            DataType = AxisType.Date;
                            TickLabels.Format = "dd-MM-yyyy";
                        }
                    }
                    else if (dataType == GALMETRA.DataManagement.Data.DataType.Double)
                    {
                        DataType = AxisType.Numeric;
                        TickLabels.Format = "0.0";
                    }
                    else if (dataType == GALMETRA.DataManagement.Data.DataType.String)
                    {
                        DataType = AxisType.String;
                    }
                    else
                    {
                        DataType = AxisType.Unknown;
                    }
                }
                else if (DataType != AxisType.Numeric)
                {
                    // Any other parameter type is treated as numeric. An axis that is already
                    // numeric keeps its current label format.
                    DataType = AxisType.Numeric;
                    TickLabels.Format = "0.0";
                }


                // Unless the unit is locked, the parameter's unit replaces the axis unit only when
                // the unit categories differ, with a missing unit on one side counted as a
                // difference. A unit picked within the same category is kept.
                if (!LockUnit && Unit?.CategoryId != parameter?.Unit?.CategoryId)
                {
                    Unit = parameter.Unit;
                }
                break;
            }
        }
    }
}
