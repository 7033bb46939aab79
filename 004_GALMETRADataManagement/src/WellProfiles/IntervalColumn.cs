using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.WellProfiles;
using DrawingImage = System.Drawing.Image;
using System.Data;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// A column to show the measurement intervals from a B/HLP log.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public class IntervalColumn : BHLPDataColumn
    {
        #region private fields
        int m_imagePercentage = 40;
        protected Brush m_noImageFillBrush = new SolidBrush(Color.Transparent);

        IUnitItem m_topUnit = null;
        IUnitItem m_bottomUnit = null;
        string m_topEntity = string.Empty;
        string m_bottomEntity = string.Empty;
        bool m_useNumericFormat = false;
        string m_numericFormat = "0.00";
        StringAlignment m_textAlignment = StringAlignment.Center;
        protected static string ImageColumnName = "IMAGE_";

        #endregion
        /// <summary>
        /// Creates the interval column
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="dataProvider"></param>
        public IntervalColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider)
            : base(parent, dataProvider)
        {
            ImageIsVisible = true;
            TextIsVisible = true;
            InlineAnnotationColumn = new DepthColumn(parent, dataProvider);
            ShowAnnotationLeader = true;
            ShowAnnotationDepth = true;
        }
        /// <summary>
        /// The type of the column
        /// </summary>
        [Browsable(false)]
        public override string ColumnType
        {
            get { return Resources.IntervalColumnType; }
        }

        /// <summary>
        /// String representation of this object.
        /// </summary>
        /// <returns>The Type</returns>
        public override string ToString()
        {
            return Resources.IntervalColumnType;
        }
        /// <summary>
        /// The field in the database that has the top of an interval.
        /// </summary>
        [Category("Entities")]
        [DisplayName("From")]
        [Description("The field that represents the top of an interval.")]
        [TypeConverter(typeof(EntityConverter))]
        [PropertyOrder(0)]
        public string TopEntity
        {
            get { return m_topEntity; }
            set 
            {
                // The field name is stored before the lookup, so an unknown table or field keeps
                // the new name but leaves the previous unit in place. Non-table sources take the
                // parent depth's base unit.
                m_topEntity = value;

                if (DataSourceType == SourceType.Table)
                {
                    DataManagement.Data.Table table = _dataProvider.GetTable(DataSource);
                    if (table == null) { return; }

                    DataManagement.Data.Field @field = table[m_topEntity];
                    if (@field == null) { return; }

                    m_topUnit = @field.GetUnitItem();
                }
                else
                {
                    if (ParentDepth.BaseUnit != null)
                    {
                        m_topUnit = ParentDepth.BaseUnit;
                    }
                }
                
            }
        }

        /// <summary>
        /// Units of the field in the database that has the top of an interval.
        /// </summary>
        [Category("Entities")]
        [DisplayName("From unit")]
        [Description("The units of the field that represents the top of an interval.")]
        [TypeConverter(typeof(DataColumnLengthConverter))]
        [PropertyOrder(1)]
        public IUnitItem TopUnit
        {
            get { return m_topUnit; }
            set { m_topUnit = value; }
        }

        /// <summary>
        /// The field in the database that has the bottom of an interval.
        /// </summary>
        [Category("Entities")]
        [DisplayName("To")]
        [Description("The field that represents the bottom of an interval.")]
        [TypeConverter(typeof(EntityConverter))]
        [PropertyOrder(2)]
        public string BottomEntity
        {
            get { return m_bottomEntity; }
            set 
            { 
                // This follows the same rules as TopEntity: the name is always stored, and the
                // unit changes only when it can be resolved.
                m_bottomEntity = value; 

                if (DataSourceType == SourceType.Table)
                {
                    DataManagement.Data.Table table = _dataProvider.GetTable(DataSource);
                    if (table == null) { return; }

                    DataManagement.Data.Field @field = table[m_bottomEntity];
                    if (@field == null) { return; }

                    m_bottomUnit = @field.GetUnitItem();
                }
                else
                {
                    if (ParentDepth.BaseUnit != null)
                    {
                        m_bottomUnit = ParentDepth.BaseUnit;
                    }
                }
            }
        }

        /// <summary>
        /// Units of the field in the database that has the bottom of an interval.
        /// </summary>
        [Category("Entities")]
        [DisplayName("To unit")]
        [Description("The unit of the field that represents the bottom of an interval.")]
        [TypeConverter(typeof(DataColumnLengthConverter))]
        [PropertyOrder(3)]
        public IUnitItem BottomUnit
        {
            get { return m_bottomUnit; }
            set { m_bottomUnit = value; }
        }

        /// <summary>
        /// The field in the database that has the images.
        /// </summary>
        /// <remarks>
        /// This can be null. If it is, just display the text.
        /// </remarks>
        [Category("Entities")]
        [DisplayName("Image")]
        [PropertyOrder(4)]
        [Description("The field that represents the image of an interval.")]
        [TypeConverter(typeof(ImageEntityConverter))]
        public string ImageEntity { get; set; }

        /// <summary>
        /// The field in the database that has the display text.
        /// </summary>
        [Category("Entities")]
        [DisplayName("Text")]
        [Description("The field that represents the text associated with an interval.")]
        [TypeConverter(typeof(EntityConverter))]
        [PropertyOrder(5)]
        public string TextEntity { get; set; }
        /// <summary>
        /// Percentage (0-100) of the column to use as the image.
        /// </summary>
        [Category("Settings")]
        [PropertyOrder(70)]
        [DisplayName("Image percentage")]
        [Description("The percentage of the column to fill with the image. The rest of the column will display the text. This property is ignored if 'Show Images' is false.")]
        public int ImagePercentage
        {
            get { return m_imagePercentage; }
            set
            {
                m_imagePercentage = value;
                // Values outside 0..100 are clamped, not rejected.
                if (m_imagePercentage < 0) { m_imagePercentage = 0; }
                if (m_imagePercentage > 100) { m_imagePercentage = 100; }
            }
        }

        /// <summary>
        /// Describes how the image should be drawn in each interval block.
        /// </summary>
        [Category("Settings")]
        [PropertyOrder(65)]
        [DisplayName("Image style")]
        [Description("How the image should be scaled or shifted when displayed in the interval.")]
        public ImageSizeMode ImageStyle
        {
            get { return m_imageSizeMode; }
            set { m_imageSizeMode = value; }
        }
        /// <summary>
        /// True to draw the images in the column.
        /// </summary>
        [Category("Settings")]
        [PropertyOrder(60)]
        [DisplayName("Show images")]
        [Description("Whether or not the images should be visible")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public virtual bool ImageIsVisible { get; set; }

        /// <summary>
        /// True to draw the text from the TextEntity field.
        /// </summary>
        [Category("Settings")]
        [DisplayName("Show text")]
        [PropertyOrder(7)]
        [Description("Whether or not the text should be visible")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool TextIsVisible { get; set; }

        /// <summary>
        /// Whether or not to format the text as a number.
        /// </summary>
        [Category("Settings")]
        [DisplayName("Use numeric format")]
        [PropertyOrder(41)]
        [Description("Whether or not the text should be formatted as a number.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool UseNumericFormat
        {
            get { return m_useNumericFormat; }
            set { m_useNumericFormat = value; }
        }

        /// <summary>
        /// Number format.
        /// </summary>
        [Category("Settings")]
        [PropertyOrder(42)]
        [DisplayName("Numeric format")]
        [Description("The format used to display the text. Only used when 'Use numeric format' is set to 'yes'.")]
        public string NumericFormat
        {
            get { return m_numericFormat; }
            set { m_numericFormat = value; }
        }

        /// <summary>
        /// Text alignment.
        /// </summary>
        [Category("Settings")]
        [DisplayName("Text alignment")]
        [PropertyOrder(43)]
        [Description("How the text is aligned within the available space.")]
        public StringAlignment TextAlignment
        {
            get { return m_textAlignment; }
            set { m_textAlignment = value; }
        }
        /// <summary>
        /// The type of data source for inline annotations.
        /// </summary>
        [Category("In-line annotations")]
        [PropertyOrder(0)]
        [DisplayName("Data source type")]
        [Description("The type of data source to get the column data for.")]
        public SourceType AnnotationDataSourceType
        {
            get { return InlineAnnotationColumn.DataSourceType; }
            set { InlineAnnotationColumn.DataSourceType = value; }
        }

        /// <summary>
        /// The data source for the in-line annotations.
        /// </summary>
        [Category("In-line annotations")]
        [PropertyOrder(1)]
        [DisplayName("Data source")]
        [Description("The data object that provides the data for the column.")]
        [TypeConverter(typeof(AnnotationDataSourceConverter))]
        public string AnnotationDataSource
        {
            get { return InlineAnnotationColumn.DataSource; }
            set { InlineAnnotationColumn.DataSource = value; }
        }
        /// <summary>
        /// The depth entity (if any) to use for the label.
        /// </summary>
        [Category("In-line annotations")]
        [PropertyOrder(2)]
        [DisplayName("Depth")]
        [Description("The field that represents the depth of a measurement.")]
        [TypeConverter(typeof(AnnotationEntityConverter))]
        public string AnnotationDepthEntity
        {
            get { return InlineAnnotationColumn.DepthEntity; }
            set { InlineAnnotationColumn.DepthEntity = value; }
        }

        /// <summary>
        /// The unit of the depth entity used for the label.
        /// </summary>
        [Category("In-line annotations")]
        [PropertyOrder(4)]
        [DisplayName("Depth unit")]
        [Description("The unit of the field that represents the depth of an interval.")]
        [TypeConverter(typeof(DataColumnLengthConverter))]
        public IUnitItem AnnotationDepthUnit
        {
            get { return InlineAnnotationColumn.DepthUnit; }
            set { InlineAnnotationColumn.DepthUnit = value; }
        }

        /// <summary>
        /// The text field to use next to the depth.
        /// </summary>
        [Category("In-line annotations")]
        [PropertyOrder(3)]
        [DisplayName("Text")]
        [Description("The field that represents the text to show next to a depth measurement.")]
        [TypeConverter(typeof(AnnotationEntityConverter))]
        public string AnnotationTextEntity
        {
            get { return InlineAnnotationColumn.TextEntity; }
            set { InlineAnnotationColumn.TextEntity = value; }
        }

        /// <summary>
        /// Show a leader line between the annotation text and depth.
        /// </summary>
        [Category("In-line annotations")]
        [PropertyOrder(5)]
        [DisplayName("Show leader")]
        [Description("Whether or not to show a leader line between the target depth and the annotation text.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowAnnotationLeader
        {
            get { return InlineAnnotationColumn.ShowAnnotationLeader; }
            set { InlineAnnotationColumn.ShowAnnotationLeader = value; }
        }

        /// <summary>
        /// Prepend the depth measurement to the annotation text.
        /// </summary>
        [Category("In-line annotations")]
        [PropertyOrder(6)]
        [DisplayName("Prepend depth")]
        [Description("Prepends the depth measurement to the annotation text.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowAnnotationDepth
        {
            get { return InlineAnnotationColumn.ShowAnnotationDepth; }
            set { InlineAnnotationColumn.ShowAnnotationDepth = value; }
        }

        /// <summary>
        /// The color of the annotation text.
        /// </summary>
        [Category("In-line annotations")]
        [PropertyOrder(7)]
        [DisplayName("Color")]
        [Description("The color of the annotation text and leader.")]
        public Color AnnotationColor
        {
            get { return InlineAnnotationColumn.AnnotationColor; }
            set { InlineAnnotationColumn.AnnotationColor = value; }
        }

        /// <summary>
        /// Show the well termination statement at the end of the measurements.
        /// </summary>
        [Category("In-line annotations")]
        [PropertyOrder(7)]
        [DisplayName("Show termination statement")]
        [Description("Whether or not to show a well termination statement at the end of the measurements.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowTerminationStatement { get; set; }

        /// <summary>
        /// The well termination statement (at the end of the survey).
        /// </summary>
        [Category("In-line annotations")]
        [PropertyOrder(7)]
        [DisplayName("Termination label")]
        [Description("The text to show as the well termination statement.")]
        public string TerminationStatement { get; set; } = Resources.WellTerminationStatement;


        /******************************/
        // inline anntoation properties
        /******************************/

        /// <summary>
        /// The inline annotation column.
        /// </summary>
        [Browsable(false)]
        public DepthColumn InlineAnnotationColumn { get; set; }

        /// <summary>
        /// The brush used to fill the area where there is no image.
        /// </summary>
        [Browsable(false)]
        public virtual Brush NoImageFillBrush
        {
            get { return m_noImageFillBrush; }
        }

        /// <summary>
        /// Gets the Element Name of the xml element that holds the settings for this column.
        /// </summary>
        [Browsable(false)]
        public virtual string XElementName
        {
            get { return "IntervalColumn"; }
        }

        /// <summary>
        /// Gets/Sets whether interval errors should be drawn.
        /// </summary>
        [Browsable(false)]
        public bool DrawIntervalErrors { get; set; }

        /// <summary>
        /// Gets/Sets whether interval patches of color should be drawn.
        /// </summary>
        [Browsable(false)]
        public bool ColorIntervals { get; set; }

        private Dictionary<string, Brush> m_legendItems = new Dictionary<string, Brush>();

        /// <summary>
        /// Draw the column.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="boundary"></param>
        public override void Draw(Graphics g, RectangleF boundary)
        {
            if (Data == null || Data.Rows.Count == 0)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(TopEntity) || string.IsNullOrWhiteSpace(BottomEntity))
            {
                return;
            }

            // These names are the reverse of what they hold. After the scan below, minDepth is the
            // deepest interval edge and maxDepth is the shallowest. They start at the opposite
            // float extremes, so any real value replaces them.
            float minDepth = float.MinValue;
            float maxDepth = float.MaxValue;
            // Pixels per depth unit for this band. Example: a 600 px boundary over a band from 100
            // to 400 gives 600 / 300 = 2 px per unit. If Bottom equals Top, the divisor is zero
            // and the double result is infinity or NaN.
            double factor = boundary.Height / (ParentDepth.Bottom - ParentDepth.Top);

            //Find the top most and bottom most depths of the intervals
            //We'll use this to size the image blocks
            foreach (DataRow dr in Data.Rows)
            {
                if (dr[TopEntity] != DBNull.Value &&
                    dr[BottomEntity] != DBNull.Value)
                {
                    // Each row adds both edges to both running extremes, so an interval whose top
                    // is below its bottom still widens the span correctly. The direct (double)
                    // casts need the cells to be boxed doubles, which UpdateTopAndBottom writes
                    // back before drawing.
                    minDepth = (float)Math.Max((double)dr[TopEntity], minDepth);
                    minDepth = (float)Math.Max((double)dr[BottomEntity], minDepth);
                    maxDepth = (float)Math.Min((double)dr[TopEntity], maxDepth);
                    maxDepth = (float)Math.Min((double)dr[BottomEntity], maxDepth);
                }
            }

            // The image share is worked out here and then overridden. Hiding the text gives the
            // image the full width, and hiding the image forces it to zero. Because the image
            // check comes last, it wins when both are hidden.
            float percentImage = ImagePercentage / 100f; //The percentage of the column to use as the image.

            if (!TextIsVisible)
            {
                percentImage = 1; //Image takes up the whole column
            }

            if (!ImageIsVisible)
            {
                percentImage = 0;
            }

            // Validate options
            if (TextIsVisible && string.IsNullOrWhiteSpace(TextEntity))
            {
                Warnings.Add(Resources.NoTextEntitySelected);
            }
            if (ImageIsVisible && string.IsNullOrWhiteSpace(ImageEntity))
            {
                Warnings.Add(Resources.NoImageEntitySelected);
            }

            // The overall block runs from the shallowest edge (maxDepth) to the deepest (minDepth)
            // and is not clipped to the band. Its top is kept in `gap` so that later text blocks
            // never start above the first interval.
            float top = (float)((maxDepth - ParentDepth.Top) * factor) + boundary.Top;
            float bottom = (float)((minDepth - ParentDepth.Top) * factor) + boundary.Top;
            float gap = top;

            //If there are images, draw just the images.
            g.FillRectangle(NoImageFillBrush, boundary.Left, top, boundary.Width * percentImage, bottom - top);

            // now draw the outline of the image block
            g.DrawRectangle(Pens.Black, boundary.Left, top, (boundary.Width - 1) * percentImage, bottom - top);

            // The text gets whatever width the image leaves, less an 11 px margin. Example: 200 px
            // at 40% leaves 120 - 11 = 109 px. The value goes negative on very narrow columns.
            int textWidth = Convert.ToInt32(boundary.Width * (1 - percentImage)) - 11;
            float textLeft = boundary.Left + boundary.Width * percentImage;

            List<LayoutBlock> layoutBlocks = new List<LayoutBlock>();
            LayoutBlock previousBlock = null;
            var lastBottom = boundary.Top;

            // This maps the pixel top of each inverted interval to its pixel bottom. Those
            // intervals are hatched only after every row is drawn, so other blocks can't paint
            // over them. Two inverted intervals that start at the same pixel share one entry,
            // which keeps the wider span.
            var overlaps = new Dictionary<float, float>();
            // The legend is rebuilt on every Draw. Only error kinds actually met in this pass
            // appear, in the order they were first met.
            m_legendItems.Clear();

            foreach (DataRow dr in Data.Rows)
            {
                if (dr[TopEntity] != DBNull.Value && dr[BottomEntity] != DBNull.Value)
                {
                    double from = (double)dr[TopEntity];
                    double to = (double)dr[BottomEntity];

                    // This test uses the raw values. An inverted row (from greater than to) that
                    // straddles the band can be skipped or clamped differently from a normal row.
                    if (to < ParentDepth.Top || from > ParentDepth.Bottom)
                    {
                        //Skip any intervals that are outside the band
                        continue;
                    }

                    //Adjust intervals that start above the band or end below the band
                    if (from < ParentDepth.Top)
                    {
                        from = ParentDepth.Top;
                    }

                    if (to > ParentDepth.Bottom)
                    {
                        to = ParentDepth.Bottom;
                    }

                    // Both ends are clamped to the band first, so an interval that extends past
                    // the band is cut off at the column edge.
                    top = (float)((from - ParentDepth.Top) * factor) + boundary.Top;
                    bottom = (float)((to - ParentDepth.Top) * factor) + boundary.Top;

                    if (ImageIsVisible)
                    {

                        Brush imageBrush = NoImageFillBrush;
                        RectangleF imageTargetRect = new RectangleF(boundary.Left, top, boundary.Width * percentImage, bottom - top);
                        // the area of the 'current' image block
                        try
                        {
                            // the image block
                            if (Data.Columns.Contains(ImageColumnName) && dr[ImageColumnName] != DBNull.Value)
                            {
                                // Any decode or draw failure is caught below and only logged. One
                                // bad image skips its own block and does not stop the rest of the
                                // column.
                                DrawingImage img = ImageHelper.BytesToBitmap((byte[])dr[ImageColumnName]);
                                switch (ImageStyle)
                                {
                                    case ImageSizeMode.Tile:
                                        // The texture brush tiles from the graphics origin, not
                                        // from the block corner, so the tile pattern lines up
                                        // across neighbouring blocks.
                                        imageBrush = new TextureBrush(img, WrapMode.Tile);
                                        g.FillRectangle(imageBrush, imageTargetRect);
                                        imageBrush.Dispose();
                                        break;
                                    case ImageSizeMode.Stretch:
                                        g.DrawImage(img, imageTargetRect);
                                        break;
                                    case ImageSizeMode.Center:
                                        {
                                            // A centred image larger than the block gets a
                                            // negative offset. The clip set next cuts it to the
                                            // block.
                                            float left = (imageTargetRect.Width - img.Width) / 2f + imageTargetRect.Left;
                                            float top1 = (imageTargetRect.Height - img.Height) / 2f + imageTargetRect.Top;
                                            // Save current clip state.
                                            RectangleF saveClip = g.ClipBounds;
                                            g.SetClip(imageTargetRect);
                                            g.DrawImage(img, left, top1);
                                            // Restore original clip state.
                                            g.SetClip(saveClip);
                                        }
                                        break;
                                    case ImageSizeMode.Fit:
                                        {
                                            // Fit uses the smaller of the two scales so the whole
                                            // image shows. Example: a 100x50 image in a 200x200
                                            // block gives scaleX 2 and scaleY 4. The width
                                            // governs, so the image is drawn 200x100, centred
                                            // vertically.
                                            float scaleY = imageTargetRect.Height / img.Height;
                                            float scaleX = imageTargetRect.Width / img.Width;
                                            if (scaleY > scaleX)
                                            {
                                                g.DrawImage(img, imageTargetRect.Left, imageTargetRect.Top + (imageTargetRect.Height - img.Height * scaleX) / 2, imageTargetRect.Width, img.Height * scaleX);
                                            }
                                            else
                                            {
                                                g.DrawImage(img, imageTargetRect.Left + (imageTargetRect.Width - img.Width * scaleY) / 2, imageTargetRect.Top, img.Width * scaleY, imageTargetRect.Height);
                                            }
                                        }
                                        break;
                                }
                                img.Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException(ex, "Failed to convert image from byte array");
                        }

                        // When ColorIntervals is on, the green fill paints over any image drawn
                        // above. It is also added to the legend as the normal state.
                        if (ColorIntervals)
                        {
                            if (!m_legendItems.ContainsKey("No error"))
                            {
                                m_legendItems.Add("No error", new SolidBrush(Color.LightGreen));
                            }

                            g.FillRectangle(m_legendItems["No error"], boundary.Left, top, (boundary.Width - 1) * percentImage, bottom - top - 1);
                        }

                        g.DrawRectangle(Pens.Black, boundary.Left, top, (boundary.Width - 1) * percentImage, bottom - top - 1);

                        // Checks run in a fixed order: inverted, then overlap, then gap. An
                        // inverted interval is never also reported as an overlap or gap. Its
                        // bottom is reset to the previous bottom, so the next row is compared
                        // against the last sound edge.
                        if (DrawIntervalErrors && top > bottom)
                        {
                            if (!m_legendItems.ContainsKey("Inverted interval"))
                            {
                                m_legendItems.Add("Inverted interval", new HatchBrush(HatchStyle.ForwardDiagonal, Color.MediumOrchid, Color.Transparent));
                            }

                            overlaps[top] = overlaps.ContainsKey(top) ? Math.Min(overlaps[top], bottom) : bottom;
                            bottom = lastBottom;
                        }
                        else if (DrawIntervalErrors && top < lastBottom && lastBottom > 0)
                        {
                            if (!m_legendItems.ContainsKey("Overlap"))
                            {
                                m_legendItems.Add("Overlap", new HatchBrush(HatchStyle.BackwardDiagonal, Color.Black, Color.SteelBlue));
                            }

                            g.FillRectangle(m_legendItems["Overlap"], boundary.Left, top, (boundary.Width - 1) * percentImage, lastBottom - top - 1);
                            g.DrawRectangle(Pens.Black, boundary.Left, top, (boundary.Width - 1) * percentImage, lastBottom - top - 1);
                        }
                        else if (DrawIntervalErrors && top > lastBottom)
                        {
                            if (!m_legendItems.ContainsKey("Gap"))
                            {
                                m_legendItems.Add("Gap", new HatchBrush(HatchStyle.BackwardDiagonal, Color.Black, Color.Gray));
                            }

                            g.FillRectangle(m_legendItems["Gap"], boundary.Left, lastBottom, (boundary.Width - 1) * percentImage, top - lastBottom - 1);
                            g.DrawRectangle(Pens.Black, boundary.Left, lastBottom, (boundary.Width - 1) * percentImage, top - lastBottom - 1);
                        }
                    }
                    // This is updated even when images are hidden, so the error checks and text
                    // layout always compare against the row just drawn. Rows are taken in table
                    // order, and no sorting is done here.
                    lastBottom = bottom;

                    if (TextIsVisible && !string.IsNullOrWhiteSpace(TextEntity))
                    {
                        //Draw the Text
                        string text = dr[TextEntity].ToString();

                        // If the conversion fails, the raw text is kept and only a log entry is
                        // written.
                        if (UseNumericFormat)
                        {
                            try
                            {
                                var doubleValue = Convert.ToDouble(dr[TextEntity]);
                                text = doubleValue.ToString(m_numericFormat, CultureInfo.CurrentCulture);
                            }
                            catch (Exception ex)
                            {
                                Logger.LogException(ex, "Unable to convert text value to number.");
                            }
                        }

                        var textSize = g.MeasureString(text, this.Font, textWidth);

                        bool layoutFound = false;

                        // A row joins an existing text block when it starts within 1 px of that
                        // block's top and its bottom plus one text line still fits inside the
                        // block. Otherwise it gets a new block.
                        foreach (var layout in layoutBlocks)
                        {
                            if (top + 1 >= layout.TargetArea.Top &&
                                bottom + textSize.Height < layout.TargetArea.Bottom)
                            {
                                layout.Texts.Add(text);
                                layout.LeaderTargets.Add(float.NaN);
                                layout.TextAreas.Add(new RectangleF(textLeft + 5, top + 1, textWidth, bottom - top - 1));
                                layoutFound = true;
                                break;
                            }
                        }

                        if (!layoutFound)
                        {
                            // Text blocks never start above the first interval's top.
                            if (top < gap)
                            {
                                top = gap;
                            }

                            // When the label is taller than its interval, the block is grown to
                            // the label height. DrawTexts pushes later blocks down to make room.
                            var textArea = textSize.Height <= (bottom - top) ?
                                new RectangleF(textLeft + 5, top + 1, textWidth, bottom - top - 1) : // can sometimes slip by one or two pixels on the top and bottom
                                new RectangleF(textLeft + 5, top + 1, textWidth, textSize.Height - 1);

                            var newBlock = new LayoutBlock()
                            {
                                TargetArea = textArea,
                                EffectiveArea = new RectangleF(textArea.X, textArea.Y, textArea.Width, textArea.Height)
                            };
                            newBlock.Texts.Add(text);
                            newBlock.LeaderTargets.Add(float.NaN);
                            // The text rect takes the measured height but the full column width,
                            // so alignment works across the whole text area.
                            newBlock.TextAreas.Add(new RectangleF(textArea.Location, textSize) { Width = textWidth });

                            layoutBlocks.Add(newBlock);

                            // The blocks form a forward chain in creation order. DrawTexts follows
                            // only `Next` to shift a neighbour.
                            if (previousBlock != null)
                            {
                                previousBlock.Next = newBlock;
                            }

                            previousBlock = newBlock;
                        }
                    }
                }
            }

            foreach (float overlap in overlaps.Keys)
            {
                top = overlap;
                bottom = overlaps[overlap];

                // The height here is top - bottom because top is below bottom on an inverted
                // interval. The hatch therefore starts at bottom and covers the inverted span.
                g.FillRectangle(m_legendItems["Inverted interval"], boundary.Left, bottom, (boundary.Width - 1) * percentImage, top - bottom - 1);
                g.DrawRectangle(Pens.Black, boundary.Left, bottom, (boundary.Width - 1) * percentImage, top - bottom - 1);
            }

            if (TextIsVisible)
            {
                //Add any text annotations
                if (InlineAnnotationColumn != null &&
                    InlineAnnotationColumn.Data != null &&
                    InlineAnnotationColumn.Data.ContainsColumn(AnnotationTextEntity) &&
                    InlineAnnotationColumn.Data.ContainsColumn(AnnotationDepthEntity))
                {
                    foreach (DataRow annotation in InlineAnnotationColumn.Data.Rows)
                    {
                        if (annotation[AnnotationDepthEntity] != DBNull.Value)
                        {
                            var depth = Convert.ToDouble(annotation[AnnotationDepthEntity]);
                            var labelTop = (float)((depth - ParentDepth.Top) * factor) + boundary.Top;

                            if (annotation[AnnotationTextEntity] != DBNull.Value)
                            {
                                var text = annotation[AnnotationTextEntity].ToString();

                                if (UseNumericFormat || ShowAnnotationDepth)
                                {
                                    try
                                    {
                                        if (ShowAnnotationDepth)
                                        {
                                            // When ShowAnnotationDepth is on, it prefixes the
                                            // depth and leaves the text as it is, even if
                                            // UseNumericFormat is also on. Example with format
                                            // "0.00": "@1234.50 m: casing shoe". A null
                                            // AnnotationDepthUnit throws here, which the catch
                                            // turns into the unprefixed text.
                                            text = "@" + depth.ToString(m_numericFormat, CultureInfo.CurrentCulture) + " " + AnnotationDepthUnit.ShortName + ": " + text;
                                        }
                                        else
                                        {
                                            var doubleValue = Convert.ToDouble(annotation[AnnotationTextEntity]);
                                            text = doubleValue.ToString(m_numericFormat, CultureInfo.CurrentCulture);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.LogException(ex, "Unable to convert text value to number.");
                                    }
                                }

                                var textSize = g.MeasureString(text, this.Font, textWidth);

                                // Each annotation is added to every block whose effective area
                                // contains its depth, with no break, so a depth on a shared edge
                                // appears twice. An annotation outside every block is dropped.
                                for (int i = 0; i < layoutBlocks.Count; i++)
                                {
                                    var layout = layoutBlocks[i];

                                    if (layout.EffectiveArea.Top <= labelTop &&
                                        layout.EffectiveArea.Bottom >= labelTop)
                                    {
                                        layout.Texts.Add(text);
                                        layout.LeaderTargets.Add(labelTop);
                                        // Each annotation is stacked directly below the last text
                                        // in the block. The rect is moved later, toward the leader
                                        // target, in DrawTexts.
                                        var lastArea = layout.TextAreas[layout.TextAreas.Count - 1];
                                        layout.TextAreas.Add(new RectangleF(lastArea.Left, lastArea.Bottom, textWidth, textSize.Height));
                                    }
                                }
                            }
                        }
                    }
                }

                //If we should display the termination statement, draw it after all other annotations.
                if (ShowTerminationStatement)
                {
                    LayoutBlock terminationLayout;

                    // The statement joins the last text block, or a block covering the whole
                    // column when there is none. That stand-alone block is never added to
                    // layoutBlocks, so its text is not drawn.
                    if (layoutBlocks.Count > 0)
                    {
                        // put the termination text in the last layout block
                        terminationLayout = layoutBlocks[layoutBlocks.Count - 1];
                    }
                    else
                    {
                        terminationLayout = new LayoutBlock() { EffectiveArea = boundary, TargetArea = boundary };
                    }

                    var text = TerminationStatement;

                    if (ShowAnnotationDepth)
                    {
                        // minDepth holds the deepest interval edge (see above), labelled in
                        // BottomUnit. A null BottomUnit throws here, and nothing catches it.
                        text = "@" + minDepth.ToString(m_numericFormat, CultureInfo.CurrentCulture) + " " + BottomUnit.ShortName + ": " + text;
                    }

                    terminationLayout.Texts.Add(text);
                    // The leader points at `bottom`, the pixel bottom of the last row drawn, which
                    // is not always the deepest one.
                    terminationLayout.LeaderTargets.Add(bottom);
                    var textSize = g.MeasureString(text, this.Font, textWidth);

                    terminationLayout.TextAreas.Add(new RectangleF(textLeft + 5, bottom - textSize.Height, textWidth, textSize.Height));
                }
            }

            // fill tha actual text for each layout
            DrawTexts(g, layoutBlocks, textLeft, textWidth);

            g.DrawRectangle(Pens.Black, boundary.Left, boundary.Top, boundary.Width,
                            boundary.Height - 1);
        }

        /// <summary>
        /// This uses the legend entries collected by the most recent Draw, so it must be called
        /// after Draw to reflect the current data.
        /// </summary>
        public void DrawLegend(Graphics g, RectangleF boundary)
        {
            if (m_legendItems.Count == 0)
            {
                return;
            }

            float largestLegendItemLength = 0;

            //Draw small white rectangle with black border in top right corner
            //Draw the number of legend items
            foreach (string legendItem in m_legendItems.Keys)
            {
                largestLegendItemLength = Math.Max(largestLegendItemLength, g.MeasureString(legendItem, SystemFonts.DefaultFont).Width);
            }

            var topMargin = 10f;

            var spacing = 5f; //5 pixels
            var rectSize = new SizeF(25, 15);
            // The legend box sits in the top-right corner, inset by topMargin. Its width is the
            // widest label plus the swatch and three spacings. Example: an 80 px label gives 80 +
            // 25 + 15 = 120 px.
            var rectLeft = boundary.Right - (largestLegendItemLength + rectSize.Width + (spacing * 3)) - topMargin;
            var rectWidth = largestLegendItemLength + rectSize.Width + (spacing * 3);
            var rectTop = topMargin;
            // Each entry takes one swatch height plus one spacing, plus a final spacing. Example:
            // 3 entries give 3 * 20 + 5 = 65 px. This matches the fixed 20 px step below.
            var rectHeight = (m_legendItems.Count * (rectSize.Height + spacing)) + spacing;

            g.FillRectangle(Brushes.White, rectLeft, rectTop, rectWidth, rectHeight);
            g.DrawRectangle(Pens.Black, rectLeft, rectTop, rectWidth, rectHeight);

            var currentTop = rectTop + spacing;

            foreach (string legendItem in m_legendItems.Keys)
            {
                g.FillRectangle(m_legendItems[legendItem], rectLeft + spacing, currentTop, rectSize.Width, rectSize.Height);
                g.DrawRectangle(Pens.Black, rectLeft + spacing, currentTop, rectSize.Width, rectSize.Height);
                var textLeft = rectLeft + (spacing * 2) + rectSize.Width;
                g.DrawString(legendItem, SystemFonts.DefaultFont, Brushes.Black, textLeft, currentTop);
                currentTop += 20;
            }
        }

        private void DrawTexts(Graphics g, List<LayoutBlock> layoutBlocks, float columnLeft, int textWidth)
        {
            StringFormat sf = new StringFormat();
            sf.Alignment = TextAlignment;
            sf.LineAlignment = StringAlignment.Center;

            foreach (var layout in layoutBlocks)
            {
                // First pass: any block whose texts need more height than it has is grown. The
                // next block is then pushed down by the overflow and shrunk by the same amount, so
                // its bottom edge stays put. Only the direct neighbour moves, so the shift does
                // not cascade further.
                var minSize = 0f;

                foreach (var text in layout.Texts)
                {
                    minSize += g.MeasureString(text, this.Font, textWidth).Height;
                }

                if (minSize > layout.EffectiveArea.Height)
                {
                    var area = layout.EffectiveArea;
                    area.Height = minSize;
                    layout.EffectiveArea = area;

                    var nextLayout = layout.Next;

                    // Null propagation makes this false when there is no next block, because
                    // comparing a null float? gives false.
                    if (nextLayout?.EffectiveArea.Top < area.Bottom)
                    {
                        var shift = area.Bottom - layout.Next.EffectiveArea.Top;

                        var nextArea = layout.Next.EffectiveArea;
                        nextArea.Y = area.Bottom;
                        nextArea.Height = nextArea.Height - shift;
                        layout.Next.EffectiveArea = nextArea;

                        for (int i = 0; i < nextLayout.TextAreas.Count; i++)
                        {
                            var textArea = nextLayout.TextAreas[i];
                            textArea.Y = textArea.Y + shift;
                            nextLayout.TextAreas[i] = textArea;
                        }
                    }
                }
            }

            foreach (var layout in layoutBlocks)
            {
                // Texts are drawn last to first. That way each annotation moved toward its target
                // can be clamped against the final position of the text below it.
                for (int i = layout.Texts.Count - 1; i >= 0; i--)
                {
                    var text = layout.Texts[i];
                    var textRect = layout.TextAreas[i];

                    if (float.IsNaN(layout.LeaderTargets[i]))
                    {
                        g.DrawString(text, this.Font, new SolidBrush(this.FontColor), textRect, sf);
                    }
                    else
                    {
                        // An annotation is centred on its target depth, but only moved when the
                        // target is below its stacked position. It is clamped so it never overlaps
                        // the next text or passes the block bottom.
                        var top = layout.LeaderTargets[i] - textRect.Height / 2;

                        // adjust the top and bottom of the text rect to not overlap other labels,
                        // now that the actual target depth is known
                        if (textRect.Top + textRect.Height / 2 < layout.LeaderTargets[i])
                        {
                            if (i < layout.Texts.Count - 1)
                            {
                                top = Math.Min(top, layout.TextAreas[i + 1].Top - textRect.Height);
                            }
                            else
                            {
                                top = Math.Min(top, layout.EffectiveArea.Bottom - textRect.Height);
                            }

                            textRect.Y = top;
                            layout.TextAreas[i] = textRect;
                        }

                        g.DrawString(text, this.Font, new SolidBrush(this.AnnotationColor), textRect);
                        if (ShowAnnotationLeader)
                        {
                            g.DrawLine(new Pen(AnnotationColor), columnLeft, layout.LeaderTargets[i], textRect.X, textRect.Top + textRect.Height / 2);
                        }
                    }
                }

                // An unchanged block is closed with a straight line at its bottom. A resized block
                // gets a three-part bracket from the interval's true bottom to the shifted text
                // area and back, so the reader can see which interval the text belongs to.
                if (layout.EffectiveArea.Bottom == layout.TargetArea.Bottom)
                {
                    g.DrawLine(Pens.Black, columnLeft, layout.EffectiveArea.Bottom, layout.EffectiveArea.Right + 5, layout.EffectiveArea.Bottom);
                }
                else
                {
                    g.DrawLine(Pens.Black, columnLeft, layout.TargetArea.Bottom, layout.EffectiveArea.X, layout.EffectiveArea.Bottom);
                    g.DrawLine(Pens.Black, layout.EffectiveArea.X, layout.EffectiveArea.Bottom, layout.EffectiveArea.Right, layout.EffectiveArea.Bottom);
                    g.DrawLine(Pens.Black, layout.EffectiveArea.Right, layout.EffectiveArea.Bottom, layout.EffectiveArea.Right + 5, layout.TargetArea.Bottom);
                }
            }
        }

        /// <summary>
        /// Groups the labels for one stretch of the column. TargetArea is the area first wanted and
        /// EffectiveArea is the area after resizing. Texts, LeaderTargets and TextAreas are
        /// parallel lists with one entry per label, and a NaN target means a plain interval text
        /// with no leader.
        /// </summary>
        private class LayoutBlock
        {
            public RectangleF TargetArea { get; set; }
            public RectangleF EffectiveArea { get; set; }
            public List<string> Texts { get; set; } = new List<string>();
            public List<float> LeaderTargets { get; set; } = new List<float>();
            public List<RectangleF> TextAreas { get; set; } = new List<RectangleF>();
            public LayoutBlock Next { get; set; }
        }

        /// <summary>
        /// Fill the column data table with your data.
        /// </summary>
        /// <param name="station"></param>
        /// <remarks>
        /// Be sure to use DataColumn.TypedData() to put the data into the table. It means you don't have to worry about putting the 
        /// data into the table in the correct order. TypedData looks for colums by name.
        /// To determine the name of the column call DataColumn.Name(x) where x is a string that comes from the resources file, columns must have type (metadata) and type instance set correctly. 
        /// To determine the type and typeinstance of the column use DataColumns.TypeItem() and TypeInstanceItem() where x is a string from the resources file.
        /// </remarks>
        public override void FillData(IStation station)
        {
            Errors.Clear();
            Warnings.Clear();

            // Data is cleared first, so any early return or exception leaves the column with
            // nothing to draw rather than stale rows.
            Data = null;
            try
            {
                // ok first, the data source can't be null
                if (String.IsNullOrWhiteSpace(DataSource))
                {
                    Warnings.Add(Resources.NoDataSourceAssigned);
                    return;
                }

                // Both units are required because UpdateTopAndBottom converts every row with them.
                // A missing unit stops loading with an error, while a missing image field is only
                // a warning.
                if (m_topUnit == null)
                {
                    var unitAssignmentInfo = TopEntity;

                    if (DataSourceType == SourceType.Table)
                    {
                        unitAssignmentInfo = string.Format("{0}.{1}", DataSource, TopEntity);
                    }

                    var message = string.Format(Resources.NoUnitAssignedToTopEntity, unitAssignmentInfo);

                    if (DataSourceType == SourceType.Table)
                    {
                        unitAssignmentInfo = message = message + " " + Resources.FixUnitInTemplateManager;
                    }

                    Errors.Add(message);
                    return;
                }

                if (m_bottomUnit == null)
                {
                    var unitAssignmentInfo = BottomEntity;

                    if (DataSourceType == SourceType.Table)
                    {
                        unitAssignmentInfo = string.Format("{0}.{1}", DataSource, BottomEntity);
                    } 

                    var message = string.Format(Resources.NoUnitAssignedToBottomEntity, unitAssignmentInfo);

                    if (DataSourceType == SourceType.Table)
                    {
                        unitAssignmentInfo = message = message + " " + Resources.FixUnitInTemplateManager;
                    }

                    Errors.Add(message);
                    return;
                }

                // next, the ImageEntity can't be null if ImageIsVisible is true
                if (ImageIsVisible && String.IsNullOrWhiteSpace(ImageEntity))
                {
                    Warnings.Add(Resources.NoImageEntitySelected);
                }

                Data = _dataProvider.GetIntervalData(this);

                if (Data == null)
                {
                    return;
                }

                if (InlineAnnotationColumn != null &&
                    AnnotationTextEntity != null &&
                    AnnotationDepthEntity != null)
                {
                    InlineAnnotationColumn.FillData(station);
                }

                // Columns are made writable because UpdateTopAndBottom writes the converted depths
                // back into the rows.
                foreach (var column in Data.Columns)
                {
					((DataColumn)column).ReadOnly = false;
				}

                // This must run after the annotation column is filled, since it merges that
                // column's Top and Bottom into this one's.
                UpdateTopAndBottom();
            }
            catch (Exception e)
            {
                Logger.LogException(e, "Error while retrieving data for well profile column");
                Data = null;
            }
        }

        /// <summary>
        /// Clear/set the entities back to default values. Each column should clear/set their own defaults.
        /// </summary>
        public override void ClearEntities()
        {
            TopEntity = string.Empty;
            BottomEntity = string.Empty;
            TextEntity = string.Empty;
            ImageEntity = string.Empty;
        }

        /// <summary>
        /// Intelligently maps the entities from the data source.
        /// </summary>
        /// <remarks>
        /// This method may use an algorithm to find entities that best match the column.
        /// If your column has known standard entity names you can use this method to automatically set the entity. (to save user intervention).
        /// </remarks>
        public override void AutoMapEntities()
        {
            if (!String.IsNullOrWhiteSpace(DataSource) && DataSourceType == SourceType.Table)
            {
                DataManagement.Data.Table table = _dataProvider.GetTable(DataSource);
                if (table == null) { return; }

                // Later checks win, so "from" and "to" are preferred over "from_" and "to_" when
                // both exist.
                if (table["from_"] != null) { TopEntity = "from_"; }
                if (table["from"] != null) { TopEntity = "from"; }
                if (table["to_"] != null) { BottomEntity = "to_"; }
                if (table["to"] != null) { BottomEntity = "to"; }
            }
        }

        /// <summary>
        /// The top most and bottom most depths from the column data.
        /// </summary>
        public override void UpdateTopAndBottom()
        {
            // we need to 'reset' these values here. this allows BottomUnit and TopUnit to get adjusted at runtime (and in the 
            // database)
            Top = double.MaxValue;
            Bottom = double.MinValue;
            if (Data == null) { return; }

            //Convert data to the right unit as we set the top and bottom values
            var itemsToRemove = new List<DataRow>();
            foreach (DataRow dr in Data.Rows)
            {
                if (dr[TopEntity] == DBNull.Value || dr[BottomEntity] == DBNull.Value)
                {
                    // Rows missing either edge are removed from Data for good, so Draw and later
                    // passes only see complete intervals.
                    itemsToRemove.Add(dr); //Don't remove now since this is the foreach loop
                    continue;
                }
                // Values are converted in place. A second call without reloading would convert
                // depths that were already converted, so this runs once per FillData.
                dr[TopEntity] = ParentDepth.ToTrueDepth(Convert.ToDouble(dr[TopEntity]), m_topUnit);
                dr[BottomEntity] = ParentDepth.ToTrueDepth(Convert.ToDouble(dr[BottomEntity]), m_bottomUnit);

                Top = Math.Min(Top, Convert.ToDouble(dr[TopEntity]));
                Top = Math.Min(Top, Convert.ToDouble(dr[BottomEntity]));
                Bottom = Math.Max(Bottom, Convert.ToDouble(dr[TopEntity]));
                Bottom = Math.Max(Bottom, Convert.ToDouble(dr[BottomEntity]));
            }

            //Actually remove the rows now that the iteration is done
            foreach (DataRow dr in itemsToRemove)
            {
                Data.Rows.Remove(dr);
            }

            if (InlineAnnotationColumn?.Data != null)
            {
                Top = Math.Min(Top, InlineAnnotationColumn.Top);
                Bottom = Math.Max(Bottom, InlineAnnotationColumn.Bottom);
            }
        }
        /// <summary>
        /// Serializes this column into an XML element.
        /// </summary>
        /// <returns>XML Element</returns>
        public override XElement ToXElement()
        {
            int? topUnitId = m_topUnit?.UnitId;
            int? bottomUnitId = m_bottomUnit?.UnitId;
            int? annotationDepthUnitId = AnnotationDepthUnit?.UnitId;

            // Two sibling elements share the name "Entities": the interval fields first, then the
            // annotation fields. Readers must tell them apart by order. A null unit id gives an
            // empty UnitId element.
            XElement column = new XElement(XElementName,
                new XElement("Entities",
                    new XAttribute("DataSourceType", DataSourceType),
                    new XAttribute("DataSource", DataSource),
                    new XElement("TopEntity",
                        new XElement("DataSource", TopEntity),
                        new XElement("UnitId", topUnitId)),
                    new XElement("BottomEntity",
                        new XElement("DataSource", BottomEntity),
                        new XElement("UnitId", bottomUnitId)),
                    new XElement("ImageEntity",
                        new XElement("DataSource", ImageEntity)),
                    new XElement("TextEntity",
                        new XElement("DataSource", TextEntity))),
                new XElement("Entities",
                            new XAttribute("DataSourceType", AnnotationDataSourceType),
                            new XAttribute("DataSource", AnnotationDataSource),
                            new XElement("DepthEntity",
                                new XElement("DataSource", AnnotationDepthEntity),
                                new XElement("UnitId", annotationDepthUnitId)),
                            new XElement("TextEntity",
                                new XElement("DataSource", AnnotationTextEntity))));
            
            return column;
        }

        /// <summary>
        /// Generate the settings xml elements.
        /// 
        /// This allows each column implementer full control over the format and storage mechanism.
        /// Called by the SettingsXml property so we can have a single implementation for all columns.
        /// </summary>
        /// <returns>List of XElements</returns>
        public override System.Collections.Generic.List<XElement> SettingsXElements()
        {
            var elements = new System.Collections.Generic.List<XElement>();

            // The setting keys are persisted names and mix casing. Changing one stops older saved
            // settings from being read.
            AddSetting(elements, "IMAGEPERCENTAGE", m_imagePercentage);
            AddSetting(elements, "IMAGEVISIBLE", ImageIsVisible);
            AddSetting(elements, "ImageSizeMode", (int)ImageStyle);
            AddSetting(elements, "DESCRIPTIONVISIBLE", TextIsVisible);
            AddSetting(elements, "DESCRIPTIONFONTNAME", Font.Name);
            AddSetting(elements, "DESCRIPTIONFONTSIZE", Font.Size);
            AddSetting(elements, "TextFontBold", Font.Bold);
            AddSetting(elements, "TextFontItalic", Font.Italic);
            AddSetting(elements, "TextFontUnderline", Font.Underline);
            AddSetting(elements, "DESCRIPTIONCOLOR", FontColor);
            AddSetting(elements, "UseNumericFormat", UseNumericFormat);
            AddSetting(elements, "NumericFormat", NumericFormat);
            AddSetting(elements, "TextAlignment", (int)TextAlignment);
            AddSetting(elements, "ShowDepth", ShowAnnotationDepth);
            AddSetting(elements, "ShowLeader", ShowAnnotationLeader);
            AddSetting(elements, "AnnotationColor", AnnotationColor);
            AddSetting(elements, "ShowTerminationStatement", ShowTerminationStatement);
            AddSetting(elements, "TerminationStatement", TerminationStatement);
            
            return elements;
        }

        private ImageSizeMode m_imageSizeMode = ImageSizeMode.Tile;

        /// <summary>
        /// An enumeration that describes how the image should be scaled/shifted when drawn in a column.
        /// </summary>
        public enum ImageSizeMode
        {
            /// <summary>
            /// Repeat image horizontally and vertically.  ie: Tile this sucker
            /// </summary>
            Tile,
            /// <summary>
            /// Stretch image horizontally and vertically.
            /// </summary>
            Stretch,
            /// <summary>
            /// Scale the image to fit the block, preserving its aspect ratio.
            /// </summary>
            Fit,
            /// <summary>
            /// Center the image in the column.
            /// </summary>
            Center
        }
    }
}
