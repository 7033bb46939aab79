/*
 * Draws a well profile series in which each data row becomes a horizontal bar over the depth
 * between its top and bottom fields, its length set by its value field. The three fields are
 * chosen by column name and read from the Data table the base plot holds. UpdateTopAndBottom
 * converts the top and bottom cells in place to true depth and sets the series' depth range, so it
 * has to run before Draw places bars at true depth. Color and transparency are edited in the
 * property grid, and ToXElement writes the fields, their units and these settings out as Xml.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;
using Resources = GALMETRA.DataManagement.Core.Properties.Resources;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// A plot series that draws each value as a bar over the depth interval between its top and
    /// bottom.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PlotConverter))]
    public class IntervalSeries : Plot
    {
        /// <summary>
        /// Light blue only until the constructor runs, which always replaces it with a random
        /// color.
        /// </summary>
        private Color m_intervalColor = Color.LightBlue;

        /// <summary>
        /// The color the intervals are filled with.
        /// </summary>
        [Category("Settings")]
        [PropertyOrder(4)]
        [DisplayName("Color")]
        [Description("The color of the intervals.")]
        public Color IntervalColor
        {
            get { return m_intervalColor; }
            set { m_intervalColor = value; }
        }

        /// <summary>
        /// Transparency of the fill in percent: 0 is opaque, 100 is invisible.
        /// </summary>
        [Category("Settings")]
        [PropertyOrder(5)]
        [DisplayName("Transparency")]
        [Description("The transparency of the intervals in percent.")]
        public int Transparency { get; set; }

        /// <summary>
        /// Name of the Data column holding each interval's top; empty until a field is chosen, and
        /// emptied again by ClearEntities.
        /// </summary>
        [Category("Entities")]
        [DisplayName("Top")]
        [Description("The field that represents the top depth of an interval.")]
        [TypeConverter(typeof(EntityConverter))]
        public string TopEntity { get; set; } = string.Empty;

        /// <summary>
        /// Unit of the top values, used by UpdateTopAndBottom to convert them; while it is null no
        /// conversion runs and the depth range stays unset.
        /// </summary>
        [Category("Entities")]
        [DisplayName("Top Unit")]
        [Description("The unit of the field that represents the top of an interval.")]
        [TypeConverter(typeof(DataColumnLengthConverter))]
        public IUnitItem TopUnit { get; set; }

        [Category("Entities")]
        [DisplayName("Bottom")]
        [Description("The field that represents the bottom depth of an interval.")]
        [TypeConverter(typeof(EntityConverter))]
        public string BottomEntity { get; set; } = string.Empty;

        [Category("Entities")]
        [DisplayName("Bottom Unit")]
        [Description("The unit of the field that represents the bottom of an interval.")]
        [TypeConverter(typeof(DataColumnLengthConverter))]
        public IUnitItem BottomUnit { get; set; }

        public IntervalSeries(IMeasuredDepth parentDepth, IColumnDataProvider columnDataProvider)
            : base(parentDepth, columnDataProvider)
        {
            Title = Resources.IntervalSeries;
            // Each channel is drawn from 0 to 255 and the color stays opaque; transparency is
            // applied only when drawing.
            m_intervalColor = Color.FromArgb(m_random.Next(256), m_random.Next(256), m_random.Next(256));
        }

        public override void ClearEntities()
        {
            // Only the three field names are reset; units, color and transparency are kept.
            TopEntity = string.Empty;
            BottomEntity = string.Empty;
            ValueEntity = string.Empty;
        }

        /// <summary>
        /// Draws one bar per row from the left border to the value, between the row's top and
        /// bottom; rows missing any of the three are skipped.
        /// </summary>
        public override void Draw(Graphics g, RectangleF boundary, RectangleF extents)
        {
            if (Data == null || Data.Rows.Count == 0)
                return;

            // Transparency is clamped to 0..100 and turned into an alpha of 0..255: 30 gives
            // 255*70/100 = 178.5, which Math.Round takes to the even 178, and -10 clamps to 0 and
            // gives a fully opaque 255.
            var alpha = (int)Math.Round(255 * (100 - Math.Max(0, Math.Min(100, Transparency))) / 100.0);
            var brush = new SolidBrush(Color.FromArgb(alpha, IntervalColor));
            // Pixels per value unit along x; an extent width of zero or less falls back to 1 so
            // the division never runs on zero.
            var width = extents.Width > 0 ? boundary.Width / extents.Width : 1f;
            var height = boundary.Height / extents.Height;

            foreach (DataRow row in Data.Rows)
            {
                // Every field name must be a column of Data; an empty name, as left by
                // ClearEntities, makes the row lookup throw.
                if (row[ValueEntity] == DBNull.Value || row[TopEntity] == DBNull.Value || row[BottomEntity] == DBNull.Value)
                    continue;

                var value = Convert.ToSingle(row[ValueEntity]);
                var top = Convert.ToSingle(row[TopEntity]);
                var bottom = Convert.ToSingle(row[BottomEntity]);

                float right;
                // On a log axis the bar ends at the value's log10 distance from the left extent as
                // a share of the log span: extents 1..1000 over 300 px put a value of 10 at
                // (1-0)/(3-0)*300 = 100 px right of the left border.
                if (m_logarithmic)
                {
                    // Log10 has no result for zero or negative values, so those rows draw nothing.
                    if (value <= 0)
                        continue;
                    right = (float)(Math.Log10(value) - Math.Log10(extents.Left)) /
                        (float)(Math.Log10(extents.Right) - Math.Log10(extents.Left)) * boundary.Width + boundary.Left;
                }
                else
                {
                    // Linear scale: extents 0..50 over 200 px give 4 px per unit, so a value of 10
                    // ends 40 px right of the left border.
                    right = (value - extents.Left) * width + boundary.Left;
                }

                // Taking the smaller and larger of top and bottom lets a row with the two swapped
                // still draw a rectangle of positive height.
                var y1 = (Math.Min(top, bottom) - extents.Top) * height + boundary.Top;
                var y2 = (Math.Max(top, bottom) - extents.Top) * height + boundary.Top;
                // Bars always start at the left border; a value left of the extents would give a
                // negative width, which is clamped to 0 so nothing is drawn.
                g.FillRectangle(brush, boundary.Left, y1, Math.Max(0, right - boundary.Left), y2 - y1);
            }
        }

        /// <summary>
        /// Converts the tops and bottoms in the data to true depth and updates the top and
        /// bottom of the series.
        /// </summary>
        public override void UpdateTopAndBottom()
        {
            // Starting at the opposite extremes lets the loop below narrow to the real range; if
            // no row qualifies, Top stays above Bottom.
            Top = double.MaxValue;
            Bottom = double.MinValue;

            // Without both units or without data the range stays at these inverted extremes.
            if (TopUnit == null || BottomUnit == null || Data == null)
                return;

            var topUnit = TopUnit;
            var bottomUnit = BottomUnit;
            // As for depth series, only unit category 3 is a depth.
            if (topUnit.CategoryId != 3)
            {
                Warnings.Add(string.Format(Resources.InvalidPlotUnit, Title, ParentDepth.BaseUnit.Name));
                topUnit = ParentDepth.BaseUnit;
            }
            if (bottomUnit.CategoryId != 3)
            {
                Warnings.Add(string.Format(Resources.InvalidPlotUnit, Title, ParentDepth.BaseUnit.Name));
                bottomUnit = ParentDepth.BaseUnit;
            }

            foreach (DataRow row in Data.Rows)
            {
                if (row[TopEntity] == DBNull.Value || row[BottomEntity] == DBNull.Value)
                    continue;

                // The cells are overwritten in place with the converted depths, so Draw afterwards
                // reads true depth, not the stored values.
                row[TopEntity] = ParentDepth.ToTrueDepth(Convert.ToDouble(row[TopEntity]), topUnit);
                row[BottomEntity] = ParentDepth.ToTrueDepth(Convert.ToDouble(row[BottomEntity]), bottomUnit);
                // Either cell may be the shallower one, so both are compared: rows 10–20 and 35–25
                // give Top 10 and Bottom 35.
                Top = Math.Min(Top, Math.Min((double)row[TopEntity], (double)row[BottomEntity]));
                Bottom = Math.Max(Bottom, Math.Max((double)row[TopEntity], (double)row[BottomEntity]));
            }
        }

        /// <summary>
        /// Produces the Xml the parser reads back as IntervalPlotEntities.
        /// </summary>
        public override XElement ToXElement()
        {
            // Units are written by id, with -1 for no unit, and the color as its ARGB integer;
            // SeriesSettings is a flat run of Item elements alternating a key and its value.
            return new XElement("Plot",
                new XElement("Entities",
                    new XElement("IntervalPlotEntities",
                        new XAttribute("DataSourceType", DataSourceType),
                        new XAttribute("DataSource", DataSource),
                        new XElement("TopEntity",
                            new XElement("DataSource", TopEntity),
                            new XElement("UnitId", TopUnit != null ? TopUnit.UnitId : -1)),
                        new XElement("BottomEntity",
                            new XElement("DataSource", BottomEntity),
                            new XElement("UnitId", BottomUnit != null ? BottomUnit.UnitId : -1)),
                        new XElement("ValueEntity", new XElement("DataSource", ValueEntity))
                    )
                ),
                new XElement("SeriesSettings",
                    new XElement("Item", "SERIECOLOR"),
                    new XElement("Item", IntervalColor.ToArgb()),
                    new XElement("Item", "Transparency"),
                    new XElement("Item", Transparency),
                    new XElement("Item", "SeriesTitle"),
                    new XElement("Item", Title)
                )
            );
        }
    }
}
