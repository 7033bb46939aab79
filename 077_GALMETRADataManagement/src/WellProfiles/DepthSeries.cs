/*
 * Draws one well profile series as a value-against-depth curve. Each row of the base class's Data
 * gives an X from ValueEntity and a Y from DepthEntity, and both are scaled from the plot extents
 * into a pixel boundary. The base FillData loads the rows and then calls UpdateTopAndBottom here,
 * which converts every depth in place to true depth using the depth unit and records the
 * shallowest and deepest values. Draw later plots those converted depths. The DepthEntity setter
 * keeps DepthUnit in step with the chosen field or the parent's base unit, and ToXElement writes
 * all settings out as XML.
 */
namespace GALMETRA.DataManagement.WellProfiles
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using GALMETRA.DataManagement.Core;
    using GALMETRA.DataManagement.Core.Properties;
    using GALMETRA.DataManagement.Core.Services;
    using GALMETRA.DataManagement.Data;
    using GALMETRA.Common;
    using System.Xml.Linq;
    using GALMETRA.DataManagement.Entities;

    [Serializable]
    [TypeConverter(typeof(PlotConverter))]
    public class DepthSeries : Plot
    {
        #region members

        /// <summary>
        /// Both colors are replaced in the constructor by one random color, so these defaults are
        /// not what a new series shows.
        /// </summary>
        private Color m_lineColor = Color.LightBlue;

        private Color m_symbolColor = Color.LightBlue;

        private PlotStyle m_plotStyle = PlotStyle.PointsAndLines;

        private int m_lineThickness = 1;

        private string m_depthEntity = string.Empty;

        /// <summary>
        /// Unit of the depth column. It is null until DepthEntity or DepthUnit assigns it, and
        /// UpdateTopAndBottom does nothing while it is null.
        /// </summary>
        private IUnitItem m_depthUnit;

        #endregion

        #region constructors

        public DepthSeries(IMeasuredDepth parentDepth)
            : base(parentDepth)
        {
            Title = Properties.Resources.DepthSeries;
            // Each channel is drawn from the shared generator in the range 0 to 255, and the
            // symbol color starts equal to the line color.
            var red = m_random.Next(256);
            var green = m_random.Next(256);
            var blue = m_random.Next(256);

            m_lineColor = Color.FromArgb(red, green, blue);
            m_symbolColor = m_lineColor;
        }
        #endregion

        #region properties

        [Category("Settings")]
        [PropertyOrder(4)]
        [DisplayName("Line Color")]
        [Description("The color of the plot lines.")]
        public Color SeriesColor
        {
            get { return m_lineColor; }
            set { m_lineColor = value; }
        }
        [Category("Settings")]
        [DisplayName("Symbol Color")]
        [PropertyOrder(5)]
        [Description("The color of the plot symbols.")]
        public Color SymbolColor
        {
            get { return m_symbolColor; }
            set { m_symbolColor = value; }
        }
        [Category("Settings")]
        [DisplayName("Line Thickness")]
        [PropertyOrder(3)]
        [Description("The the thickness of the series line.")]
        [TypeConverter(typeof(IntegerTypeConverter))]
        public int LineThickness
        {
            get { return m_lineThickness; }
            set { m_lineThickness = value; }
        }

        [Category("Entities")]
        [DisplayName("Depth")]
        [Description("The field that represents the depth of a plot value. This corresponds to the Y-axis of the plot.")]
        [TypeConverter(typeof(EntityConverter))]
        public string DepthEntity
        {
            get { return m_depthEntity; }
            set
            {
                m_depthEntity = value;

                // For a table source the unit comes from the chosen field's metadata. A missing
                // table or field returns early and leaves the previous unit in place.
                if (DataSourceType == SourceType.Entity)
                {
                    var table = BaseServices.TemplateService.GetTableByName(DataSource);
                    if (table == (Table)null)
                    {
                        return;
                    }

                    var field = table[m_depthEntity];
                    if (field == (Field)null)
                    {
                        return;
                    }

                    // Initialize the data unit used by the data column.
                    m_depthUnit = field.GetUnitItem();
                }
                else
                {
                    // For a query source there is no field metadata to read, so the parent's base
                    // unit is used when it has one.
                    if (ParentDepth.BaseUnit != null)
                    {
                        m_depthUnit = ParentDepth.BaseUnit;
                    }
                }
            }
        }

        [Category("Entities")]
        [DisplayName("Depth Unit")]
        [Description("The unit of the field that represents the depth of a plot point.")]
        [TypeConverter(typeof(DataColumnLengthConverter))]
        public IUnitItem DepthUnit
        {
            get { return m_depthUnit; }
            set { m_depthUnit = value; }
        }


        [Category("Settings")]
        [PropertyOrder(2)]
        [DisplayName("Series Type")]
        [Description("How to draw the series.")]
        [TypeConverter(typeof(PlotStyleConverter))]
        public PlotStyle PlotStyle
        {
            get { return m_plotStyle; }
            set { m_plotStyle = value; }
        }
        #endregion

        #region methods

        /// <summary>
        /// Goes through the DepthEntity property rather than the field, so the depth unit is
        /// recomputed for the emptied name.
        /// </summary>
        public override void ClearEntities()
        {
            DepthEntity = string.Empty;
            ValueEntity = String.Empty;
        }

        public override void Draw(Graphics g, RectangleF boundary, RectangleF extents)
        {
            // Data is null after a failed load in the base FillData.
            if (Data == null || Data.Rows.Count == 0)
            {
                return;
            }

            Brush symbolBrush = new SolidBrush(SymbolColor);
            Pen seriesPen = new Pen(SeriesColor, m_lineThickness);

            // Example: boundary Left 10 and Width 200 with extents Left 0 and Width 100 give a
            // scale of 2, so value 25 maps to 25 * 2 + 10 = 60. An extents width of zero or less
            // falls back to a scale of 1.
            var horizontalScale = extents.Width > 0 ? boundary.Width / extents.Width : 1;
            var verticalScale = boundary.Height / extents.Height;

            // No line is drawn until a first point has been plotted.
            PointF? lastPoint = null;
            var fillPoints = new List<PointF>();
            for (int i = 0; i < Data.Rows.Count; ++i)
            {
                PointF point = new PointF();
                // Rows missing either value are skipped without resetting lastPoint, so the line
                // joins the points on each side of the gap.
                if (Data.Rows[i][ValueEntity] != DBNull.Value && Data.Rows[i][DepthEntity] != DBNull.Value)
                {
                    point.X = Convert.ToSingle(Data.Rows[i][ValueEntity]);
                    point.Y = Convert.ToSingle(Data.Rows[i][DepthEntity]);

                    // In logarithmic mode, values of zero or less have no logarithm and are
                    // skipped, again without breaking the line.
                    if (!(point.X <= 0 && m_logarithmic))
                    {
                        PointF scaledPoint = new PointF();
                        if (m_logarithmic)
                        {
                            // Places the value at its position between the logs of the left and
                            // right extents, times the width. Example: extents 1 to 1000 and value
                            // 10 give (1 - 0) / (3 - 0) = 1/3, so with Width 300 and Left 0 the X
                            // is 100.
                            scaledPoint.X =
                              (float)((Math.Log10(point.X) - Math.Log10(extents.Left)) /
                                   (Math.Log10(extents.Right) - Math.Log10(extents.Left))) *
                              boundary.Width + boundary.Left;
                        }
                        else
                        {
                            scaledPoint.X = (point.X - extents.Left) * horizontalScale + boundary.Left;
                        }
                        // A depth equal to extents.Top lands on boundary.Top, and larger depths
                        // move further down when extents.Height is positive.
                        scaledPoint.Y = (point.Y - extents.Top) * verticalScale + boundary.Top;

                        if (PlotStyle == PlotStyle.Lines || PlotStyle == PlotStyle.PointsAndLines)
                        {
                            if (lastPoint.HasValue)
                            {
                                g.DrawLine(seriesPen, lastPoint.Value, scaledPoint);
                            }

                            lastPoint = scaledPoint;
                        }

                        if (PlotStyle == PlotStyle.Points || PlotStyle == PlotStyle.PointsAndLines)
                        {
                            // The symbol is a circle centred on the point with a radius equal to
                            // the line thickness; thickness 2 gives a 4 by 4 circle.
                            g.FillEllipse(symbolBrush, scaledPoint.X - LineThickness, scaledPoint.Y - LineThickness,
                                m_lineThickness * 2, m_lineThickness * 2);
                        }

                        if (PlotStyle == PlotStyle.Area)
                        {
                            fillPoints.Add(scaledPoint);
                        }
                    }
                }
            }

            // The collected points run down the series in row order. Appending the bottom-left and
            // then the top-left corner of the boundary closes the polygon along the left edge, so
            // the area between that edge and the curve is filled.
            if (PlotStyle == PlotStyle.Area)
            {
                // The fill uses the line color, not the symbol color.
                symbolBrush = new SolidBrush(SeriesColor);

                // The area is closed at the top and the bottom.
                fillPoints.Add(new PointF(boundary.Left, boundary.Bottom));
                fillPoints.Add(new PointF(boundary.Left, boundary.Top));

                g.FillPolygon(symbolBrush, fillPoints.ToArray());
            }
        }

        public override void UpdateTopAndBottom()
        {
            // Starting from the extremes lets the first valid depth set both bounds. With no unit
            // or no usable rows, they stay at these values.
            Top = Double.MaxValue;
            Bottom = Double.MinValue;

            if (m_depthUnit == null)
            {
                return;
            }

            IUnitItem unit = m_depthUnit;
            // A depth unit that is not a length cannot be converted, so a warning is recorded and
            // the parent's base unit is used instead.
            if (m_depthUnit.CategoryId != (int)UnitCategory.Length)
            {
                Warnings.Add(string.Format(Properties.Resources.InvalidPlotUnit, Title, ParentDepth.BaseUnit.Name));
                unit = ParentDepth.BaseUnit;
            }

            foreach (DataRow row in Data.Rows)
            {
                if (row[DepthEntity] != DBNull.Value && row[DepthEntity] != DBNull.Value)
                {
                    // The cell is overwritten with the converted depth, so from here on Data holds
                    // true depths and Draw plots those.
                    row[DepthEntity] = ParentDepth.ToTrueDepth((double)row[DepthEntity], unit);
                    var depth = (double)row[DepthEntity];

                    Top = Math.Min(Top, depth);
                    Bottom = Math.Max(Bottom, depth);
                }
            }
        }

        public override XElement ToXElement()
        {
            // -1 is written when no depth unit is set.
            var depthUnitId = -1;
            if (m_depthUnit != null)
            {
                depthUnitId = m_depthUnit.UnitId;
            }

            return new XElement("Plot",
                new XElement("Entities",
                    new XElement("DepthPlotEntities",
                        new XAttribute("DataSourceType", DataSourceType),
                        new XAttribute("DataSource", DataSource),
                        new XElement("DepthEntity",
                            new XElement("DataSource", DepthEntity),
                            new XElement("UnitId", depthUnitId)),
                        new XElement("ValueEntity",
                            new XElement("DataSource", ValueEntity)))),
                new XElement("SeriesSettings",
                    new XElement("Item", "SERIECOLOR"),
                    new XElement("Item", SeriesColor.ToArgb()),
                    new XElement("Item", "SERIESYMBOLCOLOR"),
                    new XElement("Item", SymbolColor.ToArgb()),
                    new XElement("Item", "SERIEPLOTSTYLE"),
                    new XElement("Item", (int)PlotStyle),
                    new XElement("Item", "SERIELINEWIDTH"),
                    new XElement("Item", LineThickness),
                    new XElement("Item", "SeriesTitle"),
                    new XElement("Item", Title)));
        }
        #endregion
    }
}
