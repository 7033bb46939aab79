using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using GALMETRA.Common;
using GALMETRA.DataManagement.Chemistry.Services;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.PlotModule.Plots
{
    /// <summary>
    /// A reference line drawn over a plot. Horizontal: y = Param1. Vertical: x = Param1.
    /// Linear and TimeSeries: y = Param1 * x + Param2 (a time series in ticks, Param3 and
    /// DateComponent being the unit the slope was entered in). Standard: Param1 is the water
    /// quality standard and Param2 the parameter; y is the standard's upper limit in the axis unit.
    /// </summary>
    public class PlotLine
    {
        public string Label { get; set; }

        public bool Visible { get; set; } = true;

        /// <summary>
        /// A line the plot type needs (Wilcox boundaries): it cannot be deleted.
        /// </summary>
        public bool Required { get; set; }

        public LineEquation Equation { get; set; } = LineEquation.Horizontal;

        /// <summary>
        /// The name of the Y axis the line belongs to.
        /// </summary>
        public string Axis { get; set; }

        public float Param1 { get; set; }

        public float Param2 { get; set; }

        public float Param3 { get; set; } = 1;

        public DateComponent DateComponent { get; set; } = DateComponent.Days;

        public DashStyle LineStyle { get; set; } = DashStyle.Solid;

        public Color LineColor { get; set; } = Color.Black;

        public float LineThickness { get; set; } = 1;

        public bool UseLowerCutoff { get; set; }

        public bool UseUpperCutoff { get; set; }

        public float LowerX { get; set; }

        public float UpperX { get; set; }

        public bool ShowLabel { get; set; }

        public string LabelText { get; set; }

        public Color LabelColor { get; set; } = Color.Black;

        public Font LabelFont { get; set; } = new Font(PlotStyle.DefaultFontFamily, 9);

        public AnchorPoint LabelAnchor { get; set; }

        public float LabelLineDistance { get; set; }

        /// <summary>
        /// True when a Standard line's standard is gone or holds no value for its parameter.
        /// </summary>
        public bool StandardMissing => Equation == LineEquation.Standard && float.IsNaN(EvaluateY(0));

        /// <summary>
        /// The line's Y at x, in the given axis unit (only a Standard line's value is converted).
        /// </summary>
        public float EvaluateY(float x, IUnitItem unit = null)
        {
            switch (Equation)
            {
                case LineEquation.Horizontal:
                    return Param1;
                case LineEquation.Vertical:
                    return float.NaN;
                case LineEquation.Standard:
                    return GetStandardValue(unit);
                default:
                    return Param1 * x + Param2;
            }
        }

        /// <summary>
        /// The line's X at y; for a horizontal line, NaN.
        /// </summary>
        public float EvaluateX(float y)
        {
            switch (Equation)
            {
                case LineEquation.Vertical:
                    return Param1;
                case LineEquation.Linear:
                case LineEquation.TimeSeries:
                    return Param1 == 0 ? float.NaN : (y - Param2) / Param1;
                default:
                    return float.NaN;
            }
        }

        /// <summary>
        /// The effective upper limit that standard Param1 sets for parameter Param2, converted
        /// from the parameter's unit to the given one; NaN when there is none.
        /// </summary>
        private float GetStandardValue(IUnitItem unit)
        {
            var standard = ChemistryServices.Samples.GetWaterQualityStandard(Convert.ToInt32(Param1));
            if (standard == null)
                return float.NaN;
            foreach (DataRow row in ChemistryServices.Samples.GetStandardParametersWithUnit(standard).Rows)
            {
                if (row["Parameter_Id"] == DBNull.Value || Convert.ToInt32(row["Parameter_Id"]) != Convert.ToInt32(Param2)
                    || row["EffectiveUpperLimit"] == DBNull.Value)
                    continue;
                double value = Convert.ToDouble(row["EffectiveUpperLimit"]);
                var from = unit == null ? null : UnitManager.GetUnitItem(unit.CategoryId, Convert.ToString(row["unitshortname"]));
                if (from != null && UnitManager.AreCompatible(from, unit))
                    value = UnitManager.Convert(from, unit, value);
                return Convert.ToSingle(value);
            }
            return float.NaN;
        }

        /// <summary>
        /// A time-series line given as y = slope * x + intercept with x an OLE Automation date (days
        /// since 30 December 1899), as trend tests report it.
        /// </summary>
        public static PlotLine NewOADateTimeSeries(float slope, float intercept)
        {
            double slopePerTick = slope / (double)TimeSpan.TicksPerDay;
            return new PlotLine
            {
                Equation = LineEquation.TimeSeries,
                Param1 = (float)slopePerTick,
                Param2 = (float)(intercept - slopePerTick * DateTime.FromOADate(0).Ticks)
            };
        }

        public PlotLine Clone()
        {
            return (PlotLine)MemberwiseClone();
        }

        public override string ToString() => Label;
    }
}
