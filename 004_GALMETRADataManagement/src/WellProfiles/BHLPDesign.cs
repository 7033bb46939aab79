/*
 * Holds the layout of a well profile for one station: default column styles, the list of columns
 * and annotations, and the depth range to draw. SetStation must run before any data getter, since
 * each of them reads the station's Id. It stores the station and calls RefreshData, which chooses
 * a base unit by majority vote over the depth fields, optionally builds and checks a true vertical
 * depth calculator, asks each column to fill itself and then computes the true top and bottom from
 * the columns' extents. ReloadAnnotations then maps each annotation's X position to a column index
 * and a position inside that column. Top and Bottom return either these computed extents or zoom
 * values set by callers, and the nested TrueDepth exposes the computed extents as an IDepth.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Data;

namespace GALMETRA.DataManagement.WellProfiles
{
    /// <summary>
    /// The Category, DisplayName and Description attributes on the public properties group and
    /// label them when the design is shown in a property grid; members marked Browsable(false) are
    /// hidden from it.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class BHLPDesign : IBHLPDesign, IMeasuredDepth, IDepth, IColumnDataProvider
    {
        /// <summary>
        /// Resolves tables and fields by name, both for callers through GetField and GetTable and
        /// for SetBaseUnit when it looks up depth field units.
        /// </summary>
        private ITemplateService _template = null;
        /// <summary>
        /// Supplies station data, well profile settings and annotations; every data call passes the
        /// current station's Id.
        /// </summary>
        private IWellProfileService _wellProfileService = null;
        [Browsable(false)]
        public bool ForceHeaderToDraw { get; set; }

        #region fields/properties

        #region Fields
        /// <summary>
        /// Copied onto a column by ApplyDefaults; the setter keeps it at 1 or more.
        /// </summary>
        int m_defaultColumnWidth = 100;

        /// <summary>
        /// Light grey, used as the header color of a column when ApplyDefaults runs.
        /// </summary>
        private Color m_defaultHeaderColor = Color.FromArgb(192, 192, 192);
        /// <summary>
        /// DefaultHeaderFont hands out its BaseFont, and setting DefaultHeaderFont replaces this
        /// object rather than changing it.
        /// </summary>
        private FriendlyFont m_defaultHeaderFont = new FriendlyFont();

        /// <summary>
        /// The height of the header
        /// </summary>
        int m_headerHeight = 30;
        /// <summary>
        /// Thickness of the surrounding lines
        /// </summary>
        int m_lineWidth = 2;
        /// <summary>
        /// The color of the lines surrounding the profile
        /// </summary>
        Color m_outlineColor = Color.Black;

        /// <summary>
        /// These defaults are only copied onto a column when ApplyDefaults is called; changing them
        /// later does not alter columns already styled.
        /// </summary>
        private Color m_defaultBackgroundColor = Color.White;
        private Color m_defaultHeaderFontColor = Color.Black;
        private Color m_defaultColumnFontColor = Color.Black;
        private FriendlyFont m_defaultColumnFont = new FriendlyFont();

        /// <summary>
        /// The currently displayed sation
        /// </summary>
        IStation m_station;

        /// <summary>
        /// The collection of columns
        /// </summary>
        List<IBHLPColumn> m_columns = new List<IBHLPColumn>();

        /// <summary>
        /// The collection of annotations
        /// </summary>
        List<IAnnotation> m_annotations = new List<IAnnotation>();

        /// <summary>
        /// The version of this design
        /// </summary>
        int m_version = 1;

        /// <summary>
        /// Backs ShowTrueVerticalDepth; when true, RefreshData builds a depth calculator and
        /// ToTrueDepth converts through it.
        /// </summary>
        bool m_displayInTrueVerticalDepth = false;

        /// <summary>
        /// Null until SetBaseUnit first runs; ToTrueDepth converts every incoming value into this
        /// unit.
        /// </summary>
        GALMETRA.Common.IUnitItem m_baseUnit = null;

        /// <summary>
        /// When true, RefreshData pins the true top at 0; when false, the top becomes the smallest
        /// depth found in any column.
        /// </summary>
        bool m_useZeroForTop = true;
        
        /// <summary>
        /// The errors found while configuring the well profile design
        /// </summary>
        List<string> m_errors = new List<string>();

        /// <summary>
        /// The warnings found while configuring the well profile design.
        /// </summary>
        List<string> m_warnings = new List<string>();
        #endregion
        #region Display Options
        
        /// <summary>
        /// Gets whether or not the values displayed are valid.
        /// </summary>
        [Browsable(false)]
        public bool Valid
        {
            get
            {
                // Only false when true vertical depth is shown and the drilling intervals failed
                // the check; with it off, the interval flag is ignored. The flag starts false, so
                // turning true vertical depth on makes the design invalid until a RefreshData
                // passes the check.
                return !ShowTrueVerticalDepth || m_drillingIntervalsAreValid;
            }
        }

        #region Defaults

        [Category("Defaults")]
        [DisplayName("Column Width")]
        [Description("The default width for new columns")]
        public int DefaultColumnWidth
        {
            get
            {
                return m_defaultColumnWidth;
            }
            set
            {
                // Values below 1 are clamped, so 0 or -5 are stored as 1.
                if (value < 1)
                {
                    m_defaultColumnWidth = 1;
                }
                else
                {
                    m_defaultColumnWidth = value;
                }
            }
        }

        [Category("Defaults")]
        [DisplayName("Header Color")]
        [Description("The default color for the headers of new columns")]
        public Color DefaultHeaderColor
        {
            get
            {
                return m_defaultHeaderColor;
            }
            set
            {
                m_defaultHeaderColor = value;
            }
        }

        [Category("Defaults")]
        [DisplayName("Background Color")]
        [Description("The default color for the background of new columns")]
        public Color DefaultBackgroundColor
        {
            get
            {
                return m_defaultBackgroundColor;
            }
            set
            {
                m_defaultBackgroundColor = value;
            }
        }

        [Category("Defaults")]
        [DisplayName("Header Font Color")]
        [Description("The default color for the header font of new columns")]
        public Color DefaultHeaderFontColor
        {
            get
            {
                return m_defaultHeaderFontColor;
            }
            set
            {
                m_defaultHeaderFontColor = value;
            }
        }

        [Category("Defaults")]
        [DisplayName("Column Font Color")]
        [Description("The default color for the font of new columns")]
        public Color DefaultColumnFontColor
        {
            get
            {
                return m_defaultColumnFontColor;
            }
            set
            {
                m_defaultColumnFontColor = value;
            }
        }

        [Browsable(false)]
        public Font DefaultColumnFont
        {
            get
            {
                return ColumnFont.BaseFont;
            }
            set
            {
                ColumnFont = new FriendlyFont(value);
            }
        }

        [Browsable(false)]
        public Font DefaultHeaderFont
        {
            get
            {
                return HeaderFont.BaseFont;
            }
            set
            {
                HeaderFont = new FriendlyFont(value);
            }
        }

        [Category("Defaults")]
        [DisplayName("Column Font")]
        [Description("The default font for new columns")]
        public FriendlyFont ColumnFont
        {
            get
            {
                return m_defaultColumnFont;
            }
            set
            {
                m_defaultColumnFont = value;
            }
        }

        [Category("Defaults")]
        [DisplayName("Header Font")]
        [Description("The default font for the headers of new columns")]
        public FriendlyFont HeaderFont
        {
            get
            {
                return m_defaultHeaderFont;
            }
            set
            {
                m_defaultHeaderFont = value;
            }
        }
        #endregion

        #region Columns
        [Category("Columns")]
        [DisplayName("Header Height")]
        [Description("The height of the column headers")]
        public int HeaderHeight
        {
            get
            {
                return m_headerHeight;
            }
            set
            {
                m_headerHeight = value;
                // Negative heights are stored as 0; a height of 0 is allowed.
                if (m_headerHeight <= 0)
                {
                    m_headerHeight = 0;
                }
            }
        }

        [Category("Columns")]
        [DisplayName("Outline Thickness")]
        [Description("The thickness of the lines surrounding the columns")]
        public int LineWith
        {
            get
            {
                return m_lineWidth;
            }
            set
            {
                m_lineWidth = value;
                
                // A negative thickness is stored as 0.
                if (m_lineWidth < 0)
                {
                    m_lineWidth = 0;
                }
            }
        }

        [Category("Columns")]
        [DisplayName("Outline Color")]
        [Description("The color of the lines surrounding the columns")]
        public Color LineColor
        {
            get
            {
                return m_outlineColor;
            }
            set
            {
                m_outlineColor = value;
            }
        }

        [Category("Columns")]
        [DisplayName("Top Value")]
        [Description("The value used for the top of columns")]
        [TypeConverter(typeof(ColumnTopConverter))]
        public bool UseZeroForTop
        {
            get
            {
                return m_useZeroForTop;
            }
            set
            {
                m_useZeroForTop = value;
            }
        }

        [Category("Columns")]
        [DisplayName("Display True Vertical Depth")]
        [Description("Whether or not to show the columns in true vertical depth instead of measured depth")]
        [TypeConverter(typeof(YesNoTypeConverter))]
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

        #region BHLPVerticalWellProfile implementation

        [Browsable(false)]
        public List<IBHLPColumn> Columns
        {
            // Returns the live list, so adding or removing columns through it changes the design
            // directly.
            get { return m_columns; }
        }
        [Browsable(false)]
        public List<IAnnotation> Annotations
        {
            get { return m_annotations; }
        }
        #endregion
        #endregion
        #endregion
        #region Version

        [Browsable(false)]
        public int Version
        {
            // Set only by the constructors: the writer's current version for a new design, or the
            // number passed in when loading one.
            get
            {
                return m_version;
            }
        }

        #endregion
        #region IVerticalWellProfile Members
        [Browsable(false)]
        public double Top
        {
            get
            {
                // The setter always writes the zoom value, so setting Top while UseTrueExtents is
                // true has no visible effect until true extents are switched off.
                if (UseTrueExtents)
                {
                    return m_trueTop;
                }
                return m_zoomTop;
            }
            set
            {
                m_zoomTop = value;
            }
        }

        [Browsable(false)]
        public double Bottom
        {
            get
            {
                // Like Top, chooses between the computed bottom and the caller's zoom bottom.
                if (UseTrueExtents)
                {
                    return m_trueBottom;
                }
                return m_zoomBottom;
            }
            set
            {
                m_zoomBottom = value;
            }
        }
        /// <summary>
        /// Zoom values are only written through the Top and Bottom setters; the true values are
        /// written by RefreshData or through TrueExtents.
        /// </summary>
        double m_zoomTop = 0;
        double m_zoomBottom = 0;
        double m_trueTop = 0;
        double m_trueBottom = 0;

        /// <summary>
        /// Gets or sets whether or not the True Extents are displayed on the profile.
        /// </summary>
        [Browsable(false)]
        public bool UseTrueExtents
        {
            get
            {
                return m_useTrueExtents;
            }
            set
            {
                m_useTrueExtents = value;
            }
        }
        /// <summary>
        /// Starts true, so Top and Bottom return the computed extents until a caller switches to
        /// zoom values.
        /// </summary>
        bool m_useTrueExtents = true;

        [Browsable(false)]
        public IDepth TrueExtents
        {
            get
            {
                return m_trueDepth;
            }
        }
        /// <summary>
        /// Created in each constructor and bound to this design, so it always reflects the current
        /// true extents.
        /// </summary>
        readonly IDepth m_trueDepth = null;
        #endregion

        [Browsable(false)]
        public GALMETRA.Common.IUnitItem BaseUnit
        {
            get
            {
                return m_baseUnit;
            }
        }

        [Browsable(false)]
        public IStation CurrentStation
        {
            get
            {
                return m_station;
            }
        }
        [Browsable(false)]
        public int TemplateId { get; private set; }

        #endregion
        #region Constructors
        /// <summary>
        /// Used for a new design: the version comes from the XML writer and TemplateId stays at 0.
        /// </summary>
        public BHLPDesign(ITemplateService template, IWellProfileService wellProfileService)
        {
            _template = template;
            _wellProfileService = wellProfileService;
            m_version = BHLPXMLWriter.Version;
            m_trueDepth = new TrueDepth(this);
        }

        /// <summary>
        /// Used when a stored design is loaded with a known version and template.
        /// </summary>
        public BHLPDesign(ITemplateService template, IWellProfileService wellProfileService, int versionNumber, int templateId)
        {
            _template = template;
            _wellProfileService = wellProfileService;
            m_version = versionNumber;
            TemplateId = templateId;
            m_trueDepth = new TrueDepth(this);
        }
        #endregion

        #region abstract methods implementation
        /// <summary>
        /// Delegates to the template service; the result may be null when no field has that name,
        /// as SetBaseUnit allows for.
        /// </summary>
        public Field GetField(string tableName, string fieldName)
        {
            return _template.GetFieldByName(tableName, fieldName);
        }

        public Table GetTable(string tableName)
        {
            return _template.GetTableByName(tableName);
        }

        public DataTable GetWaterLevelData(WaterLevelColumn column)
        {
            // Requires SetStation to have been called, because the station's Id is read here.
            return _wellProfileService.GetWaterLevelData(column, m_station.Id);
        }

        public DataTable GetStationData(Table table)
        {
            return _wellProfileService.GetStationData(table, m_station.Id);
        }

        public DataTable GetIntervalData(IntervalColumn column)
        {
            return _wellProfileService.GetIntervalColumnData(column, m_station.Id);
        }
        public DataTable GetDepthData(DepthColumn column)
        {
            return _wellProfileService.GetDepthColumnData(column, m_station.Id);
        }
        #endregion
        #region BHLPVerticalWellProfile implementation
        /// <summary>
        /// Outline the current design
        /// </summary>
        /// <returns>A string representing this design</returns>
        public string ToXml()
        {
            // Serialization is handled entirely by the writer, which reads this design's public
            // state.
            return BHLPXMLWriter.ToXML(this);
        }

        /// <summary>
        /// Gets the well profile settings.
        /// </summary>
        public IWellProfileSettings GetWellProfileSettings()
        {
            return _wellProfileService.GetWellProfileSettings();
        }

        /// <summary>
        /// The station is stored first because both later steps read it. Annotations are reloaded
        /// even when RefreshData returns early for an invalid design.
        /// </summary>
        public void SetStation(IStation station)
        {
            m_station = station;
            RefreshData();
            ReloadAnnotations();
        }

        public void RefreshData()
        {
            // New lists each time so messages from an earlier refresh do not carry over.
            m_errors = new List<string>();
            m_warnings = new List<string>();

            // The base unit must be chosen before GetDrillingData, because the depth calculator is
            // built with it.
            SetBaseUnit();

            GetDrillingData();
            // When true vertical depth cannot be shown, columns are not filled and the true
            // extents keep their previous values.
            if (!Valid)
            {
                return;
            }

            foreach (IBHLPColumn column in m_columns)
            {
                column.FillData(m_station);
            }

            // The top starts at 0 or at a high sentinel and the bottom at a low sentinel, so the
            // first usable column sets the range.
            if (m_useZeroForTop)
            {
                m_trueTop = 0;
            }
            else
            {
                m_trueTop = double.MaxValue;
            }
            m_trueBottom = double.MinValue;
            foreach (IBHLPColumn column in m_columns)
            {
                // Skips columns that still hold the sentinel values, meaning no data, and columns
                // whose top lies below their bottom.
                if (column.Top == double.MaxValue ||
                    column.Bottom == double.MinValue ||
                    column.Top > column.Bottom)
                {
                    continue;
                }
                if (!m_useZeroForTop)
                {
                    // Both ends are compared so that the smallest depth wins, whichever end holds
                    // it.
                    m_trueTop = Math.Min(m_trueTop, column.Top);
                    m_trueTop = Math.Min(m_trueTop, column.Bottom);
                }
                m_trueBottom = Math.Max(m_trueBottom, column.Top);
                m_trueBottom = Math.Max(m_trueBottom, column.Bottom);
            }
            // Covers the case where no column gave a usable range. With UseZeroForTop off the top
            // is still the sentinel, so it becomes 0 and the bottom 100; with a top of 50 and a
            // bottom of 50 the bottom becomes 150.
            if (m_trueBottom <= m_trueTop)
            {
                if (m_trueTop == double.MaxValue)
                {
                    m_trueTop = 0;
                }
                m_trueBottom = m_trueTop + 100;
            }

            // Rounds both extents up to five decimals: 12.3456712 becomes Ceiling(1234567.12) /
            // 100000 = 12.34568.
            double precision = (double)100000;
            m_trueTop = Math.Ceiling(m_trueTop * precision) / precision;
            m_trueBottom = Math.Ceiling(m_trueBottom * precision) / precision;
        }
        public double ToTrueDepth(double value, IUnitItem unit)
        {
            // Always converts from the given unit into the base unit first, so the result is in
            // base units even when no true vertical depth is applied.
            double convertedValue = UnitManager.Convert(unit, m_baseUnit, value);
            if (!ShowTrueVerticalDepth)
            {
                return convertedValue;
            }

            // The converter is null when the interval check failed or threw, and then measured
            // depth in base units is returned.
            if (m_depthConverter != null)
            {
                return m_depthConverter.ToTrueVerticalDepth(convertedValue);
            }
            return convertedValue;
        }
        #endregion
        #region Reporting
        /// <summary>
        /// Returns a list of strings describing the errors found while configuring the design.
        /// </summary>
        public List<string> GetErrors()
        {
            // The design's own errors are copied into a new list, so callers cannot change the
            // stored list. Each column error is added as "caption Column: message", using the
            // localized word for column.
            List<string> errors = new List<string>(m_errors);
            foreach (IBHLPColumn column in this.Columns)
            {
                foreach (string error in column.Errors)
                {
                    errors.Add(string.Format("{0} {1}: {2}", column.Header.Caption, Resources.Column, error));
                }
            }
            return errors;
        }

        /// <summary>
        /// Returns a list of strings describing the warnings found while configuring the design.
        /// </summary>
        public List<string> GetWarnings()
        {
            // Built the same way as GetErrors, from the design's warnings plus each column's
            // warnings.
            List<string> warnings = new List<string>(m_warnings);
            foreach (IBHLPColumn column in this.Columns)
            {
                foreach (string warning in column.Warnings)
                {
                    warnings.Add(string.Format("{0} {1}: {2}", column.Header.Caption, Resources.Column, warning));
                }
            }
            return warnings;
        }
        #endregion
        #region IBHLPDesign Members

        /// <summary>
        /// Copies every default onto the column; fonts are passed as their BaseFont, not as the
        /// FriendlyFont wrappers.
        /// </summary>
        public void ApplyDefaults(IBHLPColumn column)
        {
            column.Header.Color = m_defaultHeaderColor;
            column.Header.Font = DefaultHeaderFont;
            column.Header.FontColor = m_defaultHeaderFontColor;
            column.ColumnColor = m_defaultBackgroundColor;
            column.Font = DefaultColumnFont;
            column.FontColor = m_defaultColumnFontColor;
            column.Width = m_defaultColumnWidth;
        }

        #endregion
        private void SetBaseUnit()
        {
            // Counts how often each unit appears across the depth fields of all depth and interval
            // columns.
            Dictionary<GALMETRA.Common.IUnitItem, int> units = new Dictionary<GALMETRA.Common.IUnitItem, int>();
            List<string> missing = new List<string>();
            foreach (IBHLPColumn column in m_columns)
            {
                DepthColumn depthColumn = column as DepthColumn;
                if (depthColumn != null)
                {
                    // A field that cannot be found is skipped with no warning; only a found field
                    // without a unit is reported.
                    Field entity = _template.GetFieldByName(depthColumn.DataSource, depthColumn.DepthEntity);
                    if (entity == null)
                    {
                        continue;
                    }
                    GALMETRA.Common.IUnitItem unit = entity.GetUnitItem();
                    if (unit == null)
                    {
                        missing.Add(string.Format("The Depth Entity of the {0} column does not have a unit assigned.", column.Header.Caption));
                    }
                    else if (units.ContainsKey(unit))
                    {
                        units[unit]++;
                    }
                    else
                    {
                        units.Add(unit, 1);
                    }
                }
                IntervalColumn intervalColumn = column as IntervalColumn;
                if (intervalColumn != null)
                {
                    // An interval column adds up to two votes, one each for its top and its bottom
                    // field.
                    Field topEntity = _template.GetFieldByName(intervalColumn.DataSource, intervalColumn.TopEntity);
                    if (topEntity != null)
                    {
                        GALMETRA.Common.IUnitItem unit = topEntity.GetUnitItem();
                        if (unit == null)
                        {
                            missing.Add(string.Format("The Top Entity of the {0} column does not have a unit assigned.", column.Header.Caption));
                        }
                        else if (units.ContainsKey(unit))
                        {
                            units[unit]++;
                        }
                        else
                        {
                            units.Add(unit, 1);
                        }
                    }

                    Field bottomEntity = _template.GetFieldByName(intervalColumn.DataSource, intervalColumn.BottomEntity);
                    if (bottomEntity != null)
                    {
                        GALMETRA.Common.IUnitItem unit = bottomEntity.GetUnitItem();
                        if (unit == null)
                        {
                            missing.Add(string.Format("The Bottom Entity of the {0} column does not have a unit assigned.", column.Header.Caption));
                        }
                        else if (units.ContainsKey(unit))
                        {
                            units[unit]++;
                        }
                        else
                        {
                            units.Add(unit, 1);
                        }
                    }
                }
            }

            int max = 0;
            // Falls back to the station elevation unit, and then to UnitManager item 300, when no
            // column field has a unit.
            m_baseUnit = UnitManager.GetUnitItem(KnownFields.Station.Elevation.UnitId);
            if (m_baseUnit == null)
            {
                m_baseUnit = UnitManager.GetUnitItem(300);
            }
            // The comparison is strict, so on a tie the unit met first in the dictionary's
            // enumeration keeps the place. With three feet fields and two metre fields, feet is
            // chosen.
            foreach (GALMETRA.Common.IUnitItem unit in units.Keys)
            {
                if (units[unit] > max)
                {
                    m_baseUnit = unit;
                    max = units[unit];
                }
            }
            // Each field without a unit gets a warning naming the base unit just chosen.
            foreach (string placeHolder in missing)
            {
                m_warnings.Add(string.Format("{0} Unit is assumed to be {1}.", placeHolder, m_baseUnit.Name));
            }
        }

        #region true vertical depth
        /// <summary>
        /// Set only in GetDrillingData; when true vertical depth is off it keeps its last value,
        /// but Valid ignores it then.
        /// </summary>
        bool m_drillingIntervalsAreValid = false;
        TrueVerticalDepthCalculator m_depthConverter = null;

        private void GetDrillingData()
        {
            try
            {
                if (!ShowTrueVerticalDepth)
                {
                    return;
                }
                // A new calculator is built on every refresh, for the current station and base
                // unit.
                m_depthConverter = new TrueVerticalDepthCalculator(m_station, m_baseUnit);

                m_drillingIntervalsAreValid = true;
                foreach (DrillingInterval interval in m_depthConverter.Intervals)
                {
                    // if we do not have change between these points, it's gonna cause
                    // some problem.
                    double topDepth = m_depthConverter.ToTrueVerticalDepth(interval.Top);
                    // Each interval must get deeper in true vertical depth by more than 1e-10. A
                    // top of 100 and a bottom of 100 give 0, which is greater than -1e-10, so the
                    // data is rejected.
                    double bottomDepth = m_depthConverter.ToTrueVerticalDepth(interval.Bottom);
                    if (topDepth - bottomDepth > -1e-10)
                    {
                        m_depthConverter = null;
                        m_errors.Add(Resources.CannotDisplayTrueVerticalDepth);
                        m_drillingIntervalsAreValid = false;
                        // no point in continuing to check if we have bad data.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // When the calculator throws, the converter is dropped, an error is added and the
                // design is marked invalid, as for a flat or reversed interval.
                m_depthConverter = null;
                m_errors.Add(Resources.CannotDisplayTrueVerticalDepth);
                m_drillingIntervalsAreValid = false;
                // The exception is logged but not rethrown, so RefreshData carries on and stops at
                // its Valid check.
                Logger.LogException(ex);
            }
        }
        #endregion

        /// <summary>
        /// Replaces the annotations and places each one by walking the running sum of column
        /// widths. With widths 100 and 150, an X of 180 gives column 1 and ratio (180 - 100) / 150
        /// ≈ 0.533. An X of exactly 100 gives column 1 and ratio 0. An X beyond the total width
        /// leaves the annotation's target column unchanged.
        /// </summary>
        private void ReloadAnnotations()
        {
            m_annotations = _wellProfileService.GetWellProfileAnnotations(TemplateId, m_station);
            // The loop variable is typed Annotation, so every item the service returns must be an
            // Annotation or the cast throws.
            foreach (Annotation annotation in m_annotations)
            {
                double currentLength = 0.0;
                for (int i = 0; i < m_columns.Count; ++i)
                {
                    if (currentLength + m_columns[i].Width > annotation.Target.X)
                    {
                        annotation.TargetColumn = i;
                        annotation.TargetColumnHorizontalRatio = (annotation.Target.X - currentLength) / m_columns[i].Width;
                        break;
                    }
                    currentLength += m_columns[i].Width;
                }
            }
        }

        /// <summary>
        /// A view onto the design's true extents. Its setters write straight into the design, so a
        /// change through TrueExtents alters what Top and Bottom return while UseTrueExtents is
        /// true, until the next RefreshData overwrites it.
        /// </summary>
        private class TrueDepth : IDepth
        {
            BHLPDesign m_design;
            public double Top
            {
                get
                {
                    return m_design.m_trueTop;
                }
                set
                {
                    m_design.m_trueTop = value;
                }
            }

            public double Bottom
            {
                get
                {
                    return m_design.m_trueBottom;
                }
                set
                {
                    m_design.m_trueBottom = value;
                }
            }

            public TrueDepth(BHLPDesign design)
            {
                m_design = design;
            }
        }
    }
}
