/*
 * Draws well screen intervals as boxes spanning each row's from and to depths, filled with a
 * colour hatch or a tiled image and optionally labelled with a leader line. In stacked mode, boxes
 * are centred and sized by diameter relative to the widest screen. In side-by-side mode, each box
 * is placed at the layout offset of its casing, found in WellData by casing id. UpdateTopAndBottom
 * must run before Draw: it checks the id fields, computes MaxDiameter, reports missing diameters
 * or images, and clears rows that can't be drawn. Assigning WellData links screen ids to their
 * casings and records casing ids that have no match.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml.Linq;
using System.Data;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement;
using GALMETRA.DataManagement.Data;
using GALMETRA.Common;
using GALMETRA.DataManagement.Infrastructure.Interface;

namespace GALMETRA.DataManagement.WellProfiles
{
    [Serializable]
    public class ScreenColumn : IntervalColumn
    {
        Color m_screenColor = Color.AntiqueWhite;
        bool m_useColor = true;
        bool m_stacked = true;
        Table m_casingTable = null;
        /// <summary>
        /// Casing ids from rows whose casing has no WellData entry, one per such row; the list is
        /// refilled on each WellData assignment.
        /// </summary>
        public List<string> ScreensWithNoCasing { get; private set; } = new List<string>();

        /// <summary>
        /// Name of the data column holding each screen's casing id; it is the WellData key in
        /// side-by-side mode, and UpdateTopAndBottom sets it to "casing_id" when empty and the
        /// field exists.
        /// </summary>
        public string CasingIdEntity
        {
            get;
            set;
        }

        public Color ScreenColor
        {
            get { return m_screenColor; }
            set { m_screenColor = value; }
        }

        public bool UseColorInsteadOfImage
        {
            get { return m_useColor; }
            set { m_useColor = value; }
        }

        public bool Stacked
        {
            get { return m_stacked; }
            set { m_stacked = value; }
        }

        /// <summary>
        /// Column holding the screen id; UpdateTopAndBottom sets it to "screen_id" when empty and
        /// the field exists.
        /// </summary>
        public string ScreenIdEntity
        {
            get;
            set;
        }

        /// <summary>
        /// Largest non-null diameter among the rows, recomputed by UpdateTopAndBottom; Draw divides
        /// by it to turn diameters into widths.
        /// </summary>
        public double MaxDiameter
        {
            get;
            set;
        }

        Dictionary<string, WellData> m_wellData;

        public Dictionary<string, WellData> WellData
        {
            get
            {
                return m_wellData;
            }

            // Validation reads Data, Stacked and both id column names, so those must be set before
            // WellData is assigned.
            set
            {
                m_wellData = value;

                ValidateWellData();
            }
        }

        public ScreenColumn(IMeasuredDepth parent)
            : base(parent)
        {
            // Labels are hidden by default in both constructors.
            this.TextIsVisible = false;
        }

        /// <summary>
        /// Applies the table and field names from the profile defaults before hiding labels.
        /// </summary>
        public ScreenColumn(IMeasuredDepth parent, IWellProfileSettings defaults)
            : base(parent)
        {
            UpdateWellProfileSettings(defaults);
            this.TextIsVisible = false;
        }

        public override string XElementName
        {
            get
            {
                return "ScreenColumn";
            }
        }

        public override void Draw(Graphics g, RectangleF boundary)
        {
            if (this.Data == null || this.Data.Rows.Count == 0)
                return;
            float bHTopDepth = (float)ParentDepth.Top;
            float bHBottomDepth = (float)ParentDepth.Bottom;
            // Pixels per depth unit: a height of 400 over a 0 to 200 range gives 2.
            float scale = boundary.Height / (bHBottomDepth - bHTopDepth);

            // The fill uses the screen colour at alpha 80 of 255, so the hatch lines show through.
            Brush fill = new SolidBrush(Color.FromArgb(80, m_screenColor));

            foreach (DataRow temp in this.Data.Rows)
            {
                float yTop = (Convert.ToSingle(temp[TopEntity]) - bHTopDepth) * scale + boundary.Top;
                float yBottom = (Convert.ToSingle(temp[BottomEntity]) - bHTopDepth) * scale + boundary.Top;
                float percentage = 1f;
                // Rows without a diameter span the full width in stacked mode and are skipped in
                // side-by-side mode.
                if (temp["diam_"] != DBNull.Value)
                    percentage = Convert.ToSingle(Convert.ToDouble(temp["diam_"]) / MaxDiameter);
                else if (!Stacked)//non-stacked data
                    continue;

                // Stacked boxes are centred: diameter 4 against a maximum of 8 in a width of 100
                // gives width 50 at offset 25.
                float width = boundary.Width * percentage;
                float offset = (boundary.Width - width) / 2f;
                float xOffset = 0;
                if (!Stacked)//non-stacked data
                {
                    // Side by side, the row must belong to a known casing with a positive maximum
                    // diameter, or it is skipped.
                    string id = temp[CasingIdEntity].ToString();
                    if (!WellData.ContainsKey(id))
                        continue;
                    WellData serie = WellData[id];
                    if (serie.MaxDiameter <= 0)
                        continue;
                    // This works out to the row's own diameter, since the casing's maximum
                    // cancels.
                    double diameter = serie.MaxDiameter * Convert.ToSingle(Convert.ToDouble(temp["diam_"]) / serie.MaxDiameter);
                    //offset is a arterial distance before the center of the series
                    // in relative terms.
                    offset = Convert.ToSingle(serie.LayoutOffset - diameter / 2);
                    //Convert it to the right category
                    offset = offset / Convert.ToSingle(MaxDiameter) * Convert.ToSingle(boundary.Width);
                    // Example: MaxDiameter 20, width 100, layout offset 10 and diameter 4 give
                    // offset (10 − 2) / 20 × 100 = 40, width 20 and an xOffset of 50 at the box
                    // centre.
                    width = Convert.ToSingle(diameter / MaxDiameter * boundary.Width);
                    double scaleAdj = boundary.Width / MaxDiameter;
                    // xOffset is where the leader line starts; in stacked mode it stays 0, so the
                    // line starts at the left edge.
                    xOffset = Convert.ToSingle(serie.LayoutOffset * scaleAdj);
                }

                Brush fillImage = new SolidBrush(Color.Transparent);
                Pen fillColor = new Pen(m_screenColor);

                if (ImageIsVisible)
                {
                    // Colour mode draws horizontal lines every 5 pixels, outlines the box, then
                    // lays the translucent fill over it.
                    if (UseColorInsteadOfImage)
                    {
                        for (float line = yTop; line <= yBottom; line += 5)
                        {
                            g.DrawLine(fillColor, boundary.Left + offset, line, boundary.Left + offset + width, line);
                        }
                        g.DrawRectangle(Pens.Black, boundary.Left + offset, yTop, width, yBottom - yTop);
                        g.FillRectangle(fill, boundary.Left + offset, yTop, width, yBottom - yTop);
                    }
                    else
                    {
                        try
                        {
                            // The image bytes are tiled across the box; a conversion failure is
                            // logged and only the outline is drawn.
                            if (Data.Columns.Contains(IntervalColumn.ImageColumnName) &&temp[IntervalColumn.ImageColumnName] != DBNull.Value)
                            {
                                fillImage = new TextureBrush(ImageHelper.BytesToBitmap((byte[])temp[ImageColumnName]), WrapMode.Tile);
                                g.FillRectangle(fillImage, boundary.Left + offset, yTop, width, yBottom - yTop);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogException(ex, "Failed to convert image from byte array");
                        }

                        g.DrawRectangle(Pens.Black, boundary.Left + offset, yTop, width, yBottom - yTop);
                    }
                }
                // The label sits 5 pixels right of the column, vertically centred on the interval,
                // and is joined by a line to a 6-pixel circle at xOffset.
                if (TextIsVisible)
                {
                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    SizeF size = g.MeasureString(temp[TextEntity].ToString(), Font);
                    RectangleF label = new RectangleF(boundary.Left + boundary.Width + 5,
                        yTop + (yBottom - yTop - size.Height) / 2,
                        size.Width + 5,
                        size.Height + 5);
                    g.DrawLine(Pens.Black,
                        boundary.Left + xOffset,
                          yTop + (yBottom - yTop) / 2,
                        label.X,
                          yTop + (yBottom - yTop) / 2);
                    g.FillEllipse(Brushes.White,
                        boundary.Left + xOffset - 3,
                          yTop + (yBottom - yTop) / 2 - 3,
                        6,
                        6);
                    g.DrawEllipse(Pens.Black,
                        boundary.Left + xOffset - 3,
                          yTop + (yBottom - yTop) / 2 - 3,
                        6,
                        6);
                    g.FillRectangle(Brushes.White, label);
                    g.DrawString(temp[TextEntity].ToString(), Font, new SolidBrush(FontColor), label, format);
                    g.DrawRectangle(Pens.Black, label.X, label.Y, label.Width, label.Height);
                }
            }
        }

        public override void UpdateTopAndBottom()
        {
            base.UpdateTopAndBottom();
            // Side-by-side mode needs both id fields in the source table and in Data; if either is
            // missing, an error is added and all rows are cleared, so nothing is drawn.
            if (!Stacked)
            {
                Table chemTable = BaseServices.TemplateService.GetTableByName(DataSource);
                // Unset id names fall back to these field names only when the table has them.
                if (string.IsNullOrEmpty(ScreenIdEntity) && chemTable.GetFieldByName("screen_id") != null)
                    ScreenIdEntity = "screen_id";
                if (string.IsNullOrEmpty(CasingIdEntity) && chemTable.GetFieldByName("casing_id") != null)
                    CasingIdEntity = "casing_id";
                Field id = chemTable.GetFieldByName(ScreenIdEntity);
                Field id2 = chemTable.GetFieldByName(CasingIdEntity);
                if (string.IsNullOrWhiteSpace(CasingIdEntity) || id2 == null || !this.Data.Columns.Contains(id2.Alias))
                {
                    Errors.Add(Properties.Resources.MissingScreenCasingIdForClusterWells);
                    this.Data.Rows.Clear();
                }
                if (string.IsNullOrWhiteSpace(ScreenIdEntity) || id == null || !this.Data.Columns.Contains(id.Alias))
                {
                    Errors.Add(Properties.Resources.MissingScreenCasingIdForClusterWells);
                    this.Data.Rows.Clear();
                }
            }
            // Diameters are scanned from 0, so negative or zero values leave MaxDiameter at 0.
            MaxDiameter = 0;
            foreach (DataRow row in this.Data.Rows)
            {
                // A missing diameter is only a warning when stacked, since Draw gives such rows
                // full width; side by side it is an error and the row's remaining checks are
                // skipped.
                if (row["diam_"] == DBNull.Value)
                {
                    if (Stacked)
                        Warnings.Add(string.Format(Properties.Resources.ScreenDiameterMissing, row["from_"], row["to_"]));
                    else
                    {
                        Errors.Add(string.Format(Properties.Resources.ScreenDiameterMissingSideBySide, row["from_"], row["to_"]));
                        continue;
                    }
                }
                else
                    MaxDiameter = (float)Math.Max(Convert.ToDouble(row["diam_"]), MaxDiameter);

                // Image mode warns for each row that lacks an image column or value; the row is
                // still drawn with its outline.
                if (ImageIsVisible && !UseColorInsteadOfImage && (!this.Data.Columns.Contains(IntervalColumn.ImageColumnName) || row[IntervalColumn.ImageColumnName] == DBNull.Value))
                    Warnings.Add(string.Format(Properties.Resources.ScreenIntervalMissingImage, row["from_"], row["to_"]));
            }
            // Rows are cleared when no positive diameter was found, so any rows left after this
            // call come with a MaxDiameter that Draw can divide by.
            if (MaxDiameter == 0 && this.Data.Rows.Count > 0)
                this.Data.Rows.Clear();
        }

        /// <summary>
        /// Each row's screen id is appended to its casing's ScreenIds; a row with an unknown casing
        /// id adds that id to ScreensWithNoCasing along with a warning. Nothing is linked in
        /// stacked mode or without both id column names.
        /// </summary>
        void ValidateWellData()
        {
            ScreensWithNoCasing.Clear();
            if (Stacked || string.IsNullOrWhiteSpace(CasingIdEntity) || string.IsNullOrWhiteSpace(ScreenIdEntity))
                return;

            foreach (DataRow row in this.Data.Rows)
            {
                var casingId = row[CasingIdEntity].ToString();
                var screenId = row[ScreenIdEntity].ToString();
                if (WellData.ContainsKey(casingId))
                    WellData[casingId].ScreenIds.Add(screenId);
                else
                {
                    ScreensWithNoCasing.Add(casingId);
                    Warnings.Add(string.Format(Properties.Resources.InvalidScreenCasingId, casingId));
                }
            }
        }

        /// <summary>
        /// Saves the data source and entity field names; colour, stacking and image-mode flags are
        /// not written.
        /// </summary>
        public override XElement ToXElement()
        {
            XElement element = new XElement("ScreenColumn",
                new XElement("Entities",
              new XAttribute("DataSourceType", DataSourceType),
              new XAttribute("DataSource", DataSource),
              new XElement("TopEntity",
                new XElement("DataSource", TopEntity)),
              new XElement("BottomEntity",
                new XElement("DataSource", BottomEntity)),
              new XElement("ImageEntity",
                new XElement("DataSource", ImageEntity)),
              new XElement("TextEntity",
                new XElement("DataSource", TextEntity))));
            return element;
        }


        /// <summary>
        /// Top and bottom always come from the fixed from_ and to_ fields, the same names
        /// UpdateTopAndBottom reports in its messages; the screen type field serves as both the
        /// text and the image entity.
        /// </summary>
        public override void UpdateWellProfileSettings(IWellProfileSettings settings)
        {
            this.DataSource = settings.ScreenTable;
            this.TopEntity = "from_";
            this.BottomEntity = "to_";
            this.TextEntity = settings.ScreenType;
            this.ImageEntity = settings.ScreenType;
            m_casingTable = BaseServices.TemplateService.GetTableByName(settings.CasingTable);
        }
    }
}
