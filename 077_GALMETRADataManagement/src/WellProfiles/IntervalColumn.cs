/*
 * Loads interval rows for one station (top depth, bottom depth, optional text and image) and draws
 * them as an image strip beside a text strip, scaled to the parent depth range. FillData must run
 * before Draw. It checks the units and entities, queries either a saved query or a template table
 * filtered by station, and exposes image bytes under the fixed IMAGE_ column. It then fills the
 * inline annotation column and calls UpdateTopAndBottom, which rewrites depths in place as true
 * depths and drops rows with a missing end. Draw maps depths to pixels, paints images, and groups
 * texts into chained LayoutBlocks with annotations and an optional termination line. DrawTexts
 * then grows and shifts those blocks and draws text and leaders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.WellProfiles.Properties;
using Query = GALMETRA.DataManagement.Data.Query;

namespace GALMETRA.DataManagement.WellProfiles
{
    [Serializable, TypeConverter(typeof(PropertySorter))]
    public class IntervalColumn : BHLPDataColumn
    {
        #region Private Members

        /// <summary>
        /// Column name that Draw reads image bytes from. FillData either aliases a joined list
        /// image to this name or renames the raw image field to it, so every data path ends up with
        /// the same column.
        /// </summary>
        protected static string ImageColumnName = "IMAGE_";

        /// <summary>
        /// Share of the column width, in percent, given to the image strip. The ImagePercentage
        /// setter keeps it within 0..100.
        /// </summary>
        private int m_imagePercentage = 40;
        /// <summary>
        /// Unit of the bottom depth values. FillData refuses to load while it is null, and
        /// UpdateTopAndBottom uses it to convert each bottom value to true depth.
        /// </summary>
        private IUnitItem m_bottomUnit;

        /// <summary>
        /// Unit of the top depth values. It is set by the TopEntity setter or directly, and is
        /// needed by FillData and UpdateTopAndBottom in the same way as the bottom unit.
        /// </summary>
        private IUnitItem m_topUnit;
        /// <summary>
        /// Background of the image strip, drawn under the whole data span and used when a row has
        /// no image; exposed through the virtual NoImageFillBrush.
        /// </summary>
        protected Brush m_noImageFillBrush = new SolidBrush(Color.Transparent);
        /// <summary>
        /// Format string shared by numeric interval text, numeric annotation text, the depth prefix
        /// of annotations and the depth prefix of the termination statement.
        /// </summary>
        private string m_numericFormat = "0.00";
        private bool m_useNumericFormat;
        private string m_topEntity = string.Empty;
        private string m_bottomEntity = string.Empty;
        /// <summary>
        /// Defaults to Tile, the first enum member.
        /// </summary>
        private ImageSizeMode m_imageSizeMode;

        /// <summary>
        /// A vertical slot in the text strip shared by one or more texts. TargetArea is the slot
        /// derived from the interval. EffectiveArea starts equal to it and grows or is pushed down
        /// in DrawTexts. Texts, LeaderTargets and TextAreas are parallel lists indexed together. A
        /// NaN leader target marks interval text drawn in place; a number is the y pixel an
        /// annotation leader points to. Next links to the block created after this one, so a
        /// growing block can push it down.
        /// </summary>
        private class LayoutBlock
        {
            public RectangleF TargetArea { get; set; }
            public RectangleF EffectiveArea { get; set; }
            public List<String> Texts { get; set; } = new List<string>();
            public List<float> LeaderTargets { get; set; } = new List<float>();
            public List<RectangleF> TextAreas { get; set; } = new List<RectangleF>();
            public LayoutBlock Next { get; set; }
        }

        /// <summary>
        /// How Draw fits a bitmap into an interval's image rectangle. SettingsXElements stores it
        /// as an int, so the member order gives each stored value its meaning.
        /// </summary>
        public enum ImageSizeMode
        {
            Tile,
            Stretch,
            Fit,
            Center,
        }

        #endregion

        /// <inheritdoc />
        public IntervalColumn(IMeasuredDepth parent)
            : base(parent)
        {
            // New columns show both images and text.
            ImageIsVisible = true;
            TextIsVisible = true;
            // The annotation column must exist before the two lines below, because
            // ShowAnnotationLeader and ShowAnnotationDepth forward to it and would dereference
            // null otherwise.
            InlineAnnotationColumn = new DepthColumn(parent);
            ShowAnnotationLeader = true;
            ShowAnnotationDepth = true;
        }

        #region Public Properties

        [Browsable(false)]
        public override string ColumnType => Resources.IntervalColumnType;

        /// <summary>
        /// The field name representing the top of an interval.
        /// </summary>
        [Category("Entities"), DisplayName("From"),
         Description("The field that represents the top of an interval."),
         TypeConverter(typeof(EntityConverter)),
         PropertyOrder(0)]
        public String TopEntity
        {
            // Setting the entity also picks its unit, so any unit chosen earlier through TopUnit
            // is replaced whenever the entity changes and a unit is found.
            get { return m_topEntity; }
            set
            {
                m_topEntity = value;
                // For template sources the unit comes from the template field definition, looked
                // up through the current DataSource. DataSource therefore has to be set before
                // this entity for the lookup to succeed.
                if (DataSourceType == SourceType.Template)
                {
                    var table = BaseServices.TemplateService.GetTableByName(DataSource);
                    // When the table or field is missing, the method returns and the previous unit
                    // is kept.
                    if (table == null)
                        return;
                    var field = table[m_topEntity];
                    if (field == null)
                        return;

                    m_topUnit = field.GetUnitItem();
                }
                else
                {
                    // Other source types fall back to the parent depth's base unit when it has
                    // one; otherwise the old unit stays.
                    if (ParentDepth.BaseUnit != null)
                        m_topUnit = ParentDepth.BaseUnit;
                }
            }
        }

        /// <summary>
        /// The unit associated with the top of an interval.
        /// </summary>
        [Category("Entities"), DisplayName("From unit"),
         Description("The units of the field that represents the top of an interval."),
         TypeConverter(typeof(DataColumnLengthConverter)),
         PropertyOrder(1)]
        public IUnitItem TopUnit
        {
            get { return m_topUnit; }
            set { m_topUnit = value; }
        }

        /// <summary>
        /// The field name representing the bottom of an interval.
        /// </summary>
        [Category("Entities"), DisplayName("To"),
         Description("The field that represents the bottom of an interval."),
         TypeConverter(typeof(EntityConverter)),
         PropertyOrder(2)]
        public String BottomEntity
        {
            // Mirrors TopEntity: the bottom unit is taken from the template field or from the
            // parent's base unit.
            get { return m_bottomEntity; }
            set
            {
                m_bottomEntity = value;
                if (DataSourceType == SourceType.Template)
                {
                    // Uses the current DataSource; a missing table or field leaves m_bottomUnit
                    // unchanged.
                    var table = BaseServices.TemplateService.GetTableByName(DataSource);
                    if (table == null)
                        return;
                    var field = table[m_bottomEntity];
                    if (field == null)
                        return;

                    m_bottomUnit = field.GetUnitItem();
                }
                else
                {
                    // Non-template sources use the parent depth's base unit when one exists.
                    if (ParentDepth.BaseUnit != null)
                        m_bottomUnit = ParentDepth.BaseUnit;
                }
            }
        }

        /// <summary>
        /// The unit associated with the bottom of an interval.
        /// </summary>
        [Category("Entities"), DisplayName("To unit"),
         Description("The unit of the field that represents the bottom of an interval."),
         TypeConverter(typeof(DataColumnLengthConverter)),
         PropertyOrder(3)]
        public IUnitItem BottomUnit
        {
            get { return m_bottomUnit; }
            set { m_bottomUnit = value; }
        }

        /// <summary>
        /// The entity that represents the image of an interval.
        /// </summary>
        [Category("Entities"),
         DisplayName("Image"),
         PropertyOrder(4),
         Description("The field that represents the image of an interval."),
         TypeConverter(typeof(ImageEntityConverter))]
        public string ImageEntity { get; set; }

        /// <summary>
        /// The entity that represents the text of an interval.
        /// </summary>
        [Category("Entities"), DisplayName("Text"),
         Description("The field that represents the text associated with an interval."),
         TypeConverter(typeof(EntityConverter)),
         PropertyOrder(5)]
        public string TextEntity { get; set; }

        [Category("Settings"),
         PropertyOrder(70),
         DisplayName("Image percentage"),
         Description("The percentage of the column to fill with the image. The rest of the column will display the text. This property is ignored if 'Show Images' is false."),
         TypeConverter(typeof(IntegerTypeConverter))]
        public int ImagePercentage
        {
            get { return m_imagePercentage; }
            set
            {
                // Out-of-range values are clamped rather than rejected. For example, 150 becomes
                // 100 and -5 becomes 0.
                m_imagePercentage = value;
                if (m_imagePercentage < 0) m_imagePercentage = 0;
                if (m_imagePercentage > 100) m_imagePercentage = 100;
            }
        }

        [Category("Settings"),
         PropertyOrder(65),
         DisplayName("Image style"),
         Description("How the image should be scaled or shifted when displayed in the interval.")]
        public ImageSizeMode ImageStyle
        {
            get { return m_imageSizeMode; }
            set { m_imageSizeMode = value; }
        }

        /// <summary>
        /// Virtual so derived columns can change how image visibility is decided.
        /// </summary>
        [Category("Settings"), PropertyOrder(60),
         DisplayName("Show images"), Description("Whether or not the images should be visible"),
         TypeConverter(typeof(YesNoTypeConverter))]
        public virtual bool ImageIsVisible { get; set; }

        [Category("Settings"), DisplayName("Show text"), PropertyOrder(7),
         Description("Whether or not the text should be visible"),
         TypeConverter(typeof(YesNoTypeConverter))]
        public bool TextIsVisible { get; set; }

        /// <summary>
        /// Whether the text should be formatted as a number.
        /// </summary>
        [Category("Settings"), DisplayName("Use numeric format"),
         PropertyOrder(41),
         Description("Whether or not the text should be formatted as a number."),
         TypeConverter(typeof(YesNoTypeConverter))]
        public bool UseNumericFormat
        {
            get { return m_useNumericFormat; }
            set { m_useNumericFormat = value; }
        }

        /// <summary>
        /// The format to use for the numeric display.
        /// </summary>
        /// <remarks>
        /// If the text is not formatted as a number, this is ignored.
        /// </remarks>
        [Category("Settings"), PropertyOrder(42),
         DisplayName("Numeric format"),
         Description(
             "The format used to display the text. Only used when 'Use numeric format' is set to 'yes'.")]
        public string NumericFormat
        {
            get { return m_numericFormat; }
            set { m_numericFormat = value; }
        }

        [Category("Settings"), DisplayName("Text alignment"),
         PropertyOrder(43),
         Description("How the text is aligned within the available space.")]
        public StringAlignment TextAlignment { get; set; } = StringAlignment.Center;

        /// <summary>
        /// The in-line annotation properties below only forward to InlineAnnotationColumn. Reading
        /// or writing any of them throws a NullReferenceException if that column has been set to
        /// null.
        /// </summary>
        [Category("In-line annotations"), PropertyOrder(0),
         DisplayName("Data source type"), Description("The type of data source to get the column data for.")]
        public SourceType AnnotationDataSourceType
        {
            get { return InlineAnnotationColumn.DataSourceType; }
            set { InlineAnnotationColumn.DataSourceType = value; }
        }

        [Category("In-line annotations"), PropertyOrder(1),
         DisplayName("Data source"), Description("The data object that provides the data for the column."),
         TypeConverter (typeof(AnnotationDataSourceConverter))]
        public string AnnotationDataSource
        {
            get { return InlineAnnotationColumn.DataSource; }
            set { InlineAnnotationColumn.DataSource = value; }
        }

        [Category("In-line annotations"), PropertyOrder(2),
         DisplayName("Depth"), Description("The field that represents the depth of a measurement."),
         TypeConverter(typeof(AnnotationEntityConverter))]
        public string AnnotationDepthEntity
        {
            // Depth field of the annotation rows; Draw converts its value to a pixel marker for
            // placing the annotation and its leader.
            get { return InlineAnnotationColumn.DepthEntity; }
            set { InlineAnnotationColumn.DepthEntity = value; }
        }

        [Category("In-line annotations"), PropertyOrder(4),
         DisplayName("Depth unit"),
         Description("The unit of the field that represents the depth of an interval."),
         TypeConverter(typeof(DataColumnLengthConverter))]
        public IUnitItem AnnotationDepthUnit
        {
            // Its ShortName is used in the "@depth unit:" prefix when ShowAnnotationDepth is on.
            get { return InlineAnnotationColumn.DepthUnit; }
            set { InlineAnnotationColumn.DepthUnit = value; }
        }

        [Category("In-line annotations"), DisplayName("Text"), PropertyOrder(3),
         Description("The field that represents the text to show next to a depth measurement."),
         TypeConverter(typeof(AnnotationEntityConverter))
        ]
        public string AnnotationTextEntity
        {
            get { return InlineAnnotationColumn.TextEntity; }
            set { InlineAnnotationColumn.TextEntity = value; }
        }

        [Category("In-line annotations"), DisplayName("Show leader"), PropertyOrder(5),
         Description("Whether or not to show a leader line between the target depth and the annotation text."),
         TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowAnnotationLeader
        {
            get { return InlineAnnotationColumn.ShowAnnotationLeader; }
            // Controls whether DrawTexts draws a line from the annotation's target depth to its
            // displaced text.
            set { InlineAnnotationColumn.ShowAnnotationLeader = value; }
        }

        [Category("In-line annotations"), DisplayName("Prepend depth"), PropertyOrder(6),
         Description("Prepends the depth measurement to the annotation text."),
         TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowAnnotationDepth
        {
            // When on, Draw prefixes annotation and termination texts with "@", the formatted
            // depth and the unit short name.
            get { return InlineAnnotationColumn.ShowAnnotationDepth; }
            set { InlineAnnotationColumn.ShowAnnotationDepth = value; }
        }

        [Category("In-line annotations"), DisplayName("Color"), PropertyOrder(7),
         Description("The color of the annotation text and leader.")]
        public Color AnnotationColor
        {
            get { return InlineAnnotationColumn.AnnotationColor; }
            // Used for both the annotation text brush and the leader pen in DrawTexts.
            set { InlineAnnotationColumn.AnnotationColor = value; }
        }

        [Category("In-line annotations"), DisplayName("Show termination statement"), PropertyOrder(7),
         Description("Whether or not to show a well termination statement at the end of the measurements.")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowTerminationStatement { get; set; }

        [Category("In-line annotations"), DisplayName("Termination label"), PropertyOrder(7),
         Description("The text to show as the well termination statement.")]
        public string TerminationStatement { get; set; } = Resources.WellTerminationStatement;

        /// <summary>
        /// Holds the annotation rows. FillData fills it, and UpdateTopAndBottom widens this
        /// column's Top and Bottom to cover its range.
        /// </summary>
        [Browsable(false)]
        public DepthColumn InlineAnnotationColumn { get; set; }

        /// <summary>
        /// Virtual so derived columns can supply a different background for the image strip.
        /// </summary>
        [Browsable(false)]
        public virtual Brush NoImageFillBrush => m_noImageFillBrush;

        /// <summary>
        /// Root element name for ToXElement; virtual so derived columns persist under their own
        /// name.
        /// </summary>
        [Browsable(false)]
        public virtual string XElementName => "IntervalColumn";

        #endregion

        /// <inheritdoc />
        public override string ToString()
        {
            return Resources.IntervalColumnType;
        }

        #region Drawing Members

        /// <inheritdoc />
        public override void Draw(Graphics g, RectangleF boundary)
        {
            // Nothing is drawn until FillData has produced rows and both depth entities are
            // chosen.
            if (Data == null || Data.Rows.Count == 0)
                return;

            if (string.IsNullOrWhiteSpace(TopEntity) ||
                string.IsNullOrWhiteSpace(BottomEntity))
                return;

            // Find the maximum depth
            var max = float.MinValue;
            // Span of the whole data set in depth units, taken over both ends of every complete
            // row, including rows outside the visible range. The unboxing casts require the depth
            // columns to hold double values.
            var min = float.MaxValue;
            foreach (DataRow row in Data.Rows)
            {
                if (row[TopEntity] != DBNull.Value && row[BottomEntity] != DBNull.Value)
                {
                    max = (float) Math.Max((double) row[TopEntity], max);
                    max = (float) Math.Max((double) row[BottomEntity], max);

                    min = (float) Math.Min((double) row[TopEntity], min);
                    min = (float) Math.Min((double) row[BottomEntity], min);
                }
            }

            // Pixels per depth unit. With a boundary 500 px high and a parent range of 100 to 200,
            // ratio is 5, so depth 150 maps to 250 px below boundary.Top.
            var ratio = boundary.Height / (ParentDepth.Bottom - ParentDepth.Top);

            float pixelsPerImage;

            // Set the image and text percentage
            pixelsPerImage = (ImagePercentage / 100f);
            if (!TextIsVisible)
                pixelsPerImage = 1;

            if (!ImageIsVisible)
                pixelsPerImage = 0;

            // These warnings are added on every draw; FillData is where Warnings is cleared.
            if (TextIsVisible && string.IsNullOrWhiteSpace(TextEntity))
            {

                Warnings.Add(Resources.NoTextEntitySelected);
            }

            if (ImageIsVisible && string.IsNullOrWhiteSpace(ImageEntity))
            {

                Warnings.Add(Resources.NoImageEntitySelected);
            }


            // Pixel span of the whole data set. It is not clipped to the parent range, so it can
            // extend beyond the boundary.
            var topY = (float) ((min - ParentDepth.Top) * ratio) + boundary.Top;
            var bottomY = (float) ((max - ParentDepth.Top) * ratio) + boundary.Top;

            // Draw a border around the whole size of the columns
            // (Needed for the interrogative test intervals)
            var origTopY = topY;
            // Paints and outlines the image strip across the whole data span before any
            // per-interval image is drawn.
            g.FillRectangle(NoImageFillBrush, boundary.Left, topY, boundary.Width*pixelsPerImage, bottomY - topY);
            
            g.DrawRectangle(Pens.Black, boundary.Left, topY, (boundary.Width - 1f)*pixelsPerImage, bottomY - topY);

            // Text strip width minus 11 px of padding. With a 200 px column at 0.4, this is
            // round(120) - 11 = 109.
            var textWidth = Convert.ToInt32(boundary.Width*(1f - pixelsPerImage)) - 11;
            // X where the text strip starts; leaders and block divider lines begin here.
            var columnLeft = boundary.Left + boundary.Width*pixelsPerImage;

            var layoutBlocks = new List<LayoutBlock>();
            LayoutBlock lastBlock = null;

            // Second pass: draws each interval's image and assigns its text to a layout block.
            foreach (DataRow row in Data.Rows)
            {
                if (row[TopEntity] == DBNull.Value ||
                    row[BottomEntity] == DBNull.Value)
                    continue;

                var top = (double) row[TopEntity];
                var bottom = (double) row[BottomEntity];

                // Intervals wholly outside the parent range are skipped, and partly visible ones
                // are clipped. With a range of 100 to 200, an interval from 90 to 120 is drawn
                // from 100 to 120.
                if (bottom < ParentDepth.Top ||
                    top > ParentDepth.Bottom)
                    continue;

                if (top < ParentDepth.Top)
                    top = ParentDepth.Top;
                if (bottom > ParentDepth.Bottom)
                    bottom = ParentDepth.Bottom;

                topY = (float) ((top - ParentDepth.Top) * ratio) + boundary.Top;
                bottomY = (float) ((bottom - ParentDepth.Top) * ratio) + boundary.Top;

                if (ImageIsVisible)
                {
                    // Draw the image
                    Brush b = NoImageFillBrush;
                    var area = new RectangleF(boundary.Left, topY,
                        boundary.Width * pixelsPerImage, bottomY - topY);
                    try
                    {
                        // A row is painted only when the IMAGE_ column exists and holds bytes;
                        // other rows keep the background and just get the outline below.
                        if (Data.Columns.Contains(ImageColumnName) &&
                            row[ImageColumnName] != DBNull.Value)
                        {
                            // Convert the byte array to an image
                            var img = ImageHelper.BytesToBitmap((byte[]) row[ImageColumnName]);

                            // Depending on our style, scale the image
                            switch (ImageStyle)
                            {
                                // Fills the interval with repeated copies of the image at its
                                // native size.
                                case ImageSizeMode.Tile:
                                    b = new TextureBrush(img, WrapMode.Tile);
                                    g.FillRectangle(b, area);
                                    b.Dispose();
                                    break;
                                // Scales the image to the full rectangle, ignoring aspect ratio.
                                case ImageSizeMode.Stretch:
                                    g.DrawImage(img, area);
                                    break;
                                // Centres the image at native size and clips to the interval, so
                                // larger images are cropped. With a 100 px wide area and a 60 px
                                // image, x = area.Left + 20. The previous clip bounds are restored
                                // afterwards.
                                case ImageSizeMode.Center:
                                {
                                    var x = (area.Width - img.Width)/2f + area.Left;
                                    var y = (area.Height - img.Height)/2f + area.Top;

                                    var state = g.ClipBounds;
                                    g.SetClip(area);
                                    g.DrawImage(img, x, y);
                                    g.SetClip(state);
                                    break;
                                }
                                // Keeps the aspect ratio and uses the smaller scale factor. For a
                                // 100x300 area and a 50x50 image, yratio is 6 and xratio is 2. The
                                // image is drawn 100x100, offset 100 px down to centre it
                                // vertically.
                                case ImageSizeMode.Fit:
                                {
                                    var yratio = area.Height/img.Height;
                                    var xratio = area.Width/img.Width;
                                    if (yratio > xratio)
                                    {
                                        g.DrawImage(img, area.Left, area.Top + (area.Height - img.Height*xratio)/2,
                                            area.Width,
                                            img.Height*xratio);
                                    }
                                    else
                                    {
                                        g.DrawImage(img, area.Left + (area.Width - img.Width*yratio)/2, area.Top,
                                            img.Width*yratio,
                                            area.Height);
                                    }

                                    break;
                                }
                            }
                            img.Dispose();
                        }
                    }
                    catch (Exception exception)
                    {
                        Logger.LogException(exception, "Failed to convert image from byte array");
                    }
                    // Outline for this interval, drawn one pixel shorter than its height.
                    g.DrawRectangle(Pens.Black, boundary.Left, topY, (boundary.Width - 1f)*pixelsPerImage, bottomY - topY - 1f);
                }

                // Interval text is laid out only when text is shown and a text field is chosen.
                if (TextIsVisible && !string.IsNullOrWhiteSpace(TextEntity))
                {
                    var text = row[TextEntity].ToString();
                    // When numeric formatting is on, the value is reformatted in the current
                    // culture; if conversion fails, the raw text is kept. For example, 3.14159
                    // with "0.00" gives "3.14".
                    if (UseNumericFormat)
                    {
                        try
                        {
                            var num = Convert.ToDouble(row[TextEntity]);
                            text = num.ToString(m_numericFormat, CultureInfo.CurrentCulture);
                        }
                        catch (Exception exception)
                        {
                            Logger.LogException(exception, "Unable to convert text value to number.");
                        }
                    }

                    // Measure the size of the string
                    // (Used to figure out the appropriate y coordinate for the text.)
                    var size = g.MeasureString(text, Font, textWidth);
                    var foundBlock = false;
                    // Text joins the first existing block whose target starts at or above this
                    // interval and still has room below it. Example: with a block targeting
                    // 100..300 and an interval at 150..200 with 20 px of text, 151 >= 100 and 220
                    // < 300, so it joins. Its area is the interval's own extent.
                    foreach (var block in layoutBlocks)
                    {
                        if (topY + 1 >= block.TargetArea.Top && bottomY + size.Height < block.TargetArea.Bottom)
                        {
                            block.Texts.Add(text);
                            block.LeaderTargets.Add(float.NaN);
                            block.TextAreas.Add(new RectangleF(columnLeft + 5, topY + 1, textWidth,
                                bottomY - topY - 1));
                            foundBlock = true;
                            break;
                        }
                    }

                    // No block can take the text, so the interval starts a new block.
                    if (!foundBlock)
                    {
                        // Make a new block

                        if (topY < origTopY)
                        {
                            topY = origTopY;
                        }

                        RectangleF rect;
                        // A block is as tall as its interval when the text fits; otherwise it is
                        // as tall as the text. For a 10 px interval with 30 px of text, the block
                        // is 29 px tall.
                        if (size.Height <= bottomY - topY)
                        {
                            rect = new RectangleF(columnLeft + 5,
                                topY + 1,
                                textWidth,
                                bottomY - topY - 1);
                        }
                        else
                        {
                            rect = new RectangleF(columnLeft + 5,
                                topY + 1,
                                textWidth,
                                size.Height - 1);
                        }

                        // Target and effective areas start identical; DrawTexts later compares
                        // their bottoms to tell whether the block grew.
                        var block = new LayoutBlock
                        {
                            TargetArea = rect,
                            EffectiveArea = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height)
                        };
                        block.Texts.Add(text);
                        block.LeaderTargets.Add(float.NaN);
                        // The first text area sits at the block's top with the measured text
                        // height and the full text width.
                        block.TextAreas.Add(new RectangleF(rect.Location, size) {Width = textWidth});

                        layoutBlocks.Add(block);

                        // Blocks are chained in creation order, which matches their order in
                        // layoutBlocks; DrawTexts relies on this to push the following block down.
                        if (lastBlock != null)
                            lastBlock.Next = block;
                        lastBlock = block;
                    }
                }
            }

            // Annotations and the termination statement are only added when text is shown.
            if (TextIsVisible)
            {
                // Annotations need the annotation column's data to contain both the chosen text
                // field and the chosen depth field.
                if (InlineAnnotationColumn != null &&
                    InlineAnnotationColumn.Data != null &&
                    InlineAnnotationColumn.Data.ContainsColumn(AnnotationTextEntity) &&
                    InlineAnnotationColumn.Data.ContainsColumn(AnnotationDepthEntity))
                {
                    foreach (DataRow row in InlineAnnotationColumn.Data.Rows)
                    {
                        if (row[AnnotationDepthEntity] == DBNull.Value)
                            continue;

                        var depth = Convert.ToDouble(row[AnnotationDepthEntity]);

                        // Pixel y of the annotation depth, using the same ratio as the intervals.
                        var topMarker = (float) ((depth - ParentDepth.Top) * ratio) + boundary.Top;

                        // Rows without text are skipped after the marker is computed.
                        if (row[AnnotationTextEntity] == DBNull.Value)
                            continue;

                        var text = row[AnnotationTextEntity].ToString();
                        // With ShowAnnotationDepth, the text becomes "@depth unit: text". For
                        // example, 152.5 with "0.00", unit "m" and text "Sand" gives "@152.50 m:
                        // Sand". Without it, the text itself is reformatted as a number. A null
                        // AnnotationDepthUnit or a failed conversion is logged, and the raw text
                        // is kept.
                        if (UseNumericFormat || ShowAnnotationDepth)
                        {
                            try
                            {
                                if (ShowAnnotationDepth)
                                {
                                    text = "@" + depth.ToString(m_numericFormat, CultureInfo.CurrentCulture) + " " +
                                           AnnotationDepthUnit.ShortName + ": " + text;
                                }
                                else
                                {
                                    var num = Convert.ToDouble(row[AnnotationTextEntity]);
                                    text = num.ToString(m_numericFormat, CultureInfo.CurrentCulture);
                                }
                            }
                            catch (Exception exception)
                            {
                                Logger.LogException(exception, "Unable to convert text value to number.");
                            }
                        }

                        // Measure the size of the string
                        // (Used to figure out the appropriate y coordinate for the text.)
                        var size = g.MeasureString(text, Font, textWidth);

                        // The annotation goes into every block whose effective area spans the
                        // marker, edges included, so a marker on a shared edge lands in two
                        // blocks. A marker outside all blocks is dropped. Each added area is
                        // stacked directly below the block's current last text.
                        for (var i = 0; i < layoutBlocks.Count; i++)
                        {
                            var block = layoutBlocks[i];
                            if (block.EffectiveArea.Top <= topMarker && block.EffectiveArea.Bottom >= topMarker)
                            {
                                block.Texts.Add(text);
                                block.LeaderTargets.Add(topMarker);
                                var prev = block.TextAreas[block.TextAreas.Count - 1];
                                block.TextAreas.Add(new RectangleF(prev.Left, prev.Bottom, textWidth,
                                    size.Height));
                            }
                        }
                    }
                }

                // The termination statement attaches to the last block; when there are no blocks,
                // a boundary-sized block is used instead.
                if (ShowTerminationStatement)
                {
                    LayoutBlock block;
                    if (layoutBlocks.Count > 0)
                        block = layoutBlocks[layoutBlocks.Count - 1];
                    else
                    {
                        block = new LayoutBlock
                        {
                            EffectiveArea = boundary,
                            TargetArea = boundary
                        };
                    }

                    var terminationStatement = TerminationStatement;
                    // The depth shown is max, the bottom of the whole data span, in the bottom
                    // unit.
                    if (ShowAnnotationDepth)
                    {
                        terminationStatement = "@" + max.ToString(m_numericFormat, CultureInfo.CurrentCulture) + " " +
                                               BottomUnit.ShortName + ": " + terminationStatement;
                    }

                    block.Texts.Add(terminationStatement);
                    // Here bottomY holds the bottom pixel of the last row that passed the range
                    // filter, or the data span bottom if none did. Both the leader target and the
                    // bottom edge of the text area use that value.
                    block.LeaderTargets.Add(bottomY);
                    var size = g.MeasureString(terminationStatement, Font, textWidth);
                    block.TextAreas.Add(
                        new RectangleF(columnLeft + 5,
                            bottomY - size.Height,
                            textWidth,
                            size.Height));
                }
            }

            // Layout is final only after DrawTexts resizes the blocks, so all text is drawn there.
            DrawTexts(g, layoutBlocks, columnLeft, textWidth);

            // Outer border of the column, kept one pixel inside the bottom edge.
            g.DrawRectangle(Pens.Black, boundary.Left, boundary.Top, boundary.Width, boundary.Height - 1);
        }

        private void DrawTexts(Graphics g, List<LayoutBlock> layoutBlocks, float columnLeft, int textWidth)
        {
            // Alignment applies only to interval texts; annotation texts are drawn without this
            // format.
            var format = new StringFormat
            {
                Alignment = TextAlignment,
                LineAlignment = StringAlignment.Center
            };

            // Determine if we need to update the boundaries of each block
            // If we need to grow, then we need to adjust the Y coordinates of any blocks below ourselves
            foreach (var block in layoutBlocks)
            {
                // A block's required height is the sum of its texts' measured heights.
                float height = 0;
                foreach (var text in block.Texts)
                {
                    height += g.MeasureString(text, Font, textWidth).Height;
                }

                // A block that needs more room grows downward. If the next block then starts above
                // the new bottom, that block moves down by the overlap, its height shrinks by the
                // same amount, and its texts shift with it. Example: a block at 100..140 grows to
                // 100..170 while the next block is at 150..200. The shift is 20, so the next block
                // becomes 170..200. Its bottom is unchanged, and it is checked for growth on its
                // own turn.
                if (height > block.EffectiveArea.Height)
                {
                    // Update the spot to make it bigger
                    var area = block.EffectiveArea;
                    area.Height = height;
                    block.EffectiveArea = area;

                    // See if we have any more that are using the same spot
                    var b = block.Next;
                    if (b?.EffectiveArea.Top < area.Bottom)
                    {
                        // We aren't on our own!
                        // Move the others out of the way (so we don't run into them)

                        // Shift adjustment
                        var shift = area.Bottom - block.Next.EffectiveArea.Top;

                        // Shift the others out of the way!
                        var nextEffective = block.Next.EffectiveArea;
                        nextEffective.Y = area.Bottom;
                        nextEffective.Height -= shift;
                        block.Next.EffectiveArea = nextEffective;

                        for (var i = 0; i < b.TextAreas.Count; i++)
                        {
                            var textArea = b.TextAreas[i];
                            textArea.Y += shift;
                            b.TextAreas[i] = textArea;
                        }
                    }
                }
            }

            // Now that we know where we are, draw some leaders
            // Draw the lines and the texts from bottom to top but draw the texts before the lines!!
            foreach (var block in layoutBlocks)
            {
                for (var i = block.Texts.Count - 1; i >= 0; i--)
                {
                    var text = block.Texts[i];
                    var area = block.TextAreas[i];
                    // NaN marks interval text, drawn where it was laid out using the font colour.
                    if (float.IsNaN(block.LeaderTargets[i]))
                    {
                        // Draw the string directly to the spot
                        g.DrawString(text, Font, new SolidBrush(FontColor), area, format);
                    }
                    else
                    {
                        // An annotation is only ever moved down toward its marker, never up. It
                        // targets the top that centres it on the marker, but stays above the next
                        // text or the block bottom. Example: an area at 100 with height 20, a
                        // marker at 150 and the next text at 150 give min(140, 130) = 130.
                        var references = block.LeaderTargets[i] - area.Height/2;
                        if (area.Top + area.Height/2 < block.LeaderTargets[i])
                        {
                            if (i < block.Texts.Count - 1)
                            {
                                references = Math.Min(references, block.TextAreas[i + 1].Top - area.Height);
                            }
                            else
                            {
                                references = Math.Min(references, block.EffectiveArea.Bottom - area.Height);
                            }

                            area.Y = references;
                            block.TextAreas[i] = area;
                        }

                        // Draw the string to the corrected spot
                        g.DrawString(text, Font, new SolidBrush(AnnotationColor), area);
                        // Now draw a line to where the real spot is
                        if (ShowAnnotationLeader)
                        {
                            g.DrawLine(new Pen(AnnotationColor), columnLeft, block.LeaderTargets[i], area.X,
                                area.Top + area.Height/2);
                        }
                    }
                }

                // A block that never grew, or was only pushed (its bottom stays put), gets a
                // straight divider. A grown block gets a bent divider. The line runs from the
                // target bottom down to the effective bottom, across the text, and back up to the
                // target bottom 5 px past the right edge.
                if (block.EffectiveArea.Bottom == block.TargetArea.Bottom)
                {
                    g.DrawLine(Pens.Black, columnLeft, block.EffectiveArea.Bottom, block.EffectiveArea.Right + 5,
                        block.EffectiveArea.Bottom);
                }
                else
                {
                    g.DrawLine(Pens.Black, columnLeft, block.TargetArea.Bottom, block.EffectiveArea.X,
                        block.EffectiveArea.Bottom);
                    g.DrawLine(Pens.Black, block.EffectiveArea.X, block.EffectiveArea.Bottom, block.EffectiveArea.Right,
                        block.EffectiveArea.Bottom);
                    g.DrawLine(Pens.Black, block.EffectiveArea.Right, block.EffectiveArea.Bottom,
                        block.EffectiveArea.Right + 5, block.TargetArea.Bottom);
                }
            }
        }

        #endregion

        #region Data

        /// <inheritdoc />
        public override void FillData(int stationId)
        {
            // Errors, warnings and data are reset first, so a failed or aborted load leaves
            // nothing stale for Draw.
            Errors.Clear();
            Warnings.Clear();

            Data = null;

            try
            {
                if (string.IsNullOrWhiteSpace(DataSource))
                {
                    Warnings.Add(Resources.NoDataSourceAssigned);
                    return;
                }

                // Loading stops on a missing unit, because UpdateTopAndBottom could not convert
                // the depths. For template sources, the message names the field as table.field and
                // adds a hint to fix the unit in the template manager.
                if (m_topUnit == null)
                {
                    var fieldDescription = TopEntity;
                    if (DataSourceType == SourceType.Template)
                    {
                        fieldDescription = $"{DataSource}.{TopEntity}";
                    }

                    var message = string.Format(Resources.NoUnitAssignedToTopEntity, fieldDescription);
                    if (DataSourceType == SourceType.Template)
                    {
                        fieldDescription = message = $"{message} {Resources.FixUnitInTemplateManager}";
                    }

                    Errors.Add(message);
                    return;
                }

                // Same check for the bottom unit.
                if (m_bottomUnit == null)
                {
                    var fieldDescription = BottomEntity;
                    if (DataSourceType == SourceType.Template)
                    {
                        fieldDescription = $"{DataSource}.{BottomEntity}";
                    }

                    var message = string.Format(Resources.NoUnitAssignedToBottomEntity, fieldDescription);
                    if (DataSourceType == SourceType.Template)
                    {
                        message = $"{message} {Resources.FixUnitInTemplateManager}";
                    }

                    Errors.Add(message);
                    return;
                }

                if (ImageIsVisible && string.IsNullOrWhiteSpace(ImageEntity))
                {
                    Warnings.Add(Resources.NoImageEntitySelected);
                }
                #region WCS

                // Saved query path: the query is restricted to the station with a condition on
                // station.ID.
                if (DataSourceType == SourceType.Query)
                {
                    var query = BaseServices.Queries.GetQuery(DataSource);
                    var templateWhereCondition = new WhereCondition
                    {
                        TableName = "station",
                        FieldName = "ID",
                        Operation = "=",
                        LogicLink = "AND",
                        Value = stationId.ToString()
                    };
                    var whereConditions = new List<WhereCondition> { templateWhereCondition };


                    Field imageFieldConfig = null;
                    // Finds the template field behind the select item aliased as ImageEntity; the
                    // first match wins.
                    foreach (var selectItem in query.Design.SelectItems)
                    {
                        if (selectItem.Alias.Equals(ImageEntity))
                        {
                            imageFieldConfig = BaseServices.TemplateService.GetTableByName(selectItem.OriginalTable)
                                .GetFieldByName(selectItem.OriginalField);
                            break;
                        }
                    }
                    // For list-styled image fields, an IMAGE_ display field taken from the
                    // ViewListItem Image field is added. Two conditions are also added: one on
                    // ViewListItem.Value and one on List_Id from the field's list.
                    if (ImageIsVisible && imageFieldConfig != null && 
                        imageFieldConfig.ListStyle != ListStyle.None)
                    {
                        var column = query.Design.DisplayFields.NewRow();
                        column["Alias"] = ImageColumnName;
                        var viewListItem = BaseServices.TemplateService.GetTableByName("ViewListItem");
                        column["Expression"] =
                            viewListItem.GetFieldByName("Image").ToString();
                        query.Design.DisplayFields.Rows.Add(column);

                        var imageListValueCondition = new WhereCondition
                        {
                            TableName = "ViewListItem",
                            FieldName = "Value",
                            Operation = "=",
                            LogicLink = "AND",
                            Value = imageFieldConfig.ToString()
                        };
                        whereConditions.Add(imageListValueCondition);
                        var imageListCondition = new WhereCondition
                        {
                            TableName = "ViewListItem",
                            FieldName = "List_Id",
                            Operation = "=",
                            LogicLink = "AND",
                            Value = imageFieldConfig.ListId.Value.ToString()
                        };
                        whereConditions.Add(imageListCondition);
                    }

                    // The station and image conditions are added to the query's design before it
                    // runs.
                    query.Design.AddWhereClauses(whereConditions);
                    Data = BaseServices.Queries.ExecuteQuery(query);

                    // Because && binds tighter than ||, this renames the ImageEntity column to
                    // IMAGE_ in two cases. One is when images are shown, no template field was
                    // found and an image entity is set. The other is when the found field has no
                    // list style, regardless of ImageIsVisible.
                    if (ImageIsVisible && imageFieldConfig == null && !string.IsNullOrWhiteSpace(ImageEntity) ||
                        imageFieldConfig != null && imageFieldConfig.ListStyle == ListStyle.None)
                    {
                        Data.Columns[ImageEntity].ColumnName = ImageColumnName;
                    }
                }

                #endregion
                else
                {
                    // Template path: the table and each chosen entity must exist. Text and image
                    // entities are checked only when set.
                    var sourceTable = BaseServices.TemplateService.GetTableByName(DataSource);
                    if (sourceTable == null)
                    {
                        Errors.Add(string.Format(Resources.InvalidDataSource, DataSource));
                        return;

                    }

                    if (sourceTable[m_topEntity] == null)
                    {
                        Errors.Add(string.Format(Resources.InvalidTopEntity, DataSource, TopEntity));
                        return;
                    }
                    if (sourceTable[m_bottomEntity] == null)
                    {
                        Errors.Add(string.Format(Resources.InvalidBottomEntity, DataSource, BottomEntity));
                        return;
                    }
                    if (!String.IsNullOrWhiteSpace(TextEntity) && sourceTable[TextEntity] == null)
                    {
                        Errors.Add(string.Format(Resources.InvalidTextEntity, DataSource, TextEntity));
                        return;
                    }
                    if (!String.IsNullOrWhiteSpace(ImageEntity) && sourceTable[ImageEntity] == null)
                    {
                        Errors.Add(string.Format(Resources.InvalidImageEntity, DataSource, ImageEntity));
                        return;
                    }
                    // Field used to filter the template table to the requested station.
                    var templateStationIdField = sourceTable.GetStationIdField();
                    #region WCS

                    // Join to the list item tables if the image has a list.
                    if (ImageIsVisible)
                    {
                        var imageField = sourceTable[ImageEntity];
                        if (imageField != null && imageField.ListId.HasValue)
                        {
                            var viewlistitemQuery = Query.Select(KnownFields.ViewListItem.Image, KnownFields.ViewListItem.Value)
                                .Where(Condition.Equal(KnownFields.ViewListItem.List_Id, imageField.ListId.Value));
                            var query2 =
                                Query.SelectAllFrom(sourceTable)
                                    .Select(viewlistitemQuery, viewlistitemQuery[KnownFields.ViewListItem.Image].As(ImageColumnName))
                                    .LeftJoin(imageField, viewlistitemQuery,
                                        viewlistitemQuery[KnownFields.ViewListItem.Value])
                                    .Where(Condition.Equal(templateStationIdField, stationId));
                            CoreServices.QueryExecuter.ParseQuery(query2);
                            Data = CoreServices.QueryExecuter.ExecuteDataTable(query2);
                        }
                        else
                        {
                            // Without a list, all columns are selected; an Image-typed field is
                            // renamed to IMAGE_ so Draw can find it.
                            var query3 = Query.SelectAllFrom(sourceTable)
                                .Where(Condition.Equal(templateStationIdField, stationId));
                            Data = CoreServices.Data.General.ExecuteDataTable(query3);

                            if (imageField != null && imageField.DataType == DataType.Image)
                            {
                                Data.Columns[imageField.Alias].ColumnName = ImageColumnName;
                            }
                        }
                    }
                    #endregion 
                    else
                    {
                        // Doesn't have images
                        var query = Query.SelectAllFrom(sourceTable).Where(Condition.Equal(templateStationIdField, stationId));
                        Data = CoreServices.Data.General.ExecuteDataTable(query);
                      
                    }
                }

                // The annotation column is filled only when both annotation field names are
                // non-null; empty strings still pass.
                if (InlineAnnotationColumn != null && AnnotationTextEntity != null && AnnotationDepthEntity != null)
                {
                    InlineAnnotationColumn.FillData(stationId);
                }

                // Columns are made writable because UpdateTopAndBottom overwrites the depth values
                // in each row.
                foreach (DataColumn column in Data.Columns)
                {
                    column.ReadOnly = false;
                }

                UpdateTopAndBottom();
            }
            catch (Exception exception)
            {
                Logger.LogException(exception, "Error while retrieving data for well profile column");
                Data = null;
            }
        }

        #endregion

        #region Public Methods

        /// <inheritdoc />
        public override void ClearEntities()
        {
            // Goes through the property setters, so the unit lookup logic in TopEntity and
            // BottomEntity runs too.
            TopEntity = string.Empty;
            BottomEntity = string.Empty;
            TextEntity = string.Empty;
            ImageEntity = string.Empty;
        }

        /// <inheritdoc />
        public override void AutoMapEntities()
        {
            // Guesses depth entities only for template sources, by well-known field names.
            if (string.IsNullOrWhiteSpace(DataSource) || DataSourceType != SourceType.Template )
                return;

            var table = BaseServices.TemplateService.GetTableByName(DataSource);
            if (table == null)
                return;
            if (table["from_"] != null)
            {
                TopEntity = "from_";
            }

            // Checked after "from_", so "from" wins when a table has both; the same holds for "to"
            // over "to_". Assigning through the setters also picks up each field's unit.
            if (table["from"] != null)
            {
                TopEntity = "from";
            }

            if (table["to_"] != null)
            {
                BottomEntity = "to_";
            }

            if (table["to"] != null)
            {
                BottomEntity = "to";
            }
        }

        public override void UpdateTopAndBottom()
        {
            // Starts from opposite extremes, so with no data Top stays greater than Bottom.
            Top = double.MaxValue;
            Bottom = double.MinValue;

            if (Data == null)
                return;

            // Rows are collected and removed after the loop, since removing from Data.Rows while
            // enumerating it throws.
            var removeRows = new List<DataRow>();

            foreach (DataRow row in Data.Rows)
            {
                if (row[TopEntity] == DBNull.Value ||
                    row[BottomEntity] == DBNull.Value)
                {
                    removeRows.Add(row);
                    continue;
                }

                // Depths are overwritten in place with true depths in each end's own unit, so Draw
                // reads converted values without further work.
                row[TopEntity] = ParentDepth.ToTrueDepth(Convert.ToDouble(row[TopEntity]), m_topUnit);
                row[BottomEntity] = ParentDepth.ToTrueDepth(Convert.ToDouble(row[BottomEntity]), m_bottomUnit);

                // Both ends feed both Top and Bottom, so an interval stored with top below bottom
                // still widens the range correctly.
                Top = Math.Min(Top, Convert.ToDouble(row[TopEntity]));
                Top = Math.Min(Top, Convert.ToDouble(row[BottomEntity]));

                Bottom = Math.Max(Bottom, Convert.ToDouble(row[TopEntity]));
                Bottom = Math.Max(Bottom, Convert.ToDouble(row[BottomEntity]));
            }

            foreach (var row in removeRows)
            {
                Data.Rows.Remove(row);
            }

            // Check on the top and the bottom of the annotation column
            if (InlineAnnotationColumn?.Data != null)
            {
                // The range is widened to include the annotation depths whenever the annotation
                // column holds data.
                Top = Math.Min(Top, InlineAnnotationColumn.Top);
                Bottom = Math.Max(Bottom, InlineAnnotationColumn.Bottom);
            }
        }

        #endregion

        #region Persistence

        /// <inheritdoc />
        public override XElement ToXElement()
        {
            // Null units are written as empty UnitId elements instead of failing.
            var topUnitId = m_topUnit?.UnitId;
            var bottomUnitId = m_bottomUnit?.UnitId;
            var annotationUnitId = AnnotationDepthUnit?.UnitId;

            // Writes two Entities elements: the first describes the interval source and fields,
            // the second the annotation source and fields.
            return new XElement(XElementName,
                new XElement("Entities",
                    new XAttribute("DataSourceType", DataSourceType),
                    new XAttribute("DataSource", DataSource),
                    new XElement("TopEntity",
                        new XElement("DataSource", TopEntity),
                        new XElement("UnitId", topUnitId)),
                    new XElement("BottomEntity",
                        new XElement("DataSource", BottomEntity),
                        new XElement("UnitId", bottomUnitId)),
                    new XElement("ImageEntity", new XElement("DataSource", ImageEntity)),
                    new XElement("TextEntity", new XElement("DataSource", TextEntity))
                ),
                new XElement("Entities",
                    new XAttribute("DataSourceType", AnnotationDataSourceType),
                    new XAttribute("DataSource", AnnotationDataSource),
                    new XElement("DepthEntity",
                        new XElement("DataSource", AnnotationDepthEntity),
                        new XElement("UnitId", annotationUnitId)),
                    new XElement("TextEntity", new XElement("DataSource", AnnotationTextEntity))
                )
            );
        }

        /// <inheritdoc />
        public override List<XElement> SettingsXElements()
        {
            // Enums are stored as ints, and the font is stored as separate name, size and style
            // flags.
            var settings = new List<XElement>();
            AddSetting(settings, "IMAGEPERCENTAGE", m_imagePercentage);
            AddSetting(settings, "IMAGEVISIBLE", ImageIsVisible);
            AddSetting(settings, "ImageSizeMode", (int) ImageStyle);
            AddSetting(settings, "DESCRIPTIONVISIBLE", TextIsVisible);
            AddSetting(settings, "DESCRIPTIONFONTNAME", Font.Name);
            AddSetting(settings, "DESCRIPTIONFONTSIZE", Font.Size);
            AddSetting(settings, "TextFontBold", Font.Bold);
            AddSetting(settings, "TextFontItalic", Font.Italic);
            AddSetting(settings, "TextFontUnderline", Font.Underline);
            AddSetting(settings, "DESCRIPTIONCOLOR", FontColor);
            AddSetting(settings, "UseNumericFormat", UseNumericFormat);
            AddSetting(settings, "NumericFormat", NumericFormat);
            AddSetting(settings, "TextAlignment", (int) TextAlignment);
            AddSetting(settings, "ShowDepth", ShowAnnotationDepth);
            AddSetting(settings, "ShowLeader", ShowAnnotationLeader);
            AddSetting(settings, "AnnotationColor", AnnotationColor);
            AddSetting(settings, "ShowTerminationStatement", ShowTerminationStatement);
            AddSetting(settings, "TerminationStatement", TerminationStatement);
            return settings;
        }

        #endregion
    }
}
