/*
 * Plots point measurements down a well profile column, each as an optional image or symbol with
 * optional text beside it. FillData asks the data provider for a table, makes its columns writable
 * and then calls UpdateTopAndBottom. That call rewrites each depth as a true depth and records the
 * smallest and largest as Top and Bottom. Draw maps each row's converted depth to a vertical pixel
 * position inside the boundary handed to it and draws the marker and label there. FillData must
 * run before Draw, because Draw does nothing while Data is null. ToXElement and SettingsXElements
 * write the entity mapping and the display settings to XML.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;
using Logger = GALMETRA.Common.Logger;

namespace GALMETRA.DataManagement.WellProfiles
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public class DepthColumn : BHLPDataColumn
    {
        /// <summary>
        /// Draw looks up a row's image bytes in Data under this column name, not under ImageEntity.
        /// </summary>
        protected static string ImageColumnName = "IMAGE_";

        private Color m_symbolColor = Color.Blue;
        private Color m_outlineColor = Color.Red;
        private Color m_annotationColor = Color.FromArgb(80, 80, 80);
        private string m_depthEntity = string.Empty;
        private string m_numericFormat = "0.00";
        /// <summary>
        /// Taken from the depth field's unit when DepthEntity is set on a table source, or set
        /// directly through DepthUnit. FillData refuses to load data while it is null.
        /// </summary>
        private GALMETRA.Common.IUnitItem m_depthUnit;
        /// <summary>
        /// Half the side length of the marker: Draw builds a square of 2 × m_symbolSize around each
        /// depth, so the default 5 gives a 10 × 10 box.
        /// </summary>
        private int m_symbolSize = 5;
        private bool m_useNumericFormat;
        /// <summary>
        /// m_showSymbol and m_showImage together back ImageStyle, and SettingsXElements saves them
        /// as separate settings.
        /// </summary>
        private bool m_showSymbol;
        private bool m_showImage;
        private GALMETRA.Common.FriendlyFont m_displayFont = new FriendlyFont();

        /// <summary>
        /// Defaults new columns to the water-level-down symbol with text shown; ImageStyle stays
        /// NoImage because both flags start false.
        /// </summary>
        public DepthColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider)
            : base(parent, dataProvider)
        {
            SymbolStyle = SymbolStyle.WaterLevelDown;
            TextIsVisible = true;
        }

        #region IWellProfileColumn implementation

        [Browsable(false)]
        public override string ColumnType => Resources.DepthColumnType;

        [Category("Entities")]
        [DisplayName("Depth")]
        [Description("The field that represents the depth of a measurement.")]
        [TypeConverter(typeof(EntityConverter))]
        [PropertyOrder(0)]
        public string DepthEntity
        {
            get { return m_depthEntity; }
            // Stores the name first and then tries to pick up the field's unit. If the table or
            // the field is missing, the method returns early and the previous unit is kept.
            set
            {
                m_depthEntity = value;
                // Only table sources are looked up here; for any other source type the unit must
                // be set through DepthUnit.
                if (DataSourceType == SourceType.Table)
                {
                    var table = _dataProvider.GetTable(DataSource);
                    if (table == null) return;
                    var fld = table[m_depthEntity];
                    if (fld == null) return;
                    m_depthUnit = fld.GetUnitItem();
                }
            }
        }

        [Category("Entities")]
        [DisplayName("Depth unit")]
        [Description("The unit of the field that represents the depth of an interval.")]
        [TypeConverter(typeof(DataColumnLengthConverter))]
        [PropertyOrder(3)]
        public IUnitItem DepthUnit
        {
            get { return m_depthUnit; }
            set { m_depthUnit = value; }
        }

        [Category("Entities")]
        [DisplayName("Text")]
        [Description("The field that represents the text to show next to a depth measurement.")]
        [TypeConverter(typeof(EntityConverter))]
        [PropertyOrder(1)]
        public string TextEntity { get; set; }

        [Category("Entities")]
        [DisplayName("Image")]
        [Description("The field that represents the image that represents a depth measurement.")]
        [TypeConverter(typeof(EntityConverter))]
        [PropertyOrder(2)]
        public string ImageEntity { get; set; }

        [Category("Settings")]
        [PropertyOrder(30)]
        [DisplayName("Image style")]
        [Description("Whether or not to show a symbol instead of an image.")]
        [TypeConverter(typeof(ImageStyleConverter))]
        public ImageStyle ImageStyle
        {
            // Symbol is checked first, so if both flags were ever true this reports ShowSymbol.
            get
            {
                if (m_showSymbol)
                {
                    return ImageStyle.ShowSymbol;
                }
                if (m_showImage)
                {
                    return ImageStyle.ShowImage;
                }

                return ImageStyle.NoImage;
            }
            set
            {
                // Both flags are cleared before one is set, so a set through this property leaves
                // at most one of them true; NoImage or any other value leaves both false.
                m_showImage = false;
                m_showSymbol = false;

                if (value == ImageStyle.ShowImage)
                {
                    m_showImage = true;
                }
                else if (value == ImageStyle.ShowSymbol)
                {
                    m_showSymbol = true;
                }
            }
        }

        [Category("Symbol")]
        [DisplayName("Symbol")]
        [Description("The symbol used to mark a depth measurement. Only used when Image Style is set to 'Symbol'.")]
        [PropertyOrder(1)]
        [Editor(typeof(SymbolPropertyGridEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(SymbolConverter))]
        public SymbolStyle SymbolStyle { get; set; }

        [Category("Settings")]
        [PropertyOrder(9)]
        [DisplayName("Show text")]
        [Description("Whether or not the text should be visible")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool TextIsVisible { get; set; }

        [Category("Symbol")]
        [DisplayName("Symbol color")]
        [Description("The color of the depth symbols.")]
        public Color SymbolColor
        {
            get { return m_symbolColor; }
            set { m_symbolColor = value; }
        }

        [Category("Symbol")]
        [DisplayName("Symbol Outline Color")]
        [Description("The color of the outline of the depth symbols.")]
        public Color OutlineColor
        {
            get { return m_outlineColor; }
            set { m_outlineColor = value; }
        }

        [Category("Symbol")]
        [DisplayName("Symbol size")]
        [Description("The size of the symbols")]
        public int SymbolSize
        {
            get { return m_symbolSize; }
            set { m_symbolSize = value; }
        }

        [Browsable(false)]
        public override Font Font
        {
            get { return m_displayFont.BaseFont; }
            // Font and DisplayFont share one backing field; setting Font wraps the plain font in a
            // new FriendlyFont.
            set { m_displayFont = new FriendlyFont(value); }
        }

        [Category("Settings")]
        [DisplayName("Font")]
        [Description("The font used to display text in this column.")]
        public override FriendlyFont DisplayFont
        {
            get { return m_displayFont; }
            set { m_displayFont = value; }
        }

        [Category("Settings")]
        [PropertyOrder(40)]
        [DisplayName("Use numeric format")]
        [Description("Whether or not the text should be formatted as a number.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool UseNumericFormat
        {
            get { return m_useNumericFormat; }
            set { m_useNumericFormat = value; }
        }

        [Category("Settings")]
        [PropertyOrder(50)]
        [DisplayName("Numeric format")]
        [Description("The format used to display the text. Only used when 'Use numeric format' is set to 'yes'.")]
        public string NumericFormat
        {
            get { return m_numericFormat; }
            set { m_numericFormat = value; }
        }

        [Category("Settings")]
        [PropertyOrder(5)]
        [DisplayName("Show leader")]
        [Description("Shows a leader line from the target depth to the text. Leader does not show when an image or symbol is being used.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowAnnotationLeader { get; set; }

        [Category("Settings")]
        [PropertyOrder(6)]
        [DisplayName("Prepend depth")]
        [Description("Prepends the text with the depth measurement.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowAnnotationDepth { get; set; }

        [Category("In-line annotations")]
        [PropertyOrder(7)]
        [DisplayName("Color")]
        [Description("The color of the annotation text and leader.")]
        public Color AnnotationColor
        {
            get { return m_annotationColor; }
            set { m_annotationColor = value; }
        }

        public override string ToString() => Resources.DepthColumnType;

        public override XElement ToXElement()
        {
            // Written as -1 when no unit is assigned, so the UnitId element is always present.
            int unitId = -1;
            if (m_depthUnit != null)
            {
                unitId = m_depthUnit.UnitId;
            }

            return new XElement("DepthColumn",
                new XElement("Entities",
                    new XAttribute("DataSourceType", DataSourceType),
                    new XAttribute("DataSource", DataSource),
                    new XElement("DepthEntity",
                        new XElement("DataSource", DepthEntity),
                        new XElement("UnitId", unitId)),
                    new XElement("TextEntity",
                        new XElement("DataSource", TextEntity)),
                    new XElement("ImageEntity",
                        new XElement("DataSource", ImageEntity))));
        }

        /// <summary>
        /// Saves both image flags, not the derived ImageStyle, plus symbol, text and font settings.
        /// Colors and enum values go to AddSetting as they are, except SymbolStyle, which is stored
        /// as its integer value.
        /// </summary>
        public override List<XElement> SettingsXElements()
        {
            var xelements = new List<XElement>();

            AddSetting(xelements, "IMAGEDRAWMODE", m_showImage);
            AddSetting(xelements, "ShowSymbol", m_showSymbol);
            AddSetting(xelements, "FILLCOLORPATH", SymbolColor);
            AddSetting(xelements, "LINECOLORPATH", OutlineColor);
            AddSetting(xelements, "SYMBOLIDPATH", (int)SymbolStyle);
            AddSetting(xelements, "UseNumericFormat", UseNumericFormat);
            AddSetting(xelements, "NumericFormat", NumericFormat);
            AddSetting(xelements, "SymbolSize", SymbolSize);
            AddSetting(xelements, "ShowText", TextIsVisible);
            AddSetting(xelements, "ShowDepth", ShowAnnotationDepth);
            AddSetting(xelements, "ShowLeader", ShowAnnotationLeader);
            AddSetting(xelements, "AnnotationColor", AnnotationColor);
            AddSetting(xelements, "DESCRIPTIONFONTNAME", Font.Name);
            AddSetting(xelements, "DESCRIPTIONFONTSIZE", Font.Size);
            AddSetting(xelements, "TextFontBold", Font.Bold);
            AddSetting(xelements, "TextFontItalic", Font.Italic);
            AddSetting(xelements, "TextFontUnderline", Font.Underline);
            AddSetting(xelements, "DESCRIPTIONCOLOR", FontColor);
            return xelements;
        }

        /// <summary>
        /// Goes through the DepthEntity setter, so for table sources the unit lookup also runs on
        /// the empty name. ImageEntity is not cleared here.
        /// </summary>
        public override void ClearEntities()
        {
            DepthEntity = string.Empty;
            TextEntity = string.Empty;
        }

        /// <summary>
        /// Only maps an exact "depth" field; when the source has none, DepthEntity keeps its
        /// current value.
        /// </summary>
        public override void AutoMapEntities()
        {
            var table = _dataProvider.GetTable(DataSource);
            if (table == null) return;

            if (table["depth"] != null)
                DepthEntity = "depth";
        }

        /// <summary>
        /// Leaves an outcome in one of three forms: a warning and null Data, an error and null
        /// Data, or loaded Data with Top and Bottom updated.
        /// </summary>
        public override void FillData(IStation station)
        {
            Errors.Clear();
            Warnings.Clear();
            // Cleared first so a failed or skipped load never leaves rows from an earlier call for
            // Draw to paint.
            Data = null;

            try
            {
                if(string.IsNullOrWhiteSpace(DataSource))
                {
                    Warnings.Add(Resources.NoDataSourceAssigned);
                    return;
                }
                
                // The unit is needed by UpdateTopAndBottom to convert depths, so a missing unit
                // stops the load before any data is fetched.
                if(m_depthUnit == null)
                {
                    Errors.Add(Resources.NoUnitAssignedToDepthEntity);
                    return;
                }

                Data = _dataProvider.GetDepthData(this);

                if (Data == null) return;

                // Columns are made writable because UpdateTopAndBottom writes the converted depth
                // back into each row.
                foreach (DataColumn col in Data.Columns)
                {
                    col.ReadOnly = false;
                }

                UpdateTopAndBottom();
            }
            catch (Exception ex)
            {
                // Any failure, including one in the depth conversion, ends with Data null, so Draw
                // then paints nothing.
                Logger.LogException(ex, "Error while retrieving data for well profile column");
                Data = null;
            }
        }

        /// <summary>
        /// Errors in one column are logged, not thrown, so one bad row stops the rest of this
        /// column but not the caller's other drawing.
        /// </summary>
        public override void Draw(Graphics g, RectangleF boundary)
        {
            try
            {
                if (Data == null) return;
                if (Data.Rows.Count == 0)
                    return;

                if (string.IsNullOrWhiteSpace(DepthEntity))
                    return;

                // Pixels per depth unit over the parent's visible range. Example: a 500 px tall
                // boundary with parent Top 0 and Bottom 100 gives 5.
                double scaleRatio = boundary.Height / (ParentDepth.Bottom - ParentDepth.Top);
                Brush symbolBrush = new SolidBrush(m_symbolColor);
                Pen outlinePen = new Pen(m_outlineColor);
                foreach (DataRow row in Data.Rows)
                {
                    if (row[DepthEntity] != DBNull.Value)
                    {
                        double depth = Convert.ToDouble(row[DepthEntity]);
                        // With a ratio of 5, depth 20 and boundary.Top 10, the row sits at (20 −
                        // 0) × 5 + 10 = 110 px.
                        float rowOffset = (float)((depth - ParentDepth.Top) * scaleRatio) + boundary.Top;
                        // Centred horizontally on the column by default. With Left 0, Width 100
                        // and size 5, the box is X 45, Y rowOffset − 5, size 10 × 10.
                        RectangleF symbolBoundary = new RectangleF(
                            boundary.Left + (boundary.Width / 2.0f) - m_symbolSize,
                            rowOffset - m_symbolSize,
                            m_symbolSize * 2,
                            m_symbolSize * 2);

                        // With text shown, the marker moves to the left edge plus 5 px to leave
                        // room for the label on its right.
                        if (TextIsVisible)
                        {
                            symbolBoundary.X = boundary.Left + 5;
                        }
                        if (m_showImage)
                        {
                            try
                            {
                                // If the image column is absent or null for this row, nothing
                                // is filled and only the black frame is drawn.
                                if (Data.Columns.Contains(ImageColumnName) && row[ImageColumnName] != DBNull.Value)
                                {
                                    // The cast requires the column to hold a byte array. Bitmap
                                    // and brush are disposed after each row.
                                    var bytes = (byte[])row[ImageColumnName];
                                    using (Image bitmap = ImageHelper.BytesToBitmap(bytes))
                                    using (Brush gBrush = new TextureBrush(bitmap))
                                    {
                                        g.FillRectangle(gBrush, symbolBoundary);
                                    }
                                }
                                // The black frame is drawn even when no image bytes were filled,
                                // marking the slot.
                                g.DrawRectangle(Pens.Black, symbolBoundary.Left, symbolBoundary.Top, symbolBoundary.Width, symbolBoundary.Height);
                            }
                            catch(Exception ex)
                            {
                                // Only this row's image is skipped. The label for the row is still
                                // drawn.
                                Logger.LogException(ex, "Failed to convert image from byte array");
                            }
                        }
                        else if (m_showSymbol)
                        {
                            // symbolBrush and outlinePen are built once above and reused for every
                            // row.
                            DrawSymbol(g, symbolBoundary, SymbolStyle, symbolBrush, outlinePen);
                        }

                        // Text needs a mapped TextEntity that exists in Data, text shown, and a
                        // non-null value in this row; otherwise the row gets only its marker.
                        if(!string.IsNullOrWhiteSpace(TextEntity) && TextIsVisible && Data.Columns.Contains(TextEntity) && row[TextEntity] != DBNull.Value)
                        {
                            var stringFormat = new StringFormat();
                            stringFormat.Alignment = StringAlignment.Near;
                            stringFormat.LineAlignment = StringAlignment.Near;
                            string strText = row[TextEntity].ToString();
                            // The depth prefix wins over numeric formatting. With it set, the text
                            // value itself is not reformatted. Example: depth 12.345 with "0.00"
                            // in unit "m" gives "@12.35 m: " before the text.
                            if (UseNumericFormat || ShowAnnotationDepth)
                            {
                                try
                                {
                                    if (ShowAnnotationDepth)
                                    {
                                        strText = "@" + depth.ToString(m_numericFormat, CultureInfo.CurrentCulture) + " " + DepthUnit.ShortName + ": " + strText;
                                    }
                                    else
                                    {
                                        // If the text value is not numeric, the conversion throws,
                                        // and the catch below keeps the raw text.
                                        strText = Convert.ToDouble(row[TextEntity]).ToString(m_numericFormat, CultureInfo.CurrentCulture);
                                    }
                                }
                                catch(Exception ex)
                                {
                                    Logger.LogException(ex, "Unable to convert text value to number.");
                                }
                            }

                            // The label starts 5 px right of the marker box. When no marker is
                            // drawn, it starts 5 px in from the column's left edge.
                            float textLeft = symbolBoundary.Right + 5;


                            if (!m_showImage && !m_showSymbol)
                            {
                                textLeft = boundary.Left + 5;
                            }

                            // Width is capped to the space left of textLeft so long labels wrap,
                            // and the measured height is used to centre the label on the row.
                            SizeF textSize = g.MeasureString(strText, Font, Convert.ToInt32(boundary.Right - textLeft - 2));

                            RectangleF textBoundary = new RectangleF(textLeft,
                                rowOffset - (textSize.Height / 2),
                                boundary.Right - textLeft - 1,
                                textSize.Height);

                            // A label near the bottom is pushed up by its overflow so it stays
                            // inside the column. A label crossing the top is not moved.
                            if (textBoundary.Bottom > boundary.Bottom)
                            {
                                textBoundary.Y -= Math.Abs(textBoundary.Bottom - boundary.Bottom);
                            }

                            // Text and leader use FontColor.
                            g.DrawString(strText, Font, new SolidBrush(FontColor), textBoundary, stringFormat);

                            // The leader runs from the column's left edge at the measured depth to
                            // the middle of the text box's left side.
                            if (ShowAnnotationLeader)
                            {
                                g.DrawLine(new Pen(FontColor), boundary.Left, rowOffset, textBoundary.Left, textBoundary.Y + (textBoundary.Height / 2));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, "Error while trying to draw a well profile depth column");
            }

            
        }

        /// <summary>
        /// Needs Data to be non-null. Each non-null depth is replaced in the row by
        /// ParentDepth.ToTrueDepth with the depth unit, and the converted values set the range.
        /// </summary>
        public override void UpdateTopAndBottom()
        {
            // Start values mean that, if no row has a depth, Top stays at double.MaxValue and
            // Bottom at double.MinValue.
            Top = double.MaxValue;
            Bottom = double.MinValue;
            foreach (DataRow row in Data.Rows)
            {
                if (row[DepthEntity] != DBNull.Value)
                {
                    // The unboxing casts need the column to hold double values. Draw later reads
                    // these converted depths, not the raw ones.
                    row[DepthEntity] = ParentDepth.ToTrueDepth((double)row[DepthEntity], m_depthUnit);
                    Top = Math.Min(Top, (double)row[DepthEntity]);
                    Bottom = Math.Max(Bottom, (double)row[DepthEntity]);
                }
            }
        }

        /// <summary>
        /// Draws one marker inside the given box with the caller's brush and pen, filling each
        /// shape first and then outlining it. Any style not handled below is drawn as an ellipse.
        /// </summary>
        public static void DrawSymbol(Graphics g, RectangleF boundary, SymbolStyle symbol, Brush symbolBrush, Pen outlinePen)
        {
            if (symbol == SymbolStyle.Square)
            {
                g.FillRectangle(symbolBrush, boundary);
                g.DrawRectangle(outlinePen, boundary.X, boundary.Y, boundary.Width, boundary.Height);
            }
            else if (symbol == SymbolStyle.Triangle)
            {
                // Upward-pointing triangle: base along the bottom edge, apex at the top centre.
                var polygonPoints = new PointF[] {
                    new PointF (boundary.X, boundary.Y + boundary.Height),
                    new PointF (boundary.X + boundary.Width, boundary.Y + boundary.Height),
                    new PointF (boundary.X + boundary.Width/2, boundary.Y)};

                g.FillPolygon(symbolBrush, polygonPoints);
                g.DrawPolygon(outlinePen, polygonPoints);
            }
            else if (symbol == SymbolStyle.WaterLevelDown)
            {
                // Downward triangle filling the upper half, apex at the centre, with a horizontal
                // line through the middle.
                var polygonPoints = new PointF[] {
                    new PointF (boundary.X, boundary.Y),
                    new PointF (boundary.X + boundary.Width, boundary.Y),
                    new PointF (boundary.X + boundary.Width/2, boundary.Y + boundary.Height/2)};

                g.FillPolygon(symbolBrush, polygonPoints);
                g.DrawPolygon(outlinePen, polygonPoints);

                g.DrawLine(outlinePen,
                    boundary.X, boundary.Y + boundary.Height / 2,
                    boundary.Right, boundary.Y + boundary.Height / 2);
            }
            else if (symbol == SymbolStyle.WaterLevelUp)
            {
                // Triangle from the bottom edge up to the centre point, with the same middle line.
                var polygonPoints = new PointF[] {
                    new PointF (boundary.X, boundary.Bottom),
                    new PointF (boundary.X + boundary.Width, boundary.Bottom),
                    new PointF (boundary.X + boundary.Width/2, boundary.Y + boundary.Height/2)};

                g.FillPolygon(symbolBrush, polygonPoints);
                g.DrawPolygon(outlinePen, polygonPoints);

                g.DrawLine(outlinePen,
                    boundary.X, boundary.Y + boundary.Height / 2,
                    boundary.Right, boundary.Y + boundary.Height / 2);
            }
            else if (symbol == SymbolStyle.WaterLevelHorizontal)
            {
                // The points run top-left, bottom-left, top-right, bottom-right, so the crossing
                // edges form a bow tie that meets at the centre.
                var polygonPoints = new PointF[] {
                    new PointF (boundary.X, boundary.Y),
                    new PointF (boundary.X, boundary.Y + boundary.Height),
                    new PointF (boundary.X + boundary.Width, boundary.Y),
                    new PointF (boundary.X + boundary.Width, boundary.Bottom)};

                g.FillPolygon(symbolBrush, polygonPoints);
                g.DrawPolygon(outlinePen, polygonPoints);
            }
            else if (symbol == SymbolStyle.WaterLevelVertical)
            {
                // The points run top-left, top-right, bottom-left, bottom-right, so the crossing
                // edges form an hourglass, with a horizontal line added through its centre.
                var polygonPoints = new PointF[] {
                    new PointF (boundary.X, boundary.Y),
                    new PointF (boundary.X + boundary.Width, boundary.Y),
                    new PointF (boundary.X, boundary.Y + boundary.Height),
                    new PointF (boundary.X + boundary.Width, boundary.Bottom)};

                g.FillPolygon(symbolBrush, polygonPoints);
                g.DrawPolygon(outlinePen, polygonPoints);

                g.DrawLine(outlinePen,
                    boundary.X, boundary.Y + boundary.Height / 2,
                    boundary.Right, boundary.Y + boundary.Height / 2);
            }
            else
            {
                // Used for circle styles and for any value the branches above do not match.
                g.FillEllipse(symbolBrush, boundary);
                g.DrawEllipse(outlinePen, boundary);
            }
        }
        #endregion

    }
}
