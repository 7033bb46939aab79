/*
 * Loads depth-keyed rows for one station and draws each row at its depth as an image swatch, a
 * symbol and/or a line of text in a well profile column. FillData reads the rows from either a
 * saved query or a template table, and can join a list view so that image bytes end up in the
 * IMAGE_ column. It then calls UpdateTopAndBottom, which rewrites each depth in place as a true
 * depth and records the column's extent. Draw runs after that and scales those depths into pixels
 * using the parent's Top and Bottom; it draws nothing while Data is null. ToXElement and
 * SettingsXElements serialize the configuration, and SymbolPropertyGridEditor reuses the static
 * DrawSymbol to paint previews in a property grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.Data;
using GALMETRA.DataManagement.WellProfiles.Properties;

namespace GALMETRA.DataManagement.WellProfiles
{
	[Serializable]
	[TypeConverter(typeof(PropertySorter))]
	public class DepthColumn : BHLPDataColumn
	{
		#region data members
		/// <summary>
		/// Unit of the depth field, used by UpdateTopAndBottom to convert depths and by Draw as the
		/// unit label. It is filled by the DepthEntity setter for table sources or set directly
		/// through DepthUnit. FillData refuses to load while it is null.
		/// </summary>
		private IUnitItem m_depthUnit;
		private bool m_useNumericFormat;
		/// <summary>
		/// Name that FillData gives to the joined list image column, and the only column in which
		/// Draw looks for image bytes. When the image field is not list-bound, no column is
		/// renamed.
		/// </summary>
		protected static string ImageColumnName = "IMAGE_";
		private Color m_symbolColor = Color.Blue;
		private Color m_outlineColor = Color.Red;
		private Color m_annotationColor = Color.FromArgb(80, 80, 80);
		private string m_depthEntity = string.Empty;
		private string m_numericFormat = "0.00";
		private int m_symbolSize = 5;
		/// <summary>
		/// These two flags are written only together through the ImageStyle setter, which leaves at
		/// most one of them true.
		/// </summary>
		private bool m_showSymbol;
		private bool m_showImage;
		private FriendlyFont m_displayFont = new FriendlyFont();
		#endregion

		#region constructor
		public DepthColumn(IMeasuredDepth parent) : base(parent)
		{
			// A new column shows text and uses the WaterLevelDown symbol, but ImageStyle stays
			// NoImage, so no symbol is drawn until a style is chosen.
			SymbolStyle = SymbolStyle.WaterLevelDown;
			TextIsVisible = true;
		}
		#endregion

		#region properties
		[Browsable(false)]
		public override string ColumnType { get { return Resources.DepthColumnType; } }

		#region entities
		[Category("Entities")]
		[DisplayName("Depth")]
		[Description("The field that represents the depth of a measurement.")]
		[TypeConverter(typeof(EntityConverter))]
		[PropertyOrder(0)]
		public string DepthEntity
		{
			get { return m_depthEntity; }
			// The unit is refreshed only for table sources, and only when both the table and the
			// named field exist. Otherwise the previous unit stays, and a query source needs
			// DepthUnit set by hand.
			set
			{
				m_depthEntity = value;
				if (DataSourceType == SourceType.Table)
				{
					var table = BaseServices.TemplateService.GetTableByName(DataSource);
					if (table == null) return;
					var depthEntity = table[m_depthEntity];
					if (depthEntity == null) return;
					m_depthUnit = depthEntity.GetUnitItem();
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
			get
			{
				return m_depthUnit;
			}

			set
			{
				m_depthUnit = value;
			}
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
		#endregion

		#region image / symbol
		[Category("Settings")]
		[PropertyOrder(30)]
		[DisplayName("Image style")]
		[Description("Whether or not to show a symbol instead of an image.")]
		[TypeConverter(typeof(ImageStyleConverter))]
		public ImageStyle ImageStyle { 
			// ShowSymbol is checked first, so it would win if both flags were ever true.
			get
			{
				if (m_showSymbol) {
					return ImageStyle.ShowSymbol;
				}
				else if (m_showImage) {
					return ImageStyle.ShowImage;
				}
				return ImageStyle.NoImage;
			}
			set
			{
				// Both flags are cleared first so that switching styles drops the old one. NoImage
				// simply leaves both false.
				m_showImage = false;
				m_showSymbol = false;
				if (value == ImageStyle.ShowImage) {
					m_showImage = true;
				}
				else if (value == ImageStyle.ShowSymbol) {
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
		[TypeConverter(typeof(IntegerTypeConverter))]
		public int SymbolSize
		{
			get { return m_symbolSize; }
			set { m_symbolSize = value; }
		}
		#endregion

		#region font
		[Browsable(false)]
		public override Font Font
		{
			get { return m_displayFont.BaseFont; }
			// Assigning a plain Font replaces the whole DisplayFont wrapper, so DisplayFont and
			// Font always describe the same font.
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
		#endregion

		#region numbers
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
		#endregion

		#region annotations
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
		#endregion

		#endregion

		#region public methods
		public override string ToString()
		{
			return Resources.DepthColumnType;
		}

		public override XElement ToXElement()
		{
			// -1 is written as the UnitId when no depth unit has been resolved.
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
						new XElement("UnitId", unitId)
					),
					new XElement("TextEntity", new XElement("DataSource", TextEntity)),
					new XElement("ImageEntity", new XElement("DataSource", ImageEntity))
				)
			);
		}

		public override List<XElement> SettingsXElements()
		{
			List<XElement> settings = new List<XElement>();
			AddSetting(settings, "IMAGEDRAWMODE", m_showImage);
			AddSetting(settings, "ShowSymbol", m_showSymbol);
			AddSetting(settings, "FILLCOLORPATH", SymbolColor);
			AddSetting(settings, "LINECOLORPATH", OutlineColor);
			// The enum and the integer size are stored as floats, alongside the boolean, color and
			// string settings in the same list.
			AddSetting(settings, "SYMBOLIDPATH", (float)SymbolStyle);
			AddSetting(settings, "UseNumericFormat", UseNumericFormat);
			AddSetting(settings, "NumericFormat", NumericFormat);
			AddSetting(settings, "SymbolSize", (float)SymbolSize);
			AddSetting(settings, "ShowText", TextIsVisible);
			AddSetting(settings, "ShowDepth", ShowAnnotationDepth);
			AddSetting(settings, "ShowLeader", ShowAnnotationLeader);
			AddSetting(settings, "AnnotationColor", AnnotationColor);
			AddSetting(settings, "DESCRIPTIONFONTNAME", Font.Name);
			AddSetting(settings, "DESCRIPTIONFONTSIZE", Font.Size);
			AddSetting(settings, "TextFontBold", Font.Bold);
			AddSetting(settings, "TextFontItalic", Font.Italic);
			AddSetting(settings, "TextFontUnderline", Font.Underline);
			AddSetting(settings, "DESCRIPTIONCOLOR", FontColor);
			return settings;
		}

		/// <summary>
		/// Only depth and text are cleared; ImageEntity keeps its value. Setting DepthEntity to
		/// empty also runs its setter, which leaves the unit unchanged when no field of that name
		/// exists.
		/// </summary>
		public override void ClearEntities()
		{
			DepthEntity = string.Empty;
			TextEntity = string.Empty;
		}

		public override void AutoMapEntities()
		{
			var table = BaseServices.TemplateService.GetTableByName(DataSource);
			if (table == null) return;

			// Maps only a field literally named "depth" and leaves the other entities alone.
			if (table["depth"] != null) DepthEntity = "depth";
		}

		public override void FillData(int stationId)
		{
			// Everything is reset first, so any early return or exception leaves Data null and
			// Draw draws nothing.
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

				// The unit is required before any data is read, because UpdateTopAndBottom
				// converts every depth with it.
				if (m_depthUnit == null)
				{
					Errors.Add(Resources.NoUnitAssignedToDepthEntity);
					return;
				}

				if (DataSourceType == SourceType.Query)
				{
					// On the query path, a station.ID = stationId condition is added to the
					// query's design and the entity fields are not validated. A mismatched
					// DepthEntity only surfaces later, through the catch below.
					var query = BaseServices.Queries.GetQuery(DataSource);
					var where = new WhereCondition()
					{
						TableName = "station",
						FieldName = "ID",
						Operation = "=",
						LogicLink = "AND",
						Value = stationId.ToString()
					};
					query.Design.AddWhereClauses(new List<WhereCondition> { where });
					Data = BaseServices.Queries.ExecuteQuery(query);
				}
				else
				{
					var table = BaseServices.TemplateService.GetTableByName(DataSource);
					if (table == null)
					{
						Errors.Add(string.Format(Resources.InvalidDataSource, DataSource));
						return;
					}

					if (table[m_depthEntity] == null)
					{
						Errors.Add(string.Format(Resources.InvalidDepthEntity, DataSource, DepthEntity));
						return;
					}

					// The text entity is optional and is validated only when it has been set.
					if (!string.IsNullOrWhiteSpace(TextEntity) && table[TextEntity] == null)
					{
						Errors.Add(string.Format(Resources.InvalidTextEntity, DataSource, TextEntity));
						return;
					}

					//check to make sure the image field is valid if we are going to use it
					if (m_showImage)
					{
						// A missing or invalid image entity is recorded as an error, yet the plain
						// station rows are still loaded, so depths and text still draw without
						// images.
						if (string.IsNullOrWhiteSpace(ImageEntity))
						{
							Errors.Add(Resources.NoImageEntitySelected);
							var query = Query.SelectAllFrom(table).Where(Condition.Equal(table.GetFieldByName("station"), stationId));
							Data = CoreServices.Data.General.ExecuteDataTable(query);
						}
						else
						{
							if (table.GetFieldByName(ImageEntity) == null)
							{
								Errors.Add(string.Format(Resources.InvalidImageEntity, table.Name, ImageEntity));
								var query = Query.SelectAllFrom(table).Where(Condition.Equal(table.GetFieldByName("station"), stationId));
								Data = CoreServices.Data.General.ExecuteDataTable(query);
							}
							else
							{
								var imageField = table[ImageEntity];
								var query = Query.SelectAllFrom(table);
								query.Where(Condition.Equal(table["station"], stationId));

								// The list view is only joined when the image field is bound to
								// a list, and the join is then constrained to that list.
								if (imageField.ListId != null)
								{
									query.Select(KnownTables.ViewListItem["Image"]);
									query.Where(Condition.Equal(KnownTables.ViewListItem["List_Id"], imageField.ListId.Value),
										Condition.Equal(imageField, KnownTables.ViewListItem["Value"])
										);
								}
								
								Data = CoreServices.Data.General.ExecuteDataTable(query);
								// Renamed only when the join happened, because that is the only
								// case in which the aliased Image column exists.
								if (imageField.ListId != null)
									Data.Columns[KnownTables.ViewListItem["Image"].Alias].ColumnName = ImageColumnName;
							}
						}
					}
					else
					{
						var query = Query.SelectAllFrom(table).Where(Condition.Equal(table.GetFieldByName("station"), stationId));
						Data = CoreServices.Data.General.ExecuteDataTable(query);
					}
				}

				// Columns are made writable because UpdateTopAndBottom writes the converted depths
				// back into the rows.
				foreach (DataColumn column in Data.Columns)
				{
					column.ReadOnly = false;
				}
				UpdateTopAndBottom();
			}
			catch (Exception ex)
			{
				// Any failure, including a bad cast in UpdateTopAndBottom, is logged and leaves no
				// data.
				Logger.LogException(ex, "Error while retrieving data for well profile column");
				Data = null;
			}
		}

		public override void Draw(Graphics g, RectangleF boundary)
		{
			try
			{
				if (Data == null || Data.Rows.Count == 0) return;
				if (string.IsNullOrWhiteSpace(DepthEntity)) return;

				// Pixels per depth unit. Example: a 500 px tall boundary with parent Top 0 and
				// Bottom 100 gives 5, so a depth of 20 lands 100 px below the boundary top.
				var pixelsToFeet = boundary.Height / (ParentDepth.Bottom - ParentDepth.Top);
				var brush = new SolidBrush(m_symbolColor);
				var pen = new Pen(m_outlineColor);

				foreach (DataRow row in Data.Rows)
				{
					if (row[DepthEntity] == DBNull.Value) continue;

					//get the feet of the target
					var depth = Convert.ToDouble(row[DepthEntity]);

					//get the pixel distance 
					var pixelDeltaFromTop = (float)((depth - ParentDepth.Top) * pixelsToFeet);
					// A square of side 2 × m_symbolSize centered on the column's middle and on the
					// depth. Example: left 0, width 100, size 5 gives X 45 and width 10. When text
					// is visible the square moves to the left edge plus 5 so the text fits to its
					// right.
					var targetBounds = new RectangleF(boundary.Left + boundary.Width / 2 - m_symbolSize, (boundary.Top + pixelDeltaFromTop) - m_symbolSize, m_symbolSize * 2, m_symbolSize * 2);
					if (TextIsVisible) targetBounds.X = boundary.Left + 5;

					//if selected, draw using the symbol selected
					if (m_showImage)
					{
						Brush imageBrush;
						Image image = null;
						try
						{
							// Starts as a transparent brush, so a row without image bytes still
							// draws an empty box with a black border. Image bytes are tiled as a
							// texture.
							imageBrush = new SolidBrush(Color.Transparent);
							if (Data.Columns.Contains(ImageColumnName) && row[ImageColumnName] != DBNull.Value)
							{
								image = ImageHelper.BytesToBitmap((byte[])row[ImageColumnName]);
								imageBrush.Dispose();
								imageBrush = new TextureBrush(image, WrapMode.Tile);
							}
							g.FillRectangle(imageBrush, targetBounds);
							g.DrawRectangle(Pens.Black, targetBounds.Left, targetBounds.Top, targetBounds.Width, targetBounds.Height);
							imageBrush.Dispose();
							image?.Dispose();
						}
						catch (Exception ex)
						{
							Logger.LogException(ex, "Failed to convert image from byte array");
						}
					}
					else if (m_showSymbol)
					{
						DrawSymbol(g, targetBounds, SymbolStyle, brush, pen);
					}

					if (!string.IsNullOrWhiteSpace(TextEntity)
						&& TextIsVisible
						&& Data.Columns.Contains(TextEntity)
						&& row[TextEntity] != DBNull.Value)
					{
						var format = new StringFormat();
						format.Alignment = StringAlignment.Near;
						format.LineAlignment = StringAlignment.Near;
						var textValue = row[TextEntity].ToString();
						// ShowAnnotationDepth takes precedence: the numeric format is then applied
						// to the depth and the text is kept raw. Otherwise the text itself is
						// parsed and formatted. If parsing fails, the error is logged and the raw
						// text is drawn.
						if (UseNumericFormat || ShowAnnotationDepth)
						{
							try
							{
								if (ShowAnnotationDepth)
								{
									// Example: depth 12.5, format "0.00", short name "ft" and text
									// "Sand" give "@12.50 ft: Sand". The depth here is already the
									// converted true depth.
									textValue = "@" + depth.ToString(m_numericFormat, CultureInfo.CurrentCulture) +
												" " + DepthUnit.ShortName + ": " + textValue;
								}
								else
								{
									textValue = Convert.ToDouble(row[TextEntity]).ToString(m_numericFormat, CultureInfo.CurrentCulture);
								}
							}
							catch (Exception ex)
							{
								Logger.LogException(ex, "Unable to convert text value to number.");
							}
						}
						// Text starts 5 px right of the target square, or 5 px from the column's
						// left edge when no image or symbol is drawn.
						var x = targetBounds.Right + 5;
						if (!m_showImage && !m_showSymbol) x = boundary.Left + 5;
						// The width limit makes long text wrap inside the column, and the measured
						// height is used to center the text on the depth.
						var measuredString = g.MeasureString(textValue, Font, Convert.ToInt32(boundary.Right - x - 2));
						var textBounds = new RectangleF(x, boundary.Top + pixelDeltaFromTop - (measuredString.Height / 2),
							boundary.Right - x - 1, measuredString.Height);
						// Text that would spill past the bottom edge is moved up by the overflow.
						// No matching check exists for the top edge.
						if (textBounds.Bottom > boundary.Bottom) textBounds.Y -= Math.Abs(textBounds.Bottom - boundary.Bottom);

						g.DrawString(textValue, Font, new SolidBrush(FontColor), textBounds, format);
						if (ShowAnnotationLeader)
						{
							// The leader runs from the column's left edge at the target depth to
							// the vertical middle of the text's left side.
							g.DrawLine(new Pen(FontColor), boundary.Left, boundary.Top + pixelDeltaFromTop,
								textBounds.Left, textBounds.Y + (textBounds.Height / 2));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, "Error while trying to draw a well profile depth column");
			}
		}

		public override void UpdateTopAndBottom()
		{
			// Starting from the extremes lets the first real depth replace both values. With no
			// non-null depths, Top stays at MaxValue and Bottom at MinValue.
			Top = double.MaxValue;
			Bottom = double.MinValue;
			foreach (DataRow row in Data.Rows)
			{
				if (row[DepthEntity] != DBNull.Value)
				{
					// The direct (double) unbox needs the column to hold doubles, and each value
					// is overwritten with its true depth. Draw therefore positions rows with the
					// converted values.
					row[DepthEntity] = ParentDepth.ToTrueDepth((double)row[DepthEntity], m_depthUnit);
					Top = Math.Min(Top, (double)row[DepthEntity]);
					Bottom = Math.Max(Bottom, (double)row[DepthEntity]);
				}
			}
		}

		/// <summary>
		/// Each style is drawn inside the given rectangle, filled with symbolBrush and outlined
		/// with outlinePen. Any style not listed here falls through to a filled ellipse.
		/// </summary>
		public static void DrawSymbol(Graphics g, RectangleF boundary, SymbolStyle symbol, Brush symbolBrush, Pen outlinePen)
		{
			if (symbol == SymbolStyle.Bulb)
			{
				g.FillRectangle(symbolBrush, boundary);
				g.DrawRectangle(outlinePen, boundary.X, boundary.Y, boundary.Width, boundary.Height);
			}
			else if (symbol == SymbolStyle.Triangle)
			{
				var points = new[] { new PointF(boundary.X, boundary.Y + boundary.Height), new PointF(boundary.X + boundary.Width, boundary.Y + boundary.Height), new PointF(boundary.X + boundary.Width / 2, boundary.Y) };
				g.FillPolygon(symbolBrush, points);
				g.DrawPolygon(outlinePen, points);
			}
			else if (symbol == SymbolStyle.WaterLevelDown)
			{
				// A downward-pointing triangle that fills the top half, with a line across the
				// middle. WaterLevelUp mirrors it, pointing up from the bottom edge to the middle.
				var points = new[] { new PointF(boundary.X, boundary.Y), new PointF(boundary.X + boundary.Width, boundary.Y), new PointF(boundary.X + boundary.Width / 2, boundary.Y + boundary.Height / 2) };
				g.FillPolygon(symbolBrush, points);
				g.DrawPolygon(outlinePen, points);
				g.DrawLine(outlinePen, boundary.X, boundary.Y + boundary.Height / 2, boundary.Right, boundary.Y + boundary.Height / 2);
			}
			else if (symbol == SymbolStyle.WaterLevelUp)
			{
				var points = new[] { new PointF(boundary.X, boundary.Bottom), new PointF(boundary.X + boundary.Width, boundary.Bottom), new PointF(boundary.X + boundary.Width / 2, boundary.Y + boundary.Height / 2) };
				g.FillPolygon(symbolBrush, points);
				g.DrawPolygon(outlinePen, points);
				g.DrawLine(outlinePen, boundary.X, boundary.Y + boundary.Height / 2, boundary.Right, boundary.Y + boundary.Height / 2);
			}
			else if (symbol == SymbolStyle.WaterLevelHorizontal)
			{
				// The point order is top-left, bottom-left, top-right, bottom-right, so the edges
				// cross and form two triangles whose tips meet in the center, with their bases on
				// the left and right sides.
				var points = new[] { new PointF(boundary.X, boundary.Y), new PointF(boundary.X, boundary.Y + boundary.Height), new PointF(boundary.X + boundary.Width, boundary.Y), new PointF(boundary.X + boundary.Width, boundary.Bottom) };
				g.FillPolygon(symbolBrush, points);
				g.DrawPolygon(outlinePen, points);
			}
			else if (symbol == SymbolStyle.WaterLevelVertical)
			{
				// With the points ordered top-left, top-right, bottom-left, bottom-right, the
				// bases lie on the top and bottom edges, giving an hourglass with a line across
				// its waist.
				var points = new[] { new PointF(boundary.X, boundary.Y), new PointF(boundary.X + boundary.Width, boundary.Y), new PointF(boundary.X, boundary.Y + boundary.Height), new PointF(boundary.X + boundary.Width, boundary.Bottom) };
				g.FillPolygon(symbolBrush, points);
				g.DrawPolygon(outlinePen, points);
				g.DrawLine(outlinePen, boundary.X, boundary.Y + boundary.Height / 2, boundary.Right, boundary.Y + boundary.Height / 2);
			}
			else
			{
				g.FillEllipse(symbolBrush, boundary);
				g.DrawEllipse(outlinePen, boundary);
			}
		}
		#endregion
	}

	/// <summary>
	/// Paints a small preview of each SymbolStyle value in a property grid by calling
	/// DepthColumn.DrawSymbol. It uses a fixed blue fill and red outline, the same as the column's
	/// default colors.
	/// </summary>
	class SymbolPropertyGridEditor : UITypeEditor
	{
		public override bool GetPaintValueSupported(ITypeDescriptorContext context) { return true; }

		public override void PaintValue(PaintValueEventArgs e)
		{
			var brush = Brushes.Blue;
			var pen = Pens.Red;
			// A square whose side is the cell height minus 3, inset 4 px from the left and 1 px
			// from the top.
			var bounds = new RectangleF(e.Bounds.Left + 4, e.Bounds.Top + 1, e.Bounds.Height - 3, e.Bounds.Height - 3);
			DepthColumn.DrawSymbol(e.Graphics, bounds, (SymbolStyle)e.Value, brush, pen);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Editing goes to the base editor unchanged; only the painted preview is customized.
			return base.EditValue(context, provider, value);
		}
	}
}
