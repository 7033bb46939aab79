namespace GALMETRA.DataManagement.WellProfiles
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Xml.Linq;

    using GALMETRA.Common;
    using GALMETRA.DataManagement.Core;
    using GALMETRA.DataManagement.Core.Data;
    using GALMETRA.DataManagement.Core.Services.BaseServices;
    using GALMETRA.DataManagement.Data;
    using GALMETRA.DataManagement.Infrastructure.Interface;
    using GALMETRA.DataManagement.WellProfiles.Properties;
    using GALMETRA.DataManagement.WellProfiles.Services;

    /// <summary>
    /// Represents a BHLP design.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class BHLPDesign : IBHLPDesign
    {
        /// <summary>
        /// The default width to use for newly created columns.
        /// </summary>
        private int m_defaultColumnWidth = 100;

        /// <summary>
        /// The measured depth columns
        /// </summary>
        private readonly List<IBHLPColumn> m_columns = new List<IBHLPColumn>();

        /// <summary>
        /// The default header color
        /// </summary>
        private Color m_defaultHeaderColor = Color.FromArgb(192, 192, 192);

        /// <summary>
        /// The default header font
        /// </summary>
        private FriendlyFont m_defaultHeaderFont = new FriendlyFont();

        /// <summary>
        /// The column header height
        /// </summary>
        private int m_headerHeight = 30;

        /// <summary>
        /// The column line width
        /// </summary>
        private int m_lineWidth = 2;

        /// <summary>
        /// The color of the outline of the columns.
        /// </summary>
        private Color m_outlineColor = Color.Black;

        /// <summary>
        /// The default column background color
        /// </summary>
        private Color m_defaultBackgroundColor = Color.White;

        /// <summary>
        /// The default header text color
        /// </summary>
        private Color m_defaultHeaderFontColor = Color.Black;

        /// <summary>
        /// The default column text color
        /// </summary>
        private Color m_defaultColumnFontColor = Color.Black;

        /// <summary>
        /// The default column font
        /// </summary>
        private FriendlyFont m_defaultColumnFont = new FriendlyFont();
        
        /// <summary>
        /// The version number
        /// </summary>
        private readonly int m_version = 1;

        /// <summary>
        /// The annotations
        /// </summary>
        private List<IAnnotation> m_annotations = new List<IAnnotation>();

        /// <summary>
        /// Whether or not to use Zero for the minimum depth.
        /// </summary>
        private bool m_useZeroForTop = true;

        /// <summary>
        /// The station being used
        /// </summary>
        private IStation m_station;

        #region True Depth

        /// <summary>
        /// Whether or not to display the annotations in True Vertical depth.
        /// </summary>
        private bool m_displayInTrueVerticalDepth;

        /// <summary>
        /// The drilling data source.
        /// </summary>
        private readonly string m_drillingDataSource = string.Empty;

        /// <summary>
        /// the name of the top entity in the drilling data table.
        /// </summary>
        private readonly string m_topEntity = string.Empty;

        /// <summary>
        /// The name of the bottom entity in the drilling data table.
        /// </summary>
        private readonly string m_bottomEntity = string.Empty;

        /// <summary>
        /// The name of the inclination entity in the drilling data table.
        /// </summary>
        private readonly string m_inclinationEntity = string.Empty;

        /// <summary>
        /// The base unit to use for the converter.
        /// </summary>
        private IUnitItem m_baseUnit;

        /// <summary>
        /// whether or not there were any errors when getting the drilling intervals
        /// </summary>
        private bool m_drillingIntervalsAreValid;

        /// <summary>
        /// Used to convert the depths to true vertical depths.
        /// </summary>
        private TrueVerticalDepthCalculator m_depthConverter;

        #endregion

        #region Error and Warning control

        /// <summary>
        /// The error messages.
        /// </summary>
        private List<string> m_errors = new List<string>();

        /// <summary>
        /// the warning messages
        /// </summary>
        private List<string> m_warnings = new List<string>(); 

        #endregion

        #region Depth

        /// <summary>
        /// The zoom top knop
        /// </summary>
        private double m_zoomTop;

        /// <summary>
        /// The zoom bottom knop
        /// </summary>
        private double m_zoomBottom;

        /// <summary>
        /// The true top knop
        /// </summary>
        private double m_trueTop;

        /// <summary>
        /// The true bottom knop
        /// </summary>
        private double m_trueBottom;

        /// <summary>
        /// whether or not to use the true extents
        /// </summary>
        private bool m_useTrueExtents = true;
        
        /// <summary>
        /// The true depth
        /// </summary>
        private readonly IDepth m_trueDepth;

        /// <summary>
        /// Initializes a new instance of the <see cref="BHLPDesign"/> class.
        /// </summary>
        public BHLPDesign()
        {
            // The parameterless constructor always takes the writer's current version, while the
            // other constructor keeps the version it is given.
            this.m_version = BHLPXMLWriter.Version;
            this.m_topEntity = "from_";
            this.m_bottomEntity = "to_";
            this.m_inclinationEntity = "inclination";
            // TrueDepth reads and writes this design's true extents directly rather than holding a
            // copy.
            m_trueDepth = new TrueDepth(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BHLPDesign"/> class.
        /// </summary>
        /// <param name="versionNumber">The version number.</param>
        /// <param name="templateId">The template id.</param>
        /// <param name="wellProfileSettings">The well profile settings.</param>
        public BHLPDesign(int versionNumber, int templateId, IWellProfileSettings wellProfileSettings)
        {
            this.m_version = versionNumber;
            this.TemplateId = templateId;
            // wellProfileSettings must not be null; only this constructor sets the drilling table
            // name.
            this.m_drillingDataSource = wellProfileSettings.DrillingTable;
            this.m_topEntity = "from_";
            this.m_bottomEntity = "to_";
            this.m_inclinationEntity = "inclination";
            m_trueDepth = new TrueDepth(this);
        }

        #endregion

        #region Design Settings Display

        /// <summary>
        /// Gets or sets a value indicating whether to force the header to draw.
        /// </summary>
        /// <value><c>true</c> if [force header to draw]; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        public bool ForceHeaderToDraw
        {
            get; 
            set;
        }

        /// <summary>
        /// Gets the station this design currently applies to.
        /// </summary>
        /// <value>The current station.</value>
        [Browsable(false)]
        public IStation CurrentStation
        {
            get
            {
                return this.m_station;
            }
        }

        /// <summary>
        /// Gets the template id this design applies to.
        /// </summary>
        /// <value>The template id.</value>
        [Browsable(false)]
        public int TemplateId
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether the True Vertical Depth and the BHLP are valid for the station and template
        /// </summary>
        /// <value><c>true</c> if valid; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        public bool Valid
        {
            get
            {
                // Measured-depth designs are always valid; in true vertical depth mode the
                // drilling intervals must have passed the checks in GetDrillingData.
                return !this.ShowTrueVerticalDepth || this.m_drillingIntervalsAreValid;
            }
        }
        #endregion

        #region Display Properties

        /// <summary>
        /// Gets or sets the default width for newly created columns.
        /// </summary>
        /// <value>The width of the default column.</value>
        [Category("Defaults"),
        DisplayName("Column Width"),
        Description("The default width for new columns"),
        TypeConverter(typeof(IntegerTypeConverter))]
        public int DefaultColumnWidth
        {
            get
            {
                return this.m_defaultColumnWidth;
            }
            set
            {
                // Widths below 1 are raised to 1. Columns themselves also apply their own 40-pixel
                // minimum when the default is applied.
                if (value < 1)
                {
                    this.m_defaultColumnWidth = 1;
                }
                else
                {
                    this.m_defaultColumnWidth = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the default column header.
        /// </summary>
        /// <value>The color of the default column header.</value>
        [Category("Defaults"),
        DisplayName("Header Color"),
        Description("The default color for the headers of new columns")]
        public Color DefaultHeaderColor
        {
            get
            {
                return this.m_defaultHeaderColor;
            }
            set
            {
                this.m_defaultHeaderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the default color of the column.
        /// </summary>
        /// <value>
        /// The default color of the column.
        /// </value>
        [Category("Defaults"),
        DisplayName("Background Color"),
        Description("The default color for the background of new columns")]
        public Color DefaultBackgroundColor
        {
            get
            {
                return this.m_defaultBackgroundColor;
            }
            set
            {
                this.m_defaultBackgroundColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the default header font.
        /// </summary>
        /// <value>The color of the default header font.</value>
        [Category("Defaults"),
        DisplayName("Header Font Color"),
        Description("The default color for the header font of new columns")]
        public Color DefaultHeaderFontColor
        {
            get
            {
                return this.m_defaultHeaderFontColor;
            }
            set
            {
                this.m_defaultHeaderFontColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the default font.
        /// </summary>
        /// <value>The color of the default font.</value>
        [Category("Defaults"),
        DisplayName("Column Font Color"),
        Description("The default color for the font of new columns")]
        public Color DefaultColumnFontColor
        {
            get
            {
                return this.m_defaultColumnFontColor;
            }
            set
            {
                this.m_defaultColumnFontColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the default font.
        /// </summary>
        /// <value>The default font.</value>
        [Browsable(false)]
        public Font DefaultColumnFont
        {
            get
            {
                return this.ColumnFont.BaseFont;
            }
            set
            {
                this.ColumnFont = new FriendlyFont(value);
            }
        }

        /// <summary>
        /// Gets or sets the default header font.
        /// </summary>
        /// <value>The default header font.</value>
        [Browsable(false)]
        public Font DefaultHeaderFont
        {
            get
            {
                return this.HeaderFont.BaseFont;
            }
            set
            {
                this.HeaderFont = new FriendlyFont(value);
            }
        }

        /// <summary>
        /// Gets or sets the column font.
        /// </summary>
        /// <value>The column font.</value>
        [Category("Defaults"),
        DisplayName("Column Font"),
        Description("The default font for new columns")]
        public FriendlyFont ColumnFont
        {
            get
            {
                return this.m_defaultColumnFont;
            }
            set
            {
                this.m_defaultColumnFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the header font.
        /// </summary>
        /// <value>The header font.</value>
        [Category("Defaults"),
        DisplayName("Header Font"),
        Description("The default font for the headers of new columns")]
        public FriendlyFont HeaderFont
        {
            get
            {
                return this.m_defaultHeaderFont;
            }
            set
            {
                this.m_defaultHeaderFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the column header.
        /// </summary>
        /// <value>The height of the header.</value>
        [Category("Columns"),
        DisplayName("Header Height"),
        Description("The height of the column headers"),
        TypeConverter(typeof(IntegerTypeConverter))]
        public int HeaderHeight
        {
            get
            {
                return this.m_headerHeight;
            }
            set
            {
                this.m_headerHeight = value;
                // Negative heights are stored as 0, which leaves the header with no height.
                if (this.m_headerHeight <= 0)
                {
                    this.m_headerHeight = 0;
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the column line.
        /// </summary>
        /// <value>The width of the line.</value>
        [Category("Columns"),
        DisplayName("Outline Thickness"),
        Description("The thickness of the lines surrounding the columns"),
        TypeConverter(typeof(IntegerTypeConverter))]
        public int LineWith
        {
            get
            {
                return this.m_lineWidth;
            }
            set
            {
                this.m_lineWidth = value;
                // Outline thickness is kept at 1 or more, so outlines never vanish through this
                // setter.
                if (this.m_lineWidth < 1)
                {
                    this.m_lineWidth = 1;
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the line.
        /// </summary>
        /// <value>The color of the line.</value>
        [Category("Columns"),
        DisplayName("Outline Color"),
        Description("The color of the lines surrounding the columns")]
        public Color LineColor
        {
            get
            {
                return this.m_outlineColor;
            }
            set 
            { 
                this.m_outlineColor = value; 
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use zero for the top of the columns.
        /// </summary>
        /// <value><c>true</c> if [use zero for top]; otherwise, <c>false</c>.</value>
        [Category("Columns"),
        DisplayName("Top Value"),
        Description("The value used for the top of columns"),
        TypeConverter(typeof(ColumnTopConverter))]
        public bool UseZeroForTop
        {
            get
            {
                return this.m_useZeroForTop;
            }
            set
            {
                this.m_useZeroForTop = value;
            }
        }
        #endregion

        #region True Depth Display

        /// <summary>
        /// Gets or sets a value indicating whether to display in true vertical depth.
        /// </summary>
        /// <value>
        /// A value indicating whether to display in true vertical depth.
        /// </value>
        [Category("Columns"),
        DisplayName("Display True Vertical Depth"),
        Description("Whether or not to show the columns in true vertical depth instead of measured depth"),
        TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowTrueVerticalDepth
        {
            get
            {
                return m_displayInTrueVerticalDepth;
            }
            set
            {
                m_displayInTrueVerticalDepth = value;
            }
        }
        #endregion

        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <value>The columns.</value>
        [Browsable(false)]
        public List<IBHLPColumn> Columns
        {
            get { return this.m_columns; }
        }

        /// <summary>
        /// Gets the annotations.
        /// </summary>
        /// <value>The annotations.</value>
        [Browsable(false)]
        public List<IAnnotation> Annotations
        {
            get { return this.m_annotations; }
        }

        /// <summary>
        /// Gets the version number.
        /// </summary>
        /// <value>The version.</value>
        [Browsable(false)]
        public int Version
        {
            get { return this.m_version; }
        }

        #region Depth
        /// <summary>
        /// Gets or sets the top of the item in the current units
        /// </summary>
        /// <value>The top.</value>
        [Browsable(false)]
        public double Top
        {
            get
            {
                // Reads give the computed extents while UseTrueExtents is set, but writes always
                // go to the zoom values; a value just assigned is not read back until
                // UseTrueExtents is false.
                if (this.UseTrueExtents)
                {
                    return this.m_trueTop;
                }

                return this.m_zoomTop;
            }
            set
            {
                this.m_zoomTop = value;
            }
        }

        /// <summary>
        /// Gets or sets the bottom of the item in the current units
        /// </summary>
        /// <value>The bottom.</value>
        [Browsable(false)]
        public double Bottom
        {
            get
            {
                if (this.UseTrueExtents)
                {
                    return this.m_trueBottom;
                }

                return this.m_zoomBottom;
            }
            set
            {
                this.m_zoomBottom = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance uses true extents.
        /// </summary>
        /// <value><c>true</c> if [use true extents]; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        public bool UseTrueExtents
        {
            get { return this.m_useTrueExtents; }
            set { this.m_useTrueExtents = value; }
        }

        /// <summary>
        /// Gets the true extents.
        /// </summary>
        /// <value>The true extents.</value>
        [Browsable(false)]
        public IDepth TrueExtents
        {
            get
            {
                return this.m_trueDepth;
            }
        }

        /// <summary>
        /// Gets the baseunit used for the minimum depth
        /// </summary>
        /// <value>The base unit.</value>
        [Browsable(false)]
        public IUnitItem BaseUnit
        {
            get
            {
                return m_baseUnit;
            }
        }

        #endregion
        /// <summary>
        /// Sets the station.
        /// </summary>
        /// <param name="station">The station.</param>
        public void SetStation(IStation station)
        {
            this.m_station = station;
            // Data is refreshed before annotations are reloaded, so the station is set before
            // either step uses it.
            this.RefreshData();
            this.ReloadAnnotations();
        }

        /// <summary>
        /// Refreshes the data.
        /// </summary>
        public void RefreshData()
        {
            // New lists are created instead of cleared, so lists returned by earlier calls keep
            // their old messages.
            this.m_errors = new List<string>();
            this.m_warnings = new List<string>();

            // The base unit is chosen first because the true vertical depth calculator in
            // GetDrillingData is built with it.
            this.SetBaseUnit();
            this.GetDrillingData();
            // When the drilling intervals fail, column data and extents are left as they were from
            // the previous refresh.
            if (!this.Valid)
            {
                return;
            }

            foreach (IBHLPColumn column in this.m_columns)
            {
                // Needs a current station; calling RefreshData before SetStation dereferences a
                // null station.
                column.FillData(this.m_station.Id);
            }

            if (this.m_useZeroForTop)
            {
                this.m_trueTop = 0;
            }
            else
            {
                // MaxValue is the starting point for the minimum search below, so any real column
                // top will replace it.
                this.m_trueTop = double.MaxValue;
            }

            this.m_trueBottom = double.MinValue;
            foreach (IBHLPColumn column in this.m_columns)
            {
                // Columns still at the MaxValue/MinValue markers, or with top below bottom, carry
                // no usable range and are left out of the extents.
                if (column.Top == double.MaxValue || column.Bottom == double.MinValue || column.Top > column.Bottom)
                {
                    continue;
                }

                if (!this.m_useZeroForTop)
                {
                    this.m_trueTop = System.Math.Min(this.m_trueTop, column.Top);
                    // Top and bottom are both compared, so the smaller of the two sets the design
                    // top whichever way the column stores them.
                    this.m_trueTop = System.Math.Min(this.m_trueTop, column.Bottom);
                }

                this.m_trueBottom = System.Math.Max(this.m_trueBottom, column.Top);
                this.m_trueBottom = System.Math.Max(this.m_trueBottom, column.Bottom);
            }

            // With no usable columns, or everything at or above the top, the range defaults to
            // 100 units below the top (0 when no column set it).
            if (this.m_trueBottom <= this.m_trueTop)
            {
                if (this.m_trueTop == double.MaxValue)
                {
                    this.m_trueTop = 0;
                }
                this.m_trueBottom = this.m_trueTop + 100;
            }

            const double precision = 100000;
            // Rounds up to five decimal places, e.g. 1234.567891 becomes 1234.56790, to remove
            // floating-point noise from the extents.
            this.m_trueTop = System.Math.Ceiling(this.m_trueTop * precision) / precision;
            this.m_trueBottom = System.Math.Ceiling(this.m_trueBottom * precision) / precision;
        }

        /// <summary>
        /// Converts the design to XML.
        /// </summary>
        public string ToXml()
        {
            return BHLPXMLWriter.ToXML(this);
        }

        /// <summary>
        /// Converts the input measured depth to a true depth.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unit">The unit the value is in.</param>
        /// <returns>the value as a true depth</returns>
        public double ToTrueDepth(double value, IUnitItem unit)
        {
            // The value is always converted to the base unit first, so the result is in base units
            // in both measured and true vertical depth mode.
            double depth = UnitManager.Convert(unit, this.m_baseUnit, value);

            // if we are not using true depth, it just returns the value
            if (!this.ShowTrueVerticalDepth)
            {
                return depth;
            }
            
            // The converter is null after failed or thrown drilling data checks; the converted
            // measured depth is then returned unchanged.
            if (this.m_depthConverter != null)
            {
                return this.m_depthConverter.ToTrueVerticalDepth(depth);
            }

            return depth;
        }

        /// <summary>
        /// Gets the errors.
        /// </summary>
        public List<string> GetErrors()
        {
            // A copy is returned, so callers can change the list without touching the design's own
            // messages.
            List<string> errors = new List<string>(this.m_errors);
            foreach (IBHLPColumn column in this.Columns)
            {
                foreach (string error in column.Errors)
                {
                    // Column messages are prefixed with the header caption and the localized word
                    // for column, e.g. "Gamma Column: message".
                    errors.Add(string.Format("{0} {1}: {2}", column.Header.Caption, Resources.Column, error));
                }
            }

            return errors;
        }

        /// <summary>
        /// Gets the warnings.
        /// </summary>
        public List<string> GetWarnings()
        {
            List<string> warnings = new List<string>(this.m_warnings);
            foreach (IBHLPColumn column in this.Columns)
            {
                foreach (string warning in column.Warnings)
                {
                    warnings.Add(string.Format("{0} {1}: {2}", column.Header.Caption, Resources.Column, warning));
                }
            }

            return warnings;
        }

        /// <summary>
        /// Applies the defaults.
        /// </summary>
        /// <param name="column">The column.</param>
        public void ApplyDefaults(IBHLPColumn column)
        {
            column.Header.Color = this.m_defaultHeaderColor;
            // The Font properties are used so each column receives its own FriendlyFont wrapper
            // rather than a shared default object.
            column.Header.Font = this.DefaultHeaderFont;
            column.Header.FontColor = this.m_defaultHeaderFontColor;
            column.ColumnColor = this.m_defaultBackgroundColor;
            column.Font = this.DefaultColumnFont;
            column.FontColor = this.m_defaultColumnFontColor;
            // The column's Width setter still raises this to its 40-pixel minimum.
            column.Width = this.m_defaultColumnWidth;
        }

        /// <summary>
        /// Sets the unit to use for the measured depth
        /// </summary>
        private void SetBaseUnit()
        {
            Dictionary<IUnitItem, int> unitCounts = new Dictionary<IUnitItem, int>();
            List<string> assumedEntities = new List<string>();
            foreach (IBHLPColumn column in this.m_columns)
            {
                DepthColumn depthColumn = column as DepthColumn;
                if (depthColumn != null)
                {
                    // Depth columns add one vote for their depth entity's unit; fields not found
                    // in the template are skipped without a warning.
                    Field field = TemplateService.GetFieldByName(depthColumn.DataSource, depthColumn.DepthEntity);
                    if (null == field)
                    {
                        continue;
                    }

                    IUnitItem unit = field.GetUnitItem();
                    if (null == unit)
                    {
                        // Fields with no unit are collected here and reported only after the base
                        // unit is chosen, so the warning can name the assumed unit.
                        assumedEntities.Add(string.Format("The Depth Entity of the {0} column does not have a unit assigned.", column.Header.Caption));
                    }
                    else if (unitCounts.ContainsKey(unit))
                    {
                        unitCounts[unit]++;
                    }
                    else
                    {
                        unitCounts.Add(unit, 1);
                    }
                }

                IntervalColumn intervalColumn = column as IntervalColumn;
                if (intervalColumn != null)
                {
                    // Interval columns add up to two votes, one for the top entity and one for the
                    // bottom entity.
                    Field field = TemplateService.GetFieldByName(intervalColumn.DataSource, intervalColumn.TopEntity);
                    if (null != field)
                    {
                        IUnitItem unit = field.GetUnitItem();
                        if (null == unit)
                        {
                            assumedEntities.Add(string.Format("The Top Entity of the {0} column does not have a unit assigned.", column.Header.Caption));
                        }
                        else if (unitCounts.ContainsKey(unit))
                        {
                            unitCounts[unit]++;
                        }
                        else
                        {
                            unitCounts.Add(unit, 1);
                        }
                    }

                    field = TemplateService.GetFieldByName(intervalColumn.DataSource, intervalColumn.BottomEntity);
                    if (null != field)
                    {
                        IUnitItem unit = field.GetUnitItem();
                        if (null == unit)
                        {
                            assumedEntities.Add(string.Format("The Bottom Entity of the {0} column does not have a unit assigned.", column.Header.Caption));
                        }
                        else if (unitCounts.ContainsKey(unit))
                        {
                            unitCounts[unit]++;
                        }
                        else
                        {
                            unitCounts.Add(unit, 1);
                        }
                    }
                }
            }

            // find the most common unit item and assume that to be correct
            int mostCommonCount = 0;
            // The station elevation unit is the fallback when no column supplies a unit; unit id
            // 300 is used if that lookup fails.
            this.m_baseUnit = UnitManager.GetUnitItem(KnownFields.Station.Elevation.UnitId);
            if (null == this.m_baseUnit)
            {
                this.m_baseUnit = UnitManager.GetUnitItem(300);
            }

            foreach (IUnitItem unit in unitCounts.Keys)
            {
                // Strict greater-than means the first unit to reach the highest count wins ties,
                // which follows dictionary enumeration order.
                if (unitCounts[unit] > mostCommonCount)
                {
                    this.m_baseUnit = unit;
                    mostCommonCount = unitCounts[unit];
                }
            }

            // add warnings for all the fields with no unit.
            foreach (string entity in assumedEntities)
            {
                // Needs a base unit; if both fallback lookups return null and no column has a
                // unit, this line dereferences null.
                this.m_warnings.Add(string.Format("{0} Unit is assumed to be {1}.", entity, this.m_baseUnit.Name));
            }
        }

        /// <summary>
        /// Gets the drilling data.
        /// </summary>
        private void GetDrillingData()
        {
            try
            {
                if (!this.ShowTrueVerticalDepth)
                {
                    // In measured-depth mode the converter and validity flag keep their values
                    // from the last run.
                    return;
                }

                this.m_depthConverter = new TrueVerticalDepthCalculator(this.m_station, this.m_baseUnit);
                this.m_drillingIntervalsAreValid = true;
                // verify the drilling intervals are usable
                foreach(DrillingInterval interval in this.m_depthConverter.Intervals)
                {
                    // Every interval must map to a true vertical top strictly above its bottom,
                    // within a tolerance of 1e-10; a flat or reversed interval drops the converter
                    // and marks the design invalid.
                    if(this.m_depthConverter.ToTrueVerticalDepth(interval.Top) - this.m_depthConverter.ToTrueVerticalDepth(interval.Bottom)  > -.0000000001)
                    {
                        this.m_depthConverter = null;
                        this.m_errors.Add(Resources.CannotDisplayTrueVerticalDepth);
                        this.m_drillingIntervalsAreValid = false;
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                // On an exception the converter is cleared, an error is added and the design is
                // marked invalid.
                this.m_depthConverter = null;
                this.m_errors.Add(Resources.CannotDisplayTrueVerticalDepth);
                this.m_drillingIntervalsAreValid = false;
                Logger.LogException(e);
            }
        }

        /// <summary>
        /// Reloads the annotations.
        /// </summary>
        private void ReloadAnnotations()
        {
            // Replaces the annotation list with a new one from the service; lists handed out
            // earlier through Annotations are not updated.
            this.m_annotations = WellProfileService.Instance.GetWellProfileAnnotations(this.TemplateId, this.m_station);

            foreach (Annotation annotation in this.m_annotations)
            {
                double topOfColumn = 0;
                for (int i = 0; i < this.m_columns.Count; i++)
                {
                    // Columns are laid side by side from x = 0, so a target at X = 150 with widths
                    // 100 and 100 falls in column 1 with ratio 0.5.
                    if (topOfColumn + this.m_columns[i].Width > annotation.Target.X)
                    {
                        annotation.TargetColumn = i;
                        // The ratio is the target's fraction across that column, between 0 and 1,
                        // so the annotation can follow the column when widths change.
                        annotation.TargetColumnHorizontalRatio = (annotation.Target.X - topOfColumn) / this.m_columns[i].Width;
                        break;
                    }

                    // Targets beyond the last column's right edge match no column and keep their
                    // previous target column.
                    topOfColumn += this.m_columns[i].Width;
                }
            }
        }

        /// <summary>
        /// Represents a TrueDepth structure
        /// </summary>
        private class TrueDepth : IDepth
        {
            /// <summary>
            /// The BHLP design
            /// </summary>
            private BHLPDesign m_design;

            /// <summary>
            /// Gets or sets the top.
            /// </summary>
            /// <value>The top.</value>
            public double Top
            {
                get
                {
                    // Reads and writes the owning design's fields, so changes made here are seen
                    // through the design's Top and Bottom while UseTrueExtents is true.
                    return this.m_design.m_trueTop;
                }
                set
                {
                    this.m_design.m_trueTop = value;
                }
            }

            /// <summary>
            /// Gets or sets the bottom.
            /// </summary>
            /// <value>The bottom.</value>
            public double Bottom
            {
                get
                {
                    return this.m_design.m_trueBottom;
                }
                set
                {
                    this.m_design.m_trueBottom = value;
                }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="BHLPDesign.TrueDepth"/> class.
            /// </summary>
            /// <param name="design">The design.</param>
            public TrueDepth(BHLPDesign design)
            {
                m_design = design;
            }
        }
    }
}
