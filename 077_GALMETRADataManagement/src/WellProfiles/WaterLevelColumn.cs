/*
 * Loads one station's water level readings from a configured table and reduces them to maximum,
 * minimum, average, earliest and latest summaries. It draws each reading as a downward triangle,
 * with an optional label, inside a well profile column. FillData queries the rows, converts each
 * depth with ParentDepth.ToTrueDepth plus an optional station offset, fills m_waterLevels and the
 * summary fields, then calls UpdateTopAndBottom. Assigning WellData maps each screen id in the
 * loaded Data to its WellData entry, which Draw uses to place symbols horizontally when the layout
 * is not stacked, so Data should be loaded before WellData is set. WaterLevelMarker holds
 * per-symbol colors and visibility, and MarkerLocationConverter shows MarkerLocation values as
 * resource display names.
 */
using System;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.Infrastructure.Interface;


namespace GALMETRA.DataManagement.WellProfiles
	{
	/// <summary>
	/// Profile column whose depth range spans the shallowest to the deepest dated reading; the
	/// attributes expose its options to a property grid.
	/// </summary>
	[Serializable]
	public class WaterLevelColumn : BHLPDataColumn
		{
		/// <summary>
		/// Summary readings rebuilt by FillData: m_max has the largest depth value and m_min the
		/// smallest, m_earliest and m_latest are chosen by timestamp. Each is a new WaterLevel
		/// carrying its own Tag, separate from the entries in m_waterLevels.
		/// </summary>
		private WaterLevel m_max;
		private WaterLevel m_min;
		private WaterLevel m_avg;
		private WaterLevel m_earliest;
		private WaterLevel m_latest;
		/// <summary>
		/// Unit of the depth field, read in FillData; when it is null, loading stops with an error.
		/// </summary>
		private IUnitItem m_depthUnit;
		/// <summary>
		/// Set only by UpdateWellProfileSettings; when true, FillData adds an offset read from the
		/// station table to every depth.
		/// </summary>
		private bool m_measureFromTOC;
		/// <summary>
		/// When true, DrawMarker places symbols at fixed fractions of the column width; otherwise
		/// it takes positions from the casing layout of the reading's well.
		/// </summary>
		private bool m_stacked;

		/// <summary>
		/// Field name of the screen id; FillData sets it to "screen_id" when it is empty and the
		/// table has that field.
		/// </summary>
		[Browsable(false)]
		public string ScreenIdEntity { get; set; }

		/// <summary>
		/// Assigning calls ValidateWellData, which rebuilds the screen-to-well lookup from the rows
		/// already in Data.
		/// </summary>
		[Browsable(false)]
		public Dictionary<string, WellData> WellData
			{
			get
				{
				return m_wellData;
				}
			set
				{
				m_wellData = value;
				ValidateWellData();
				}
			}

		[Browsable(false)]
		public bool Stacked
			{
			get
				{
				return m_stacked;
				}
			set
				{
				m_stacked = value;
				}
			}

		/// <summary>
		/// Horizontal scale for non-stacked drawing: the boundary width divided by this gives
		/// pixels per diameter unit.
		/// </summary>
		[Browsable(false)]
		public double MaxDiameter { get; set; }

		/// <summary>
		/// Half-width of the triangle and the height of its base above the tip, in pixels;
		/// DrawMarker reads the field directly rather than the clamped property.
		/// </summary>
		private int m_markerSize = 5;

		/// <summary>
		/// Screens listed here raise no warning in ValidateWellData when no well claims them.
		/// </summary>
		public List<string> ScreensWithNoCasing { get; set; } = new List<string>();

		#region Data Entities

		/// <summary>
		/// Name of the field that holds the water level's depth.
		/// </summary>
		[Category("Entities")]
		[DisplayName("Depth")]
		[Description("The field that represents the depth of a water level measurement.")]
		public string DepthEntity { get; set; }

		/// <summary>
		/// Name of the field that holds the water level's date.
		/// </summary>
		[Category("Entities")]
		[DisplayName("Date")]
		[Description("The field that represents the date at which a water level measurement was recorded.")]
		public string DateEntity { get; set; }

		#endregion

		#region Options

		/// <summary>
		/// Style applied to every individual reading; hidden by default, because the parameterless
		/// WaterLevelMarker starts invisible.
		/// </summary>
		[Category("Water Levels")]
		[DisplayName("All")]
		[Description("Options for showing the all water levels.")]
		public WaterLevelMarker AllMarkers { get; private set; }

		[Category("Water Levels")]
		[DisplayName("Maximum")]
		[Description("Options for showing the maximum water level.")]
		public WaterLevelMarker MaximumMarker { get; private set; }

		[Category("Water Levels")]
		[DisplayName("Minimum")]
		[Description("Options for showing the maximum water level.")]
		public WaterLevelMarker MinimumMarker { get; private set; }

		[Category("Water Levels")]
		[DisplayName("Average")]
		[Description("Options for showing the maximum water level.")]
		public WaterLevelMarker AverageMarker { get; private set; }

		[Category("Water Levels")]
		[DisplayName("Earliest")]
		[Description("Options for showing the maximum water level.")]
		public WaterLevelMarker EarliestMarker { get; private set; }

		[Category("Water Levels")]
		[DisplayName("Latest")]
		[Description("Options for showing the maximum water level.")]
		public WaterLevelMarker LatestMarker { get; private set; }

		[Category("Water Levels")]
		[DisplayName("Symbol size")]
		[Description("The size of the water level symbols.")]
		[TypeConverter(typeof(IntegerTypeConverter))]
		public int MarkerSize
			{
			get
				{
				// Any size of zero or below is reported and stored as 1, so a symbol never
				// collapses.
				if(m_markerSize <= 0)
					{
					return 1;
					}
				return m_markerSize;
				}
			set
				{
				if(value <= 0)
					{
					m_markerSize = 1;
					}
				else
					{
					m_markerSize = value;
					}
				}
			}

		private bool m_showTags;

		[Category("Water Levels")]
		[DisplayName("Show labels")]
		[Description("The size of the water level symbols.")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		public bool ShowTags
			{
			get
				{
				return m_showTags;
				}
			set
				{
				m_showTags = value;
				}
			}

		private bool m_showDepth;

		[Category("Water Levels")]
		[DisplayName("Show depth")]
		[Description("The size of the water level symbols.")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		public bool ShowDepths
			{
			get
				{
				return m_showDepth;
				}
			set
				{
				m_showDepth = value;
				}
			}

		private bool m_showDate;

		[Category("Water Levels")]
		[DisplayName("Show dates")]
		[Description("The size of the water level symbols.")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		public bool ShowDates
			{
			get
				{
				return m_showDate;
				}
			set
				{
				m_showDate = value;
				}
			}

		/// <summary>
		/// Shares its state with LabelFont: reading returns the wrapped base font, and setting
		/// replaces the FriendlyFont wrapper.
		/// </summary>
		[Browsable(false)]
		public override Font Font
			{
			get
				{
				return m_labelFont.BaseFont;
				}
			set
				{
				m_labelFont = new FriendlyFont(value);
				}
			}

		private FriendlyFont m_labelFont = new FriendlyFont();

		[Category("Water Levels")]
		[DisplayName("Label font")]
		[Description("The font use to display water level labels.")]
		public FriendlyFont LabelFont
			{
			get
				{
				return m_labelFont;
				}
			set
				{
				m_labelFont = value;
				}
			}

		private Color m_labelFontColor = Color.Black;

		[Category("Water Levels")]
		[DisplayName("Label color")]
		[Description("The font use to display water level labels.")]
		public Color LabelFontColor
			{
			get
				{
				return m_labelFontColor;
				}
			set
				{
				m_labelFontColor = value;
				}
			}

		private ContentAlignment m_labelAlignment = ContentAlignment.TopCenter;

		[Category("Water Levels")]
		[DisplayName("Label alignment")]
		[Description("Where to align water level symbol labels relative to the symbols.")]
		public ContentAlignment LabelAlignment
			{
			get
				{
				return m_labelAlignment;
				}
			set
				{
				m_labelAlignment = value;
				}
			}

		/// <summary>
		/// Every dated reading from the last FillData, in query row order.
		/// </summary>
		private List<WaterLevel> m_waterLevels = new List<WaterLevel>();

		private MarkerLocation m_markerLocation = MarkerLocation.InsideCasing;

		[Category("Water Levels")]
		[DisplayName("Symbol location")]
		[Description("Where to show the water level sybmols.")]
		[TypeConverter(typeof(MarkerLocationConverter))]
		public MarkerLocation MarkerLocation
			{
			get
				{
				return m_markerLocation;
				}
			set
				{
				m_markerLocation = value;
				}
			}



		#endregion

		/// <summary>
		/// Set only through the WellData property.
		/// </summary>
		Dictionary<string, WellData> m_wellData;
		/// <summary>
		/// Screen id to WellData, filled by ValidateWellData and read by DrawMarker; a reading
		/// whose screen has no entry is not drawn in a non-stacked layout.
		/// </summary>
		Dictionary<string, WellData> m_waterLevelWellData = new Dictionary<string, WellData>();

		/// <summary>
		/// Data starts as an empty table, so Draw returns at once until FillData runs. Of all the
		/// markers, only LatestMarker is visible by default.
		/// </summary>
		public WaterLevelColumn(IMeasuredDepth parent) : base(parent)
			{
			Data = new DataTable();
			Data.Columns.Add("date", typeof(DateTime));
			Data.Columns.Add("value", typeof(double));

			MaximumMarker = new WaterLevelMarker(Color.Green);
			MinimumMarker = new WaterLevelMarker(Color.Red);
			AllMarkers = new WaterLevelMarker();
			AverageMarker = new WaterLevelMarker(Color.Yellow);
			EarliestMarker = new WaterLevelMarker(Color.Brown);
			LatestMarker = new WaterLevelMarker(Color.DarkGreen);
			LatestMarker.Visible = true;
			}

		/// <summary>
		/// Runs the base setup first, then takes the data source, entity names and TOC flag from
		/// the defaults.
		/// </summary>
		public WaterLevelColumn(IMeasuredDepth parent, IWellProfileSettings defaults):this(parent)
			{
			UpdateWellProfileSettings(defaults);
			}

		public override string ToString()
			{
			return "Water Levels";
			}

		/// <summary>
		/// Draws the individual readings first, then the summaries in the order max, min, average,
		/// earliest, latest, so later symbols paint over earlier ones. Summary markers pass true,
		/// which makes their labels use the fill color.
		/// </summary>
		public override void Draw(Graphics g, RectangleF boundary)
			{
			if(Data == null || Data.Rows.Count == 0)
				return;

			if(AllMarkers.Visible)
				{
				foreach(WaterLevel wl in m_waterLevels)
					{
					DrawMarker(g, boundary, wl, AllMarkers);
					}
				}

			if(MaximumMarker.Visible)
				{
				DrawMarker(g, boundary, m_max, MaximumMarker, true);
				}

			if(MinimumMarker.Visible)
				{
				DrawMarker(g, boundary, m_min, MinimumMarker, true);
				}

			if(AverageMarker.Visible)
				{
				DrawMarker(g, boundary, m_avg, AverageMarker, true);
				}

			if(EarliestMarker.Visible)
				{
				DrawMarker(g, boundary, m_earliest, EarliestMarker, true);
				}

			if(LatestMarker.Visible)
				{
				DrawMarker(g, boundary, m_latest, LatestMarker, true);
				}
			}

		/// <summary>
		/// Individual readings get labels in LabelFontColor instead of the marker's fill color.
		/// </summary>
		private void DrawMarker(Graphics g, RectangleF boundary, WaterLevel waterLevel, WaterLevelMarker marker)
			{
			DrawMarker(g, boundary, waterLevel, marker, false);
			}

		private void DrawMarker(Graphics g, RectangleF boundary, WaterLevel waterLevel, WaterLevelMarker marker, bool useFillForFont)
			{
			if(marker == null || waterLevel == null)
				return;
			PointF arrow = new PointF();
			// Stacked positions are fixed fractions of the width; for example, left 0 and width
			// 200 give 0, 50, 100 and 150 for outside, left of, inside and right of casing.
			if(Stacked)
				{
				if(MarkerLocation == MarkerLocation.OutsideDrilling)
					{
					arrow.X = boundary.Left;
					}
				else if(MarkerLocation == MarkerLocation.LeftOfCasing)
					{
					arrow.X = boundary.Left + boundary.Width / 4.0f;
					}
				else if(MarkerLocation == MarkerLocation.InsideCasing)
					{
					arrow.X = boundary.Left + boundary.Width / 2.0f;
					}
				else if(MarkerLocation == MarkerLocation.RightOfCasing)
					{
					arrow.X = boundary.Left + boundary.Width / 4.0f * 3;
					}
				}
			else
				{
				// A reading is placed against a well's casing, so it needs a screen id that
				// ValidateWellData mapped to a well; otherwise nothing is drawn.
				if(string.IsNullOrWhiteSpace(waterLevel.ScreenId))
					return;
				if(!m_waterLevelWellData.ContainsKey(waterLevel.ScreenId))
					return;
				WellData wd = m_waterLevelWellData[waterLevel.ScreenId];

				double diameter = 0.0;
				// Walks the casing keys in the collection's enumeration order and stops at the
				// first key deeper than the reading, keeping that key's diameter. For example,
				// with keys 0→0.2 and 10→0.1 and a depth of 5, it takes 0.1. If no key is deeper,
				// it keeps the last diameter; if there are no keys, the diameter is 0.
				foreach(double depth in wd.CasingDiameters.Keys)
					{
					diameter = wd.CasingDiameters[depth];

					if(depth > waterLevel.Depth)
						{
						break;
						}
					}
				// Example: width 100 and MaxDiameter 0.5 give 200 px per unit; with LayoutOffset
				// 0.25 and diameter 0.1, the left edge is at 40, the center at 50 and the right
				// edge at 60.
				double pixelsPerUnit = boundary.Width / MaxDiameter;

				if(MarkerLocation == MarkerLocation.OutsideDrilling)
					{
					arrow.X = boundary.Left;
					}
				else if(MarkerLocation == MarkerLocation.LeftOfCasing)
					{
					arrow.X = boundary.Left + Convert.ToSingle((wd.LayoutOffset - diameter / 2.0) * pixelsPerUnit);
					}
				else if(MarkerLocation == MarkerLocation.InsideCasing)
					{
					arrow.X = boundary.Left + Convert.ToSingle(wd.LayoutOffset * pixelsPerUnit);
					}
				else if(MarkerLocation == MarkerLocation.RightOfCasing)
					{
					arrow.X = boundary.Left + Convert.ToSingle((wd.LayoutOffset + diameter / 2.0) * pixelsPerUnit);
					}
				}
			// Maps depth linearly onto the height. For example, Top 0, Bottom 50 and height 500
			// give 10 px per unit, so a depth of 12.5 lands 125 px below boundary.Top.
			float pixelsPerDepth = boundary.Height / (float)(ParentDepth.Bottom - ParentDepth.Top);
			arrow.Y = ((float)waterLevel.Depth - (float)ParentDepth.Top) * pixelsPerDepth + boundary.Top;

			// The triangle points down with its tip on the water level and its base m_markerSize
			// above it; a horizontal line through the tip marks the level.
			PointF left = new PointF(arrow.X - m_markerSize, arrow.Y - m_markerSize);
			PointF right = new PointF(arrow.X + m_markerSize, arrow.Y - m_markerSize);

			Brush fillBrush = new SolidBrush(marker.FillColor);
			Pen outline = new Pen(marker.OutlineColor);

			g.FillPolygon(fillBrush, new[] { arrow, left, right });
			g.DrawPolygon(outline, new[] { arrow, left, right });
			g.DrawLine(outline, arrow.X - m_markerSize, arrow.Y, arrow.X + m_markerSize, arrow.Y);

			// Builds the label as tag, then ": " and the short date, then the depth with the base
			// unit, e.g. "Max: <date> (12.5m)". The average has no date, so it shows "Average
			// (12.5m)". A depth shown on its own gets no leading space.
			string tag = string.Empty;
			if(m_showTags)
				{
				tag += waterLevel.Tag;
				}

			if(!string.IsNullOrWhiteSpace(tag) && m_showDate && waterLevel.HasDate)
				{
				tag += ": ";
				}
			if(m_showDate && waterLevel.HasDate)
				{
				tag += waterLevel.TimeStamp.ToShortDateString();
				}

			if(!string.IsNullOrWhiteSpace(tag) && m_showDepth)
				{
				tag += string.Format(" ({0}{1})", waterLevel.Depth, ParentDepth.BaseUnit.ShortName);
				}
			else if(m_showDepth)
				{
				tag += string.Format("({0}{1})", waterLevel.Depth, ParentDepth.BaseUnit.ShortName);
				}
			if(!string.IsNullOrWhiteSpace(tag))
				{
				SizeF size = g.MeasureString(tag, Font);
				Brush labelBrush = fillBrush;
				if(!useFillForFont)
					{
					labelBrush = new SolidBrush(m_labelFontColor);
					}
				// The box is centered on the tip and extends the text size plus MarkerSize on
				// every side, so LabelAlignment decides on which side of the symbol the text
				// lands.
				RectangleF bounds = new RectangleF(arrow.X - size.Width - MarkerSize, arrow.Y - size.Height - MarkerSize, (MarkerSize + size.Width) * 2, (MarkerSize + size.Height) * 2);
				g.DrawString(tag, Font, labelBrush, bounds, m_labelAlignment.ToStringFormat());
				}
			}

		#region Data Retrevial

		/// <summary>
		/// Clears messages and results before querying, so a failed load leaves no stale readings.
		/// The two early returns inside the try leave Data null and skip UpdateTopAndBottom, so Top
		/// and Bottom keep their previous values.
		/// </summary>
		public override void FillData(int stationId)
			{
			Warnings.Clear();
			Errors.Clear();

			Data = null;
			m_waterLevels.Clear();
			m_min = null;
			m_max = null;
			m_earliest = null;
			m_latest = null;
			
			try
				{
				//validate against data source
				if(string.IsNullOrWhiteSpace(DataSource))
					{
					Warnings.Add(Properties.Resources.NoDataSourceAssigned);
					return;
					}
				Table table = BaseServices.TemplateService.GetTableByName(DataSource);
				Field depthField = table[DepthEntity];
				Field dateField = table[DateEntity];
				Field stationField = table["station"];

				// Falls back to the conventional screen field only when none is configured.
				if(string.IsNullOrEmpty(ScreenIdEntity) && table.GetFieldByName("screen_id") != null)
					{
					ScreenIdEntity = "screen_id";
					}

				Field screenId = table.GetFieldByName(ScreenIdEntity);
				m_depthUnit = depthField.GetUnitItem();
				
				// Without a unit, depths cannot be converted, so the load ends with an error
				// naming the field; for table-based sources the message also points to the
				// template manager.
				if(m_depthUnit == null)
					{
					string depthEntity = DepthEntity;
					if(DataSourceType == DataSourceType.DataSource)
						{
						depthEntity = string.Format("{0}.{1}", DataSource, DepthEntity);
						}
					string fix = string.Format(Properties.Resources.NoUnitAssignedToDepthEntity, depthEntity);
					if(DataSourceType == DataSourceType.DataSource)
						{
						depthEntity = fix = fix + " " + Properties.Resources.FixUnitInTemplateManager;
						}

					Errors.Add(fix);
					
					return;
					}

				//get elevation to offset depth into 
				double toc = 0;
				// Reads one station row. When both values are present, the offset is the second
				// selected column minus the first and is added to every depth; if the conversion
				// fails, the exception is logged and the offset stays 0.
				if(m_measureFromTOC)
					{
					Table stationTable = BaseServices.TemplateService.GetTableByName("station");
					Field tocField = stationTable["TOC"];
					Field m_elevField = stationTable["Elevation"];
					Field stationIdField = stationTable["ID"];

					Query tocSel = Query.Select(tocField, m_elevField).Where(Condition.Equal(stationIdField, stationId));
					DataTable tocData = CoreServices.Data.General.ExecuteDataTable(tocSel);
					if(tocData.Rows.Count > 0)
						{
						if(tocData.Rows[0][0] != DBNull.Value && tocData.Rows[0][1] != DBNull.Value)
							{
							try
								{
								double m_elev = Convert.ToDouble(tocData.Rows[0][0]);
								toc = Convert.ToDouble(tocData.Rows[0][1]) - m_elev;
								}
							catch(Exception ex)
								{
								Logger.LogException(ex);
								}
							}
						}
					}

				// Only rows with a depth are fetched; the screen column is added to the selection
				// when a screen entity is set.
				Query select = Query.Select(depthField, dateField).Where(Condition.Equal(stationField, stationId), Condition.NotNull(depthField));
				if(!string.IsNullOrWhiteSpace(ScreenIdEntity))
					{
					select = Query.Select(depthField, dateField, screenId).Where(Condition.Equal(stationField, stationId), Condition.NotNull(depthField));
					}
					DataTable data = CoreServices.Data.General.ExecuteDataTable(select);
				Data = data;
				double avg = 0.0;
				foreach(DataRow row in data.Rows)	//translate data table into collection with depth adjust for TOC
					{
					// Rows without a date are skipped, so they count toward neither the average
					// nor the extremes.
					if(row[dateField.Name] != DBNull.Value)
						{
						// The stored depth is in the profile's true-depth terms, converted from
						// m_depthUnit, plus the offset.
						double depth = ParentDepth.ToTrueDepth((double)row[depthField.Name], m_depthUnit) + toc;
						DateTime measured = (DateTime)row[dateField.Name];
						WaterLevel wl = new WaterLevel(depth, measured);
						if(!string.IsNullOrWhiteSpace(ScreenIdEntity) && data.ContainsColumn(screenId.Name))
							wl.ScreenId = row[screenId.Name].ToString();
						m_waterLevels.Add(wl);
						avg += depth;
						
						// Strict comparisons keep the first of any ties; with depths 3, 5 and 5,
						// m_max comes from the first 5.
						if(m_max == null || depth > m_max.Depth)
							{
							m_max = new WaterLevel(depth, measured) { ScreenId = wl.ScreenId};
							}
						if(m_min == null || depth < m_min.Depth)
							{
							m_min = new WaterLevel(depth, measured) { ScreenId = wl.ScreenId };
							}
						if(m_latest == null || measured > m_latest.TimeStamp)
							{
							m_latest = new WaterLevel(depth, measured) { ScreenId = wl.ScreenId };
							}
						if(m_earliest == null || measured < m_earliest.TimeStamp)
							{
							m_earliest = new WaterLevel(depth, measured) { ScreenId = wl.ScreenId};
							}
						}
					}

				// Guards against dividing by zero when no dated rows were found; the average
				// then stays 0.
				if(m_waterLevels.Count > 0)
					{
					avg /= m_waterLevels.Count;
					}
				// The average is built without a date, so HasDate is false and its label never
				// shows one.
				m_avg = new WaterLevel(avg);
				m_avg.Tag = Properties.Resources.WaterLevelAverage;
				if(m_max != null)
					{
					m_max.Tag = Properties.Resources.WaterLevelMax;
					}
				if(m_min != null)
					{
					m_min.Tag = Properties.Resources.WaterLevelMin;
					}
				if(m_earliest != null)
					{
					m_earliest.Tag = Properties.Resources.WaterLevelEarliest;
					}
				if(m_latest != null)
					{
					m_latest.Tag = Properties.Resources.WaterLevelLatest;
					}
				}
			catch(Exception ex)
				{
				// After a failure, Data is null, and UpdateTopAndBottom below still runs on
				// whatever summaries were set.
				Logger.LogException(ex, "Error while retrieving data for well profile column");
				Data = null;
				}

			UpdateTopAndBottom();
			}

		/// <summary>
		/// Clears only the two entity names; DataSource and ScreenIdEntity are left unchanged.
		/// </summary>
		public override void ClearEntities()
			{
			DepthEntity = string.Empty;
			DateEntity = string.Empty;
			}

		/// <summary>
		/// Rebuilds the screen-to-well lookup from the current Data rows. Stacked layouts and
		/// columns without a screen entity get an empty lookup. The first well whose ScreenIds
		/// contain a screen wins. Each row whose screen belongs to no well and is not in
		/// ScreensWithNoCasing adds a warning, so repeated rows repeat the warning.
		/// </summary>
		private void ValidateWellData()
			{
			m_waterLevelWellData.Clear();
			if(ScreensWithNoCasing == null)
				ScreensWithNoCasing = new List<string>();

			if(Stacked || string.IsNullOrWhiteSpace(ScreenIdEntity))
				return;

			Field screenId = BaseServices.TemplateService.GetTableByName(DataSource).GetFieldByName(ScreenIdEntity);
			// Rows are read by the field's Alias, so the loaded table must carry a column under
			// that name.
			if(!Data.ContainsColumn(screenId.Alias))
				return;
			foreach(DataRow row in Data.Rows)
				{
				string screen = row[screenId.Alias].ToString();
				bool cluster = false;
				foreach(WellData wd in WellData.Values)
					{
					if(wd.ScreenIds.Contains(screen))
						{
						cluster = true;
						if(m_waterLevelWellData.ContainsKey(screen))
							{
							break;
							}
						m_waterLevelWellData.Add(screen, wd);
						break;
						}
					}
				if(!cluster && !ScreensWithNoCasing.Contains(screen))
					{
					Warnings.Add(string.Format(Properties.Resources.InvalidWaterLevelScreenId, screen));
					}
				}
			}

		#endregion

		/// <summary>
		/// Starts from the extreme sentinels so the Min and Max calls take the first real values.
		/// If there are no dated readings, Top stays double.MaxValue and Bottom stays
		/// double.MinValue.
		/// </summary>
		public override void UpdateTopAndBottom()
			{
			Top = double.MaxValue;
			Bottom = double.MinValue;



			// A non-stacked layout needs the screen column: without it, an error is recorded and
			// the rows are cleared, so Draw then returns at once.
			if(!Stacked && Data != null)
				{
				Field screenId = BaseServices.TemplateService.GetTableByName(DataSource).GetFieldByName(ScreenIdEntity);
				if(string.IsNullOrWhiteSpace(ScreenIdEntity) || screenId == null || !Data.Columns.Contains(screenId.Alias))
					{
					Errors.Add(Properties.Resources.MissingWaterLevelScreenIdForClusterWells);
					Data.Rows.Clear();
					}
				}

			if(m_max == null || m_min == null)
				return;

			// The range covers only the extreme depths; for example, min 2.1 and max 7.4 give Top
			// 2.1 and Bottom 7.4.
			Top = Math.Min(Top, m_max.Depth);
			Top = Math.Min(Top, m_min.Depth);

			Bottom = Math.Max(Bottom, m_max.Depth);
			Bottom = Math.Max(Bottom, m_min.Depth);
			}

		/// <summary>
		/// Writes only the data source and the two entity names; marker and label options are not
		/// included.
		/// </summary>
		public override XElement ToXElement()
			{
			XElement doc =
				new XElement("WaterLevelColumn",
						new XElement("Entities", new XAttribute("DataSourceType", DataSourceType),
							new XAttribute("DataSource", DataSource),
							new XElement("DepthEntity", new XElement("DataSource", DepthEntity)),
							new XElement("DateEntity", new XElement("DataSource", DateEntity))));
			return doc;
			}

		/// <summary>
		/// Entity names are fixed to "depth_" and "date_". The TOC flag is set only when
		/// WaterLevelDepth is exactly "TOC", compared case-sensitively.
		/// </summary>
		public override void UpdateWellProfileSettings(IWellProfileSettings settings)
			{
			DataSource = settings.WaterLevelTable;
			DepthEntity = "depth_";
			DateEntity = "date_";
			m_measureFromTOC = settings.WaterLevelDepth.Equals("TOC");
			}
		}

	/// <summary>
	/// Display options for one kind of symbol: red outline, blue fill and hidden by default; the
	/// color constructor changes only the fill.
	/// </summary>
	public class WaterLevelMarker
		{
		public WaterLevelMarker()
			{
			}

		public WaterLevelMarker(Color fill)
			{
			m_fillColor = fill;
			}
		#region Options

		private bool m_visible = false;

		private Color m_outlineColor = Color.Red;
		[DisplayName("Outline color")]
		[Description("The color of the water level symbol outline.")]
		public Color OutlineColor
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

		private Color m_fillColor = Color.Blue;
		[DisplayName("Fill color")]
		[Description("The color of the water level symbol.")]
		public Color FillColor
			{
			get
				{
				return m_fillColor;
				}
			set
				{
				m_fillColor = value;
				}
			}

		[DisplayName("Show")]
		[Description("Whether or not to show this water level symbol.")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		public bool Visible
			{
			get
				{
				return m_visible;
				}
			set
				{
				m_visible = value;
				}
			}

		public override string ToString()
			{
			return string.Empty;
			}

		#endregion
		}

	/// <summary>
	/// One reading with a fixed depth and timestamp; HasDate is false only for the depth-only
	/// constructor, which the average uses.
	/// </summary>
	internal class WaterLevel
		{
		private readonly double m_depth;
		public double Depth
			{
			get
				{
				return m_depth;
				}
			}

		private readonly DateTime m_timeStamp;
		public DateTime TimeStamp
			{
			get
				{
				return m_timeStamp;
				}
			}

		public string Tag { get; set; }

		public bool HasDate { get; private set; }

		public float ScreenLeft{get;set;}
		public float ScreenWidth{get;set;}

		public string ScreenId { get; set; }

		public WaterLevel(double depth)
			{
			m_depth = depth;
			HasDate = false;
			}

		public WaterLevel(double depth, DateTime timeStamp)
			{
			m_depth = depth;
			m_timeStamp = timeStamp;
			HasDate = true;
			}
		}

	/// <summary>
	/// Shows MarkerLocation values as localized names in a drop-down; the names are built lazily
	/// once per converter instance.
	/// </summary>
	public class MarkerLocationConverter : TypeConverter
		{
		private Dictionary<MarkerLocation, string> m_markerLocationDisplayNames;

		private Dictionary<MarkerLocation, string> MarkerLocationNames
			{
			get
				{
				if(m_markerLocationDisplayNames == null)
					{
					m_markerLocationDisplayNames = new Dictionary<MarkerLocation, string>();
					m_markerLocationDisplayNames.Add(MarkerLocation.OutsideDrilling, Properties.Resources.MarkerLocationOutsideDrilling);
					m_markerLocationDisplayNames.Add(MarkerLocation.InsideCasing, Properties.Resources.MarkerLocationInsideCasing);
					m_markerLocationDisplayNames.Add(MarkerLocation.LeftOfCasing, Properties.Resources.MarkerLocationLeftOfCasing);
					m_markerLocationDisplayNames.Add(MarkerLocation.RightOfCasing, Properties.Resources.MarkerLocationRightOfCasing);
					}
				return m_markerLocationDisplayNames;
				}
			}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
			return true;
			}

		/// <summary>
		/// Exclusive, so the grid offers only the four listed locations and no free text.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
			return true;
			}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
			return new StandardValuesCollection(MarkerLocationNames.Keys);
			}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
			if(sourceType == typeof(string))
				{
				return true;
				}
			return base.CanConvertFrom(context, sourceType);
			}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
			if(destinationType == typeof(string))
				{
				return true;
				}
			return base.CanConvertTo(context, destinationType);
			}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
			if(destinationType == typeof(string))
				{
				// Looks up the display name; a value outside the four keys throws
				// KeyNotFoundException.
				return MarkerLocationNames[(MarkerLocation)value];
				}
			return base.ConvertTo(context, culture, value, destinationType);
			}

		/// <summary>
		/// Matches the text exactly against the display names; text that matches none falls back to
		/// InsideCasing instead of failing.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
			{
			foreach(MarkerLocation l in MarkerLocationNames.Keys)
				{
				if(MarkerLocationNames[l].Equals((string)value))
					{
					return l;
					}
				}
			return MarkerLocation.InsideCasing;
			}
		}
	}
