using System;
using System.Collections.Generic;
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
    /// A plot series that plots values by their depth.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PlotConverter))]
    public class DepthSeries : Plot
    {
        private Color m_lineColor = Color.LightBlue;
        private Color m_symbolColor = Color.LightBlue;
        private PlotStyle m_plotStyle = PlotStyle.PointsAndLines;
        private int m_lineThickness = 1;
        private string m_depthEntity = string.Empty;
        private IUnitItem m_depthUnit;

        /// <summary>
        /// The color of the series line.
        /// </summary>
        [Category("Settings")]
        [PropertyOrder(4)]
        [DisplayName("Line Color")]
        [Description("The color of the plot lines.")]
        public Color SeriesColor
        {
            get { return m_lineColor; }
            set { m_lineColor = value; }
        }

        /// <summary>
        /// The color of the symbol used to draw the series.
        /// </summary>
        [Category("Settings")]
        [DisplayName("Symbol Color")]
        [PropertyOrder(5)]
        [Description("The color of the plot symbols.")]
        public Color SymbolColor
        {
            get { return m_symbolColor; }
            set { m_symbolColor = value; }
        }

        /// <summary>
        /// The thickness of the series line.
        /// </summary>
        [Category("Settings")]
        [DisplayName("Line Thickness")]
        [PropertyOrder(3)]
        [Description("The the thickness of the series line.")]
        public int LineThickness
        {
            get { return m_lineThickness; }
            set { m_lineThickness = value; }
        }

        /// <summary>
        /// The field that represents the vertical position of a plot point.
        /// </summary>
        [Category("Entities")]
        [DisplayName("Depth")]
        [Description("The field that represents the depth of a plot value. This corresponds to the Y-axis of the plot.")]
        [TypeConverter(typeof(EntityConverter))]
        public string DepthEntity
        {
            get
            {
                return m_depthEntity;
            }

            set
            {
                m_depthEntity = value;
                if (DataSourceType == SourceType.Table)
                {
                    var table = _dataProvider.GetTable(DataSource);
                    if (table == null)
                    {
                        return;
                    }

                    var @field = table[m_depthEntity];
                    if (@field == null)
                    {
                        return;
                    }

                    // For database tables the depth unit comes from the field's metadata. If the
                    // table or field cannot be found, the earlier unit is kept.
                    m_depthUnit = @field.GetUnitItem();
                }
                else
                {
                    // the depth must be assumed to be the well profiles vertical location for well data
                    if (ParentDepth.BaseUnit != null)
                    {
                        m_depthUnit = ParentDepth.BaseUnit;
                    }
                }
            }
        }

        /// <summary>
        /// The unit of the field that represents the vertical position of a plot point.
        /// </summary>
        [Category("Entities")]
        [DisplayName("Depth Unit")]
        [Description("The unit of the field that represents the depth of a plot point.")]
        [TypeConverter(typeof(DataColumnLengthConverter))]
        public IUnitItem DepthUnit
        {
            get
            {
                return m_depthUnit;
            }

            set
            {
                m_depthUnit = value;
            }
        }

        /// <summary>
        /// The method used to draw the series.
        /// </summary>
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

        /// <summary>
		/// Initializes an instance of a line series.
		/// </summary>
		public DepthSeries(IMeasuredDepth parentDepth, IColumnDataProvider columnDataProvider)
			: base(parentDepth, columnDataProvider)
		{
            Title = Resources.DepthSeries;

            // choose a random color
            var r = m_random.Next(256);
            var g = m_random.Next(256);
            var b = m_random.Next(256);

            m_lineColor = Color.FromArgb(r, g, b);
            m_symbolColor = m_lineColor;
        }

        /// <summary>
        /// Clears the entities.
        /// </summary>
        public override void ClearEntities()
        {
            // Goes through the DepthEntity setter, which looks up the depth unit again.
            DepthEntity = string.Empty;
            ValueEntity = string.Empty;
        }

		/// <summary>
		/// Draws the plot.
		/// </summary>
		/// <param name="g">The graphics surface to draw the plot on.</param>
		/// <param name="boundary">The boundary to draw the plot on.</param>
		/// <param name="extents">The range of values that need to be plotted.</param>
		public override void Draw(Graphics g, RectangleF boundary, RectangleF extents)
		{
            if (Data == null || Data.Rows.Count == 0)
            {
                return;
            }

            var brush = new SolidBrush(SymbolColor);
            var pen = new Pen(SeriesColor, m_lineThickness);

            // A zero-width range falls back to a scale of 1 so values do not divide by zero.
            // Height has no such guard.
            var width = extents.Width > 0 ? boundary.Width / extents.Width : 1f;
            // Pixels per depth unit. Example: a 400 px boundary over 0 to 100 m gives 4 px per
            // metre, so 25 m maps to 100 px below the top.
            var height = boundary.Height / extents.Height;

            // Only used once hasPreviousPoint is true, so the first point starts the line rather
            // than connecting to this origin.
            var previousPoint = new PointF(extents.X, 0);
            var hasPreviousPoint = false;
            List<PointF> points = new List<PointF>();

	        // for each data row draw the value
            for (int i = 0; i < Data.Rows.Count; i++)
            {
                // get the value to plot
                var point = new PointF();
                // Rows without a value or a depth are skipped, and the line then joins the points
                // on either side of the gap.
                if (Data.Rows[i][ValueEntity] == DBNull.Value || Data.Rows[i][DepthEntity] == DBNull.Value)
                {
                    continue;
                }

                point.X = Convert.ToSingle(Data.Rows[i][ValueEntity]);
                point.Y = Convert.ToSingle(Data.Rows[i][DepthEntity]);

                // exclude 0 values in logarithmic images
                if (point.X <= 0 && m_logarithmic)
                {
                    continue;
                }

                var newPoint = new PointF();
                if (m_logarithmic)
                {
                    // Position uses the log fraction of the range. Example: on a 10 to 1000 range,
                    // 100 lands halfway because (2-1)/(3-1) = 0.5. Left and Right must be
                    // positive.
                    newPoint.X = (float)(Math.Log10(point.X) - Math.Log10(extents.Left)) /
                        (float)(Math.Log10(extents.Right) - Math.Log10(extents.Left)) *
                        boundary.Width + boundary.Left;
                }
                else
                {
                    newPoint.X = (point.X - extents.Left) * width + boundary.Left;
                }

                newPoint.Y = (point.Y - extents.Top) * height + boundary.Top;

                // draw appropriately
                if (PlotStyle == PlotStyle.Lines || PlotStyle == PlotStyle.PointsAndLines)
                {
                    if (hasPreviousPoint)
                    {
                        g.DrawLine(pen, previousPoint, newPoint);
                    }

                    previousPoint = newPoint;
                    hasPreviousPoint = true;
                }

                if (PlotStyle == PlotStyle.Points || PlotStyle == PlotStyle.PointsAndLines)
                {
                    // The symbol is a circle with a radius equal to the line thickness, centred on
                    // the point.
                    g.FillEllipse(brush, newPoint.X - LineThickness, newPoint.Y - LineThickness, LineThickness * 2, LineThickness * 2);
                }

                // need to capture all points if its an area plot to later make on enclosed polygon
                if (PlotStyle == PlotStyle.Area)
                {
                    points.Add(newPoint);
                }
            }

			// complete the area and draw the fill
			if (PlotStyle == PlotStyle.Area)
			{
				brush = new SolidBrush(SeriesColor);
                // The area is closed along the left edge, bottom to top, so the fill runs from the
                // left border to the value curve. The points are expected in depth order.
                points.Add(new PointF(boundary.Left, boundary.Bottom));
                points.Add(new PointF(boundary.Left, boundary.Top));
                g.FillPolygon(brush, points.ToArray());
			}
		}

        /// <summary>
        /// Converts the depths in the data used for this plot to true depth and updates the top and bottom.
        /// </summary>
        public override void UpdateTopAndBottom()
        {
            // Inverted extremes; if there is no unit or no rows, Top stays greater than Bottom.
            Top = double.MaxValue;
            Bottom = double.MinValue;

            if (DepthUnit == null)
            {
                return;
            }

            var unit = DepthUnit;

            // Only unit category 3 is accepted as a depth; any other unit gets a warning and the
            // parent's base unit is used in its place.
            if (DepthUnit.CategoryId != 3)
            {
                Warnings.Add(string.Format(Resources.InvalidPlotUnit, Title, ParentDepth.BaseUnit.Name));
                unit = ParentDepth.BaseUnit;
            }

            foreach (DataRow row in Data.Rows)
            {
                if (row[DepthEntity] == DBNull.Value || row[DepthEntity] == DBNull.Value)
                {
                    continue;
                }

                // Depths are overwritten in place with true depth, so calling this twice on the
                // same rows converts them twice. The cast needs the column to hold doubles.
                row[DepthEntity] = ParentDepth.ToTrueDepth((double)row[DepthEntity], unit);
                Top = Math.Min(Top, (double)row[DepthEntity]);
                Bottom = Math.Max(Bottom, (double)row[DepthEntity]);
            }
        }

        /// <summary>
        /// Produces an Xml representation of the object.
        /// </summary>
        public override XElement ToXElement()
        {
            // -1 is written when no depth unit is set.
            var unitId = -1;
            if (m_depthUnit != null) { unitId = m_depthUnit.UnitId; }

            return new XElement("Plot",
                new XElement("Entities",
                    new XElement("DepthPlotEntities",
                        new XAttribute("DataSourceType", DataSourceType),
                        new XAttribute("DataSource", DataSource),
                        new XElement("DepthEntity",
                            new XElement("DataSource", DepthEntity),
                            new XElement("UnitId", unitId)
                        ),
                        new XElement("ValueEntity", new XElement("DataSource", ValueEntity))
                    )
                ),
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
                    new XElement("Item", Title)
                )
            );
        }
    }
}
