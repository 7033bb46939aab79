/*
 * Builds a combined well-construction column that owns seven child columns (scale, lithology,
 * drilling, filling, casing, screen and water level) and draws them stacked into one strip.
 * FillData pushes the shared profile settings and caption into each child, loads them, then merges
 * their depth ranges and groups casing rows by well id into shared WellData records. Draw lays the
 * children out side by side, gives them one common maximum diameter, orders and spaces the wells,
 * and paints casing, screen and water levels over the filling. Errors and warnings from every
 * child are gathered after each load and each draw.
 */
using System.Collections.Generic;
using System.Data;
using GALMETRA.DataManagement.DomainModel;
using System.Xml.Linq;
using System.Linq;
using System.ComponentModel;
using GALMETRA.DataManagement.DomainModel.Interface;
using System.Drawing.Design;
using DataColumn = System.Data.DataColumn;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.WellProfiles.Services;
using System.Drawing;
using GALMETRA.DataManagement.WellProfiles.Properties;
using System.Windows.Forms.Design;
using System;

namespace GALMETRA.DataManagement.WellProfiles
{
    public class WellConstructionColumn : BHLPColumn
    {
        /// <summary>
        /// Registered children in the order they were added; FillData, UpdateTopAndBottom,
        /// UpdateErrorsAndWarnings and ToXElement all walk this list, so its order sets load order
        /// and XML child order.
        /// </summary>
        List<BHLPColumn> m_columns = new List<BHLPColumn>();
        private ScaleColumn m_scaleColumn;
        private LithologyColumn m_lithologyColumn;
        private IntervalColumn m_drillingColumn;
        private FillingColumn m_fillingColumn;
        private ScreenColumn m_screenColumn;
        private CasingColumn m_casingColumn;
        private WaterLevelColumn m_waterLevelColumn;
        /// <summary>
        /// Share of the width given to the scale when it is shown; kept in 0..100 by the
        /// ScalePercentage setter.
        /// </summary>
        private int m_scalePercentage = 40;
        /// <summary>
        /// Stored inverted so the default false value means the stickup is shown.
        /// </summary>
        private bool m_hideTopOfCasing;

        /// <summary>
        /// Not bound to the lithology column; Draw copies its Location and ShowHydrogeology into
        /// the child at paint time.
        /// </summary>
        LithologySettings m_lithologySettings = new LithologySettings();

        #region ColumnSettings

        /// <summary>
        /// Wrapper objects built around specific child instances; each Set*Column method rebuilds
        /// the wrappers that point at the child it replaces.
        /// </summary>
        private WaterLevelSettings m_waterLevelColumnSettings;
        private CasingSettings m_casingSettings;
        private ScreenSettings m_screenSettings;
        private ScaleColumnSettings m_scaleSettings;
        private ClusterWellSettings m_clusterWellSettings;

        #endregion

        /// <summary>
        /// Per-well summary keyed by casing id, rebuilt in UpdateTopAndBottom; the same dictionary
        /// instance is handed to the casing, screen and water-level columns, so values written here
        /// and in SortWellData are what they see.
        /// </summary>
        Dictionary<string, WellData> m_wellData = new Dictionary<string, WellData>();

        /// <summary>
        /// Children are created before InitializeColumn because that method registers them and
        /// wraps them in settings objects.
        /// </summary>
        public WellConstructionColumn(IMeasuredDepth parent, IDepth trueDepth) : base(parent)
        {
            m_scaleColumn = new ScaleColumn(parent, trueDepth);
            m_lithologyColumn = new LithologyColumn(parent);
            m_drillingColumn = new DrillingColumn(parent);
            m_fillingColumn = new FillingColumn(parent);
            m_casingColumn = new CasingColumn(parent);
            m_screenColumn = new ScreenColumn(parent);
            m_waterLevelColumn = new WaterLevelColumn(parent);

            InitializeColumn();
        }

        /// <summary>
        /// Same as the other constructor, but every child except the scale also receives the given
        /// profile settings.
        /// </summary>
        public WellConstructionColumn(IMeasuredDepth parent, IDepth trueDepth,IWellProfileSettings wellProfileSettings) : base(parent)
        {
            m_scaleColumn = new ScaleColumn(parent, trueDepth);
            m_lithologyColumn = new LithologyColumn(parent,wellProfileSettings);
            m_drillingColumn = new DrillingColumn(parent, wellProfileSettings);
            m_fillingColumn = new FillingColumn(parent, wellProfileSettings);
            m_casingColumn = new CasingColumn(parent, wellProfileSettings);
            m_screenColumn = new ScreenColumn(parent, wellProfileSettings);
            m_waterLevelColumn = new WaterLevelColumn(parent, wellProfileSettings);
            InitializeColumn();
        }

        /// <summary>
        /// Sets the visibility defaults (scale hidden, everything else shown), registers the
        /// children and creates the settings wrappers from them.
        /// </summary>
        private void InitializeColumn()
        {
            ShowScale = false;
            ShowLithology = true;
            ShowFilling = true;
            ShowCasing = true;
            ShowScreen = true;
            ShowWaterLevels = true;

            // Scale goes first and water level last; this order is the order FillData loads them.
            m_columns.Add(m_scaleColumn);
            m_columns.Add(m_lithologyColumn);
            m_columns.Add(m_drillingColumn);
            m_columns.Add(m_fillingColumn);
            m_columns.Add(m_casingColumn);
            m_columns.Add(m_screenColumn);
            m_columns.Add(m_waterLevelColumn);

            // Cluster well settings span three children because casing, screen and water-level
            // layout must agree on grouping by well.
            m_casingSettings = new CasingSettings(m_casingColumn);
            m_screenSettings = new ScreenSettings(m_screenColumn);
            m_scaleSettings = new ScaleColumnSettings(m_scaleColumn);
            m_clusterWellSettings = new ClusterWellSettings(m_casingColumn, m_screenColumn,m_waterLevelColumn);
            m_waterLevelColumnSettings = new WaterLevelSettings(m_waterLevelColumn);
        }

        /// <summary>
        /// Hidden from the property grid; the value comes from the resource string, the same one
        /// ToString returns.
        /// </summary>
        [Browsable(false)]
        public override string ColumnType
        {
            get
            {
                return Resources.WellContructionColumnType;
            }
        }

        #region Settings Columns

        /// <summary>
        /// ExpandableObjectConverter lets the property grid open the settings object and edit its
        /// members in place.
        /// </summary>
        [Category("Data")]
        [DisplayName("Scale")]
        [Description("Display options for the scale column")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ScaleColumnSettings ScaleSettingsSettings
        {
            get
            {
                return m_scaleSettings; 
            }
        }
        [Category("Data")]
        [DisplayName("Water level")]
        [Description("Display options for the water levels")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public WaterLevelSettings WaterLevelSettings
        {
            get
            {
                return m_waterLevelColumnSettings;
            }
        }

        /// <summary>
        /// Changes here take effect on the next Draw, which copies them into the lithology child.
        /// </summary>
        [Category("Data")]
        [DisplayName("Stratigraphy")]
        [Description("Display options for the lithology")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public LithologySettings LithologySettings
        {
            get
            {
                return m_lithologySettings;
            }
        }

        [Category("Data")]
        [DisplayName("Casing")]
        [Description("Display options for the casing")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public CasingSettings CasingSettings
        {
            get
            {
                return m_casingSettings;
            }
        }

        [Category("Data")]
        [DisplayName("Screen")]
        [Description("Display options for the screen")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ScreenSettings ScreenSettings
        {
            get
            {
                return m_screenSettings;
            }
        }

        [Category("Data")]
        [DisplayName("Cluster wells")]
        [Description("Display options for how casings, screens, and water levels are displayed relative to each one another.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ClusterWellSettings ClusterWellSettings
        {
            get
            {
                return m_clusterWellSettings;
            }
        }

        #endregion

        #region Display Settings

        [Category("Settings")]
        [DisplayName("Show scale")]
        [Description("Whether or not to show the scale in the column")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowScale { get; set; }

        /// <summary>
        /// Out-of-range values are clamped rather than rejected, e.g. 150 becomes 100 and -5
        /// becomes 0.
        /// </summary>
        [Category("Settings")]
        [DisplayName("Scale percentage")]
        [Description("The percentage of the column filled by the scale column")]
        [TypeConverter(typeof(IntegerTypeConverter))]
        public int ScalePercentage
        {
            get
            {
                return m_scalePercentage;
            }
            set
            {
                m_scalePercentage = value;
                if (m_scalePercentage < 0)
                    m_scalePercentage = 0;
                if (m_scalePercentage > 100)
                    m_scalePercentage = 100;
            }
        }

        [Category("Settings")]
        [DisplayName("Show lithology")]
        [Description("Whether or not to show the lithology in the column")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowLithology { get; set; }

        [Category("Settings")]
        [DisplayName("Show filling")]
        [Description("Whether or not to show the fililng in the column")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowFilling { get; set; }

        [Category("Settings")]
        [DisplayName("Show screen")]
        [Description("Whether or not to show the screen in the column")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowScreen { get; set; }

        [Category("Settings")]
        [DisplayName("Show casing")]
        [Description("Whether or not to show the casing in the column")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowCasing { get; set; }

        [Category("Settings")]
        [DisplayName("Show water levels")]
        [Description("Whether or not to show the water levels in the column")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowWaterLevels { get; set; }

        /// <summary>
        /// Inverts m_hideTopOfCasing in both directions; TopHeight and DrawTop both depend on it.
        /// </summary>
        [Category("Settings")]
        [DisplayName("Show stickup")]
        [Description("Whether or not to show a stickup on the top of the well")]
        [TypeConverter(typeof(YesNoTypeConverter))]
        public bool ShowTopOfCasing
        {
            get
            {
                return !m_hideTopOfCasing;
            }
            set
            {
                m_hideTopOfCasing = !value;
            }
        }

        #endregion

        /// <summary>
        /// Reserves 40 units above the column for the stickup only when it is shown, otherwise no
        /// top area.
        /// </summary>
        [Browsable(false)]
        public override int TopHeight
        {
            get
            {
                if (ShowTopOfCasing)
                    return 40;
                return 0;
            }
        }

        /// <summary>
        /// Uses the same horizontal split as Draw so the stickup sits exactly over the casing drawn
        /// below it.
        /// </summary>
        public override void DrawTop(Graphics g, RectangleF boundary)
        {
			if(!ShowTopOfCasing)
                return;

			// Dividing by 100f makes this float arithmetic; with 40 percent and width 200 the
			// scale part is 80, leaving 120 for the cross section.
			var crossSectionWidth = boundary.Width * (ScalePercentage / 100f);

			RectangleF crossSectionRect = new RectangleF(boundary.Left + crossSectionWidth, boundary.Top, boundary.Width - crossSectionWidth,boundary.Height);
			if (!ShowScale)
			{
                crossSectionRect = new RectangleF(boundary.Left, boundary.Top, boundary.Width, boundary.Height);
			}

				// The casing occupies the middle half of the cross section; for a cross section
				// starting at 80 with width 120 this gives left 110 and width 60.
				var casingRect = new RectangleF(crossSectionRect.Left + (crossSectionRect.Width/4), crossSectionRect.Top, crossSectionRect.Width/2, crossSectionRect.Height);

            m_casingColumn.StickupColor = CasingSettings.StickupColor;
            m_casingColumn.UseCasingColorForStickup = m_casingColumn.UseCasingColorForStickup;
            m_casingColumn.DrawTop(g, casingRect);

		}

        /// <summary>
        /// Paint order matters: scale and lithology first, then filling, then casing, screen and
        /// water levels drawn over the same central rectangle, and the border last.
        /// </summary>
        public override void Draw(Graphics g, RectangleF boundary)
        {
            try
            {
                // With the scale hidden the cross section takes the full width, so ScalePercentage
                // only matters when ShowScale is true.
                var crossSectionWidth = boundary.Width * (ScalePercentage / 100f);

                RectangleF scaleRect = new RectangleF(boundary.Left, boundary.Top, crossSectionWidth, boundary.Height);
                RectangleF crossSectionRect = new RectangleF(scaleRect.Right, boundary.Top, boundary.Width - scaleRect.Width, boundary.Height);
                if (ShowScale)
                {
                    m_scaleColumn.Draw(g, scaleRect);
                }
                else
                {
                    crossSectionRect = new RectangleF(boundary.Left, boundary.Top, boundary.Width, boundary.Height);
                }

                // Filling, casing, screen and water levels all share this middle-half rectangle so
                // they line up horizontally.
                var casingRect = new RectangleF(crossSectionRect.Left + (crossSectionRect.Width/4), crossSectionRect.Top,
                    crossSectionRect.Width/2, crossSectionRect.Height);

                //Lithology//////////////////////////////////////////////////////////////////////
                m_lithologyColumn.TextIsVisible = false;
                // Lithology spans the whole cross section, or only its left or right half,
                // depending on the stratigraphy location setting.
                if (ShowLithology)
                {
                    RectangleF lithologyRect = new RectangleF(crossSectionRect.Location, crossSectionRect.Size);

                    // For a cross section of width 120 at x 80, Left gives width 60 at x 80 and
                    // Right gives width 60 at x 140.
                    if (m_lithologySettings.Location == StratigraphyLocation.Left)
                    {
                        lithologyRect.Width /= 2;
                    }
                    else if (m_lithologySettings.Location == StratigraphyLocation.Right)
                    {
                        lithologyRect.Width /= 2;
                        lithologyRect.X += lithologyRect.Width;
                    }

                    // The child reloads its entities and data only when the flag actually changed,
                    // so repeated draws with an unchanged setting do no extra loading.
                    if (m_lithologyColumn.ShowHydrogeology != m_lithologySettings.ShowHydrogeology)
                    {
                        m_lithologyColumn.ShowHydrogeology = m_lithologySettings.ShowHydrogeology;
                        m_lithologyColumn.UpdateEntities();
                        m_lithologyColumn.FillData();
                    }

                    m_lithologyColumn.Draw(g, lithologyRect);
                }

                //Filling//////////////////////////////////////////////////////////////////////
                m_fillingColumn.TextIsVisible = false;
                if (ShowFilling)
                {
                    m_fillingColumn.Draw(g, casingRect);
                }

                // The filling is drawn before this, so its MaxDiameter comes from its own data;
                // afterwards all four children share the largest value, e.g. filling 0.3, casing
                // 0.2 and screen 0.25 give 0.3 to each, so widths are scaled alike.
                double maxDiameter = Math.Max(m_fillingColumn.MaxDiameter,Math.Max(m_casingColumn.MaxDiameter,m_screenColumn.MaxDiameter));
                m_fillingColumn.MaxDiameter = maxDiameter;
                m_casingColumn.MaxDiameter = maxDiameter;
                m_screenColumn.MaxDiameter = maxDiameter;
                m_waterLevelColumn.MaxDiameter = maxDiameter;

                // Must run after the common diameter is set and before casing, screen and water
                // levels draw, because it fills Order and LayoutOffset that those columns read
                // through the shared WellData.
                SortWellData();

                //Casing//////////////////////////////////////////////////////////////////////
                if (ShowCasing)
                {
                    m_casingColumn.Draw(g, casingRect);
                }

                //Screen//////////////////////////////////////////////////////////////////////
                if (ShowScreen)
                {
                    m_screenColumn.Draw(g, casingRect);
                }

                //Water//////////////////////////////////////////////////////////////////////
                if (ShowWaterLevels)
                {
                    m_waterLevelColumn.Draw(g, casingRect);
                }

                // Height is reduced by one so the bottom edge of the border falls inside the
                // boundary.
                g.DrawRectangle(Pens.Black, boundary.Left, boundary.Top, boundary.Width, boundary.Height - 1);
            }
            finally
            {
                // In finally so child errors and warnings are collected even when a child's Draw
                // throws.
                UpdateErrorsAndWarnings();
            }
        }

        /// <summary>
        /// Replaces rather than appends, so the lists hold only the current child messages, in
        /// m_columns order.
        /// </summary>
        private void UpdateErrorsAndWarnings()
        {
            Errors.Clear();
            Warnings.Clear();
            foreach (var item in m_columns)
            {
                Errors.AddRange(item.Errors);
                Warnings.AddRange(item.Warnings);
            }
        }

        public override string ToString()
        {
            return Resources.WellContructionColumnType;
        }

        #region "Set child columns"

        /// <summary>
        /// Each setter ignores null, removes the old child and appends the new one at the end of
        /// m_columns, so replacing a child also moves it last in load and XML order.
        /// </summary>
        public void SetScaleColumn(ScaleColumn column)
        {
            if(column != null)
            {
                m_columns.Remove(m_scaleColumn);
                m_scaleColumn = column;
                // The old wrapper pointed at the replaced child, so a new one is built around the
                // new instance.
                m_scaleSettings = new ScaleColumnSettings(m_scaleColumn);
                m_columns.Add(m_scaleColumn);
            }
        }

        public void SetLithologyColumn(LithologyColumn column)
        {
            if (column != null)
            {
                m_columns.Remove(m_lithologyColumn);
                m_lithologyColumn = column;
                m_columns.Add(m_lithologyColumn);
            }
        }

        public void SetDrillingColumn(DrillingColumn column)
        {
            if (column != null)
            {
                m_columns.Remove(m_drillingColumn);
                m_drillingColumn = column;
                m_columns.Add(m_drillingColumn);
            }
        }

        public void SetFillingColumn(FillingColumn column)
        {
            if (column != null)
            {
                m_columns.Remove(m_fillingColumn);
                m_fillingColumn = column;
                m_columns.Add(m_fillingColumn);
            }
        }

        public void SetCasingColumn(CasingColumn column)
        {
            if (column != null)
            {
                m_columns.Remove(m_casingColumn);
                m_casingColumn = column;
                m_casingSettings = new CasingSettings(m_casingColumn);
                // Cluster settings hold casing, screen and water-level children together, so
                // replacing any of those three rebuilds it.
                m_clusterWellSettings = new ClusterWellSettings(m_casingColumn, m_screenColumn, m_waterLevelColumn);
                m_columns.Add(m_casingColumn);
            }
        }

        public void SetScreenColumn(ScreenColumn column)
        {
            if (column != null)
            {
                m_columns.Remove(m_screenColumn);
                m_screenColumn = column;
                m_screenSettings = new ScreenSettings(m_screenColumn);
                m_clusterWellSettings = new ClusterWellSettings(m_casingColumn, m_screenColumn, m_waterLevelColumn);
                m_columns.Add(m_screenColumn);
            }
        }

        public void SetWaterLevelColumn(WaterLevelColumn column)
        {
            if (column != null)
            {
                m_columns.Remove(m_waterLevelColumn);
                m_waterLevelColumn = column;
                m_waterLevelColumnSettings = new WaterLevelSettings(column);
                m_clusterWellSettings = new ClusterWellSettings(m_casingColumn, m_screenColumn, m_waterLevelColumn);
                m_columns.Add(m_waterLevelColumn);
            }
        }

        #endregion

        public override void FillData(int stationId)
        {
            // Settings are read once and given to every child so they all load against the same
            // profile settings.
            IWellProfileSettings settings = WellProfileService.Instance.GetWellProfileSettings();

            // Screens and water levels follow the casing's stacking mode
            m_screenColumn.Stacked = m_casingColumn.Stacked;
            m_waterLevelColumn.Stacked = m_casingColumn.Stacked;

            // Each child takes this column's caption, then the settings, then loads data for the
            // station; depth range and merged well data are only computed after all children have
            // loaded.
            foreach (var column in m_columns)
            {
                column.Header.Caption = Header.Caption;
                column.UpdateWellProfileSettings(settings);
                column.FillData(stationId);
            }

            UpdateTopAndBottom();
            UpdateErrorsAndWarnings();
        }

        /// <summary>
        /// Takes the union of the children's depth ranges, e.g. tops 0 and 5 with bottoms 30 and 42
        /// give Top 0 and Bottom 42, then rebuilds the per-well data from the casing rows.
        /// </summary>
        public override void UpdateTopAndBottom()
        {
            // Start at the extremes so the first child's values always win the Min and Max
            // comparisons.
            Top = double.MaxValue;
            Bottom = double.MinValue;
            foreach (var column in m_columns)
            {
                Top = Math.Min(Top, column.Top);
                Bottom = Math.Max(Bottom, column.Bottom);
            }

            // Cleared instead of replaced so the dictionary instance already held by the children
            // stays the same.
            m_wellData.Clear();

            // Without a configured id field that exists in the casing data no well grouping is
            // built and the children receive an empty dictionary.
            if (!string.IsNullOrWhiteSpace(m_casingColumn.CasingIdEntity) && m_casingColumn.Data.Columns.Contains(m_casingColumn.CasingIdEntity))
            {
                foreach (DataRow row in m_casingColumn.Data.Rows)
                {
                    // Rows lacking a diameter or bottom depth are skipped; the casts below require
                    // both fields to hold double values.
                    if (row["diam_"] != DBNull.Value && row["to_"] != DBNull.Value)
                    {
                        double diameter = (double) row["diam_"];
                        double bottom = (double) row["to_"];
                        string id = row[m_casingColumn.CasingIdEntity].ToString();

                        // Order is first-seen order, e.g. ids A then B get 0 and 1; rows A(to 10,
                        // diam 0.2), A(to 20, diam 0.15) and B(to 15, diam 0.1) give A depth 20
                        // and diameter 0.2, and B depth 15 and diameter 0.1.
                        if (!m_wellData.ContainsKey(id))
                            m_wellData.Add(id, new WellData { Id = id, MaxDepth = bottom, MaxDiameter = diameter, Order = m_wellData.Count});
                        else
                        {
                            m_wellData[id].MaxDepth = Math.Max(m_wellData[id].MaxDepth, bottom);
                            m_wellData[id].MaxDiameter = Math.Max(m_wellData[id].MaxDiameter, diameter);
                        }

                        // This is keyed by bottom depth. Rows of one well with the same bottom
                        // keep the widest diameter.
                        m_wellData[id].CasingDiameters[bottom] = m_wellData[id].CasingDiameters.ContainsKey(bottom) ? Math.Max(m_wellData[id].CasingDiameters[bottom], diameter) : diameter;
                    }
                }    
            }

            // Water levels also get the screen column's screens without casing, read after all
            // children have loaded in FillData.
            m_casingColumn.WellData = m_wellData;
            m_screenColumn.WellData = m_wellData;
            m_waterLevelColumn.ScreensWithNoCasing = m_screenColumn.ScreensWithNoCasing;
            m_waterLevelColumn.WellData = m_wellData;
        }

        /// <summary>
        /// Decides the left-to-right order of wells and spreads them across the common maximum
        /// diameter, writing Order and LayoutOffset into the shared WellData objects.
        /// </summary>
        private void SortWellData()
        {
            IEnumerable<WellData> sortedList = null;
            // Stacked mode always sorts by depth, deepest first, whatever the id ordering and
            // ascending settings; otherwise depth or id order is used with the chosen direction.
            if (m_casingColumn.OrderedById == false || m_casingColumn.Stacked)
            {
                if (m_casingColumn.Ascending == false || m_casingColumn.Stacked)
                {
                    sortedList = m_wellData.Values.OrderByDescending(e => e.MaxDepth);
                }
                else
                {
                    sortedList = m_wellData.Values.OrderBy(e => e.MaxDepth);
                }
            }
            else
            {
                if (m_casingColumn.Ascending)
                {
                    sortedList = m_wellData.Values.OrderBy(e => e.Id);
                }
                else
                {
                    sortedList = m_wellData.Values.OrderByDescending(e => e.Id);
                }
            }

            // Order is renumbered from 0 in sorted order, replacing the first-seen order set in
            // UpdateTopAndBottom, and the diameters are summed for spacing.
            double totalDiameter = 0;
            for (int i = 0; i < sortedList.Count(); i++)
            {
                sortedList.ElementAt(i).Order = i;
                totalDiameter += sortedList.ElementAt(i).MaxDiameter;
            }

            // Free width is split into n+1 equal gaps, one before, between and after the wells;
            // with width 1.0 and diameters 0.2 and 0.3 each gap is 0.5/3, about 0.167, and with no
            // wells the loop below does nothing. If the diameters add up to more than the width
            // the gap is negative and neighbouring wells overlap.
            var spaceBetween = (m_fillingColumn.MaxDiameter - totalDiameter) / (sortedList.Count() + 1);
            var currentLocation = spaceBetween;
            foreach (var item in sortedList)
            {
                // LayoutOffset is the well's centre; continuing the example, the wells are centred
                // at about 0.267 and 0.683, and the last gap ends at 1.0.
                item.LayoutOffset = currentLocation + item.MaxDiameter / 2;
                currentLocation += spaceBetween + item.MaxDiameter;
            }
        }

        public override void ClearEntities()
        {
        }

        /// <summary>
        /// Wraps each child's XML in one element, in m_columns order.
        /// </summary>
        public override XElement ToXElement()
        {
            return new XElement("WCColumn", m_columns.Select(x => x.ToXElement()));
        }

        /// <summary>
        /// Water-level values are read straight from the child column, while lithology, casing,
        /// screen and cluster values come through the settings wrappers; the key strings are what
        /// the settings are stored under, so they must stay unchanged.
        /// </summary>
        public override List<XElement> SettingsXElements()
        {
            List<XElement> filterList = new List<XElement>();

            AddSetting(filterList, "WLMARKERSIZE", m_waterLevelColumn.MarkerSize);
            AddSetting(filterList, "WLPOS", (int)m_waterLevelColumn.MarkerLocation);
            AddSetting(filterList, "WLTAG", m_waterLevelColumn.ShowTags);
            AddSetting(filterList, "WLDATE", m_waterLevelColumn.ShowDates);
            AddSetting(filterList, "WLWATERLEVEL", m_waterLevelColumn.ShowDepths);
            AddSetting(filterList, "WLALL", m_waterLevelColumn.AllMarkers.Visible);
            AddSetting(filterList, "WLMAX", m_waterLevelColumn.MaximumMarker.Visible);
            AddSetting(filterList, "WLMIN", m_waterLevelColumn.MinimumMarker.Visible);
            AddSetting(filterList, "WLFIRST", m_waterLevelColumn.EarliestMarker.Visible);
            AddSetting(filterList, "WLLAST", m_waterLevelColumn.LatestMarker.Visible);
            AddSetting(filterList, "WLAVERAGE", m_waterLevelColumn.AverageMarker.Visible);
            AddSetting(filterList, "WLMARKERFILLCOLOR", m_waterLevelColumn.AllMarkers.FillColor);
            AddSetting(filterList, "WLMARKERLINECOLOR", m_waterLevelColumn.AllMarkers.OutlineColor);
            AddSetting(filterList, "WLMAXCOLOR", m_waterLevelColumn.MaximumMarker.FillColor);
            AddSetting(filterList, "WLMAXLINECOLOR", m_waterLevelColumn.MaximumMarker.OutlineColor);
            AddSetting(filterList, "WLMINCOLOR", m_waterLevelColumn.MinimumMarker.FillColor);
            AddSetting(filterList, "WLMINLINECOLOR", m_waterLevelColumn.MinimumMarker.OutlineColor);
            AddSetting(filterList, "WLFIRSTCOLOR", m_waterLevelColumn.EarliestMarker.FillColor);
            AddSetting(filterList, "WLFIRSTLINECOLOR", m_waterLevelColumn.EarliestMarker.OutlineColor);
            AddSetting(filterList, "WLLASTCOLOR", m_waterLevelColumn.LatestMarker.FillColor);
            AddSetting(filterList, "WLLASTLINECOLOR", m_waterLevelColumn.LatestMarker.OutlineColor);
            AddSetting(filterList, "WLAVARCOLOR", m_waterLevelColumn.AverageMarker.FillColor);
            AddSetting(filterList, "WLAVGLINECOLOR", m_waterLevelColumn.AverageMarker.OutlineColor);
            AddSetting(filterList, "MarkerLabelAlignment", (int)m_waterLevelColumn.LabelAlignment);
            AddSetting(filterList, "WLLABELFONTCOLOR", m_waterLevelColumn.LabelFontColor);
            AddSetting(filterList, "WLLABELFONTBOLD", m_waterLevelColumn.LabelFont.Bold);
            AddSetting(filterList, "WLLABELFONTITALIC", m_waterLevelColumn.LabelFont.Italic);
            AddSetting(filterList, "WLLABELFONTUNDERLINE", m_waterLevelColumn.LabelFont.Underline);
            AddSetting(filterList, "WLLABELFONTSIZE", m_waterLevelColumn.LabelFont.Size);
            AddSetting(filterList, "WLLABELFONTNAME", m_waterLevelColumn.LabelFont.Name);
            AddSetting(filterList, "ShowScale", ShowScale);
            AddSetting(filterList, "ShowLithology", ShowLithology);
            AddSetting(filterList, "LithologyLocation", (int)m_lithologySettings.Location);
            AddSetting(filterList, "ShowHydrogeology", m_lithologySettings.ShowHydrogeology);
            AddSetting(filterList, "ShowStickup", ShowTopOfCasing);
            AddSetting(filterList, "ShowCasing", ShowCasing);
            AddSetting(filterList, "CasingColor", m_casingSettings.CasingColor);
            AddSetting(filterList, "StickupColor", m_casingSettings.StickupColor);
            AddSetting(filterList, "UseCasingColorForStickup", m_casingSettings.UseCasingColorForStickup);
            AddSetting(filterList, "UseImageInsteadOfColor", m_casingSettings.UseCasingImage);
            AddSetting(filterList, "CasingLabelFontName", m_casingSettings.CasingLabelFont.Name);
            AddSetting(filterList, "CasingLabelFontSize", m_casingSettings.CasingLabelFont.Size);
            AddSetting(filterList, "CasingLabelFontColor", m_casingSettings.CasingLabelColor);
            AddSetting(filterList, "CasingLabelFontBold", m_casingSettings.CasingLabelFont.Bold);
            AddSetting(filterList, "CasingLabelFontItalic", m_casingSettings.CasingLabelFont.Italic);
            AddSetting(filterList, "CasingLabelFontUnderline", m_casingSettings.CasingLabelFont.Underline);
            AddSetting(filterList, "ShowCasingLabels", m_casingSettings.ShowCasingLabel);
            AddSetting(filterList, "ShowReducer", m_casingSettings.ShowReducer);
            AddSetting(filterList, "StackCasings", m_clusterWellSettings.StackCasings);
            AddSetting(filterList, "OrderCasingById", m_clusterWellSettings.OrderCasingById);
            AddSetting(filterList, "SortCasingsAscending", m_clusterWellSettings.SortCasingsAscending);
            AddSetting(filterList, "CasingIdField", m_clusterWellSettings.CasingIdField);
            AddSetting(filterList, "ScreenIdField", m_clusterWellSettings.ScreenIdField);
            AddSetting(filterList, "ScreenCasingIdField", m_clusterWellSettings.ScreenCasingIdField);
            AddSetting(filterList, "WaterLevelScreenIdField", m_clusterWellSettings.WaterLevelScreenIdField);
            AddSetting(filterList, "ShowScreen", ShowScreen);
            AddSetting(filterList, "ScreenColor", m_screenSettings.ScreenColor);
            AddSetting(filterList, "UseScreenImage", m_screenSettings.UseScreenImage);
            AddSetting(filterList, "ScreenLabelFontName", m_screenSettings.ScreenLabelFont.Name);
            AddSetting(filterList, "ScreenLabelFontSize", m_screenSettings.ScreenLabelFont.Size);
            AddSetting(filterList, "ScreenLabelFontColor", m_screenSettings.ScreenLabelColor);
            AddSetting(filterList, "ScreenLabelFontBold", m_screenSettings.ScreenLabelFont.Bold);
            AddSetting(filterList, "ScreenLabelFontItalic", m_screenSettings.ScreenLabelFont.Italic);
            AddSetting(filterList, "ScreenLabelFontUnderline", m_screenSettings.ScreenLabelFont.Underline);
            AddSetting(filterList, "ShowScreenLabels", m_screenSettings.ShowScreenLabel);
            AddSetting(filterList, "ShowFilling", ShowFilling);
            AddSetting(filterList, "ShowWaterLevels", ShowWaterLevels);

            return filterList;
        }
    }

    /// <summary>
    /// Summary of one well in a cluster, built from casing rows sharing an id and laid out by
    /// SortWellData.
    /// </summary>
    public class WellData
    {
        public string Id { get; set; }
        public double MaxDiameter { get; set; }
        public double MaxDepth { get; set; }
        public int Order { get; set; }
        public double LayoutOffset { get; set; }

        /// <summary>
        /// Keyed by casing bottom depth; when several rows of one well share a bottom, the widest
        /// diameter is kept.
        /// </summary>
        public Dictionary<double, double> CasingDiameters { get; private set; } = new Dictionary<double, double>(); 
        public List<string> ScreenIds { get; private set; } = new List<string>();
    }
}
