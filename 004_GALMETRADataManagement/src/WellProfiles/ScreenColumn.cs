/*
 * Draws well screen intervals as rectangles whose width is each row's "diam_" relative to the
 * largest diameter, either centred in the column when Stacked or, for cluster wells, side by side
 * at the horizontal position of the casing each screen belongs to. UpdateTopAndBottom validates
 * the rows, records MaxDiameter and empties Data when nothing can be sized; Draw relies on that
 * value and, when not stacked, on WellData entries keyed by casing id. Assigning WellData links
 * screen ids to their casings and warns about unknown casing ids. UpdateWellProfileSettings binds
 * the column to the configured screen table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.WellProfiles;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Data;
using System.Xml.Linq;

namespace GALMETRA.DataManagement.WellProfiles
{
    [Serializable]
    public class ScreenColumn : IntervalColumn
    {
        #region Members
        private Table m_casingTable;
        //This should only be for clusters
        public string CasingIdEntity { get; set; }
        public string ScreenIdEntity { get; set; }
        /// <summary>
        /// Drawn as the slot lines and, at alpha 80 of 255, as the interval fill.
        /// </summary>
        private Color m_screenColor = Color.AntiqueWhite;
        public Color ScreenColor
        {
            get
            {
                return m_screenColor;
            }
            set
            {
                m_screenColor = value;
            }
        }

        private bool m_useColor = true;
        /// <summary>
        /// When false and images are visible, each interval is filled with its row's image tiled
        /// instead of slot lines.
        /// </summary>
        public bool UseColorInsteadOfImage
        {
            get
            {
                return m_useColor;
            }
            set
            {
                m_useColor = value;
            }
        }

        private bool m_stacked = true; //Stacked means it is a typical screen column, else Side-By-side for multiples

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
        /// Largest "diam_" over the rows, set by UpdateTopAndBottom and used by Draw as a divisor;
        /// after that method it is 0 only when Data holds no rows.
        /// </summary>
        public double MaxDiameter { get; set; }
        /// <summary>
        /// Refilled by ValidateWellData with the casing id of each row whose casing has no WellData
        /// entry.
        /// </summary>
        public List<string> ScreensWithNoCasing { get; private set; } = new List<string>();

        private Dictionary<string, WellData> m_wellData;
        public Dictionary<string, WellData> WellData
        {
            get { return m_wellData; }
            set 
            { 
                m_wellData = value; 
                // Linking runs on every assignment, so Data, Stacked and both id entity names must
                // already be set.
                ValidateWellData(); 
            }
        }
        #endregion

        public ScreenColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider) : base(parent, dataProvider)
        {
            TextIsVisible = false;
        }

        public ScreenColumn(IMeasuredDepth parent, IColumnDataProvider dataProvider, IWellProfileSettings defaults) : base(parent, dataProvider)
        {
            UpdateWellProfileSettings(defaults);
            TextIsVisible = false;
        }

        #region Properties

        public override string XElementName
        {
            get
            {
                return "ScreenColumn";
            }
        }
        #endregion

        #region Methodss
        public override void Draw(Graphics g, RectangleF boundary)
        {
            // UpdateTopAndBottom empties Data when nothing is drawable, which ends drawing here.
            if ((Data == null) || Data.Rows.Count == 0)
            {
                return;
            }

            float top = (float)ParentDepth.Top;
            float bottom = (float)ParentDepth.Bottom;
            // Pixels per depth unit. Example: range 10 to 60 in a 500-pixel-high boundary gives
            // 10, so a row from 20 to 30 spans 100 to 200 pixels below boundary.Top.
            float conversionFactor = boundary.Height / (bottom - top); 

            Brush backGroundFill = new SolidBrush(Color.FromArgb(80, ScreenColor));

            foreach (DataRow row in Data.Rows)
            {

                float tempTop = (Convert.ToSingle(row[TopEntity]) - top) * conversionFactor + boundary.Top;
                float tempBottom = (Convert.ToSingle(row[BottomEntity]) - top) * conversionFactor + boundary.Top;

                float percentage = 1;
                //if diameter is not populated, default percentage is 100%
                if (row["diam_"] != DBNull.Value)
                {
                    percentage = Convert.ToSingle(Convert.ToDouble(row["diam_"]) / MaxDiameter);
                } 
                else
                {
                    // Side by side needs a diameter to place the screen, so rows without one are
                    // skipped.
                    if (!Stacked)
                        continue;
                }

                // Centres the rectangle: width 100 at 40% gives 40 pixels wide with offset (100 -
                // 40) / 2 = 30.
                float width = boundary.Width * percentage;
                float offset = (boundary.Width - width) / 2;
                float lineOffset = 0;

                if(!Stacked)
                {
                    // Rows whose casing is unknown or has no positive diameter are not drawn; the
                    // latter would divide by zero in the ratio below.
                    var casingId = row[CasingIdEntity].ToString();
                    if (!WellData.ContainsKey(casingId))
                        continue;

                    var casingData = WellData[casingId];

                    if (casingData.MaxDiameter <= 0)
                        continue;

                    // Works out to the row's own diameter; the offset is its left edge, the
                    // casing's LayoutOffset centre less half the screen diameter, scaled by column
                    // width over MaxDiameter. Example: MaxDiameter 10, width 100, LayoutOffset 5,
                    // diameter 4 gives offset 30, width 40 and leader start 50.
                    double tempDiameter = casingData.MaxDiameter * Convert.ToSingle((Convert.ToDouble(row["diam_"]) / casingData.MaxDiameter));
                    offset = Convert.ToSingle((casingData.LayoutOffset - ((tempDiameter)/ 2)));
                    offset = offset / Convert.ToSingle(MaxDiameter) * Convert.ToSingle(boundary.Width); //adjust based on max ofset

                    width = Convert.ToSingle((tempDiameter / MaxDiameter) * boundary.Width);

                    double conversion = boundary.Width / MaxDiameter; //Pixel units/diameter unit
                    lineOffset = Convert.ToSingle(casingData.LayoutOffset * conversion);
                }

                Brush imageFill = new SolidBrush(Color.Transparent);
                Pen slotPen = new Pen(ScreenColor);

                // With images hidden no interval shape is drawn; only the text below may appear.
                if (ImageIsVisible)
                {  
                    if (UseColorInsteadOfImage == false)
                    {  
                        try
                        {
                            // A missing image column or empty cell leaves the interval unfilled
                            // and a decoding failure is logged; either way the outline is still
                            // drawn.
                            if (Data.Columns.Contains(ImageColumnName) && row[ImageColumnName] != DBNull.Value)
                            {
                                using (var image = ImageHelper.BytesToBitmap((byte[])row[ImageColumnName]))
                                using (imageFill = new TextureBrush(image, System.Drawing.Drawing2D.WrapMode.Tile))
                                    g.FillRectangle(imageFill, boundary.Left + offset, tempTop, width, tempBottom - tempTop);
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.LogException(e, "Failed to convert image from byte array");
                        }
                        g.DrawRectangle(Pens.Black, boundary.Left + offset, tempTop, width, tempBottom - tempTop);
                    }
                    else
                    {
                        //draw little lines that denote a "slotted" screen.
                        for (float i = tempTop; i <= tempBottom; i += 5)
                        {
                            g.DrawLine(slotPen, boundary.Left + offset, i, boundary.Left + offset + width, i);
                        }

                        g.DrawRectangle(Pens.Black, boundary.Left + offset, tempTop, width, tempBottom - tempTop);
                        // The translucent fill goes on after the outline and lines, tinting them.
                        g.FillRectangle(backGroundFill, boundary.Left + offset, tempTop, width, tempBottom - tempTop);
                    }
                }
                if (TextIsVisible)
                {
                    // The label box sits 5 pixels right of the column, vertically centred on the
                    // interval; a leader line runs to it from lineOffset, which stays 0 when
                    // stacked, with a 6-pixel white dot at its start.
                    var sf = new StringFormat {Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center};
                    var textSize = g.MeasureString(row[TextEntity].ToString(), Font);
                    var textLocation = new RectangleF(boundary.Left + boundary.Width + 5, tempTop + (tempBottom - tempTop - textSize.Height) / 2, textSize.Width+ 5, textSize.Height + 5);

                    g.DrawLine(Pens.Black, boundary.Left + lineOffset, tempTop + (tempBottom - tempTop) / 2, textLocation.X , tempTop + (tempBottom - tempTop) / 2);
                    g.FillEllipse(Brushes.White, boundary.Left + lineOffset -3, tempTop + (tempBottom - tempTop) / 2 -3 , 6, 6);
                    g.DrawEllipse(Pens.Black, boundary.Left + lineOffset -3, tempTop + (tempBottom - tempTop) / 2 -3 , 6, 6);

                    g.FillRectangle( Brushes.White, textLocation);
                    g.DrawString(row[TextEntity].ToString(), Font, new SolidBrush(FontColor), textLocation, sf);
                    g.DrawRectangle(Pens.Black, textLocation.X, textLocation.Y, textLocation.Width, textLocation.Height);
                }
            }
        }

		/// <summary>
		/// Get the min/max of the top column and the min/max of the bottom column.
		/// </summary>
        public override void UpdateTopAndBottom()
        {
            base.UpdateTopAndBottom();

            // Side-by-side rows need casing and screen ids; unset entity names default to
            // "casing_id" and "screen_id" when the table has such fields.
            if (Stacked == false)
            {
                var sTable = _dataProvider.GetTable(DataSource);

                //only do this with multiple casings per well
                if (string.IsNullOrEmpty(ScreenIdEntity) && sTable.GetFieldByName("screen_id") != null)
                    ScreenIdEntity = "screen_id";

                if (string.IsNullOrEmpty(CasingIdEntity) && sTable.GetFieldByName("casing_id") != null)
                    CasingIdEntity = "casing_id";

                var screenIdField = sTable.GetFieldByName(ScreenIdEntity);
                var casingIdField = sTable.GetFieldByName(CasingIdEntity);

                // Without a usable casing or screen id column every row is dropped and an error
                // recorded; both checks can add the same error.
                if (string.IsNullOrWhiteSpace(CasingIdEntity) || casingIdField == null || !Data.Columns.Contains(casingIdField.Alias))
                {
                    Errors.Add(Resources.MissingScreenCasingIdForClusterWells);
                    Data.Rows.Clear();
                }

                if (string.IsNullOrWhiteSpace(ScreenIdEntity) || screenIdField == null || !Data.Columns.Contains(screenIdField.Alias))
                {
                    Errors.Add(Resources.MissingScreenCasingIdForClusterWells);
                    Data.Rows.Clear();
                }
            }
            //Look through all the rows, and record the maximum diameter displayed.

            MaxDiameter = 0;
            // Stacked rows without a diameter only warn and still draw at full width; side-by-side
            // ones are errors and skip the image check.
            foreach(DataRow row in Data.Rows)
            {
                if (row["diam_"] == DBNull.Value)
                {
                    //Only an error when screens are shown side by side
                    if (Stacked == true)
                    {
                        Warnings.Add(string.Format(Resources.ScreenDiameterMissing, row["from_"], row["to_"]));
                    }
                    else
                    {
                        Errors.Add(string.Format(Resources.ScreenDiameterMissingSideBySide, row["from_"], row["to_"]));
                        continue;
                    }
                }
                else
                {
                    // Passed through float, so the stored maximum carries single precision.
                    MaxDiameter = (float)Math.Max(Convert.ToDouble(row["diam_"]), MaxDiameter);
                }

                if (ImageIsVisible == true && UseColorInsteadOfImage == false)
                {
                    if (!Data.Columns.Contains(IntervalColumn.ImageColumnName) || row[IntervalColumn.ImageColumnName] == DBNull.Value)
                    {
                        Warnings.Add(string.Format(Resources.ScreenIntervalMissingImage, row["from_"], row["to_"]));
                    }
                }
            }
            // No positive diameter means nothing can be sized, so the rows are cleared and Draw
            // returns early instead of dividing by zero.
            if (MaxDiameter == 0 && Data.Rows.Count > 0)
            {
                Data.Rows.Clear();
            }
            
        }

        private void ValidateWellData()
        {
            ScreensWithNoCasing.Clear();
            // Linking only applies side by side with both id entities named.
            if (Stacked || string.IsNullOrWhiteSpace(CasingIdEntity) || string.IsNullOrWhiteSpace(ScreenIdEntity))
                return;

            foreach (DataRow row in Data.Rows)
            {
                var casingId = row[CasingIdEntity].ToString();
                var screenId = row[ScreenIdEntity].ToString();

                if (WellData.ContainsKey(casingId))
                {
                    // Screen ids are appended to the casing's list, which is not cleared here.
                    WellData[casingId].ScreenIds.Add(screenId);
                }
                else
                {
                    ScreensWithNoCasing.Add(casingId);
                    Warnings.Add(string.Format(Resources.InvalidScreenCasingId, casingId));
                }
            }
        }

        public override XElement ToXElement()
        {
            // Only the data source and the four entity bindings are written.
            return new XElement("ScreenColumn",
                new XElement("Entities",
                    new XAttribute("DataSourceType", DataSourceType),
                    new XAttribute("DataSource", DataSource),
                    new XElement("TopEntity", new XElement("DataSource", TopEntity)),
                    new XElement("BottomEntity", new XElement("DataSource", BottomEntity)),
                    new XElement("ImageEntity", new XElement("DataSource", ImageEntity)),
                    new XElement("TextEntity", new XElement("DataSource", TextEntity))
                    )
                );

        }

        public override void UpdateWellProfileSettings(IWellProfileSettings settings)
        {
            // Interval bounds always use the "from_" and "to_" fields, and the screen type field
            // serves as both text and image entity.
            DataSource = settings.ScreenTable;
            TopEntity = "from_";
            BottomEntity = "to_";

            TextEntity = settings.ScreenType;
            ImageEntity = settings.ScreenType;

            m_casingTable = _dataProvider.GetTable(settings.CasingTable);
        }
        #endregion
    }
}
